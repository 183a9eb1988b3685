using System;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// The checks of a beam that meets a wall (a beam pocket's connections): whether the
    /// connection's geometry can be worked with, and whether the beam's contact reaches through
    /// the wall from face to face. Written from its callers (the beam pocket and the wall's
    /// regions cut for beams).
    /// </summary>
    public static class InterferenceController
    {
        /// <summary>
        /// Whether the wall-beam connection fails the geometry check: it has no beam and wall
        /// to join, or its contact is no surface (none, a point or a line), so no pocket can be
        /// cut for it.
        /// </summary>
        public static bool GeometryCheck_WallBeam(ConnectionObject connection)
        {
            if (connection == null || connection.Supporter == null || connection.Supported == null)
            {
                return true;
            }
            Point3DArray points = connection.Intersection();
            return points == null || ConnectionUtility.GetContactGeometry(points.ToArray()) != ContactGeometry.Surface;
        }

        /// <summary>
        /// Whether the contact reaches across the wall's full thickness in plan (to within the
        /// tolerance): its extent across the wall's reference edge is at least the wall's.
        /// </summary>
        public static bool ConnectionSpansWall(Point3DArray intersection, IStructural wall, float tolerance)
        {
            if (intersection == null || intersection.Count == 0 || wall == null || wall.ReferenceEdge == null || wall.PlanPolygon == null)
            {
                return false;
            }
            LineSeg reference = wall.ReferenceEdge.LineSeg2D();
            float dx = reference.EndPoint.X - reference.StartPoint.X;
            float dy = reference.EndPoint.Y - reference.StartPoint.Y;
            float length = (float)Math.Sqrt(dx * dx + dy * dy);
            if (length <= Units.ToleranceDistance)
            {
                return false;
            }
            // The unit direction across the wall.
            float nx = -dy / length;
            float ny = dx / length;
            PolygonN plan = wall.PlanPolygon;
            float wallMin = float.MaxValue, wallMax = float.MinValue;
            for (int i = 0; i < plan.NumPoints; i++)
            {
                float across = plan[i].X * nx + plan[i].Y * ny;
                wallMin = Math.Min(wallMin, across);
                wallMax = Math.Max(wallMax, across);
            }
            float contactMin = intersection.Min(p => p.X * nx + p.Y * ny);
            float contactMax = intersection.Max(p => p.X * nx + p.Y * ny);
            return contactMax - contactMin >= wallMax - wallMin - tolerance;
        }

        /// <summary>As above, to within the distance tolerance.</summary>
        public static bool ConnectionSpansWall(Point3DArray intersection, IStructural wall)
        {
            return ConnectionSpansWall(intersection, wall, Units.ToleranceDistance);
        }
    }
}
