namespace LormeNix.SortEngine.Config.Entities
{
    /// <summary>
    /// A scheme by which the sort engine orders items, as a sort scheme choice holds it.
    /// </summary>
    public class SortScheme
    {
    }
}
