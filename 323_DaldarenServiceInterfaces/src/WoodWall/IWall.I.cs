using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// What the wall's components read of the wall they stand in (part 204's plates, studs,
    /// sheathing, openings, junctions and headers), as the common wall gives it.
    /// </summary>
    public partial interface IWall
    {
        /// <summary>The wall's settings: its name, heights and face thicknesses.</summary>
        ICommonWallProperties WallProperties { get; }

        /// <summary>The walls that meet this one, and the one met at an end (null for none).</summary>
        EntityCollection ConnectingWalls { get; }

        IWall GetConnectingWall(WallInputEnd end);

        /// <summary>True when this wall's end meets the other wall's face.</summary>
        bool Butts(IWall otherWall);

        /// <summary>True when the other wall's end meets this wall at its end corner.</summary>
        bool IsEndCornerButtedBy(IWall otherWall);

        /// <summary>The wall's end on the right of its elevation.</summary>
        WallInputEnd RightEnd { get; }

        /// <summary>The segment through the middle of the wall, from its start to its end.</summary>
        LineSeg CenterSegment { get; }

        /// <summary>The lines of the wall's left and right faces.</summary>
        LineEq LeftLine { get; }

        LineEq RightLine { get; }

        /// <summary>The outer lines of the sheathing on the wall's primary and secondary faces, between
        /// the wall's ends.</summary>
        LineSeg SheathingSeg { get; }

        LineSeg SecondarySheathingSeg { get; }

        LineEq SecondarySheathingLine { get; }

        /// <summary>The wall's faces cut back by its end gaps, joined across the wall at its start and
        /// at its end.</summary>
        LineSeg StartFabricatedSegment { get; }

        LineSeg EndFabricatedSegment { get; }

        /// <summary>Where the wall's framing starts and ends along its own x.</summary>
        float StartMostX { get; }

        float EndMostX { get; }

        /// <summary>The heights of the wall's top and bottom above its level.</summary>
        float TopHeight { get; }

        float BottomHeight { get; }

        /// <summary>True when the wall is locked: its components keep their members as they are.</summary>
        bool IsLocked { get; }

        /// <summary>The lines of the wall's start and end (from its left face to its right one).</summary>
        LineEq StartLine { get; }

        LineEq EndLine { get; }

        /// <summary>The height of the wall's level, and of the wall's top at x along it above that level.</summary>
        float LevelHeight { get; }

        float TopHeightLocal(float x = 0f, bool actualHeight = false);

        /// <summary>The heights of the wall's top and bottom at an end, above its level (LOCAL) or in
        /// the building's elevation.</summary>
        float GetWallTopHeight(WallInputEnd end, CoordinateSystem system);

        float GetWallBottomHeight(WallInputEnd end, CoordinateSystem system);

        /// <summary>Rewrites the wall's reference and face segments into a wall's bottom plate view
        /// (that wall's frame, raised by the view's start height); the callers restore them.</summary>
        void AlterWallSegmentsForBottomPlateView(PlanViewTransformer transform, float startHeight);

        /// <summary>The wall's outline in its elevation, grown by the distance given.</summary>
        PolygonN GetWallElevPolygon(float grow = 0f);

        /// <summary>The wall's components in the order they were added; adding and removing one.</summary>
        EntityCollection InternalEntities { get; }

        bool AddEntity(IEntity entity);

        bool RemoveEntity(IEntity entity);

        /// <summary>The wall's label (null before one is made).</summary>
        ILabel Label { get; }

        /// <summary>Whether the wall is framed in the field or made as panels.</summary>
        FabricationType WallFabricationType { get; }

        /// <summary>The mask the labels of the wall's openings draw under.</summary>
        Daldaren.Shared.Mask OpeningLabelSwitchMask { get; }

        /// <summary>The facility of the wall's job, whose materials its members are picked from (none
        /// outside a job).</summary>
        LormeNix.Utilities.IFacilityAccessor FacilityAccessor { get; }

        /// <summary>The wall's connections to other walls: adding one (a junction's), taking one out, and
        /// the one that joins it to the other wall (null for none).</summary>
        void WallConnections_Add(ConnectionObject connection);

        void WallConnections_Remove(ConnectionObject connection);

        ConnectionObject WallConnections_Get(IWall otherWall);

        /// <summary>Whether x1 lies left of x2 (x along the wall) in the wall's elevation as seen.</summary>
        bool IsLeftOf(float x1, float x2);

        /// <summary>Whether the other wall runs square to this one.</summary>
        bool IsPerpindicular(IWall other);

        /// <summary>Whether either end of the wall meets an end of the other wall.</summary>
        bool ButtsEnd(IWall otherWall);

        /// <summary>The wall's end at the given input end, from its left face to its right face.</summary>
        LineSeg WallEndSegment(WallInputEnd end);

        /// <summary>The longest segment along which the wall's primary face touches others.</summary>
        LineSeg LongestPrimarySeg();

        /// <summary>Whether the wall's end is cut at the angle (degrees) to its line; wallSide is the
        /// face of the cut's long point.</summary>
        bool IsEndCutAtAngle(WallInputEnd end, double angle, out WallPrimarySide wallSide);

        /// <summary>Whether the wall meets the wall at its end in a 45 degree mitre; wallSide is the face
        /// of the long point.</summary>
        bool IsCorner45DegreeMiter(WallInputEnd end, out WallPrimarySide wallSide);

        bool IsCorner45DegreeMiter(WallInputEnd end);
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings every kind of wall shares, as a wall's components read them through the wall
    /// (part 330's <c>CommonWallProperties</c>; part 204 casts them to the wood wall's).
    /// </summary>
    public interface ICommonWallProperties
    {
        string Name { get; }

        /// <summary>The heights of the wall's bottom and top, above the level it stands on.</summary>
        float BottomHeight { get; }

        float TopHeight { get; }

        /// <summary>True when the wall's elevation is seen from its secondary face.</summary>
        bool ViewFromSecondarySide { get; }

        /// <summary>The entity type the wall is of (empty when none).</summary>
        System.Guid EntityTypeId { get; }

        /// <summary>True when the wall stands on the ground (a foundation), not on a floor.</summary>
        bool Grounded { get; }
    }
}
