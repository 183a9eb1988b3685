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
        // Part 189's names for values above.
        Downward = Vertical,
        // Part 204's wall loads: a load along a line bears down (Vertical); one spread over a
        // face is new, after them (directions after Linear carry no vertical load).
        Surface = 5,
    }
}
