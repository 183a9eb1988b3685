using System;
using System.Collections.Generic;
using System.Drawing;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// One flat polygon of the software renderer. Without PerVertexColor it holds one colour for
    /// the whole polygon.
    /// </summary>
    public class PolygonData
    {
        private readonly PolygonDataFlags polygonFlags;
        private readonly Vector3[] vertices;
        private readonly Color[] colors;

        public PolygonData(int count, PolygonDataFlags flags)
        {
            polygonFlags = flags;
            vertices = new Vector3[count];
            colors = new Color[flags.HasFlag(PolygonDataFlags.PerVertexColor) ? count : 1];
        }

        public PolygonDataFlags PolygonFlags { get { return polygonFlags; } }

        public int Count { get { return vertices.Length; } }

        public Vector3[] Vertices { get { return vertices; } }

        public Color[] Colors { get { return colors; } }

        public Vector3 Normal { get; set; }

        public bool DrawOutlines { get; set; }

        public Color OutlineColor { get; set; }

        public bool IsAlphaBlended { get { return GraphicsUtility.HasTranslucentColor(colors); } }

        public Color GetMeshColor()
        {
            return colors[0];
        }

        public void SetMeshColor(Color color)
        {
            for (int i = 0; i < colors.Length; i++)
                colors[i] = color;
        }

        /// <summary>
        /// One polygon per triangle of a triangle mesh, with the mesh's colours and the triangle's
        /// normal; points and lines give none.
        /// </summary>
        public static PolygonData[] CreateFromMesh(MeshData mesh)
        {
            List<PolygonData> polygons = new List<PolygonData>();
            if (mesh.PrimitiveType != PrimitiveType.Triangle)
                return polygons.ToArray();

            PolygonDataFlags flags = PolygonDataFlags.None;
            if (mesh.HasPerVertexColors)
                flags |= PolygonDataFlags.PerVertexColor;
            if (mesh.IsTransformedMesh)
                flags |= PolygonDataFlags.Transformed;

            int[] order = mesh.GetVertexOrder();
            for (int i = 0; i + 2 < order.Length; i += 3)
            {
                PolygonData poly = new PolygonData(3, flags);
                for (int v = 0; v < 3; v++)
                {
                    poly.vertices[v] = mesh.Vertices[order[i + v]];
                    if (mesh.HasPerVertexColors)
                        poly.colors[v] = mesh.Colors[order[i + v]];
                }
                if (!mesh.HasPerVertexColors)
                    poly.colors[0] = mesh.GetMeshColor();
                poly.Normal = GraphicsUtility.CalcNormal(poly.vertices);
                polygons.Add(poly);
            }

            return polygons.ToArray();
        }

        /// <summary>
        /// Moves the vertices and turns the normal by the matrix.
        /// </summary>
        public void Transform(Matrix transform)
        {
            for (int i = 0; i < vertices.Length; i++)
                vertices[i].TransformPoint(transform);
            Normal = Vector3.TransformNormal(Normal, transform);
        }

        /// <summary>
        /// Shades the colours for a light: ambient plus diffuse times the cosine between the light
        /// direction and the normal turned toward the camera, at most full intensity. Alpha stays.
        /// </summary>
        public void SetPolyShading(Vector3 cameraDirection, Vector3 lightDirection, float ambient, float diffuse)
        {
            Vector3 normal = Normal;
            if (normal.Dot(cameraDirection) > 0)
                normal = -normal;

            float intensity = Math.Min(1f, ambient + diffuse * Math.Max(0f, normal.Dot(lightDirection)));
            for (int i = 0; i < colors.Length; i++)
            {
                Color c = colors[i];
                colors[i] = Color.FromArgb(c.A, (int)(c.R * intensity), (int)(c.G * intensity), (int)(c.B * intensity));
            }
        }

        /// <summary>
        /// Maps projected coordinates to the view: X * scaleX + offsetX, Y * scaleY + offsetY.
        /// </summary>
        public void ScaleToView(float scaleX, float scaleY, float offsetX, float offsetY)
        {
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i].X = vertices[i].X * scaleX + offsetX;
                vertices[i].Y = vertices[i].Y * scaleY + offsetY;
            }
        }
    }
}
