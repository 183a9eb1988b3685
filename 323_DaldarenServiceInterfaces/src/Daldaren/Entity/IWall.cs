using System.Collections;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A wall of the model (the common wall and the wood wall built on it). The engineering process
    /// (part 134) finds the job's walls by this type; the members come with the common wall entity:
    /// so far its plan geometry, which the wall's components read through it.
    /// </summary>
    public partial interface IWall : IEntity, IEntityParent, IElevationViewCommonWall
    {
        /// <summary>
        /// The wall's top, in its own frame (x along the reference segment, y the height): the
        /// straight runs of its rake.
        /// </summary>
        ArrayList TopRakeSegments { get; }

        PolygonN PlanPolygon { get; }

        Polygon4 GetWallPlanPolygon();

        /// <summary>
        /// The point of the wall at x along it: on its top (or bottom) rake, on its reference line
        /// (or its left face); an x past the ends takes the nearest end when clampToEnds, else null.
        /// </summary>
        Point3D GetPoint3DAtX(float x, bool top, bool clampToEnds, bool onReferenceLine);

        LineSeg RefSegment { get; set; }

        float Length { get; }

        float Thickness { get; }

        LineSeg LeftSegment { get; set; }

        LineSeg RightSegment { get; set; }

        LineSeg StartSegment { get; }

        LineSeg EndSegment { get; }

        PlanViewTransformer PlanViewTransformer { get; }

        void ResetPlanViewTransformer();

        bool IsParallel(IWall other);

        /// <summary>The face the wall is framed and sheathed from, and the other one.</summary>
        WallPrimarySide PrimarySide { get; }

        WallPrimarySide SecondarySide { get; }

        /// <summary>True when the wall carries the loads above it (its components draw and
        /// build by it).</summary>
        bool IsLoadBearing { get; }

        /// <summary>
        /// The wall's outline in its own elevation frame (x along the wall from its start, y the
        /// height), following its bottom and top rakes, its ends moved out by the extension.
        /// </summary>
        PolygonN GetWallFabricationPolygon(float extension);

        /// <summary>
        /// Readies a component's label for the wall's elevation in the sub view (the bottom plate
        /// view puts it on that view's line) and places it; false for no label.
        /// </summary>
        bool InitElevationLabel(Daldaren.Entity.ILabel lbl, Daldaren.Shared.SubViewType subType);

        /// <summary>The wall's components (plates, studs, openings, sheet zones, ...).</summary>
        System.Collections.Generic.IEnumerable<IEntity> Entities { get; }

        /// <summary>The segments of the wall's primary and secondary faces.</summary>
        LineSeg PrimaryLineSegment { get; }

        LineSeg SecondaryLineSegment { get; }

        /// <summary>The lines of the wall's primary and secondary faces.</summary>
        LineEq PrimaryLine { get; }

        LineEq SecondaryLine { get; }

        /// <summary>Where the wall starts and ends along its own x.</summary>
        float LocalStartX { get; }

        float LocalEndX { get; }

        /// <summary>The height of the wall's bottom at x along it, above its level.</summary>
        float BottomHeightLocal(float x = 0f, bool actualHeight = false);

        /// <summary>Readies a component's label for the wall's elevation, and places it there at the
        /// point given.</summary>
        void PrepareElevationLabels(Daldaren.Entity.ILabel lbl);

        LocationLabel SetElevationLabelPosition(Daldaren.Entity.ILabel lbl, System.Drawing.PointF placementPoint);

        /// <summary>The components the wall holds that are of the type (and theirs, when recursive).</summary>
        EntityCollection GetAllEntitiesOfType(System.Type type, bool recursive);
    }
}
