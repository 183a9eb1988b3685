namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    /// <summary>
    /// A node modifier that sends the node's output to its stream at once.
    /// </summary>
    public interface IOutputImmediateStreamModifier : INodeModifier
    {
    }
}
