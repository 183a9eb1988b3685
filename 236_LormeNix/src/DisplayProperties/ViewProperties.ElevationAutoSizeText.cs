namespace LormeNix.DisplayProperties
{
    // The elevation views' text best fit (part 324's ScalableTextDrawingModifications reads it;
    // written from its calls, no part declares them).
    public partial class ViewProperties
    {
        /// <summary>
        /// Whether the scalable texts of an elevation view are sized to the target point size once
        /// the view is fitted to its content; off by default.
        /// </summary>
        public bool ElevationAutoSizeTextForBestFit { get; set; }

        /// <summary>
        /// The point size the elevation texts are sized to (12 by default, as the best fit's
        /// comment takes it).
        /// </summary>
        public float ElevationAutoSizeTextTargetPointSize { get; set; } = 12f;
    }
}
