using System.Windows.Media;

namespace LormeNix.Reporting.ReportEngine.CustomReportItems
{
    /// <summary>
    /// Inteface implemented by a CRI that requires the capability for rich layout
    /// customizations on different device outputs when rendering.
    /// </summary>
    public interface ICreateWPFDrawing
    {
        /// <summary>
        /// Sizes are given as whole numbers, with a resolution for the target device.
        /// </summary>
        Drawing CreateWPFDrawing(int width, int height, int resolution);
    }
}
