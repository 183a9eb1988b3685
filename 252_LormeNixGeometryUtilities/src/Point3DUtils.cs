/*
 * Static helpers for 3D points: offsetting by a vector, full and plan (XY-only) squared distances,
 * distance, setting coordinates, placing a point at a given distance toward another, and
 * tolerance-based equality. The methods are independent of each other. AreEqual and AreNotEqual
 * share the zero-length test of Vector3DUtils, and LineSeg3DCollectionUtils uses them for its
 * duplicate checks.
 */
using System;


namespace LormeNix.Geometry.Utilities
{
    public static class Point3DUtils
    {
        public static readonly Point3D Origin = new Point3D(0.0f, 0.0f, 0.0f);

        public static Point3D Subtract(Point3D point, Vector3D rhs)
        {
            point.X -= rhs.X;
            point.Y -= rhs.Y;
            point.Z -= rhs.Z;

            return point;
        }

        public static Point3D Add(Point3D point, Vector3D rhs)
        {
            point.X += rhs.X;
            point.Y += rhs.Y;
            point.Z += rhs.Z;

            return point;
        }

        public static float DistanceToSquared(Point3D point1, Point3D point2)
        {
            float dx = point2.X - point1.X;
            float dy = point2.Y - point1.Y;
            float dz = point2.Z - point1.Z;

            // Returning the squared distance avoids a square root when the value is only compared
            // against squared tolerances.
            return dx * dx + dy * dy + dz * dz;
        }

        public static float PlanDistanceToSquared(Point3D point1, Point3D point2)
        {
            // Z is ignored, so points stacked vertically have a plan distance of zero.
            float dx = point2.X - point1.X;
            float dy = point2.Y - point1.Y;

            return dx * dx + dy * dy;
        }

        public static float PlanDistanceToSquared(Point3D point1, Point2D point2)
        {
            float dx = point2.X - point1.X;
            float dy = point2.Y - point1.Y;

            return dx * dx + dy * dy;
        }

        public static void Set(ref Point3D point, float x, float y, float z)
        {
            point.X = x;
            point.Y = y;
            point.Z = z;
        }

        public static float DistanceTo(Point3D point1, Point3D point2)
        {
            return (float)(point1 - point2).Length;
        }

        public static void SetAtDistance(ref Point3D point, Point3D basePoint, Point3D otherPoint, float distance)
        {
            // The direction is normalized before scaling, so the point lands exactly distance from
            // basePoint toward otherPoint. For base (0,0,0), other (0,0,5) and distance 2, the
            // result is (0,0,2). A negative distance goes the opposite way.
            Vector3D vector = otherPoint - basePoint;
            Vector3DUtils.Normalize(ref vector);
            point = basePoint + vector * distance;
        }

        public static bool AreNotEqual(Point3D lhs, Point3D rhs)
        {
            return !AreEqual( lhs, rhs );
        }

        public static bool AreEqual(Point3D lhs, Point3D rhs)
        {
            return Vector3DUtils.IsZeroLength( lhs - rhs );
        }
    }
}
