namespace LormeNix.Reporting.ReportEngine.Schemes
{
    /// <summary>
    /// Enumeration to define the available symbol fields to parse
    /// </summary>
    public enum DeliverySymbolField
    {
        /// <summary>
        /// File Name
        /// </summary>
        FileName,

        /// <summary>
        /// File Path
        /// </summary>
        FilePath,

        /// <summary>
        /// Command Line
        /// </summary>
        CommandLine,

        /// <summary>
        /// Email Address
        /// </summary>
        EmailAddress,

        /// <summary>
        /// Email Subject
        /// </summary>
        EmailSubject,

        /// <summary>
        /// Email Body
        /// </summary>
        EmailBody
    }
}
