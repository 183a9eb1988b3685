namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    /// <summary>
    /// A node modifier that controls the node's output.
    /// </summary>
    public interface IOutputControlModifier : INodeModifier
    {
    }
}
