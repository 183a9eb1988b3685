using System.Collections.Generic;

using Daldaren.Geometry;
using Daldaren.Materials;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A linear entity edited by its line (wall headers, plate rows, CAD lines): extended, split,
    /// its edges switched, a point moved.
    /// </summary>
    public interface ILinearModify : IModify
    {
        LineSeg LinearSegment { get; }

        bool GetSideLines(out LineEq side1, out LineEq side2);

        bool ExtendByLength(HitTestDetail detail, float distance);

        bool ExtendToLine(HitTestDetail detail, HitTestDetail detailToExtendTo);

        bool ExtendToTwoLines(HitTestDetail detail, HitTestDetail detailToExtendTo1, HitTestDetail detailToExtendTo2);

        bool MovePoint(HitTestDetail detail, ITransform transform);

        bool Split(HitTestDetail detail, float distance);

        bool SplitEqually(int numSegs);

        bool SwitchEdges();

        bool FlipSecondaryEdge();
    }

    /// <summary>
    /// An area entity edited by its outline (sheet zones, concrete slabs): points added, moved or
    /// deleted, lines moved, offset or deleted, the area split.
    /// </summary>
    public interface IAreaModify : IEntity
    {
        bool AddPoint(HitTestDetail detail, FPoint pointToAdd);

        bool DeletePoint(HitTestDetail detail);

        bool DeleteLine(HitTestDetail detail);

        bool MovePoint(HitTestDetail detail, ITransform transform);

        bool MoveLine(HitTestDetail detail, ITransform transform);

        bool OffsetLine(HitTestDetail detail, ITransform transform);

        bool Split(HitTestDetail detail, float distance);

        bool SplitEqually(HitTestDetail detail, int numSegs);
    }

    /// <summary>
    /// A user load at one point.
    /// </summary>
    public partial interface IPointLoadEx : IUserLoad
    {
        Point3D Location { get; }
    }

    /// <summary>
    /// An entity whose elevation view shows the loads it carries (headers, floor trusses, non-modelled
    /// solids): where a line or point load stands in that view, and the loading scale.
    /// </summary>
    public interface IAllowLoadInElevation
    {
        LineSeg PlanViewLoadingSegment { get; }

        LineSeg GetElevationViewLocation(ILineLoadEx lineLoad, out bool above);

        FPoint GetElevationViewLocation(IPointLoadEx pointLoad, out bool above, out LineEq supportLineEq);

        void GetLoadingScaleInformation(out float span);

        void UpdateLoadsInView();
    }

    /// <summary>
    /// An entity made of several structural materials (walls, floor trusses): the material at a
    /// bearing, and all of them.
    /// </summary>
    public interface IComplexStructuralMaterial
    {
        IMaterial GetMaterial(IBearing bearing);

        List<IMaterial> GetMaterials();
    }

    /// <summary>
    /// An entity selected together with others (a wall with its related entities).
    /// </summary>
    public interface ISelectableWithOthers
    {
        EntityCollection GetRelatedSelectables();
    }

    /// <summary>
    /// An entity that takes part in the engineering process and may hold its results.
    /// </summary>
    public interface IParticipateInEngineering
    {
        bool HasEngineeringResults();

        /// <summary>
        /// Whether the entity takes no part in the engineering (part 134 leaves it out).
        /// </summary>
        bool Passive { get; }
    }

    /// <summary>
    /// An entity that can be made in a subassembly template and is shifted with it along the wall.
    /// </summary>
    public partial interface ICanBeCreatedInSubassemblyTemplate
    {
        void Shift(float wallEndX, float templateStart, float templateEnd);

        /// <summary>
        /// A copy for the elevation view, shifted along x (part 196's dimensions and their labels).
        /// </summary>
        ICanBeCreatedInSubassemblyTemplate CreateCopyInstanceForElevationView(float shiftX);

        /// <summary>
        /// The id of the entity this one was copied from.
        /// </summary>
        System.Guid CreatedFromID { get; set; }
    }
}
