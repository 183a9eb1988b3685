namespace LormeNix.Reporting.ReportEngine.Core
{
  public interface ISizeScope
  {
    /// <summary>
    /// Callers check CanSize before asking for any of the sizes below.
    /// </summary>
    bool CanSize(ReportLink link);
    double GetScopeWidth(ReportLink link);  // in report units - might be separate page columns
    double GetScopeHeight(ReportLink link); // in report units - across the entire report - not page dependent!
    double GetPageWidth(ReportLink link);   // in report units - i.e. one single page, not across pages
    double GetPageHeight(ReportLink link);  // in report units - one single page height.
  }
}
