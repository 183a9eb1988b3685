using System;
using System.Collections.Generic;

namespace LormeNix.Foundation.IncidentReportClient.Models
{
    /// <summary>
    /// The incident report sent to the crash-log service: the build and machine it came from, the
    /// exception, the user's contact details and notes, and the attached files.
    /// </summary>
    public class CrashLogModel
    {
        public int BitSize { get; set; }
        public string BuildNumber { get; set; }
        public string BuildVersion { get; set; }
        public DateTime BuildDateUtc { get; set; }
        public string InstallPath { get; set; }
        public bool? IsSEBuild { get; set; }
        public string OperatingSystemName { get; set; }
        public string ProductName { get; set; }
        public string ContactEmail { get; set; }
        public string ContactName { get; set; }
        public string CustomerNumber { get; set; }
        public List<string> CCAddresses { get; } = new List<string>();
        public string AdditionalInformation { get; set; }
        public string StackTrace { get; set; }
        public string TopStackFrame { get; set; }
        public string SubStackFrame { get; set; }
        public string StepsToReproduce { get; set; }
        public bool NotifyTechSupport { get; set; }
        public bool IsEmailSubscriber { get; set; }
        public List<Attachment> Attachments { get; } = new List<Attachment>();
    }
}
