namespace LormeNix.Reporting.ReportEngine.CustomReportItems
{
  /// <summary>
  /// Lets a custom item keep state across renders through StateSource.
  /// </summary>
  public interface IInteractiveCri
  {
      // State of the CRI is stored/retrieved through this object.
      // Set before calling into UpdatePageLayout.
      ICriStateSource StateSource { get; set; }
  }
}
