/*
 * Holds the ReportType enumeration, which names the five kinds of report.
 */
namespace LanvaNor.Report
{
    public class ReportUtils
    {
        public enum ReportType
        {
            MEMBERREPORT,
            COVERPAGEREPORT,
            WALLREPORT,
            SUMMARYREPORT,
            ENGINEERINGREPORT
        }
    }
}
