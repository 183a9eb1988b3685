namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    /// <summary>
    /// A modifier of a node of the collation flow (filter, sort, repeat, page numbering, output control).
    /// </summary>
    public interface INodeModifier
    {
    }
}
