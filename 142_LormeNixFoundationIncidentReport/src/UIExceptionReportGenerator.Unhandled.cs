using System;
using System.Collections.Generic;
using System.IO;
using LormeNix.Foundation.IncidentReportClient.Models;

namespace LormeNix.Foundation.IncidentReportClient
{
    /// <summary>
    /// The report of an exception the program did not handle (part 020's Program): an unattended
    /// run (the seals) reports without asking anyone and without a screenshot.
    /// </summary>
    public partial class UIExceptionReportGenerator
    {
        private bool _sendWithoutPrompt;
        private bool _withoutScreenshot;

        private UIExceptionReportGenerator(FileInfo screenshot, bool? isTrussIntegrationJob, bool sendWithoutPrompt, bool withoutScreenshot)
        {
            _screenshotFileInfo = screenshot;
            IsTrussIntegrationJob = isTrussIntegrationJob;
            _sendWithoutPrompt = sendWithoutPrompt;
            _withoutScreenshot = withoutScreenshot;
        }

        /// <summary>
        /// Reports an exception the program did not handle: asks the user first unless
        /// sendWithoutPrompt (no one is there to answer), and attaches the screenshot taken when
        /// it was caught (a new one when none was given) unless withoutScreenshot. The send button
        /// reads sendButtonText where one is given (the recovery that follows the report).
        /// </summary>
        public static void HandleUnhandledExceptionEvent(IntPtr ownerWindowHandle, Exception exception, FileInfo screenshot, bool? isTrussIntegrationJob, bool sendWithoutPrompt = false, bool withoutScreenshot = false, string sendButtonText = null)
        {
            new UIExceptionReportGenerator(screenshot, isTrussIntegrationJob, sendWithoutPrompt, withoutScreenshot) { SendButtonText = sendButtonText }.PromptToCreateExceptionReport(ownerWindowHandle, exception);
        }

        protected override bool PromptUser(IntPtr ownerWindowHandle, CrashLogModel reportData)
        {
            return _sendWithoutPrompt || base.PromptUser(ownerWindowHandle, reportData);
        }

        protected override IEnumerable<Attachment> GetAttachments(Exception exception)
        {
            List<Attachment> attachments = new List<Attachment>(base.GetAttachments(exception));
            if (_withoutScreenshot && _screenshotFileInfo != null)
                attachments.RemoveAll(a => a.FilePath == _screenshotFileInfo.FullName);
            return attachments;
        }
    }
}
