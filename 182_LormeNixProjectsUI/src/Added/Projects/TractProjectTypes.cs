namespace LormeNix.Projects.UI.Projects
{
    /// <summary>
    /// Follows the edits of a tract screen's query grid (the tract releases and quotes screens)
    /// and carries the query context the grid's results manager checks edits against.
    /// </summary>
    public class QueryChangeTracker
    {
    }

    /// <summary>
    /// A tract screen's view (the tract master and releases views).
    /// </summary>
    public interface ITractView
    {
    }
}
