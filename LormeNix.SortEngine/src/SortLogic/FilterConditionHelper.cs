using System;
using System.Collections.Generic;
using LormeNix.SortEngine.Config.Entities;
using LormeNix.SortEngine.Shared;
using LormeNix.SortEngine.UI.Shared;

namespace LormeNix.SortEngine.SortLogic
{
    /// <summary>
    /// Makes a scheme's loaded sorts ready to edit and run.
    /// </summary>
    public static class FilterConditionHelper
    {
        /// <summary>
        /// Walks the sort tree read from the store: each sort takes its place among its siblings
        /// (the Index that saving writes as its sort order) and the id of the sort above it (none at
        /// the top). The rules containers carry no filter conditions in this build, so the product
        /// types, the provider and the display values have nothing to bind yet.
        /// </summary>
        public static void RealizeSorts(IList<Sort> sorts, IEnumerable<SortProductType> productTypes, ISortProvider sortProvider, Guid schemeCategoryId,
            IDictionary<Type, IEnumerable<FilterDisplayValue>> filterDisplayValues, Sort parentSort)
        {
            if (sorts == null)
            {
                throw new ArgumentNullException(nameof(sorts));
            }

            for (int index = 0; index < sorts.Count; index++)
            {
                Sort sort = sorts[index];
                sort.Index = index;
                sort.ParentSortId = parentSort?.Id ?? Guid.Empty;
                RealizeSorts(sort.ChildSorts, productTypes, sortProvider, schemeCategoryId, filterDisplayValues, sort);
            }
        }
    }
}
