/*
 * Records which material ids apply to one material category, holding them in a hash set that drops
 * duplicates. The indexer answers membership for one id, and Same compares the category id and set
 * contents regardless of order.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public class MaterialCategoryApplication
    {
        private readonly Guid _matCatId;
        private readonly HashSet<Guid> _materialIds;

        public Guid MaterialCategoryId => _matCatId;
        public IEnumerable<Guid> MaterialIds => _materialIds;

        public Boolean this[Guid materialId]
        {
            get { return _materialIds.Contains(materialId); }
        }

        public MaterialCategoryApplication(Guid matCatId)
        {
            _matCatId = matCatId;
            _materialIds = new HashSet<Guid>();
        }

        public MaterialCategoryApplication(Guid matCatId, IEnumerable<Guid> materialIds)
        {
            _matCatId = matCatId;
            _materialIds = new HashSet<Guid>(materialIds);
        }

        public Boolean Same(MaterialCategoryApplication other)
        {
            // No reference check comes first, so other must not be null.
            return _matCatId == other._matCatId
                && _materialIds.SetEquals(other._materialIds);
        }
    }
}
