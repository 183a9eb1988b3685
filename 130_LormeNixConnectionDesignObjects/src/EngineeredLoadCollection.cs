/*
 * Wraps a private List of EngineeredLoad and exposes add, insert, index and copy operations as an
 * ICollection over it. Loads added by Add, AddRange, Insert or the ICollection constructor are
 * stored by reference, so the collection shares them with the caller. Only CreateCopy builds new
 * EngineeredLoad objects. Enumeration, ToList and both CopyTo methods all read the same underlying
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Represents a collection of engineered loads.
    /// </summary>
    [Serializable]
    [XmlRepresentable]
    public class EngineeredLoadCollection : ICollection
    {
        /// <summary>
        /// Replaced when the capacity constructor runs; every other member works on this one list.
        /// </summary>
        private List<EngineeredLoad> _lormenixEngineeredLoads = new List<EngineeredLoad>();

        public EngineeredLoadCollection()
        {
        }

        public EngineeredLoadCollection(ICollection collection)
        {
            if (collection == null) { throw new ArgumentNullException("collection"); }

            // foreach casts each element to EngineeredLoad, so a collection holding any other type
            // throws InvalidCastException part way through, after the earlier loads were added.
            foreach (EngineeredLoad load in collection)
            {
                _lormenixEngineeredLoads.Add(load);
            }
        }

        public EngineeredLoadCollection(int capacity)
        {
            _lormenixEngineeredLoads = new List<EngineeredLoad>(capacity);
        }

       public void Insert(int index, EngineeredLoad load)
       {
           _lormenixEngineeredLoads.Insert(index, load);
       }

        /// <summary>
        /// params lets callers pass any number of loads, including none, which adds nothing.
        /// </summary>
        public void Add(params EngineeredLoad[] values)
        {
            foreach (EngineeredLoad load in values)
            {
                _lormenixEngineeredLoads.Add(load);
            }
        }

        public void AddRange(EngineeredLoadCollection values)
        {
            // Reads the other collection's private list through the private property and appends
            // its loads in order, sharing the same instances.
            _lormenixEngineeredLoads.AddRange(values.LormenixEngineeredLoads);
        }

        private List<EngineeredLoad> LormenixEngineeredLoads
        {
            get { return _lormenixEngineeredLoads; }
            set { _lormenixEngineeredLoads = value; }
        }

        [XmlElement]
        public EngineeredLoad this[int index]
        {
            // Read-only and passed straight to List, so an index outside 0..Count-1 throws
            // ArgumentOutOfRangeException rather than clamping as ConnectorRecordCollection does.
            get { return _lormenixEngineeredLoads[index]; }
        }

        public int Count
        {
            get { return _lormenixEngineeredLoads.Count; }
        }

        [XmlElement]
        public bool IsEmpty
        {
            get { return (_lormenixEngineeredLoads.Count == 0); }
        }

        public static EngineeredLoadCollection CreateCopy(EngineeredLoadCollection copyLormenixEngineeredLoadCollection)
        {
            // A null source gives an empty collection rather than null.
            if (copyLormenixEngineeredLoadCollection == null) { return new EngineeredLoadCollection(); }

            // Keeps the source's capacity and fills the new collection with copies made by the
            // EngineeredLoad copy constructor, so every copied load has a new Guid.
            EngineeredLoadCollection copy = new EngineeredLoadCollection(copyLormenixEngineeredLoadCollection.Capacity);
            foreach (EngineeredLoad load in copyLormenixEngineeredLoadCollection) { copy.Add(new EngineeredLoad(load)); }

            return copy;
        }

        public int Capacity
        {
            get { return _lormenixEngineeredLoads.Capacity; }
        }

        #region ICollection Members

        /// <summary>
        /// Reports false, as nothing here locks; SyncRoot returns this instance, so callers that lock on SyncRoot share one lock.
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        public void Clear()
        {
            LormenixEngineeredLoads.Clear();
        }

        void ICollection.CopyTo(Array array, int index)
        {
            // This untyped CopyTo ignores a null array, while the typed overload below passes null
            // on to List.CopyTo, which throws ArgumentNullException.
            if (array == null) { return; }
            EngineeredLoad[] allEngineeredLoads = _lormenixEngineeredLoads.ToArray();
            Array.Copy(allEngineeredLoads, 0, array, index, allEngineeredLoads.Length);
        }

        public void CopyTo(EngineeredLoad[] array, int index)
        {
            _lormenixEngineeredLoads.CopyTo(array, index);
        }

        #endregion

        public List<EngineeredLoad> ToList()
        {
            // Returns a new list, so adding or removing there leaves this collection alone, though
            // the loads themselves are shared.
            return new List<EngineeredLoad>(_lormenixEngineeredLoads);
        }

        /// <summary>
        /// Gets the enumerator.
        /// Required by the .NET framework to support foreach over all elements in a collection
        /// </summary>
        public IEnumerator<EngineeredLoad> GetEnumerator()
        {
            // Reads by index and checks Count on each step, so loads appended during a loop are
            // also visited, rather than raising the exception that List's own enumerator would.
            for (int index = 0; index < _lormenixEngineeredLoads.Count; index++)
            {
                yield return _lormenixEngineeredLoads[index];
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
