namespace LormeNix.Bearings
{
    /// <summary>
    /// Justification of a bearing
    /// </summary>
    public enum Justification : int
    {
        /// <summary>
        /// No values are given, so Left is 0 and is also the default value.
        /// </summary>
        Left,
        Right,
        Center,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        Upper = 3,
    };
}
