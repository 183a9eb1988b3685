/*
 * Holds a list of AlmedexDimension objects exposed as IDimensionCollection. Its indexer clamps an
 * out-of-range position to the nearest end instead of failing.
 */
using System;
using System.Collections.Generic;
using LormeNix.Defaults;

namespace LormeNix.TrussBase
{
    /// <summary>
    /// Describes a collection of IDimension objects.
    /// </summary>
    [Serializable]
    public abstract class AlmedexDimensionCollection : ExtendedList<AlmedexDimension>, IDimensionCollection
    {
        public AlmedexDimensionCollection() : base()
        { }

        IDimension IDimensionCollection.this[int index] => this[index];

        IEnumerator<IDimension> IEnumerable<IDimension>.GetEnumerator()
        {
            for (int index = 0; index < Count; ++index)
                yield return this[index];
        }

        public virtual IDimension this[int index]
        {
            get
            {
                // Any index below 0 reads item 0, and any index at or past Count reads the last
                // item: with three items, index −5 gives item 0 and index 7 gives item 2. Only an
                // empty list yields null.
                index = boundIndex(index);
                if (0 <= index && index < Count)
                {
                    return base[index];
                }
                return null;
            }
        }

        private int boundIndex(int index)
        {
            if (index <= 0)
                return 0;
            else if (index >= Count)
                return Count - 1;
            else
                return index;
        }
    }
}
