namespace LormeNix.Reporting.ReportEngine.Helpers
{
    /// <summary>
    /// These options control trace output size and side files. IncludeImageBytes inlines base-64
    /// data, while the Write* flags emit separate .cri or .rtf files per image.
    /// </summary>
    public interface ITestOutputSummaryOptions
    {
        /// <summary>
        /// If true, a source element will be written for each computation run when generating a trace
        /// for a successfully completed computation.
        /// </summary>
        bool IncludeSource { get; }
        /// <summary>
        /// If true, image bytes will be written in base-64 as part of each image element.
        /// </summary>
        bool IncludeImageBytes { get; }
        /// <summary>
        /// If true, an ".cri" file will be written for each image computed.
        /// </summary>
        bool WriteCriImages { get; }

        /// <summary>
        /// If true, an ".rtf" file will be written for each richText computed.
        /// </summary>
        bool WriteRichTextImages { get; }
    }
}
