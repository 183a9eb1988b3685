using System;
using System.Collections.Generic;
using System.Linq;

namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class Polygon3D
    {
        public Vector3DStruct[] GetVertices()
        {
            return Enumerable.Range(0, Count).Select(i => new Vector3DStruct(X[i], Y[i], Z[i])).ToArray();
        }

        /// <summary>
        /// The face cut into triangles: index triples into GetVertices; null for fewer than three
        /// corners.
        /// </summary>
        public int[] GetTriangles()
        {
            return Triangulation.Triangulate(GetVertices());
        }
    }

    public partial class Solid3D
    {
        public IList<Daldaren.Geometry.Point3D> Vertices
        {
            get { return _mesh.Vertices; }
        }

        public IList<Mesh.Face> Faces
        {
            get { return _mesh.Faces; }
        }

        /// <summary>
        /// Whether every face has its triangles.
        /// </summary>
        public bool HasTriangles
        {
            get { return _mesh.Faces.All(face => face.Triangles != null); }
        }

        /// <summary>
        /// Cuts each valid face into triangles (indices into the face's own corners).
        /// </summary>
        public void CalculateFaceTriangles()
        {
            foreach (Mesh.Face face in _mesh.Faces.Where(face => face.IsValid))
                face.Triangles = Triangulation.Triangulate(face.VertexIndices.Select(index => (Vector3DStruct)_mesh.Vertices[index]).ToList());
        }
    }

    /// <summary>
    /// Cuts a flat polygon into triangles by ear clipping, in the plane of its two widest axes.
    /// </summary>
    internal static class Triangulation
    {
        internal static int[] Triangulate(IList<Vector3DStruct> points)
        {
            int count = points.Count;
            if (count < 3)
                return null;

            // Newell's normal picks the axis to drop.
            float nx = 0, ny = 0, nz = 0;
            for (int i = 0; i < count; i++)
            {
                Vector3DStruct a = points[i], b = points[(i + 1) % count];
                nx += (a.Y - b.Y) * (a.Z + b.Z);
                ny += (a.Z - b.Z) * (a.X + b.X);
                nz += (a.X - b.X) * (a.Y + b.Y);
            }
            float ax = Math.Abs(nx), ay = Math.Abs(ny), az = Math.Abs(nz);
            Func<Vector3DStruct, float> u, v;
            float sign;
            if (az >= ax && az >= ay) { u = p => p.X; v = p => p.Y; sign = Math.Sign(nz); }
            else if (ax >= ay) { u = p => p.Y; v = p => p.Z; sign = Math.Sign(nx); }
            else { u = p => p.Z; v = p => p.X; sign = Math.Sign(ny); }
            if (sign == 0)
                sign = 1;

            Func<int, int, int, float> cross = (i, j, k) =>
                ((u(points[j]) - u(points[i])) * (v(points[k]) - v(points[i])) - (v(points[j]) - v(points[i])) * (u(points[k]) - u(points[i]))) * sign;

            var remaining = Enumerable.Range(0, count).ToList();
            var triangles = new List<int>();
            while (remaining.Count > 3)
            {
                bool clipped = false;
                for (int n = 0; n < remaining.Count && !clipped; n++)
                {
                    int i = remaining[(n + remaining.Count - 1) % remaining.Count], j = remaining[n], k = remaining[(n + 1) % remaining.Count];
                    if (cross(i, j, k) <= 0)
                        continue;
                    bool inside = remaining.Any(m => m != i && m != j && m != k
                        && cross(i, j, m) >= 0 && cross(j, k, m) >= 0 && cross(k, i, m) >= 0);
                    if (inside)
                        continue;
                    triangles.AddRange(new[] { i, j, k });
                    remaining.RemoveAt(n);
                    clipped = true;
                }
                // A degenerate outline (all corners in line) keeps no ear: fan what is left.
                if (!clipped)
                    break;
            }
            for (int n = 1; n + 1 < remaining.Count; n++)
                triangles.AddRange(new[] { remaining[0], remaining[n], remaining[n + 1] });
            return triangles.ToArray();
        }
    }
}
