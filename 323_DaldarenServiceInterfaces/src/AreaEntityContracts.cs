using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Shared;

// The contracts of an area entity (a pad drawn by its outline) that no part declares: written from
// their callers (part 195's concrete entity, part 210's manager, parts 006, 196 and 204), with only
// the members they call.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity whose outline points can be dragged one at a time.
    /// </summary>
    public interface IDragDropMovePoint
    {
        bool DragDropMovePointTransform(int pointIndex, ITransform transform);
    }

    /// <summary>
    /// A point-dragged entity that takes the dragged point itself (in 3D).
    /// </summary>
    public interface IDragDropMovePointEx : IDragDropMovePoint
    {
        bool UpdatePoint(int index, Point3D draggedPoint);
    }

    /// <summary>
    /// An entity whose outline sides can be dragged one at a time.
    /// </summary>
    public interface IDragDropMoveSegment
    {
        bool DragDropMoveSegmentTransform(int segmentIndex, ITransform transform, TransformSegmentArgs args);
    }

    /// <summary>
    /// How a dragged side is joined to its neighbours: with new short sides at its start or end point
    /// instead of dragging the neighbours along.
    /// </summary>
    public class TransformSegmentArgs
    {
        public bool InjectSegmentAtStartPoint { get; set; }

        public bool InjectSegmentAtEndPoint { get; set; }
    }

    /// <summary>
    /// An entity that may be dragged with a double click.
    /// </summary>
    public interface IDoubleClickDrag
    {
    }

    /// <summary>
    /// An entity that may be put on a layer.
    /// </summary>
    public interface IAttachToLayer
    {
    }

    /// <summary>
    /// An entity whose area may be hatched.
    /// </summary>
    public interface IAllowHatching
    {
        /// <summary>The line the hatch is drawn under.</summary>
        Mask HatchingMask { get; }
    }

    /// <summary>
    /// The region a hatch fills (empty: nothing to fill).
    /// </summary>
    public class HatchRegion
    {
        public HatchRegion()
        {
        }

        public HatchRegion(PolygonN outline)
        {
            Outline = outline;
        }

        public PolygonN Outline { get; }
    }

    /// <summary>
    /// What a colour scheme fills for an entity: its region and the line its pattern is aligned with.
    /// </summary>
    public class ColorizationSchemeArgs
    {
        public HatchRegion Region { get; set; }

        public LineSeg RefSeg { get; set; }
    }

    /// <summary>
    /// An entity that gives the region a colour scheme fills.
    /// </summary>
    public interface IColorizationSchemeArgsProvider
    {
        ColorizationSchemeArgs Args { get; }
    }

    /// <summary>
    /// An entity a post may be put on.
    /// </summary>
    public interface IAllowPostInput
    {
        /// <summary>The reference line of the member a post's top meets.</summary>
        LineSeg TopMemberRefSegment();
    }

    /// <summary>
    /// What a linked entity is to the one it links to.
    /// </summary>
    public enum LinkingType
    {
        Foundation,
        // Part 006's floor truss: linked at its top, bottom and middle.
        FloorTruss,
        // Part 204: a wall linked at an angle.
        Angular
    }

    /// <summary>
    /// The heights of an entity that another may be linked to.
    /// </summary>
    public enum LinkLocation
    {
        Top,
        Bottom,
        Middle,
    }

    /// <summary>
    /// An entity that others (walls, posts) may be linked to at its heights.
    /// </summary>
    public interface ILinkToEntity
    {
        LinkingType LinkingType { get; }

        Dictionary<LinkLocation, float> LinkToEntityHeight { get; }
    }

    /// <summary>
    /// The group of label settings an entity's label belongs to.
    /// </summary>
    public enum EntityLabelAppCat
    {
        // The dimensions' and chalk lines' (part 196).
        Dimension,
        ChalkLine,
        App_25_Concrete = 25,
        // Part 004: the outlooker fascias.
        OutlookerFascia,
        // Part 204 (and 197's holdowns): the edge sheathing, a consolidated member material label, a
        // rough opening's label, a wall component, a wall strip bracing's label, a wood wall member
        // with a label, and a wood wall holdown.
        EdgeSheathing,
        MemberConsolidatedMaterialLabel,
        RoughOpeningLabel,
        WallComponent,
        WallStripBracingLabel,
        WoodWallMemberWithLabel,
        WoodwallHoldown
    }

    /// <summary>
    /// A line shown in the vector-based (PDF) views too.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class ShowInVectorBasedViewAttribute : System.Attribute
    {
    }
}
