/*
 * Row-scope choices for nested regions: parent region row or rows, all dataset rows, or Auto.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
  public enum NestedRowsBehaviour
  {
    ParentDataRegionRow,
    ParentDataRegionRows,
    AllDataSetRows,
    Auto
  }
}
