namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    /// <summary>
    /// A node modifier that starts a new output stream at the node.
    /// </summary>
    public interface IOutputStreamBreakModifier : INodeModifier
    {
    }
}
