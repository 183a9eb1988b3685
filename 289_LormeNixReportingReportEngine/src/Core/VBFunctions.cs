using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The Visual Basic style functions that expressions call without a class name: text,
    /// conversion and date functions.
    /// </summary>
    public static class VBFunctions
    {
        public static string Left(string text, int length)
        {
            if (text == null)
                return null;
            return text.Substring(0, Math.Max(0, Math.Min(length, text.Length)));
        }

        public static string Right(string text, int length)
        {
            if (text == null)
                return null;
            length = Math.Max(0, Math.Min(length, text.Length));
            return text.Substring(text.Length - length);
        }

        /// <summary>
        /// The text from a position counted from 1.
        /// </summary>
        public static string Mid(string text, int start)
        {
            if (text == null)
                return null;
            return start - 1 >= text.Length ? string.Empty : text.Substring(Math.Max(0, start - 1));
        }

        public static string Mid(string text, int start, int length)
        {
            string rest = Mid(text, start);
            return rest == null ? null : Left(rest, length);
        }

        public static int Len(string text)
        {
            return text == null ? 0 : text.Length;
        }

        public static string Trim(string text) { return text?.Trim(); }
        public static string LTrim(string text) { return text?.TrimStart(); }
        public static string RTrim(string text) { return text?.TrimEnd(); }
        public static string UCase(string text) { return text?.ToUpper(CultureInfo.CurrentCulture); }
        public static string LCase(string text) { return text?.ToLower(CultureInfo.CurrentCulture); }
        public static string Space(int count) { return new string(' ', Math.Max(0, count)); }

        /// <summary>
        /// The position, from 1, of the first occurrence of find in text; 0 when absent.
        /// </summary>
        public static int InStr(string text, string find)
        {
            if (text == null || find == null)
                return 0;
            return text.IndexOf(find, StringComparison.Ordinal) + 1;
        }

        public static string Replace(string text, string find, string replacement)
        {
            if (text == null || string.IsNullOrEmpty(find))
                return text;
            return text.Replace(find, replacement ?? string.Empty);
        }

        public static string StrReverse(string text)
        {
            if (text == null)
                return null;
            char[] characters = text.ToCharArray();
            Array.Reverse(characters);
            return new string(characters);
        }

        public static string CStr(object value) { return Convert.ToString(value, CultureInfo.CurrentCulture); }
        public static int CInt(object value) { return Convert.ToInt32(value, CultureInfo.CurrentCulture); }
        public static long CLng(object value) { return Convert.ToInt64(value, CultureInfo.CurrentCulture); }
        public static double CDbl(object value) { return Convert.ToDouble(value, CultureInfo.CurrentCulture); }
        public static decimal CDec(object value) { return Convert.ToDecimal(value, CultureInfo.CurrentCulture); }
        public static bool CBool(object value) { return Convert.ToBoolean(value, CultureInfo.CurrentCulture); }
        public static DateTime CDate(object value) { return Convert.ToDateTime(value, CultureInfo.CurrentCulture); }

        public static bool IsNothing(object value)
        {
            return value == null || value is DBNull;
        }

        public static bool IsNumeric(object value)
        {
            if (value == null)
                return false;
            if (value is string text)
                return double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out _);
            return DataType.IsNumeric(Type.GetTypeCode(value.GetType()));
        }

        public static bool IsDate(object value)
        {
            if (value is DateTime)
                return true;
            return value is string text && DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out _);
        }

        public static DateTime Now() { return DateTime.Now; }
        public static DateTime Today() { return DateTime.Today; }
        public static int Year(DateTime date) { return date.Year; }
        public static int Month(DateTime date) { return date.Month; }
        public static int Day(DateTime date) { return date.Day; }
        public static int Hour(DateTime date) { return date.Hour; }
        public static int Minute(DateTime date) { return date.Minute; }
        public static int Second(DateTime date) { return date.Second; }

        public static string MonthName(int month)
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month);
        }

        public static string WeekdayName(int weekday)
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.GetDayName((DayOfWeek)((weekday - 1 + 7) % 7));
        }

        /// <summary>
        /// Adds number intervals (yyyy, q, m, d, ww, h, n, s) to a date.
        /// </summary>
        public static DateTime DateAdd(string interval, double number, DateTime date)
        {
            switch ((interval ?? string.Empty).ToLowerInvariant())
            {
                case "yyyy": return date.AddYears((int)number);
                case "q": return date.AddMonths((int)number * 3);
                case "m": return date.AddMonths((int)number);
                case "ww": return date.AddDays(number * 7);
                case "h": return date.AddHours(number);
                case "n": return date.AddMinutes(number);
                case "s": return date.AddSeconds(number);
                default: return date.AddDays(number);
            }
        }
    }

    /// <summary>
    /// The financial functions that expressions call as Financial.Name(...): payments and
    /// values of a loan or saving at a fixed rate.
    /// </summary>
    public static class Financial
    {
        /// <summary>
        /// The payment per period that pays off presentValue (and leaves futureValue) in
        /// periods at rate; paid at the start of periods when due is 1.
        /// </summary>
        public static double Pmt(double rate, double periods, double presentValue, double futureValue, int due)
        {
            if (rate == 0)
                return -(presentValue + futureValue) / periods;
            double growth = Math.Pow(1 + rate, periods);
            return -(rate * (futureValue + presentValue * growth)) / ((1 + rate * due) * (growth - 1));
        }

        public static double Pmt(double rate, double periods, double presentValue)
        {
            return Pmt(rate, periods, presentValue, 0, 0);
        }

        public static double FV(double rate, double periods, double payment, double presentValue, int due)
        {
            if (rate == 0)
                return -(presentValue + payment * periods);
            double growth = Math.Pow(1 + rate, periods);
            return -(presentValue * growth + payment * (1 + rate * due) * (growth - 1) / rate);
        }

        public static double PV(double rate, double periods, double payment, double futureValue, int due)
        {
            if (rate == 0)
                return -(futureValue + payment * periods);
            double growth = Math.Pow(1 + rate, periods);
            return -(futureValue + payment * (1 + rate * due) * (growth - 1) / rate) / growth;
        }

        public static double NPer(double rate, double payment, double presentValue, double futureValue, int due)
        {
            if (rate == 0)
                return -(presentValue + futureValue) / payment;
            double adjusted = payment * (1 + rate * due) / rate;
            return Math.Log((adjusted - futureValue) / (adjusted + presentValue)) / Math.Log(1 + rate);
        }
    }
}
