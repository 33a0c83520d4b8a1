/*
 * Exposes configuration values from the static ConMan API as read-only properties, loading each
 * group of settings lazily on first access. Each group has its own backing fields and a bool flag,
 * such as the archive SQL, archive ports, system database, security and mail, or sensitive-field
 * settings. A getter calls its group's private Read method only while the flag is false, and that
 * one call fills every field of the group at once. A ConMan result greater than zero counts as
 * failure: ThrowConmanError turns ConMan's last error text into an Exception, so the flag stays
 * false and the next read retries the call. Apart from GetArchiveServerMachineName, which asks
 * ConMan on every read, values stay cached for the life of the instance.
 */
namespace LandeNex
{
    using System;

    /// <summary>
    /// This class wraps up the ConMan com object and provides properties and their retrieval
    /// methods to the rest of the project.
    /// </summary>
    public class ConManObject
    {
        #region Declarations
        /// <summary>
        /// Backing value and load flag for DefaultDBase; the flag becomes true only after
        /// GetAppConfig reports success.
        /// </summary>
        private string ovDefaultDBase;
        private bool ReadDefaultDBase;

        /// <summary>
        /// Archive SQL settings, all filled together by one GetArchiveSQLConfig call and guarded by
        /// ovArchReadConfig.
        /// </summary>
        private string ovArchUserName;
        private string ovArchPassword;
        private string ovArchServerName;
        private string ovArchDatabaseName;
        private string ovArchTableName;
        private uint ovArchBatchNum;
        private string ovArchDateFormat;
        private uint ovArchUseOracleDB;
        private string ovArchOracleServerName;
        private bool ovArchReadConfig;

        /// <summary>
        /// Load flags for the archive ports, bulk-copy timeout and archive stats groups; each is
        /// set only by its own Read method, and only after ConMan reports success.
        /// </summary>
        private bool ovArchPortsReadConfig;
        private bool ovItemUpdateReadConfig;
        private bool ovArchStatsReadConfig;

        /// <summary>
        /// Both ports come from the same ConMan call, so reading either port property loads the
        /// other as well.
        /// </summary>
        private int ovItemUpdatePort;
        private int ovArchiveControlServerPort;
        private int ovItemUpdateBulkCopyTimeout;
        private bool ovArchStatsEnabled;

        /// <summary>
        /// Security and mail settings filled together by GetTorranorSecurityConfig;
        /// ovTorranorSecurityConfig has no access modifier, so it is private by default, and it is
        /// the load flag for this group.
        /// </summary>
        private int ovResetDays;
        private bool ovResetFirstLogin;
        private int ovSaveLastPasswords;
        private string ovEmailFrom;
        private string ovExchangeServer;
        private string ovExchangeUser;
        private string ovExchangePassword;
        bool ovTorranorSecurityConfig;

        /// <summary>
        /// System database settings filled together by GetSysConfig and guarded by ovReadSysConfig;
        /// the integer fields keep ConMan's raw values, and only ovsysNTAuthentication is turned
        /// into a bool, by its property.
        /// </summary>
        private string ovsysMainServer;
        private string ovSysSQLServer;
        private string ovsysUserName;
        private string ovsysPassword;
        private string ovsysPrinterName;
        private int ovsysNTAuthentication;
        private int ovsysUserSignOnMethod;
        private int ovsysSiteId;
        private int ovsysSiteClass;
        private int ovsysUseOracleDB;
        private string ovsysOracleDB;
        private int ovsysUseEFTNDB;
        private int ovsysSecureDBLogin;
        private bool ovReadSysConfig;

        /// <summary>
        /// Sensitive-fields text from GetSensitiveFieldsConfig, with ReadSensitiveData as its load
        /// flag.
        /// </summary>
        private string ovSensitiveData;
        private bool ReadSensitiveData;

        #endregion

        #region Error Handling
        /// <summary>
        /// Asks ConMan for its last error text, passing 255 as the size argument, and throws that
        /// text as a plain Exception. It always throws, so the Read methods that call it never
        /// reach the line that sets their flag.
        /// </summary>
        private void ThrowConmanError()
        {
            string strVal;
            int iSize = 255;
            ConMan.LastErrFromConman(out strVal, iSize);
            throw new Exception(strVal);
        }
        #endregion

        #region Properties supplied, and their methods to retrieve values
        /// <summary>
        /// Loads the default database name on first read. A result above zero throws through
        /// ThrowConmanError; zero or a negative result counts as success, sets the flag, and from
        /// then on the cached name is returned without calling ConMan.
        /// </summary>
        public string DefaultDBase
        {
            get
            {
                if (!this.ReadDefaultDBase)
                {
                    int iResult = ConMan.GetAppConfig(out ovDefaultDBase);
                    if (iResult > 0)
                    {
                        ThrowConmanError();
                    }
                    else
                    {
                        this.ReadDefaultDBase = true;
                    }
                }
                return ovDefaultDBase;
            }
        }

        #region Archive SQL configuration

        /// <summary>
        /// Fills all nine archive SQL fields in one ConMan call. Because the flag is set only in
        /// the success branch, a failed call leaves every ArchSQL property free to retry on its
        /// next read.
        /// </summary>
        private void ReadArchiveSQLConfig()
        {
            if (ConMan.GetArchiveSQLConfig(out ovArchUserName,
                                          out ovArchPassword,
                                          out ovArchServerName,
                                          out ovArchDatabaseName,
                                          out ovArchTableName,
                                          out ovArchBatchNum,
                                          out ovArchDateFormat,
                                          out ovArchUseOracleDB,
                                          out ovArchOracleServerName) > 0)
            {
                ThrowConmanError();
            }
            else
            {
                ovArchReadConfig = true;
            }
        }

        /// <summary>
        /// Fills the seven security and mail fields at once; ResetDays, ResetFirstLogin,
        /// SaveLastPasswords, EmailFrom and the three Exchange properties all trigger it until it
        /// succeeds.
        /// </summary>
        private void ReadTorranorSecurityConfig()
        {
            if (ConMan.GetTorranorSecurityConfig(out ovResetDays,
                                          out ovResetFirstLogin,
                                          out ovSaveLastPasswords,
                                          out ovEmailFrom,
                                          out ovExchangeServer,
                                          out ovExchangeUser,
                                          out ovExchangePassword) > 0)
            {
                ThrowConmanError();
            }
            else
            {
                ovTorranorSecurityConfig = true;
            }
        }

        /// <summary>
        /// Reads both archive ports in one call, so ItemUpdatePort and ArchiveControlServerPort
        /// share the ovArchPortsReadConfig flag.
        /// </summary>
        private void ReadArchivePortsConfig()
        {
            if (ConMan.GetArchivePortsConfig(out ovItemUpdatePort,
                                          out ovArchiveControlServerPort) > 0)
            {
                ThrowConmanError();
            }
            else
            {
                ovArchPortsReadConfig = true;
            }
        }

        /// <summary>
        /// Loads the bulk-copy timeout on its own; its flag is separate from the ports flag, so
        /// loading the ports does not load the timeout.
        /// </summary>
        private void ReadItemUpdateBulkCopyTimeout()
        {
            if (ConMan.GetItemUpdateBulkCopyTimeout(out ovItemUpdateBulkCopyTimeout) > 0)
            {
                ThrowConmanError();
            }
            else
            {
                ovItemUpdateReadConfig = true;
            }
        }


        /// <summary>
        /// Loads the archive statistics switch; a failure throws before ovArchStatsReadConfig is
        /// set.
        /// </summary>
        private void ReadArchiveStatsConfig()
        {
            if (ConMan.GetArchiveStatsConfig(out ovArchStatsEnabled) > 0)
            {
                ThrowConmanError();
            }
            else
            {
                ovArchStatsReadConfig = true;
            }
        }

        /// <summary>
        /// Loads the sensitive-fields text; on failure ReadSensitiveData stays false, so
        /// SensitiveData retries on its next read.
        /// </summary>
        private void ReadSensitiveConfig()
        {
            if (ConMan.GetSensitiveFieldsConfig(out ovSensitiveData) > 0)
            {
                ThrowConmanError();
            }
            else
            {
                ReadSensitiveData = true;
            }
        }
        #endregion

        /// <summary>
        /// Shows the shared pattern: the first read of ItemUpdatePort calls ReadArchivePortsConfig,
        /// and a later read of ArchiveControlServerPort finds the flag already true and returns its
        /// cached port without calling ConMan.
        /// </summary>
        public int ItemUpdatePort
        {
            get
            {
                if (!this.ovArchPortsReadConfig)
                {
                    ReadArchivePortsConfig();
                }
                return ovItemUpdatePort;
            }
        }

        /// <summary>
        /// Gets the Archive Server machine name.
        /// </summary>
        public string GetArchiveServerMachineName
        {
            // Not cached and not guarded by any flag: every read of this property costs a fresh
            // ConMan call.
            get
            {
                return ConMan.GetArchiveServerMachineName();
            }
        }

        public int ArchiveControlServerPort
        {
            get
            {
                if (!this.ovArchPortsReadConfig)
                {
                    ReadArchivePortsConfig();
                }
                return ovArchiveControlServerPort;
            }
        }


        /// <summary>
        /// Returns the timeout exactly as ConMan gave it, loading it on the first read only.
        /// </summary>
        public int ItemUpdateBulkCopyTimeout
        {
            get
            {
                if (!this.ovItemUpdateReadConfig)
                {
                    ReadItemUpdateBulkCopyTimeout();
                }
                return ovItemUpdateBulkCopyTimeout;
            }
        }


        /// <summary>
        /// Every ArchSQL property checks the same ovArchReadConfig flag, so whichever is read first
        /// loads the whole group, and the rest then return cached values.
        /// </summary>
        public string ArchSQLUserName
        {
            get
            {
                if (!this.ovArchReadConfig)
                {
                    ReadArchiveSQLConfig();
                }
                return ovArchUserName;
            }
        }

        public string ArchSQLPassword
        {
            get
            {
                if (!this.ovArchReadConfig)
                {
                    ReadArchiveSQLConfig();
                }
                return ovArchPassword;
            }
        }

        public string ArchSQLServerName
        {
            get
            {
                if (!this.ovArchReadConfig)
                {
                    ReadArchiveSQLConfig();
                }
                return ovArchServerName;
            }
        }

        public string ArchSQLDatabaseName
        {
            get
            {
                if (!this.ovArchReadConfig)
                {
                    ReadArchiveSQLConfig();
                }
                return ovArchDatabaseName;
            }
        }

        public string ArchSQLTableName
        {
            get
            {
                if (!this.ovArchReadConfig)
                {
                    ReadArchiveSQLConfig();
                }
                return ovArchTableName;
            }
        }

        /// <summary>
        /// The batch number and the Oracle switch are unsigned, matching the uint out parameters
        /// filled by GetArchiveSQLConfig.
        /// </summary>
        public uint ArchSQLBatchNum
        {
            get
            {
                if (!this.ovArchReadConfig)
                {
                    ReadArchiveSQLConfig();
                }
                return ovArchBatchNum;
            }
        }

        public string ArchSQLDateFormat
        {
            get
            {
                if (!this.ovArchReadConfig)
                {
                    ReadArchiveSQLConfig();
                }
                return ovArchDateFormat;
            }
        }

        /// <summary>
        /// Returned as the raw unsigned value; unlike sysNTAuthentication it is not converted to a
        /// bool.
        /// </summary>
        public uint ArchSQLUseOracleDB
        {
            get
            {
                if (!this.ovArchReadConfig)
                {
                    ReadArchiveSQLConfig();
                }
                return ovArchUseOracleDB;
            }
        }

        public string ArchSQLOracleServerName
        {
            get
            {
                if (!this.ovArchReadConfig)
                {
                    ReadArchiveSQLConfig();
                }
                return ovArchOracleServerName;
            }
        }

        /// <summary>
        /// Loads the statistics switch on first read; later reads return the cached bool.
        /// </summary>
        public bool ArchStatsEnabled
        {
            get
            {
                if (!this.ovArchStatsReadConfig)
                {
                    ReadArchiveStatsConfig();
                }
                return ovArchStatsEnabled;
            }
        }

        #region SYS DB Configuration

        /// <summary>
        /// Fills the thirteen system database fields in one call; on success ovReadSysConfig lets
        /// every sys property return cached values from then on.
        /// </summary>
        private void ReadSysConfig()
        {
            if (ConMan.GetSysConfig(out ovsysMainServer,
                                    out ovSysSQLServer,
                                    out ovsysUserName,
                                    out ovsysPassword,
                                    out ovsysPrinterName,
                                    out ovsysNTAuthentication,
                                    out ovsysUserSignOnMethod,
                                    out ovsysSiteId,
                                    out ovsysSiteClass,
                                    out ovsysUseOracleDB,
                                    out ovsysOracleDB,
                                    out ovsysUseEFTNDB,
                                    out ovsysSecureDBLogin) > 0)
            {
                ThrowConmanError();
            }
            else
            {
                ovReadSysConfig = true;
            }
        }

        public string sysMainServer
        {
            get
            {
                if (!this.ovReadSysConfig)
                {
                    ReadSysConfig();
                }
                return ovsysMainServer;
            }
        }

        public string SysSQLServer
        {
            get
            {
                if (!this.ovReadSysConfig)
                {
                    ReadSysConfig();
                }
                return ovSysSQLServer;
            }
        }
        public string sysUserName
        {
            get
            {
                if (!this.ovReadSysConfig)
                {
                    ReadSysConfig();
                }
                return ovsysUserName;
            }
        }
        public string sysPassword
        {
            get
            {
                if (!this.ovReadSysConfig)
                {
                    ReadSysConfig();
                }
                return ovsysPassword;
            }
        }
        public string sysPrinterName
        {
            get
            {
                if (!this.ovReadSysConfig)
                {
                    ReadSysConfig();
                }
                return ovsysPrinterName;
            }
        }
        /// <summary>
        /// Converts the stored integer to a bool: exactly 1 gives true, while 0, 2, -1 or any other
        /// value gives false.
        /// </summary>
        public bool sysNTAuthentication
        {
            get
            {
                if (!this.ovReadSysConfig)
                {
                    ReadSysConfig();
                }
                return (ovsysNTAuthentication == 1 ? true : false);
            }
        }

        public int sysUserSignOnMethod
        {
            get
            {
                if (!this.ovReadSysConfig)
                {
                    ReadSysConfig();
                }
                return ovsysUserSignOnMethod;
            }
        }

        public int sysSiteId
        {
            get
            {
                if (!this.ovReadSysConfig)
                {
                    ReadSysConfig();
                }
                return ovsysSiteId;
            }
        }

        public int sysSiteClass
        {
            get
            {
                if (!this.ovReadSysConfig)
                {
                    ReadSysConfig();
                }
                return ovsysSiteClass;
            }
        }


        /// <summary>
        /// Returned as the raw int; the archive group's equivalent, ArchSQLUseOracleDB, is a uint
        /// instead.
        /// </summary>
        public int sysUseOracleDB
        {
            get
            {
                if (!this.ovReadSysConfig)
                {
                    ReadSysConfig();
                }
                return ovsysUseOracleDB;
            }
        }

        public string sysOracleDB
        {
            get
            {
                if (!this.ovReadSysConfig)
                {
                    ReadSysConfig();
                }
                return ovsysOracleDB;
            }
        }
        #endregion

        /// <summary>
        /// Returns the sensitive-fields text exactly as ConMan supplied it; this class does not
        /// parse it.
        /// </summary>
        public string SensitiveData
        {
            get
            {
                if (!this.ReadSensitiveData)
                {
                    ReadSensitiveConfig();
                }
                return ovSensitiveData;
            }
        }

        /// <summary>
        /// The security properties share one flag, so reading ResetDays first also caches the mail
        /// server, user and password returned by the same call.
        /// </summary>
        public int ResetDays
        {
            get
            {
                if (!this.ovTorranorSecurityConfig)
                {
                    ReadTorranorSecurityConfig();
                }
                return ovResetDays;
            }
        }
        public bool ResetFirstLogin
        {
            get
            {
                if (!this.ovTorranorSecurityConfig)
                {
                    ReadTorranorSecurityConfig();
                }
                return ovResetFirstLogin;
            }
        }
        public int SaveLastPasswords
        {
            get
            {
                if (!this.ovTorranorSecurityConfig)
                {
                    ReadTorranorSecurityConfig();
                }
                return ovSaveLastPasswords;
            }
        }
        public string EmailFrom
        {
            get
            {
                if (!this.ovTorranorSecurityConfig)
                {
                    ReadTorranorSecurityConfig();
                }
                return ovEmailFrom;
            }
        }
        public string ExchangeServer
        {
            get
            {
                if (!this.ovTorranorSecurityConfig)
                {
                    ReadTorranorSecurityConfig();
                }
                return ovExchangeServer;
            }
        }
        public string ExchangeUser
        {
            get
            {
                if (!this.ovTorranorSecurityConfig)
                {
                    ReadTorranorSecurityConfig();
                }
                return ovExchangeUser;
            }
        }
        public string ExchangePassword
        {
            get
            {
                if (!this.ovTorranorSecurityConfig)
                {
                    ReadTorranorSecurityConfig();
                }
                return ovExchangePassword;
            }
        }

        #endregion



    }
}
