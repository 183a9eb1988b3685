/*
 * Gives the finished result of designing one fixing: identity and text, bracket quantity and
 * installation gap, a pass flag with its failure log, connectors, mount, required fillers,
 * capacities, anti-split plate data, timber groups, and fixing information for both constructs.
 * Every member is get-only, so consumers read the result and cannot edit it through this
 * interface.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using LormeNix.ConnectionDesign.Interfaces;
using System.Drawing;

#endregion

namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface IFixingDesignRecord : ICloneable
    {
        //Accessors
        Guid FixingId { get; }

        string FixingTitle { get; }

        string FixingDescription {get;}
        
        int FixingIndex {get;}

        int BracketQuantity {get;}

        float InstallationGap {get;}

        bool PassedDesign {get;}

        IDesignFailureLog FailureLog {get;}

        IConnectorRecordCollection ConnectorList {get;}

        bool IsNail {get;}

        bool IsBlockHeel {get;}

        /// <summary>
        /// The Mount values are None 0, Face 1, Top 2, EndMounted 3, Girder 4 and Rafter 5.
        /// </summary>
        Mount Mount {get;}

        /// <summary>
        /// This is a flags value, so needs can be combined: Stiffeners plus Filler reads as 0x03.
        /// </summary>
        WebFillerStiffener RequiredWebFillersAndStiffeners {get;}

        List<PointF> HangerArea {get;}

        string SolutionNotes {get;}

        string CatalogNote {get;}

        List<Guid> RemovedFasteners {get;}

        ICapacities Capacities{get;}

        ICapacities OverallCapacities{get;}

        IAntiSplitPlateInformation AntiSplitPlateInformation { get; }

        bool IsAntiSplitPlateRequired { get; }

        Dictionary<IEngineeredConstruct, ITimberGroupInfo> TimberGroups { get; }
        /// <summary>
        /// Unlike TimberGroups, which holds one group per construct, this maps each construct to a
        /// list of groups.
        /// </summary>
        Dictionary<IEngineeredConstruct, List<ITimberGroupInfo>> TimberGroupListMap { get;}

        string FixingMessage { get; }

        string GirderFixCondition { get; }

        List<string> TrussFixConditions { get; }

        bool BoltedHanger { get; }

        /// <summary>
        /// This shows the option for designing hangers with ADDPLY bolts.
        /// </summary>
        bool AddPlyBolt { get; }

        IConstructFixingInformation SupportedConstructFixingInformation { get; }

        IConstructFixingInformation SupportingConstructFixingInformation { get; }
   }
}
