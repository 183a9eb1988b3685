using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A substitution category of a block, and whether substitution checks stock.
    /// </summary>
    public class SubstitutionGroup
    {
        private readonly Guid _id;
        private readonly SubstitutionCategory _substitutionCategory;
        private readonly bool _isCheckStock;

        public Guid Id => _id;
        public SubstitutionCategory SubstitutionCategory => _substitutionCategory;
        public bool IsCheckStock => _isCheckStock;

        public SubstitutionGroup(Guid id, SubstitutionCategory substitutionCategory, bool isCheckStock)
        {
            _id = id;
            _substitutionCategory = substitutionCategory;
            _isCheckStock = isCheckStock;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(SubstitutionGroup item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && (_substitutionCategory == null ? item._substitutionCategory == null : _substitutionCategory.Same(item._substitutionCategory))
                && _isCheckStock == item._isCheckStock;
        }
    }
}
