using System;
using System.Collections;
using System.Collections.Generic;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Collection of output records.
    /// </summary>
    [Serializable]
    [XmlRepresentable]
    public class FixingRecordCollection : List<FixingDesignRecord>, IFixingRecordCollection, ICloneable
    {
        public FixingRecordCollection()
        {
        }

        /// <summary>
        /// The interface indexer reads base[index] directly. An out-of-range index throws here,
        /// unlike the clamping class indexer.
        /// </summary>
        IFixingDesignRecord IFixingRecordCollection.this[int index]
        {
            get
            {
                return base[index];
            }
        }

        /// <summary>
        /// Yields through the class indexer. Index stays within 0..Count-1, so clamping never
        /// changes the item returned.
        /// </summary>
        IEnumerator<IFixingDesignRecord> IEnumerable<IFixingDesignRecord>.GetEnumerator()
        {
            for (int index = 0; index < Count; ++index)
            {
                yield return this[index];
            }
        }

        /// <summary>
        /// Shortened list indexer returning the fixing of a given index.
        /// </summary>
        /// <param name="index">
        /// List index of the fixing to retrieve.
        /// </param>
        /// <returns>
        /// Fixing with the given index.
        /// </returns>
        public virtual FixingDesignRecord this[int index]
        {
            get
            {
                // Clamps the index rather than throwing. With 3 records, -2 gives the record at
                // index 0 and 7 gives the record at index 2. The range check afterwards only
                // catches an empty list, where Count - 1 is -1 and null is returned.
                index = boundIndex(index);
                if (0 <= index && index < this.Count)
                {
                    return base[index];
                }

                return null;
            }
        }

        /// <summary>
        /// Ensures an input parameter stays within the boundary obtainable by the internal list.
        /// </summary>
        /// <param name="index">
        /// Input index to check.
        /// </param>
        /// <returns>
        /// Bound index given the input and internal list size.
        /// </returns>
        private int boundIndex(int index)
        {
            // A negative index maps to 0. An index at or past Count maps to Count - 1, which is -1
            // when the list is empty.
            if (index <= 0)
            {
                return 0;
            }

            if (index >= this.Count)
            {
                return this.Count - 1;
            }

            return index;
        }

        /// <summary>
        /// Copies values from the given FixingRecordCollection
        /// </summary>
        /// <param name="from">
        /// FixingRecordCollection to copy values from.
        /// </param>
        public void Copy(FixingRecordCollection from)
        {
            // A null source leaves the current contents untouched, but any other source replaces
            // them.
            if (from == null)
            {
                return;
            }

            this.Clear();

            foreach (FixingDesignRecord fromFdr in from)
            {
                // Each record is rebuilt through FixingDesignRecord.Copy, so the new list does not
                // share record objects with the source.
                FixingDesignRecord toFdr = new FixingDesignRecord();
                // A null entry in the source becomes an empty default record, because Copy ignores
                // a null source.
                toFdr.Copy(fromFdr);
                this.Add(toFdr);
            }
        }

        #region ICloneable implementation

        /// <summary>
        /// Clones every record deeply through FixingDesignRecord.Clone. Null entries are dropped,
        /// so the clone can have fewer items than the source.
        /// </summary>
        public object Clone()
        {
            var clone = new FixingRecordCollection();
            clone.Clear();
            foreach (var r in this)
            {
                if (r == null)
                    continue;

                clone.Add((FixingDesignRecord)r.Clone());
            }

            return clone;
        }

        #endregion
    }
}
