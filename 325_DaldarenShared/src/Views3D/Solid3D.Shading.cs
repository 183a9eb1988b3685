using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;

// A solid's faces shaded flat or smooth, and the per-vertex normals that smooth faces blend with:
// written from part 215's repair scab entity (a turbo web cut scab's solid); no part declares them.
namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>How a face of a solid is shaded: with its own normal, or blended at its corners.</summary>
    public enum ShadingMode
    {
        Flat,
        Smooth
    }

    public partial class Solid3D
    {
        /// <summary>Adds a face through the points, in order, shaded so.</summary>
        public void AddFace(IEnumerable<Point3D> points, ShadingMode shading)
        {
            int count = _mesh.Faces.Count;
            AddFace(points);
            if (_mesh.Faces.Count > count)
                _mesh.Faces[count].Shading = shading;
        }

        /// <summary>
        /// Gives each vertex of a smooth face the normal of the smooth faces that meet at its place
        /// (their own normals added up, made unit), so that they blend; flat faces keep theirs.
        /// </summary>
        public void CalculatePerVertexMeshNormals()
        {
            var sums = new Dictionary<Tuple<float, float, float>, Vector3DStruct>();
            var smooth = _mesh.Faces.Where(face => face.IsValid && face.Shading == ShadingMode.Smooth).ToList();
            foreach (Mesh.Face face in smooth)
            {
                face.Owner = _mesh;
                Vector3DStruct normal = RayMath.NewellNormal(face.GetFaceVertices());
                foreach (int index in face.VertexIndices)
                {
                    var key = Key(_mesh.Vertices[index]);
                    sums.TryGetValue(key, out Vector3DStruct sum);
                    sums[key] = new Vector3DStruct(sum.X + normal.X, sum.Y + normal.Y, sum.Z + normal.Z);
                }
            }
            _mesh.VertexNormals.Clear();
            foreach (Mesh.Face face in smooth)
            {
                foreach (int index in face.VertexIndices)
                {
                    Vector3DStruct sum = sums[Key(_mesh.Vertices[index])];
                    float length = (float)Math.Sqrt(sum.X * sum.X + sum.Y * sum.Y + sum.Z * sum.Z);
                    _mesh.VertexNormals[index] = length > 0f ? new Vector3DStruct(sum.X / length, sum.Y / length, sum.Z / length) : sum;
                }
            }
        }

        private static Tuple<float, float, float> Key(Point3D point)
        {
            return Tuple.Create((float)Math.Round(point.X, 4), (float)Math.Round(point.Y, 4), (float)Math.Round(point.Z, 4));
        }
    }
}

namespace Daldaren.Shared
{
    public partial class Mesh
    {
        /// <summary>
        /// The normal at each vertex (by the vertex's index) where smooth faces meet; empty until
        /// computed, and empty for a vertex of flat faces only.
        /// </summary>
        public Dictionary<int, Vector3DStruct> VertexNormals { get; } = new Dictionary<int, Vector3DStruct>();

        public partial class Face
        {
            public Daldaren.Shared.DrawingPrimitives.ShadingMode Shading { get; set; }
        }
    }
}
