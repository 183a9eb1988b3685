/*
 * Orders materials by a real-valued property whose value is read through an accessor for each
 * category. The constructor keeps only the RealAccessor entries of the given map. Compare picks
 * each material's accessor by its category ID, reads both values and returns the sign of their
 * difference, swapped for descending order.
 */
using LormeNix.Materials.ModelAccess;
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.View
{
    public class RealSortCriteria : PropertySortCriteria
    {
        /// <summary>
        /// An own copy filled once in the constructor, so later changes to the caller's dictionary
        /// are not seen.
        /// </summary>
        private Dictionary<Guid, RealAccessor> _propertyAccessors;

        public RealSortCriteria(Dictionary<Guid, PropertyAccessor> propertyAccessors, RealPropertyType materialPropertyType) :
            this(propertyAccessors, true, materialPropertyType, SortDirection.Ascend)
        {
        }

        public RealSortCriteria(Dictionary<Guid, PropertyAccessor> propertyAccessors, bool isChecked, RealPropertyType materialPropertyType, SortDirection sortDirection) :
            base(isChecked, materialPropertyType, sortDirection, SortDirection.SimpleList)
        {
            // Keeps only the accessors that are RealAccessor; categories whose accessor is of
            // another type are left out and sort after the others.
            _propertyAccessors = new Dictionary<Guid, RealAccessor>();

            foreach (var pair in propertyAccessors)
            {
                RealAccessor accessor = pair.Value as RealAccessor;
                if (accessor != null)
                {
                    _propertyAccessors.Add(pair.Key, accessor);
                }
            }
        }

        public override int Compare(MaterialHandle x, MaterialHandle y)
        {
            RealAccessor accessorX;
            // A category with no real accessor sorts after the categories that have one.
            if (!_propertyAccessors.TryGetValue(x.MaterialCategoryID, out accessorX))
            {
                // An x without an accessor gives 1 when y has one and 0 when neither does. This
                // check comes before the direction check, so such materials stay last in either
                // direction.
                return _propertyAccessors.ContainsKey(y.MaterialCategoryID) ? 1 : 0;
            }

            RealAccessor accessorY;
            if (!_propertyAccessors.TryGetValue(y.MaterialCategoryID, out accessorY))
            {
                return -1;
            }

            // Descending swaps the operands, so values 4 and 9 give -1 ascending and 1 descending.
            if (SortDirection != SortDirection.Ascend)
            {
                return Math.Sign(accessorY.GetValue(y) - accessorX.GetValue(x));
            }
            return Math.Sign(accessorX.GetValue(x) - accessorY.GetValue(y));
        }
    }
}
