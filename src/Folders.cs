/*
 * Reads paths from the process environment and the file system: one finds a PATH entry ending in
 * "Programs", the other totals the bytes in a directory tree.
 */
using System;
using System.IO;
using NLog;

namespace LandeNex
{
    public class Folders
    {
        public static string GetProgramsFolderFromPATH()
        {
            string Value = "";
            string SystemPath = Environment.GetEnvironmentVariable("PATH");

            // The match is case-insensitive and needs a following ';', and index 0 is skipped, so
            // an entry at either end of PATH returns "". Example: "C:\Win;D:\App\Programs;X"
            // matches at 14, the previous ';' is at 6, and Substring(7, 15) gives
            // "D:\App\Programs".
            int iProgramsIndex = SystemPath.ToUpper().IndexOf(@"PROGRAMS;");
            if (iProgramsIndex > 0)
            {
                int iSeparatorIndex = SystemPath.Substring(0, iProgramsIndex).LastIndexOf(';');
                Value = SystemPath.Substring(iSeparatorIndex + 1, (iProgramsIndex - iSeparatorIndex) + 7);
            }
            return Value;
        }

        public static long GetDirectorySize(string argPath)
        {
            // Includes every subfolder; throws if argPath does not exist.
            string[] files = Directory.GetFiles(argPath, "*.*", SearchOption.AllDirectories);
            long size = 0;
            foreach (string name in files)
            {
                FileInfo info = new FileInfo(name);
                size += info.Length;
            }
            return size;
        }

    }

}
