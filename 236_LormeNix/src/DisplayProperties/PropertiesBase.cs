using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Linq;
using System.Windows.Forms;
using LormeNix.Foundation.Utilities;
using LormeNix.Utilities;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Represents a strongly typed collection of objects.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Editor(typeof(PropertiesBaseTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public abstract class PropertiesBase : IPropertiesBase, IPersistDeserializationEvents, IPersistSerializationEvents
    {
        #region private members
        /// <summary>
        /// The legacy ArrayList is not serialized, so it only has content when a subclass fills it;
        /// the first read through Data or Count moves it into the array.
        /// </summary>
        [NonSerialized]
        private ArrayList list = null;
        /// <summary>
        /// Backing array; its length is capacity and can exceed the number of items held, so slots
        /// at and past s may hold nulls.
        /// </summary>
        private object[] d = null;
        /// <summary>
        /// Number of live items in d; every loop and bounds check uses this, never d.Length.
        /// </summary>
        private int s = 0;
        #endregion

        #region initialize
        /// <summary>
        /// Initializer applied after objects constructors.
        /// </summary>
        public abstract void InitializeDefaultValues();
        #endregion

        #region constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public PropertiesBase()
        {
        }
        #endregion

        #region copy constructor
        /// <summary>
        /// Copy constructor.  Do not directly use this, instead override Clone() and use
        /// the MemberwiseClone() to create the new object of the appropriate type, then
        /// shallow copy by calling this copy constructor with the base object.
        /// </summary>
        /// <param name="src">The object to copy</param>
        public PropertiesBase(PropertiesBase src)
        {
            // The item array is copied, so the copy can be resized or reordered on its own, but
            // the items themselves are shared with the source.
            if (src.d != null)
            {
                d = new object[src.d.Length];
                src.d.CopyTo(d, 0);
            }
            if (src.list != null)
            {
                // ArrayList.Clone is a shallow copy, so the elements are still shared with the
                // source.
                list = src.list.Clone() as ArrayList;
            }
            s = src.s;
        }
        #endregion

        #region IPersistDeserializationEvents Members

        /// <summary>
        /// Defaults are applied before the stored fields are read back, so any field missing from
        /// the stream keeps its default value.
        /// </summary>
        public virtual void ObjectDeserializing()
        {
            InitializeDefaultValues();
        }

        #endregion

        #region IPersistSerializationEvents Members

        public virtual void ObjectSerializing()
        {
            // Moves legacy list content into the array before writing, because the list field is
            // not serialized.
            if (d == null && list != null && list.Count > 0)
            {
                AddRange(list);
            }

            if (d != null)
            {
                // An empty, zero-length array is stored as null, which Count, GetEnumerator and
                // the sorts all treat as empty.
                if (Size == 0 && d.Length == 0)
                {
                    d = null;
                    return;
                }

                // Drops spare capacity so that only live items are written.
                TrimToSize();
            }
        }

        public virtual void ObjectSerialized()
        {
        }
        #endregion

        #region data array access functions
        /// <summary>
        /// Growth goes from 4 slots to 9 to 19 (length * 2 + 1), so adding is amortized constant
        /// time.
        /// </summary>
        private void ensureCapacityToAddOne()
        {
            if (d == null)
            {
                d = new object[4];
            }

            // Only grows when full; Size is always less than or equal to Data.Length at this
            // point.
            if (Size == Data.Length)
            {
                object[] newData = new object[Data.Length * 2 + 1];
                Data.CopyTo(newData, 0);
                Data = newData;
            }
        }

        private object[] Data
        {
            get
            {
                // Migrates the legacy list first. Otherwise it creates a zero-length array when d
                // is null, so reads never see null.
                if (d == null && !_checkMigrateLegacyList())
                {
                    // Size is 0 whenever d is null after Clear, so this is normally an empty
                    // array.
                    d = new object[Size];
                }
                return d;
            }
            set
            {
                d = value;
            }
        }

        private int Size
        {
            get
            {
                return s;
            }
            set
            {
                s = value;
            }
        }

        /// <summary>
        /// Returns true only when legacy items were moved; the list is then dropped so the move
        /// runs once.
        /// </summary>
        private bool _checkMigrateLegacyList()
        {
            if (d == null && list != null && list.Count > 0)
            {
                AddRange(list);
                list = null;
                return true;
            }
            return false;
        }

        [Browsable(false)]
        public int Count
        {
            get
            {
                // Count has to migrate first, or items held in the legacy list would report a
                // count of zero.
                _checkMigrateLegacyList();
                return Size;
            }
        }

        #region helpers
        /// <summary>Sorts all inner objects in place, in the "natural" order defined by IComparable.</summary>
        public void Sort()
        {
            if (d != null)
            {
                // Trimming first means the sort does not put the trailing null slots among the
                // items.
                TrimToSize();
                Array.Sort(Data);
            }
        }
        /// <summary>Sorts all inner objects in place, by the sort functor.</summary>
        public void Sort(IComparer c)
        {
            if (d != null)
            {
                TrimToSize();
                Array.Sort(Data, c);
            }
        }

        /// <summary>Sorts all inner objects in place, in the "natural" order defined by IComparable.</summary>
        public void StableSort()
        {
            StableSort(System.Collections.Comparer.Default);
        }

        /// <summary>Sorts all inner objects in place, by the sort functor.</summary>
        public void StableSort(IComparer comparer = null)
        {
            // Insertion sort: items that compare equal keep their order, at O(n^2) cost. For
            // example, with [B1, A, B2] and B1 equal to B2, the result is [A, B1, B2].
            comparer = comparer ?? System.Collections.Comparer.Default;
            if (d != null)
            {
                TrimToSize();
                for (int i = 1; i < Data.Length; i++)
                {
                    for (int j = i; j > 0; j--)
                    {
                        // Strictly greater is the only case that swaps, which is what keeps the
                        // sort stable.
                        if (comparer.Compare(Data[j - 1], Data[j]) <= 0)
                            break;
                        var swap = Data[j - 1];
                        Data[j - 1] = Data[j];
                        Data[j] = swap;
                    }
                }
            }
        }

        /// <summary>Sorts all inner objects in place, by the sort delegate.</summary>
        public void Sort(Comparison<object> comparison)
        {
            if (d != null)
            {
                TrimToSize();
                Array.Sort(Data, comparison);
            }
        }
        #endregion
        #endregion

        #region Properties helpers
        /// <summary>The "inner list of properties" that will be operated on in the Clear function </summary>
        protected IPropertiesBase InnerList
        {
            // The collection acts as its own inner and outer list, so both go through the same
            // hooks.
            get { return this; }
        }

        /// <summary>The "outer list of properties" that will be operated on in the Add, Remove, etc. functions </summary>
        protected IList List
        {
            get { return this; }
        }
        #endregion

        #region Clear
        /// <summary>Clears out all of the contained properties, but leaves the reference object intact</summary>
        public void Clear()
        {
            // OnClear runs before the data is dropped, so overrides can still read the items.
            OnClear();

            // Setting Data to null and Size to 0 together returns the collection to the empty
            // state used by GetEnumerator.
            Data = null;
            Size = 0;

            OnClearComplete();
        }
        #endregion

        #region Remove At
        /// <summary>Removes the object from the PropertiesBase</summary>
        public void RemoveAt(int index)
        {
            if (index < 0 || index >= Count)
            {
                throw (new ArgumentOutOfRangeException("index"));
            }

            // Validation runs on the stored value, so a null slot would throw
            // ArgumentNullException.
            object val = Data[index];
            OnValidate(val);
            OnRemove(index, val);

            Data[index] = null;

            // Shifts later items down one place and nulls each old slot, so no reference stays
            // past Size.
            for (int i = index + 1; i < Size; i++)
            {
                Data[i - 1] = Data[i];
                Data[i] = null;
            }
            Size--;

            OnRemoveComplete(index, val);
        }
        #endregion

        /// <summary>
        /// Reallocates to exactly Size slots; GetEnumerator, CopyTo and the sorts rely on this.
        /// </summary>
        private void TrimToSize()
        {
            if (d != null && Size != d.Length)
            {
                object[] newData = new object[Size];
                for (int i = 0; i < Size; i++)
                {
                    newData[i] = Data[i];
                }

                Data = newData;
            }
        }

        #region Properties

        #region IList Members
        [Browsable(false)]
        bool System.Collections.IList.IsReadOnly
        {
            // Reading Data here can create an empty array or migrate the legacy list as a side
            // effect.
            get { return Data.IsReadOnly; }
        }

        [Browsable(false)]
        bool System.Collections.IList.IsFixedSize
        {
            get { return false; }
        }
        #endregion

        #region ICollection Members
        [Browsable(false)]
        bool System.Collections.ICollection.IsSynchronized
        {
            get { return Data.IsSynchronized; }
        }

        [Browsable(false)]
        object System.Collections.ICollection.SyncRoot
        {
            get { return Data.SyncRoot; }
        }

        void System.Collections.ICollection.CopyTo(Array array, int index)
        {
            TrimToSize();
            Data.CopyTo(array, index);
        }

        [Browsable(false)]
        object System.Collections.IList.this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                {
                    throw (new ArgumentOutOfRangeException("index"));
                }

                return Data[index];
            }

            set
            {
                if (index < 0 || index >= Count)
                {
                    throw (new ArgumentOutOfRangeException("index"));
                }

                OnValidate(value);

                object oldValue = Data[index];
                OnSet(index, oldValue, value);
                Data[index] = value;
                OnSetComplete(index, oldValue, value);
            }
        }

        bool System.Collections.IList.Contains(object val)
        {
            return List.IndexOf(val) > -1;
        }

        int System.Collections.IList.IndexOf(object val)
        {
            for (int i = 0; i < Size; i++)
            {
                // Compares by reference, not with Equals, so an equal but separate object is not
                // found.
                if (Data[i] == val)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>Adds a new object to the end of the array, extending its length.</summary>
        int System.Collections.IList.Add(object value)
        {
            OnValidate(value);
            // Index passed to OnInsert is the end position, the same value as pos below.
            OnInsert(InnerList.Count, value);

            ensureCapacityToAddOne();

            int pos = Size;
            Data[pos] = value;

            // OnInsertComplete runs after Size is incremented, so Count inside the hook includes
            // the new item.
            Size++;
            OnInsertComplete(pos, value);

            return pos;
        }

        /// <summary>Remove a particular inner object by reference.</summary>
        void System.Collections.IList.Remove(object value)
        {
            OnValidate(value);

            int index = List.IndexOf(value);
            if (index < 0)
            {
                throw (new ArgumentException("Value not found"));
            }

            // RemoveAt raises OnRemove and OnRemoveComplete itself, so overrides of these hooks
            // see them once for this call.
            RemoveAt(index);
        }

        /// <summary>Inserts an object at the specified position.</summary>
        /// <remarks>This operation will extend the array length by one, but may be very slow.</remarks>
        /// <param name="index">Index of the position before which the new object is insert.</param>
        /// <param name="value">Object instance to be inserted.</param>
        void System.Collections.IList.Insert(int index, object value)
        {
            if (index < 0 || index > Count)
            {
                throw (new ArgumentOutOfRangeException("index"));
            }

            OnValidate(value);
            OnInsert(index, value);

            // Always reallocates to exactly the new Size, so an insert costs O(n) whatever the
            // capacity.
            Size++;
            object[] newData = new object[Size];
            for (int i = 0; i < index; i++)
            {
                // Uses d directly, so d must not be null here unless index is 0 and Size was 0.
                newData[i] = d[i];
            }

            for (int i = index + 1; i < Size; i++)
            {
                newData[i] = d[i - 1];
            }
            newData[index] = value;

            Data = newData;

            OnInsertComplete(index, value);
        }
        #endregion

        #region IEnumerator stuff
        public IEnumerator GetEnumerator()
        {
            // A shared enumerator that yields nothing; no array is allocated for empty
            // collections.
            if (d == null)
                return nullDataEnumerator;
            else
            {
                // Trimming means the array enumerator yields only live items, with no trailing
                // nulls.
                TrimToSize();
                return Data.GetEnumerator();
            }
        }
        #endregion

        #region event operator handlers
        protected virtual void OnSet(int index, object oldValue, object newValue)
        {
        }

        protected virtual void OnInsert(int index, object value)
        {
        }

        protected virtual void OnClear()
        {
        }

        protected virtual void OnRemove(int index, object value)
        {
        }

        /// <summary>
        /// The base rule rejects null items; overrides that add checks should keep this one.
        /// </summary>
        protected virtual void OnValidate(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
        }
        #endregion

        #region event operator complete handlers
        protected virtual void OnSetComplete(int index, object oldValue, object newValue)
        {
        }

        protected virtual void OnInsertComplete(int index, object value)
        {
        }

        protected virtual void OnClearComplete()
        {
        }

        protected virtual void OnRemoveComplete(int index, object value)
        {
        }

        protected virtual void OnAddRangeComplete(ICollection addedCollection)
        {
        }
        #endregion

        #region AddRange
        /// <summary>
        /// Add a range to PropertiesBase's underlying object array.
        /// </summary>
        /// <param name="c">Range of objects to be added.</param>
        public void AddRange(ICollection c)
        {
            // The new array has exactly the needed length, with no spare capacity, and the items
            // go after the current live ones.
            object[] newData = new object[Size + c.Count];

            if (d != null)
            {
                Array.Copy(d, 0, newData, 0, Size);
            }
            c.CopyTo(newData, Size);
            d = newData;

            Size += c.Count;

            // AddRange skips OnValidate and the insert hooks, so null items can get in this way.
            // Only OnAddRangeComplete is raised.
            OnAddRangeComplete(c);
        }
        #endregion

        #region Debug Helpers

        /// <summary>
        /// Validates that all of our child members have the FlyweightApproved attribute.
        /// This is only useful to check design-time, when new member types are added.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugOnly_ValidateCanHaveChildren()
        {
            Attribute.GetCustomAttribute(this.GetType(), typeof(FlyweightApprovedAttribute));
        }

        #endregion

        /// <summary>
        /// Returns a deep copy of the object
        /// </summary>
        /// <remarks>
        /// Use this member function rather than the ICloneable implementation
        /// of the class for which this base class is derived from.  That one
        /// is just the base object and does not do a deep copy.
        /// </remarks>
        public virtual object Clone()
        {
            // MemberwiseClone shares the backing array with the original, so overrides should go
            // through the copy constructor to get a separate array.
            return MemberwiseClone();
        }

        /// <summary>
        /// Update the Display properties objects (the actual displayed properties) based on these
        /// settings.
        /// </summary>
        /// <param name="idp">The diplayed properties object.</param>
        public virtual void Update(IDisplayPropertiesBase idp)
        {
        }

        #region indexers and extra properties
        /// <summary>Insert a certain PropertiesBase object into a specified location within the PropertiesBase array</summary>
        public virtual void Insert(int index, PropertiesBase pb)
        {
            List.Insert(index, pb);
        }

        /// <summary>Adds a PropertiesBase object to the collection by assigning the input parameter value to the List object.</summary>
        public virtual int Add(PropertiesBase a)
        {
            return List.Add(a);
        }

        /// <summary>Adds a PropertiesBase object to the first position of the collection by assigning the input parameter value to the InnerList object.</summary>
        /// <param name="pb">The PropertiesBase object to be added</param>
        public virtual void AddFirst(PropertiesBase pb)
        {
            InnerList.Insert(0, pb);
        }

        /// <summary>
        /// Gets the item that is stored in the PropertiesBase member with corresponding index.
        /// </summary>
        /// <param name="index">The index of the PropertiesBase member to get the item from.</param>
        /// <returns>PropertiesBase-the item that has a corresponding index to the method</returns>
        /// <remarks>This method is the used by the Indexer method.</remarks>
        public virtual PropertiesBase GetItem(int index)
        {
            // Returns null instead of throwing for an out-of-range index; the setter of this[]
            // throws.
            if (index >= 0 && index < List.Count)
                return (PropertiesBase)List[index];

            return null;
        }

        /// <summary>
        /// Builds an indexer method for the IndexPropertiesBase class.
        /// </summary>
        /// <param name="index">The index of the PropertiesBase member to get the item from.</param>
        /// <returns>PropertiesBase-the item that has a corresponding index to the method</returns>
        /// This method calls another method named GetItem(index).
        /// <see>PropertiesBase this[int index]</see>
        public virtual PropertiesBase this[int index]
        {
            get
            {
                return GetItem(index);
            }
            set
            {
                List[index] = value;
            }
        }
        #endregion

        /// <summary>Remove a particular object reference from this collection of PropertiesBase's.</summary>
        public void Remove(PropertiesBase props)
        {
            int index = 0;
            // Enumerating trims the array first, so the index found here matches the positions
            // RemoveAt uses.
            foreach (PropertiesBase child in this)
            {
                if (child == props)
                {
                    RemoveAt(index);
                    break;
                }
                index++;
            }
        }

        public virtual bool ReOrderChild(PropertiesBase childToMove, int fromIndex, int toIndex )
        {
            bool moveSuccess = false;
            if (childToMove != null && List.Contains(childToMove))
            {
                // Moving forward inserts after toIndex before removing, so fromIndex still points at
                // the original entry. Both operations end up with the child at toIndex.
                if (fromIndex < toIndex)
                {
                    List.Insert(toIndex + 1, childToMove);
                    List.RemoveAt(fromIndex);
                }
                else if (fromIndex > toIndex)
                {
                    List.RemoveAt(fromIndex);
                    List.Insert(toIndex, childToMove);
                }
                // Reports success when from and to are equal even though nothing moves. The
                // indexes are not checked against the child's real position.
                moveSuccess = true;
            }
            return moveSuccess;
        }

        #region private members
        public static bool SortNonBrowsableProperties = false;

        private sealed class NullDataEnumerator : System.Collections.IEnumerator, ICloneable
        {
            internal NullDataEnumerator()
            {
            }
            public object Clone()
            {
                return MemberwiseClone();
            }

            public bool MoveNext()
            {
                return false;
            }

            public object Current
            {
                get
                {
                    throw (new InvalidOperationException("Nothing to Enumerate!"));
                }
            }

            public void Reset()
            {
                // don't need to do anything on reset
            }
        }
        /// <summary>
        /// Safe to share because the enumerator holds no state.
        /// </summary>
        private static NullDataEnumerator nullDataEnumerator = new NullDataEnumerator();
        #endregion
        #endregion
    }
}
