namespace LormeNix.Reporting.BusinessEntities.ImageLibrary
{
    /// <summary>
    /// Where image data comes from; Undefined is the first value and so the default for the type.
    /// </summary>
    public enum DataLocation
    {
        /// <summary>
        /// The undefined. Image source cannot be determined.
        /// </summary>
        Undefined,

        /// <summary>
        /// The data is embedded in the document.
        /// </summary>
        EmbeddedImage,

        /// <summary>
        /// The data is linked to an absolute path.
        /// </summary>
        AbsolutePath,

        /// <summary>
        /// The data is linked to a relative path.
        /// </summary>
        RelativePath
    }
}
