// Stand-in for ActiproSoftware.Ribbon.Wpf's ribbon measurements: sizes the ribbon's parts are laid
// out with, which an application may change before the ribbon is created.
namespace ActiproSoftware.Windows.Controls.Ribbon.UI
{
    public static class RibbonMeasurements
    {
        /// <summary>The least height of a ribbon tab, in device-independent pixels.</summary>
        public static double TabMinHeight { get; set; }
    }
}
