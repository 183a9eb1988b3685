namespace Daldaren.Geometry
{
    public static partial class GlobalGeometry
    {
        /// <summary>
        /// The mitre line where two members meet: through the crossing of their A edges and the
        /// crossing of their B edges (part 318's attic profile). iIntersect11 and iIntersect22 are
        /// the ends (0 start, 1 end) of the first and second member's A edge nearer the joint.
        /// Null, with both ends 0, when an edge pair is parallel or both crossings are one point.
        /// </summary>
        public static LineEq CalculateMiterLine(LineSeg seg1A, LineEq seg1AEq, LineEq seg1BEq, LineSeg seg2A, LineEq seg2AEq, LineEq seg2BEq, out int iIntersect11, out int iIntersect22)
        {
            iIntersect11 = iIntersect22 = 0;
            FPoint crossA, crossB;
            if (!seg1AEq.Intersect(seg2AEq, out crossA) || !seg1BEq.Intersect(seg2BEq, out crossB) || crossA.DistanceSq(crossB) == 0f)
                return null;
            iIntersect11 = seg1A[1].DistanceSq(crossA) < seg1A[0].DistanceSq(crossA) ? 1 : 0;
            iIntersect22 = seg2A[1].DistanceSq(crossA) < seg2A[0].DistanceSq(crossA) ? 1 : 0;
            return new LineEq(crossA, crossB);
        }
    }
}
