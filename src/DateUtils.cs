/*
 * Converts between DateTime values and integer dates packed as YYYYMMDD, with times packed as
 * HHMMSS, and formats both as strings. DateClass fixes one date when it is constructed, from a
 * DateTime, a packed integer, year/month/day parts or a string read against a pattern. It keeps
 * that date as both a DateTime and an integer, and its properties only format the stored values.
 * DateUtils adds static helpers that pack the current local time, format packed dates and times,
 * and check whether an integer is a real calendar date.
 */
namespace LandeNex
{
    using System;
    using System.Data.SqlTypes;
    using System.Globalization;

    /// <summary>
    /// Only the DateTime constructor sets the time integer, so TimeInt is 0 for objects built any
    /// other way.
    /// </summary>
    [Serializable]
    public class DateClass
    {
        private int ovDateInteger;
        private int ovTimeInteger;
        private DateTime ovDateTime;

        /// <summary>
        /// Leaves all fields at their defaults: DateInt and TimeInt are 0 and DateTimeVar is
        /// DateTime.MinValue.
        /// </summary>
        public DateClass()
        {
            // Initialize to nothing
        }

        public DateClass(DateTime arg_dateTime)
        {
            ovDateTime = arg_dateTime;
            // Packing example: hour 14, minute 7 and second 9 give TimeInt 140709, and month 3
            // with day 5 gives the last four DateInt digits 0305.
            ovDateInteger = ovDateTime.Date.Year * 10000 + ovDateTime.Date.Month * 100 + ovDateTime.Date.Day;
            ovTimeInteger = ovDateTime.Hour * 10000 + ovDateTime.Minute * 100 + ovDateTime.Second;
        }

        /// <summary>
        /// Unpacks by division and modulo: day is the last two digits, month the two before and
        /// year the rest; a part such as month 13 or day 0 makes the DateTime constructor throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public DateClass(int arg_dateTime)
        {
            int iYear = arg_dateTime / 10000;
            int iMonth;
            int iDay;

            iDay = (int)SqlInt32.Mod(arg_dateTime, 100);
            iMonth = (int)SqlInt32.Mod(arg_dateTime / 100, 100);

            ovDateTime = new DateTime(iYear, iMonth, iDay, 0, 0, 0, 0);
            ovDateInteger = arg_dateTime;
        }

        /// <summary>
        /// The DateTime is built first, so invalid parts throw before DateInt is set.
        /// </summary>
        public DateClass(int Year, int Month, int Day)
        {
            ovDateTime = new DateTime(Year, Month, Day, 0, 0, 0, 0);
            ovDateInteger = Convert.ToInt32(Year) * 10000 + Convert.ToInt32(Month) * 100 + Convert.ToInt32(Day);
        }

        /// <summary>
        /// Reads a date string against a pattern: the pattern is upper-cased, each run of Y, M or D
        /// gives a start offset and a length, and the same offsets are cut from arg_Date.
        /// Separators and other letters are skipped, so the date string must line up character for
        /// character with the pattern.
        /// </summary>
        public DateClass(string arg_Format, string arg_Date)
        {
            int iYearStart = 0;
            int iYearLength = 0;
            int iMonthStart = 0;
            int iMonthLength = 0;
            int iDayStart = 0;
            int iDayLength = 0;
            char chFormatChar;
            string strYear;
            string strMonth;
            string strDay;
            int iCount;
            // The appended T is not Y, M or D, so a run at the end of the pattern stops inside the
            // string; for example, DD/MM/YY becomes DD/MM/YYT and gives day at 0, month at 3 and
            // year at 6, each two characters long.
            string strNewFormat = arg_Format.ToUpper() + "T";// Add a read terminator to the end of the incoming format

            for (int iPointer = 0; iPointer < strNewFormat.Length; iPointer++)
            {
                chFormatChar = strNewFormat[iPointer];

                if (chFormatChar == 'Y')
                {
                    iYearStart = iPointer;
                    iCount = 1;

                    // The inner loop stops one past the run and steps back, so the for loop's own
                    // increment lands on the character after the run; iCount - 1 is the run
                    // length.
                    while (strNewFormat[iPointer] == 'Y')
                    {
                        iPointer++;
                        iCount++;
                    }
                    iPointer--;
                    iYearLength = iCount - 1;
                }
                if (chFormatChar == 'M')
                {
                    iMonthStart = iPointer;
                    iCount = 1;

                    while (strNewFormat[iPointer] == 'M')
                    {
                        iPointer++;
                        iCount++;
                    }
                    iPointer--;
                    iMonthLength = iCount - 1;
                }
                if (chFormatChar == 'D')
                {
                    iDayStart = iPointer;
                    iCount = 1;
                    while (strNewFormat[iPointer] == 'D')
                    {
                        iPointer++;
                        iCount++;
                    }
                    iPointer--;
                    iDayLength = iCount - 1;

                }
            }

            // A part absent from the pattern keeps start and length 0, giving an empty string that
            // makes Convert.ToInt32 throw FormatException.
            strYear = arg_Date.Substring(iYearStart, iYearLength);
            strMonth = arg_Date.Substring(iMonthStart, iMonthLength);
            strDay = arg_Date.Substring(iDayStart, iDayLength);
     
            // Two-digit years are placed in the 2000s, so 99 becomes 2099.
            if (strYear.Length == 2)// two digit year
            {
                strYear = "20" + strYear;
            }

            ovDateInteger = Convert.ToInt32(strYear) * 10000 + Convert.ToInt32(strMonth) * 100 + Convert.ToInt32(strDay);
            ovDateTime = new DateTime(Convert.ToInt32(strYear), Convert.ToInt32(strMonth), Convert.ToInt32(strDay), 0, 0, 0, 0);
        }

        public int DateInt
        {
            get { return ovDateInteger; }
        }

        public int TimeInt
        {
            get { return ovTimeInteger; }
        }

        public DateTime DateTimeVar
        {
            get { return ovDateTime; }
        }


        public string DateLongFormat
        {
            get { return ovDateTime.ToLongDateString(); }
        }

        /// <summary>
        /// The invariant culture gives a two-digit day, the full English month name and a
        /// four-digit year, separated by spaces, whatever the thread culture is.
        /// </summary>
        public string DateSQLFormat// must be no slash DD MMM YYY for sql
        {
            get { return ovDateTime.ToString("dd MMMM yyyy", System.Globalization.DateTimeFormatInfo.InvariantInfo); }
        }

        public string DatShortFormat // for reporting back to recepientsch
        {
            get
            {
                // Only the en-US culture gets the explicit MM/dd/yyyy pattern; every other culture
                // uses its own short date pattern.
                if (System.Globalization.CultureInfo.CurrentCulture.Name == "en-US")
                    return ovDateTime.ToString("MM/dd/yyyy");
                else
                    return ovDateTime.ToShortDateString();
            }
        }

        public string DateYYYYMMDDFormat
        {
            get { return ovDateTime.ToString("yyyyMMdd"); }
        }

        /// <summary>
        /// Splits the path on backslashes and takes the first folder name that is eight characters
        /// long, starts with 20 and parses as an integer; a name that fails to parse is skipped,
        /// and the scan moves on to the next folder.
        /// </summary>
        public void GetDateFromFolder(string arg_FileName, out int arg_Date)
        {
            arg_Date = 0;
            string[] aryFolders = arg_FileName.Split('\\');

            foreach (string strFolder in aryFolders)
            {
                if ((strFolder.Length == 8) && strFolder.StartsWith("20"))// good enough for most cases - all good FTP servers have format in the folderds anyhow
                {
                    try
                    {
                        arg_Date = Convert.ToInt32(strFolder);
                    }
                    catch
                    {
                        continue;// there maybe more than one folder where this is a valid check
                    }
                    break;// The first folder that has date in it is good enough
                }
            }
            // With no folder matched, today's local date is used, in the same packed form.
            if (arg_Date == 0)// nothing found, use todays date
            {
                DateClass dcDate = new DateClass(System.DateTime.Now);
                arg_Date = dcDate.DateInt;
            }
        }


        public class DateFormatStrings
        {
            // user for Integer format that is standard in Torranor
            public static string TorranorIntFormatYYYYMMDD = "yyyyMMdd"; // YYYYMMDD is the standard for Torranor integer format dates
        }

    }


    public static class DateUtils
    {
        /// <summary>
        /// Each property here reads the local clock separately, so values taken from two properties
        /// come from two different moments.
        /// </summary>
        public static int YYYYMMDD
        {
            get
            {
                DateTime theTime = System.DateTime.Now;
                return theTime.Year * 10000 + theTime.Month * 100 + theTime.Day;
            }
        }

        public static int HHMM
        {
            get
            {
                DateTime theTime = System.DateTime.Now;
                return theTime.Hour * 100 + theTime.Minute;
            }
        }

        public static int HHMMSS
        {
            get
            {
                DateTime theTime = System.DateTime.Now;
                return theTime.Hour * 10000 + theTime.Minute * 100 + theTime.Second;
            }
        }

        /// <summary>
        /// Milliseconds take the last three digits: 23:59:59.999 packs to 235959999, which still
        /// fits in an int.
        /// </summary>
        public static int HHMMSSmmm
        {
            get
            {
                DateTime theTime = System.DateTime.Now;
                return theTime.Hour * 10000000 + theTime.Minute * 100000 + theTime.Second * 1000 + theTime.Millisecond;
            }
        }

        /// <summary>
        /// Uses the same unpacking as the DateClass integer constructor; an invalid integer throws
        /// ArgumentOutOfRangeException from DateTime.
        /// </summary>
        public static string GetShortFormat(int argDate)
        {
            int iYear = argDate / 10000;
            int iMonth;
            int iDay;

            iDay = (int)SqlInt32.Mod(argDate, 100);
            iMonth = (int)SqlInt32.Mod(argDate / 100, 100);

            DateTime dateTime = new DateTime(iYear, iMonth, iDay, 0, 0, 0, 0);
            return dateTime.ToShortDateString();
        }

        public static string GetLongFormat(int argDate)
        {
            int iYear = argDate / 10000;
            int iMonth;
            int iDay;

            iDay = (int)SqlInt32.Mod(argDate, 100);
            iMonth = (int)SqlInt32.Mod(argDate / 100, 100);

            DateTime dateTime = new DateTime(iYear, iMonth, iDay, 0, 0, 0, 0);
            return dateTime.ToLongDateString();
        }

        /// <summary>
        /// Treats argDate as packed HHMMSS: 90507 gives 09:05:07, since each part is padded to at
        /// least two digits.
        /// </summary>
        public static string GetTimeFormat(int argDate)
        {
            int iHours = argDate / 10000;
            int iMinutes;
            int iSeconds = (int)SqlInt32.Mod(argDate, 100);
            iMinutes = (int)SqlInt32.Mod(argDate / 100, 100);
            return String.Format("{0:00}:{1:00}:{2:00}", iHours, iMinutes, iSeconds);
        }

        /// <summary>
        /// Returns false for zero or negative input, and for any integer whose parts are not a real
        /// date, detected by catching the DateTime constructor's exception; a value with month 2
        /// and day 30 fails, for example.
        /// </summary>
        public static bool ValidateIntegerDate(int argDate)
        {
            bool bResult = true;

            if (argDate > 0)
            {
                int Year = argDate / 10000;
                int Month = (argDate % 10000) / 100;
                int Day = argDate % 100;
                try
                {
                    new DateTime(Year, Month, Day);
                }
                catch
                {
                    bResult = false;
                }
            }
            else
            {
                bResult = false;
            }

            return bResult;
        }
    }
}
