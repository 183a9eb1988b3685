using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A material cost scheme of a block, of one of the two kinds SchemeType names; a cost component
    /// scheme prices from one material cost category, a material category scheme has none (empty).
    /// </summary>
    public class MaterialCostScheme
    {
        private readonly Guid _id;
        private readonly string _name;
        private readonly string _description;
        private readonly bool _isObsolete;
        private readonly Guid _materialCostCategoryId;

        public Guid Id => _id;
        public string Name => _name;
        public string Description => _description;
        public bool IsObsolete => _isObsolete;
        public Guid MaterialCostCategoryId => _materialCostCategoryId;

        /// <summary>
        /// A scheme tied to a cost category stands in for that category (a proxy scheme); any
        /// other is a material cost scheme.
        /// </summary>
        public LormeNix.Materials.Common.SchemeType Type => _materialCostCategoryId != Guid.Empty
            ? LormeNix.Materials.Common.SchemeType.ProxyCostCategory
            : LormeNix.Materials.Common.SchemeType.MaterialCost;

        /// <summary>
        /// The kinds of material cost scheme; the value is stored as a byte with each scheme.
        /// </summary>
        public enum SchemeType : byte
        {
            CostComponent,
            MaterialCategory
        }

        public MaterialCostScheme(Guid id, string name, string description, bool isObsolete)
            : this(id, name, description, isObsolete, Guid.Empty)
        {
        }

        public MaterialCostScheme(Guid id, string name, string description, bool isObsolete, Guid materialCostCategoryId)
        {
            _id = id;
            _name = name;
            _description = description;
            _isObsolete = isObsolete;
            _materialCostCategoryId = materialCostCategoryId;
        }

        /// <summary>
        /// Whether item holds the same values, its id aside; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(MaterialCostScheme item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _name == item._name
                && _description == item._description
                && _isObsolete == item._isObsolete
                && _materialCostCategoryId == item._materialCostCategoryId;
        }
    }
}
