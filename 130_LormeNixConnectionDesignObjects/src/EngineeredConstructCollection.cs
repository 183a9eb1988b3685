/*
 * Keeps an ordered list of EngineeredConstruct objects behind ICollection and IEnumerable, with an
 * optional required strap length. Add, AddRange and the ICollection constructor share the given
 * construct instances. CreateCopy instead copies each construct with its copy constructor.
 * SortOnSkew reorders the list with EngineeredConstructsSkewComparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// A collection of EngineeredConstructs.
    /// </summary>
    [Serializable]
    public class EngineeredConstructCollection : ICollection, IEnumerable<EngineeredConstruct>
    {
        /// <summary>
        /// Null until set, and CreateCopy does not carry it over to the new collection.
        /// </summary>
        private float? _requiredStrapLength;
        private List<EngineeredConstruct> _lormenixEngineeredConstructs = new List<EngineeredConstruct>();

        #region Properties
        private List<EngineeredConstruct> LormenixEngineeredConstructs
        {
            get { return this._lormenixEngineeredConstructs; }
            set { this._lormenixEngineeredConstructs = value; }
        }

        public EngineeredConstruct this[int index]
        {
            get { return LormenixEngineeredConstructs[index]; }
        }

        public int Count
        {
            get { return LormenixEngineeredConstructs.Count; }
        }

        public int Capacity
        {
            get { return LormenixEngineeredConstructs.Capacity; }
        }

        public bool IsSynchronized
        {
            // Nothing here locks; SyncRoot is this instance, so callers that lock on it share one
            // stable lock.
            get { return false; }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        public float? RequiredStrapLength
        {
            get => _requiredStrapLength;
            set => _requiredStrapLength = value;
        }

        public bool HasConstructWithEmptyOverallCapacityLoadCollection
        {
            // True when at least one construct has no overall loads; the getter it calls creates
            // an empty load collection when that field is null.
            get { return _lormenixEngineeredConstructs.Exists(x => x.OverallConnectionLoads.IsEmpty); }
        }
        #endregion

        public EngineeredConstructCollection()
        {
        }

        /// <summary>
        /// Only another EngineeredConstructCollection is accepted; any other ICollection gets an
        /// ArgumentException, and the constructs are shared, not copied.
        /// </summary>
        public EngineeredConstructCollection(ICollection collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("Engineered Construct Collection");
            }

            EngineeredConstructCollection l_engineeredConstructCollection = collection as EngineeredConstructCollection;

            if (!(collection is EngineeredConstructCollection))
            {
                throw new ArgumentException("Engineered Construct Collection");
            }

            foreach (EngineeredConstruct construct in l_engineeredConstructCollection)
            {
                this.LormenixEngineeredConstructs.Add(construct);
            }
        }

        /// <summary>
        /// Replaces the default list with one preallocated to the given capacity; Count is still 0.
        /// </summary>
        public EngineeredConstructCollection(int capacity)
        {
            this.LormenixEngineeredConstructs = new List<EngineeredConstruct>(capacity);
        }

        /// <summary>
        /// Calling with no arguments adds nothing, and null entries are added as they are.
        /// </summary>
        public void Add(params EngineeredConstruct[] values)
        {
            foreach (EngineeredConstruct construct in values)
            {
                _lormenixEngineeredConstructs.Add(construct);
            }
        }

        /// <summary>
        /// The source's constructs are appended by reference, so both collections hold the same
        /// instances.
        /// </summary>
        public void AddRange(EngineeredConstructCollection values)
        {
            _lormenixEngineeredConstructs.AddRange(values.LormenixEngineeredConstructs);
        }

        /// <summary>
        /// A null source gives an empty collection; otherwise the new list gets the source's
        /// capacity and a copy of each construct in order.
        /// </summary>
        public static EngineeredConstructCollection CreateCopy(EngineeredConstructCollection copyLormenixEngineeredConstructCollection)
        {
            if (copyLormenixEngineeredConstructCollection == null)
            {
                return new EngineeredConstructCollection();
            }
            
            EngineeredConstructCollection l_engineeredConstructCollection = new EngineeredConstructCollection(copyLormenixEngineeredConstructCollection.Capacity);

            foreach (EngineeredConstruct construct in copyLormenixEngineeredConstructCollection)
            {
                l_engineeredConstructCollection.Add(new EngineeredConstruct(construct));
            }

            return l_engineeredConstructCollection;
        }

        public void SortOnSkew(SkewCompareMethod method)
        {
            // OrderBy is a stable sort, so constructs the comparer treats as equal keep their
            // earlier order; the field then holds a new list.
            this._lormenixEngineeredConstructs = this._lormenixEngineeredConstructs.OrderBy(c => c, 
                new EngineeredConstructsSkewComparer(method)).ToList();
        }

        public bool Contains(EngineeredConstruct engineeredConstruct)
        {
            return _lormenixEngineeredConstructs != null && _lormenixEngineeredConstructs.Contains(engineeredConstruct);
        }

        // Explicit ICollection implementation
        void ICollection.CopyTo(Array array, int index)
        {
            // A null array returns without copying anything or throwing.
            if (array == null)
            {
                return;
            }

            ((ICollection)_lormenixEngineeredConstructs).CopyTo(array, index);
        }

        public void CopyTo(EngineeredConstruct[] array, int index)
        {
            _lormenixEngineeredConstructs.CopyTo(array, index);
        }
        
        #region Enumerator
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Count is read on every step, so the loop runs over the list as it stands at each
            // iteration.
            for (int i = 0; i < _lormenixEngineeredConstructs.Count; i++)
            {
                yield return _lormenixEngineeredConstructs[i];
            }
        }

        public IEnumerator<EngineeredConstruct> GetEnumerator()
        {
            return _lormenixEngineeredConstructs.GetEnumerator();
        }
        #endregion
    }
}
