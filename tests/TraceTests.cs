/*
 * Drives the static TorranorTrace buffer through its plain, numeric-code, enum and binary-data
 * entry points, saves it to a .trz file and checks that the saved lines keep call order and
 * format. A second test has SaveTraceAuto write under the folder that TestSettings sets up.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LandeNex.Tests
{
    public class TraceTests
    {
        [Fact]
        public void TracedLinesAndDataAreSavedInOrder()
        {
            // A fresh tag lets FindIndex locate this test's lines among entries that earlier tests
            // left in the shared trace; the next three lines are then expected to follow in call
            // order.
            string lvTag = Guid.NewGuid().ToString("N");
            TorranorTrace.TraceData lvData = new TorranorTrace.TraceData();
            lvData.Int4s.Int1 = 0x04030201;
            lvData.Int4s.Int6 = -1;

            TorranorTrace.TraceString("plain " + lvTag);
            TorranorTrace.TraceLine(TorranorTrace.SubSystem.ItemUpdate, TorranorTrace.EventType.FUNCENT, 11, "numbers " + lvTag);
            TorranorTrace.TraceLine(TorranorTrace.eSubSystem.WebReview, TorranorTrace.eEventType.APIERR, 12, "enums " + lvTag);
            TorranorTrace.Trace(TorranorTrace.eSubSystem.Statements, TorranorTrace.eEventType.INTERNAL, 13, lvData);

            string lvFile = Path.Combine(Path.GetTempPath(), lvTag + ".trz");
            TorranorTrace.SaveTrace(lvFile);
            string[] lvLines = File.ReadAllLines(lvFile);
            int lvFirst = Array.FindIndex(lvLines, l => l.EndsWith("plain " + lvTag));

            Assert.EndsWith(" 0 0 0 plain " + lvTag, lvLines[lvFirst]);
            Assert.EndsWith(" 225 20 11 numbers " + lvTag, lvLines[lvFirst + 1]);
            Assert.EndsWith(" 246 18 12 enums " + lvTag, lvLines[lvFirst + 2]);
            // Data is written as hex bytes, low byte first: 0x04030201 becomes 01020304, sixteen
            // zero bytes follow, and -1 in Int6 becomes FFFFFFFF.
            Assert.EndsWith(" 231 130 13 01020304" + string.Concat(Enumerable.Repeat("00", 16)) + "FFFFFFFF", lvLines[lvFirst + 3]);
            File.Delete(lvFile);
        }

        [Fact]
        public void AutoSavedTraceGoesToTheConfiguredFolder()
        {
            // Use runs first so that the save folder comes from the settings file written under
            // TestSettings.Folder.
            TestSettings.Use();
            TorranorTrace.TraceString("auto saved");

            string lvFile = TorranorTrace.SaveTraceAuto("Teller");

            Assert.StartsWith(TestSettings.Folder + "/trace/Teller/", lvFile);
            Assert.EndsWith(".trz", lvFile);
            Assert.Contains("auto saved", File.ReadAllText(lvFile));
        }
    }
}
