namespace LormeNix.Reporting.ReportEngine.Schemes
{
    /// <summary>
    /// Action to take if attachment cannot be found.
    /// </summary>
    public enum MissingAttachmentAction
    {
        /// <summary>
        /// Continue with email delivery. Attachments that were found are included.
        /// </summary>
        Continue = 0,

        /// <summary>
        /// Fail the output stream.
        /// </summary>
        Fail = 1
    }
}
