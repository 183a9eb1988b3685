using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// Base of the catalogue (system) materials, which also carry an alias.
    /// </summary>
    public abstract class SystemMaterial : Material
    {
        private readonly string _alias;

        public string Alias => _alias;

        protected SystemMaterial(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete)
            : base(key, name, description, applicationGroup, isObsolete)
        {
            _alias = alias;
        }
    }
}
