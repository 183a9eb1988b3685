namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Defines the source of the image (where ImageValueEL should be interpreted as a FileName for example)
    /// </summary>
    public enum ImageSourceEnum
    {
        /// <summary>
        /// External is zero, so an unset source reads as External, not None.
        /// </summary>
        External,
        Embedded,
        Database,
        Shared,     // file is external - RDLExt specific
        None
    }
}
