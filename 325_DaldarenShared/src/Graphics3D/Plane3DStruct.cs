using System;

// A plane through three points, as the cursor's constraint surface holds it (written from part 190's
// callers; no part declares it), and the tests the 3D view's edit plane and near clip plane make
// (part 020's callers).
namespace Daldaren.Shared.Graphics3D
{
    /// <summary>
    /// A plane: its unit normal (A, B, C) and D, with A x + B y + C z + D = 0. Empty (all NaN) stands
    /// for no plane.
    /// </summary>
    [Serializable]
    public struct Plane3DStruct
    {
        public float A;
        public float B;
        public float C;
        public float D;

        public static readonly Plane3DStruct Empty = new Plane3DStruct { A = float.NaN, B = float.NaN, C = float.NaN, D = float.NaN };

        /// <summary>
        /// The plane through three points (Empty when they are on one line).
        /// </summary>
        public Plane3DStruct(Vector3DStruct p0, Vector3DStruct p1, Vector3DStruct p2)
        {
            float ux = p1.X - p0.X, uy = p1.Y - p0.Y, uz = p1.Z - p0.Z;
            float vx = p2.X - p0.X, vy = p2.Y - p0.Y, vz = p2.Z - p0.Z;
            float nx = uy * vz - uz * vy, ny = uz * vx - ux * vz, nz = ux * vy - uy * vx;
            float length = (float)Math.Sqrt(nx * nx + ny * ny + nz * nz);
            if (length == 0)
            {
                this = Empty;
                return;
            }
            A = nx / length;
            B = ny / length;
            C = nz / length;
            D = -(A * p0.X + B * p0.Y + C * p0.Z);
        }

        /// <summary>
        /// The plane z = 0, its normal along +Z (the 3D view's default edit plane).
        /// </summary>
        public static readonly Plane3DStruct OriginXY = new Plane3DStruct { A = 0, B = 0, C = 1, D = 0 };

        /// <summary>
        /// The plane through the point, square to the normal (Empty for a zero or undefined
        /// normal).
        /// </summary>
        public Plane3DStruct(Vector3DStruct point, Vector3DStruct normal)
        {
            float length = (float)Math.Sqrt(normal.X * normal.X + normal.Y * normal.Y + normal.Z * normal.Z);
            if (!(length > 0) || float.IsInfinity(length))
            {
                this = Empty;
                return;
            }
            A = normal.X / length;
            B = normal.Y / length;
            C = normal.Z / length;
            D = -(A * point.X + B * point.Y + C * point.Z);
        }

        /// <summary>
        /// The plane's unit normal.
        /// </summary>
        public Vector3DStruct Normal
        {
            get { return new Vector3DStruct(A, B, C); }
        }

        /// <summary>
        /// True for no plane (Empty).
        /// </summary>
        public bool IsEmpty()
        {
            return float.IsNaN(A) || float.IsNaN(B) || float.IsNaN(C) || float.IsNaN(D);
        }

        /// <summary>
        /// The point's signed distance from the plane (positive on the side the normal points to).
        /// </summary>
        public float DistanceTo(Vector3DStruct point)
        {
            return A * point.X + B * point.Y + C * point.Z + D;
        }

        /// <summary>
        /// True when the point lies on the side the normal points to (not on the plane).
        /// </summary>
        public bool IsPointInFront(Vector3DStruct point)
        {
            return DistanceTo(point) > 0;
        }

        /// <summary>
        /// True when the point is no farther from the plane than the tolerance.
        /// </summary>
        public bool IsPointOn(Vector3DStruct point, float tolerance)
        {
            return Math.Abs(DistanceTo(point)) <= tolerance;
        }

        /// <summary>
        /// Where the line through the two points meets the plane; false (the result left as it
        /// is) when the line runs parallel to the plane, the points are one, or there is no plane.
        /// </summary>
        public bool IntersectLine(Vector3DStruct lineStart, Vector3DStruct lineEnd, ref Vector3DStruct intersection)
        {
            float dx = lineEnd.X - lineStart.X, dy = lineEnd.Y - lineStart.Y, dz = lineEnd.Z - lineStart.Z;
            float denominator = A * dx + B * dy + C * dz;
            if (float.IsNaN(denominator) || Math.Abs(denominator) < 1e-12f)
                return false;
            float t = -DistanceTo(lineStart) / denominator;
            intersection = new Vector3DStruct(lineStart.X + dx * t, lineStart.Y + dy * t, lineStart.Z + dz * t);
            return true;
        }
    }
}
