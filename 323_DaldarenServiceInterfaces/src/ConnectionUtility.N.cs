using System;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// What a connection's contact is: its shape (a point, a line or a surface), and whether the
    /// connection manager broke it into separate contacts (islands). Written from its callers
    /// (part 204's wall, which saves a broken connection island by island and checks the plates
    /// only at a line contact, and takes a long contact as separate supports; part 088's valley
    /// blocking).
    /// </summary>
    public static partial class ConnectionUtility
    {
        /// <summary>
        /// The shape of the contact points: none without points, a point when they all coincide, a
        /// line when they all lie on the line through the two furthest apart, else a surface.
        /// </summary>
        public static ContactGeometry GetContactGeometry(Point3D[] points)
        {
            if (points == null || points.Length == 0)
            {
                return ContactGeometry.None;
            }
            float tolerance = Units.ToleranceDistance;
            Point3D first = points[0];
            Point3D far = first;
            float farDistance = 0f;
            foreach (Point3D point in points)
            {
                float distance = Length(Minus(point, first));
                if (distance > farDistance)
                {
                    farDistance = distance;
                    far = point;
                }
            }
            if (farDistance <= tolerance)
            {
                return ContactGeometry.Point;
            }
            float[] direction = Minus(far, first);
            foreach (Point3D point in points)
            {
                // The distance from the line: |d x (p - first)| / |d|.
                if (Length(Cross(direction, Minus(point, first))) / farDistance > tolerance)
                {
                    return ContactGeometry.Surface;
                }
            }
            return ContactGeometry.Line;
        }

        /// <summary>
        /// Whether the connection was broken into islands that each stand as a connection of their
        /// own (each touches at some point).
        /// </summary>
        public static bool HasValidIslands(ConnectionObject connection)
        {
            if (connection == null || !connection.Islands.Any())
            {
                return false;
            }
            return connection.Islands.All(island => island is ConnectionObject islandObject && islandObject.WorldIntersectionObject().Count > 0);
        }

        /// <summary>
        /// A long contact (a plate's underside along a wall, in the wall's elevation: x along the
        /// wall) taken as separate supports: bands the support width wide at the spacing, the first
        /// at the start offset from the contact's left end, the last one ending no nearer its
        /// right end than the end offset; each band is the part of the contact within it. None
        /// without a spacing or a width, or where no band fits.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<PolygonN> BreakPolygonIntoDiscreteIslands(PolygonN polygon, float startOffset, float endOffset, float spacing, float width)
        {
            var islands = new System.Collections.Generic.List<PolygonN>();
            float tolerance = Units.ToleranceDistance;
            if (polygon == null || polygon.NumPoints < 3 || spacing <= tolerance || width <= tolerance)
            {
                return islands;
            }
            float left = polygon.Left(), right = polygon.Right();
            float bottom = polygon.Bottom() - 1f, top = polygon.Top() + 1f;
            for (float x = left + startOffset; x + width <= right - endOffset + tolerance; x += spacing)
            {
                PolygonN band = new PolygonN(new FPoint(x, bottom), new FPoint(x + width, bottom), new FPoint(x + width, top), new FPoint(x, top));
                if (polygon.IsConvex())
                {
                    PolygonN piece = polygon.ClipConvexToConvex(band);
                    if (piece != null && piece.NumPoints > 2)
                    {
                        islands.Add(piece);
                    }
                }
                else
                {
                    islands.AddRange(PolygonN.GenericClip(polygon, band).OfType<PolygonN>().Where(p => p.NumPoints > 2));
                }
            }
            return islands;
        }

        private static float[] Minus(Point3D a, Point3D b)
        {
            return new[] { a.X - b.X, a.Y - b.Y, a.Z - b.Z };
        }

        private static float[] Cross(float[] a, float[] b)
        {
            return new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
        }

        private static float Length(float[] v)
        {
            return (float)Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
        }
    }
}
