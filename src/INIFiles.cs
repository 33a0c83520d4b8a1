/*
 * Wraps the Windows private-profile API around one INI file path held per instance. It can write a
 * key, read a key, or read a whole section as "key=value" strings. Each call passes ovINIFileName
 * straight to kernel32, which looks for a name without a full path in the Windows directory.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace LandeNex
{
    public class INIFiles
    {
        public string ovINIFileName;

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def,
            StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileSection(string section, IntPtr lpReturnedString, int nSize, string lpFileName);

        public INIFiles(string INIPath)
        {
            ovINIFileName = INIPath;
        }

        //Write Data to the INI File
        public void IniWriteValue(string argSection, string argKey, string argValue)
        {
            // The return value is ignored, so a failed write is silent.
            WritePrivateProfileString(argSection, argKey, argValue, ovINIFileName);
        }

        //Read Data Value From the Ini File
        public string IniReadValue(string argSection, string argKey)
        {
            // A 255-character buffer with a "" default: a missing key reads as "", and longer
            // values come back cut to 254 characters.
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(argSection, argKey, "", temp, 255, ovINIFileName);
            return temp.ToString();
        }
        //reads specified section in ini file, returns array of key=value combinations 
        //for example, key1=value1
        public string[] ReadSection(string section)
        {
            // The default ANSI form of the API is bound, so the buffer holds one byte per
            // character.
            StringBuilder returnValue = new StringBuilder();
            int lvSize = 255;
            IntPtr pReturnedString = Marshal.AllocCoTaskMem(lvSize);

            try
            {
                int bytesReturned;
                // The API returns the buffer size minus 2 when the section does not fit. That
                // doubles the buffer, 255, 510, 1020 and so on, until the count is smaller.
                while ((bytesReturned = INIFiles.GetPrivateProfileSection(section, pReturnedString, lvSize, ovINIFileName)) == lvSize - 2)
                {
                    // the section did not fit: read it again into a larger buffer
                    lvSize *= 2;
                    pReturnedString = Marshal.ReAllocCoTaskMem(pReturnedString, lvSize);
                }

                // Pairs are separated by '\0', and the count excludes the final terminator;
                // stopping one byte early drops the separator after the last pair. For example,
                // "k1=v1\0k2=v2\0" with count 12 yields ["k1=v1","k2=v2"]. An empty or missing
                // section gives count 0 and one element holding "".
                for (int i = 0; i < bytesReturned - 1; i++)
                {
                    // Casting a byte to char maps bytes above 127 to U+0080–U+00FF, not to the
                    // file's code page.
                    returnValue.Append((char)Marshal.ReadByte(pReturnedString, i));
                }
            }
            finally
            {
                // After ReAllocCoTaskMem the variable holds the newest block, which is the one
                // freed here.
                Marshal.FreeCoTaskMem(pReturnedString);
            }
            string Results = returnValue.ToString();
            return Results.Split('\0');
        }
    }

}
