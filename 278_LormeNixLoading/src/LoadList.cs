/*
 * Holds a list of LoadAttrib entries and works out read-only summaries from it. Each property read
 * scans the whole list, so nothing is cached and every result follows the current contents. The
 * sums choose loads by distribution and load set. The wind properties choose by load set,
 * direction, position and origin. The two comparison properties walk the list and keep the extreme
 * entry. HasSimilarLoad returns the index of the first entry that the given load judges similar.
 * On an empty list the members give Neutral, false, zero, null or -1.
 */
using LormeNix.Analog.Interfaces;
using LormeNix.Defaults;
using LormeNix.Geometry.Utilities;
using LormeNix.Objects.Parts;
using System;
using System.Collections.Generic;

namespace LormeNix.Loading
{
    /// <summary>
    /// List of LoadAttribs
    /// </summary>
    [Serializable]
    public class LoadList : ExtendedList<LoadAttrib>
    {
        #region Constructors

        public LoadList() { }

        #endregion Constructors

        /// <summary>
        /// Finds the InW Load and reports it's direction.
        /// Positive = Towards top chord.
        /// Negative = Towards bottom chord.
        /// </summary>
        public PressureDirection InternalWindPressureDirection
        {
            // Only the first InW entry whose Dir is up or down decides the result. Its direction
            // is combined with the sign of its uniform load, so a negative load pointing down
            // counts the same as a positive load pointing up.
            get
            {
                LoadAttrib loadAttrib = null;
                for (int i = 0; i < this.Count; i++)
                {
                    loadAttrib = this[i];

                    if (loadAttrib.LoadSet == LoadSetEnum.InW)
                    {
                        DirectionEnum dir = loadAttrib.Dir;
                        // The sign of UniformLoad sets the starting factor. Zero counts as
                        // positive, so a zero load gives factor 1.
                        int factor = loadAttrib.UniformLoad < 0 ? -1 : 1;

                        // A positive-direction load located at END has its sign flipped. For
                        // example, a UniformLoad of 5 at END with POSITIVEDIR gives factor -1.
                        if (
                            (loadAttrib.PosDir == PosDirecEnum.POSITIVEDIR) &&
                            (loadAttrib.LeftOrRight == Location.END))
                        {
                            factor *= -1;
                        }

                        // A Dir other than the four up and down values matches no case and returns
                        // nothing, so the loop goes on to the next InW entry. Example: UniformLoad
                        // -10 with N_DOWN and no flip gives factor -1, which returns Positive.
                        switch (dir)
                        {
                            case DirectionEnum.G_DOWN:
                            case DirectionEnum.N_DOWN:
                                if (factor < 0)
                                {
                                    return PressureDirection.Positive;
                                }
                                else
                                {
                                    return PressureDirection.Negative;
                                }

                            case DirectionEnum.G_UP:
                            case DirectionEnum.N_UP:
                                if (factor > 0)
                                {
                                    return PressureDirection.Positive;
                                }
                                else
                                {
                                    return PressureDirection.Negative;
                                }
                        }
                    }
                }
                // Reached when the list has no InW entry, or when no InW entry has an up or down
                // direction.
                return PressureDirection.Neutral;
            }
        }


        /// <summary>
        /// True only when the list has at least one TCDC entry, at least one LTL entry and no entry
        /// of any other load set. An empty list gives false.
        /// </summary>
        public bool IsAtticStorageOnly
        {
            get
            {
                bool hasTCDC = false;
                bool hasLTL = false;
                bool hasImportedLoad = false;

                LoadSetEnum loadSetEnum;
                for (int i = 0; i < Count; ++i)
                {
                    loadSetEnum = this[i].LoadSet;
                    if (loadSetEnum == LoadSetEnum.TCDC)
                    {
                        hasTCDC = true;
                    }
                    else if (loadSetEnum == LoadSetEnum.LTL)
                    {
                        hasLTL = true;
                    }
                    else
                    {
                        // Any load set other than TCDC or LTL falls here and makes the result
                        // false.
                        hasImportedLoad = true;
                    }
                }
                return (hasTCDC && hasLTL && !hasImportedLoad);
            }
        }

        /// <summary>
        /// Stops at the first entry marked IsAddedByUser. An empty list gives false.
        /// </summary>
        public bool IsLoadAddedByUser
        {
            get
            {
                for (int i = 0; i < Count; ++i)
                {
                    if (this[i].IsAddedByUser)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Adds Total for entries whose distribution is UNIFORM, U_LOAD or C_LOAD, whatever their
        /// load set. Entries with any other distribution are left out, and an empty list gives 0.
        /// </summary>
        public double TotalLoad
        {
            get
            {
                LoadAttrib loadAttrib = null;
                double totalLoad = 0.0;

                for (int i = 0; i < Count; ++i)
                {
                    loadAttrib = this[i];
                    if (loadAttrib.Distrib == LoadDistribEnum.UNIFORM || loadAttrib.Distrib == LoadDistribEnum.U_LOAD || loadAttrib.Distrib == LoadDistribEnum.C_LOAD)
                    {
                        totalLoad += loadAttrib.Total;
                    }
                }
                return totalLoad;
            }
        }

        public double LiveLoad
        {
            get
            {
                LoadAttrib loadAttrib = null;
                double totalLiveLoad = 0.0;

                for (int i = 0; i < Count; ++i)
                {
                    loadAttrib = this[i];
                    if (loadAttrib.Distrib == LoadDistribEnum.UNIFORM || loadAttrib.Distrib == LoadDistribEnum.U_LOAD || loadAttrib.Distrib == LoadDistribEnum.C_LOAD)
                    {
                        // Only TCLL, LC and DS loads are counted in this sum.
                        if (loadAttrib.LoadSet == LoadSetEnum.TCLL || loadAttrib.LoadSet == LoadSetEnum.LC || loadAttrib.LoadSet == LoadSetEnum.DS)
                        {
                            totalLiveLoad += loadAttrib.Total;
                        }
                    }
                }
                return totalLiveLoad;
            }
        }

        /// <summary>
        /// Uses the same distribution filter as TotalLoad. Example: TCLL 40, LC 10 and TCDC 20 give
        /// TotalLoad 70, LiveLoad 50 and DeadLoad 30, so LiveLoad plus DeadLoad can exceed
        /// TotalLoad.
        /// </summary>
        public double DeadLoad
        {
            get
            {
                LoadAttrib loadAttrib = null;
                double totalDeadLoad = 0.0;

                for (int i = 0; i < Count; ++i)
                {
                    loadAttrib = this[i];
                    if (loadAttrib.Distrib == LoadDistribEnum.UNIFORM || loadAttrib.Distrib == LoadDistribEnum.U_LOAD || loadAttrib.Distrib == LoadDistribEnum.C_LOAD)
                    {
                        // Only TCLL loads are left out here, so LC and DS loads count towards this
                        // sum as well as towards LiveLoad.
                        if (!(loadAttrib.LoadSet == LoadSetEnum.TCLL))
                        {
                            totalDeadLoad += loadAttrib.Total;
                        }
                    }
                }
                return totalDeadLoad;
            }
        }


        /// <summary>
        /// Starts from the first entry and returns the entry with the largest AbsMaxComp. An empty
        /// list gives null.
        /// </summary>
        public LoadAttrib AbsMaxComp
        {
            get
            {
                LoadAttrib maxLoadAttrib = null;
                if (Count > 0)
                {
                    maxLoadAttrib = this[0];
                    LoadAttrib loadAttrib;
                    for (int i = 1; i < Count; i++)
                    {
                        loadAttrib = this[i];
                        // The strict comparison keeps the earlier entry on a tie, and null entries
                        // after the first are passed over.
                        if (loadAttrib != null && (maxLoadAttrib.AbsMaxComp < loadAttrib.AbsMaxComp))
                        {
                            maxLoadAttrib = loadAttrib;
                        }
                    }
                }
                return maxLoadAttrib;
            }
        }
        /// <summary>
        /// Mirrors AbsMaxComp but returns the entry with the smallest AbsMinComp. Ties also keep
        /// the earlier entry, and an empty list gives null.
        /// </summary>
        public LoadAttrib AbsMinComp
        {
            get
            {
                LoadAttrib minLoadAttrib = null;
                if (Count > 0)
                {
                    minLoadAttrib = this[0];
                    LoadAttrib loadAttrib;
                    for (int i = 1; i < Count; i++)
                    {
                        loadAttrib = this[i];
                        if (loadAttrib != null && (minLoadAttrib.AbsMinComp > loadAttrib.AbsMinComp))
                        {
                            minLoadAttrib = loadAttrib;
                        }
                    }
                }
                return minLoadAttrib;
            }
        }


        /// <summary>
        /// Sums Total for entries that are distributed AUTO ExW loads, are not girder loads and are
        /// not in the positive direction. Down loads add and up loads subtract. For example, 5 down
        /// and 3 up give 2.
        /// </summary>
        public double TotalExternalWindAutoLoad
        {
            get
            {
                LoadAttrib loadAttrib = null;
                double wndLoadTotal = 0.0;
                double factor = 0.0;

                for (int i = 0; i < Count; ++i)
                {
                    loadAttrib = this[i];
                    if (loadAttrib.LoadSet == LoadSetEnum.ExW &&
                        !loadAttrib.IsConcentratedLoad &&
                        !loadAttrib.IsGirder &&
                        loadAttrib.Origin == LoadAttribOriginEnum.AUTO &&
                        loadAttrib.PosDir != PosDirecEnum.POSITIVEDIR)
                    {
                        factor = loadAttrib.Total;
                        // Only G_UP and N_UP are subtracted, so every other direction adds.
                        if (loadAttrib.Dir == DirectionEnum.G_UP || loadAttrib.Dir == DirectionEnum.N_UP)
                        {
                            factor = -factor;
                        }
                        wndLoadTotal += factor;
                    }
                }
                return wndLoadTotal;
            }
        }

        /// <summary>
        /// Check to see if LoadAttrib has same looking load attrib already present in list, comparing
        /// all members of LoadAttrib.  If found, returns index of Matching LoadAttrib.
        /// </summary>
        /// <param name="loadAttrib">the LoadAttrib to check list for</param>
        /// <param name="tolerance">tolerance to use when comparing members of the LoadAttribs</param>
        /// <returns>index of match; -1 if none found</returns>
        public int HasSimilarLoad(LoadAttrib loadAttrib, float tolerance)
        {
            // IsSimilar is called on the argument and given each stored entry, and the first match
            // wins. A null argument or an empty list gives -1 at once.
            if (Count > 0 && loadAttrib != null)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (loadAttrib.IsSimilar(this[i], tolerance))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }

}
