/*
 * Wraps a native configuration library through P/Invoke and exposes its settings as typed .NET
 * values. Each wrapper creates one of the sequential-layout classes, writes that class's marshaled
 * byte size into StcSize, and passes it to the matching native export, which fills it in place.
 * The wrapper then copies the fields into out parameters, turning raw numbers into enums or
 * booleans where needed. Most wrappers hand back the native status code unchanged and copy fields
 * whether or not it equals Errors.Ok. ConMan has no fields, so every read goes to the native
 * library again; GetVolumeMaxSize and GetImageModeFromInt run purely in managed code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.InteropServices.ComTypes;

namespace LandeNex
{
    public class ConMan
    {
        /// <summary>
        /// Numbering starts at 1, so OPTICAL_SETUP is 2 and BOTH_MEDIA is 3. GetArchiveConfig and
        /// GetVolumeMaxSize compare raw native values against these numbers.
        /// </summary>
        public enum ArchiveMediaOptions
        {
            CD_SETUP = 1,
            OPTICAL_SETUP,
            BOTH_MEDIA
        };

        /// <summary>
        /// Values run 0, 1 and 2. GetArchiveConfig maps any other native value to JUKEBOX.
        /// </summary>
        public enum ArchiveDiskOptions
        {
            JUKEBOX = 0,
            DRIVE_TYPE,
            BOTH_PATHS
        };

        /// <summary>
        /// There is no member with value 1. GetImageModeFromInt treats every value except 2 as
        /// OFFLINE.
        /// </summary>
        public enum ArchiveImageModeOptions
        {
            OFFLINE = 0,
            ONLINE = 2
        };

        public class Errors
        {
            /// <summary>
            /// Every wrapper that checks success compares the native return value with this zero.
            /// </summary>
            public const int Ok = 0;
        }

        /// <summary>
        /// Holds the native entry points and the buffer layouts they fill. The size constants set
        /// the fixed character and element counts that the marshaler reserves inline in each layout
        /// class.
        /// </summary>
        internal class ConmanDLL
        {
            const int MAX_NAME_SIZE = 100;
            const int MAX_PATH_SIZE = 256;
            const int MAX_DATE_SIZE = 20;
            const int MAX_ITEM_FIELDS = 50;

            /// <summary>
            /// The object is marshaled in and back out, so the native side can read StcSize and
            /// write the path fields.
            /// </summary>
            [DllImport("Conman.DLL", EntryPoint = "GetArchiveWriteConfig")]
            public static extern int GetArchiveWriteConfig([In, Out] tArchWriteConfig argJobDetails);

            [DllImport("Conman.DLL", EntryPoint = "GetArchiveConfig")]
            public static extern int GetArchiveConfig([In, Out] tArchiveConfig arg_ArchiveConfig);

            [DllImport("Conman.DLL", EntryPoint = "GetArchiveSQLConfig")]
            public static extern int GetArchiveSQLConfig([In, Out] tArchSQLConfig arg_ArchSQLConfig);

            [DllImport("Conman.DLL", EntryPoint = "GetSysConfig")]
            public static extern int GetSysConfig([In, Out] tSysConfig arg_SysConfig);

            [DllImport("Conman.DLL", EntryPoint = "MonitorDispatcher")]
            public static extern int MonitorDispatcher();

            /// <summary>
            /// The caller supplies the buffer capacity, so the native side knows how many
            /// characters it may write.
            /// </summary>
            [DllImport("Conman.DLL", EntryPoint = "LastErrFromConman")]
            public static extern int LastErrFromConman(StringBuilder argStr, int argSize);

            [DllImport("Conman.DLL", EntryPoint = "GetAppConfig")]
            public static extern int GetAppConfig([In, Out] tAppConfig argAppConfig);

            /// <summary>
            /// Used by the public GetTraceFileName, which falls back to a locally built path on a
            /// nonzero return.
            /// </summary>
            [DllImport("Conman.DLL", EntryPoint = "GetTraceFileName")]
            public static extern int GetTraceFileName(string argAppName, StringBuilder argStr, int argSize);

            [DllImport("Conman.DLL", EntryPoint = "GetArchivePortConfig")]
            public static extern int GetArchivePortConfig([In, Out] tArchivePortConfig argArchivePortConfig);

            /// <summary>
            /// No size argument is passed. The capacity of the StringBuilder created by the caller
            /// is the only bound on this buffer.
            /// </summary>
            [DllImport("Conman.DLL", EntryPoint = "GetArchiveServerMachineName")]
            public static extern int GetArchiveServerMachineName(StringBuilder argStr);

            [DllImport("Conman.DLL", EntryPoint = "GetItemUpdateConfig")]
            public static extern int GetItemUpdateConfig([In, Out] tItemUpdateConfig argItemUpdateConfig);

            /// <summary>
            /// The first argument selects which location's settings are returned. GetTrackIdPath
            /// passes its track id here.
            /// </summary>
            [DllImport("Conman.DLL", EntryPoint = "GetImageLocConfig")]
            public static extern int GetImageLocConfig(int Location, [In, Out] tImageLocConfig argImageLocConfig);

            [DllImport("Conman.DLL", EntryPoint = "GetArchiveStatsConfig")]
            public static extern int GetArchiveStatsConfig([In, Out] tArchiveStatsConfig argArchStatsConfig);

            [DllImport("Conman.DLL", EntryPoint = "GetSensitiveFieldsConfig")]
            public static extern int GetSensitiveFieldsConfig([In, Out] tSensitiveFieldsConfig argSensitiveFieldsConfig);

            [DllImport("Conman.DLL", EntryPoint = "LoadTorranorSecurityConfig")]
            public static extern int LoadTorranorSecurityConfig([In, Out] tTorranorSecurityData argSecurityConfig);

            /// <summary>
            /// Takes a server name and a mailslot name as plain strings and returns the native
            /// status code to Signal.
            /// </summary>
            [DllImport("Conman.DLL", EntryPoint = "Config_SignalMailSlot")]
      
            public static extern int Config_SignalMailSlot(string server, string MailSlot);

            #region Internal Structures

            /// <summary>
            /// With Pack = 1 and ANSI ByValTStr fields, Marshal.SizeOf gives 4 + 4 × 256 = 1028
            /// bytes, and that value goes into StcSize.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class tArchWriteConfig
            {
                public int StcSize;
                /// <summary>
                /// A ByValTStr buffer includes its terminating null, so each 256-character path
                /// holds at most 255 characters.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH_SIZE)]
                public string ExtractJobList;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH_SIZE)]
                public string ArchiveCDWritePath;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH_SIZE)]
                public string ArchiveOpticalWritePath;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH_SIZE)]
                public string ArchiveLocalCDWritePath;
            }

            /// <summary>
            /// Marshaled size: 4 + 100 + 256 + 256 + 4 + 4 + 256 + 256 + 4 = 1140 bytes. Field
            /// order must match the native layout exactly.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class tArchiveConfig
            {
                public int StcSize;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_NAME_SIZE)]
                public string ArchiveServer;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH_SIZE)]
                public string ArchivePath;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH_SIZE)]
                public string ArchiveWorkPath;
                /// <summary>
                /// Raw value that GetArchiveConfig converts into ArchiveMediaOptions.
                /// </summary>
                public uint ArchiveMedia;
                public uint ArchiveDiskType;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH_SIZE)]
                public string ArchiveReadPath;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH_SIZE)]
                public string EnquiryReadPath;
                /// <summary>
                /// Raw image mode value. GetImageModeFromInt reads it, and only 2 maps to ONLINE.
                /// </summary>
                public uint Mode;
            }

            /// <summary>
            /// Marshaled size: 4 + 5 × 100 + 4 + 20 + 4 + 100 = 632 bytes.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class tArchSQLConfig
            {
                public int StcSize;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_NAME_SIZE)]
                public string UserName;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_NAME_SIZE)]
                public string Password;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_NAME_SIZE)]
                public string ServerName;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_NAME_SIZE)]
                public string DatabaseName;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_NAME_SIZE)]
                public string TableName;
                public uint BatchNum;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_DATE_SIZE)]
                public string DateFormat;
                public uint UseOracleDB;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_NAME_SIZE)]
                public string OracleServerName;
            }

            /// <summary>
            /// Unlike the other layouts this one uses Pack = 4. The strings before the first int
            /// total 532 bytes, already a multiple of 4, so no padding is added and the size is 660
            /// bytes.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 4)]
            public class tSysConfig
            {
                public int StcSize;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_NAME_SIZE)]
                public string sysMainServer;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_NAME_SIZE)]
                public string SysSQLServer;
                /// <summary>
                /// Capacities are 51 and 21 characters including the terminator, so at most 50 and
                /// 20 characters are returned.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50 + 1)]
                public string sysUserName;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20 + 1)]
                public string sysPassword;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH_SIZE)]
                public string sysPrinterName;
                public int sysNTAuthentication;
                public int sysUserSignOnMethod;
                public int sysSiteId;
                public int sysSiteClass;
                public int sysUseOracleDB;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_NAME_SIZE)]
                public string sysOracleDB;
                public int sysUseEFTNDB;
                public int sysSecureDBLogin;
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class tArchivePortConfig
            {
                public int StcSize;
                public int ArchiveItemUpdatePort;
                public int ArchiveControlServicePort;
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class tAppConfig
            {
                public int StcSize;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH_SIZE)]
                public string DefaultDBase;
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class tImageLocConfig
            {
                public int StcSize;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH_SIZE)]
                public string ImageDBPath;
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class tItemUpdateConfig
            {
                public int StcSize;
                public int ItemUpdateBulkCopyTimeout;
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class tArchiveStatsConfig
            {
                public int StcSize;
                public int ArchiveStatsEnabled;
            }

            /// <summary>
            /// Marshaled size: 4 + 50 × 4 + 50 × 4 = 404 bytes. Each array is marshaled inline with
            /// exactly MAX_ITEM_FIELDS elements.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class tSensitiveFieldsConfig
            {
                public int StcSize;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_ITEM_FIELDS)]
                public int[] SensitiveFieldsFlags;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_ITEM_FIELDS)]
                public int[] SensitiveFieldsList;
            }

            /// <summary>
            /// Marshaled size: 4 + 3 × 4 + 4 × 100 = 416 bytes.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class tTorranorSecurityData
            {
                public int StcSize;
                public int ResetDays;
                /// <summary>
                /// Read as a boolean by GetTorranorSecurityConfig, where only 1 counts as true.
                /// </summary>
                public int ResetFirstLogin;
                public int SaveLastPasswords;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
                public string EmailFrom;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
                public string ExchangeServer;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
                public string ExchangeUser;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
                public string ExchangePassword;
            }
            #endregion
        }
        
        /// <summary>
        /// Passes both names straight to the native export and returns its status code without
        /// interpreting it.
        /// </summary>
        public static int Signal(string server, string MailSlot)
        {
            return ConmanDLL.Config_SignalMailSlot(server, MailSlot);
        }
      

      /// <summary>
      /// Each read makes a fresh native call and returns the CD write path, or an empty string on
      /// failure.
      /// </summary>
      public string ArchiveWritePath
      {
         get
         {
            return GetArchiveWritePath();
         }
      }

      /// <summary>
      /// All four write paths are marshaled back, but only ArchiveCDWritePath is returned. Any
      /// nonzero status gives an empty string, so a failure cannot be told apart from an empty
      /// configured path.
      /// </summary>
      internal string GetArchiveWritePath()
      {
         ConmanDLL.tArchWriteConfig pWriteConfig = new ConmanDLL.tArchWriteConfig();
         int size = Marshal.SizeOf(pWriteConfig);
         // StcSize must be set before the call so the native side receives the struct's byte size.
         pWriteConfig.StcSize = size;
         if (ConmanDLL.GetArchiveWriteConfig(pWriteConfig) == Errors.Ok)
         {
            return pWriteConfig.ArchiveCDWritePath;
         }
         return "";
      }

      /// <summary>
      /// Returns the native trace path when the call succeeds. Otherwise it builds a path from a
      /// fixed trace root, a folder named after the application, and a file name of year,
      /// application name, month, day, hour, minute and second with a .trz extension. Date parts
      /// are appended without zero padding, so March is written as 3, not 03.
      /// </summary>
      public static string GetTraceFileName(string argAppname)
      {
          // The 1024 capacity and the size passed to the native call must stay equal so that the
          // native bound matches the real buffer.
          StringBuilder lContainer = new StringBuilder(1024);
          int retVal = ConmanDLL.GetTraceFileName(argAppname, lContainer, 1024);
          if (retVal == Errors.Ok)
          {
              return lContainer.ToString();
          }
          else
          {
              return "C:\\Torranor\\trace\\" + argAppname + "\\" + System.DateTime.Now.Year + argAppname + System.DateTime.Now.Month + System.DateTime.Now.Day + System.DateTime.Now.Hour + System.DateTime.Now.Minute + System.DateTime.Now.Second + ".trz";
          }
      }

      /// <summary>
      /// Only the raw value 2 becomes ONLINE. The default label shares the OFFLINE case, so 0, 1 or
      /// any other number gives OFFLINE.
      /// </summary>
      private static ArchiveImageModeOptions GetImageModeFromInt(uint argMode)
      {
         ArchiveImageModeOptions mode;
         switch (argMode)
         {
            case (uint)ArchiveImageModeOptions.ONLINE: mode = ArchiveImageModeOptions.ONLINE;
               break;
            default:
            case (uint)ArchiveImageModeOptions.OFFLINE: mode = ArchiveImageModeOptions.OFFLINE;
               break;
         }
         return mode;
      }

      /// <summary>
      /// Copies every field into the out parameters even when the native call fails, so callers
      /// must check the returned status before trusting them. Media and disk values outside their
      /// enums fall back to CD_SETUP and JUKEBOX. For example, a raw ArchiveMedia of 7 becomes
      /// CD_SETUP.
      /// </summary>
      public static int GetArchiveConfig(out string argArchiveServer, out string argArchivePath, out string argArchiveWorkPath,
         out ArchiveMediaOptions argArchiveMedia, out ArchiveDiskOptions argArchiveDiskType,
         out string argArchiveReadPath, out string argEnquiryReadPath, out ArchiveImageModeOptions argArchiveImageMode)
      {
         int retVal = 0;
         ConmanDLL.tArchiveConfig pConfig = new ConmanDLL.tArchiveConfig();
         int size = Marshal.SizeOf(pConfig);

         pConfig.StcSize = size;
         retVal = ConmanDLL.GetArchiveConfig(pConfig);
         argArchiveServer = pConfig.ArchiveServer;
         argArchivePath = pConfig.ArchivePath;
         argArchiveWorkPath = pConfig.ArchiveWorkPath;
         switch (pConfig.ArchiveMedia)
         {
            case (uint)ArchiveMediaOptions.CD_SETUP:
               argArchiveMedia = ArchiveMediaOptions.CD_SETUP;
               break;
            case (uint)ArchiveMediaOptions.OPTICAL_SETUP:
               argArchiveMedia = ArchiveMediaOptions.OPTICAL_SETUP;
               break;
            case (uint)ArchiveMediaOptions.BOTH_MEDIA:
               argArchiveMedia = ArchiveMediaOptions.BOTH_MEDIA;
               break;
            default:
               argArchiveMedia = ArchiveMediaOptions.CD_SETUP;
               break;
         }
         switch (pConfig.ArchiveDiskType)
         {
            case (uint)ArchiveDiskOptions.JUKEBOX:
               argArchiveDiskType = ArchiveDiskOptions.JUKEBOX;
               break;
            case (uint)ArchiveDiskOptions.DRIVE_TYPE:
               argArchiveDiskType = ArchiveDiskOptions.DRIVE_TYPE;
               break;
            case (uint)ArchiveDiskOptions.BOTH_PATHS:
               argArchiveDiskType = ArchiveDiskOptions.BOTH_PATHS;
               break;
            default:
               argArchiveDiskType = ArchiveDiskOptions.JUKEBOX;
               break;
         }
         argArchiveReadPath = pConfig.ArchiveReadPath;
         argEnquiryReadPath = pConfig.EnquiryReadPath;
         argArchiveImageMode = GetImageModeFromInt(pConfig.Mode);
         return retVal;
      }

      /// <summary>
      /// Returns the native status and the two port numbers exactly as stored. No range check is
      /// applied to the ports.
      /// </summary>
      public static int GetArchivePortsConfig(out Int32 argItemUpdatePort, out Int32 argArchiveControlServicesPort)
      {
         int retVal = 0;
         ConmanDLL.tArchivePortConfig pConfig = new ConmanDLL.tArchivePortConfig();
         int size = Marshal.SizeOf(pConfig);

         pConfig.StcSize = size;
         retVal = ConmanDLL.GetArchivePortConfig(pConfig);
         argItemUpdatePort = pConfig.ArchiveItemUpdatePort;
         argArchiveControlServicesPort = pConfig.ArchiveControlServicePort;
         return retVal;
      }

      /// <summary>
      /// Only a stored value of exactly 1 enables statistics. Zero, 2 or any other value reads as
      /// false.
      /// </summary>
      public static int GetArchiveStatsConfig(out Boolean argArchiveStatsEnabled)
      {
         int retVal = 0;
         ConmanDLL.tArchiveStatsConfig pConfig = new ConmanDLL.tArchiveStatsConfig();
         int size = Marshal.SizeOf(pConfig);

         pConfig.StcSize = size;
         retVal = ConmanDLL.GetArchiveStatsConfig(pConfig);
         argArchiveStatsEnabled = (pConfig.ArchiveStatsEnabled == 1);
         return retVal;
      }

      /// <summary>
      /// On success, joins the positive entries of SensitiveFieldsList into a comma-separated list
      /// of "Field" names. For example, a list starting 3, 0, 7 with zeros after gives
      /// "Field3,Field7,", and the trailing comma is then removed to give "Field3,Field7".
      /// SensitiveFieldsFlags is not read.
      /// </summary>
      public static int GetSensitiveFieldsConfig(out string argSensitiveFields)
      {
         int retVal = 0;
         // Initialized before the call, so the out value is an empty string when the native call
         // fails or the list has no positive entries.
         argSensitiveFields = "";
         ConmanDLL.tSensitiveFieldsConfig pConfig = new ConmanDLL.tSensitiveFieldsConfig();
         int size = Marshal.SizeOf(pConfig);

         pConfig.StcSize = size;
         retVal = ConmanDLL.GetSensitiveFieldsConfig(pConfig);
         if(retVal == Errors.Ok)
         {
            foreach (Int32 i in pConfig.SensitiveFieldsList)
            {
               if (i > 0)
               {
                  argSensitiveFields = argSensitiveFields + "Field" + i.ToString() + ",";
               }
            }
         }
         // The guard is needed because LastIndexOf returns -1 on an empty string, and Remove(-1)
         // would throw.
         if (argSensitiveFields.Length > 0)
         {
            argSensitiveFields = argSensitiveFields.Remove(argSensitiveFields.LastIndexOf(','));
         }
         return retVal;
      }

      /// <summary>
      /// Copies all fields regardless of the native status. ResetFirstLogin becomes true only for a
      /// stored value of 1, while ResetDays and SaveLastPasswords pass through as integers.
      /// </summary>
      public static int GetTorranorSecurityConfig(out int argResetDays, out Boolean argResetFirstLogin, out int argSaveLastPasswords,
         out string argEmailFrom, out string argExchangeServer, out string argExchangeUser, out string argExchangePassword)
      {
         int retVal = 0;
         ConmanDLL.tTorranorSecurityData pConfig = new ConmanDLL.tTorranorSecurityData();
         int size = Marshal.SizeOf(pConfig);

         pConfig.StcSize = size;
         retVal = ConmanDLL.LoadTorranorSecurityConfig(pConfig);
         argResetDays = pConfig.ResetDays;
         argResetFirstLogin = (pConfig.ResetFirstLogin == 1);
         argSaveLastPasswords = pConfig.SaveLastPasswords;
         argEmailFrom = pConfig.EmailFrom;
         argExchangeServer = pConfig.ExchangeServer;
         argExchangeUser = pConfig.ExchangeUser;
         argExchangePassword = pConfig.ExchangePassword;
         return retVal;
      }

      /// <summary>
      /// Returns the timeout value as the native side stores it, with no unit conversion or range
      /// check here.
      /// </summary>
      public static int GetItemUpdateBulkCopyTimeout(out Int32 argItemUpdateBulkCopyTimeout)
      {
         int retVal = 0;
         ConmanDLL.tItemUpdateConfig pConfig = new ConmanDLL.tItemUpdateConfig();
         int size = Marshal.SizeOf(pConfig);

         pConfig.StcSize = size;
         retVal = ConmanDLL.GetItemUpdateConfig(pConfig);
         argItemUpdateBulkCopyTimeout = pConfig.ItemUpdateBulkCopyTimeout;
         return retVal;
      }

      /// <summary>
      /// Field-by-field copy of the SQL settings. BatchNum and UseOracleDB stay unsigned integers
      /// and are not turned into booleans.
      /// </summary>
      public static int GetArchiveSQLConfig(out string argUserName, out string argPassword, out string argServerName,
          out string argDatabaseName, out string argTableName, out uint argBatchNum, out string argDateFormat,
          out uint argUseOracleDB, out string argOracleServerName)
      {
         int retVal = 0;
         ConmanDLL.tArchSQLConfig pConfig = new ConmanDLL.tArchSQLConfig();
         int size = Marshal.SizeOf(pConfig);

         pConfig.StcSize = size;
         retVal = ConmanDLL.GetArchiveSQLConfig(pConfig);
         argUserName = pConfig.UserName;
         argPassword = pConfig.Password;
         argServerName = pConfig.ServerName;
         argDatabaseName = pConfig.DatabaseName;
         argTableName = pConfig.TableName;
         argBatchNum = pConfig.BatchNum;
         argDateFormat = pConfig.DateFormat;
         argUseOracleDB = pConfig.UseOracleDB;
         argOracleServerName = pConfig.OracleServerName;
         return retVal;
      }

      /// <summary>
      /// Copies all thirteen fields as they are. Unlike the other wrappers, flag-like values here
      /// stay integers, so callers decide how to interpret them.
      /// </summary>
      public static int GetSysConfig(out string argMainServer, out string argSysSQLServer, out string sysUserName, out string sysPassword,
             out string sysPrinterName, out int sysNTAuthentication, out int sysUserSignOnMethod, out int sysSiteId,
             out int sysSiteClass, out int sysUseOracleDB, out string sysOracleDB, out int sysUseEFTNDB, out int sysSecureDBLogin)
      {
         int retVal = 0;
         ConmanDLL.tSysConfig pConfig = new ConmanDLL.tSysConfig();
         int size = Marshal.SizeOf(pConfig);
         pConfig.StcSize = size;
         retVal = ConmanDLL.GetSysConfig(pConfig);
         argMainServer = pConfig.sysMainServer;
         argSysSQLServer = pConfig.SysSQLServer;
         sysUserName = pConfig.sysUserName;
         sysPassword = pConfig.sysPassword;
         sysPrinterName = pConfig.sysPrinterName;
         sysNTAuthentication = pConfig.sysNTAuthentication;
         sysUserSignOnMethod = pConfig.sysUserSignOnMethod;
         sysSiteId = pConfig.sysSiteId;
         sysSiteClass = pConfig.sysSiteClass;
         sysUseOracleDB = pConfig.sysUseOracleDB;
         sysOracleDB = pConfig.sysOracleDB;
         sysUseEFTNDB = pConfig.sysUseEFTNDB;
         sysSecureDBLogin = pConfig.sysSecureDBLogin;
         return retVal;
      }

      /// <summary>
      /// Sizes are in bytes. CD_SETUP gives 500 × 1024 × 1024 = 524,288,000, which fits in an int.
      /// OPTICAL_SETUP gives 3500 × 1024 × 1024 = 3,670,016,000, which exceeds int.MaxValue, so the
      /// L suffix forces long arithmetic. BOTH_MEDIA and unknown values fall to the 500 MiB
      /// default.
      /// </summary>
      public long GetVolumeMaxSize(int argMediaType)
      {
         switch(argMediaType)
         {
            case (int)ArchiveMediaOptions.CD_SETUP:
               return (500 * 1024 * 1024);
            case (int)ArchiveMediaOptions.OPTICAL_SETUP:
               return (3500L * 1024 * 1024);
            default:
               return (500 * 1024 * 1024);
         }
      }

      /// <summary>
      /// Thin pass-through that returns the native status code unchanged.
      /// </summary>
      public static int MonitorDispatcher()
      {
         return ConmanDLL.MonitorDispatcher();
      }

      /// <summary>
      /// Allocates a buffer of argSize characters and passes the same number to the native side.
      /// The out string is whatever the buffer holds after the call, whatever the status.
      /// </summary>
      public static int LastErrFromConman(out string argStr, int argSize)
      {
         StringBuilder lContainer = new StringBuilder(argSize);
         int retVal = ConmanDLL.LastErrFromConman(lContainer, argSize);
         argStr = lContainer.ToString();
         return retVal;
      }

      /// <summary>
      /// The native status is not consulted. The returned string is exactly what the 1024-character
      /// buffer holds after the call.
      /// </summary>
      public static string GetArchiveServerMachineName()
      {
         StringBuilder lContext = new StringBuilder(1024);
         ConmanDLL.GetArchiveServerMachineName(lContext);
         return lContext.ToString();
      }

      public static int GetAppConfig(out string DefaultDBasePath)
      {
         int result;
         ConmanDLL.tAppConfig appConfig = new ConmanDLL.tAppConfig();
         int size = Marshal.SizeOf(appConfig);
         appConfig.StcSize = size;
         result = ConmanDLL.GetAppConfig(appConfig);
         DefaultDBasePath = appConfig.DefaultDBase;
         return result;
      }


      /// <summary>
      /// The track id selects the location whose image database path is returned. The path is
      /// copied even if the native call reports an error.
      /// </summary>
      public static int GetTrackIdPath(Int32 argTrackId, out string ImagePath)
      {
         int result;
         ConmanDLL.tImageLocConfig appConfig = new ConmanDLL.tImageLocConfig();
         int size = Marshal.SizeOf(appConfig);
         appConfig.StcSize = size;
         result = ConmanDLL.GetImageLocConfig(argTrackId, appConfig);
         ImagePath = appConfig.ImageDBPath;
         return result;
      }

      /// <summary>
      /// Fetches the full archive configuration but keeps only Mode. The conversion is the same as
      /// in GetArchiveConfig, so the two always agree on how a raw mode becomes an enum.
      /// </summary>
      public static int GetArchiveImageMode(out ArchiveImageModeOptions argImageMode)
      {
         int retVal;
         ConmanDLL.tArchiveConfig pConfig = new ConmanDLL.tArchiveConfig();
         int size = Marshal.SizeOf(pConfig);

         pConfig.StcSize = size;
         retVal = ConmanDLL.GetArchiveConfig(pConfig);
         argImageMode = GetImageModeFromInt(pConfig.Mode);
         return retVal;
      }
   }
}
