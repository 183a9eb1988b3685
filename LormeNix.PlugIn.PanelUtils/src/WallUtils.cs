namespace LormeNix.PlugIn.PanelUtils
{
    /// <summary>
    /// Checks on the lines the wall panel output files write.
    /// </summary>
    public static partial class WallUtils
    {
        /// <summary>
        /// Whether the line from the start to the end point has no length (within the geometry's
        /// tolerance, 0.0001), so that there is nothing to write.
        /// </summary>
        public static bool Check3DLineHasZeroLength(float xStart, float yStart, float zStart, float xStop, float yStop, float zStop)
        {
            return xStart.IsEqual(xStop, 0.0001f) && yStart.IsEqual(yStop, 0.0001f) && zStart.IsEqual(zStop, 0.0001f);
        }
    }
}
