using System.Collections;

namespace Daldaren.Geometry
{
    public partial class PolygonN
    {
        /// <summary>
        /// The pieces of the segment that lie inside the polygon, longer than the tolerance: the
        /// segment is cut where it crosses the polygon's sides, and each piece (which lies wholly
        /// inside or outside) is tested once, its ends pulled in by the tolerance so a piece along
        /// the boundary counts as inside.
        /// </summary>
        public ArrayList FindLineSegments(LineSeg LSeg, float Tol)
        {
            float length = LSeg.Length();
            return FindLineSegments(LSeg, Tol, length > 0f ? length : 1f, 1, Tol);
        }

        /// <summary>The union of the two outlines, holes kept (as the suite's other callers ask it).</summary>
        public static ArrayList Union(PolygonN p1, PolygonN p2)
        {
            return Union(p1, p2, false);
        }
    }
}
