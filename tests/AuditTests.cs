/*
 * Checks that audit calls become CSV lines. The transport and instance ids set first stamp every
 * later record, events wait until Audit_Commit writes them to the audit file, and
 * Audit_UpdateCentralFiles then moves them into central.csv and empties that file. Event lists
 * arrive as serialized record lists or as a list object. Statistics records are appended to
 * stats.csv with each field in a fixed column.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace LandeNex.Tests
{
    public class AuditTests
    {
        /// <summary>
        /// The tests read back from audit.csv under the test folder, which is where Audit_Commit
        /// writes once TestSettings.Use has run.
        /// </summary>
        private static string AuditFile
        {
            get { return TestSettings.Folder + "/audit/audit.csv"; }
        }

        [Fact]
        public void EventsAreCommittedToTheAuditFile()
        {
            TestSettings.Use();
            // Deleting first means the file holds only the lines committed by this test, so the
            // exact two-line comparison below can hold.
            File.Delete(AuditFile);

            // The ids 4 and 9 set here become the second and third column of each line written
            // afterwards.
            Assert.Equal(0, AuditCaptureAPI.AuditMethods.Audit_SetTransportId(4));
            Assert.Equal(0, AuditCaptureAPI.AuditMethods.Audit_SetAppInstanceId(9));
            // The CSV buffer is copied as it stands, so its comma yields two extra columns, a and
            // b, at the end of the line.
            Assert.Equal(0, AuditCaptureAPI.AuditMethods.Audit_Event(AuditCaptureAPI.AuditMessages.ItemUpdate.START, "jane",
                AuditCaptureAPI.tAuditApps.eAUDIT_APP_ITEM_UPDATE, 20240315, 2, 30000000000L, 40000000000L, "a,b"));
            Assert.Equal(0, AuditCaptureAPI.AuditMethods.Audit_ItemEvent(AuditCaptureAPI.AuditMessages.ItemUpdate.ARCHIVEDATE, 50000000000L, "item"));
            Assert.Equal(0, AuditCaptureAPI.AuditMethods.Audit_Commit());

            // Column order as asserted: record kind, transport id, instance id, message id,
            // operator, application as a number, then the event's own values. An item line carries
            // only the item id and its text after the message id.
            Assert.Equal(new[]
            {
                "EVENT,4,9,32031000,jane,64,20240315,2,30000000000,40000000000,a,b",
                "ITEM,4,9,32031002,50000000000,item"
            }, File.ReadAllLines(AuditFile));

            // Afterwards the audit file still exists but is empty, and the item line has been
            // added to central.csv.
            Assert.Equal(0, AuditCaptureAPI.AuditMethods.Audit_UpdateCentralFiles(false));
            Assert.Empty(File.ReadAllLines(AuditFile));
            Assert.Contains("ITEM,4,9,32031002,50000000000,item", File.ReadAllLines(TestSettings.Folder + "/audit/central.csv"));
        }

        [Fact]
        public void EventListsComeFromSerializedBytes()
        {
            TestSettings.Use();
            File.Delete(AuditFile);
            var lvRecords = new List<AuditCaptureAPI.AuditRecord>
            {
                new AuditCaptureAPI.AuditRecord { MessageId = 1, Operator = "ann", Application = AuditCaptureAPI.tAuditApps.eSCANNER, CSVDataBuffer = "first" },
                new AuditCaptureAPI.AuditRecord { MessageId = 2, Operator = "bob", Application = AuditCaptureAPI.tAuditApps.eSCANNER, CSVDataBuffer = "second" }
            };

            Assert.Equal(0, AuditCaptureAPI.AuditMethods.Audit_EventList(XmlSerializeUtils.ToXMLBytes(lvRecords)));
            string[] lvLines = File.ReadAllLines(AuditFile);
            Assert.Equal(2, lvLines.Length);
            // Fields the records leave unset are written as zeros, so each line ends with four
            // zero columns before the CSV buffer.
            Assert.EndsWith(",1,ann,22,0,0,0,0,first", lvLines[0]);
            Assert.EndsWith(",2,bob,22,0,0,0,0,second", lvLines[1]);

            // Three bytes that do not deserialize to a record list give -1 rather than an
            // exception.
            Assert.Equal(-1, AuditCaptureAPI.AuditMethods.Audit_EventList(new byte[] { 1, 2, 3 }));

            lvRecords[1].CSVDataBuffer = new string('x', 5000);
            // A 5000-character buffer on one record makes the list overload refuse the whole call
            // with a non-zero result.
            Assert.NotEqual(0, AuditCaptureAPI.AuditMethods.Audit_EventList(lvRecords));
            Assert.NotEqual(AuditCaptureAPI.AuditMessages.ScannerClient.RECOVERSCANFILE, AuditCaptureAPI.AuditMessages.ScannerClient.DELETEOLDFILESSCANFILE);
        }

        [Fact]
        public void CommitFailsWithoutAnAuditFile()
        {
            TestSettings.Use();
            // Pointing AuditFile into a folder that does not exist makes the commit fail with a
            // non-zero code instead of throwing.
            TestSettings.Set("Audit", "AuditFile", TestSettings.Folder + "/no-such-folder/audit.csv");

            Assert.NotEqual(0, AuditCaptureAPI.AuditMethods.Audit_Commit());
        }

        [Fact]
        public void StatisticsKeepEveryField()
        {
            TestSettings.Use();
            var lvStat = new AuditCaptureAPI.tBaseStatisticsRec
            {
                SystemDate = 20240315, StartTime = 101500, EndTime = 102000,
                Application = AuditCaptureAPI.tAuditApps.eSV_WEB_TELLER, tOperator = "jane",
                StatType = AuditCaptureAPI.tStatType.eSTAT_CAPTUREPASS, Branch = 7, BusinessDate = 20240314,
                Worksource = 3, BatchScheme = 2, TransportId = 5, BatchId = 60000000000L,
                Statistics = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 },
                tMessage = "done", SiteID = 42, ElapsedTime = 70000000000L
            };

            Assert.Equal(0, AuditCaptureAPI.AuditMethods.Stat_AddStatistic(lvStat));

            string[] lvLines = File.ReadAllLines(TestSettings.Folder + "/audit/stats.csv");
            // The eleven Statistics values get their own columns between the batch id and the
            // message, and the enum fields are written as numbers.
            Assert.Equal("20240315,101500,102000,44,jane,10,7,20240314,3,2,5,60000000000,1,2,3,4,5,6,7,8,9,10,11,done,42,70000000000", lvLines[lvLines.Length - 1]);
        }
    }
}
