/*
 * Orders materials by a string property, either alphabetically or by a priority set for each
 * distinct value. StringSortCriteria keeps the StringAccessor entries of the given map, keyed by
 * category ID. It also holds an OrderIndicatorCollection built from the unique values and relays
 * that collection's change notices as a change of OrderIndicators. In Custom direction, Compare
 * ranks each value by its indicator's priority; otherwise it compares the strings themselves.
 */
using LormeNix.Materials.ModelAccess;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Pairs one property value with its priority. Changing OrderPriority raises PropertyChanged
    /// only when the number actually differs.
    /// </summary>
    public class OrderIndicator : HandleBase
    {
        private readonly string _value;
        public string Value
        {
            get { return _value; }
        }

        private int _order;
        public int OrderPriority
        {
            get
            {
                return _order;
            }
            set
            {
                if (value == _order)
                {
                    return;
                }
                _order = value;
                OnPropertyChanged("OrderPriority");
            }
        }

        public OrderIndicator(string value, int order)
        {
            _value = value;
            _order = order;
        }
    }

    public class StringSortCriteria : PropertySortCriteria
    {
        private Dictionary<Guid, StringAccessor> _propertyAccessors;
        private readonly OrderIndicatorCollection _orderIndicators;

        public override IEnumerable<OrderIndicator> OrderIndicators
        {
            get
            {
                // Returns an array copy, so callers get a snapshot of the membership that later
                // edits to the collection do not alter.
                return _orderIndicators.ToArray();
            }
        }

        /// <summary>
        /// Defaults to a checked criterion in Custom direction and passes AllList to the base,
        /// where the numeric criteria pass SimpleList.
        /// </summary>
        internal StringSortCriteria(Guid appCatId, MaterialSortLookup materialSortLookup, IEnumerable<string> uniqueValues, Dictionary<Guid, PropertyAccessor> propertyAccessors, StringPropertyType materialPropertyType) :
            this(appCatId, materialSortLookup, uniqueValues, propertyAccessors, true, materialPropertyType, SortDirection.Custom)
        {
        }

        internal StringSortCriteria(Guid appCatId, MaterialSortLookup materialSortLookup, IEnumerable<string> uniqueValues, Dictionary<Guid, PropertyAccessor> propertyAccessors, bool isChecked, StringPropertyType materialPropertyType, SortDirection sortDirection) :
            base(isChecked, materialPropertyType, sortDirection, SortDirection.AllList)
        {
            _propertyAccessors = new Dictionary<Guid, StringAccessor>();
            foreach (var pair in propertyAccessors)
            {
                StringAccessor accessor = pair.Value as StringAccessor;
                if (accessor != null)
                {
                    _propertyAccessors.Add(pair.Key, accessor);
                }
            }

            _orderIndicators = new OrderIndicatorCollection(this, appCatId, materialSortLookup, uniqueValues);
            _orderIndicators.PropertyChanged += OnOrderIndicatorsChanged;
        }

        private void OnOrderIndicatorsChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("OrderIndicators");
        }

        internal void UpdateUniqueValues(Guid appCatId, MaterialSortLookup materialSortLookup, IEnumerable<string> uniqueValues)
        {
            _orderIndicators.UpdateUniqueValues(this, appCatId, materialSortLookup, uniqueValues);
        }

        /// <summary>
        /// A linear scan that returns the priority of the first indicator whose Value matches. A
        /// value with no indicator gets 0, which ties it with any indicator whose priority is 0.
        /// </summary>
        private int FindOrder(string value)
        {
            foreach (var orderIndicator in _orderIndicators)
            {
                if (orderIndicator.Value == value)
                {
                    return orderIndicator.OrderPriority;
                }
            }
            return 0;
        }

        public override int Compare(MaterialHandle x, MaterialHandle y)
        {
            StringAccessor accessorX;
            if (!_propertyAccessors.TryGetValue(x.MaterialCategoryID, out accessorX))
            {
                // Uses the same rule as the numeric criteria: a category without a string accessor
                // sorts after one that has it, and two such materials tie.
                return _propertyAccessors.ContainsKey(y.MaterialCategoryID) ? 1 : 0;
            }

            StringAccessor accessorY;
            if (!_propertyAccessors.TryGetValue(y.MaterialCategoryID, out accessorY))
            {
                return -1;
            }

            var valueX = accessorX.GetValue(x);
            var valueY = accessorY.GetValue(y);

            // Custom ignores Ascend and Descend. For example, priorities 3 and 1 give Sign(2) = 1,
            // so y comes first.
            if (SortDirection == SortDirection.Custom)
            {
                var indexX = FindOrder(valueX);
                var indexY = FindOrder(valueY);
                return Math.Sign(indexX - indexY);
            }

            if (SortDirection != SortDirection.Ascend)
            {
                // Descending swaps the arguments. String.Compare here is culture-sensitive and
                // treats null as less than any string.
                return String.Compare(valueY, valueX);
            }
            return String.Compare(valueX, valueY);
        }
    }
}
