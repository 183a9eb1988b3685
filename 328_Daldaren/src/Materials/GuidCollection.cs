using System;
using System.Collections;
using System.Collections.Generic;

namespace Daldaren.Materials
    {
    /// <summary>
    /// collection of GUIDs
    /// </summary>
    public class GuidCollection : CollectionBase, IEnumerable<Guid>
        {

        #region Member Functions

        public GuidCollection()
            {
            }

        /// <summary>
        /// Add a guid to the collection and return index of added guid
        /// </summary>
        public int Add(Guid g)
            {
            // Returns the index the guid was stored at. Duplicates are accepted, so the same guid
            // can be stored at more than one index.
            return List.Add(g);
            }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when index is outside 0 to Count - 1.
        /// </summary>
        public Guid GetItem(int index)
            {
            return (Guid)List[index];
            }

        public Guid this[int index]
            {
            get
                {
                return this.GetItem(index);
                }
            }
        /// <summary>
        /// Check if a guid is in the collection
        /// </summary>
        public bool Contains(Guid g)
            {
            // Linear scan, so each lookup costs time proportional to Count.
            foreach(Guid gi in this)
                {
                if (gi == g)
                    return true;
                }
            return false;
            }

        /// <summary>
        /// Remove guid from the collection
        /// </summary>
        public bool Remove(Guid g)
            {
            // The index is counted alongside the loop so the first match can be removed by
            // position; only that first occurrence is removed.
            int i = 0;
            foreach(Guid gi in this)
                {
                if (gi == g)
                    {
                    // Returning straight after removal avoids going on with an enumerator over a
                    // list that has just changed.
                    this.RemoveAt(i);
                    return true;
                    }
                i++;
                }
            return false;
            }
        /// <summary>
        /// Generic GetEnumerator implementation
        /// </summary>
        public new IEnumerator<Guid> GetEnumerator()
            {
            // Hides the non-generic enumerator so foreach over this collection yields typed Guid
            // values without boxing casts at the call site.
            foreach(Guid g in InnerList)
                {
                yield return g;
                }
            }

        #endregion
        }
    }
