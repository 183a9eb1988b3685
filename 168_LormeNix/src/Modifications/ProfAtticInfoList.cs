/*
 * Wraps an ExtendedList of ProfAtticInfo with index access, add, insert, remove and clear, and
 * starts with no entries.
 */
using System;
using LormeNix.Defaults;

namespace LormeNix.Modifications
{
    [Serializable]
    public class ProfAtticInfoList
    {
        #region Private Members

        private ExtendedList<ProfAtticInfo> ProfAtticSegmentInfos = new ExtendedList<ProfAtticInfo>();
        #endregion Private Members

        #region Public Properties

        public ProfAtticInfo this[int Index]
        {
            get { return ProfAtticSegmentInfos[Index]; }
            set { ProfAtticSegmentInfos[Index] = value; }
        }

        public void Add(ProfAtticInfo psi)
        {
            ProfAtticSegmentInfos.Add(psi);
        }

        public int Count
        {
            get { return ProfAtticSegmentInfos.Count; }
        }
 
        public int UpperBound
        {
            // Gives -1 for an empty list.
            get { return Count - 1; }
        }
        public void RemoveAt(int iIndex)
        {
            ProfAtticSegmentInfos.RemoveAt(iIndex);
        }
        public void Insert(int iIndex, ProfAtticInfo psi)
        {
            ProfAtticSegmentInfos.Insert(iIndex, psi);
        }
        public void Clear()
        {
            ProfAtticSegmentInfos.Clear();
        }

        #endregion Public Properties

        #region Constructor

        public ProfAtticInfoList()
        {
        }

        #endregion Constructor


        public void Copy(int dest, int src)
        {
            // Both indexes must already exist. The entry at dest is replaced by a clone of the
            // entry at src, made by ProfAtticInfo.Clone, which also clones its segment and point
            // lists; with src equal to dest the entry is swapped for a copy of itself.
            this[dest] = (ProfAtticInfo)(this[src].Clone());
        }

        #region IClonable Methods

        /// <summary>
        /// Shallow Copy Method which returns an shallow copy of the current instance.
        /// </summary>
        /// <returns>Shallow Copy of the current instance</returns>
        public object Clone()
        {
            ProfAtticInfoList clone = (ProfAtticInfoList)this.MemberwiseClone();
            // Replaces the list reference that MemberwiseClone copied, so the clone holds the list
            // returned by ExtendedList.Clone rather than this one.
            clone.ProfAtticSegmentInfos = (ExtendedList<ProfAtticInfo>)this.ProfAtticSegmentInfos.Clone();
            return clone;
        }
        #endregion
    }
}
