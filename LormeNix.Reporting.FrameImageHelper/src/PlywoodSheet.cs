namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>
    /// Plywood sheet output settings.
    /// </summary>
    public static class PlywoodSheet
    {
        /// <summary>The hatch drawn over a plywood sheet (the renderer names the type and no value).</summary>
        public enum HatchType
        {
        }
    }
}
