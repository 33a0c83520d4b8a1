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

            int iIndex = SystemPath.ToUpper().IndexOf(@"PROGRAMS;");
            if (iIndex > 0)
            {
                int Index = SystemPath.Substring(0, iIndex).LastIndexOf(';');
                Value = SystemPath.Substring(Index + 1, (iIndex - Index) + 7);
            }
            return Value;
        }

        public static long GetDirectorySize(string p)
        {
            string[] files = Directory.GetFiles(p, "*.*", SearchOption.AllDirectories);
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
