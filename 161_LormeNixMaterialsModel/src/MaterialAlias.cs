using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The alias a material is known by.
    /// </summary>
    public class MaterialAlias
    {
        private readonly Guid _materialId;
        private readonly string _alias;

        public Guid MaterialId => _materialId;
        public string Alias => _alias;

        public MaterialAlias(Guid materialId, string alias)
        {
            _materialId = materialId;
            _alias = alias;
        }
    }
}
