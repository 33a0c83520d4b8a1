/*
 * Wraps the native AuditCapture.dll audit and statistics exports for managed callers, together
 * with the numeric message IDs, application codes and statistic-type codes those calls take.
 * AuditMethods is the public entry point. Each of its methods forwards to a matching P/Invoke
 * declaration in the private AuditCaptureDLL class. It hands back the native return code
 * unchanged, but turns any managed exception raised by the call, such as the library failing to
 * load or a record failing to marshal, into -1. Single events go through Audit_Event or
 * Audit_ItemEvent, while Audit_EventList sends a batch of AuditRecord objects and then calls
 * Audit_Commit once. Statistics travel as a tBaseStatisticsRec, whose layout attributes fix its
 * shape in native memory.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace LandeNex
{
    public class AuditCaptureAPI
    {

        #region Audit Messages

        /// <summary>
        /// Message IDs grouped by the component that raises them; a value goes in as the MessageId
        /// argument of Audit_Event or Audit_ItemEvent, or in AuditRecord.MessageId.
        /// </summary>
        public static class AuditMessages
        {
            /// <summary>
            /// Values run consecutively from 32011001 to 32011031 with no gaps, so the next unused
            /// value in this group is 32011032.
            /// </summary>
            public static class ArchiveControl
            {
                /// <summary>
                /// These are public static fields rather than const, so they are read at run time
                /// and cannot be used as case labels in a switch statement.
                /// </summary>
                public static int ERROR_OCCURRED = 32011001;
                public static int WARNING_OCCURRED = 32011002;
                public static int ARCHCTRL_STARTED = 32011003;
                public static int DATE_IMAGES_REMOVED = 32011004;
                public static int DATE_RESTORED = 32011005;
                public static int DATE_RESTORING = 32011006;
                public static int DATE_ADD = 32011007;
                public static int DATE_ADDTOARCHDATE = 32011008;
                public static int DATE_IMGCOPYRESTDATE = 32011009;
                public static int DATE_ITMUPDRESTDATE = 32011010;
                public static int DATE_DELRECEIVED = 32011011;
                public static int DATE_AUTOARCHIVE = 32011012;
                public static int DATE_NOSNAPSHOT = 32011013;
                public static int DATE_REMOVEFROMENQ = 32011014;
                public static int DATE_COMPLETE = 32011015;
                public static int FOLDER_NOTEMPTY_DEL = 32011016;
                public static int INFO_IMPDIRFILECNT = 32011017;
                public static int ARCHCTRL_ITEMSTOSQLPROC = 32011018;
                public static int ARCHCTRL_EXTDIRREMOVED = 32011019;
                public static int ARCHCTRL_EXTDIRNOTREMOVED = 32011020;
                public static int FOLDER_NOTDELETED = 32011021;
                public static int DATE_RESTORING_IMGCOPY = 32011022;
                public static int REMOVEONLINEIMAGELIB = 32011023;
                public static int IMPORTTOARCHIVE = 32011024;
                public static int FOLDER_DELETE = 32011025;
                public static int REMOVEONLINEIMAGELIB_ERR = 32011026;
                public static int IMPORTFROMDVDFAILED = 32011027;
                public static int IMPORTFROMDVDCANCELLED = 32011028;
                public static int IMPORTITEMSFROMDVD = 32011029;
                public static int RAID_MONITOR = 32011030;
                public static int CANNOTLOADARCHCUSTOMIMP = 32011031;
            }
            /// <summary>
            /// After START and the general codes, the stage codes come in three parallel blocks of
            /// six (starts 32021008-013, completes 014-019, failures 020-025) in the same stage
            /// order, so a stage's COMPLETE is its START + 6 and its FAILED is START + 12; for
            /// example COPYIMAGE_START 32021012, COPYIMAGE_COMPLETE 32021018, COPYIMAGE_FAILED
            /// 32021024.
            /// </summary>
            public static class ImageCopy
            {
                public static int START = 32021000;
                public static int ERROR_OCCURRED = 32021001;
                public static int ARCHIVEDATE_COPYFILES = 32021002;
                public static int IMAGESANDTIME = 32021003;
                public static int ARCHLISTCOPIED = 32021004;
                public static int NEWVOLUME = 32021005;
                public static int LOWSPACEWARN = 32021006;
                public static int IMPORTOK = 32021007;
                public static int COPYDBASEINFO_START = 32021008;
                public static int MEDRESTDATEINFO_START = 32021009;
                public static int MEDCOPYARCHLIST_START = 32021010;
                public static int IMPORTTIF_START = 32021011;
                public static int COPYIMAGE_START = 32021012;
                public static int IMGCPYDELTRACES_START = 32021013;

                public static int COPYDBASEINFO_COMPLETE = 32021014;
                public static int MEDRESTDATEINFO_COMPLETE = 32021015;
                public static int MEDCOPYARCHLIST_COMPLETE = 32021016;
                public static int IMPORTTIF_COMPLETE = 32021017;
                public static int COPYIMAGE_COMPLETE = 32021018;
                public static int IMGCPYDELTRACES_COMPLETE = 32021019;

                public static int COPYDBASEINFO_FAILED = 32021020;
                public static int MEDRESTDATEINFO_FAILED = 32021021;
                public static int MEDCOPYARCHLIST_FAILED = 32021022;
                public static int IMPORTTIF_FAILED = 32021023;
                public static int COPYIMAGE_FAILED = 32021024;
                public static int IMGCPYDELTRACES_FAILED = 32021025;

                public static int UNKNOWNREQUESTTYPE = 32021026;
                public static int SERVICESSTOPPING = 32021027;
                public static int ERRORMAXPERBATCH = 32021028;
            }
            /// <summary>
            /// The seven _START codes (32031004-010) and seven _FAILED codes (020-026) share one
            /// order, so FAILED is always START + 16, for example DELETETRACES 32031007 and
            /// 32031023. The completion block holds nine codes because INSERTTOSQL and
            /// REARCHIVETOSQL each add an ...ITEMS_COMPLETE entry, so there is no fixed offset to
            /// COMPLETE. The RESTOREONLINEARCHIVE trio is appended after, at 027-029.
            /// </summary>
            public static class ItemUpdate
            {
                public static int START = 32031000;
                public static int ERROR_OCCURRED = 32031001;
                public static int ARCHIVEDATE = 32031002;
                public static int UNKNOWNREQUESTTYPE = 32031003;
                public static int INSERTTOSQL_START = 32031004;
                public static int REARCHIVETOSQL_START = 32031005;
                public static int RESTOREDATETOSQL_START = 32031006;
                public static int DELETETRACES_START = 32031007;
                public static int SQLIMPORT_START = 32031008;
                public static int INSERTTOSQLIMPORT_START = 32031009;
                public static int REARCHIVETOSQLIMPORT_START = 32031010;

                public static int INSERTTOSQLITEMS_COMPLETE = 32031011;
                public static int INSERTTOSQL_COMPLETE = 32031012;
                public static int REARCHIVETOSQLITEMS_COMPLETE = 32031013;
                public static int REARCHIVETOSQL_COMPLETE = 32031014;
                public static int RESTOREDATETOSQL_COMPLETE = 32031015;
                public static int DELETETRACES_COMPLETE = 32031016;
                public static int SQLIMPORT_COMPLETE = 32031017;
                public static int INSERTTOSQLIMPORT_COMPLETE = 32031018;
                public static int REARCHIVETOSQLIMPORT_COMPLETE = 32031019;

                public static int INSERTTOSQL_FAILED = 32031020;
                public static int REARCHIVETOSQL_FAILED = 32031021;
                public static int RESTOREDATETOSQL_FAILED = 32031022;
                public static int DELETETRACES_FAILED = 32031023;
                public static int SQLIMPORT_FAILED = 32031024;
                public static int INSERTTOSQLIMPORT_FAILED = 32031025;
                public static int REARCHIVETOSQLIMPORT_FAILED = 32031026;

                public static int RESTOREONLINEARCHIVE_START = 32031027;
                public static int RESTOREONLINEARCHIVE_COMPLETE = 32031028;
                public static int RESTOREONLINEARCHIVE_FAILED = 32031029;
            }
            /// <summary>
            /// Every other member is derived from START, for example PROJECT_RETRY = 1481040 + 5 =
            /// 1481045. Static field initializers run in textual order, so START must stay declared
            /// before the fields that read it; moved below them, those fields would be computed
            /// from 0.
            /// </summary>
            public static class StatementBurner
            {
                public static int START = 1481040;
                public static int ERROR_OCCURRED = START + 1;
                public static int PROJECT_STARTED = START + 2;
                public static int PROJECT_COMPLETE = START + 3;
                public static int PROJECT_FAILED = START + 4;
                public static int PROJECT_RETRY = START + 5;
                public static int PROJECT_DELETED = START + 6;
                public static int PROJECT_CANCELLED = START + 7;
            }
            /// <summary>
            /// Same derivation as StatementBurner: offsets +1 to +30 give 1485001 to 1485030, the
            /// last being DELETEOLDFILESSCANFILE.
            /// </summary>
            public static class ScannerClient
            {
                public static int START = 1485000;
                public static int DOCUMENTSELECTED = START + 1;
                public static int SELECTEDOPTION = START + 2;
                public static int DEBUG = START + 3;
                public static int REPORTITEMSRETURNED = START + 4;
                public static int REVIEWDETAILS = START + 5;
                public static int ERRORFROMPROXY = START + 6;
                public static int EXCEPTION = START + 7;
                public static int ITEMSAVE = START + 8;
                public static int ITEMSAVEPAGES = START + 9;
                public static int ITEMINFORMATION = START + 10;
                public static int SENDINGOFFLINE = START + 11;
                public static int SELECTEDDOCUMENT = START + 12;
                public static int REJECTCOMPLETE = START + 13;
                public static int ACCEPTITEM = START + 14;
                public static int ITEMACCEPTED = START + 15;
                public static int REJECTEDITEM = START + 16;
                public static int DELETINGITEM = START + 17;
                public static int FAILEDTOCONNECT = START + 18;
                public static int SAVEDLOCAL = START + 19;
                public static int CREATEREPORT = START + 20;
                public static int SELECTSCANNER = START + 21;
                public static int GETBUSINESSDATE = START + 22;
                public static int REJECTEDREASON = START + 23;
                public static int ITEMDETAILS = START + 24;
                public static int TARGETAPPLICATION = START + 25;
                public static int PROCESSSCANFILE = START + 26;
                public static int COMPLETESCANFILE = START + 27;
                public static int DELETESCANFILE = START + 28;
                public static int RECOVERSCANFILE = START + 29;
                public static int DELETEOLDFILESSCANFILE = START + 30;
            }

            /// <summary>
            /// Literal values from 1561001 to 1561016, consecutive and not derived from a base
            /// field.
            /// </summary>
            public static class EFTUtility
            {
                public static int AUDIT_EFT_APPLICATION_STARTED = 1561001;
                public static int AUDIT_EFT_ORIGINATOR_ADDED = 1561002;
                public static int AUDIT_EFT_SET_STATUS = 1561003;
                public static int AUDIT_EFT_SET_EFFECTIVE_DATE = 1561004;
                public static int AUDIT_EFT_SET_FREQUENCY = 1561005;
                public static int AUDIT_EFT_SET_NUMBER_OF_PAYMENTS = 1561006;
                public static int AUDIT_EFT_CREATED = 1561007;
                public static int AUDIT_EFT_EDIT = 1561008;
                public static int AUDIT_EFT_DELETE = 1561009;
                public static int AUDIT_EFT_LOGON = 1561010;
                public static int AUDIT_EFT_LICENSE_ERROR = 1561011;
                public static int AUDIT_EFT_FILE_UPLOADED = 1561012;
                public static int AUDIT_EFT_ORIGINATOR_DELETE = 1561013;
                public static int AUDIT_EFT_ORIGINATOR_EDIT = 1561014;
                public static int AUDIT_EFT_REVIEW_ACCEPTED = 1561015;
                public static int AUDIT_EFT_REVIEW_REJECTED = 1561016;
            }

        }

        #endregion

        #region Audit Function wrappers

        /// <summary>
        /// Raw P/Invoke declarations; only AuditMethods calls them. No CharSet or CallingConvention
        /// is given, so string arguments marshal as ANSI, bool as a 4-byte Win32 BOOL and the
        /// tAuditApps enum as its underlying int, with the platform default calling convention. The
        /// DLL is located and loaded on the first call, which is when a missing library surfaces as
        /// a DllNotFoundException.
        /// </summary>
        private class AuditCaptureDLL
        {
            [DllImport("AuditCapture.dll", EntryPoint = "Audit_SetTransportId")]
            public static extern int Audit_SetTransportId(int TransportId);

            [DllImport("AuditCapture.dll", EntryPoint = "Audit_SetAppInstanceId")]
            public static extern int Audit_SetAppInstanceId(int AppInstance);

            /// <summary>
            /// Argument order and types must match the native export exactly; Run and Batch are
            /// 64-bit. AuditRecord carries these same values property for property so
            /// Audit_EventList can replay them.
            /// </summary>
            [DllImport("AuditCapture.dll", EntryPoint = "Audit_Event")]
            public static extern int Audit_Event(int MessageId, string Operator, AuditCaptureAPI.tAuditApps Application, int BusinessDate, int Worksource, long Run, long Batch, string CSVDataBuffer);

            /// <summary>
            /// Item-level variant keyed by a 64-bit DIN instead of operator, application, date,
            /// worksource, run and batch.
            /// </summary>
            [DllImport("AuditCapture.dll", EntryPoint = "Audit_ItemEvent")]
            public static extern int Audit_ItemEvent(int MessageId, long DIN, string CSVDataBuffer);

            [DllImport("AuditCapture.dll", EntryPoint = "Audit_Commit")]
            public static extern int Audit_Commit();

            /// <summary>
            /// ShowFiles crosses as a 4-byte BOOL under default bool marshaling.
            /// </summary>
            [DllImport("AuditCapture.dll", EntryPoint = "Audit_UpdateCentralFiles")]
            public static extern int Audit_UpdateCentralFiles(bool ShowFiles);

            //type stat statistics record
            [DllImport("AuditCapture.dll", EntryPoint = "Stats_AddStatisticEx")]
            public static extern int Stats_AddStatisticEx(tBaseStatisticsRec StatisticsRec);
        }

        /// <summary>
        /// Element type of the lists taken by both Audit_EventList overloads. Each property maps
        /// one-to-one onto an Audit_Event parameter. The public getters and setters and the
        /// implicit parameterless constructor let the byte[] overload rebuild a list from bytes.
        /// </summary>
        [Serializable]
        public class AuditRecord
        {
            private int ovMessageId;
            public int MessageId
            {
                get { return ovMessageId; }
                set {ovMessageId = value;}
            }

            private string ovOperator;
            public string Operator
            {
                get { return ovOperator; }
                set { ovOperator = value; }
            }

            private AuditCaptureAPI.tAuditApps ovApplication;
            public AuditCaptureAPI.tAuditApps Application
            {
                get { return ovApplication; }
                set { ovApplication = value; }
            }

            private int ovBusinessDate;
            public int BusinessDate
            {
                get { return ovBusinessDate; }
                set { ovBusinessDate = value; }
            }

            private int ovWorksource;
            public int Worksource
            {
                get { return ovWorksource; }
                set { ovWorksource = value; }
            }


            private long ovRun;
            public long Run
            {
                get { return ovRun; }
                set { ovRun = value; }
            }

            private long ovBatch;
            public long Batch
            {
                get { return ovBatch; }
                set { ovBatch = value; }
            }

            private string ovCSVDataBuffer;
            public string CSVDataBuffer
            {
                get { return ovCSVDataBuffer; }
                set { ovCSVDataBuffer = value; }
            }
        }

        //Statistics
        public enum tStatType : int
        {
            /// <summary>
            /// Codes stored in tBaseStatisticsRec.StatType. Numbering starts at 1, so a record
            /// whose StatType is never set holds 0, which matches no named code. The trailing
            /// comments list the fields each type uses.
            /// </summary>
            eSTAT_SIGNON = 1,		//systemdate, starttime, endtime, Application, Operator, Worksource
            eSTAT_SIGNOFF = 2,		//systemdate, starttime, endtime, Application, Operator, Worksource
            eSTAT_CUSTOMPASS1 = 3,		//systemdate, starttime, endtime, Application, Operator, Worksource
            eSTAT_CUSTOMPASS2 = 4,		//systemdate, starttime, endtime, Application, Operator, Worksource
            eSTAT_CUSTOMPASS3 = 5,		//systemdate, starttime, endtime, Application, Operator, Worksource
            eSTAT_CUSTOMPASS4 = 6,		//systemdate, starttime, endtime, Application, Operator, Worksource
            eSTAT_CUSTOMPASS5 = 7,		//systemdate, starttime, endtime, Application, Operator, Worksource
            eSTAT_CORRECTIONS = 8,		//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource, Number of correct
            eSTAT_BALANCING = 9,		//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource
            eSTAT_CAPTUREPASS = 10,	//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource, Valid, Rejects, PowerItems, NormalItems, Credits
            eSTAT_CAPTUREDEFERS = 11,	//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource, Deferred, Rejects, PowerItems, NormalItems, Credits
            eSTAT_POWERPASS = 12,	//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource, Valid, Rejects, PowerItems, NormalItems, Credits
            eSTAT_POWERDEFERS = 13,	//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource, Deferred,Option 	Rejects, PowerItems, NormalItems, Credits
            eSTAT_REJECTPASS = 14,		//systemdate, starttime, endtime, Application, DIN, Operator, Worksource, Valid, Debits
            eSTAT_BATCHIMPORT = 15,				//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource, Source Batches, Batches Imported, Power Items 	System Date, Start Time, End Time, Destination Batch, Destination Run,, Source Batch, Source Run, No. of Items imported
            eSTAT_MATCHIMPORT = 16,				//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource, Source Batches, Batches Imported, Power Items 	System Date, Start Time, End Time, Destination Batch, Destination Run,, Source Batch, Source Run, No. of Items imported
            eSTAT_DEROGIMPORT = 17,				//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource, Source Batches, Batches Imported, Power Items 	System Date, Start Time, End Time, Destination Batch, Destination Run,, Source Batch, Source Run, No. of Items imported
            eSTAT_BUNDLEIMPORT = 18,	//systemdate, starttime, endtime, Application, Bundle, Operator, Worksource, Cheques, Valid, Invalid
            eSTAT_RECAT = 19,		//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource, From Cat, To Cat, Number of Items
            eSTAT_RECOVERY = 20,		//systemdate, starttime, endtime, Application, Batch, Run, Items Recovered, Reset to Defer
            eSTAT_POWERFILES = 21,	//systemdate, starttime, endtime, Application, Bundle, Batch, Run, Worksource, Type of file, Files Created
            eSTAT_EXPORTJOBS = 22,	//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource, Items Exported, Transactions, Credits, Debits
            eSTAT_BUNDLELISTINGS = 23,	//systemdate, starttime, endtime, Application, Bundle, Operator, Worksource, Document No, Count/Amount
            eSTAT_REPORTS = 24,				//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource, Report Id
            eSTAT_POSTBALANCE_1 = 25,		//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource
            eSTAT_POSTBALANCE_2 = 26,		//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource
            eSTAT_POSTBALANCE_3 = 27,		//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource
            eSTAT_POSTBALANCE_4 = 28,		//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource
            eSTAT_POSTBALANCE_5 = 29,		//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource
            eSTAT_POSTBALANCE_6 = 30,		//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource
            eSTAT_POSTBALANCE_7 = 31,		//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource
            eSTAT_POSTBALANCE_8 = 32,		//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource
            eSTAT_POSTBALANCE_9 = 33,		//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource
            eSTAT_POSTBALANCE_10 = 34,	//systemdate, starttime, endtime, Application, Batch, Run, Operator, Worksource
            eSTAT_SUSPENSE = 35,    //systemdate, starttime, endtime, Application, DIN, Operator
            /// <summary>
            /// These custom passes are numbered apart from CUSTOMPASS1-5: pass n sits at n + 2 for
            /// n up to 5 (pass 5 = 7) but at n + 30 from 6 upward (pass 6 = 36).
            /// </summary>
            eSTAT_CUSTOMPASS6 = 36,
            eSTAT_CUSTOMPASS7 = 37,
            eSTAT_CUSTOMPASS8 = 38,
            eSTAT_CUSTOMPASS9 = 39,
            eSTAT_CUSTOMPASS10 = 40,
            eSTAT_CUSTOMPASS11 = 41,
            eSTAT_CUSTOMPASS12 = 42,
            eSTAT_CUSTOMPASS13 = 43,
            eSTAT_CUSTOMPASS14 = 44,
            eSTAT_CUSTOMPASS15 = 45,
            eSTAT_CUSTOMPASS16 = 46,
            eSTAT_CUSTOMPASS17 = 47,
            eSTAT_CUSTOMPASS18 = 48,
            eSTAT_CUSTOMPASS19 = 49,
            eSTAT_CUSTOMPASS20 = 50,

            eSTAT_ENQUIRY = 51,
            eSTAT_TOTAL = 52,
            eSTAT_SCANNER = 53,

            //Scanning Utility specific
            eSTAT_COPYFILES = 70,
            /// <summary>
            /// Values 54-69 are unassigned; this block continues from eSTAT_COPYFILES at 70.
            /// </summary>
            eSTAT_SQLIMPORT = 71,
            eSTAT_ARCHIVEBATCH = 72,
            eSTAT_SIGNONFAIL = 73,
            eSTAT_CHANGEPASSWORD = 74,
            eSTAT_RESETPASSWORD = 75,
            eSTAT_GETQUESTION = 76,
            eSTAT_GETEMAIL = 77,
            eSTAT_UPDATEEMAIL = 78,
            /// <summary>
            /// One above the highest real code (eSTAT_UPDATEEMAIL = 78), so it can bound a range
            /// check or a loop.
            /// </summary>
            eSTAT_LAST = 79,
        }
 
        //Applications
        [Serializable]
        public enum tAuditApps : int
        {
            /// <summary>
            /// Application codes passed to the native Audit_Event as their int value and stored in
            /// tBaseStatisticsRec.Application.
            /// </summary>
            eBALANCER = 1,
            eBATCH_SELECTOR = 2,
            eDATA_ENTRY = 3,
            eEXPORT = 4,
            eIMPORT = 5,
            eSUPERVISOR = 6,
            eTRACK = 7,
            /// <summary>
            /// Value 8 is skipped between eTRACK (7) and eICR (9), so the codes are not one
            /// contiguous range.
            /// </summary>
            eICR = 9,
            ePASSWORD = 10,
            eSV = 11,
            eUTILITY1 = 12,
            eUTILITY2 = 13,
            eUTILITY3 = 14,
            eONLINE_ENQUIRY = 15,
            eREMOTE_SUPERVISOR = 16,
            eAUDIT_CROSS_TRANSPORT_RECOVERY = 17,
            eAUDIT_SITE_DIRECTORY = 18,
            eAUDIT_LAUNCHER = 19,
            eAUDIT_MANUAL_DIST = 20,
            eDISPATCHER = 21,
            eSCANNER = 22,
            eBUNDLER = 23,
            eSUSPENSE = 24,
            ePPEMAILER = 25,
            eLOCKBOX = 26,
            eSUSPENSE_SERVICE = 27,
            eRECAT = 28,
            eANGEL = 29,
            eSITEDESIGNER = 30,
            eLBDVDCREATOR = 31,
            eMCA = 32,
            eCHECKIMAGE = 33,
            eAUDITVIEWER = 34,
            eSITEDESIGNER_LITE = 35,
            eREMOTE_TRACK = 36,
            eARCHIVE = 37,
            eLAN_ENQUIRY = 38,
            eWEB_ENQUIRY = 39,
            eDOCUMENT_ENQUIRY = 40,
            eDOCUMENT_SCANNER = 41,
            eDOCUMENT_WATCHER = 42,
            eSV_SCANNER = 43,
            eSV_WEB_TELLER = 44,
            eSV_BRANCH_REVIEW = 45,
            eSV_ACCOUNTS_MGMT = 46,
            eSV_SIGNATURE_MAINTENANCE = 47,
            eSTATEMENT_PRINT_SUPERVISOR = 48,
            eSTATEMENT_PRINT_OPERATOR = 49,
            eFILETRANSFER_HOST = 50,
            eFILETRANSFER_CLIENT = 51,
            eAUDIT_APP_IMAGE_TELLER = 52,
            eAUDIT_APP_TELLER_BRANCH_MANAGER = 53,
            eAUDIT_APP_IMPORT_POLL = 54,
            eAUDIT_APP_KEYGEN = 55,
            eAUDIT_EFT_ADMIN = 56,
            eAUDIT_EFT_SCHEDULER = 57,
            eAUDIT_APP_INVOICE = 58,
            eAUDIT_APP_ACI = 59,
            eAUDIT_APP_CERTMGR = 60,
            eAUDIT_APP_WEB_REVIEW = 61,
            eAUDIT_APP_BM = 62,
            eAUDIT_APP_IMAGE_COPY = 63,
            eAUDIT_APP_ITEM_UPDATE = 64,
            eAUDIT_APP_AIS_ADMIN = 65,
            eAUDIT_APP_AIS_PROCESSOR = 66,
            eAUDIT_APP_AIS_WRITER = 67,
            eAUDIT_APP_AIS_PRINTER = 68,
            eAUDIT_APP_AIS_EMAILER = 69,
            eAUDIT_APP_CRYPTO_MGMT_CONSOLE = 70,
            eAUDIT_APP_WEB_DCB = 71,
            eAUDIT_APP_WEB_BALANCER = 72,
            eAUDIT_APP_WEB_DATA_ENTRY = 73,
            eAUDIT_APP_WEB_POST_BALANCE = 74,
            eAUDIT_APP_WEB_CAPTURE = 75,
            eAUDIT_APP_WEB_SUPERVISOR = 76,
            eAUDIT_APP_MERCHANT = 77,
            eAUDIT_APP_TRACKSTATS = 78,
            eAUDIT_APP_JPEG_PROCESSOR = 79,
            eAUDIT_APP_MOBILE_DEPOSIT = 80,
            eAUDIT_APP_WEB_ONLINE_ENQUIRY = 81,
            eAUDIT_APP_LAUNCHPAD = 82,
            eAUDIT_APP_PRINTCLIENT = 83,
            eAUDIT_APP_CUTFTP = 84,
            eAUDIT_APP_SECURITY = 85,
            eAUDIT_APP_USER_MANAGER = 86,

            /// <summary>
            /// One above the highest real code (eAUDIT_APP_USER_MANAGER = 86).
            /// </summary>
            eAUDIT_APP_LAST = 87,

        }

        #endregion

        #region Statistics Structures

        /// <summary>
        /// A class rather than a struct, so passing it to Stats_AddStatisticEx makes the marshaler
        /// hand native code a pointer to a copy laid out field by field in declaration order. That
        /// copy uses 8-byte packing and single-byte ANSI strings. Worked through: tOperator fills
        /// bytes 16-36 and StatType aligns to 40, BatchId aligns to 64, tMessage ends at 217 and
        /// SiteID aligns to 220, ElapsedTime sits at 224, and the record is 232 bytes. Reordering
        /// or retyping a field shifts every later offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi)]
        public class tBaseStatisticsRec
        {
            public int SystemDate;
            public int StartTime;
            public int EndTime;
            public tAuditApps Application;
            /// <summary>
            /// Inlined as a fixed 21-byte buffer that includes the terminating null, so at most 20
            /// characters of the operator name reach native code and longer names are truncated.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string tOperator;
            public tStatType StatType;
            public int Branch;
            public int BusinessDate;
            public int Worksource;
            public int BatchScheme;
            public int TransportId;
            public long BatchId;
            /// <summary>
            /// Copied inline as exactly 11 ints. An array shorter than 11 fails to marshal, and
            /// Stat_AddStatistic reports that as -1.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
            public int[] Statistics;
            /// <summary>
            /// A fixed 101-byte inline buffer, so at most 100 characters of the message survive.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)]
            public string tMessage;
            public int SiteID;
            /// <summary>
            /// 64-bit field; with Pack = 8 it starts on an 8-byte boundary, which puts padding
            /// after SiteID.
            /// </summary>
            public long ElapsedTime;
        }
        #endregion

        #region Audit Methods

        /// <summary>
        /// Public wrappers around AuditCaptureDLL. Each returns the native code as-is, or -1 if the
        /// call throws in managed code. A -1 returned by the native side looks the same to callers.
        /// </summary>
        public static class AuditMethods
        {
            #region Statistics

            /// <summary>
            /// Marshaling the record happens inside the try, so a layout failure, such as a
            /// too-short Statistics array, also comes back as -1.
            /// </summary>
            public static int Stat_AddStatistic(tBaseStatisticsRec argStat)
            {
                try
                {
                    return AuditCaptureDLL.Stats_AddStatisticEx(argStat);
                }
                catch (Exception)
                {
                    return -1;
                }
            }

            #endregion

            /// <summary>
            /// Forwards the value to the native setter; what it changes in later events is decided
            /// inside AuditCapture.dll.
            /// </summary>
            public static int Audit_SetTransportId(int TransportId)
            {
                try
                {
                    return AuditCaptureDLL.Audit_SetTransportId(TransportId);
                }
                catch
                {
                    return -1;
                }
            }

            public static int Audit_SetAppInstanceId(int AppInstance)
            {
                try
                {
                    return AuditCaptureDLL.Audit_SetAppInstanceId(AppInstance);
                }
                catch
                {
                    return -1;
                }
            }

            /// <summary>
            /// Sends one event on its own and does not commit; Audit_EventList shows the pattern of
            /// following events with Audit_Commit.
            /// </summary>
            public static int Audit_Event(int MessageId, string Operator, tAuditApps Application, int BusinessDate, int Worksource, long Run, long Batch, string CSVDataBuffer)
            {
                try
                {
                    return AuditCaptureDLL.Audit_Event(MessageId, Operator, Application, BusinessDate, Worksource, Run, Batch, CSVDataBuffer);
                }
                catch
                {
                    return -1;
                }
            }

            /// <summary>
            /// Rebuilds the record list with XmlSerializeUtils.FromBytes before delegating. This
            /// call is outside any try block, so an exception during deserialization reaches the
            /// caller instead of becoming -1.
            /// </summary>
            public static int Audit_EventList(byte[] argAuditRecords)
            {
                List<AuditRecord> lvRecords = XmlSerializeUtils.FromBytes<List<AuditRecord>>(argAuditRecords);
                return Audit_EventList(lvRecords);
            }


            /// <summary>
            /// Treats 0 as success. Example: with three records where the second returns 5, the
            /// first is sent, the loop stops, the third is never sent, Audit_Commit still runs, and
            /// 5 is returned whatever the commit returns. If every event returns 0, the commit's
            /// code is returned. An empty list sends nothing and returns the commit's code. A null
            /// list throws in foreach, skips the commit and yields -1.
            /// </summary>
            public static int Audit_EventList(List<AuditRecord> argAuditRecords)
            {
                int iRetVal = 0;

                try
                {
                    foreach (AuditRecord lvRecord in argAuditRecords)
                    {
                        // Calls the raw import rather than the AuditMethods.Audit_Event wrapper,
                        // so an exception jumps straight to the catch below and the commit is
                        // skipped, instead of the error becoming -1 and the commit still running.
                        iRetVal = AuditCaptureDLL.Audit_Event(lvRecord.MessageId, lvRecord.Operator, lvRecord.Application, lvRecord.BusinessDate, lvRecord.Worksource, lvRecord.Run, lvRecord.Batch, lvRecord.CSVDataBuffer);
                        if (iRetVal != 0)
                        {
                            break;
                        }
                    }

                    // Runs after a break as well, so events already accepted before a failing one
                    // are still committed. Its code only replaces a zero result, so the first
                    // event error is never hidden by the commit's outcome.
                    int iCommitRetVal = Audit_Commit();
                    if (iRetVal == 0)
                    {
                        iRetVal = iCommitRetVal;
                    }
                }
                catch
                {
                    iRetVal = -1;
                }

                return iRetVal;
            }

            /// <summary>
            /// Same error handling as Audit_Event, for events tied to a single DIN.
            /// </summary>
            public static int Audit_ItemEvent(int MessageId, long DIN, string CSVDataBuffer)
            {
                try
                {
                    return AuditCaptureDLL.Audit_ItemEvent(MessageId, DIN, CSVDataBuffer);
                }
                catch
                {
                    return -1;
                }
            }

            /// <summary>
            /// Also called by Audit_EventList after its loop, so a caller using the list overload
            /// needs no separate commit.
            /// </summary>
            public static int Audit_Commit()
            {
                try
                {
                    return AuditCaptureDLL.Audit_Commit();
                }
                catch
                {
                    return -1;
                }
            }

            /// <summary>
            /// Returns the native code or -1 like the other wrappers; the effect of ShowFiles is
            /// decided by the native library.
            /// </summary>
            public static int Audit_UpdateCentralFiles(bool ShowFiles)
            {
                try
                {
                    return AuditCaptureDLL.Audit_UpdateCentralFiles(ShowFiles);
                }
                catch
                {
                    return -1;
                }
            }
        }

        #endregion
    }
}
