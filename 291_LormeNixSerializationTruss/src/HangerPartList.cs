/*
 * Holds a set of hanger parts: the connection list, the load cases, view settings, and a second
 * list of removed hangers. All values are stored as given, with no checks.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class HangerPartList
    {
        public List<HangerPart> ExternalConnectionList { get; set; }

        public List<HangerLoadCase> LoadCaseList { get; set; }

        public ViewPosEnum? ViewFrontBack { get; set; }

        /// <summary>
        /// ViewTrussToWall is a plain bool, so the empty constructor leaves it false;
        /// ViewFrontBack, by contrast, starts as null.
        /// </summary>
        public bool ViewTrussToWall { get; set; }

        /// <summary>
        /// A separate list of the same type; nothing stops one HangerPart from appearing both here
        /// and in ExternalConnectionList.
        /// </summary>
        public List<HangerPart> DaldarenRemovedHangers { get; set; }

        public HangerPartList()
        {
        }

        public HangerPartList(List<HangerPart> externalConnectionList, List<HangerLoadCase> loadCaseList, ViewPosEnum? viewFrontBack, bool viewTrussToWall, List<HangerPart> daldarenRemovedHangers)
        {
            ExternalConnectionList = externalConnectionList;
            LoadCaseList = loadCaseList;
            ViewFrontBack = viewFrontBack;
            ViewTrussToWall = viewTrussToWall;
            DaldarenRemovedHangers = daldarenRemovedHangers;
        }
    }
}
