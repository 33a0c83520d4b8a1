/*
 * String encryption helpers with two schemes. The keyed pair uses TripleDES with a key taken from
 * the MD5 hash of the key string and returns Base64, optionally URL-encoded. The keyless pair pads
 * the text, protects it with ProtectedMemory for the current process and Base64-escapes it. Text
 * from one scheme is read back only by its matching decrypt method.
 */
using System;
using System.Text;
using NLog;
using System.Security.Cryptography;
using System.Web;

namespace LandeNex
{
    public class Security
    {
        #region Memeber Functions
        /// <summary>
        /// Copies the raw UTF-16 code units, two bytes per char, with no encoding step;
        /// GetStringFromBytes reverses it.
        /// </summary>
        private static byte[] GetBytesFromString(string argStr)
        {
            byte[] bytes = new byte[argStr.Length * 2];
            System.Buffer.BlockCopy(argStr.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }
        private static string GetStringFromBytes(byte[] argBytes)
        {
            char[] chars =
                              new char[argBytes.Length / 2];
            System.Buffer.BlockCopy(argBytes, 0, chars, 0, argBytes.Length);
            return new string(chars);
        }
        private static string EncryptTripleDES(string argTextToEncrypt, string argKey)
        {
            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
            // MD5 yields 16 bytes, which TripleDES takes as a two-part key; decrypting needs the
            // same key string.
            des.Key = hashMD5.ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(argKey));
            // ECB uses no IV, so the same text with the same key always encrypts to the same
            // output; padding is the provider default.
            des.Mode = CipherMode.ECB;

            ICryptoTransform desEncrypt = des.CreateEncryptor();
            // The text is UTF-8, while the key is read as ASCII, so every non-ASCII key character
            // becomes '?'.
            var buff = Encoding.UTF8.GetBytes(argTextToEncrypt);
            return Convert.ToBase64String(desEncrypt.TransformFinalBlock(buff, 0, buff.Length));
        }


        private static string DecryptTripleDES(string argEncryptedText, string argKey)
        {
            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
            des.Key = hashMD5.ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(argKey));
            des.Mode = CipherMode.ECB;

            ICryptoTransform desEncrypt = des.CreateDecryptor();
            byte[] buff = Convert.FromBase64String(argEncryptedText);
            return Encoding.UTF8.GetString(desEncrypt.TransformFinalBlock(buff, 0, buff.Length));

        }

        private static string DecryptWithProtectData(string argEncryptedText)
        {
            byte[] byUnEncrypt = Convert.FromBase64String(argEncryptedText);
            // Unprotect works in place on the array. With SameProcess scope only this process can
            // reverse it, so text protected before a restart or in another process cannot be
            // decrypted.
            System.Security.Cryptography.ProtectedMemory.Unprotect(byUnEncrypt, MemoryProtectionScope.SameProcess);
            string strDecrypt = Encoding.ASCII.GetString(byUnEncrypt);

            // Trim removes the space padding added on encryption, but also any leading or trailing
            // spaces of the original text.
            return strDecrypt.Trim();
        }
        private static string EncryptWithProtectData(string argTextToEncrypt)
        {
            // ProtectedMemory needs a length that is a multiple of 16. Length 20 pads by 12 to 32;
            // length 16 pads by a full 16 to 32, so some padding is always added.
            short bsize = (short)(16 - argTextToEncrypt.Length % 16); // byte size to pad buffer to 
            string strMsg = argTextToEncrypt.PadRight(argTextToEncrypt.Length + bsize, ' ');
            // ASCII encoding turns non-ASCII characters into '?', so they do not survive the round
            // trip.
            byte[] bSnap = System.Text.ASCIIEncoding.ASCII.GetBytes(strMsg);

            System.Security.Cryptography.ProtectedMemory.Protect(bSnap, MemoryProtectionScope.SameProcess);
            string strEnc = Convert.ToBase64String(bSnap);

            return strEnc;
        }


        #endregion

        #region public functions

        #region Encryption Decription 

        public static string EncryptString(string argTextToEncrypt, string argKey)
        {
            return EncryptTripleDES(argTextToEncrypt, argKey);
        }


        public static string DecryptString(string argEncryptedText, string argKey)
        {
            return DecryptTripleDES(argEncryptedText, argKey);
        }

        #endregion

        #region Using Url Encode/Decode

        public static string EncryptStringToUrl(string argTextToEncrypt)
        {
            // Base64 can contain '+', '/' and '='. EscapeDataString percent-encodes them for a
            // URL, and DecryptStringFromUrl unescapes before Base64 decoding.
            return Uri.EscapeDataString(EncryptWithProtectData(argTextToEncrypt));
        }

        public static string DecryptStringFromUrl(string argEncryptedText)
        {
            return DecryptWithProtectData(Uri.UnescapeDataString(argEncryptedText));
        }
        
        #endregion

        #region Using with Key

        public static string EncryptStringToUrlKey(string argTextToEncrypt, string argKey)
        {
            // UrlEncode writes '+' as %2B and '/' as %2F, so the Base64 text comes back unchanged
            // through UrlDecode in DecryptStringFromUrlKey.
            return HttpUtility.UrlEncode(EncryptString(argTextToEncrypt, argKey));
        }

        public static string DecryptStringFromUrlKey(string argEncryptedText, string argKey)
        {
            return DecryptString(HttpUtility.UrlDecode(argEncryptedText), argKey);
        }

        #endregion


        #endregion
    }
}
