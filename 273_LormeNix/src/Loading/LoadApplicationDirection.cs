namespace LormeNix.Loading
{
    /// <summary>
    /// Define how a load is applied into the truss.
    /// </summary>
    public enum LoadApplicationDirection : int
    {
        /// <summary>
        /// Vertical load (this should always be downward)
        /// </summary>
        Vertical,
        /// <summary>
        /// Horizontal load (this should always be leftward)
        /// </summary>
        Horizontal,
        /// <summary>
        /// Load normal to the panel.
        /// </summary>
        Normal,
        /// <summary>
        /// Load parallel to the panel.
        /// </summary>
        Tractor,
        /// <summary>
        /// Load applied 'out of plane', e.g. a 3d point load
        /// </summary>
        OutOfPlane,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        LoadApplicationDirection_Vertical = Vertical,
        LoadApplicationDirection_Horizontal = Horizontal,
        LoadApplicationDirection_Perpendicular_To_Chord = Normal,
        LoadApplicationDirection_Parallel_To_Chord = Tractor,
        // Part 189's names for values above.
        Downward = Vertical,
        // Part 204's wall loads: a load along a line bears down (Vertical); one spread over a
        // face is new, after them (directions after Linear carry no vertical load).
        Linear = Vertical,
        Surface = 5,
    }
}
