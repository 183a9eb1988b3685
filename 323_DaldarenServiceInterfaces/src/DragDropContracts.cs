namespace Daldaren.ServiceInterfaces
{
    using System.Collections.Generic;
    using System.Drawing;
    using Daldaren.Geometry;
    using Daldaren.Shared;
    using Daldaren.Shared.DrawingPrimitives;

    /// <summary>
    /// The points an entity offers for dragging, each with the point that stays put while it moves.
    /// </summary>
    public class DragDropMovePointArgs
    {
        public enum DragPointType
        {
            StartOrEndPoint,
            // Outline points moved in plan (part 210's concrete pads).
            Z,
        }

        public DragDropMovePointArgs(PointF[] points, PointF[] oppositePoints, DragPointType pointType,
            InteractiveCursorPrimitive.ConstraintType constraint, LineSeg constraintLine, bool snap)
        {
            Points = points;
            OppositePoints = oppositePoints;
            PointType = pointType;
            Constraint = constraint;
            ConstraintLine = constraintLine;
            Snap = snap;
        }

        public PointF[] Points { get; }

        public PointF[] OppositePoints { get; }

        public DragPointType PointType { get; }

        public InteractiveCursorPrimitive.ConstraintType Constraint { get; }

        public LineSeg ConstraintLine { get; }

        public bool Snap { get; }

        /// <summary>3D grips offered in the 3D views, if any.</summary>
        public List<GripPoint> PreDeterminedSnapPoints3D { get; set; }
    }

    /// <summary>
    /// What an entity shows while it is dragged whole: its drawing, carried from a base point.
    /// </summary>
    public class DragDropMoveEntityArgs
    {
        public DragDropMoveEntityArgs(FPoint basePoint, PrimitiveBuffer buffer, InteractiveCursorPrimitive.ConstraintType constraint, LineSeg constraintLine)
        {
            BasePoint = basePoint;
            Buffer = buffer;
            Constraint = constraint;
            ConstraintLine = constraintLine;
        }

        /// <summary>
        /// The drawing carried from where the drag starts (part 210), snapping or not.
        /// </summary>
        public DragDropMoveEntityArgs(PrimitiveBuffer buffer, InteractiveCursorPrimitive.ConstraintType constraint, LineSeg constraintLine, bool snap)
        {
            Buffer = buffer;
            Constraint = constraint;
            ConstraintLine = constraintLine;
            Snap = snap;
        }

        public FPoint BasePoint { get; }

        public bool Snap { get; } = true;

        public PrimitiveBuffer Buffer { get; }

        public InteractiveCursorPrimitive.ConstraintType Constraint { get; }

        public LineSeg ConstraintLine { get; }
    }

    /// <summary>
    /// An entity that gives its own drag points instead of the generic ones, and moves them itself.
    /// </summary>
    public interface IDragDropPointsOverridable
    {
        DragDropMovePointArgs GetDragDropPoints(UserInput info);

        bool DragDropMovePointTransform(int pointIndex, ITransform transform);
    }

    /// <summary>
    /// An entity that gives its own picture and base point when dragged whole.
    /// </summary>
    public interface IDragDropEntitiesOverridable
    {
        DragDropMoveEntityArgs GetDragDropEntities(UserInput info);
    }
}
