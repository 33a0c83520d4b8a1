/*
 * Checks DateClass and the static DateUtils helpers. DateClass builds a date from a DateTime, an
 * eight-digit integer, year-month-day parts or text in a named format, and exposes it as integers
 * and strings. DateUtils formats integer dates and times and reports the current date and time as
 * integers.
 */
using System;
using System.Globalization;
using System.Threading;
using Xunit;

namespace LandeNex.Tests
{
    public class DateTests
    {
        [Fact]
        public void DatesAreMadeAndFormatted()
        {
            var lvDate = new DateClass(new DateTime(2024, 3, 15, 13, 45, 30));

            // DateInt packs the date as YYYYMMDD and TimeInt packs the clock as HHMMSS, so
            // 13:45:30 becomes 134530.
            Assert.Equal(20240315, lvDate.DateInt);
            Assert.Equal(134530, lvDate.TimeInt);
            Assert.Equal("20240315", lvDate.DateYYYYMMDDFormat);
            Assert.Equal("15 March 2024", lvDate.DateSQLFormat);
            Assert.Equal(new DateTime(2024, 3, 15), new DateClass(20240315).DateTimeVar);
            Assert.Equal(20240315, new DateClass(2024, 3, 15).DateInt);
        }

        [Theory]
        [InlineData("YYYYMMDD", "20240315")]
        [InlineData("YYYY-MM-DD", "2024-03-15")]
        [InlineData("MM/DD/YYYY", "03/15/2024")]
        [InlineData("DD/MM/YYYY", "15/03/2024")]
        [InlineData("yymmdd", "240315")]
        public void DatesAreReadInTheirFormat(string argFormat, string argDate)
        {
            // The format string names the order of the parts, and lower-case yymmdd reads a
            // two-digit year that lands in the 2000s here.
            var lvDate = new DateClass(argFormat, argDate);

            Assert.Equal(new DateTime(2024, 3, 15), lvDate.DateTimeVar);
            Assert.Equal(20240315, lvDate.DateInt);
        }

        [Fact]
        public void TheDateOfAFolderIsItsFirstDateName()
        {
            int lvDate;
            var lvDateClass = new DateClass();

            // The first path segment that is a valid YYYYMMDD date wins: the segment containing a
            // letter is skipped, and the later date segment is ignored.
            lvDateClass.GetDateFromFolder(@"C:\Images\2024031X\20240315\20240101\file.tif", out lvDate);
            Assert.Equal(20240315, lvDate);

            lvDateClass.GetDateFromFolder(@"C:\Images\file.tif", out lvDate);
            // When the path has no date segment, the current date from DateUtils.YYYYMMDD is
            // returned.
            Assert.Equal(DateUtils.YYYYMMDD, lvDate);
        }

        [Fact]
        public void DateUtilsFormatIntegerDatesAndTimes()
        {
            CultureInfo lvCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // The short and long formats follow the thread culture, so the invariant culture
                // fixes the month-first text; the old culture is restored in finally.
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                Assert.Equal("03/15/2024", DateUtils.GetShortFormat(20240315));
                Assert.Equal("Friday, 15 March 2024", DateUtils.GetLongFormat(20240315));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = lvCulture;
            }
            // Each time part is padded to two digits, so 90507 reads as 09:05:07.
            Assert.Equal("09:05:07", DateUtils.GetTimeFormat(90507));
            // Dividing a YYYYMMDD integer by 10000 leaves the year.
            Assert.Equal(DateTime.Now.Year, DateUtils.YYYYMMDD / 10000);
            Assert.InRange(DateUtils.HHMMSS, 0, 235959);
            Assert.InRange(DateUtils.HHMM, 0, 2359);
        }

        [Fact]
        public void IntegerDatesAreValidated()
        {
            // The 29th of February passes in a leap year and fails in a common year, and 0 is not
            // accepted as a date.
            Assert.True(DateUtils.ValidateIntegerDate(20240229));
            Assert.False(DateUtils.ValidateIntegerDate(20230229));
            Assert.False(DateUtils.ValidateIntegerDate(0));
        }
    }
}
