using System;
using Daldaren.Shared;

namespace Daldaren.Geometry
{
    // A plane's own 2D frame (part 196's dimensions lay out in it): the origin is the plane's point
    // nearest the world origin, x runs level along the plane and y across it, so that x, y and the
    // normal turn right-handed. A horizontal plane keeps the world's x and y.
    public static partial class GlobalGeometry
    {
        public static FPoint TransformTo2D(Point3D point, Plane3D plane)
        {
            PlaneFrame(plane, out Point3D origin, out Vector3D xAxis, out Vector3D yAxis);
            Vector3D offset = new Vector3D(origin, point);
            return new FPoint(offset.DotProduct(xAxis), offset.DotProduct(yAxis));
        }

        public static Point3D TransformTo3D(FPoint point, Plane3D plane)
        {
            PlaneFrame(plane, out Point3D origin, out Vector3D xAxis, out Vector3D yAxis);
            return new Point3D(origin.X + point.X * xAxis.A + point.Y * yAxis.A,
                               origin.Y + point.X * xAxis.B + point.Y * yAxis.B,
                               origin.Z + point.X * xAxis.C + point.Y * yAxis.C);
        }

        public static LineSeg3D TransformTo3D(LineSeg segment, Plane3D plane)
        {
            return new LineSeg3D(TransformTo3D(segment[0], plane), TransformTo3D(segment[1], plane));
        }

        /// <summary>
        /// The polygon in its own plane's 2D frame.
        /// </summary>
        public static PolygonN TransformTo2D(Polygon3DImmutable polygon)
        {
            Plane3D plane = polygon.Plane;
            return new PolygonN(Array.ConvertAll(polygon.Vertices, v => TransformTo2D(v, plane)));
        }

        /// <summary>
        /// Whether two angles (radians) give the same or opposite directions.
        /// </summary>
        public static bool AreAnglesParallel(float angle1, float angle2)
        {
            float difference = NormalizeAngle(angle1 - angle2) % (float)Math.PI;
            return difference < Units.ToleranceAngleInRadians || Math.PI - difference < Units.ToleranceAngleInRadians;
        }

        private static void PlaneFrame(Plane3D plane, out Point3D origin, out Vector3D xAxis, out Vector3D yAxis)
        {
            Vector3D normal = new Vector3D(plane.A, plane.B, plane.C);
            normal.Normalise();
            float scale = plane.D / new Vector3D(plane.A, plane.B, plane.C).Length();
            origin = new Point3D(-scale * normal.A, -scale * normal.B, -scale * normal.C);
            if (plane.IsHorizontal())
            {
                xAxis = new Vector3D(1, 0, 0);
                yAxis = new Vector3D(0, 1, 0);
                return;
            }
            xAxis = Vector3D.UnitZ.CrossProduct(normal);
            xAxis.Normalise();
            yAxis = normal.CrossProduct(xAxis);
            yAxis.Normalise();
        }
    }
}
