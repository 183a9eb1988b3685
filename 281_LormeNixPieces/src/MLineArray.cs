/*
 * A list of MLine that can be indexed by int or by LineLocn. Indices out of range are clamped to
 * the first or last element instead of failing.
 */
using System;
using LormeNix.FabricatedItems;

namespace LormeNix.Pieces
{
    public class MLineArray : LormeNix.Defaults.ExtendedList<MLine>
    {
        public MLine this[LineLocn locn]
        {
            get { return this[(int)locn]; }
            set { this[(int)locn] = value; }
        }
        public new MLine this[int index]
        {
            get { return base[boundIndex(index)]; }
            set { base[(boundIndex(index))] = value; }
        }

        /// <summary>
        /// With three items, index -2 reads item 0 and index 5 reads item 2.
        /// </summary>
        int boundIndex(int index)
        {
            if (index < 0)
                return 0;
            if (index >= base.Count)
                return base.Count - 1;
            return index;
        }

        /// <summary>
        /// Each slot gets its own empty MLine, so no slot starts out null.
        /// </summary>
        public MLineArray(int iSize)
        {
            for (int i = 0; i < iSize; i++)
            {
                MLine mln = new MLine();
                this.Add(mln);
            }

        }
    }
}
