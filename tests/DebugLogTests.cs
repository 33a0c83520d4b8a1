/*
 * Checks DebugLog, which writes lines through NLog into hourly text files in per-day folders under
 * a Diagnostics folder. Lines below the configured level are dropped. Named and generic Write
 * calls land in the logger's hourly file, while WriteAnyc and WriteStress write under the
 * StressTesting and GeneralDebugLog folders. GetAidpsProgramsPath also adds the Programs folder to
 * PATH.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace LandeNex.Tests
{
    public class DebugLogTests
    {
        /// <summary>
        /// Builds the date and hour parts of the expected file names from the clock at the moment
        /// of the check.
        /// </summary>
        private static string Today(string argFormat)
        {
            return DateTime.Now.ToString(argFormat);
        }

        [Fact]
        public void LinesGoToTheLogUnderTheDiagnosticsFolder()
        {
            TestSettings.Use();
            DebugLog.Configurelogger("LogTest");
            DebugLog.Write("LogTest", "first line");
            DebugLog.Write(DebugLog.LoggerTypes.Debug, "value {0}", new object[] { 42 });
            DebugLog.Write("item {0} failed", DebugLog.LoggerTypes.Error, new object[] { 7 });
            // Trace sits below the configured level, so this line must not reach the file.
            DebugLog.Write(DebugLog.LoggerTypes.Trace, "below the configured level", null);
            DebugLog.Write("LogTest", DebugLog.LoggerTypes.Warn, "disk {0}% full", new object[] { 91 });
            DebugLog.Write("general line");
            DebugLog.ConfigureLogAndWrite("LogTest", "last line");
            // NLog may hold lines in a buffer, so the flush comes before the file is read.
            NLog.LogManager.Flush();

            string lvFile = DebugLog.GetLogFileName();
            string lvDiagnostics = DebugLog.GetDiagnosticsPath();
            Assert.Equal(TestSettings.Folder + @"\Data\Common\Diagnostics", lvDiagnostics);
            // The file sits in a folder named S plus the day. Its name is the logger name, then S,
            // the day, the hour and 00.txt.
            Assert.StartsWith(lvDiagnostics + @"\S" + Today("yyyyMMdd"), lvFile);
            Assert.EndsWith("LogTest-S" + Today("yyyyMMdd-HH") + "00.txt", lvFile);

            string lvText = File.ReadAllText(lvFile);
            Assert.Contains("INFO first line", lvText);
            Assert.Contains("DEBUG value 42", lvText);
            Assert.Contains("ERROR item 7 failed", lvText);
            Assert.Contains("INFO last line", lvText);
            Assert.Contains("WARN disk 91% full", lvText);
            Assert.Contains("INFO general line", lvText);
            Assert.DoesNotContain("below the configured level", lvText);
        }

        [Fact]
        public void StressLinesAreWrittenWhenStressTestingIsOn()
        {
            TestSettings.Use();
            string lvDay = DebugLog.GetDiagnosticsPath() + @"\S" + Today("yyyyMMdd");
            string lvFile = lvDay + @"\StressTesting\StressAppDebugLog\StressApp-S" + Today("yyyyMMdd-HH") + "00.txt";

            // WriteAnyc returns before writing, so the loop waits up to 50 × 100 ms = 5 seconds
            // for the file, then 200 ms more for its text.
            DebugLog.WriteAnyc("StressApp", "stress line");
            for (int i = 0; i < 50 && !File.Exists(lvFile); i++)
            {
                Thread.Sleep(100);
            }
            Thread.Sleep(200);
            Assert.Contains("stress line", File.ReadAllText(lvFile));

            // "StressTesting" with an empty application name writes to the General log, in a
            // folder named after the machine.
            DebugLog.WriteStress("StressTesting", "", "general line");
            string lvGeneral = lvDay + @"\GeneralDebugLog\" + Environment.MachineName + @"\General-S" + Today("yyyyMMdd-HH") + "00.txt";
            Assert.Contains("general line", File.ReadAllText(lvGeneral));
        }

        [Fact]
        public void TheProgramsFolderIsAddedToPath()
        {
            // PATH is saved and restored because GetAidpsProgramsPath appends to it.
            string lvPath = Environment.GetEnvironmentVariable("PATH");
            try
            {
                Assert.Equal("/opt/aidps/Programs", DebugLog.GetAidpsProgramsPath());
                // The folder is appended between semicolons, which is where
                // GetProgramsFolderFromPATH then finds it.
                Assert.EndsWith(";/opt/aidps/Programs;", Environment.GetEnvironmentVariable("PATH"));
                Assert.Equal("/opt/aidps/Programs", Folders.GetProgramsFolderFromPATH());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", lvPath);
            }
        }
    }
}
