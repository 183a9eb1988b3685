namespace LormeNix.Reporting.ReportEngine.CustomReportItems
{
  /// <summary>
  /// Interface for a CRI that communicates Dynamic Size constraints, i.e.
  /// the limits of behaviour that it can exhibit
  /// </summary>
  public interface IDynamicSizeCri
  {
    /// <summary>
    /// Called with the allowed size range first. GetCriActualSize then reports the size chosen
    /// within it.
    /// </summary>
    void SetCriSizeLimits(double minWidth, double minHeight, double maxWidth, double maxHeight);
    void GetCriActualSize(out double width, out double height);
  }
}
