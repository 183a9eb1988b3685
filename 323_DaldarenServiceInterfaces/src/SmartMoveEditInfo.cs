using Daldaren.Geometry;

// What a smart move does to an entity joined to the one moved (written from part 190's callers; no
// part declares it).
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The edge of an entity that a smart move extends or moves.
    /// </summary>
    public enum ExtendableEdge
    {
        EdgeStart,
        EdgeEnd,
    }

    /// <summary>
    /// One smart-move edit: what is done, to which edge and segment, in which direction and how far.
    /// </summary>
    public class SmartMoveEditInfo
    {
        public SmartMoveEditInfo(SmartMoveActionType actionType, ExtendableEdge edge, int segmentIndex, Vector3D direction, float distance)
        {
            ActionType = actionType;
            Edge = edge;
            SegmentIndex = segmentIndex;
            Direction = direction;
            Distance = distance;
        }

        public SmartMoveActionType ActionType { get; }

        public ExtendableEdge Edge { get; }

        /// <summary>
        /// The segment edited (-1 for the whole entity).
        /// </summary>
        public int SegmentIndex { get; }

        public Vector3D Direction { get; }

        public float Distance { get; }

        /// <summary>
        /// The action under the name part 196's dimensions read.
        /// </summary>
        public SmartMoveActionType Action => ActionType;

        /// <summary>
        /// The move in plan: a shift by Distance along Direction.
        /// </summary>
        public Transform CalcMoveTransform()
        {
            Transform transform = new Transform();
            transform.Translate(MoveInPlan());
            return transform;
        }

        /// <summary>
        /// How far the move takes the edge at edgePoint outward, along the line from otherEnd to it.
        /// </summary>
        public float GetExtendLength(FPoint edgePoint, FPoint otherEnd)
        {
            FPoint move = MoveInPlan();
            double dx = edgePoint.X - otherEnd.X, dy = edgePoint.Y - otherEnd.Y;
            double length = System.Math.Sqrt(dx * dx + dy * dy);
            return length == 0 ? 0 : (float)((move.X * dx + move.Y * dy) / length);
        }

        private FPoint MoveInPlan()
        {
            float length = Direction == null ? 0 : Direction.Length();
            return length == 0 ? new FPoint(0, 0) : new FPoint(Direction.A / length * Distance, Direction.B / length * Distance);
        }

        /// <summary>
        /// Whether the other edit does the same thing (the same action, edge, segment, direction
        /// and distance).
        /// </summary>
        public bool IsEqual(SmartMoveEditInfo other)
        {
            return other != null && ActionType == other.ActionType && Edge == other.Edge && SegmentIndex == other.SegmentIndex
                && Distance == other.Distance && SameDirection(Direction, other.Direction);
        }

        private static bool SameDirection(Vector3D a, Vector3D b)
        {
            if (a == null || b == null)
                return a == null && b == null;
            return a.A == b.A && a.B == b.B && a.C == b.C;
        }
    }
}
