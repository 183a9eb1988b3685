using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// Base of the user materials built from catalogue materials (odd sizes, hybrids), which carry
    /// an alias.
    /// </summary>
    public abstract class PredefinedUserMaterial : UserMaterial
    {
        private readonly string _alias;

        public string Alias => _alias;

        protected PredefinedUserMaterial(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete)
            : base(key, name, description, applicationGroup, isObsolete)
        {
            _alias = alias;
        }
    }
}
