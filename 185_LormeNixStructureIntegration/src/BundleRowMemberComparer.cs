using System;
using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Structure.Integration
{
    /// <summary>
    /// Orders the members of a bundle row. The framing model export (ModelExtractor) sorts a row's
    /// members into entity order to number each member's place in the row (1 the first).
    /// </summary>
    internal class BundleRowMemberComparer : IComparer<IBundleRowMember>
    {
        /// <summary>The orders a row's members can be put in.</summary>
        internal enum SortType
        {
            /// <summary>
            /// The members' order along the row: by where each starts in the row, the nearest
            /// first.
            /// </summary>
            EntityOrder,
        }

        private readonly SortType sortType;

        public BundleRowMemberComparer(SortType sortType)
        {
            this.sortType = sortType;
        }

        public int Compare(IBundleRowMember x, IBundleRowMember y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            // A missing member sorts before any member.
            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            switch (this.sortType)
            {
                case SortType.EntityOrder:
                default:
                    int byStart = x.Start.CompareTo(y.Start);
                    // Members that start at the same place keep a fixed order, by their IDs.
                    return byStart != 0 ? byStart : x.ID.CompareTo(y.ID);
            }
        }
    }
}
