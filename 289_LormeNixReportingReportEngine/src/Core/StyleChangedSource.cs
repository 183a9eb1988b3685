/*
 * Whether a style change came from the shared styles or from the report.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
  public enum StyleChangedSource
  {
    Shared,
    Report
  }
}
