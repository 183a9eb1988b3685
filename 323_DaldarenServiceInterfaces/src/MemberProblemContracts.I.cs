using System;
using System.Collections.Generic;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Geometry;
using Daldaren.Engineering;

// Members of the member problem contracts that the wood wall's entities (part 204) call: its
// headers (solid and truss), its design groupings and its out-of-plane loads.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IMemberProblem
    {
        /// <summary>
        /// Takes every support off the member (its bearings are then set afresh).
        /// </summary>
        void ClearSupports();
    }

    public partial interface IMemberProblemSolid
    {
        /// <summary>
        /// The design solution the member is shown with: the design engine's, or the one a wall's
        /// header grouping set on it (null when it has not been designed).
        /// </summary>
        Lormenix.Design.IDesignSolution Solution { get; set; }
    }

    public partial interface IMemberProblemHorizontalSolid
    {
        /// <summary>
        /// The design solution the member is shown with (see IMemberProblemSolid.Solution).
        /// </summary>
        Lormenix.Design.IDesignSolution Solution { get; set; }
    }

    public partial interface IMemberProblemWall
    {
        /// <summary>
        /// The wall members that are already in one of the wall's design groupings.
        /// </summary>
        List<LormeNix.ModeledWall.IModeledWallMember> GetMembersFromDesignGroupings();

        /// <summary>
        /// The out-of-plane loads over zones of the wall (wind on its face).
        /// </summary>
        List<IZoneWallLoad> ZoneWallLoads { get; }
    }

    public partial interface IMemberProblemTruss
    {
        /// <summary>
        /// The bottom chord's profile, extended to the truss's ends (as ExtendedTCProfile).
        /// </summary>
        FPoint[] ExtendedBCProfile { get; }

        /// <summary>
        /// How many trusses of this design the model holds.
        /// </summary>
        int TrussQuantity { get; }

        /// <summary>
        /// Whether the truss carries others (1) or not (0), as the truss labels read it.
        /// </summary>
        int IsGirder { get; set; }

        /// <summary>
        /// Whether the other truss carries the same loads over the span, given the offsets of its
        /// loads along it and the tolerance (reversed: the other truss is compared end for end).
        /// </summary>
        bool CheckLoadsForEquality(IMemberProblemTruss otherMemberProblem, float startOffset, float endOffset, float tolerance, float span, bool reversed);
    }

    public partial interface IMemberProblemTrussEx
    {
        /// <summary>
        /// Draws the truss's design entities (members, plates) and their design information into
        /// the view.
        /// </summary>
        void DrawDesignEntitiesAndInfo(GroupPrimitive gp, ViewType viewType, DrawingBufferArgs args, bool drawEntities, bool drawInfo);

        /// <summary>
        /// The supports the truss actually bears on (those not combined into another).
        /// </summary>
        IMemberConnectionBase[] GetActualSupports();

        /// <summary>
        /// Whether the other truss's interior bearings lie where this truss's do over the span
        /// (reversed: the other truss is compared end for end), so that both can share a label.
        /// </summary>
        bool CheckInteriorBearingLocationForTrussLabelConsolidation(IMemberProblemTrussEx otherMemberProblem, float startOffset, float endOffset, float tolerance, float span, bool reversed);

        /// <summary>
        /// Whether the other truss bears on its top and bottom chords where this one does.
        /// </summary>
        bool CheckTopAndBottomChordBearingLocationForTrussLabelConsolidation(IMemberProblemTrussEx otherMemberProblem);
    }

    public partial interface IExposesMemberProblem
    {
        /// <summary>
        /// The plies of the member the problem is made for.
        /// </summary>
        int Ply { get; }
    }

    public partial interface IExposesMemberProblemTruss : ITrussProfile
    {
        IMemberProblem MemberProblem { get; }

        /// <summary>
        /// The truss's entity type (part 185's framing model gives each truss its type by it).
        /// </summary>
        Guid EntityTypeID { get; }
    }

    public partial interface IExposesMemberProblemWall
    {
        /// <summary>
        /// Takes the wall's loading standard data (part 134 hands it to the wall, which shares it
        /// among its member problems, where other members take it on their own problem).
        /// </summary>
        void SetWallLoadingStandard(IMembersLoadingStandardData data);

        /// <summary>
        /// The wall's groupings of members that need no design (lintels, cripples, ...).
        /// </summary>
        IEnumerable<LormeNix.ModeledWall.IWallDesignGrouping> CalculateGroupsNotRequiringDesign();
    }

    public partial interface IWallDesignGroupingWithSolution
    {
        /// <summary>
        /// The solution the grouping's design came to (null until it is designed).
        /// </summary>
        LormeNix.ModeledWall.IWallDesignGroupingSolution DesignGroupingSolution { get; set; }
    }

    public partial interface IZoneWallLoad
    {
        /// <summary>
        /// The load's pressure (internal units).
        /// </summary>
        float LoadIntensity { get; }

        Daldaren.Engineering.LoadOrigin LoadOrigin { get; }

        Daldaren.Engineering.LoadCaseComponent LoadCaseComponentType { get; }

        /// <summary>
        /// The zone of the wall's elevation the load covers.
        /// </summary>
        PolygonN ZoneWallLoadPoly { get; }
    }
}
