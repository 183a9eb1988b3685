namespace LormeNix.Reporting.ReportEngine.CustomReportItems
{
  /// <summary>
  /// An interface implemented by a CRI that needs a callback after process-only nodes in the CF have completed.
  /// </summary>
  public interface IProcessOnlyCri
  {
    /// <summary>
    /// Called once the process-only nodes of the flow have finished.
    /// </summary>
    void DoProcess();
  }
}
