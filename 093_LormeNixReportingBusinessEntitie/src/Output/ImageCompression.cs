namespace LormeNix.Reporting.BusinessEntities.Output
{
    /// <summary>
    /// Specifies the amount of compression to use.
    /// </summary>
    public enum ImageCompression
    {
        /// <summary>
        /// The highest level of compression (smallest file size, least quality).
        /// </summary>
        High,

        /// <summary>
        /// Medium compression.
        /// </summary>
        Medium,

        /// <summary>
        /// The least compression (highest file size, highest quality).
        /// </summary>
        Low,
        Tiff,
    }
}
