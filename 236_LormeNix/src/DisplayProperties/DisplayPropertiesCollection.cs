using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// A collection of IDisplayProperties.
    /// </summary>
    [Serializable]
    public class DisplayPropertiesCollection: IList<IDisplayProperties>, IList
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="DisplayPropertiesCollection"/> class.
        /// </summary>
        public DisplayPropertiesCollection()
        {
        }

        #endregion

        //-------------------------------------
        #region Methods

        /// <summary>
        /// Adds an element to the collection.
        /// </summary>
        /// <param name="properties">The element to add.</param>
        public virtual void Add(IDisplayProperties properties)
        {
            // The hook runs after the list has grown, so the index it receives is the slot the new
            // item now occupies.
            items.Add(properties);
            OnInsert(items.Count - 1, properties);
        }

        /// <summary>
        /// Insert an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">>-The zero-based index at which element should be inserted.</param>
        /// <param name="properties">The element to insert. The value can be null.</param>
        public virtual void Insert(int index, IDisplayProperties properties)
        {
            // List.Insert accepts 0 to Count and throws ArgumentOutOfRangeException otherwise;
            // when it throws, the hook is not called.
            items.Insert(index, properties);
            OnInsert(index, properties);
        }

        /// <summary>
        /// Adds a element to the beginning of this collection.
        /// </summary>
        /// <param name="properties"></param>
        public void AddFirst(IDisplayProperties properties)
        {
            // Shifts every existing item up by one. Unlike Add and Insert this method is not
            // virtual, but OnInsert still lets a derived class observe it.
            items.Insert(0, properties);
            OnInsert(0, properties);
        }

        /// <summary>
        /// Adds the items contained in the specified collection to this collection.
        /// </summary>
        /// <param name="collection">The collection which items are added.</param>
        public void AddRange(IEnumerable<IDisplayProperties> collection)
        {
            // A range add never calls OnInsert per item; derived classes see it only through
            // OnAddRangeComplete. The sequence is read by AddRange and then handed to the hook, so
            // a lazily evaluated source may be enumerated twice. A null sequence throws before the
            // hook runs.
            items.AddRange(collection);
            OnAddRangeComplete(collection);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the collection.
        /// </summary>
        /// <param name="properties">The element to be removed.</param>
        /// <returns><b>True</b> if <paramref name="properties"/> was successfully removed from the collection; 
        /// otherwise, <b>false</b>. This method also returns <b>false</b> if item was not found in the original 
        /// collection.</returns>
        public bool Remove(IDisplayProperties properties)
        {
            bool result = false;
            // IndexOf matches by Equals, so the removed entry may be an equal but different
            // instance; the hook receives the argument, not the stored entry.
            int index = items.IndexOf(properties);
            if (index != -1)
            {
                result = true;
                items.RemoveAt(index);
                OnRemove(index, properties);
            }

            return result;
        }

        /// <summary>
        /// Removes the element at the specified index from the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        public void RemoveAt(int index)
        {
            // Read before removing so the hook gets the removed element; an invalid index throws
            // here and leaves the list unchanged.
            IDisplayProperties obj = items[index];
            items.RemoveAt(index);
            OnRemove(index, obj);
        }

        /// <summary>
        /// Returns the element at the specified index. If the specified index is invalid, a null reference is returned.
        /// </summary>
        /// <param name="index">The zero-based index of the element to return.</param>
        /// <returns>The element at the specified index. If the specified index is invalid, a null reference is 
        /// returned.</returns>
        public IDisplayProperties GetItem(int index)
        {
            // Out-of-range indexes give null instead of an exception; a stored null entry also
            // gives null, so the two cases look the same to the caller.
            if (index >= 0 && index < items.Count)
            {
                return items[index];
            }

            return null;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the specified index element from the collection.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public IDisplayProperties this[int index]
        {
            get
            {
                return items[index];
            }
            set
            {
                // Replacing an entry calls neither OnInsert nor OnRemove.
                items[index] = value;
            }
        }

        #endregion

        #region ICollection types & members

        /// <summary>
        /// Gets the number of elements contained in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public void Clear()
        {
            items.Clear();
            // Runs after the list is emptied, so the hook sees Count == 0.
            OnClear();
        }


        /// <summary>
        /// Determines whether a specific element is in the collection.
        /// </summary>
        /// <returns><b>True</b> if <paramref name="properties"/> is in the collection; 
        /// otherwise, <b>false</b>.</returns>
        public bool Contains(IDisplayProperties properties)
        {
            return items.Contains(properties);
        }

        #endregion

        #region IList types & members

        /// <summary>
        /// Determines the index of a specific element in the collection.
        /// </summary>
        /// <param name="properties">The element to locate in the collection.</param>
        /// <returns>The zero-based index of <paramref name="properties"/> in the collection, if found; otherwise, -1.</returns>
        public int IndexOf(IDisplayProperties properties)
        {
            return items.IndexOf(properties);
        }
        #endregion // IList types & members

        #region ICollection types & members



        /// <summary>
        /// Copies the elements of the collection to the specified array starting at a particular array index.
        /// </summary>
        /// <param name="array">The one-dimensional array that is the destination of the values(elements) copied from this collection.</param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        public void CopyTo(IDisplayProperties[] array, int arrayIndex)
        {
            items.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Copies the elements of the collection to the specified array starting at the specified index.
        /// </summary>
        /// <param name="array">The one-dimensional array that is the destination of the values(elements) copied from this collection.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        public void CopyTo(System.Array array, int index)
        {
            // copy the items of the list to the array
            object[] list = (object[])array;
            // Reached only when called on this class directly; calls through ICollection go to
            // List.CopyTo instead. The array must cast to object[] and have room for Count items
            // after index, otherwise the cast or an element write throws.
            for (int i = 0; i < items.Count; i++)
            {
                list[index + i] = items[i];
            }
        }
        #endregion

        /// <summary>
        /// Returns the elements of the collection that are of the specified type.
        /// </summary>
        /// <typeparam name="T">The type of the elements to return. This must implement
        /// <see cref="IDisplayProperties"/>.</typeparam>
        /// <param name="recursive">When set to <b>true</b> then it will search the collection recursively; otherwise, 
        /// it will search the first level items only.</param>
        /// <param name="onlyShowBrowsable">When set to <b>true</b> only the elements shown in the grid
        /// (<see cref="IDisplayProperties.Browsable"/>) are returned (part 318 asks so).</param>
        /// <returns>A new <see cref="IEnumerable&lt;T&gt;"/> which contains the matching elements.</returns>
        public IEnumerable<T> Filter<T>(bool recursive = false, bool onlyShowBrowsable = false) where T : class, IDisplayProperties
        {
            Type filterType = typeof(T);
            // Lazy: nothing runs until the result is enumerated, and changing the collection
            // during that enumeration makes the list enumerator throw InvalidOperationException.
            foreach (IDisplayProperties obj in items)
            {
                if (filterType.IsAssignableFrom(obj.GetType()) && (!onlyShowBrowsable || obj.Browsable))
                {
                    yield return (T)obj;
                }

                // Pre-order walk: an item that both matches T and is a nested collection is
                // yielded before its own descendants. Only entries whose runtime type derives from
                // DisplayPropertiesCollection are descended into.
                if (recursive)
                {
                    DisplayPropertiesCollection collection = obj as DisplayPropertiesCollection;
                    if (collection != null)
                    {
                        foreach (T item in collection.Filter<T>(recursive, onlyShowBrowsable))
                        {
                            yield return item;
                        }
                    }
                }
            }
        }

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<IDisplayProperties> GetEnumerator()
        {
            // Modifying the collection while iterating this enumerator throws
            // InvalidOperationException.
            return items.GetEnumerator();
        }
        #endregion

        //-------------------------------------
        #region Protected Methods

        /// <summary>
        /// Allows derived class to intercept item insertion in the collection.
        /// </summary>
        /// <param name="index">Item index.</param>
        /// <param name="value">Item that was inserted or removed.</param>
        protected virtual void OnInsert(int index, IDisplayProperties value)
        {
        }

        /// <summary>
        /// Allows derived class to intercept collection clearing.
        /// </summary>
        protected virtual void OnClear()
        {
        }

        /// <summary>
        /// Allows derived class to intercept item removal from the collection.
        /// </summary>
        /// <param name="index">Item index.</param>
        /// <param name="value">Item that was removed.</param>
        protected virtual void OnRemove(int index, IDisplayProperties value)
        {
        }

        /// <summary>
        /// Allows derived class to intercept item range addition in the collection.
        /// </summary>
        /// <param name="addedCollection"></param>
        protected virtual void OnAddRangeComplete(IEnumerable<IDisplayProperties> addedCollection)
        {
        }

        #endregion // Protected Methods

        //-------------------------------------
        #region Public Methods


        /// <summary>
        /// Moves the specified child from a location to a new destination.
        /// </summary>
        /// <param name="childToMove">Child to move.</param>
        /// <param name="fromIndex">Source index.</param>
        /// <param name="toIndex">Destination index.</param>
        /// <returns><b>True</b>, if successfully moved, <b>False</b> otherwise.</returns>
        public virtual bool ReOrderChild(IDisplayProperties childToMove, int fromIndex, int toIndex)
        {
            bool moved = false;
            // The fromIndex argument is ignored and replaced by the child's actual position; false
            // is returned only when the child is not in the collection.
            fromIndex = items.IndexOf(childToMove);
            if (fromIndex >= 0)
            {
                // Forward move: inserting after toIndex first leaves fromIndex valid, and the later
                // removal shifts everything after it down by one, so the child ends at toIndex.
                // Example: [A,B,C,D] moving A from 0 to 2 gives [A,B,C,A,D], then [B,C,A,D], with
                // A at index 2.
                if (fromIndex < toIndex)
                {
                    items.Insert(toIndex + 1, childToMove);
                    items.RemoveAt(fromIndex);
                }
                else if (fromIndex > toIndex)
                {
                    // Backward move: removing first leaves toIndex unaffected, so the child ends
                    // exactly at toIndex.
                    items.RemoveAt(fromIndex);
                    items.Insert(toIndex, childToMove);
                }
                // Equal indexes change nothing yet still report true. No insert or remove hooks
                // run for a move.
                moved = true;
            }

            return moved;
        }


        /// <summary>
        /// Sorts the <see cref="IDisplayProperties"/> collection according to the comparer implementation.
        /// </summary>
        public virtual void Sort()
        {
            // Uses the default comparer, which needs the elements to implement IComparable;
            // otherwise List.Sort throws InvalidOperationException. List.Sort is unstable, so
            // equal items may change order.
            items.Sort();
        }

        /// <summary>
        /// Sorts the <see cref="IDisplayProperties"/> collection according to the implementation which comes with the
        /// element itself.
        /// </summary>
        /// <param name="recursive">When set to <b>true</b> then it will recursively sort the collection else it will sort
        /// only the first level and will leave the other levels unsorted.</param>
        public virtual void Sort(bool recursive)
        {
            if (recursive)
            {
                // Nested items are sorted before this level; only entries deriving from
                // DisplayPropertiesBase are recursed into.
                foreach (IDisplayProperties properties in this)
                {
                    if (properties is DisplayPropertiesBase)
                    {
                        ((DisplayPropertiesBase)properties).Sort(recursive);
                    }
                }
            }

            items.Sort();
        }

        /// <summary>
        /// Sorts the <see cref="IDisplayProperties"/> collection according to the <paramref name="comparer"/>.
        /// </summary>
        /// <param name="recursive">When set to <b>true</b> then it will recursively sort the collection else it will sort
        /// only the first level and will leave the other levels unsorted.</param>
        /// <param name="comparer">The comparer implementation.</param>
        public virtual void Sort(bool recursive, IComparer<IDisplayProperties> comparer)
        {
            if (recursive)
            {
                foreach (IDisplayProperties properties in this)
                {
                    if (properties is DisplayPropertiesBase)
                    {
                        ((DisplayPropertiesBase)properties).Sort(recursive, comparer);
                    }
                }
            }

            // A null comparer makes List.Sort fall back to the default comparer.
            items.Sort(comparer);
        }

        /// <summary>
        /// Sorts the elements in the collection using the specified <paramref name="comparer"/>.
        /// </summary>
        /// <param name="comparer">The comparer implementation.</param>
        public virtual void Sort(IComparer<IDisplayProperties> comparer)
        {
            items.Sort(comparer);
        }

        /// <summary>
        /// Sorts the <see cref="IDisplayProperties"/> collection according to the <paramref name="comparison"/>.
        /// </summary>
        /// <param name="recursive">When set to <b>true</b> then it will recursively sort the collection else it will sort
        /// only the first level and will leave the other levels unsorted.</param>
        /// <param name="comparison">The comparison implementation.</param>
        public virtual void Sort(bool recursive, Comparison<IDisplayProperties> comparison)
        {
            if (recursive)
            {
                foreach (IDisplayProperties properties in this)
                {
                    if (properties is DisplayPropertiesBase)
                    {
                        ((DisplayPropertiesBase)properties).Sort(recursive, comparison);
                    }
                }
            }

            // A null comparison throws ArgumentNullException.
            items.Sort(comparison);
        }

        /// <summary>
        /// Sorts the elements in the collection using the specified <paramref name="comparison"/>.
        /// </summary>
        /// <param name="comparison">The comparison implementation.</param>
        public void Sort(Comparison<IDisplayProperties> comparison)
        {
            items.Sort(comparison);
        }
        #endregion // Public Methods

        #region Explicitly implemented interfaces

        #region ICollection<IDisplayProperties> Members

        bool ICollection<IDisplayProperties>.IsReadOnly
        {
            get { return ((ICollection<IDisplayProperties>)items).IsReadOnly; }
        }

        #endregion

        #region IList Members

        /// <summary>
        /// The IList members below go straight to the list and skip OnInsert and OnRemove; only
        /// IList.Clear routes through Clear and so raises OnClear. Adding an object that is not an
        /// IDisplayProperties throws ArgumentException.
        /// </summary>
        int IList.Add(object value)
        {
            return ((IList)items).Add(value);
        }

        void IList.Clear()
        {
            Clear();
        }

        bool IList.Contains(object value)
        {
            return ((IList)items).Contains(value);
        }

        int IList.IndexOf(object value)
        {
            return ((IList)items).IndexOf(value);
        }

        void IList.Insert(int index, object value)
        {
            ((IList)items).Insert(index, value);
        }

        bool IList.IsFixedSize
        {
            get { return ((IList)items).IsFixedSize; }
        }

        bool IList.IsReadOnly
        {
            get { return ((IList)items).IsReadOnly; }
        }

        void IList.Remove(object value)
        {
            ((IList)items).Remove(value);
        }

        void IList.RemoveAt(int index)
        {
            ((IList)items).RemoveAt(index);
        }

        object IList.this[int index]
        {
            get
            {
                return ((IList)items)[index];
            }
            set
            {
                ((IList)items)[index] = value;
            }
        }
        #endregion

        #region ICollection Members

        /// <summary>
        /// Callers through ICollection get List.CopyTo, with its argument checks, rather than the
        /// public CopyTo(Array, int) above.
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)items).CopyTo(array, index);
        }

        bool ICollection.IsSynchronized
        {
            get { return ((ICollection)items).IsSynchronized; }
        }

        object ICollection.SyncRoot
        {
            get { return ((ICollection)items).SyncRoot; }
        }

        int ICollection.Count
        {
            get { return items.Count; }
        }


        #endregion
        #endregion // Explicitly implemented interfaces

        // Declare collection https://docs.microsoft.com/en-us/dotnet/api/system.collections.generic.list-1?view=netframework-4.8
        private List<IDisplayProperties> items = new List<IDisplayProperties>();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
