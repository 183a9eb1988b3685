using System;
using System.Collections.Generic;
using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// What part 204's wall asks of a contact surface built from a drawn outline: whether it has
    /// enough corners to lie in a plane, and whether points lie on it.
    /// </summary>
    public partial class ContactSurface
    {
        /// <summary>
        /// True when the outline cannot make a face: fewer than three corners, or (when
        /// collinear points are allowed to count) fewer than three apart from each other; with
        /// allowCollinear false, corners all on one line also give too few.
        /// </summary>
        public bool ContainsInsufficientPoints(bool allowCollinear)
        {
            var distinct = new List<Point3D>();
            foreach (Point3D point in points)
            {
                bool seen = false;
                foreach (Point3D held in distinct)
                {
                    if (held.Equal(point, Tolerances.Tol3D))
                    {
                        seen = true;
                        break;
                    }
                }
                if (!seen)
                    distinct.Add(point);
            }
            if (distinct.Count < 3)
                return true;
            if (allowCollinear)
                return false;
            Point3D first = distinct[0];
            for (int i = 1; i < distinct.Count; i++)
            {
                for (int j = i + 1; j < distinct.Count; j++)
                {
                    Point3D u = distinct[i] - first;
                    Point3D v = distinct[j] - first;
                    double cx = u.Y * v.Z - u.Z * v.Y;
                    double cy = u.Z * v.X - u.X * v.Z;
                    double cz = u.X * v.Y - u.Y * v.X;
                    if (Math.Sqrt(cx * cx + cy * cy + cz * cz) > Tolerances.Tol3D)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Whether every point lies on the plane (within planeTolerance of it) and inside the
        /// surface's outline or on its edge (within edgeTolerance), the outline and the points
        /// seen along the plane's normal.
        /// </summary>
        public bool ArePointsOnSurface(Plane3D plane, float planeTolerance, float edgeTolerance, Point3D[] testPoints)
        {
            if (testPoints == null || points.Length < 3)
                return false;
            // See the outline along the axis the plane faces most: drop that coordinate.
            float ax = Math.Abs(plane.A), ay = Math.Abs(plane.B), az = Math.Abs(plane.C);
            int drop = az >= ax && az >= ay ? 2 : (ay >= ax ? 1 : 0);
            var outline = new FPoint[points.Length];
            for (int i = 0; i < points.Length; i++)
                outline[i] = Flatten(points[i], drop);
            foreach (Point3D point in testPoints)
            {
                if (Math.Abs(plane.Distance(point)) > planeTolerance)
                    return false;
                if (!InsideOrOnEdge(outline, Flatten(point, drop), edgeTolerance))
                    return false;
            }
            return true;
        }

        private static FPoint Flatten(Point3D point, int drop)
        {
            switch (drop)
            {
                case 0: return new FPoint(point.Y, point.Z);
                case 1: return new FPoint(point.X, point.Z);
                default: return new FPoint(point.X, point.Y);
            }
        }

        private static bool InsideOrOnEdge(FPoint[] outline, FPoint point, float tolerance)
        {
            bool inside = false;
            for (int i = 0, j = outline.Length - 1; i < outline.Length; j = i++)
            {
                FPoint a = outline[j], b = outline[i];
                // On the edge a-b?
                double dx = b.X - a.X, dy = b.Y - a.Y;
                double lengthSq = dx * dx + dy * dy;
                double t = lengthSq > 0 ? ((point.X - a.X) * dx + (point.Y - a.Y) * dy) / lengthSq : 0;
                t = Math.Max(0, Math.Min(1, t));
                double ex = a.X + t * dx - point.X, ey = a.Y + t * dy - point.Y;
                if (Math.Sqrt(ex * ex + ey * ey) <= tolerance)
                    return true;
                if ((a.Y > point.Y) != (b.Y > point.Y)
                    && point.X < (b.X - a.X) * (point.Y - a.Y) / (b.Y - a.Y) + a.X)
                    inside = !inside;
            }
            return inside;
        }
    }
}
