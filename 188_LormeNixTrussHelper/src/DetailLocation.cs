namespace LormeNix.TrussHelper
{
    /// <summary>
    /// Location of a detail
    /// </summary>
    public enum DetailLocation
    {
        /// <summary>
        /// Member order fixes the underlying values; keep new members at the end.
        /// </summary>
        End,
        Internal,
    }
}
