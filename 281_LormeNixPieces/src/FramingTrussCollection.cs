/*
 * Holds framing trusses in a list whose indexer clamps reads and appends on out-of-range writes,
 * and finds trusses by ID or by reference. The sized constructor fills the list with null slots,
 * so the lookups must tolerate null entries.
 */
using System;
using LormeNix.Defaults;

namespace LormeNix.Pieces
{
    [Serializable]
    public class FramingTrussCollection : ExtendedList<FramingTruss>, ICloneable 
	{
        #region Construction

        public FramingTrussCollection()
        {
        }
		public FramingTrussCollection( int size )
		{
            Initialize(size);
		}
        /// <summary>
        /// Clears first, so the list ends with exactly size null entries; a size of zero or less
        /// leaves it empty.
        /// </summary>
        private void Initialize(int size)
        {
            Clear();

            for (int i = 0; i < size; i++ )
            {
                Add(null);
            }
        }

        #region Element Property

        /// <summary>
        /// Reads clamp the index: with three entries, index 5 returns entry 2 and index -1 returns
        /// entry 0, and an empty list returns null. Writes outside the range, such as index 5 with
        /// three entries, append instead of replacing.
        /// </summary>
        public new FramingTruss this[int index]
        {
            get { return (Count > 0 ? base[boundIndex(index)] : null); }
            set
            {
                if (0 <= index && index < Count)
                {
                    base[boundIndex(index)] = value;
                }
                else
                {
                    Add(value);
                }
            }
        }
        private int boundIndex(int index)
        {
            return (index <= 0 ? 0 : (index >= Count ? Count - 1 : index));
        }

        #endregion Element Property
        #endregion Construction

        public FramingTruss GetTruss( Guid trussID )
        {
            FramingTruss truss = null;

            if ( trussID != Guid.Empty )
            {
                // The loop stops at the first match, so with duplicate IDs the earliest truss is
                // returned, and no match gives null.
                for( int i = 0; i < this.Count && truss == null; i++ )
                {
                    // Null slots, such as those from the sized constructor, are skipped.
                    if ( this[i] != null && this[i].ID == trussID )
                    {
                        truss = this[i];
                    }
                }
            }

            return( truss );
        }

        /// <summary>
        /// Matches by reference, returning the first position, or -1 when the argument is null or
        /// not in the list.
        /// </summary>
        public int GetIndex(FramingTruss framingTruss)
        {
            int index = -1;
            if (framingTruss != null)
            {
                for (int i = 0; i < this.Count && index == -1; i++)
                {
                    if (this[i] == framingTruss)
                    {
                        index = i;
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// Gives the same result as GetIndex for every input.
        /// </summary>
        public int FindTrussIndex(FramingTruss framingTruss)
        {
            int index = -1;
            if(framingTruss != null)
            {
                for (int i = 0; i < this.Count && index == -1; i++)
                {
                    if (this[i] == framingTruss)
                    {
                        index = i;
                    }
                }
            }
            return index;
        }
    }
}
