/*
 * Groups hanger loads under one load case, with its number, id, DOL and direction and two separate
 * HangerLoad lists.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class HangerLoadCase 
    {
        public int? LoadCaseNo { get; set; }

        /// <summary>
        /// LoadCaseNo and LoadCaseID are separate ints; nothing keeps them equal.
        /// </summary>
        public int? LoadCaseID { get; set; }

        public float? DOL { get; set; }

        public LoadDirection? Dir { get; set; }

        /// <summary>
        /// DOL and Dir exist on both the case and each HangerLoad; no code here makes them agree.
        /// </summary>
        public List<HangerLoad> LoadList { get; set; }

        /// <summary>
        /// Shares the element type with LoadList but is a separate list, so a load must be added to
        /// each on its own.
        /// </summary>
        public List<HangerLoad> LoadAttributeList { get; set; }

        public HangerLoadCase()
        {
        }

        public HangerLoadCase(int? loadCaseNo, int? loadCaseID, float? dol, LoadDirection? dir, List<HangerLoad> loadList, List<HangerLoad> loadAttributeList)
        {
            LoadCaseNo = loadCaseNo;
            LoadCaseID = loadCaseID;
            DOL = dol;
            Dir = dir;
            LoadList = loadList;
            LoadAttributeList = loadAttributeList;
        }
    }
}
