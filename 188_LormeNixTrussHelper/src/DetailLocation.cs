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
        // Part 189's name: a detail placed along the truss rather than at its end.
        Location = Internal,
    }
}
