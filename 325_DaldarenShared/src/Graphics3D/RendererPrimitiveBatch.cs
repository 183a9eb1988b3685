using System;
using System.Collections.Generic;
using System.Drawing;

// The vertex batches that the 3D views hand to a renderer besides the model (cursor highlights,
// grids, labels, debug lines), and the data holding a view's batches (written from part 020's
// callers; no part declares them).
namespace Daldaren.Shared.Graphics3D
{
    /// <summary>
    /// How a batch's vertices make primitives.
    /// </summary>
    public enum RendererPrimitiveTypes
    {
        /// <summary>Each vertex is a point.</summary>
        Points,
        /// <summary>Each pair of vertices is a line.</summary>
        Lines,
        /// <summary>Each three vertices are a triangle.</summary>
        TriangleList,
        /// <summary>Pairs of vertices drawn as 3D lines with a width.</summary>
        WeightedLines3D
    }

    /// <summary>
    /// How a renderer treats a batch.
    /// </summary>
    [Flags]
    public enum RendererPrimitiveBatchFlags
    {
        None = 0,
        /// <summary>The positions are screen pixels (X, Y) with a depth, not world points.</summary>
        WorldTransformed = 1,
        /// <summary>The batch is drawn with its Texture.</summary>
        Textured = 2,
        /// <summary>The batch is drawn once, not kept between frames.</summary>
        Unique = 4,
        /// <summary>The batch is drawn over the model whatever its depth.</summary>
        OverlayDepth = 8,
        /// <summary>Pixels of the vertex colour's alpha below the threshold are dropped.</summary>
        AlphaTestPrimaryColor = 16,
        /// <summary>Pixels of the texture's alpha below the threshold are dropped.</summary>
        AlphaTestTexture = 32,
        /// <summary>The batch is drawn without the view's world transform.</summary>
        SkipTransform = 64,
        /// <summary>The batch does not change between frames.</summary>
        Static = 128
    }

    /// <summary>
    /// A vertex of a batch.
    /// </summary>
    public class RendererVertex
    {
        public Vector3DStruct Position;
        public Vector3DStruct Normal;
        public Color Color;
        public PointF TextureCoordinate;

        public RendererVertex(Vector3DStruct position, Vector3DStruct normal, Color color, PointF textureCoordinate)
        {
            Position = position;
            Normal = normal;
            Color = color;
            TextureCoordinate = textureCoordinate;
        }
    }

    /// <summary>
    /// Vertices of one kind of primitive, with the flags and texture they are drawn with.
    /// </summary>
    public class RendererPrimitiveBatch
    {
        private readonly List<RendererVertex> vertices;

        public RendererPrimitiveBatch(RendererPrimitiveTypes type)
            : this(type, RendererPrimitiveBatchFlags.None, 0)
        {
        }

        public RendererPrimitiveBatch(RendererPrimitiveTypes type, RendererPrimitiveBatchFlags flags)
            : this(type, flags, 0)
        {
        }

        /// <summary>
        /// A batch with room for about primitiveCount primitives.
        /// </summary>
        public RendererPrimitiveBatch(RendererPrimitiveTypes type, RendererPrimitiveBatchFlags flags, int primitiveCount)
        {
            PrimitiveType = type;
            Flags = flags;
            vertices = new List<RendererVertex>(Math.Max(0, primitiveCount) * 3);
        }

        public RendererPrimitiveTypes PrimitiveType { get; private set; }

        public RendererPrimitiveBatchFlags Flags { get; set; }

        /// <summary>
        /// The image a Textured batch is drawn with.
        /// </summary>
        public Image Texture { get; set; }

        public List<RendererVertex> Vertices { get { return vertices; } }

        public void AddPoint(Vector3DStruct point, Color color)
        {
            vertices.Add(new RendererVertex(point, Vector3DStruct.Empty, color, PointF.Empty));
        }

        public void AddLine(Vector3DStruct start, Vector3DStruct end, Color color)
        {
            vertices.Add(new RendererVertex(start, Vector3DStruct.Empty, color, PointF.Empty));
            vertices.Add(new RendererVertex(end, Vector3DStruct.Empty, color, PointF.Empty));
        }

        public void AddLine(float x1, float y1, float z1, float x2, float y2, float z2, Color color)
        {
            AddLine(new Vector3DStruct(x1, y1, z1), new Vector3DStruct(x2, y2, z2), color);
        }

        public void AddTriangle(Vector3DStruct a, Vector3DStruct b, Vector3DStruct c, Vector3DStruct normal, Color color)
        {
            AddTriangle(a, PointF.Empty, b, PointF.Empty, c, PointF.Empty, normal, color);
        }

        /// <summary>
        /// A triangle with texture coordinates; an empty normal is worked out from the corners.
        /// </summary>
        public void AddTriangle(Vector3DStruct a, PointF uvA, Vector3DStruct b, PointF uvB, Vector3DStruct c, PointF uvC, Vector3DStruct normal, Color color)
        {
            if (normal.IsEmpty())
                normal = Normalized(Cross(Sub(b, a), Sub(c, a)));
            vertices.Add(new RendererVertex(a, normal, color, uvA));
            vertices.Add(new RendererVertex(b, normal, color, uvB));
            vertices.Add(new RendererVertex(c, normal, color, uvC));
        }

        /// <summary>
        /// A line of the given width in screen pixels, between two screen points (X, Y; Z is the
        /// depth): two triangles of a quad along the line.
        /// </summary>
        public void CreateTransformedWeightedLine(Vector3DStruct start, Vector3DStruct end, Color color, float weight)
        {
            float dx = end.X - start.X;
            float dy = end.Y - start.Y;
            float len = (float)Math.Sqrt(dx * dx + dy * dy);
            Vector3DStruct side = len > 0
                ? new Vector3DStruct(-dy / len * weight * 0.5f, dx / len * weight * 0.5f, 0)
                : new Vector3DStruct(weight * 0.5f, 0, 0);
            AddQuad(start, end, side, color, new Vector3DStruct(0, 0, -1));
        }

        /// <summary>
        /// A world line of the given width, turned to face the viewer (viewDirection).
        /// </summary>
        public void CreateWeightedLine(Vector3DStruct start, Vector3DStruct end, Color color, float width, Vector3DStruct viewDirection)
        {
            Vector3DStruct along = Sub(end, start);
            Vector3DStruct side = Normalized(Cross(along, viewDirection));
            if (side.IsEmpty())
                side = Normalized(Cross(along, new Vector3DStruct(0, 0, 1)));
            if (side.IsEmpty())
                side = new Vector3DStruct(1, 0, 0);
            side = Scale(side, width * 0.5f);
            AddQuad(start, end, side, color, Scale(Normalized(viewDirection), -1f));
        }

        /// <summary>
        /// Turns every vertex by the angle (radians) about the axis through the centre.
        /// </summary>
        public void Rotate(Vector3DStruct axis, float radians, Vector3DStruct center)
        {
            Vector3DStruct k = Normalized(axis);
            if (k.IsEmpty())
                return;
            foreach (RendererVertex v in vertices)
            {
                v.Position = Add(RotateVector(Sub(v.Position, center), k, radians), center);
                if (!v.Normal.IsEmpty())
                    v.Normal = RotateVector(v.Normal, k, radians);
            }
        }

        private void AddQuad(Vector3DStruct start, Vector3DStruct end, Vector3DStruct side, Color color, Vector3DStruct normal)
        {
            Vector3DStruct a = Add(start, side);
            Vector3DStruct b = Add(end, side);
            Vector3DStruct c = Sub(end, side);
            Vector3DStruct d = Sub(start, side);
            AddTriangle(a, b, c, normal, color);
            AddTriangle(a, c, d, normal, color);
        }

        // Rodrigues' rotation of v about the unit axis k.
        private static Vector3DStruct RotateVector(Vector3DStruct v, Vector3DStruct k, float radians)
        {
            float cos = (float)Math.Cos(radians);
            float sin = (float)Math.Sin(radians);
            Vector3DStruct kxv = Cross(k, v);
            float kdv = k.X * v.X + k.Y * v.Y + k.Z * v.Z;
            return new Vector3DStruct(
                v.X * cos + kxv.X * sin + k.X * kdv * (1 - cos),
                v.Y * cos + kxv.Y * sin + k.Y * kdv * (1 - cos),
                v.Z * cos + kxv.Z * sin + k.Z * kdv * (1 - cos));
        }

        private static Vector3DStruct Add(Vector3DStruct a, Vector3DStruct b)
        {
            return new Vector3DStruct(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        private static Vector3DStruct Sub(Vector3DStruct a, Vector3DStruct b)
        {
            return new Vector3DStruct(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        private static Vector3DStruct Scale(Vector3DStruct a, float f)
        {
            return new Vector3DStruct(a.X * f, a.Y * f, a.Z * f);
        }

        private static Vector3DStruct Cross(Vector3DStruct a, Vector3DStruct b)
        {
            return new Vector3DStruct(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        // Empty for a zero or undefined vector.
        private static Vector3DStruct Normalized(Vector3DStruct a)
        {
            float len = (float)Math.Sqrt(a.X * a.X + a.Y * a.Y + a.Z * a.Z);
            if (!(len > 1e-12f))
                return Vector3DStruct.Empty;
            return new Vector3DStruct(a.X / len, a.Y / len, a.Z / len);
        }
    }

    /// <summary>
    /// The batches a view hands to its renderer together.
    /// </summary>
    public class RendererPrimitiveData
    {
        private readonly List<RendererPrimitiveBatch> batches = new List<RendererPrimitiveBatch>();

        public List<RendererPrimitiveBatch> Batches { get { return batches; } }

        public int BatchCount { get { return batches.Count; } }

        public void AddBatch(RendererPrimitiveBatch batch)
        {
            if (batch != null)
                batches.Add(batch);
        }

        public void AddBatches(IEnumerable<RendererPrimitiveBatch> more)
        {
            if (more == null)
                return;
            foreach (RendererPrimitiveBatch batch in more)
                AddBatch(batch);
        }

        public void AddBatches(RendererPrimitiveData other)
        {
            if (other != null && other != this)
                AddBatches(other.batches);
        }

        public void ClearBatches()
        {
            batches.Clear();
        }

        /// <summary>
        /// The batches of a face: its triangles filled in its fill colour (a corner's own colour
        /// where it has one), and its edges in its line colour when they are drawn. None for a
        /// face with fewer than three corners.
        /// </summary>
        public static RendererPrimitiveData FromPolygon3D(DrawingPrimitives.Polygon3D polygon, Primitive3DStyle style)
        {
            if (polygon == null)
                throw new ArgumentNullException(nameof(polygon));
            RendererPrimitiveData data = new RendererPrimitiveData();
            int[] triangles = polygon.LastTriangles;
            if (triangles == null)
                return data;

            Vector3DStruct[] corners = polygon.GetVertices();
            DrawingPrimitives.ColorLineStyleInfo colorStyle = polygon.ColorLineStyle;
            Color fillColor = colorStyle != null ? colorStyle.FillColor : Color.FromArgb(polygon.GetColorValue());
            Color lineColor = colorStyle != null ? colorStyle.LineColor : Color.FromArgb(polygon.GetColorValue());
            Vector3DStruct faceNormal = polygon.FaceNormal;
            int[] cornerColors = polygon.PerVertexColors;
            Vector3DStruct[] cornerNormals = polygon.PerVertexNormals;

            RendererPrimitiveBatch faces = new RendererPrimitiveBatch(RendererPrimitiveTypes.TriangleList, RendererPrimitiveBatchFlags.None, triangles.Length / 3);
            foreach (int index in triangles)
            {
                Color color = cornerColors != null && index < cornerColors.Length ? Color.FromArgb(cornerColors[index]) : fillColor;
                Vector3DStruct normal = cornerNormals != null && index < cornerNormals.Length ? cornerNormals[index] : faceNormal;
                faces.Vertices.Add(new RendererVertex(corners[index], normal, color, PointF.Empty));
            }
            data.AddBatch(faces);

            if (polygon.EnableOutlines)
            {
                RendererPrimitiveBatch edges = new RendererPrimitiveBatch(RendererPrimitiveTypes.Lines, RendererPrimitiveBatchFlags.None, corners.Length);
                for (int i = 0; i < corners.Length; i++)
                    edges.AddLine(corners[i], corners[(i + 1) % corners.Length], lineColor);
                data.AddBatch(edges);
            }
            return data;
        }
    }
}
