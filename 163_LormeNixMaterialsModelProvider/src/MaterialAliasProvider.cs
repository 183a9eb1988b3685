/*
 * Holds one MaterialAlias given at construction and exposes it read-only; it does no database work
 * itself.
 */
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal class MaterialAliasProvider : IMaterialAliasProvider
    {
        readonly MaterialAlias _alias;

        public MaterialAliasProvider(MaterialAlias alias)
        {
            _alias = alias;
        }

        public MaterialAlias Alias
        {
            get { return _alias; }
        }
    }
}
