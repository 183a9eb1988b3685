namespace LormeNix.SortEngine.API
{
    /// <summary>
    /// The sort engine's entry: it runs a sort scheme over the entities handed to it (the
    /// projects shell, part 182, groups items automatically with it).
    /// </summary>
    public interface ISortAPI
    {
    }

    /// <summary>
    /// The sort engine's entry as the projects shell registers it.
    /// </summary>
    public class SortAPI : ISortAPI
    {
    }

    /// <summary>
    /// What a sort run gives back.
    /// </summary>
    public class SortResult
    {
    }
}
