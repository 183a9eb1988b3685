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
    /// only at a line contact; part 088's valley blocking).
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
