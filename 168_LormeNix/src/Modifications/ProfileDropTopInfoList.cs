/*
 * Wraps an ExtendedList of ProfDropTopInfo with index access, add, insert, remove and clear. The
 * constructor and Clear each leave exactly one default entry, so after either one Count is 1 and
 * UpperBound is 0; RemoveAt can still empty the list. Clone and both Copy methods duplicate
 * entries.
 */
using System;
using LormeNix.Defaults;

namespace LormeNix.Modifications
{
    /// <summary>
    /// This class provides information of the element and whether or not the attribute is on or off
    /// </summary>
    [Serializable]
    public class ProfileDropTopInfoList : ICloneable
    {
        #region Private Members

        private ExtendedList<ProfDropTopInfo> ProfDropTopInfos = new ExtendedList<ProfDropTopInfo>();
        #endregion Private Members

        #region Public Properties

        public ProfDropTopInfo this[int Index]
        {
            get { return ProfDropTopInfos[Index]; }
            set { ProfDropTopInfos[Index] = value; }
        }

        public void Add(ProfDropTopInfo pdti)
        {
            ProfDropTopInfos.Add(pdti);
        }

        public int Count
        {
            get { return ProfDropTopInfos.Count; }
        }

        public int UpperBound
        {
            // Gives 0 after construction or Clear, and -1 when no entries remain, for example
            // after RemoveAt(0) on a new list.
            get { return Count - 1; }
        }
        public void RemoveAt(int iIndex)
        {
            ProfDropTopInfos.RemoveAt(iIndex);
        }
        public void Insert(int iIndex, ProfDropTopInfo pdti)
        {
            ProfDropTopInfos.Insert(iIndex, pdti);
        }
        public void Clear()
        {
            ProfDropTopInfos.Clear();
            // Re-adds the default entry so that index 0 is still valid after clearing.
            ProfDropTopInfos.Add(new ProfDropTopInfo());
        }

        #endregion Public Properties

        #region Constructor

        public ProfileDropTopInfoList()
        {
            ProfDropTopInfos.Add(new ProfDropTopInfo());
        }

        #endregion Constructor


        public void Copy(int dest, int src)
        {
            // Both indexes must exist; because ProfDropTopInfo holds only values, later changes to
            // either entry do not affect the other.
            this[dest] = (ProfDropTopInfo)(this[src].Clone());
        }

        #region IClonable Methods

        /// <summary>
        /// Shallow Copy Method which returns an shallow copy of the current instance.
        /// </summary>
        /// <returns>Shallow Copy of the current instance</returns>
        public object Clone()
        {
            ProfileDropTopInfoList clone = (ProfileDropTopInfoList)this.MemberwiseClone();
            // Gives the clone the list returned by ExtendedList.Clone instead of the reference
            // that MemberwiseClone copied.
            clone.ProfDropTopInfos = (ExtendedList<ProfDropTopInfo>)this.ProfDropTopInfos.Clone();
            return clone;
        }

        public virtual void Copy(ProfileDropTopInfoList from)
        {
            if (from == null || this == from)
                return;

            // Copying of the entries is left to ExtendedList.Copy; the method returns early for
            // null or for this same list.
            this.ProfDropTopInfos.Copy(from.ProfDropTopInfos);
        }

        #endregion
    }
}
