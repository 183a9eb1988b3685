/*
 * Maps member indices to rolling shear data, keeping the first entry added for each index.
 */
using System.Collections.Generic;
using System.Linq;
namespace LormeNix.DesignData
{
    public class TPIRollingShearDictionary
    {
        private Dictionary<int, TPIRollingShearData> _rsDataMap;

        #region constructor
        public TPIRollingShearDictionary()
        {
            _rsDataMap = new Dictionary<int, TPIRollingShearData>();
        }
        #endregion

        #region public static methods
        public static TPIRollingShearDictionary CreateNewTPIRollingShearDictionary()
        {
            return new TPIRollingShearDictionary();
        }
        #endregion

        #region public methods
        public void AddData(int mbrIndex, TPIRollingShearData data)
        {
            if (RSData.ContainsKey(mbrIndex))
            {
                return;
            }
            RSData.Add(mbrIndex, data);
        }

        public int NumItems()
        {
            return RSData.Count;
        }

        /// <summary>
        /// A missing index returns a new default object that is not stored. Changes to it are lost,
        /// and a later call returns another fresh one.
        /// </summary>
        public TPIRollingShearData GetData(int mbrIndex)
        {
            if (RSData.ContainsKey(mbrIndex))
            {
                return _rsDataMap[mbrIndex];
            }
            return TPIRollingShearData.CreateTPIDefaultRollingShearData();
        }

        /// <summary>
        /// Positions follow the dictionary's enumeration order. An index outside 0 to Count-1 makes
        /// ElementAt throw.
        /// </summary>
        public TPIRollingShearData GetDataAtIndex(int index)
        {
            int key = RSData.ElementAt(index).Key;
            return _rsDataMap[key];
        }
        #endregion
        #region public properties
        /// <summary>
        /// This returns the live map, so callers can add entries without going through AddData's
        /// duplicate check.
        /// </summary>
        public Dictionary<int, TPIRollingShearData> RSData
        {
            get
            {
                return _rsDataMap;
            }
        }
        #endregion
    }
}
