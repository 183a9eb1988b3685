namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    /// <summary>
    /// A node that groups its children.
    /// </summary>
    public interface ICollationGroupNode<TNode, TModifier> : ICollationFlowNode<TNode, TModifier>
        where TNode : class, ICollationFlowNode<TNode, TModifier>
        where TModifier : class, INodeModifier
    {
    }
}
