/*
 * A cloneable tree of collation nodes that exposes its root and a default-flow flag. TryCreateNode
 * makes a node by name, limited to node types over the same node and modifier parameters.
 */
using System;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  public interface ICollationFlow<TNode, TModifier> : ICloneable
    where TNode : class, ICollationFlowNode<TNode, TModifier>
    where TModifier : class, INodeModifier
  {
    bool DefaultFlow { get; }
    TNode Root { get; }

    bool TryCreateNode<TNewNode>(string name, out TNewNode node)
      where TNewNode : class, ICollationFlowNode<TNode, TModifier>;
  }
}
