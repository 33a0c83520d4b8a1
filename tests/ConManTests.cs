/*
 * Checks that ConMan values come from the settings file that TestSettings.Use names. ConManObject
 * exposes them as properties, while static ConMan calls return them through out parameters and a
 * zero result on success. Enum settings map from numbers with fallbacks, and yes/no flags count as
 * true only for "1". Failures either leave text for LastErrFromConman or throw an Exception that
 * names the file or the CONMAN_INI variable. SensitiveData masks digit runs in log lines for the
 * fields listed in the settings.
 */
using System;
using System.IO;
using Xunit;

namespace LandeNex.Tests
{
    public class ConManTests
    {
        [Fact]
        public void SystemConfigurationIsReadFromTheSettings()
        {
            TestSettings.Use();
            // One object supplies every value below, and each is compared with the value written
            // for its key in the test settings.
            ConManObject lvConMan = new ConManObject();

            Assert.Equal(TestSettings.Folder, lvConMan.DefaultDBase);
            Assert.Equal("MAINSRV", lvConMan.sysMainServer);
            Assert.Equal("SQLSRV", lvConMan.SysSQLServer);
            Assert.Equal("sysuser", lvConMan.sysUserName);
            Assert.Equal("syspass", lvConMan.sysPassword);
            Assert.Equal("Printer1", lvConMan.sysPrinterName);
            // The flag is true because its setting holds "1"; the flags test below shows that any
            // other value reads as false.
            Assert.True(lvConMan.sysNTAuthentication);
            Assert.Equal(2, lvConMan.sysUserSignOnMethod);
            Assert.Equal(42, lvConMan.sysSiteId);
            Assert.Equal(3, lvConMan.sysSiteClass);
            Assert.Equal(0, lvConMan.sysUseOracleDB);
            Assert.Equal("ORA1", lvConMan.sysOracleDB);
            Assert.Equal("archuser", lvConMan.ArchSQLUserName);
            Assert.Equal("archpass", lvConMan.ArchSQLPassword);
            Assert.Equal("ARCHSQL", lvConMan.ArchSQLServerName);
            Assert.Equal("Archive", lvConMan.ArchSQLDatabaseName);
            Assert.Equal("Items", lvConMan.ArchSQLTableName);
            // The archive batch size and Oracle switch come back as unsigned numbers, hence the u
            // suffixes.
            Assert.Equal(500u, lvConMan.ArchSQLBatchNum);
            Assert.Equal("yyyyMMdd", lvConMan.ArchSQLDateFormat);
            Assert.Equal(0u, lvConMan.ArchSQLUseOracleDB);
            Assert.Equal("ORAARCH", lvConMan.ArchSQLOracleServerName);
            Assert.Equal(7001, lvConMan.ItemUpdatePort);
            Assert.Equal(7002, lvConMan.ArchiveControlServerPort);
            Assert.Equal(600, lvConMan.ItemUpdateBulkCopyTimeout);
            Assert.True(lvConMan.ArchStatsEnabled);
            Assert.Equal("ARCHMACHINE", lvConMan.GetArchiveServerMachineName);
            Assert.Equal("Field3,Field7", lvConMan.SensitiveData);
            Assert.Equal(90, lvConMan.ResetDays);
            Assert.True(lvConMan.ResetFirstLogin);
            Assert.Equal(5, lvConMan.SaveLastPasswords);
            Assert.Equal("security@example.com", lvConMan.EmailFrom);
            Assert.Equal("mail.example.com", lvConMan.ExchangeServer);
            Assert.Equal("mailer", lvConMan.ExchangeUser);
            Assert.Equal("mailpass", lvConMan.ExchangePassword);
        }

        [Fact]
        public void StaticCallsReadTheSettings()
        {
            TestSettings.Use();
            string lvServer, lvPath, lvWorkPath, lvReadPath, lvEnquiryPath, lvImagePath;
            ConMan.ArchiveMediaOptions lvMedia;
            ConMan.ArchiveDiskOptions lvDisk;
            ConMan.ArchiveImageModeOptions lvMode;
            int lvEftn, lvSecureLogin;

            // GetArchiveConfig fills all eight out parameters in one call and returns 0. The three
            // enums come from numeric settings, mapped as in the options test further down.
            Assert.Equal(0, ConMan.GetArchiveConfig(out lvServer, out lvPath, out lvWorkPath, out lvMedia, out lvDisk, out lvReadPath, out lvEnquiryPath, out lvMode));
            Assert.Equal("ARCHSRV", lvServer);
            Assert.Equal(TestSettings.Folder + "/archive", lvPath);
            Assert.Equal(TestSettings.Folder + "/archive/work", lvWorkPath);
            Assert.Equal(TestSettings.Folder + "/archive/read", lvReadPath);
            Assert.Equal(TestSettings.Folder + "/archive/enquiry", lvEnquiryPath);
            Assert.Equal(ConMan.ArchiveMediaOptions.OPTICAL_SETUP, lvMedia);
            Assert.Equal(ConMan.ArchiveDiskOptions.DRIVE_TYPE, lvDisk);
            Assert.Equal(ConMan.ArchiveImageModeOptions.ONLINE, lvMode);

            // ArchiveWritePath is the cd folder under the archive path.
            Assert.Equal(TestSettings.Folder + "/archive/cd", new ConMan().ArchiveWritePath);
            // Track id 1 maps to the loc1 image folder; an unknown id fails, as the error test
            // shows with id 5.
            Assert.Equal(0, ConMan.GetTrackIdPath(1, out lvImagePath));
            Assert.Equal(TestSettings.Folder + "/images/loc1", lvImagePath);

            string s1, s2, s3, s4, s5, s6;
            int i1, i2, i3, i4, i5;
            // Only the last two of the thirteen out values are checked here, and both flags read
            // as 1 from the settings.
            Assert.Equal(0, ConMan.GetSysConfig(out s1, out s2, out s3, out s4, out s5, out i1, out i2, out i3, out i4, out i5, out s6, out lvEftn, out lvSecureLogin));
            Assert.Equal(1, lvEftn);
            Assert.Equal(1, lvSecureLogin);

            string lvTrace = ConMan.GetTraceFileName("App");
            // The trace name is the trace folder, the application name as a subfolder, then the
            // current year and the application name again, ending in .trz.
            Assert.StartsWith(TestSettings.Folder + "/trace/App/" + DateTime.Now.Year + "App", lvTrace);
            Assert.EndsWith(".trz", lvTrace);

            Assert.Equal(0, ConMan.MonitorDispatcher());
            // Signal appends the server and slot names, separated by a tab, to signals.txt, so
            // Contains finds the new line among any earlier ones.
            Assert.Equal(0, ConMan.Signal("SERVER1", "ArchiveSlot"));
            Assert.Contains("SERVER1\tArchiveSlot", File.ReadAllText(TestSettings.Folder + "/signals.txt"));
        }

        [Fact]
        public void ArchiveOptionsMapWithTheirDefaults()
        {
            TestSettings.Use();
            // "1","0","0" give CD_SETUP, JUKEBOX and OFFLINE, and "3","2","2" give BOTH_MEDIA,
            // BOTH_PATHS and ONLINE. Out-of-range "9" values fall back to CD_SETUP and JUKEBOX,
            // and mode "1" reads as OFFLINE just like "0".
            Assert.Equal(Tuple.Create(ConMan.ArchiveMediaOptions.CD_SETUP, ConMan.ArchiveDiskOptions.JUKEBOX, ConMan.ArchiveImageModeOptions.OFFLINE), ReadArchiveOptions("1", "0", "0"));
            Assert.Equal(Tuple.Create(ConMan.ArchiveMediaOptions.BOTH_MEDIA, ConMan.ArchiveDiskOptions.BOTH_PATHS, ConMan.ArchiveImageModeOptions.ONLINE), ReadArchiveOptions("3", "2", "2"));
            Assert.Equal(Tuple.Create(ConMan.ArchiveMediaOptions.CD_SETUP, ConMan.ArchiveDiskOptions.JUKEBOX, ConMan.ArchiveImageModeOptions.OFFLINE), ReadArchiveOptions("9", "9", "1"));

            ConMan.ArchiveImageModeOptions lvMode;
            // The last helper call left Mode at "1", so GetArchiveImageMode reports OFFLINE.
            Assert.Equal(0, ConMan.GetArchiveImageMode(out lvMode));
            Assert.Equal(ConMan.ArchiveImageModeOptions.OFFLINE, lvMode);
        }

        /// <summary>
        /// Writes the three archive keys and reads them back through GetArchiveConfig. Its return
        /// code is ignored, so only the mapped enums are compared.
        /// </summary>
        private static Tuple<ConMan.ArchiveMediaOptions, ConMan.ArchiveDiskOptions, ConMan.ArchiveImageModeOptions> ReadArchiveOptions(string argMedia, string argDisk, string argMode)
        {
            TestSettings.Set("Archive", "ArchiveMedia", argMedia);
            TestSettings.Set("Archive", "ArchiveDiskType", argDisk);
            TestSettings.Set("Archive", "Mode", argMode);
            string s1, s2, s3, s4, s5;
            ConMan.ArchiveMediaOptions lvMedia;
            ConMan.ArchiveDiskOptions lvDisk;
            ConMan.ArchiveImageModeOptions lvMode;
            ConMan.GetArchiveConfig(out s1, out s2, out s3, out lvMedia, out lvDisk, out s4, out s5, out lvMode);
            return Tuple.Create(lvMedia, lvDisk, lvMode);
        }

        [Fact]
        public void FlagsAreOnlyTrueForOne()
        {
            TestSettings.Use();
            // "2" and "0" both read as false because only "1" counts as true; an empty sensitive
            // field list comes back as an empty string.
            TestSettings.Set("Sys", "sysNTAuthentication", "2");
            TestSettings.Set("ArchiveStats", "ArchiveStatsEnabled", "2");
            TestSettings.Set("Security", "ResetFirstLogin", "0");
            TestSettings.Set("SensitiveFields", "SensitiveFieldsList", "");
            ConManObject lvConMan = new ConManObject();

            Assert.False(lvConMan.sysNTAuthentication);
            Assert.False(lvConMan.ArchStatsEnabled);
            Assert.False(lvConMan.ResetFirstLogin);
            Assert.Equal("", lvConMan.SensitiveData);
        }

        [Fact]
        public void VolumeSizeFollowsTheMedia()
        {
            // No settings are loaded here, so GetVolumeMaxSize depends only on the media number
            // passed in.
            ConMan lvConMan = new ConMan();

            // CD_SETUP allows 500 MB and OPTICAL_SETUP 3500 MB, while BOTH_MEDIA gets the smaller
            // 500 MB. For example, 500 × 1024 × 1024 = 524288000 bytes.
            Assert.Equal(500L * 1024 * 1024, lvConMan.GetVolumeMaxSize((int)ConMan.ArchiveMediaOptions.CD_SETUP));
            Assert.Equal(3500L * 1024 * 1024, lvConMan.GetVolumeMaxSize((int)ConMan.ArchiveMediaOptions.OPTICAL_SETUP));
            Assert.Equal(500L * 1024 * 1024, lvConMan.GetVolumeMaxSize((int)ConMan.ArchiveMediaOptions.BOTH_MEDIA));
        }

        [Fact]
        public void ErrorsReachTheCallerWithConmansText()
        {
            // TestSettings.Use returns the settings file path, which the finally block writes back
            // into CONMAN_INI.
            string lvFile = TestSettings.Use();
            string lvImagePath, lvText;
            Assert.NotEqual(0, ConMan.GetTrackIdPath(5, out lvImagePath));
            // After the failed lookup for location 5, LastErrFromConman hands back text of at most
            // 255 characters that names the location.
            ConMan.LastErrFromConman(out lvText, 255);
            Assert.Contains("location 5", lvText);

            try
            {
                // CONMAN_INI names the settings file. Pointing it at a file that does not exist
                // makes ConManObject throw a plain Exception whose message carries that path, and
                // a second read says the file can't be read.
                Environment.SetEnvironmentVariable("CONMAN_INI", lvFile + ".missing");
                Exception lvError = Assert.Throws<Exception>(() => new ConManObject().DefaultDBase);
                Assert.Contains(lvFile + ".missing", lvError.Message);
                Assert.Contains("can't be read", Assert.Throws<Exception>(() => new ConManObject().sysSiteId).Message);

                Environment.SetEnvironmentVariable("CONMAN_INI", null);
                // With the variable removed, the message names CONMAN_INI itself and
                // MonitorDispatcher reports a non-zero code, yet GetTraceFileName still returns a
                // .trz name.
                Assert.Contains("CONMAN_INI", Assert.Throws<Exception>(() => new ConManObject().ArchSQLServerName).Message);
                Assert.NotEqual(0, ConMan.MonitorDispatcher());
                Assert.EndsWith(".trz", ConMan.GetTraceFileName("App"));
            }
            finally
            {
                // Restoring the variable keeps later tests reading the same settings file.
                Environment.SetEnvironmentVariable("CONMAN_INI", lvFile);
            }
        }

        [Fact]
        public void SensitiveFieldsAreMaskedInLogLines()
        {
            TestSettings.Use();

            // Field3 is listed, so each run of two or more digits becomes one #. Both 123456 and
            // 0042 are masked, while single digits such as the 3 in the field name stay.
            Assert.Equal("Field3 account # at #", SensitiveData.CheckforSensitiveData("Field3 account 123456 at 0042"));
            // Field4 is not listed, so by default the line comes back unchanged.
            Assert.Equal("Field4 account 123456", SensitiveData.CheckforSensitiveData("Field4 account 123456"));
            // Passing true masks an unlisted field too, though the single digit 1 still stays, as
            // the expected text shows.
            Assert.Equal("Field4 account # x 1", SensitiveData.CheckforSensitiveData("Field4 account 123456 x 1", true));
            // Passing false does not stop masking for a listed field: 99 in a Field7 line still
            // becomes #.
            Assert.Equal("Field7 account #", SensitiveData.CheckforSensitiveData("Field7 account 99", false));
        }
    }
}
