using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>What the structure integration (part 185) and the reports (part 186) read of a wood
    /// wall: its rakes, its plate views, lengths and holdbacks, its notches and its bundle outline
    /// (part 204's WoodWall, or the common wall it derives from, holds each under the same name).</summary>
    public partial interface IWoodWall
    {
        /// <summary>Whether the wall's top (or bottom) slopes: one of its rake segments rises along the wall.</summary>
        bool ContainsSlopedRakeSeg(bool top);

        /// <summary>Whether the wall's top (or bottom) steps: one of its rake segments stands upright.</summary>
        bool ContainsSteppedRakeSeg(bool top);

        /// <summary>The wall's outline in the bottom plate view, from the given height (the floor, 0, when none is given).</summary>
        PolygonN GetBottomPlateViewPoly(float bpViewStartHeight = 0f);

        /// <summary>The bottom plate view outline of a wall that connects to this one, placed on this wall.</summary>
        PolygonN GetFullyOrientedConnectingWallBottomViewPoly(IWall connWall);

        /// <summary>The wall's connections to other walls.</summary>
        ConnectionObjectList ConnectionObjects { get; }

        /// <summary>The length of the wall's squaring diagonal (0 when it can't be found).</summary>
        float SquareLength { get; }

        /// <summary>How far the sheathing stops short of the wall's left and right ends.</summary>
        float LeftSheathingHoldback { get; }

        float RightSheathingHoldback { get; }

        /// <summary>Whether the wall's cut list shows the entity.</summary>
        bool IsDisplayedInCutlist(IEntity entity);

        /// <summary>The thickness of the wall's primary sheathing.</summary>
        float TotalSheetZoneThickness { get; }

        /// <summary>The fabricated segment of the wall's primary side.</summary>
        LineSeg PrimaryFabricatedLineSegment { get; }

        /// <summary>The notches cut in the member, unmerged and merged.</summary>
        void GetMemberNotches(IWallMember member, bool sort, bool fromLeftEnd, List<LormeNix.Integration.FramingModel.IRegularNotch> unmergedNotches, List<LormeNix.Integration.FramingModel.IRegularNotch> mergedNotches);

        /// <summary>The wall's outline and its sheets' outlines for the bundle elevation.</summary>
        void GetBundlePolygons(out PolygonN wallPoly, out List<PolygonN> sheetPolygons);

        /// <summary>The wall's weight as shipped.</summary>
        float WallWeight { get; }

        /// <summary>The name of the bundle the wall is stacked in, and the bundle's ID as text (both empty when it is not).</summary>
        string GetBundleName(out string bundleID);

        /// <summary>A plan point in the wall's elevation (as seen when asSeen).</summary>
        FPoint ConvertPointToElevationViewLocalCoordinates(FPoint planPoint, bool asSeen);

        /// <summary>The wall's member problem (what its design works on).</summary>
        IMemberProblem MemberProblem { get; }
    }
}

namespace Daldaren.Entity
{
    /// <summary>A wood wall member is shown in its wall's cut list (part 204's WoodWallMember gives its
    /// cut list line); the reports (part 186) hand wall members to the cut list helpers as such.</summary>
    public partial interface IWoodWallMember : IDisplayInWallCutList
    {
    }
}
