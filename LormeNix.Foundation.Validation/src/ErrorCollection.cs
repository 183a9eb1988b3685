using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace LormeNix.Foundation.Validation
{
    /// <summary>
    /// The broken rules gathered while validating, observable so that views follow them. A rule
    /// of a property of an object is kept under the key ValidationHelper.CreateErrorKey gives for
    /// them (so one such rule a property, the later replacing the earlier); a rule of no object is
    /// kept without a key.
    /// </summary>
    public class ErrorCollection : KeyedCollection<string, BrokenRule>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public void AddRange(IEnumerable<BrokenRule> brokenRules)
        {
            foreach (BrokenRule brokenRule in brokenRules)
            {
                Add(brokenRule);
            }
        }

        protected override string GetKeyForItem(BrokenRule item)
        {
            return ValidationHelper.GetErrorKey(item);
        }

        /// <summary>A rule of a property that already has one replaces it.</summary>
        protected override void InsertItem(int index, BrokenRule item)
        {
            string key = GetKeyForItem(item);
            if (key != null && Contains(key))
            {
                int oldIndex = IndexOf(this[key]);
                RemoveItem(oldIndex);
                index = oldIndex < index ? index - 1 : index;
            }

            base.InsertItem(index, item);
            OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        protected override void RemoveItem(int index)
        {
            BrokenRule item = this[index];
            base.RemoveItem(index);
            OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        protected override void SetItem(int index, BrokenRule item)
        {
            BrokenRule oldItem = this[index];
            base.SetItem(index, item);
            OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, index));
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void OnChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
        }
    }
}
