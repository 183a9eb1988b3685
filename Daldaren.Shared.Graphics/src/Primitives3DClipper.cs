using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared.DrawingPrimitives;

// Daldaren.Shared.Graphics, which no part holds: the 3D clipper of part 323's fabrication view
// helper (FabricationViewHelper.Clip), written from that caller: a group of 3D primitives clipped
// to a prism, its faces cut by the prism's sides.
namespace Daldaren.Shared.Graphics
{
    /// <summary>
    /// Clips 3D primitives to a prism: a convex polygon in the X, Y plane swept from Z front to Z
    /// back. Faces are cut at the prism's sides (Sutherland-Hodgman); a solid cut with slices on
    /// gets a new face on each side that cuts it (the hull of the cut's points, exact for a convex
    /// solid). 2D primitives carry no 3D shape and are left out.
    /// </summary>
    public class Primitives3DClipper
    {
        private const float Epsilon = 1e-4f;

        private struct ClipPlane
        {
            public Vector3DStruct Normal;
            public float D;

            public float Distance(Vector3DStruct p)
            {
                return Normal.Dot(p) + D;
            }
        }

        /// <summary>
        /// The group's 3D primitives clipped to the prism; groups in it keep their place, and
        /// what lies wholly outside is dropped (the result is then empty).
        /// </summary>
        public GroupPrimitive Clip(GroupPrimitive gp, PolygonN poly, float front, float back, bool addSlice)
        {
            List<ClipPlane> planes = GetPlanes(poly, front, back);
            return ClipGroup(gp, planes, addSlice);
        }

        private static List<ClipPlane> GetPlanes(PolygonN poly, float front, float back)
        {
            FPoint[] points = poly.Points;
            float area = 0;
            for (int i = 0; i < points.Length; i++)
            {
                FPoint a = points[i], b = points[(i + 1) % points.Length];
                area += a.X * b.Y - b.X * a.Y;
            }
            float turn = area >= 0 ? 1 : -1;
            List<ClipPlane> planes = new List<ClipPlane>();
            for (int i = 0; i < points.Length; i++)
            {
                FPoint a = points[i], b = points[(i + 1) % points.Length];
                float ex = b.X - a.X, ey = b.Y - a.Y;
                float length = (float)Math.Sqrt(ex * ex + ey * ey);
                if (length < Epsilon)
                    continue;
                // The inward side of the edge: left of it on a counter-clockwise polygon.
                Vector3DStruct n = new Vector3DStruct(-ey * turn / length, ex * turn / length, 0);
                planes.Add(new ClipPlane { Normal = n, D = -(n.X * a.X + n.Y * a.Y) });
            }
            planes.Add(new ClipPlane { Normal = new Vector3DStruct(0, 0, 1), D = -Math.Min(front, back) });
            planes.Add(new ClipPlane { Normal = new Vector3DStruct(0, 0, -1), D = Math.Max(front, back) });
            return planes;
        }

        private static GroupPrimitive ClipGroup(GroupPrimitive gp, List<ClipPlane> planes, bool addSlice)
        {
            GroupPrimitive result = new GroupPrimitive(gp.Name, gp.ID, gp.VisibilityMode) { Mask = gp.Mask, ColorMask = gp.ColorMask };
            foreach (Primitive primitive in gp.Primitives)
            {
                if (primitive is GroupPrimitive group)
                {
                    GroupPrimitive clipped = ClipGroup(group, planes, addSlice);
                    if (clipped.Primitives.Any())
                        result.Primitives.Add(clipped);
                }
                else if (primitive is Solid3D solid)
                {
                    Solid3D clipped = ClipSolid(solid, planes, addSlice);
                    if (clipped != null)
                        result.Primitives.Add(clipped);
                }
                else if (primitive is Primitive3D primitive3D)
                {
                    foreach (Polygon3D polygon in primitive3D.ExtractPolygons())
                    {
                        List<Vector3DStruct> points = GetPoints(polygon);
                        foreach (ClipPlane plane in planes)
                            points = ClipFace(points, plane, null);
                        if (points.Count < 3)
                            continue;
                        Polygon3D clipped = new Polygon3D(points.Count, polygon.Mask)
                        {
                            ColorMask = polygon.ColorMask,
                            ColorLineStyle = primitive3D.ColorLineStyle,
                            Normal = polygon.Normal,
                            EnableOutlines = polygon.EnableOutlines,
                            TextureName = primitive3D.TextureName
                        };
                        foreach (Vector3DStruct p in points)
                            clipped.AddPoint(p.X, p.Y, p.Z);
                        result.Primitives.Add(clipped);
                    }
                }
            }
            return result;
        }

        private static Solid3D ClipSolid(Solid3D solid, List<ClipPlane> planes, bool addSlice)
        {
            List<List<Vector3DStruct>> faces = solid.ExtractPolygons().Select(GetPoints).ToList();
            foreach (ClipPlane plane in planes)
            {
                List<Vector3DStruct> cut = new List<Vector3DStruct>();
                bool cutsSolid = faces.Any(f => f.Any(p => plane.Distance(p) < -Epsilon));
                faces = faces.Select(f => ClipFace(f, plane, cut)).Where(f => f.Count >= 3).ToList();
                if (addSlice && cutsSolid && faces.Count > 0)
                {
                    List<Vector3DStruct> cap = Hull(cut, plane.Normal);
                    if (cap.Count >= 3)
                        faces.Add(cap);
                }
            }
            if (faces.Count == 0)
                return null;
            Solid3D result = new Solid3D(solid.Mask, solid.ColorMask) { ColorLineStyle = solid.ColorLineStyle, TextureName = solid.TextureName };
            foreach (List<Vector3DStruct> face in faces)
                result.AddFace(face.Select(p => (Point3D)p));
            return result;
        }

        private static List<Vector3DStruct> GetPoints(Polygon3D polygon)
        {
            float[] x = polygon.X, y = polygon.Y, z = polygon.Z;
            return Enumerable.Range(0, polygon.Count).Select(i => new Vector3DStruct(x[i], y[i], z[i])).ToList();
        }

        /// <summary>
        /// The part of the face on the plane's inner side; the points that lie on the plane after
        /// the cut go to cut when given.
        /// </summary>
        private static List<Vector3DStruct> ClipFace(List<Vector3DStruct> face, ClipPlane plane, List<Vector3DStruct> cut)
        {
            List<Vector3DStruct> result = new List<Vector3DStruct>();
            for (int i = 0; i < face.Count; i++)
            {
                Vector3DStruct a = face[i], b = face[(i + 1) % face.Count];
                float da = plane.Distance(a), db = plane.Distance(b);
                bool aIn = da >= -Epsilon, bIn = db >= -Epsilon;
                if (aIn)
                {
                    result.Add(a);
                    if (cut != null && Math.Abs(da) <= Epsilon)
                        cut.Add(a);
                }
                if (aIn != bIn && Math.Abs(da - db) > float.Epsilon)
                {
                    float t = da / (da - db);
                    Vector3DStruct p = new Vector3DStruct(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t, a.Z + (b.Z - a.Z) * t);
                    result.Add(p);
                    cut?.Add(p);
                }
            }
            return result;
        }

        /// <summary>
        /// The convex hull of points on a plane, turned to face out of the kept side (against the
        /// plane's normal).
        /// </summary>
        private static List<Vector3DStruct> Hull(List<Vector3DStruct> points, Vector3DStruct normal)
        {
            Vector3DStruct axis = Math.Abs(normal.X) < 0.9f ? new Vector3DStruct(1, 0, 0) : new Vector3DStruct(0, 1, 0);
            Vector3DStruct u = normal.Cross(axis);
            Vector3DStruct v = normal.Cross(u);
            List<Vector3DStruct> sorted = points
                .OrderBy(p => p.Dot(u)).ThenBy(p => p.Dot(v)).ToList();
            List<Vector3DStruct> hull = new List<Vector3DStruct>();
            for (int pass = 0; pass < 2; pass++)
            {
                int start = hull.Count;
                foreach (Vector3DStruct p in sorted)
                {
                    while (hull.Count >= start + 2 && Turn(hull[hull.Count - 2], hull[hull.Count - 1], p, u, v) <= Epsilon * Epsilon)
                        hull.RemoveAt(hull.Count - 1);
                    hull.Add(p);
                }
                hull.RemoveAt(hull.Count - 1);
                sorted.Reverse();
            }
            // Counter-clockwise about u x v, the normal: reversed to face out.
            hull.Reverse();
            return hull;
        }

        private static float Turn(Vector3DStruct o, Vector3DStruct a, Vector3DStruct b, Vector3DStruct u, Vector3DStruct v)
        {
            float ax = (a - o).Dot(u), ay = (a - o).Dot(v), bx = (b - o).Dot(u), by = (b - o).Dot(v);
            return ax * by - ay * bx;
        }
    }
}
