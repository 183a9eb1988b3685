using System;
using System.Collections;

namespace Daldaren.Geometry
{
    // Members part 204's wood wall (and part 197's holdowns) call on the geometry types.

    public partial class LineEq
    {
        /// <summary>The same line running the other way (its normal and sides swapped).</summary>
        public LineEq GetReversed()
        {
            return new LineEq(-A, -B, -C);
        }

        /// <summary>The line moved the distance along X (right for a positive distance).</summary>
        public LineEq ShiftHorizontally(float distance)
        {
            return new LineEq(A, B, C - A * distance);
        }

        /// <summary>The line moved the distance along Y (up for a positive distance).</summary>
        public LineEq ShiftVertically(float distance)
        {
            return new LineEq(A, B, C - B * distance);
        }

        /// <summary>
        /// Whether the other line is this one (running either way) where they pass the point:
        /// their directions within the angle tolerance and both within the distance tolerance of
        /// the point.
        /// </summary>
        public bool EquivalentLineAtLocation(LineEq line, FPoint location, float angleTolerance, float distanceTolerance)
        {
            if (line == null || location == null)
                return false;
            float angle = Angle(line);
            bool parallel = angle <= angleTolerance || Math.Abs(angle - (float)Math.PI) <= angleTolerance;
            return parallel && Distance(location) <= distanceTolerance && line.Distance(location) <= distanceTolerance;
        }

        /// <summary>
        /// The line's value at the point, signed so that points above the line (greater Y) give a
        /// positive value whichever way the line runs (for an upright line, points to its right).
        /// </summary>
        public float EvaluateYPositive(FPoint point)
        {
            bool flip = B < 0 || (B == 0 && A < 0);
            float value = Evaluate(point);
            return flip ? -value : value;
        }

        /// <summary>The vertical plane the line (taken in plan) stands in.</summary>
        public Plane3D CreateVerticalPlane()
        {
            return GetASegment().VerticalPlane();
        }
    }

    public partial class Matrix3D
    {
        /// <summary>Makes this the identity: no move, no turn.</summary>
        public void LoadIdentity()
        {
            for (int row = 0; row < 3; row++)
                for (int column = 0; column < 4; column++)
                    cells[row, column] = row == column ? 1 : 0;
        }

        /// <summary>Follows this transformation by a rotation of the angle (radians, anticlockwise seen from above) about the Z axis.</summary>
        public void RotateZ(float angle)
        {
            Rotate(0, 0, 1, angle);
        }
    }

    public partial class PolygonN
    {
        /// <summary>
        /// The centroid of the polygon's area (the average of its corners when it encloses no area).
        /// </summary>
        public FPoint Centroid
        {
            get
            {
                FPoint[] corners = Points;
                int count = NumPoints;
                if (count == 0)
                    return new FPoint(0, 0);
                double area = 0, cx = 0, cy = 0;
                for (int i = 0; i < count; i++)
                {
                    FPoint p = corners[i];
                    FPoint q = corners[(i + 1) % count];
                    double cross = (double)p.X * q.Y - (double)q.X * p.Y;
                    area += cross;
                    cx += (p.X + q.X) * cross;
                    cy += (p.Y + q.Y) * cross;
                }
                if (Math.Abs(area) <= 1e-9)
                    return Centre();
                area *= 0.5;
                return new FPoint((float)(cx / (6 * area)), (float)(cy / (6 * area)));
            }
        }
    }

    public partial class Point3DArray
    {
        /// <summary>
        /// Whether the points stand in one upright plane: seen in plan they lie on one line (or on
        /// one spot).
        /// </summary>
        public bool InVerticalPlane
        {
            get
            {
                ArrayList plan = GetPlanViewPoints();
                if (plan.Count <= 2)
                    return true;
                FPoint first = (FPoint)plan[0];
                FPoint far = first;
                float farthest = 0f;
                foreach (FPoint p in plan)
                {
                    float d = first.Distance(p);
                    if (d > farthest)
                    {
                        farthest = d;
                        far = p;
                    }
                }
                LineEq line = new LineEq(first, far);
                foreach (FPoint p in plan)
                {
                    if (line.Distance(p) > Tolerances.Tol3D)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The points seen in plan (their X and Y, as FPoints), each place once: a contact along a
        /// vertical line gives one, along a level line two, over an area three or more.
        /// </summary>
        public ArrayList GetPlanViewPoints()
        {
            var plan = new ArrayList();
            foreach (Point3D point in this)
            {
                var p = new FPoint(point.X, point.Y);
                bool seen = false;
                foreach (FPoint held in plan)
                {
                    if (Math.Abs(held.X - p.X) <= Tolerances.Tol3D && Math.Abs(held.Y - p.Y) <= Tolerances.Tol3D)
                    {
                        seen = true;
                        break;
                    }
                }
                if (!seen)
                    plan.Add(p);
            }
            return plan;
        }
    }

    public static partial class GlobalGeometry
    {
        /// <summary>
        /// Whether the extents (bounding rectangles) of the two polygons overlap: a quick test
        /// that does not follow sloped sides. Extents that only touch count when
        /// includeTouching is set.
        /// </summary>
        public static bool RoughlyIntersects(PolygonN first, PolygonN second, bool includeTouching)
        {
            return RoughlyIntersects(first, second, includeTouching, 0f);
        }

        /// <summary>
        /// Whether the extents of the two polygons overlap, the tolerance allowed for: a gap up
        /// to it counts as touching; an overlap must pass it unless touching counts.
        /// </summary>
        public static bool RoughlyIntersects(PolygonN first, PolygonN second, bool includeTouching, float tolerance)
        {
            if (first == null || second == null || first.NumPoints == 0 || second.NumPoints == 0)
                return false;
            float overlapX = Math.Min(first.Right(), second.Right()) - Math.Max(first.Left(), second.Left());
            float overlapY = Math.Min(first.Top(), second.Top()) - Math.Max(first.Bottom(), second.Bottom());
            if (includeTouching)
                return overlapX >= -tolerance && overlapY >= -tolerance;
            return overlapX > tolerance && overlapY > tolerance;
        }
    }
}
