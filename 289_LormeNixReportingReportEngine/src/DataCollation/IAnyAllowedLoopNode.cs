namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    /// <summary>
    /// A context loop node that takes any of its allowed context types.
    /// </summary>
    public interface IAnyAllowedLoopNode<TNode, TModifier> : IContextLoopNode<TNode, TModifier>
        where TNode : class, ICollationFlowNode<TNode, TModifier>
        where TModifier : class, INodeModifier
    {
    }
}
