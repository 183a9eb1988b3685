using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The materials of a material category that are kept in inventory.
    /// </summary>
    public class MaterialCategoryInventory
    {
        private readonly Guid _materialCategoryId;
        private readonly IEnumerable<Guid> _materialIds;

        public Guid MaterialCategoryId => _materialCategoryId;
        public IEnumerable<Guid> MaterialIds => _materialIds;

        public MaterialCategoryInventory(Guid materialCategoryId, IEnumerable<Guid> materialIds)
        {
            _materialCategoryId = materialCategoryId;
            _materialIds = materialIds;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(MaterialCategoryInventory item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _materialCategoryId == item._materialCategoryId
                && _materialIds.SequenceEqual(item._materialIds);
        }
    }
}
