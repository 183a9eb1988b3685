/*
 * Node modifier that holds a starting page number.
 */
namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public interface IPageNumberModifier : INodeModifier
    {
        int StartPageNumber { get; set; }
    }
}
