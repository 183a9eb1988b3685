using System;
using System.Collections.Generic;
using LormeNix.Defaults;

namespace LormeNix.Modifications
{
    /// <summary>
    /// This represents the List of points on the Attic Profile, that are created as per the User Inputs.
    /// </summary>
    [Serializable]
    public class ProfAtticPointsList
    {
        #region Private Members

        private ExtendedList<ProfAtticSegPoints> ProfAtticSegPointsInfos = new ExtendedList<ProfAtticSegPoints>();
        #endregion Private Members

        #region Public Properties


        public ProfAtticSegPoints this[int Index]
        {
            get { return ProfAtticSegPointsInfos[Index]; }
            set { ProfAtticSegPointsInfos[Index] = value; }
        }

        public void Add(ProfAtticSegPoints paspoint)
        {
            ProfAtticSegPointsInfos.Add(paspoint);
        }

        public int Count
        {
            get { return ProfAtticSegPointsInfos.Count; }
        }

        public int UpperBound
        {
            get { return Count - 1; }
        }
        public void RemoveAt(int iIndex)
        {
            ProfAtticSegPointsInfos.RemoveAt(iIndex);
        }
        public void Insert(int iIndex, ProfAtticSegPoints paspoint)
        {
            ProfAtticSegPointsInfos.Insert(iIndex, paspoint);
        }
        public void Clear()
        {
            ProfAtticSegPointsInfos.Clear();
        }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Starts with one default entry, so a new list has a Count of 1 and index 0 is valid.
        /// </summary>
        public ProfAtticPointsList()
        {
            ProfAtticSegPointsInfos.Add(new ProfAtticSegPoints());
        }

        #endregion Constructor


        /// <summary>
        /// Replaces the destination with a clone of the source; the point objects inside are still
        /// shared.
        /// </summary>
        public void Copy(int dest, int src)
        {
            this[dest] = (ProfAtticSegPoints)(this[src].Clone());
        }
        /// <summary>
        /// This function creates a copy of the ProfAtticPointsList passed to it.
        /// </summary>
        /// <param name="from">ProfAtticPointsList type of Parameter to copy.</param>
        public void Copy(ProfAtticPointsList from)
        {
            if (from == null || this == from)
                return;

            // Copies content through ExtendedList.Copy, keeping this list instance so existing
            // references to it stay valid.
            this.ProfAtticSegPointsInfos.Copy(from.ProfAtticSegPointsInfos);
        }

        #region IClonable Methods

        /// <summary>
        /// Shallow Copy Method which returns an shallow copy of the current instance.
        /// </summary>
        /// <returns>Shallow Copy of the current instance</returns>
        public object Clone()
        {
            ProfAtticPointsList clone = (ProfAtticPointsList)this.MemberwiseClone();
            // The clone gets its own list; whether each entry is copied depends on
            // ExtendedList.Clone.
            clone.ProfAtticSegPointsInfos = (ExtendedList<ProfAtticSegPoints>)this.ProfAtticSegPointsInfos.Clone();
            return clone;
        }
        #endregion
    }
}
