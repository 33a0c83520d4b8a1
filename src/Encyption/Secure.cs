using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;

namespace LandeNex.Encyption
{
    /// <summary>
    /// This class implements several static methods that support security and encyption functionallity
    /// </summary>
    public class Secure
    {

        private static String TimeStampDateFormat = "yyyyMMdd HH:mm:ss";
        
        /// <summary>
        /// Method to check an encoded TimeStamp and confirm or deny validity
        /// </summary>
        /// <param name="argTimeStamp">The time stamp to check.</param>
        /// <returns>True when the time stamp is less than 20 minutes old.</returns>
        public static bool TimeStampIsValid(String argTimeStamp)
        {
            bool valid = false;

            try
            {
                DateTime svrDateTime;
                svrDateTime = DateTime.ParseExact(argTimeStamp, TimeStampDateFormat, null);

                valid = (DateTime.Now < svrDateTime.AddMinutes(20));
            }
            catch
            {
                valid = false;
            }
            return valid;
        }

        /// <summary>
        /// Method to create a TimeStamp Date
        /// For Encryption - Server is unimporant - as long as client code is close to current time
        /// </summary>
        /// <returns>The current time as a time stamp string.</returns>
        public static string MakeTimeStamp()
        {
            return DateTime.Now.ToString(TimeStampDateFormat);
        }

        /// <summary>
        /// Principle Encryption method
        /// </summary>
        /// <param name="plaintext">The text to encrypt.</param>
        /// <param name="key">The key.</param>
        /// <returns>The encrypted text as base64.</returns>
        public static string EncryptString(string plaintext, string key)
        {
            TripleDESCryptoServiceProvider des =
                new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider hashmd5 =
                new MD5CryptoServiceProvider();
            des.Key = hashmd5.ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(key));
            des.Mode = CipherMode.ECB;

            ICryptoTransform desdencrypt = des.CreateEncryptor();
            byte[] buff = ASCIIEncoding.ASCII.GetBytes(plaintext);
            return Convert.ToBase64String(desdencrypt.TransformFinalBlock(buff, 0, buff.Length));
        }

        /// <summary>
        /// Principle Decryption method
        /// </summary>
        /// <param name="base64Text">The base64 encrypted text.</param>
        /// <param name="key">The key.</param>
        /// <returns>The decrypted text.</returns>
        public static string DecryptString(string base64Text, string key)
        {
            TripleDESCryptoServiceProvider des =
                new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider hashmd5 =
                new MD5CryptoServiceProvider();
            des.Key = hashmd5.ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(key));
            des.Mode = CipherMode.ECB;

            ICryptoTransform desdencrypt = des.CreateDecryptor();
            byte[] buff = Convert.FromBase64String(base64Text);
            return ASCIIEncoding.ASCII.GetString(desdencrypt.TransformFinalBlock(buff, 0, buff.Length));
        }

    }
}
