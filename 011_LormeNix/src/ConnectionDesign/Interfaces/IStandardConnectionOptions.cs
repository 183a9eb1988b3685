/*
 * Bundles the standard connection, loading condition and connection construct collections as
 * read-only properties.
 */
namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface IStandardConnectionOptions
    {
        IStandardConnectionCollection IStandardConnectionCollection { get; }
        ILoadingConditionCollection ILoadingConditionCollection { get; }
        IConnectionConstructCollection IConnectionConstructCollection { get; }
    }
}
