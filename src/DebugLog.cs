/*
 * Writes diagnostic lines to dated, hourly text files under a diagnostics folder, by two separate
 * routes. The NLog route is built by Configurelogger, which replaces the process-wide NLog
 * configuration with one file target and keeps the logger in a static field. The NLog Write
 * overloads check that field and configure on first use, so the first application name seen in a
 * process fixes the folder for later calls. The stress route, WriteStress, opens, appends to and
 * closes its own file on each call under a lock. WriteAnyc feeds it on a new thread only when the
 * StressTesting setting is "1".
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Threading;
using NLog;
using System.Net.Mail;
using System.Xml.Serialization;
using System.Web;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Data;
using System.Data.SqlClient;
using System.Security;
using System.Security.Cryptography;


namespace LandeNex
{
    #region DebugLog Section

    public class DebugLog
    {
        /// <summary>
        /// Levels mapped one-to-one onto the NLog logger methods in Write(LoggerTypes, ...).
        /// </summary>
        public enum LoggerTypes
        {
            Trace,
            Debug,
            Info,
            Warn,
            Error,
            Fatal
        }

        /// <summary>
        /// When one of these values is passed as argApplication, it becomes part of the log folder
        /// and file names built below.
        /// </summary>
        public class ApplicationNames
        {
            public const string General = "WebGeneral";
            public const string WebReview = "WebReview";
            public const string DocumentArchive = "DocumentArchive";
            public const string DocArchUtils = "DocArchUtils";
            public const string DocSVWebTeller = "SVWebTeller";
            public const string HDWebAdmin = "HomeDeposit";
            public const string ScanManagerWebAdmin = "ScanManagerWebAdmin";
            public const string ItemUpdate = "ItemUpdate";
            public const string MerchantCapture = "MerchantCapture";
            public const string HOMEDEPOSIT = "HOMEDEPOSIT";
            public const string SCANNINGMANAGER = "SCANNINGMANAGER";
            public const string EFTWebApp = "EFTWebApp";
            public const string EFTWebService = "EFTWebService";
            public const string SVHelperWebService = "SVHelperWebService";
            public const string TorranorSecurityAdmin = "TorranorSecurityAdmin";
            public const string UserManager = "UserManager";

        }

        /// <summary>
        /// Name under which Configurelogger registers the file target and under which
        /// GetLogFileName looks it up again, so both must agree.
        /// </summary>
        private const string LogFileName = "file";

        /// <summary>
        /// Set only by Configurelogger; null means no NLog configuration has been made yet, which
        /// is what the NLog Write overloads test.
        /// </summary>
        private static Logger glogger;
        /// <summary>
        /// Serialises WriteStress calls in this process so two threads do not have the same hourly
        /// file open at once.
        /// </summary>
        private static readonly object lvLockWriteObject = new object();

 

        /// <summary>
        /// Does nothing unless the StressTesting app setting is exactly "1". Then it starts one new
        /// thread per call, running Write(object) with the parts joined by '|', and the last part
        /// names the subfolder WriteStress uses.
        /// </summary>
        public static void WriteAnyc(string argApplication, string argAudLine)
        {
            if( ConfigurationManager.AppSettings["StressTesting"] != null && ConfigurationManager.AppSettings["StressTesting"] == "1")
            { 
                Thread olSaveFile = new Thread(Write);
                olSaveFile.Start(argApplication + "|" + argAudLine + "|" + "StressTesting");
            }
        }

        /// <summary>
        /// Thread entry point for WriteAnyc. It splits on '|', takes the first part as the
        /// application and the last as the stress folder name, and rejoins the middle so pipes
        /// inside the line survive. Example: "App|a|b|StressTesting" gives application "App", line
        /// "a|b", folder "StressTesting". Fewer than three parts writes nothing.
        /// </summary>
        public static void Write(object Data )
        {
            string[] ldata = Data.ToString().Split('|');
            if (ldata.Length > 2 )
            {
                WriteStress(ldata[ldata.Length - 1], ldata[0], string.Join("|", ldata, 1, ldata.Length - 2));
            }
        }

        /// <summary>
        /// Returns, and creates if needed, the configured root plus \Data\Common\Diagnostics. When
        /// the configured root is empty, or reading it throws, a fixed folder on drive C is used
        /// instead.
        /// </summary>
        public static string GetDiagnosticsPath()
        {
            string lLocation;
            try
            {
                ConMan.GetAppConfig(out lLocation);
                if ((lLocation != null) && (lLocation.Length > 0))
                    lLocation = string.Format(@"{0}\Data\Common\Diagnostics", lLocation);
                else
                    lLocation = string.Format(@"C:\Torranor\DebugLog", DateTime.Now.ToString("yyyyMMdd"));
            }
            catch
            {
                lLocation = string.Format(@"C:\Torranor\DebugLog", DateTime.Now.ToString("yyyyMMdd"));
            }
            // CreateDirectory returns the existing folder when it is already there, so repeated
            // configuration does not fail here.
            Directory.CreateDirectory(lLocation);
            return lLocation;
        }

        /// <summary>
        /// Returns the AiDPSProgramsFolder setting, or "" when it is absent. As a side effect it
        /// appends that folder to this process's PATH. The Contains check is a substring test, so
        /// an existing longer entry that contains the folder also counts and nothing is appended.
        /// </summary>
        public static string GetAidpsProgramsPath()
        {
            var aidpsPath = ConfigurationManager.AppSettings["AiDPSProgramsFolder"];
            if (aidpsPath != null)
            {
                string oldPath = Environment.GetEnvironmentVariable("PATH");
                if (!oldPath.Contains(aidpsPath))
                {
                    // The leading and trailing ';' keep the new entry apart from whatever PATH
                    // ended with and from anything appended after it.
                    oldPath += string.Format(";{0};", aidpsPath);
                    Environment.SetEnvironmentVariable("PATH", oldPath);
                }
            }
            else
            {
                aidpsPath = "";
            }

            return aidpsPath;
        }

        /// <summary>
        /// Replaces the global NLog configuration with a single file target and rule, then stores
        /// the class logger in glogger. LogManager.Configuration is process-wide, so calling this
        /// again with another application name redirects every later NLog write.
        /// </summary>
        public static void Configurelogger(string argApplication)
        {
            var config = new NLog.Config.LoggingConfiguration();

            var logfile = new NLog.Targets.FileTarget();
            config.AddTarget(LogFileName, logfile);

            // Produces lines such as "14:05:09:123 INFO message".
            logfile.Layout = "${date:format=HH\\:mm\\:ss\\:fff} ${uppercase:${level}} ${message}";
            // File name layout, rendered by NLog per event: diagnostics path, \S plus the date,
            // \{app}DebugLog\{machine}\, then {app}-S{date}-{hour}00.txt. For "WebGeneral" at
            // 14:05 this gives one file per hour, named WebGeneral-S<yyyyMMdd>-1400.txt.
            logfile.FileName = GetDiagnosticsPath() + @"\S${date:format=yyyyMMdd}" +
                               string.Format(@"\{0}DebugLog\{1}\", argApplication, Environment.MachineName) + @"\" +
                               argApplication + @"-S${date:format=yyyyMMdd}-${date:format=HH}00.txt";

            // Default value always gets all levels
            LogLevel ldLogConfigLevel = LogLevel.Trace;
            // Matched case-insensitively; a missing or unknown value leaves the Trace default, so
            // every level is written.
            var ldLogging = ConfigurationManager.AppSettings["LogLevel"];
            if (ldLogging != null)
            {
                switch (ldLogging.ToUpper())
                {
                    case "DEBUG":
                        ldLogConfigLevel = LogLevel.Debug;
                        break;

                    case "ERROR":
                        ldLogConfigLevel = LogLevel.Error;
                        break;

                    case "FATAL":
                        ldLogConfigLevel = LogLevel.Fatal;
                        break;

                    case "INFO":
                        ldLogConfigLevel = LogLevel.Info;
                        break;

                    case "TRACE":
                        ldLogConfigLevel = LogLevel.Trace;
                        break;

                    case "WARN":
                        ldLogConfigLevel = LogLevel.Warn;
                        break;
                }
            }
            // Rule to set the ldLogConfigLevel verbosity
            var rule = new NLog.Config.LoggingRule("*", ldLogConfigLevel, logfile);
            // "*" matches every logger name, and the level is a minimum, so WARN keeps Warn, Error
            // and Fatal.
            config.LoggingRules.Add(rule);

            // Assigning Configuration makes NLog apply it at once to all loggers in the process.
            LogManager.Configuration = config;

            glogger = LogManager.GetCurrentClassLogger();
        }

        // Log to file
        public static void Write(LoggerTypes argLoggerType, string argAudLine, object[] argParam)
        {
            // Lazy set-up with "WebGeneral" as the application name. Once glogger is set, no
            // overload reconfigures, whatever name it passes.
            if (glogger == null)
            {
                Configurelogger("WebGeneral");
            }

            switch (argLoggerType)
            {
                case LoggerTypes.Debug:
                    // argAudLine is an NLog format string and argParam fills its {0}-style
                    // placeholders; the overloads in this class that have no parameters pass null.
                    glogger.Debug(argAudLine, argParam);
                    break;
                case LoggerTypes.Error:
                    glogger.Error(argAudLine, argParam);
                    break;
                case LoggerTypes.Fatal:
                    glogger.Fatal(argAudLine, argParam);
                    break;
                case LoggerTypes.Info:
                    glogger.Info(argAudLine, argParam);
                    break;
                case LoggerTypes.Trace:
                    glogger.Trace(argAudLine, argParam);
                    break;
                case LoggerTypes.Warn:
                    glogger.Warn(argAudLine, argParam);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// argApplication only takes effect when this is the first configuring call in the process.
        /// </summary>
        public static void Write(string argApplication, LoggerTypes argLoggerType, string argAudLine, object[] argParam)
        {
            if (glogger == null)
            {
                Configurelogger(argApplication);
            }

            Write(argLoggerType, argAudLine, argParam);
        }

        /// <summary>
        /// Same as Write(LoggerTypes, ...) with the first two parameters swapped. It configures
        /// with "WebGeneral" if nothing has been configured yet.
        /// </summary>
        public static void Write(string argAudLine, LoggerTypes argLoggerType, object[] argParams)
        {
            Write(argLoggerType, argAudLine, argParams);
        }

        /// <summary>
        /// Writes at Info; argApplication is used only if no configuration exists yet.
        /// </summary>
        public static void Write(string argApplication, string argAudLine)
        {
            if (glogger == null)
            {
                Configurelogger(argApplication);
            }
            Write(LoggerTypes.Info, argAudLine, null);
        }

        /// <summary>
        /// Behaves exactly like Write(string, string).
        /// </summary>
        public static void ConfigureLogAndWrite(string argApplication,string argAudLine)
        {
            if (glogger == null)
            {
                Configurelogger(argApplication);
            }
            Write(LoggerTypes.Info, argAudLine, null);
        }

        /// <summary>
        /// Appends one timestamped line to an hourly file, bypassing NLog. The path is
        /// root\Data\Common\Diagnostics\S{date}\{Stress}\{app}DebugLog\{app}-S{date}-{hour}00.txt.
        /// For an empty application name it is
        /// ...\S{date}\GeneralDebugLog\{machine}\General-S{date}-{hour}00.txt. Exceptions inside
        /// the try are swallowed.
        /// </summary>
        public static void WriteStress(string Stress,string argApplication,string argAudLine)
        {
            TextWriterTraceListener lvTextListener = null;
            string lsDirStructure = "";

            try
            {
                // Held until the finally block, so concurrent calls in this process build paths
                // and write one at a time.
                Monitor.Enter(lvLockWriteObject);

                ConMan.GetAppConfig(out lsDirStructure);
                if ((lsDirStructure != null) && (lsDirStructure.Length > 0))
                    lsDirStructure = string.Format(@"{0}\Data\Common\Diagnostics\S{1}", lsDirStructure, DateTime.Now.ToString("yyyyMMdd"));
                else
                    lsDirStructure = string.Format(@"C:\Torranor\DebugLog\S{0}", DateTime.Now.ToString("yyyyMMdd"));

                // Creates the dated folder even when a subfolder is added next.
                Directory.CreateDirectory(lsDirStructure);

                if (argApplication.Length > 0)
                {
                    // The format indexes put Stress before the application. For example, Stress
                    // "StressTesting" with application "App" gives
                    // ...\S{date}\StressTesting\AppDebugLog.
                    lsDirStructure = string.Format(@"{0}\{2}\{1}DebugLog", lsDirStructure, argApplication, Stress);
                    Directory.CreateDirectory(lsDirStructure);
                    // "HH00" rounds down to the hour, so a write at 14:37 goes to ...-1400.txt.
                    lsDirStructure = string.Format(@"{0}\{1}-S{2}.txt", lsDirStructure, argApplication, DateTime.Now.ToString("yyyyMMdd-HH00"));
                }
                else
                {
                    lsDirStructure = string.Format(@"{0}\GeneralDebugLog\{1}", lsDirStructure, Environment.MachineName);
                    Directory.CreateDirectory(lsDirStructure);
                    lsDirStructure = string.Format(@"{0}\General-S{1}.txt", lsDirStructure, DateTime.Now.ToString("yyyyMMdd-HH00"));
                }

                FileInfo ldFile = new FileInfo(lsDirStructure);
                // AppendText keeps earlier lines of the same hour; CreateText starts a new file.
                if (File.Exists(lsDirStructure))
                    lvTextListener = new TextWriterTraceListener(ldFile.AppendText());
                else
                    lvTextListener = new TextWriterTraceListener(ldFile.CreateText());

                // Millisecond timestamp in the same form as the NLog layout above.
                lvTextListener.WriteLine(String.Format("{0} {1}", DateTime.Now.ToString("HH:mm:ss:fff"), argAudLine));
                lvTextListener.Flush();
            }
            catch (Exception)
            {
            }
            finally
            {
                // Closing in finally releases the file handle even when WriteLine fails, so the
                // next call can reopen the same file.
                if (lvTextListener != null)
                    lvTextListener.Close();
                lvTextListener = null;
                Monitor.Exit(lvLockWriteObject);

            }
        }
        // End of log to file

        public static void Write(string argAudLine)
        {
            try
            {
                // Routes through Write(string, string), so if this is the first call in a process,
                // the log folder is named for "WebGeneral". Exceptions are dropped, so a logging
                // failure does not reach the caller.
                Write("WebGeneral", argAudLine);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Renders the target's file-name layout with an empty event, so the date parts resolve to
        /// the current time, giving the file NLog would write to now. Returns "" when there is no
        /// configuration or no target named LogFileName.
        /// </summary>
        public static string GetLogFileName()
        {
            string fileName = string.Empty;

            if ((LogManager.Configuration != null) && (LogManager.Configuration.ConfiguredNamedTargets.Count != 0))
            {
                var currentTarget = LogManager.Configuration.FindTargetByName(LogFileName);

                if (currentTarget != null)
                {
                    // The cast assumes the target registered under LogFileName is the FileTarget
                    // that Configurelogger adds.
                    var fileTarget = (currentTarget as NLog.Targets.FileTarget);
                    fileName = fileTarget.FileName.Render(NLog.LogEventInfo.CreateNullEvent());
                }
            }

            return fileName;
        }


    }
    #endregion
}
