using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The place of a substitution rule in a block's substitution order, and whether it is active.
    /// </summary>
    public class SubstitutionOrder
    {
        private readonly Guid _id;
        private readonly SubstitutionRule _substitutionRule;
        private readonly byte _order;
        private readonly bool _isActive;

        public Guid Id => _id;
        public SubstitutionRule SubstitutionRule => _substitutionRule;
        public byte Order => _order;
        public bool IsActive => _isActive;

        public SubstitutionOrder(Guid id, SubstitutionRule substitutionRule, byte order, bool isActive)
        {
            _id = id;
            _substitutionRule = substitutionRule;
            _order = order;
            _isActive = isActive;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(SubstitutionOrder item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && (_substitutionRule == null ? item._substitutionRule == null : _substitutionRule.Same(item._substitutionRule))
                && _order == item._order
                && _isActive == item._isActive;
        }
    }
}
