using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared;

// The pick point and the closest segment of a hit test, which part 190's selection and reference
// lines read (written from their callers; no part declares them).
namespace Daldaren.ServiceInterfaces
{
    public partial class HitTestDetail
    {
        public HitTestDetail()
        {
        }

        /// <summary>
        /// A copy of another hit test: what it asks for and what it found.
        /// </summary>
        public HitTestDetail(HitTestDetail other)
        {
            CopyFrom(other);
        }

        /// <summary>
        /// Takes what the other hit test asks for and found.
        /// </summary>
        public void CopyFrom(HitTestDetail other)
        {
            RequestedTypeMask = other.RequestedTypeMask;
            ClosestTypeMask = other.ClosestTypeMask;
            ViewType = other.ViewType;
            ClosestEntitySegment = other.ClosestEntitySegment;
            ClosestSelectedPoint = other.ClosestSelectedPoint;
            ClosestEnd = other.ClosestEnd;
            RequestedSelectionPoint = other.RequestedSelectionPoint;
            RequestedMasks = other.RequestedMasks;
            ClosestDistance = other.ClosestDistance;
            ClosestSelectedSegment = other.ClosestSelectedSegment;
        }

        /// <summary>
        /// A hit test in the given view at the given point, for primitives of the given masks.
        /// </summary>
        public HitTestDetail(ViewType viewType, FPoint requestedSelectionPoint, Mask[] requestedMasks)
        {
            ViewType = viewType;
            RequestedSelectionPoint = requestedSelectionPoint;
            RequestedMasks = requestedMasks;
        }

        /// <summary>
        /// The point picked.
        /// </summary>
        public FPoint RequestedSelectionPoint { get; set; }

        /// <summary>
        /// The masks of the primitives the hit test looks for.
        /// </summary>
        public Mask[] RequestedMasks { get; set; }

        /// <summary>
        /// The distance from the pick to the closest primitive found so far.
        /// </summary>
        public float ClosestDistance { get; set; } = float.MaxValue;

        /// <summary>
        /// The segment of the closest primitive found so far.
        /// </summary>
        public LineSeg3D ClosestSelectedSegment { get; set; }

        /// <summary>
        /// The entity hit, or null.
        /// </summary>
        public ISelectable Entity => ClosestEntitySegment?.Entity;

        /// <summary>
        /// Takes the segment when it is closer to the pick than what was found so far; returns the
        /// distance from the pick to the segment (part 195 compares it).
        /// </summary>
        public float CheckSeg(LineSeg segment, Mask mask)
        {
            FPoint closest = segment.ConstrainPoint(RequestedSelectionPoint, true);
            float distance = closest.Distance(RequestedSelectionPoint);
            if (distance >= ClosestDistance)
                return distance;
            ClosestDistance = distance;
            ClosestSelectedPoint = closest;
            ClosestTypeMask = mask;
            ClosestSelectedSegment = new LineSeg3D(new Point3D(segment.StartPoint, 0), new Point3D(segment.EndPoint, 0));
            return distance;
        }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial class EntitySegment
    {
        /// <summary>
        /// The entity of the segment (the name most callers read it under).
        /// </summary>
        public ISelectable SelectedEntity => Entity;
    }
}
