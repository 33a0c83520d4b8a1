/*
 * Checks INIFiles, which reads and writes key=value pairs by section in one file. Section and key
 * names match regardless of case, and missing keys or missing files read as empty strings.
 */
using System;
using System.IO;
using Xunit;

namespace LandeNex.Tests
{
    public class IniFilesTests
    {
        [Fact]
        public void ValuesAreWrittenReadAndListedBySection()
        {
            string lvFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            INIFiles lvIni = new INIFiles(lvFile);

            lvIni.IniWriteValue("Server", "Name", "MAIN");
            lvIni.IniWriteValue("Client", "Port", "7001");
            lvIni.IniWriteValue("Server", "Port", "8080");
            // Writing lower-case server/name replaces the earlier Server/Name value instead of
            // adding a second key.
            lvIni.IniWriteValue("server", "name", "BACKUP");

            Assert.Equal("BACKUP", lvIni.IniReadValue("Server", "Name"));
            Assert.Equal("7001", lvIni.IniReadValue("CLIENT", "port"));
            Assert.Equal("", lvIni.IniReadValue("Server", "Missing"));
            // ReadSection returns key=value strings in the order in which the keys were first
            // written.
            Assert.Equal(new[] { "Name=BACKUP", "Port=8080" }, lvIni.ReadSection("Server"));
            Assert.Equal(new[] { "Port=7001" }, lvIni.ReadSection("Client"));
            Assert.Equal("", new INIFiles(lvFile + ".missing").IniReadValue("Server", "Name"));

            // Forty keys check that a long section comes back whole, with Key39=Value39 last.
            for (int i = 0; i < 40; i++)
            {
                lvIni.IniWriteValue("Long", "Key" + i, "Value" + i);
            }
            string[] lvLong = lvIni.ReadSection("Long");
            Assert.Equal(40, lvLong.Length);
            Assert.Equal("Key39=Value39", lvLong[39]);
            File.Delete(lvFile);
        }
    }
}
