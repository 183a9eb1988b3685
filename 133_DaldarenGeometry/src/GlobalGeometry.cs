using System;

namespace Daldaren.Geometry
{
    /// <summary>
    /// Polygon and angle helpers shared by the geometry classes.
    /// </summary>
    public static partial class GlobalGeometry
    {
        /// <summary>
        /// The same angle brought into [0, 2*pi).
        /// </summary>
        public static float NormalizeAngle(float angle)
        {
            double result = angle % (2 * Math.PI);
            return (float)(result < 0 ? result + 2 * Math.PI : result);
        }

        /// <summary>
        /// The shoelace area of the closed outline: positive when it runs counterclockwise with y up.
        /// </summary>
        public static float AreaSigned(FPoint[] points)
        {
            double sum = 0;
            for (int i = 0; i < points.Length; i++)
            {
                FPoint next = points[(i + 1) % points.Length];
                sum += (double)points[i].X * next.Y - (double)next.X * points[i].Y;
            }
            return (float)(sum / 2);
        }

        /// <summary>
        /// Whether the closed outline turns the same way at every corner; corners in a straight line
        /// count either way. Fewer than three points are not convex.
        /// </summary>
        public static bool IsConvex(FPoint[] points)
        {
            if (points == null || points.Length < 3)
                return false;
            int turning = 0;
            for (int i = 0; i < points.Length; i++)
            {
                FPoint corner = points[(i + 1) % points.Length];
                int turn = Math.Sign(new LineEq(points[i], corner).Evaluate(points[(i + 2) % points.Length]));
                if (turn != 0 && turning != 0 && turn != turning)
                    return false;
                turning = turn != 0 ? turn : turning;
            }
            return true;
        }

        /// <summary>
        /// Newell's normal of the closed outline, half-sized so that its length is the outline's
        /// area; zero for fewer than three points or points in a line.
        /// </summary>
        public static Vector3D CalcNormal(Point3D[] points)
        {
            double a = 0, b = 0, c = 0;
            for (int i = 0; i < points.Length; i++)
            {
                Point3D p = points[i];
                Point3D next = points[(i + 1) % points.Length];
                a += ((double)p.Y - next.Y) * ((double)p.Z + next.Z);
                b += ((double)p.Z - next.Z) * ((double)p.X + next.X);
                c += ((double)p.X - next.X) * ((double)p.Y + next.Y);
            }
            return new Vector3D((float)(a / 2), (float)(b / 2), (float)(c / 2));
        }

        /// <summary>
        /// The pitch of the polygon's plane from the horizontal, in the given units.
        /// </summary>
        public static float CalculatePitch(Polygon3DImmutable polygon, Daldaren.Shared.Units.AngleUnits units)
        {
            return polygon.Plane.CalculatePitch(units);
        }
    }
}
