namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    /// <summary>
    /// A node that runs its children once for each part of its data context.
    /// </summary>
    public interface IContextLoopNode<TNode, TModifier> : IContextBasedNode<TNode, TModifier>
        where TNode : class, ICollationFlowNode<TNode, TModifier>
        where TModifier : class, INodeModifier
    {
    }
}
