using System.Collections.Generic;

using Daldaren.Geometry;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.Loading;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity the plan checker validates (walls, junctions, beam pockets): whether it needs
    /// validating, its sub types, its plan checker properties and where a finding is highlighted.
    /// </summary>
    public interface IPlanCheckerEntity
    {
        bool NeedsValidation { get; }

        string[] PlanCheckerAvailableSubTypes { get; }

        int PlanCheckerInstanceSubType { get; }

        DisplayPropertiesBase PlanCheckerProperties { get; }

        LineSeg RefSegForPlanCheckerHighlight { get; }

        Mask UseEntityMask { get; }
    }

    /// <summary>
    /// A wall that applies the modelled loads it carries, keeping those it could not apply yet.
    /// </summary>
    public interface IWallLoadApplicator
    {
        bool HasUnappliedLoads { get; }

        IEnumerable<IModeledLoad> UnappliedLoads { get; }

        void AddUnappliedLoad(IModeledLoad load);

        /// <summary>
        /// The loads handed down from above paired with the members that take them (outside the
        /// openings); whether every load found a member.
        /// </summary>
        IEnumerable<KeyValuePair<IModeledLoad, LormeNix.ModeledWall.IModeledWallMember>> AssociateTransferLoadsToMembers(IEnumerable<LormeNix.ModeledWall.IModeledWallMember> members, IEnumerable<IModeledLoad> loads, List<Polygon4> openingPolygons, out bool allLoadsApplied);

        /// <summary>The wall's out-of-plane (zone) loads paired with the members that take them.</summary>
        IEnumerable<KeyValuePair<IModeledLoad, LormeNix.ModeledWall.IModeledWallMember>> AssociateOutOfPlaneLoadsToMembers(IEnumerable<LormeNix.ModeledWall.IModeledWallMember> members, List<Polygon4> openingPolygons);

        /// <summary>The weight of the wall's materials paired with the members that carry it.</summary>
        IEnumerable<KeyValuePair<IModeledLoad, LormeNix.ModeledWall.IModeledWallMember>> AssociateMaterialLoadsToMembers(IEnumerable<LormeNix.ModeledWall.IModeledWallMember> members, List<Polygon4> openingPolygons);
    }
}
