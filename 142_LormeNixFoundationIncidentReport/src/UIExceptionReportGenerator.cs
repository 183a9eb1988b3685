using System;
using System.IO;

namespace LormeNix.Foundation.IncidentReportClient
{
    /// <summary>
    /// The exception report of the suite's program: the screenshot taken when the exception was
    /// caught goes with the report.
    /// </summary>
    public partial class UIExceptionReportGenerator : ExceptionReportGenerator
    {
        private UIExceptionReportGenerator(FileInfo screenshot, bool isTrussIntegrationJob)
        {
            _screenshotFileInfo = screenshot;
            IsTrussIntegrationJob = isTrussIntegrationJob;
        }

        /// <summary>
        /// Asks the user whether to report an exception the program has handled, and reports it.
        /// </summary>
        public static void ReportHandledExceptionEvent(IntPtr ownerWindowHandle, Exception exception, FileInfo screenshot, bool isTrussIntegrationJob)
        {
            new UIExceptionReportGenerator(screenshot, isTrussIntegrationJob).PromptToCreateExceptionReport(ownerWindowHandle, exception);
        }
    }
}
