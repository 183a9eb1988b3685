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
        // The names part 004's sets give the edges.
        Begin = EdgeStart,
        End = EdgeEnd,
        Left = EdgeStart,
        Right = EdgeEnd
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
