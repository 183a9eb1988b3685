using System.IO;

namespace LormeNix.Foundation.IncidentReportClient.Models
{
    /// <summary>
    /// A file sent with an incident report; the user can leave it out before sending.
    /// </summary>
    public class Attachment
    {
        public string FilePath { get; set; }

        /// <summary>
        /// The file's name, which also names its part in the request sent to the crash-log service.
        /// </summary>
        public string FileName
        {
            get { return Path.GetFileName(FilePath); }
        }

        public bool IncludeAttachment { get; set; } = true;

        public bool IsPreviewEnabled { get; set; }
    }
}
