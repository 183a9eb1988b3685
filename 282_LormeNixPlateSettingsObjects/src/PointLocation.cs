namespace LormeNix.PlateSettings.Objects
{
    /// <summary>
    /// Point location enumeration.
    /// </summary>
    public enum PointLocation
    {
        /// <summary>
        /// The average
        /// </summary>
        AVERAGE = 0,

        /// <summary>
        /// The center
        /// </summary>
        CENTER = 1,

        /// <summary>
        /// The outer
        /// </summary>
        OUTER = 2,

        /// <summary>
        /// The inner
        /// </summary>
        INNER = 3,

        /// <summary>
        /// The topmost
        /// </summary>
        TOPMOST = 4,

        /// <summary>
        /// The botmost
        /// </summary>
        BOTMOST = 5,

        /// <summary>
        /// The leftmost
        /// </summary>
        LEFTMOST = 6,

        /// <summary>
        /// The rightmost
        /// </summary>
        RIGHTMOST = 7
    }
}
