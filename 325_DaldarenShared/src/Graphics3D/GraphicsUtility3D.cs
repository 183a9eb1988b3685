using System;
using System.Collections.Generic;

// The 3D geometry the program's 3D views work their edit planes, picking and snapping with: the
// turn that takes one direction onto another, a ray against a triangle, two lines' crossing and a
// centroid (written from part 020's callers; no part declares it). Turns are read with
// Vector3DStruct.Rotate (angles in radians).
namespace Daldaren.Shared.Graphics3D
{
    public static class GraphicsUtility3D
    {
        private const float Epsilon = 1e-6f;

        /// <summary>
        /// The turn that takes the direction from onto the direction to: v.Rotate(axis, angle)
        /// then points v along to. The angle is never negative. False (axis Empty, angle 0) when
        /// no turn is needed or either direction is zero or undefined; for opposite directions the
        /// axis is one square to from and the angle a half turn.
        /// </summary>
        public static bool OrientNormal(Vector3DStruct from, Vector3DStruct to, out Vector3DStruct axis, out float angle)
        {
            axis = Vector3DStruct.Empty;
            angle = 0f;

            float fromLength = from.Length;
            float toLength = to.Length;
            if (!(fromLength > Epsilon) || !(toLength > Epsilon) || float.IsInfinity(fromLength) || float.IsInfinity(toLength))
                return false;

            Vector3DStruct f = Vector3DStruct.Scale(from, 1f / fromLength);
            Vector3DStruct t = Vector3DStruct.Scale(to, 1f / toLength);
            float cos = Math.Max(-1f, Math.Min(1f, f.Dot(t)));
            // Rotate turns the other way round its axis from the right-hand rule, so the axis is
            // to x from (not from x to).
            Vector3DStruct cross = t.Cross(f);
            float sin = cross.Length;

            if (sin <= Epsilon)
            {
                if (cos > 0)
                    return false;
                // Opposite: any axis square to from does; the one nearest a world axis is taken.
                Vector3DStruct helper = Math.Abs(f.X) < 0.9f ? Vector3DStruct.UnitX : Vector3DStruct.UnitY;
                axis = Vector3DStruct.Normalize(f.Cross(helper));
                angle = (float)Math.PI;
                return true;
            }

            axis = Vector3DStruct.Scale(cross, 1f / sin);
            angle = (float)Math.Atan2(sin, cos);
            return angle > 0f;
        }

        /// <summary>
        /// Where the ray from start along direction meets the triangle (v0, v1, v2), as a distance
        /// along the ray in units of direction's length (Moller-Trumbore); false when it misses,
        /// runs in the triangle's plane or meets it behind the start.
        /// </summary>
        public static bool RayIntersectTriangle(Vector3DStruct start, Vector3DStruct direction, Vector3DStruct v0, Vector3DStruct v1, Vector3DStruct v2, out float distance)
        {
            distance = 0f;
            Vector3DStruct edge1 = v1 - v0;
            Vector3DStruct edge2 = v2 - v0;
            Vector3DStruct p = direction.Cross(edge2);
            float determinant = edge1.Dot(p);
            if (float.IsNaN(determinant) || Math.Abs(determinant) < 1e-12f)
                return false;
            float inverse = 1f / determinant;
            Vector3DStruct s = start - v0;
            float u = s.Dot(p) * inverse;
            if (u < 0f || u > 1f)
                return false;
            Vector3DStruct q = s.Cross(edge1);
            float v = direction.Dot(q) * inverse;
            if (v < 0f || u + v > 1f)
                return false;
            float t = edge2.Dot(q) * inverse;
            if (t < 0f)
                return false;
            distance = t;
            return true;
        }

        /// <summary>
        /// Where the segment a1-a2 crosses the segment b1-b2: the middle of their closest points,
        /// when both lie within the segments and are no farther apart than a hundredth of the
        /// shorter segment; false for parallel or disjoint segments (the result left as it is).
        /// </summary>
        public static bool LineIntersectLine(Vector3DStruct a1, Vector3DStruct a2, Vector3DStruct b1, Vector3DStruct b2, ref Vector3DStruct intersection)
        {
            Vector3DStruct d1 = a2 - a1;
            Vector3DStruct d2 = b2 - b1;
            Vector3DStruct r = a1 - b1;
            float a = d1.Dot(d1);
            float e = d2.Dot(d2);
            if (!(a > 1e-12f) || !(e > 1e-12f))
                return false;
            float b = d1.Dot(d2);
            float c = d1.Dot(r);
            float f = d2.Dot(r);
            float denominator = a * e - b * b;
            if (Math.Abs(denominator) <= 1e-12f * a * e)
                return false;

            float s = (b * f - c * e) / denominator;
            float t = (a * f - b * c) / denominator;
            if (s < 0f || s > 1f || t < 0f || t > 1f)
                return false;

            Vector3DStruct pointA = a1 + Vector3DStruct.Scale(d1, s);
            Vector3DStruct pointB = b1 + Vector3DStruct.Scale(d2, t);
            float tolerance = 0.01f * (float)Math.Sqrt(Math.Min(a, e));
            if (Vector3DStruct.Distance(pointA, pointB) > tolerance)
                return false;

            intersection = Vector3DStruct.Scale(pointA + pointB, 0.5f);
            return true;
        }

        /// <summary>
        /// The average of the points (Empty for none).
        /// </summary>
        public static Vector3DStruct CalculateCentroid(IList<Vector3DStruct> points)
        {
            if (points == null || points.Count == 0)
                return Vector3DStruct.Empty;
            float x = 0, y = 0, z = 0;
            foreach (Vector3DStruct point in points)
            {
                x += point.X;
                y += point.Y;
                z += point.Z;
            }
            return new Vector3DStruct(x / points.Count, y / points.Count, z / points.Count);
        }
    }
}
