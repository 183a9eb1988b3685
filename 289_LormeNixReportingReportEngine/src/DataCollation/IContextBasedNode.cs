/*
 * Extends a collation node with the data context it needs. That covers a required type, allowed
 * types, a context manager type name, a context parent, and traversal paths from that parent and
 * from conversion. RuntimeClone yields another node of this same interface.
 */
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  public interface IContextBasedNode<TNode, TModifier> : ICollationFlowNode<TNode, TModifier>
    where TNode : class, ICollationFlowNode<TNode, TModifier>
    where TModifier : class, INodeModifier
  {
    DataContextType RequiredContextType { get; set; }
    List<DataContextType> AllowedContextTypes { get; set; }
    string RequiredContextManagerTypeName { get; set; }
    IContextBasedNode<TNode, TModifier> ContextParent { get; set; }
    DataTraversalPath PathFromParent { get; set; }
    DataTraversalPath PathFromConversion { get; set; }

    IContextBasedNode<TNode, TModifier> RuntimeClone();
  }
}
