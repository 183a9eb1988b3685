using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Holds the external connection view state and the hanger and load case lists for one truss.
    /// </summary>
    public sealed class ExternalConnections
    {
        public ExternalConnections()
        {
        }
        /// <summary>
        /// The lists are stored as the same objects that are passed in, so later changes by the
        /// caller show up here too; any of them may be null.
        /// </summary>
        public ExternalConnections(ViewPosEnum? viewFrontBack, bool? viewTrussToWall, List<HangerPart> daldarenRemovedHangers, List<HangerPart> externalConnectionList, List<HangerLoadCase> loadCaseList)
        {
            ViewFrontBack = viewFrontBack;
            ViewTrussToWall = viewTrussToWall;
            DaldarenRemovedHangers = daldarenRemovedHangers;
            ExternalConnectionList = externalConnectionList;
            LoadCaseList = loadCaseList;
        }

        /// <summary>
        /// indicates that the external connections should be viewed with the 'back' side up
        /// </summary>
        public ViewPosEnum? ViewFrontBack { get; set; }
        /// <summary>
        /// When true, the truss to wall connections with the model are viewed instead of the common external connection list.
        /// </summary>
        public bool? ViewTrussToWall { get; set; }

        /// <summary>
        /// May be null as well as empty, so readers should check for both.
        /// </summary>
        public List<HangerPart> DaldarenRemovedHangers { get; set; }

        public List<HangerPart> ExternalConnectionList { get; set; }

        public List<HangerLoadCase> LoadCaseList { get; set; }

    }
}
