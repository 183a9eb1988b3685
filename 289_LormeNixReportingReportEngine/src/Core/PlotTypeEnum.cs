/*
 * Internal plot type choice: Auto or Line.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
  internal enum PlotTypeEnum {
    Auto,
    Line
  }
}
