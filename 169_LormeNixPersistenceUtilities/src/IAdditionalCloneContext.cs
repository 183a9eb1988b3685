namespace LormeNix.Persistence.Utilities
{
    /// <summary>
    /// Marks the context of a serialization that clones an object with its analysis results (the
    /// truss and its analysis model keep their result lists only under such a context).
    /// </summary>
    public interface IAdditionalCloneContext
    {
    }
}
