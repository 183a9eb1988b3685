namespace LormeNix.PlugIn.PanelUtils
{
    /// <summary>
    /// Comparisons the panel output plug-ins make on board coordinates, which are output-unit
    /// values rounded to hundredths.
    /// </summary>
    public static class JobUtils
    {
        /// <summary>
        /// Whether two coordinates name the same position: they differ by no more than the
        /// hundredth that the output rounds to.
        /// </summary>
        public static bool AlmostEquals(this float value, float other)
        {
            return value.IsEqual(other, 0.01f);
        }
    }
}
