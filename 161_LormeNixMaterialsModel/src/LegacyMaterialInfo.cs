using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// How a material was known to the older engineering data: its engineering material id and type.
    /// </summary>
    public class LegacyMaterialInfo
    {
        private readonly string _engineeringMaterialId;
        private readonly byte _materialType;
        private readonly Guid _materialId;
        private readonly Guid _materialCategoryId;

        public string EngineeringMaterialId => _engineeringMaterialId;
        public byte MaterialType => _materialType;
        public Guid MaterialId => _materialId;
        public Guid MaterialCategoryId => _materialCategoryId;

        public LegacyMaterialInfo(string engineeringMaterialId, byte materialType, Guid materialId, Guid materialCategoryId)
        {
            _engineeringMaterialId = engineeringMaterialId;
            _materialType = materialType;
            _materialId = materialId;
            _materialCategoryId = materialCategoryId;
        }
    }
}
