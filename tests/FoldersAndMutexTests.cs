/*
 * Checks TorranorMutex, which holds one named system mutex, and two Folders helpers. One helper
 * picks the Programs entry out of PATH, and the other adds up file sizes through all subfolders.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace LandeNex.Tests
{
    public class FoldersAndMutexTests
    {
        [Fact]
        public void OnlyOneInstanceHoldsTheMutex()
        {
            // A fresh GUID in the name keeps this mutex apart from any other run.
            string lvName = "LandeNexTest" + Guid.NewGuid().ToString("N");
            bool lvCreated;

            Assert.True(TorranorMutex.CreateMutex(false, lvName));
            // TorranorMutex wraps the name in braces. Opening that name here reports that it
            // already exists, so the first call really holds it.
            using (new Mutex(false, "{" + lvName + "}", out lvCreated))
            {
                Assert.False(lvCreated);
            }

            // After release, the same name can be taken again.
            TorranorMutex.ReleaseMutex();
            Assert.True(TorranorMutex.CreateMutex(false, lvName));
            TorranorMutex.ReleaseMutex();
        }

        [Fact]
        public void TheProgramsFolderIsFoundInPath()
        {
            string lvPath = Environment.GetEnvironmentVariable("PATH");
            try
            {
                // The Programs entry is found in the middle or in first position of PATH, and an
                // empty string is returned when there is none.
                Environment.SetEnvironmentVariable("PATH", @"C:\Windows;C:\App\Programs;C:\Other");
                Assert.Equal(@"C:\App\Programs", Folders.GetProgramsFolderFromPATH());

                Environment.SetEnvironmentVariable("PATH", @"C:\App\Programs;C:\Windows");
                Assert.Equal(@"C:\App\Programs", Folders.GetProgramsFolderFromPATH());

                Environment.SetEnvironmentVariable("PATH", @"C:\Windows;C:\Other");
                Assert.Equal("", Folders.GetProgramsFolderFromPATH());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", lvPath);
            }
        }

        [Fact]
        public void TheSizeOfAFolderCountsItsSubfolders()
        {
            string lvFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(lvFolder, "sub"));
            File.WriteAllBytes(Path.Combine(lvFolder, "a.bin"), new byte[100]);
            File.WriteAllBytes(Path.Combine(lvFolder, "sub", "b.bin"), new byte[23]);

            // 100 bytes in the folder plus 23 in the subfolder give 123.
            Assert.Equal(123, Folders.GetDirectorySize(lvFolder));
            Directory.Delete(lvFolder, true);
        }
    }
}
