using System.Windows.Media;

namespace LormeNix.Reporting.ReportEngine.CustomReportItems
{
  /// <summary>
  /// Interface for a CRI that renders itself for the Designer.
  /// </summary>
  public interface IDesignTimeWPFDrawing
  {
    /// <summary>
    /// Creates a WPF Drawing that represents the current Report Item at the designer.
    /// </summary>
    Drawing CreateDesignTimeWPFDrawing(double width, double height);

    /// <summary>
    /// Creates a WPF Drawing that represents the Report Item in the designer gallery.
    /// </summary>
    Drawing CreateGalleryImage(double width, double height);
  }
}
