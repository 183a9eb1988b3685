namespace Daldaren.Engineering
{
    /// <summary>
    /// The switches of the load cell drawing, a tool for checking how loads reach the members:
    /// whether the load cells and their values are drawn over the walls, and whether the wall
    /// design engine's test drawing is on. Both are off until whoever checks the loading turns
    /// them on. Written from its callers (part 204's wall, which then draws its design load
    /// cells).
    /// </summary>
    public static class CellDrawingUtility
    {
        /// <summary>Whether load cells are drawn.</summary>
        public static bool IsLoadCellDisplayEnabled { get; set; }

        /// <summary>Whether the wall design engine's test drawing is on.</summary>
        public static bool IsWallDesignTestEnabled { get; set; }
    }
}
