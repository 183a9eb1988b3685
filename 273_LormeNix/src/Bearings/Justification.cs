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
        Center
    };
}
