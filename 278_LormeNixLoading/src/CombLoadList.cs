using System;
using LormeNix.Defaults;
using System.Collections.Generic;

namespace LormeNix.Loading
{
    /// <summary>
    /// List of loads. A load can either be a simple load, or a 
    /// combination load. This class provides methods to find a
    /// load anywhere in the tree.
    /// <remarks>
    /// A combination load contains a list of simple loads. This
    /// collection will only recognize the combination load as the
    /// load, not the collection of simple loads inside.
    /// </remarks>
    /// </summary>
    [Serializable]
    public class CombLoadList : LoadList
    {

        #region Construction

        public CombLoadList()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether the given load, l, is inside a combination
        /// load and stored in the list.
        /// <remarks>
        /// Use this method with FindLoad since this will return true for load l
        /// as long as the combination load AND l are both stored on the layout.
        /// </remarks>
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        /// <see cref="FindLoad(LoadAttrib)"/>
        public bool IsCombinedLoad(LoadAttrib l)
        {
            for (int i = 0; i < Count; i++)
            {
                LoadAttrib la = this[i];
                if (la is CombLoadAttrib && ((CombLoadAttrib)la).LoadList.Contains(l))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the combination load that contains load l. Or, returns
        /// load l if it is a regular load in this list.
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        public LoadAttrib FindLoad(LoadAttrib l)
        {
            // next check our comb loads
            for (int i = 0; i < Count; i++)
            {
                LoadAttrib la = this[i];
                if (la is CombLoadAttrib)
                {
                    CombLoadAttrib cla = (CombLoadAttrib)la;
                    if (cla.LoadList.Contains(l))
                    {
                        return cla;
                    }
                }
            }
            // finally just check the regular load list
            if (Contains(l))
            {
                return l;
            }
            return null;
        }

        /// <summary>
        /// Attempts to locate the load attribute that corresponds with id and returns a clone of
        /// the needed CombLoadAttrib or what otherwise is found.
        /// </summary>
        /// <param name="id">the id to locate</param>
        /// <returns>null or the located load attribute</returns>
        public LoadAttrib FindLoad(int id)
        {
            LoadAttrib laFound = null;
            CombLoadAttrib clFound;
            for (int i = 0; i < Count; i++)
            {
                LoadAttrib la = this[i];
                if (la is CombLoadAttrib)
                {
                    clFound = (CombLoadAttrib)la;
                    if (clFound.CombLoadID == id)
                    {
                        return clFound.CloneBase();
                    }
                }
            }
            for (int i = 0; i < Count && laFound == null; i++)
            {
                LoadAttrib la = this[i];
                if (la.CombLoadID == id)
                {
                    laFound = la;
                }
            }
            return laFound;
        }

        #endregion
    }
}
