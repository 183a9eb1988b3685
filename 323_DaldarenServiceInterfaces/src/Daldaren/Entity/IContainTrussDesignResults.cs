namespace Daldaren.Entity
{
    /// <summary>
    /// An entity of the truss design engine that holds design results (part 215's member results
    /// derive from it).
    /// </summary>
    public interface IContainTrussDesignResults
    {
    }
}
