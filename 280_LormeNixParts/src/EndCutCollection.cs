/*
 * Holds the six end-cut lines of a truss part, split between two CutEnd objects: indices 0 to 2
 * map to End1's cuts and 3 to 5 to End2's. The LineLocn indexer, StartCuts, EndCuts and both
 * enumerators all go through the integer indexer. That indexer returns null for a missing end or
 * an out-of-range index. Clone and Copy duplicate the CutEnd objects rather than sharing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.FabricatedItems;
using LormeNix.Pieces;

namespace LormeNix.Parts
{
    [Serializable]
    public class EndCutCollection 
        : IEndCutCollection
        , IEnumerable<MLine>
        , ICloneable 
    {
        #region Data Members

        /// <summary>
        /// Holds the start cuts at indices 0 to 2. While null, those indices read as null and
        /// writes to them are ignored.
        /// </summary>
        private CutEnd end1;
        /// <summary>
        /// Holds the cuts at indices 3 to 5, with the same null behaviour as end1.
        /// </summary>
        private CutEnd end2;

        #endregion

        #region Properties

        public CutEnd End1
        {
            get { return this.end1; }
            set { this.end1 = value; }
        }

        public CutEnd End2
        {
            get { return this.end2; }
            set { this.end2 = value; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Creates a new instance of EndCutCollection with enough end cuts for a truss part.
        /// </summary>
        public EndCutCollection()
        {
            // The collection starts with both ends null, so every index reads null until End1 or
            // End2 is assigned.
            this.InitEndCuts();
        }

        #endregion

        #region Methods
        
        public void InitEndCuts()
        {
            End1 = null;
            End2 = null;

            for (int i = 0; i < Count; i++)
            {
                this[i] = null;
            }
        }

        #endregion

        #region Indexers

        /// <summary>
        /// Indexer for the members
        /// </summary>
        /// <param name="i">Index Requested</param>
        /// <returns>Member at the Index Requested</returns>
        public MLine this[int i]
        {
            get
            {
                // Each end owns half of the six cuts, so iTotalCuts is 3. For example, i = 4 fails
                // the End1 test (4 >= 3) and reads End2.EndCuts[4 - 3], which is End2.EndCuts[1];
                // i = 6 or -1 returns null.
                int iTotalCuts = endCutCount / 2;

                if ((this.End1 != null) && (0 <= i && iTotalCuts > i))
                {
                    return this.End1.EndCuts[i];
                }
                else if (this.End2 != null && iTotalCuts <= i && endCutCount > i)
                {
                    return this.End2.EndCuts[i - iTotalCuts];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // The setter uses the same split as the getter; a write to an out-of-range index
                // or to a null end is dropped without error.
                int iTotalCuts = endCutCount / 2;

                if ((this.End1 != null) && (0 <= i && iTotalCuts > i))
                {
                    this.End1.EndCuts[i] = value;
                }
                else if (this.End2 != null && iTotalCuts <= i && endCutCount > i)
                {
                    this.End2.EndCuts[i - iTotalCuts] = value;
                }
            }
        }

        public MLine this[FabricatedItems.LineLocn locn]
        {
            // The LineLocn value is cast to its integer and routed through the same 0-to-5 layout.
            get { return this[(int) locn]; }
            set { this[(int) locn] = value; }
        }

        #endregion

        #region IEndCutCollection Implementation

        public IEnumerable<MLine> StartCuts()
        {
            // This is an iterator, so values are read during enumeration, not when StartCuts is
            // called.
            for (int index = 0; index < endCutCount / 2; index++)
            {
                yield return this[index];
            }
        }

        public IEnumerable<MLine> EndCuts()
        {
            for (int index = endCutCount / 2; index < endCutCount; index++)
            {
                yield return this[index];
            }
        }

        public object Clone()
        {
            EndCutCollection endCuts = (EndCutCollection)this.MemberwiseClone();

            // MemberwiseClone would leave both copies sharing the CutEnd objects, so each end is
            // cloned and edits to the new collection's cuts do not reach this one.
            endCuts.End1 = End1 == null ? null : (CutEnd) End1.Clone();
            endCuts.End2 = End2 == null ? null : (CutEnd) End2.Clone();

            return endCuts;
        }

        public void Copy(EndCutCollection from)
        {
            if (from == null || ReferenceEquals(this, from)) return;

            // An existing CutEnd is reused and refilled and a missing one is created. The end
            // becomes null when the source's is null, and then the ?. skips the copy.
            End1 = from.End1 == null ? null : End1 ?? new CutEnd();
            End1?.Copy(from.End1);

            End2 = from.End2 == null ? null : End2 ?? new CutEnd();
            End2?.Copy(from.End2);
        }

        public int Count
        {
            get { return endCutCount; }
        }

        #endregion

        #region IEnumerator implementation

        public IEnumerator<MLine> GetEnumerator()
        {
            for (int index = 0; index < endCutCount; index++)
            {
                yield return this[index];
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            for (int i = 0; i < endCutCount; i++)
            {
                yield return this[i];
            }
        }

        #endregion

        /// <summary>
        /// Six cuts in total, three per end; Count, the indexer split and all iterators derive from
        /// this value.
        /// </summary>
        static private readonly int endCutCount = 6;
    }
}
