using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A member of a composite material: the material it uses, in a category of the composite, with
    /// an optional quantity and length, each possibly given by a formula.
    /// </summary>
    public class CompositeMember
    {
        private readonly Guid _id;
        private readonly Guid _categoryId;
        private readonly MaterialKey _materialKey;
        private readonly CompositeQuantity _quantity;
        private readonly CompositeLength _length;

        public Guid Id => _id;
        public Guid CategoryId => _categoryId;
        public MaterialKey MaterialKey => _materialKey;
        public CompositeQuantity Quantity => _quantity;
        public CompositeLength Length => _length;

        public CompositeMember(Guid id, Guid categoryId, MaterialKey materialKey, CompositeQuantity quantity, CompositeLength length)
        {
            _id = id;
            _categoryId = categoryId;
            _materialKey = materialKey;
            _quantity = quantity;
            _length = length;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(CompositeMember item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && _categoryId == item._categoryId
                && _materialKey == item._materialKey
                && _quantity == item._quantity
                && _length == item._length;
        }
    }
}
