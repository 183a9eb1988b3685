/*
 * A read-only wrapper of one MaterialAlias; aliases change through IDataProvider.
 */
namespace LormeNix.Materials.Model
{
    public interface IMaterialAliasProvider : IProvider
    {
        MaterialAlias Alias { get; }
    }
}
