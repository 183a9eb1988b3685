namespace LormeNix.Foundation.UI.Attributes
{
    /// <summary>
    /// The regions of a fusion page that views are injected into, by priority: a view marked with
    /// a region's priority as its <see cref="FusionInjectionAttribute"/> position shows in that
    /// region, after the views of lower priority.
    /// </summary>
    public static class FusionRegionManager
    {
        public static class FusionRegionPriority
        {
            public const int ContentPriority1 = 1;
        }
    }
}
