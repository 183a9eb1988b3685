using System;
using System.Collections;

// Members that part 080's members call (the member's solid, its views and cuts), written from
// those callers.
namespace Daldaren.Geometry
{
    public partial class Vector3D
    {
        public static Vector3D operator *(Vector3D vector, float factor)
        {
            return new Vector3D(vector.fA * factor, vector.fB * factor, vector.fC * factor);
        }

        public static Vector3D operator -(Vector3D vector)
        {
            return new Vector3D(-vector.fA, -vector.fB, -vector.fC);
        }

        /// <summary>
        /// The angle (radians) of the vector above the horizontal (XY) plane.
        /// </summary>
        public float Slope => (float)Math.Atan2(fC, Math.Sqrt(fA * fA + fB * fB));

        /// <summary>
        /// Rotates the vector about the Y axis by the angle whose cosine and sine are given.
        /// </summary>
        public void RotateY(float cos, float sin)
        {
            float c = fC * cos - fA * sin;
            fA = fC * sin + fA * cos;
            fC = c;
        }
    }

    public partial class Point3DArray
    {
        /// <summary>
        /// Adds the point unless an equal one (within its tolerance) is already held.
        /// </summary>
        public void AddUnique(Point3D point)
        {
            foreach (Point3D held in this)
            {
                if (held.Equal(point, point.Tolerance))
                    return;
            }
            Add(point);
        }

        /// <summary>
        /// Adds the points of the list (Point3D items).
        /// </summary>
        public void Append(ICollection points)
        {
            foreach (object point in points)
                Add((Point3D)point);
        }

        /// <summary>
        /// The average of the points.
        /// </summary>
        public Point3D Centroid()
        {
            float x = 0, y = 0, z = 0;
            foreach (Point3D point in this)
            {
                x += point.X;
                y += point.Y;
                z += point.Z;
            }
            return new Point3D(x / Count, y / Count, z / Count);
        }

        /// <summary>
        /// The plane through the first three points that are not in a line; null when there are none.
        /// </summary>
        public Plane3D PlaneContainingSet
        {
            get
            {
                for (int i = 2; i < Count; i++)
                {
                    Vector3D normal = new Vector3D(this[0], this[1]).CrossProduct(new Vector3D(this[0], this[i]));
                    if (normal.Length() > Tolerances.Tol3D)
                        return new Plane3D(this[0], this[1], this[i]);
                }
                return null;
            }
        }

        public void Translate(float x, float y, float z)
        {
            for (int i = 0; i < Count; i++)
                this[i] = new Point3D(this[i].X + x, this[i].Y + y, this[i].Z + z, this[i].Tolerance);
        }

        /// <summary>
        /// Rotates the points about the X axis by the angle whose cosine and sine are given.
        /// </summary>
        public void RotateX(float cos, float sin)
        {
            for (int i = 0; i < Count; i++)
                this[i] = new Point3D(this[i].X, this[i].Y * cos - this[i].Z * sin, this[i].Y * sin + this[i].Z * cos, this[i].Tolerance);
        }

        public void RotateY(float cos, float sin)
        {
            for (int i = 0; i < Count; i++)
                this[i] = new Point3D(this[i].Z * sin + this[i].X * cos, this[i].Y, this[i].Z * cos - this[i].X * sin, this[i].Tolerance);
        }

        public void RotateZ(float cos, float sin)
        {
            for (int i = 0; i < Count; i++)
                this[i] = new Point3D(this[i].X * cos - this[i].Y * sin, this[i].X * sin + this[i].Y * cos, this[i].Z, this[i].Tolerance);
        }
    }

    public partial class LineEq3D
    {
        /// <summary>
        /// Whether the point lies on the line through the two others, within the tolerance.
        /// </summary>
        public static bool IsPointOnLine(Point3D point, Point3D linePoint1, Point3D linePoint2, float tolerance)
        {
            return new LineEq3D(linePoint1, linePoint2).IsPointOnLine(point, tolerance);
        }

        /// <summary>
        /// The line seen in plan (its XY projection), running the same way.
        /// </summary>
        public LineEq Line2D()
        {
            FPoint start = Point0().Point2D();
            return new LineEq(start, new FPoint(start.X + A, start.Y + B));
        }

        /// <summary>
        /// Whether the line runs level (its direction has no rise).
        /// </summary>
        public bool IsParallelToXYplane()
        {
            return Math.Abs(C) <= Tolerances.Tol3D * Length();
        }
    }

    public static partial class GlobalGeometry
    {
        public static float DotProduct(FPoint vector1, FPoint vector2)
        {
            return vector1.X * vector2.X + vector1.Y * vector2.Y;
        }
    }

    public partial class LineEq3D
    {
        /// <summary>
        /// The height of the line above the plan point (x, y), taken along its plan direction; a line
        /// within the angle tolerance of vertical has no such height and gives its start's.
        /// </summary>
        public float ZatXYonLine(float x, float y, float angleTolerance)
        {
            Point3D start = Point0();
            float planLengthSq = A * A + B * B;
            if (Math.Atan2(Math.Sqrt(planLengthSq), Math.Abs(C)) < angleTolerance)
                return start.Z;
            float t = ((x - start.X) * A + (y - start.Y) * B) / planLengthSq;
            return start.Z + t * C;
        }
    }

    public partial class Point3DArray
    {
        /// <summary>
        /// The convex hull of the points seen in plan.
        /// </summary>
        public FPointArray ConvexHull(float tol, bool useInteger = false)
        {
            FPointArray plan = new FPointArray();
            foreach (Point3D point in this)
                plan.Add(point.Point2D());
            return plan.Count > 0 ? FPointArray.ConvexHull(plan, tol, useInteger) : plan;
        }
    }
}
