using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A consider list of a block: the materials considered for an application category, with its
    /// cost category and flags.
    /// </summary>
    public class ConsiderGroup
    {
        private readonly ConsiderGroupKey _key;
        private readonly string _name;
        private readonly bool _isDefault;
        private readonly bool _isSealIncluded;
        private readonly bool _isAutoManaged;
        private readonly Guid _applicationCategoryId;
        private readonly Guid _costCategoryId;

        public ConsiderGroupKey Key => _key;
        public string Name => _name;
        public bool IsDefault => _isDefault;
        public bool IsSealIncluded => _isSealIncluded;
        public bool IsAutoManaged => _isAutoManaged;
        public Guid ApplicationCategoryId => _applicationCategoryId;
        public Guid CostCategoryId => _costCategoryId;
        public Guid Id => _key.EntityID;

        public ConsiderGroup(ConsiderGroupKey key, string name, bool isDefault, bool isSealIncluded, bool isAutoManaged, Guid applicationCategoryId, Guid costCategoryId)
        {
            _key = key;
            _name = name;
            _isDefault = isDefault;
            _isSealIncluded = isSealIncluded;
            _isAutoManaged = isAutoManaged;
            _applicationCategoryId = applicationCategoryId;
            _costCategoryId = costCategoryId;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(ConsiderGroup item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _key == item._key
                && _name == item._name
                && _isDefault == item._isDefault
                && _isSealIncluded == item._isSealIncluded
                && _isAutoManaged == item._isAutoManaged
                && _applicationCategoryId == item._applicationCategoryId
                && _costCategoryId == item._costCategoryId;
        }
    }
}
