/*
 * Collation node that names an include file by Guid, with a configured value and a flag that
 * treats load failures as warnings.
 */
using System;
namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public interface IIncludeFileNode<TNode, TModifier> : ICollationFlowNode<TNode, TModifier>
      where TNode : class, ICollationFlowNode<TNode, TModifier>
      where TModifier : class, INodeModifier
  {
    Guid IncludeFileId { get; set; }
    string ConfiguredValue { get; set; }
    bool TreatLoadFailuresAsWarnings { get; set; }
  }
}
