namespace LormeNix.Reporting.BusinessEntities.Output
{
    /// <summary>
    /// Describes what the <c>StagingAreaCommand</c> is wrapping.
    /// </summary>
    public enum StagingAreaCommandType
    {
        /// <summary>
        /// The command is comparing a folder.
        /// </summary>
        CompareFolder = 0,

        /// <summary>
        /// The command is querying file paths.
        /// </summary>
        QueryFilePaths,

        /// <summary>
        /// The command is copying a file.
        /// </summary>
        CopyFile,

        /// <summary>
        /// The command is copying a folder.
        /// </summary>
        CopyFolder
    }
}
