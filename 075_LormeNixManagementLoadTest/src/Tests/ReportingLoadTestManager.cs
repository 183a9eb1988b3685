/*
 * Opens a named report for a structure id in `ReportViewer.exe` with no splash screen and no UI.
 */
using System.Diagnostics;

namespace LormeNix.Management.LoadTest.Tests
{
    internal class ReportingLoadTestManager
    {
        public void RunReportTest(string reportName, string structureId)
        {
            // Null becomes empty and double quotes are removed, so each value stays inside its
            // quoted argument.
            var safeReportName = (reportName ?? string.Empty).Replace("\"", string.Empty);
            var safeStructureId = (structureId ?? string.Empty).Replace("\"", string.Empty);
            using (Process.Start("ReportViewer.exe", "-SR \"" + safeReportName + "\" -CO \"Structure={" + safeStructureId + "}\" -NoSplash -NoUi"))
            {
            }
        }
    }
}
