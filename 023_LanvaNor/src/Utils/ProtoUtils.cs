/*
 * Provides report helpers: formatting the project's report date in French or English, flattening
 * an exception and its inner exceptions into indented text, and writing that text to a log file.
 * LogError depends on CreateExceptionString, which recurses through the inner exception chain.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using LanvaNor.Models;
using AlveRen;

namespace LanvaNor.Utils
{
    public static class ProtoUtils
    {
        /// <summary>
        /// Formats the project report date. It falls back to the current local time when the
        /// project, the date, the year, the month or the day are missing or 0.
        /// </summary>
        public static string GetReportDate(ReportGeneralInformation genInfo, bool displayWeekDay = false)
        {
            AnalysisProblems analysisProblems = genInfo.AnalysisProblems;
            DateTime Date;
            if (analysisProblems.project == null || analysisProblems.project.reportDate == null || analysisProblems.project.reportDate.year == 0 || analysisProblems.project.reportDate.month == 0 || analysisProblems.project.reportDate.day == 0)
            {
                Date = DateTime.Now;
            }
            else
            {
                var date = analysisProblems.project.reportDate;
                // The DateTime constructor throws ArgumentOutOfRangeException when the stored
                // fields do not form a valid date or time, such as day 31 in a 30-day month.
                Date = new DateTime(date.year, date.month, date.day, date.hours, date.minutes, date.seconds);
            }
            // French puts the day before the month name, while English uses month name, day,
            // comma, year. Both use a 24-hour clock.
            string formatPrefix = genInfo.IsFrench ? "d MMMM yyyy HH:mm:ss" : "MMMM d, yyyy HH:mm:ss";
            if (displayWeekDay)
            {
                formatPrefix = "dddd " + formatPrefix;
            }
            // The culture supplies the month and weekday names, so French output spells them in
            // French.
            CultureInfo culture = CultureInfo.CreateSpecificCulture(genInfo.IsFrench ? "fr-CA" : "en-US");
            return Date.ToString(formatPrefix, culture.DateTimeFormat);
        }
        
        public static string CreateExceptionString(Exception e)
         {
             var sb = new StringBuilder();
             CreateExceptionString(sb, e, String.Empty);
             return sb.ToString();
         }

        public static void LogError(Exception ex, string FileName, string Source)
        {
         string DateInName = DateTime.Now.ToString("ddMMM");
         // The folder sits at the drive root, and its name joins the source with the day and
         // abbreviated month. The same day and month in different years therefore share a folder,
         // and the writer replaces any existing file of that name.
         string FilePath = @"C:\LogAPIEx" + Source + DateInName;
         Directory.CreateDirectory(FilePath);
         StreamWriter sw = new StreamWriter(FilePath + @"\" + FileName);
         sw.WriteLine(CreateExceptionString(ex));
         sw.Close();
     }

     /// <summary>
     /// Each nested level adds two spaces of indent and an "Inner " prefix. The outermost
     /// exception, which is called with an empty indent, gets neither.
     /// </summary>
     private static void CreateExceptionString(StringBuilder sb, Exception e, String indent)
         {
             if (indent == null)
             {
                 indent = String.Empty;
             }
             else if (indent.Length > 0)
             {
                 sb.AppendFormat("{0}Inner ", indent);
             }

             sb.AppendFormat("Exception Found:\n{0}Type: {1}", indent, e.GetType().FullName);
             sb.AppendFormat("\n{0}Message: {1}", indent, e.Message);
             sb.AppendFormat("\n{0}Source: {1}", indent, e.Source);
             sb.AppendFormat("\n{0}Stacktrace: {1}", indent, e.StackTrace);

             if (e.InnerException != null)
             {
                 sb.Append("\n");
                 CreateExceptionString(sb, e.InnerException, indent + "  ");
             }
         }
 }
}
