/*
 * Gives a read-only summary of one hanger option: names and descriptions, the mapped and selected
 * materials, stock and product flags, the overall pass state, one record per fixing, dimensions,
 * and display info for the standard connection and both constructs.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;

#endregion

namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface IHangerDesignRecord : ICloneable
    {
        //Accessors
        string HangerName {get;}

        string HangerDescription {get;}

        Guid HangerId {get;}

        IMaterial MappedMaterial { get; }

        string ImageFileName { get; }

        string UsageGroup {get;}

        bool Stocked {get;}

        IMaterial SelectedMaterial {get;}

        bool IsConnector {get;}

        string ConnectorName {get;}

        string ConnectorDescription {get;}

        string SelectedMaterialName {get;}

        bool AllFixingsPassedDesign {get;}

        bool IsGeometryOnly {get;}

        string SolutionNotes {get;}

        bool IsPreferredStandard {get;}

        bool IsFactoryFitted {get;}

        bool IsFastenerOnly {get;}

        bool IsSpecifiedByOthers {get;}

        /// <summary>
        /// Each entry is an IFixingDesignRecord that carries its own PassedDesign flag and
        /// FailureLog.
        /// </summary>
        IFixingRecordCollection FixingList {get;}

        string Series { get; }

        ConnectorProductFilterType ProductType { get; }

        float SeatWidth { get; }
        float OverallWidth { get; }
        float OverallHeight { get; }
        float OverallDepth { get; }

        IHangerDesignDisplayInfo StandardConnectionDisplayInfo{get;}

        /// <summary>
        /// Holds a list of Name and Details entries for the supporting construct; the next property
        /// holds the same for the supported construct.
        /// </summary>
        List<IHangerDesignDisplayInfo> SupportingConstructDisplayInfo{get;}

        List<IHangerDesignDisplayInfo> SupportedConstructDisplayInfo { get; }
   }
}
