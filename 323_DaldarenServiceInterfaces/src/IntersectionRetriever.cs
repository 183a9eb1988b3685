using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Shared;

// The common part of two members' bodies, which no part holds: written from part 088's valley
// blocking, which asks whether a block's body runs into a truss chord's and reads the shape of the
// contact from the points this gives (ConnectionUtility.GetContactGeometry).
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Finds where two bodies, each given by the flat faces that bound it (its contact surfaces),
    /// meet. The bodies are taken as convex, as members are.
    /// </summary>
    public static class IntersectionRetriever
    {
        /// <summary>
        /// The corner points of the common part of the two bodies: the corners of each that lie in
        /// the other (on its faces counting as in), and the points where an edge of one passes
        /// through a face of the other within it. True when there are any; false (and no points)
        /// when the bodies are apart or either has no face.
        /// </summary>
        public static bool RetrieveIntersection(ContactSurfaceCollection first, ContactSurfaceCollection second, out Point3DArray points)
        {
            points = new Point3DArray();
            float tolerance = Units.ToleranceDistance;
            List<FacePlane> firstPlanes = Planes(first);
            List<FacePlane> secondPlanes = Planes(second);
            if (firstPlanes.Count == 0 || secondPlanes.Count == 0)
                return false;

            AddCornersInside(first, secondPlanes, tolerance, points);
            AddCornersInside(second, firstPlanes, tolerance, points);
            AddEdgeCrossings(first, secondPlanes, firstPlanes, tolerance, points);
            AddEdgeCrossings(second, firstPlanes, secondPlanes, tolerance, points);
            return points.Count > 0;
        }

        /// <summary>
        /// A face's plane with its normal turned out of the body.
        /// </summary>
        private sealed class FacePlane
        {
            internal float[] Normal;
            internal Point3D Origin;

            internal float Distance(Point3D point)
            {
                return Dot(Normal, Minus(point, Origin));
            }
        }

        private static List<FacePlane> Planes(ContactSurfaceCollection surfaces)
        {
            var planes = new List<FacePlane>();
            if (surfaces == null)
                return planes;

            // The body's centre: the mean of all its face corners, inside a convex body.
            float x = 0f, y = 0f, z = 0f;
            int count = 0;
            foreach (ContactSurface surface in surfaces)
            {
                for (int i = 0; i < surface.Length; i++)
                {
                    x += surface[i].X;
                    y += surface[i].Y;
                    z += surface[i].Z;
                    count++;
                }
            }
            if (count == 0)
                return planes;
            Point3D centre = new Point3D(x / count, y / count, z / count);

            foreach (ContactSurface surface in surfaces)
            {
                float[] normal = Normal(surface);
                if (normal == null)
                    continue;
                var plane = new FacePlane { Normal = normal, Origin = surface[0] };
                if (plane.Distance(centre) > 0f)
                    plane.Normal = new[] { -normal[0], -normal[1], -normal[2] };
                planes.Add(plane);
            }
            return planes;
        }

        /// <summary>
        /// The unit normal of the face from its first corner and the two corners after it that do
        /// not lie on one line with it; null for a face with no area.
        /// </summary>
        private static float[] Normal(ContactSurface surface)
        {
            for (int i = 1; i < surface.Length - 1; i++)
            {
                for (int j = i + 1; j < surface.Length; j++)
                {
                    float[] cross = Cross(Minus(surface[i], surface[0]), Minus(surface[j], surface[0]));
                    float length = Length(cross);
                    if (length > 1e-6f)
                        return new[] { cross[0] / length, cross[1] / length, cross[2] / length };
                }
            }
            return null;
        }

        private static bool IsInside(Point3D point, List<FacePlane> planes, float tolerance)
        {
            foreach (FacePlane plane in planes)
            {
                if (plane.Distance(point) > tolerance)
                    return false;
            }
            return true;
        }

        private static void AddCornersInside(ContactSurfaceCollection surfaces, List<FacePlane> otherPlanes, float tolerance, Point3DArray points)
        {
            foreach (ContactSurface surface in surfaces)
            {
                for (int i = 0; i < surface.Length; i++)
                {
                    if (IsInside(surface[i], otherPlanes, tolerance))
                        AddPoint(points, surface[i], tolerance);
                }
            }
        }

        /// <summary>
        /// The points where the edges of the faces pass through the other body's face planes, kept
        /// where they lie within both bodies.
        /// </summary>
        private static void AddEdgeCrossings(ContactSurfaceCollection surfaces, List<FacePlane> otherPlanes, List<FacePlane> ownPlanes, float tolerance, Point3DArray points)
        {
            foreach (ContactSurface surface in surfaces)
            {
                for (int i = 0; i < surface.Length; i++)
                {
                    Point3D start = surface[i];
                    Point3D end = surface[(i + 1) % surface.Length];
                    foreach (FacePlane plane in otherPlanes)
                    {
                        float startDistance = plane.Distance(start);
                        float endDistance = plane.Distance(end);
                        if ((startDistance > 0f) == (endDistance > 0f) || Math.Abs(startDistance - endDistance) < 1e-9f)
                            continue;
                        float t = startDistance / (startDistance - endDistance);
                        Point3D crossing = new Point3D(
                            start.X + t * (end.X - start.X),
                            start.Y + t * (end.Y - start.Y),
                            start.Z + t * (end.Z - start.Z));
                        if (IsInside(crossing, otherPlanes, tolerance) && IsInside(crossing, ownPlanes, tolerance))
                            AddPoint(points, crossing, tolerance);
                    }
                }
            }
        }

        private static void AddPoint(Point3DArray points, Point3D point, float tolerance)
        {
            foreach (Point3D existing in points)
            {
                if (Length(Minus(existing, point)) <= tolerance)
                    return;
            }
            points.Add(new Point3D(point.X, point.Y, point.Z));
        }

        private static float[] Minus(Point3D a, Point3D b)
        {
            return new[] { a.X - b.X, a.Y - b.Y, a.Z - b.Z };
        }

        private static float[] Cross(float[] a, float[] b)
        {
            return new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
        }

        private static float Dot(float[] a, float[] b)
        {
            return a[0] * b[0] + a[1] * b[1] + a[2] * b[2];
        }

        private static float Length(float[] v)
        {
            return (float)Math.Sqrt(Dot(v, v));
        }
    }
}
