using System;
using System.Collections.Generic;

namespace LandeNex.Licensing
{
    /// <summary>
    /// Commons Application naming values as can be used for keygen generation application names
    /// And in Deployment issues for keyfile location
    /// </summary>
    public static class ApplicationNames
    {
        /// <summary>
        /// Application name WEBENQUIRY
        /// </summary>
        public const string WEBENQUIRY = "WebEnquiry";

        /// <summary>
        /// Application name DOCUMENTENQUIRY
        /// </summary>
        public const string DOCUMENTENQUIRY = "DocumentEnquiry";

        /// <summary>
        /// Application name WEBREVIEW
        /// </summary>
        public const string WEBREVIEW = "WebReview";

        /// <summary>
        /// Application name WEBREVIEWCUSTPASSES
        /// </summary>
        public const string WEBREVIEWCUSTPASSES = "WebReviewCustomPasses";

        /// <summary>
        /// Application name Torranor User and Administrative website
        /// </summary>
        public const string WEBADMIN = "WEBADMIN";

        /// <summary>
        /// Application name Torranor EFT file website -- internal
        /// </summary>
        public const string EFTADMIN = "EFTADMIN";

        /// <summary>
        /// Application name Torranor EFT file website -- External Datacenter
        /// </summary>
        public const string EFTADMINEXTERNAL = "EFTADMINEXTERNAL";

        /// <summary>
        /// Application name WebReviewStandardPasses
        /// </summary>
        public const string WEBREVIEWSTANDPASSES = "WebReviewStandardPasses";

        /// <summary>
        /// Application name WebReview3RdPartyWebSvc
        /// </summary>
        public const string WEBREVIEW3RDPARTYWEBSVC = "WebReview3RdPartyWebSvc";

        /// <summary>
        /// Application name SVWebTeller
        /// </summary>
        public const string SVWEBTELLER = "SVWebTeller"; 

        /// <summary>
        /// Application name POSITIVEPAY
        /// </summary>
        public const string POSITIVEPAY = "PositivePay";

        /// <summary>
        /// Application name DOCUMENTWATCHER
        /// </summary>
        public const string DOCUMENTWATCHER = "DocumentWatcher";

        /// <summary>
        /// Application name DOCARCHUTILS
        /// </summary>
        public const string DOCARCHUTILS = "DocArchUtils";

        /// <summary>
        /// Application name APERTAWEBGETIMAGE
        /// </summary>
        public const string APERTAWEBGETIMAGE = "TorranorWebGetImage";

        /// <summary>
        /// Application name HOMEDEPOSIT
        /// </summary>
        public const string HOMEDEPOSIT = "HomeDeposit";

        /// <summary>
        /// Application name SCANNINGMANAGER
        /// </summary>
        public const string SCANNINGMANAGER = "ScanningManager";

        /// <summary>
        /// List of Application names
        /// </summary>
        public static string[] ApplicationList = {
                        WEBENQUIRY,
                        DOCUMENTENQUIRY,
                        WEBREVIEW,
                        WEBREVIEWCUSTPASSES,
                        WEBREVIEWSTANDPASSES,
                        WEBREVIEW3RDPARTYWEBSVC,
                        SVWEBTELLER,
                        POSITIVEPAY,
                        DOCUMENTWATCHER,
                        HOMEDEPOSIT,
                        SCANNINGMANAGER};

    }

    /// <summary>
    /// LicensingInfo - A Class that houses the product license data 
    /// </summary>
    public class LicensingInfo  
    {
        private bool    ovValid = false;        //if these keys were valid
        private int     ovNumberofUsers = 0;    //number of users that a key set is good for
        private string  ovKeyInfomation = "";   //a string of info about the keys - this is the data hashed and guarded
        private string  ovUniqueKey = "";       //a unique id stamp to eliminate duplication of codes
        private string ovDateTimeStamp;         //timestamp at the time of generation
        private string ovApplicationName;       //Application Name

        /// <summary>
        /// Node Constructor
        /// </summary>

        public LicensingInfo()
        {
            ovValid = false;
            ovNumberofUsers = 0;
            ovKeyInfomation = "";
            ovUniqueKey = "";
        }

        /// <summary>
        /// The Main decrypt constructor - this object should be the unecrypted equivalent of a license key
        /// </summary>
        /// <param name="argData">The encrypted license data.</param>
        /// <param name="argKey">The decryption key.</param>
        public LicensingInfo(string argData, string argKey)
        {
            string lvReturn;
            lvReturn = LandeNex.Encyption.Secure.DecryptString(argData, argKey);
            string[] lvTokens = lvReturn.Split(',');
            ovDateTimeStamp = lvTokens[0];
            ovApplicationName = lvTokens[1];
            ovUniqueKey = lvTokens[2];
            ovValid = Convert.ToBoolean(lvTokens[3]);
            ovNumberofUsers = Convert.ToInt16(lvTokens[4]);
        }

        /// <summary>
        /// The Valid flag
        /// </summary>
        public bool Valid
        {
            get { return ovValid; }
            set { ovValid = value; }
        }

        /// <summary>
        /// property -- number of users
        /// </summary>
        public int NumberOfUsers
        {
            get { return ovNumberofUsers; }
            set { ovNumberofUsers = value; }
        }

        /// <summary>
        /// property -- the key info block
        /// </summary>
        public string KeyInformation
        {
            get { return ovKeyInfomation; }
            set { ovKeyInfomation = value; }
        }

        /// <summary>
        /// property -- unique key
        /// </summary>
        public string UniqueKey
        {
            get { return ovUniqueKey; }
            set { ovUniqueKey = value; }
        }

        /// <summary>
        /// property -- time stamp of key
        /// </summary>
        public string DateTimeStamp
        {
            get { return ovDateTimeStamp; }
            set { ovDateTimeStamp = value; }
        }

        /// <summary>
        /// property -- AppliactionName
        /// </summary>
        public string ApplicationName
        {
            get { return ovApplicationName; }
            set { ovApplicationName = value; }
        }

        /// <summary>
        /// Sets the Encywrypted properties
        /// </summary>
        /// <param name="lvKey">The encryption key.</param>
        public void SetDataEnc(string lvKey)
        {
            string lvKeydata = String.Format("{0},{1},{2},{3},{4}", ovDateTimeStamp, ovApplicationName, ovUniqueKey, ovValid, ovNumberofUsers);
            ovKeyInfomation = LandeNex.Encyption.Secure.EncryptString(lvKeydata, lvKey);
            ovUniqueKey = LandeNex.Encyption.Secure.EncryptString(ovUniqueKey, lvKey);
        }

    }
}
