using LormeNix.Materials.ModelAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.View
{
    /// <summary>Allows user to select and sort informatoin for the properties in the column.</summary>
    public sealed class BooleanSortCriteria : PropertySortCriteria
    {
        private Dictionary<Guid, BooleanAccessor> _propertyAccessors;
        private readonly OrderIndicatorCollection _orderIndicators;

        /// <summary>List of all property values with order indicator (i.e. plus button and up/down arrows).</summary>
        public override IEnumerable<OrderIndicator> OrderIndicators => _orderIndicators.ToArray();

        /// <summary>
        /// A new criteria starts checked with the Custom sort direction.
        /// </summary>
        internal BooleanSortCriteria(Guid appCatId, MaterialSortLookup materialSortLookup, IEnumerable<string> uniqueValues, Dictionary<Guid, PropertyAccessor> propertyAccessors, BooleanPropertyType materialPropertyType) : this(appCatId, materialSortLookup, uniqueValues, propertyAccessors, true, materialPropertyType, SortDirection.Custom)
        {
        }

        internal BooleanSortCriteria(Guid appCatId, MaterialSortLookup materialSortLookup, IEnumerable<string> uniqueValues, Dictionary<Guid, PropertyAccessor> propertyAccessors, bool isChecked, BooleanPropertyType materialPropertyType, SortDirection sortDirection) : base(isChecked, materialPropertyType, sortDirection, SortDirection.AllList)
        {
            // Only boolean accessors are kept; entries of other kinds are dropped, which makes
            // their materials sort as unknown in Compare.
            _propertyAccessors = new Dictionary<Guid, BooleanAccessor>();
            foreach (var item in propertyAccessors)
            {
                var accessor = item.Value as BooleanAccessor;

                if (accessor != null)
                {
                    _propertyAccessors.Add(item.Key, accessor);
                }
            }

            _orderIndicators = new OrderIndicatorCollection(this, appCatId, materialSortLookup, uniqueValues);
            // A change in any indicator is reported as a change of OrderIndicators, so a bound
            // view refreshes.
            _orderIndicators.PropertyChanged += OnOrderIndicatorsChanged;
        }

        private void OnOrderIndicatorsChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(OrderIndicators));
        }

        internal void UpdateUniqueValues(Guid appCatId, MaterialSortLookup materialSortLookup, IEnumerable<string> uniqueValues)
        {
            _orderIndicators.UpdateUniqueValues(this, appCatId, materialSortLookup, uniqueValues);
        }

        /// <summary>Compares the two material handles and determines if x is before or after y when being sorted.</summary>
        /// <param name="x">Material to compare.</param>
        /// <param name="y">Material to compare with X.</param>
        /// <returns>-1 if x should be ordered before y, 0 if both are the same order (loose check for Boolean Property Types), and 1 if y  should come before x.</returns>
        public override int Compare(MaterialHandle x, MaterialHandle y)
        {
            BooleanAccessor accessorX;
            // A material with no boolean accessor for its category always sorts after one that has
            // an accessor.
            if (!_propertyAccessors.TryGetValue(x.MaterialCategoryID, out accessorX))
            {
                return _propertyAccessors.ContainsKey(y.MaterialCategoryID) ? 1 : 0;
            }

            BooleanAccessor accessorY;
            // When neither material has an accessor, the first check already returns 0.
            if (!_propertyAccessors.TryGetValue(y.MaterialCategoryID, out accessorY))
            {
                return -1;
            }

         
            // Values are compared by their Yes/No text, not by the raw boolean.
            var presentationX = PropertyPresentation.BooleanPresentation.GetYesNo(accessorX.GetValue(x));
            var presentationY = PropertyPresentation.BooleanPresentation.GetYesNo(accessorY.GetValue(y));
            // Any direction other than Ascend, Custom included, sorts in reverse order.
            if (SortDirection == SortDirection.Ascend)
            {
                // string.Compare without options uses the current culture.
                return string.Compare(presentationX, presentationY);
            }
            else
            {
                return string.Compare(presentationY, presentationX);
            }
        }
    }
}
