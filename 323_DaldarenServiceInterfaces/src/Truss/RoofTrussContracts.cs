using System.Collections;
using System.Collections.Generic;
using Daldaren.Geometry;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.RakingTopChordData;

// The roof truss contracts that no part declares: written from part 202's roof truss, which implements
// them, and the callers of parts 004, 088 and 324, with only the members called.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity whose top can carry the back span of an outlooker: a straight structural (part 088 hands
    /// it on as the outlooker infill's start and end support; its reference edge, plan outline and level
    /// are the structural's).
    /// </summary>
    public interface IBackspanSupport : ILinearStructural
    {
        /// <summary>
        /// Whether a top face of the entity lies in the plane; the chords that lie in it come back in plan.
        /// </summary>
        bool IsTopDefinedByPlane(Plane3D plane, out List<LineSeg> segments);

        /// <summary>
        /// Whether the entity's top is defined by the roof plane.
        /// </summary>
        bool IsTopDefinedByPlane(IPlane plane);

        /// <summary>
        /// The entity's two sides in plan, as lines (part 088 lays outlookers and blocking against them).
        /// </summary>
        LineEqArray Edges { get; }

        /// <summary>
        /// Whether outlookers may bear on the entity.
        /// </summary>
        bool CanSupportOutlooker { get; }

        /// <summary>
        /// The entity's line nearest the point (part 088 runs an outlooker set along it).
        /// </summary>
        EntitySegment ClosestEntitySegment(FPoint refPoint);
    }
    // IRoofTruss, the roof truss as its callers read it (a truss with its settings and ends), stands with
    // the truss contract in part 202 (EntityTruss.dll), in this namespace.
}

namespace Daldaren.ServiceInterfaces.Truss
{
    /// <summary>
    /// A supporter that roof accessories (blocking, outlookers) may bear on.
    /// </summary>
    public interface ISupportRoofAccessories
    {
    }

    /// <summary>
    /// A supporter of field blocks.
    /// </summary>
    public interface ISupportFieldBlocks
    {
    }

    /// <summary>
    /// A supporter of vertical blocks.
    /// </summary>
    public interface ISupportVerticalBlocks
    {
    }

    /// <summary>
    /// A supporter of extension blocks.
    /// </summary>
    public interface ISupportExtensionBlocks
    {
    }

    /// <summary>
    /// An entity the drop beam tool may select: its top and bottom faces.
    /// </summary>
    public interface IAllowSelectionInDropBeamTool
    {
        bool IsAppropriateForSelectionInDropBeamTool { get; }

        Point3D GetBottomSurfacePoint { get; }

        Plane3D GetBottomSurfacePlane { get; }

        Plane3D GetTopSurfacePlane { get; }
    }

    /// <summary>
    /// A truss whose raking top chord data the pitching diagram reads.
    /// </summary>
    public interface IExposesRakingTopChordData
    {
        IRakingTopChordData RakingTopChordData { get; }

        List<IRakingTopChordSegmentData> RakingTopChordSegments { get; }
    }

    /// <summary>
    /// A truss that may be a parapet attachment, or carry one.
    /// </summary>
    public interface IExposesParapetAttachmentData
    {
        IParapetAttachmentInfo ParapetAttachmentInfo { get; }

        IEnumerable<IParapetAttachmentConnectionData> ParapetAttachmentConnectionData { get; }

        bool CanHaveParapetAttachmentConnectionData { get; }

        void UpdateParapetAttachmentConnectionData();
    }

    /// <summary>
    /// A truss that lies in hoist zones (the labeling comparer reads their breakout options).
    /// </summary>
    public interface IExposesHoistZoneTrussData
    {
        IEnumerable<IHoistZoneTrussData> HoistZones { get; }
    }

    /// <summary>
    /// One chord plane of a truss: the roof plane and the chord's line in it.
    /// </summary>
    public interface ITrussPlane
    {
        Plane3D Plane();

        /// <summary>
        /// The plane's equation: the roof plane entity's as it is now when asked to follow it, else the
        /// one the chord plane was made with.
        /// </summary>
        Plane3D Plane(bool followContainedPlane);

        LineSeg3D ChordSegment { get; }

        /// <summary>
        /// How the chord is set down in the plane.
        /// </summary>
        ISetdownInfo SetDownInterface { get; }

        /// <summary>
        /// The plane's equation (following the roof plane entity where it lies in one).
        /// </summary>
        Plane3D PlaneEqn { get; }

        /// <summary>
        /// The roof plane entity the chord lies in, or null.
        /// </summary>
        IPlane ContainedIPlane { get; }
    }

    /// <summary>
    /// The chord planes of a truss, left to right.
    /// </summary>
    public interface ITrussPlaneCollection : IEnumerable
    {
        int Count { get; }

        ITrussPlane this[int index] { get; }
    }

    /// <summary>
    /// How a truss span is measured between its bearings.
    /// </summary>
    public enum SpanMethod
    {
        /// <summary>From the centre of one bearing to the centre of the other.</summary>
        CtrToCtr,
        /// <summary>From the outer face of the first bearing to the outer face of the last.</summary>
        OutToOut
    }
}

namespace Daldaren.ServiceInterfaces.Accessory
{
    /// <summary>
    /// Which face of a rafter the hole mesh goes on.
    /// </summary>
    public enum MeshLocation
    {
        Exterior
    }

    /// <summary>
    /// How an outlooker set's infill members lie: on edge, on their side, or flat (once the outlooker
    /// framing settings' placement, as 328's type map says; parts 004 and 088 read it).
    /// </summary>
    public enum Orientation
    {
        Vertical,
        Horizontal,
        Flat
    }
}

namespace Daldaren.ServiceInterfaces.DWG
{
    /// <summary>
    /// Where a consolidated block is placed: its offset and its rotation in plan.
    /// </summary>
    public class BlockTransform
    {
        public Point3D TransformOffset { get; set; }

        public float Rotation { get; set; }
    }

    /// <summary>
    /// An entity that may share one drawing block with its equivalents.
    /// </summary>
    public interface IDWGBlockConsolidatable
    {
        BlockTransform Transform { get; }

        bool IsEquivalent(IDWGBlockConsolidatable otherEntity);
    }
}
