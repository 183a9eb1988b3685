using System;
using Daldaren.Geometry;

namespace Daldaren.Entity
{
    public partial class TrussSetGeometricLine
    {
        /// <summary>
        /// Finds the edge of the plane's polygon that the line lies along (in plan, within the
        /// distance tolerance) and gives the line running the way that edge runs when the polygon
        /// is walked counterclockwise in plan (part 088's gable lines). False when the polygon has
        /// fewer than three points or no edge holds the line.
        /// </summary>
        public static bool MakePlaneLineCCW(LineSeg3D line, Point3D[] planePoly, out LineSeg3D planeLineCCW)
        {
            planeLineCCW = null;
            if (line == null || planePoly == null || planePoly.Length < 3)
            {
                return false;
            }
            float tolerance = Daldaren.Shared.Units.ToleranceDistance;

            // The polygon's winding in plan: a positive area is counterclockwise.
            double area = 0;
            for (int i = 0; i < planePoly.Length; i++)
            {
                Point3D a = planePoly[i];
                Point3D b = planePoly[(i + 1) % planePoly.Length];
                area += (double)a.X * b.Y - (double)b.X * a.Y;
            }
            bool polyIsCCW = area > 0;

            FPoint start = new FPoint(line.StartPoint.X, line.StartPoint.Y);
            FPoint end = new FPoint(line.EndPoint.X, line.EndPoint.Y);
            for (int i = 0; i < planePoly.Length; i++)
            {
                Point3D a = planePoly[i];
                Point3D b = planePoly[(i + 1) % planePoly.Length];
                LineSeg edge = new LineSeg(new FPoint(a.X, a.Y), new FPoint(b.X, b.Y));
                if (edge.Length() <= tolerance)
                {
                    continue;
                }
                if (!edge.PointOn(start, tolerance) || !edge.PointOn(end, tolerance))
                {
                    continue;
                }
                // The edge's counterclockwise direction.
                double edgeX = polyIsCCW ? b.X - a.X : a.X - b.X;
                double edgeY = polyIsCCW ? b.Y - a.Y : a.Y - b.Y;
                double dot = edgeX * (end.X - start.X) + edgeY * (end.Y - start.Y);
                planeLineCCW = dot >= 0
                    ? new LineSeg3D(line.StartPoint, line.EndPoint)
                    : new LineSeg3D(line.EndPoint, line.StartPoint);
                return true;
            }
            return false;
        }
    }
}
