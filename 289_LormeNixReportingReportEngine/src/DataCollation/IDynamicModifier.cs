/*
 * Node modifier flags for dynamic inclusion, dynamic repeat, and whether the node is included.
 */
namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  public interface IDynamicModifier : INodeModifier
  {
    bool HasDynamicInclusion { get; set; }
    bool HasDynamicRepeat { get; set; }
    bool IsNodeIncluded { get; set; }
  }
}
