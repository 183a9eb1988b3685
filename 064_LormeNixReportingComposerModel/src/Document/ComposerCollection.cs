using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace LormeNix.Reporting.ComposerModel.Document
{
    /// <summary>
    /// A list of composer items owned by one item. The owner becomes the parent of each item put
    /// in. A change goes up the document tree, and the root decides when the list's
    /// CollectionChanged event is raised (at once, or after deferred updates).
    /// </summary>
    public class ComposerCollection<T> : ComposerBase, IList<T>, IList, INotifyCollectionChanged
        where T : ComposerBase
    {
        private readonly List<T> _items = new List<T>();

        public ComposerCollection(ComposerBase parent)
            : base(parent)
        {
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public int Count => _items.Count;

        public bool IsReadOnly => false;

        public T this[int index]
        {
            get { return _items[index]; }
            set
            {
                T old = _items[index];
                value.Parent = Parent;
                _items[index] = value;
                OnChildCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, old, index));
            }
        }

        public void Add(T item)
        {
            Insert(_items.Count, item);
        }

        public void Insert(int index, T item)
        {
            item.Parent = Parent;
            _items.Insert(index, item);
            OnChildCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        public bool Remove(T item)
        {
            int index = _items.IndexOf(item);
            if (index < 0)
            {
                return false;
            }
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            T item = _items[index];
            _items.RemoveAt(index);
            OnChildCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        /// <summary>
        /// Removes the items one at a time from the end, so each removal is told as it happens.
        /// </summary>
        public void Clear()
        {
            for (int index = _items.Count - 1; index >= 0; index--)
            {
                RemoveAt(index);
            }
        }

        /// <summary>Tells listeners that the whole collection changed, so that they bind it again.</summary>
        public void Reset()
        {
            OnChildCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void Move(int oldIndex, int newIndex)
        {
            T item = _items[oldIndex];
            _items.RemoveAt(oldIndex);
            _items.Insert(newIndex, item);
            OnChildCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, item, newIndex, oldIndex));
        }

        public bool Contains(T item) => _items.Contains(item);

        public int IndexOf(T item) => _items.IndexOf(item);

        public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();

        internal override void FireCollectionChangedEvent(NotifyCollectionChangedEventArgs changes)
        {
            CollectionChanged?.Invoke(this, changes);
        }

        protected override void DoCleanUp()
        {
            base.DoCleanUp();
            foreach (T item in _items)
            {
                item.CleanUp();
            }
        }

        #region IList

        bool IList.IsFixedSize => false;

        bool ICollection.IsSynchronized => false;

        object ICollection.SyncRoot => ((ICollection)_items).SyncRoot;

        object IList.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (T)value; }
        }

        int IList.Add(object value)
        {
            Add((T)value);
            return _items.Count - 1;
        }

        bool IList.Contains(object value) => value is T && Contains((T)value);

        int IList.IndexOf(object value) => value is T ? IndexOf((T)value) : -1;

        void IList.Insert(int index, object value) => Insert(index, (T)value);

        void IList.Remove(object value)
        {
            if (value is T)
            {
                Remove((T)value);
            }
        }

        void ICollection.CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);

        #endregion
    }
}
