/*
 * Wraps three functions exported by CryptoAPIEx.dll: a setup call, plus a pair that encrypt and
 * decrypt text for a given application id. Encryption turns the string into UTF-8 bytes, lets the
 * DLL fill a 1024-byte buffer and returns the used part as Base64. Decryption decodes the Base64,
 * lets the DLL fill a 1024-byte buffer and reads back the reported length as UTF-8. Each method
 * returns the DLL's code unchanged, and only a code of 0 fills the out string; for any other code
 * it stays empty.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace LandeNex
{
    public class CryptoAPI_Wrapper
    {
        public enum eAPPLICATION_ID
        {
            eGuardian = 1000001,
            eAtlas = 1000002,
            eWEB_ENQUIRY = 1000003,
            eCuteFtp = 1000004
        };

        public enum eAPPLICATION_TYPE
        {
            eDesktop = 0,
            eWeb = 1
        }
        const int APPLICATION_ID_START_IDX = 1000000;

        /// <summary>
        /// P/Invoke declarations: the byte arrays are marshalled in and out, and the length
        /// arguments are passed by ref so the wrappers can read back the byte count.
        /// </summary>
        class CryptoAPI_DLL
        {
            [DllImport("CryptoAPIEx.dll", EntryPoint = "CryptoAPIEx_SetupEncryptTorranorData")]
            public static extern int CryptoAPIEx_SetupEncryptTorranorData(int ApplicationId);

            [DllImport("CryptoAPIEx.dll", EntryPoint = "CryptoAPIEx_EncryptTorranorData", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
            public static extern int CryptoAPIEx_EncryptTorranorData(
                int ApplicationId,
                int ApplicationType,
                [In, Out] byte[] pData,
                int DataLen,
                [In, Out] byte[] EncData,
                ref int pEncDataLen);

            [DllImport("CryptoAPIEx.dll", EntryPoint = "CryptoAPIEx_DecryptTorranorData", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
            public static extern int CryptoAPIEx_DecryptTorranorData(
            int ApplicationId,
            [In, Out] byte[] pEncData,
             int pEncDataLen,
            [In, Out] byte[] pData,
            ref int pDataLen);

        }; // DLL Interface




        public static int CryptoAPI_SetupEncryptTorranorData(eAPPLICATION_ID ApplicationId)
        {
            return CryptoAPI_DLL.CryptoAPIEx_SetupEncryptTorranorData((int)ApplicationId);
        }
        public static int CryptoAPI_EncryptTorranorData(eAPPLICATION_ID ApplicationId, eAPPLICATION_TYPE ApplicationType, string pData, out string EncDataB64)
        {
            EncDataB64 = "";
            // Goes in as the buffer capacity and comes back as the number of encrypted bytes,
            // which is why it serves as the copy length below.
            int iOutDataBufferSize = 1024;
            byte[] EncData = new byte[iOutDataBufferSize];// for encrypted data to reside in after CryptoAPIEx_EncryptTorranorData
            byte[] Data = System.Text.Encoding.UTF8.GetBytes(pData);
            int iReturnCode = CryptoAPI_DLL.CryptoAPIEx_EncryptTorranorData((int)ApplicationId, (int)ApplicationType, Data, Data.Length, EncData, ref iOutDataBufferSize);

            if (iReturnCode == 0)
            {
                // Only the used prefix is encoded; for example, 48 reported bytes become a
                // 64-character Base64 string.
                byte[] EncryptedData = new byte[iOutDataBufferSize];
                Buffer.BlockCopy(EncData, 0, EncryptedData, 0, iOutDataBufferSize);
                EncDataB64 = Convert.ToBase64String(EncryptedData, Base64FormattingOptions.None);
            }
            return iReturnCode;
        }
        public static int CryptoAPI_DecryptTorranorData(eAPPLICATION_ID ApplicationId, string EncDataB64, out string pData)
        {

            int iCryptBufferSize;

            byte[] pOut;
            pData = "";

            pOut = new byte[1024];
            iCryptBufferSize = 1024;

            // Convert.FromBase64String throws FormatException on text that is not valid Base64,
            // and this method does not catch it.
            byte[] EncData = Convert.FromBase64String(EncDataB64);


            // iCryptBufferSize goes in as 1024 and comes back as the plaintext byte count that
            // GetString uses.
            int iReturnCode = CryptoAPI_DLL.CryptoAPIEx_DecryptTorranorData((int)ApplicationId, EncData, EncData.Length, pOut, ref iCryptBufferSize);
            if (iReturnCode == 0)
            {
                pData = System.Text.Encoding.UTF8.GetString(pOut, 0, iCryptBufferSize); // CryptoAPI returns the UTF-8 bytes that were encrypted
            }

            return iReturnCode;
        }
    }
}
