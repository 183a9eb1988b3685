/*
 * Where a pie chart's first slice starts: a clock position or AtZero.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
  public enum PieChartZeroPositionEnum
  {
    TwelveOClock,
    ThreeOClock,
    SixOClock,
    NineOClock,
    AtZero
  }
}
