/*
 * Presents a DevExpress group summary collection as LormeNix items. Reads wrap each DevExpress
 * item in a new LormeNixDevExGridSummaryItem, and writes unwrap LormeNix items before handing them
 * to the collection. Only the reference passed to the constructor is kept, so every wrapper around
 * one collection sees the same contents.
 */
using DevExpress.XtraGrid;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExGridGroupSummaryItemCollection
    {
        private GridGroupSummaryItemCollection _wrappedGridGroupSummaryItemCollection;

        public LormeNixDevExGridGroupSummaryItemCollection(GridGroupSummaryItemCollection collection)
        {
            _wrappedGridGroupSummaryItemCollection = collection;
        }

        public int Count
        {
            get { return _wrappedGridGroupSummaryItemCollection.Count; }
        }

        /// <summary>
        /// Compares each item's FieldName to name with ordinal, case-sensitive equality and returns
        /// the first hit wrapped, or null when nothing matches. For example, if two items both have
        /// FieldName "Amount", only the earlier one comes back.
        /// </summary>
        public LormeNixDevExGridSummaryItem MatchNameOrDefault(string name)
        {
            GridSummaryItem item = _wrappedGridGroupSummaryItemCollection.FirstOrDefault(gs => gs.FieldName == name);
            if (item != null)
            {
                return new LormeNixDevExGridSummaryItem(item);
            }

            return null;
        }

        public LormeNixDevExGridSummaryItem[] ToArray()
        {
            List<LormeNixDevExGridSummaryItem> list = new List<LormeNixDevExGridSummaryItem>();

            foreach (GridSummaryItem item in _wrappedGridGroupSummaryItemCollection)
            {
                list.Add(new LormeNixDevExGridSummaryItem(item));
            }

            return list.ToArray();
        }

        public void Clear()
        {
            _wrappedGridGroupSummaryItemCollection.Clear();
        }

        /// <summary>
        /// All items are unwrapped into a list before the collection is touched. A null element
        /// therefore throws inside the loop, and nothing from the array is added.
        /// </summary>
        public void AddRange(LormeNixDevExGridSummaryItem[] items)
        {
            List<GridSummaryItem> list = new List<GridSummaryItem>();
            for (int i = 0; i < items.Count(); ++i)
            {
                list.Add(items[i].WrappedGridSummaryItem);
            }
            _wrappedGridGroupSummaryItemCollection.AddRange(list.ToArray());
        }

        public void Add(LormeNixDevExGridGroupSummaryItem item)
        {
            _wrappedGridGroupSummaryItemCollection.Add(item.WrappedGridGroupSummaryItem);
        }

        public LormeNixDevExGridSummaryItem GetGridSummaryItemByIndex(int index)
        {
            return new LormeNixDevExGridSummaryItem(_wrappedGridGroupSummaryItemCollection[index]);
        }
    }
}
