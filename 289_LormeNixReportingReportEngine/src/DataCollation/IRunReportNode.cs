using System;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Schemes;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  /// <summary>
  /// A context-based node that runs one output report and hands its output to a delivery target.
  /// </summary>
  public interface IRunReportNode<TNode, TModifier> : IContextBasedNode<TNode, TModifier>
    where TNode : class, ICollationFlowNode<TNode, TModifier>
    where TModifier : class, INodeModifier
  {
    /// <summary>
    /// Defines the next context TYPE the report requires to start executing. Effectively defines
    /// what conversion must be performed from the current selection at the node.
    /// </summary>
    DataContextType RequiredSecondaryContextType { get; set; }
    /// <summary>
    /// Identifies the output report to run, while DeliveryTarget says where its output goes.
    /// </summary>
    Guid OutputReportId { get; set; }
    IDeliveryDefinition DeliveryTarget { get; set; }
    string UiName { get; }  // used purely in the SPG's UI only
    DataTraversalPath PathToSecondary { get; set; } // used by the collation flow optimiser to identify where in a data selection to get the next context from
  }
}
