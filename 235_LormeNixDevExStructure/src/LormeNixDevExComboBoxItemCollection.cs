/*
 * Exposes a DevExpress combo box item list through a LormeNix wrapper that forwards count,
 * clearing, adding and indexed reads to the live vendor collection.
 */
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExComboBoxItemCollection
    {
        private DevExpress.XtraEditors.Controls.ComboBoxItemCollection _wrappedComboBoxItemCollection;

        public LormeNixDevExComboBoxItemCollection(DevExpress.XtraEditors.Controls.ComboBoxItemCollection collection)
        {
            _wrappedComboBoxItemCollection = collection;
        }

        public int Count { get { return _wrappedComboBoxItemCollection.Count; } }
        public void Clear() { _wrappedComboBoxItemCollection.Clear(); }
        public void AddRange(ICollection collection) { _wrappedComboBoxItemCollection.AddRange(collection); }
        public void AddRange(object[] items) { _wrappedComboBoxItemCollection.AddRange(items); }
        public void Add(object item) { _wrappedComboBoxItemCollection.Add(item); }
        public object GetAtIndex(int index) { return _wrappedComboBoxItemCollection[index]; }

        /// <summary>
        /// Copies the items in enumeration order into a new list, so later changes to the combo box
        /// do not alter the returned list, although the item objects themselves are shared.
        /// </summary>
        public List<object> ConvertToList()
        {
            var items = new List<object>();
            foreach (object item in _wrappedComboBoxItemCollection)
            {
                items.Add(item);
            }
            return items;
        }
    }
}
