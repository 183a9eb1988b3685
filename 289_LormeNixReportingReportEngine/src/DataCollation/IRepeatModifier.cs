/*
 * Node modifier with a repeat count and flags for keeping page numbers and reusing artifacts.
 */
namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  public interface IRepeatModifier : INodeModifier
  {
    int RepeatTimes { get; set; }
    bool KeepPageNumbers { get; set; }
    bool ReuseArtifacts { get; set; }
  }
}
