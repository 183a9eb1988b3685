/*
 * Declares the view of a modeled wall that the wall design engine reads: its members, their design
 * groupings, contacts, bearings, loads, geometry and job and level settings.
 */
using LormeNix.Engineering.Loading;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.IntegrationInterface;
using LormeNix.Loading;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using System;
using System.Collections.Generic;

namespace LormeNix.ModeledWall
{
    public interface IModeledWall
    {
        IEnumerable<IMemberBearing> GetMemberBearings();

        /// <summary>
        /// Each grouping's ID is the key later used to look up its solution in IWallDesignSolution.
        /// </summary>
        IEnumerable<IWallDesignGrouping> DesignGroupingsRequiringDesign { get; }

        IEnumerable<IWallDesignGrouping> NotRequiringDesignGroupings { get; }

        IEnumerable<IModeledWallMember> AllMembers { get; }

        List<IModeledWallMember> NonStructuralMembers { get; }

        IEnumerable<IModeledLoad> GetTransferLoads();

        /// <summary>
        /// Members and loads are passed in rather than read from the wall, so a caller can supply a
        /// subset, such as the output of GetTransferLoads; the out flag comes back alongside the
        /// pairs.
        /// </summary>
        IEnumerable<KeyValuePair<IModeledLoad, IModeledWallMember>> AssociateTransferLoadsToMembers(IEnumerable<IModeledWallMember> members, IEnumerable<IModeledLoad> loads, out bool allLoadsApplied);

        IEnumerable<KeyValuePair<IModeledLoad, IModeledWallMember>> AssociateMaterialLoadsToMembers(IEnumerable<IModeledWallMember> members);

        IEnumerable<KeyValuePair<IModeledLoad, IModeledWallMember>> AssociateOutOfPlaneLoadsToMembers(IEnumerable<IModeledWallMember> members);

        /// <summary>
        /// Restricts contact detection to the given members; the parameterless overload below takes
        /// no member list.
        /// </summary>
        IEnumerable<IMemberContactArea> GetMemberContactAreas(IEnumerable<IModeledWallMember> memberList);

        IEnumerable<IMemberContactArea> GetMemberContactAreas();

        IEnumerable<IWallTieDown> WallPanelTieDowns { get; }

        IMaterialLoadingProperties WallMaterialLoadingProperties { get; }

        IWallGeometry WallGeometry { get; }

        float ShippingWeight { get; }

        string FabricationType { get; }

        bool IsLoadBearing { get; }

        /// <summary>
        /// This is the only settable member of the interface; everything else is read-only.
        /// </summary>
        bool HasUserCreatedBearing { get; set; }

        IEnumerable<IWallWindPressure> WindPressures { get; }

        float NotchForBracing { get; }

        IEnumerable<IFloorLoadingData> FloorLoadingData { get; }

        /// <summary>
        /// Perpendicular walls are keyed by the wall object, while post contacts below are keyed
        /// only by a Guid.
        /// </summary>
        IEnumerable<KeyValuePair<IModeledWall, Polygon2D>> PerpendicularWallContacts { get; }

        IEnumerable<KeyValuePair<Guid, Polygon2D>> PostWallContacts { get; }

        IEnumerable<Polygon2D> SheetBracingPolygons { get; }

        Guid ID { get; }

        ISettingsContainer<ICommonJobSettings> JobSettingsContainer { get; }

        ISettingsContainer<ICommonLevelSettings> LevelSettingsContainer { get; }
    }
}
