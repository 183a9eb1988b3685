namespace LormeNix.Reporting.ReportEngine.Core
{
  /// <summary>
  /// Defines the manner in which multi paragraph/run textboxes can
  /// be split if their parent data region or custom report item is paginated
  /// </summary>
  public enum TextSplitBehaviour
  {
    /// <summary>
    /// NoSplit is zero, so an unset behaviour reads as NoSplit.
    /// </summary>
    NoSplit = 0,
    AtEndOfFullPage,
    AtEndOfCurrentPage,
    Default
  }
}
