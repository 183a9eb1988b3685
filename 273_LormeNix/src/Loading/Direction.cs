namespace LormeNix.Loading
{
    /// <summary>
    /// Enumeration of plan directions
    /// </summary>
    public enum Direction : byte
    {
        /// <summary>
        /// Byte-backed with implicit values starting at North = 0. Reordering the members changes
        /// every stored number.
        /// </summary>
        North,
        South,
        East,
        West,
        NorthEast,
        NorthWest,
        SouthEast,
        SouthWest,
    }
}
