using System;
using System.Drawing;

using LormeNix.Utilities.Renderer.Effects;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// A mesh of points, lines or triangles. The flags say which optional data it carries: without
    /// PerVertexColor it holds one colour for the whole mesh, without Indexed its triangles (or
    /// lines) are consecutive vertices.
    /// </summary>
    public class MeshData
    {
        private readonly PrimitiveType primitiveType;
        private readonly MeshDataFlags meshFlags;
        private readonly Vector3[] vertices;
        private readonly Color[] colors;
        private readonly Vector3[] normals;
        private readonly Vector2[] textureCoords;

        /// <summary>
        /// Allocates count vertices, and the colours, normals and texture coordinates the flags
        /// ask for; colours start white.
        /// </summary>
        public MeshData(PrimitiveType primitiveType, int count, MeshDataFlags flags)
        {
            this.primitiveType = primitiveType;
            this.meshFlags = flags;
            vertices = new Vector3[count];
            colors = new Color[flags.HasFlag(MeshDataFlags.PerVertexColor) ? count : 1];
            for (int i = 0; i < colors.Length; i++)
                colors[i] = Color.White;
            if (flags.HasFlag(MeshDataFlags.PerVertexNormal))
                normals = new Vector3[count];
            if (flags.HasFlag(MeshDataFlags.Textured))
                textureCoords = new Vector2[count];
        }

        public PrimitiveType PrimitiveType { get { return primitiveType; } }

        public MeshDataFlags MeshFlags { get { return meshFlags; } }

        public int Count { get { return vertices.Length; } }

        public Vector3[] Vertices { get { return vertices; } }

        public Color[] Colors { get { return colors; } }

        public Vector3[] Normals { get { return normals; } }

        public Vector2[] TextureCoords { get { return textureCoords; } }

        /// <summary>
        /// Vertex indices, read when the mesh is Indexed.
        /// </summary>
        public int[] Indices { get; set; }

        public TextureInfo TextureInfo { get; set; }

        public EffectInfo EffectInfo { get; set; }

        public bool HasIndices { get { return meshFlags.HasFlag(MeshDataFlags.Indexed) && Indices != null; } }

        public bool HasTexture { get { return meshFlags.HasFlag(MeshDataFlags.Textured); } }

        public bool HasPerVertexColors { get { return meshFlags.HasFlag(MeshDataFlags.PerVertexColor); } }

        public bool HasPerVertexNormals { get { return meshFlags.HasFlag(MeshDataFlags.PerVertexNormal); } }

        /// <summary>
        /// Vertices already in screen space: no transform, no normals.
        /// </summary>
        public bool IsTransformedMesh { get { return meshFlags.HasFlag(MeshDataFlags.Transformed); } }

        /// <summary>
        /// Only model-space triangles carry normals, so only they are lit.
        /// </summary>
        public bool IsLit { get { return primitiveType == PrimitiveType.Triangle && !IsTransformedMesh; } }

        public bool IsAlphaBlended { get { return GraphicsUtility.HasTranslucentColor(colors); } }

        public Color GetMeshColor()
        {
            return colors[0];
        }

        /// <summary>
        /// The vertex indices of the mesh's primitives, in order.
        /// </summary>
        internal int[] GetVertexOrder()
        {
            if (HasIndices)
                return Indices;

            int[] order = new int[vertices.Length];
            for (int i = 0; i < order.Length; i++)
                order[i] = i;
            return order;
        }

        /// <summary>
        /// The normal of the first triangle (a mesh normal is for flat meshes).
        /// </summary>
        public Vector3 GetMeshNormal()
        {
            int[] order = GetVertexOrder();
            if (order.Length < 3)
                return Vector3.Empty;
            return GraphicsUtility.CalcNormal(new[] { vertices[order[0]], vertices[order[1]], vertices[order[2]] });
        }

        public BoundingBox GetBounds()
        {
            return BoundingBox.FromPoints(vertices);
        }

        public BoundingBox GetBounds(Matrix transform)
        {
            return BoundingBox.FromPoints(vertices, transform);
        }

        /// <summary>
        /// Casts a ray (in mesh space) at the triangles of the mesh, from either side, and returns
        /// the nearest hit ahead of the ray's start, or null. Points and lines are not hit.
        /// </summary>
        public HitTestResult HitTest(Vector3 rayPosition, Vector3 rayDirection)
        {
            if (primitiveType != PrimitiveType.Triangle)
                return null;

            int[] order = GetVertexOrder();
            float nearest = float.MaxValue;
            for (int i = 0; i + 2 < order.Length; i += 3)
            {
                Vector3 v0 = vertices[order[i]];
                Vector3 edge1 = vertices[order[i + 1]] - v0;
                Vector3 edge2 = vertices[order[i + 2]] - v0;

                Vector3 p = rayDirection.Cross(edge2);
                float det = edge1.Dot(p);
                if (Math.Abs(det) < 1e-7f)
                    continue;

                Vector3 s = rayPosition - v0;
                float u = s.Dot(p) / det;
                if (u < 0 || u > 1)
                    continue;

                Vector3 q = s.Cross(edge1);
                float v = rayDirection.Dot(q) / det;
                if (v < 0 || u + v > 1)
                    continue;

                float t = edge2.Dot(q) / det;
                if (t >= 0 && t < nearest)
                    nearest = t;
            }

            return (nearest == float.MaxValue) ? null : new HitTestResult(this, nearest);
        }
    }
}
