/*
 * Keeps a list of order indicators, one per value, always sorted by Value. The constructor builds
 * the list through the sort lookup, and UpdateUniqueValues later adds indicators only for values
 * not yet in it. A change to any single indicator, or the list growing, raises "OrderIndicators"
 * on this collection, so an owner only needs to listen here.
 */
using LormeNix.Materials.ModelAccess;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LormeNix.Materials.View
{
    /// <summary>Provides sorted order and unique list of values.</summary>
    public class OrderIndicatorCollection : HandleBase, IEnumerable<OrderIndicator>
    {
        private OrderIndicator[] _orderIndicators;

        internal OrderIndicatorCollection(MaterialSortCriteria materialSortCriteria,Guid appCatId, MaterialSortLookup materialSortLookup, IEnumerable<string> uniqueValues)
        {
            _orderIndicators = materialSortLookup.CreateOrderIndicators(appCatId, materialSortCriteria, uniqueValues).OrderBy(oi => oi.Value).ToArray();
            AttachChangeEvent(_orderIndicators);
        }

        internal void UpdateUniqueValues(MaterialSortCriteria materialSortCriteria,Guid appCatId, MaterialSortLookup materialSortLookup, IEnumerable<string> uniqueValues)
        {
            // Only values without an indicator yet get a new one. Values already in the list stay,
            // even if missing from the new input. For example, with A and C present and input A,
            // B, only B is created, and the list becomes A, B, C.
            HashSet<string> unknownStrings = new HashSet<string>(uniqueValues);
            unknownStrings.ExceptWith(_orderIndicators.Select(oi => oi.Value));
            if (unknownStrings.Count == 0)
            {
                // Nothing is new, so there is no rebuild and no change notification.
                return;
            }

            var newOrderIndicators = materialSortLookup.CreateOrderIndicators(appCatId, materialSortCriteria, unknownStrings).ToList();
            // New indicators are subscribed before they join the list, so later edits to them also
            // reach the owner.
            AttachChangeEvent(newOrderIndicators);
            var resultList = new List<OrderIndicator>();
            resultList.AddRange(_orderIndicators);
            resultList.AddRange(newOrderIndicators);
            // The array is replaced, not changed in place, so a running enumeration keeps its old
            // array.
            _orderIndicators = resultList.OrderBy(oi => oi.Value).ToArray();
            OnPropertyChanged("OrderIndicators");
        }

        private void AttachChangeEvent(IEnumerable<OrderIndicator> orderIndicators)
        {
            foreach (var item in orderIndicators)
            {
                item.PropertyChanged += OnOrderIndicatorChanged;
            }
        }

        private void OnOrderIndicatorChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("OrderIndicators");
        }

        public IEnumerator<OrderIndicator> GetEnumerator()
        {
            foreach (var item in _orderIndicators)
            {
                yield return item;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
