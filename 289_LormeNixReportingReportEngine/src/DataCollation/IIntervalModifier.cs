/*
 * Node modifier with an interval number and an always-include-last flag.
 */
namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  public interface IIntervalModifier : INodeModifier
  {
    int IntervalNumber { get; set; }
    bool AlwaysIncludeLast { get; set; }
  }
}
