namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    /// <summary>
    /// A node whose children run in sequence.
    /// </summary>
    public interface ISequencedNode<TNode, TModifier> : ICollationFlowNode<TNode, TModifier>
        where TNode : class, ICollationFlowNode<TNode, TModifier>
        where TModifier : class, INodeModifier
    {
    }
}
