namespace LormeNix.PlateSettings.Objects
{
    /// <summary>
    /// location enumeration.
    /// </summary>
    public enum LineLocation
    {
        /// <summary>
        /// The Center
        /// </summary>
        CENTER = 0,

        /// <summary>
        /// The upper
        /// </summary>
        UPPER = 1,

        /// <summary>
        /// The lower
        /// </summary>
        LOWER = 2,

        /// <summary>
        /// The outer
        /// </summary>
        OUTER = 3,

        /// <summary>
        /// The inner
        /// </summary>
        INNER = 4,
    }
}
