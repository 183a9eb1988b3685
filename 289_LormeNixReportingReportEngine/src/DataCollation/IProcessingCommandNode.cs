/*
 * Context-based collation node that names a processing command by Guid and name, with an
 * interactive flag and a configured value.
 */
using System;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public interface IProcessingCommandNode<TNode, TModifier> : IContextBasedNode<TNode, TModifier>
      where TNode : class, ICollationFlowNode<TNode, TModifier>
      where TModifier : class, INodeModifier
  {
    Guid CommandId { get; set; }
    string CommandName { get; set; }
    bool InteractiveCommand { get; set; }
    string ConfiguredValue { get; set; }
  }
}
