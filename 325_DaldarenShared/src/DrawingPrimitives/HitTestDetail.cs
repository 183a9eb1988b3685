using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

// The hit test's record and the selected entity segment, which no part declares: written from their
// callers (part 333's floor utilities), with only the members they call.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// What a hit test asks for (the masks and view) and what it found (the entity segment, the
    /// point picked and the end nearest it).
    /// </summary>
    public partial class HitTestDetail
    {
        /// <summary>
        /// The end of a segment nearest the pick.
        /// </summary>
        public enum End
        {
            Beginning,
            End,
            NearestEnd,
            // The names parts 193, 204 and 020 give the ends.
            Start = Beginning,
            Center = NearestEnd + 1,
            // Part 204: no end (after the ends above).
            None,
        }

        /// <summary>
        /// The switches of the primitives the hit test looks for.
        /// </summary>
        public Mask RequestedTypeMask { get; set; }

        /// <summary>
        /// The mask of the primitive hit.
        /// </summary>
        public Mask ClosestTypeMask { get; set; }

        public ViewType ViewType { get; set; }

        public EntitySegment ClosestEntitySegment { get; set; }

        /// <summary>
        /// The point picked on the primitive hit; null before a hit.
        /// </summary>
        public FPoint ClosestSelectedPoint { get; set; }

        public End ClosestEnd { get; set; }
    }
}

namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// A flat list of primitives.
    /// </summary>
    public class PrimitiveCollection : List<Primitive>
    {
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity the user can select.
    /// </summary>
    public partial interface ISelectable
    {
        /// <summary>
        /// How it limits hit tests on it.
        /// </summary>
        HitTestConstraintType HitTestConstraint { get; }

        /// <summary>
        /// The distance from the pick to the entity (float.MaxValue: no hit), filling the detail.
        /// </summary>
        float HitTest(ref HitTestDetail detail);
    }

    /// <summary>
    /// How an entity limits hit tests on it (moved down from 323 beside ISelectable).
    /// </summary>
    public enum HitTestConstraintType
    {
        None,
        Min,
        // Part 204's constraints (after Min): a hit that can select, a line select, a point, the
        // top, the wall's clockwise natural order, and the XY plane.
        CanSelect = Min + 1,
        LineSelect,
        Point,
        Top,
        WallClockwiseNaturalOrder,
        XY,
        // Part 215's dado cut: selected only while a command places or edits design entities.
        Insert,
    }

    /// <summary>
    /// The part of a selectable entity a hit test found: the entity, the mask of its line, the
    /// segment's index and the view.
    /// </summary>
    public partial class EntitySegment
    {
        public EntitySegment(ISelectable entity, Mask localMask, int index, ViewType viewType)
        {
            Entity = entity;
            LocalMask = localMask;
            Index = index;
            ViewType = viewType;
        }

        public ISelectable Entity { get; private set; }

        public Mask LocalMask { get; }

        public int Index { get; }

        public ViewType ViewType { get; }
    }
}
