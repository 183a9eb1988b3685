/*
 * Collation node that carries a fall-through type, either Choice or Sieve.
 */
namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public interface IFallThroughNode<TNode, TModifier> : ICollationFlowNode<TNode, TModifier>
      where TNode : class, ICollationFlowNode<TNode, TModifier>
      where TModifier : class, INodeModifier
  {
    FallThroughType FallThroughType { get; }
  }
}
