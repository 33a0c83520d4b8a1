using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LandeNex.Tests
{
    /// <summary>
    /// Writes the sample settings of stubs/conman.ini, with its folders moved under a
    /// folder of this test run, and points CONMAN_INI at them.
    /// </summary>
    internal static class TestSettings
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "landenex-tests-" + Guid.NewGuid().ToString("N"));

        public static string Use()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "audit"));
            string lvFile = Path.Combine(Folder, "conman.ini");
            string lvSample = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "conman.ini"));
            File.WriteAllText(lvFile, lvSample.Replace("/tmp/torranor", Folder));
            Environment.SetEnvironmentVariable("CONMAN_INI", lvFile);
            return lvFile;
        }

        public static void Set(string argSection, string argKey, string argValue)
        {
            new INIFiles(Environment.GetEnvironmentVariable("CONMAN_INI")).IniWriteValue(argSection, argKey, argValue);
        }
    }
}
