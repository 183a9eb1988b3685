namespace QualaRio
{
    /// <summary>
    /// Length constants for the notes, in metres like the payload dimensions.
    /// </summary>
    internal static class MathG
    {
        /// <summary>
        /// One inch in metres.
        /// </summary>
        internal static double GetInch()
        {
            return BCUnits.BCUnitTool.TD_INCHES;
        }
    }
}
