using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A rule of a material cost scheme that prices a material category from a cost category.
    /// </summary>
    public class MaterialCostMaterialCategoryRule
    {
        private readonly Guid _id;
        private readonly Guid _materialCategoryId;
        private readonly Guid _materialCostCategoryId;
        private readonly bool _isObsolete;

        public Guid Id => _id;
        public Guid MaterialCategoryId => _materialCategoryId;
        public Guid MaterialCostCategoryId => _materialCostCategoryId;
        public bool IsObsolete => _isObsolete;

        public MaterialCostMaterialCategoryRule(Guid id, Guid materialCategoryId, Guid materialCostCategoryId, bool isObsolete)
        {
            _id = id;
            _materialCategoryId = materialCategoryId;
            _materialCostCategoryId = materialCostCategoryId;
            _isObsolete = isObsolete;
        }

        /// <summary>
        /// Whether item holds the same values, its id aside; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(MaterialCostMaterialCategoryRule item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _materialCategoryId == item._materialCategoryId
                && _materialCostCategoryId == item._materialCostCategoryId
                && _isObsolete == item._isObsolete;
        }
    }
}
