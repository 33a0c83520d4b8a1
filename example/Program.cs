using System;
using LandeNex;
using LandeNex.Encyption;

namespace LandeNex.Example
{
    /// <summary>
    /// Encrypts and decrypts the text given on the command line with the configured key, as an application does.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Usage: Example.exe <text to encrypt>");
                return 1;
            }

            string lvText = string.Join(" ", args);
            string lvKey = ConfigSettings.GetTheEncString();
            string lvEncrypted = Secure.EncryptString(lvText, lvKey);
            string lvDecrypted = Secure.DecryptString(lvEncrypted, lvKey);

            DebugLog.Write("Example", "Encrypted and decrypted " + lvText.Length + " characters");

            Console.WriteLine("Encrypted: " + lvEncrypted);
            Console.WriteLine("Decrypted: " + lvDecrypted);
            Console.WriteLine("Log file:  " + DebugLog.GetLogFileName());
            return 0;
        }
    }
}
