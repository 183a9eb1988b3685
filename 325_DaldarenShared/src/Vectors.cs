using System;
using System.Collections.Generic;
using System.Drawing;

namespace Daldaren.Shared
{
    /// <summary>
    /// A 2D vector (or point) of floats.
    /// </summary>
    [Serializable]
    public partial struct Vector2DStruct
    {
        public float X;
        public float Y;

        public Vector2DStruct(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static float DistanceSq(Vector2DStruct a, Vector2DStruct b)
        {
            float dx = a.X - b.X;
            float dy = a.Y - b.Y;
            return dx * dx + dy * dy;
        }

        public static implicit operator Vector2DStruct(PointF p)
        {
            return new Vector2DStruct(p.X, p.Y);
        }

        public static explicit operator PointF(Vector2DStruct v)
        {
            return new PointF(v.X, v.Y);
        }
    }

    /// <summary>
    /// A 3D vector (or point) of floats; Empty is the zero vector, which also stands for no value
    /// (a face with no normal given), as the renderer's Vector3.Empty (part 304) and the 3D views'
    /// callers (part 020: a camera target set to Empty is the origin) take it.
    /// </summary>
    [Serializable]
    public partial struct Vector3DStruct
    {
        public float X;
        public float Y;
        public float Z;

        public static readonly Vector3DStruct Empty = new Vector3DStruct(0, 0, 0);

        public Vector3DStruct(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static implicit operator Daldaren.Geometry.Point3D(Vector3DStruct v)
        {
            return new Daldaren.Geometry.Point3D(v.X, v.Y, v.Z);
        }

        public bool IsEmpty()
        {
            return X == 0 && Y == 0 && Z == 0;
        }
    }

    /// <summary>
    /// A triangle (or polygon) mesh: a vertex list and faces that each take a run of vertices.
    /// </summary>
    [Serializable]
    public partial class Mesh
    {
        private readonly List<Daldaren.Geometry.Point3D> _vertices = new List<Daldaren.Geometry.Point3D>();
        private readonly List<Face> _faces = new List<Face>();

        public IList<Daldaren.Geometry.Point3D> Vertices
        {
            get { return _vertices; }
        }

        public List<Face> Faces
        {
            get { return _faces; }
        }

        /// <summary>
        /// Appends the vertices and returns the index of the first.
        /// </summary>
        public int AddVertices(IEnumerable<Vector3DStruct> vertices)
        {
            int start = _vertices.Count;
            _vertices.AddRange(System.Linq.Enumerable.Select(vertices, v => (Daldaren.Geometry.Point3D)v));
            return start;
        }

        /// <summary>
        /// Adds a face of count vertices starting at vertex index start.
        /// </summary>
        public Face AddFaceRange(int start, int count)
        {
            if (start < 0 || count < 3 || start + count > _vertices.Count)
                throw new ArgumentOutOfRangeException(nameof(count), "A face takes three or more existing vertices.");
            Face face = new Face(start, count);
            face.Owner = this;
            _faces.Add(face);
            return face;
        }

        /// <summary>
        /// One face: its vertex run and, when the source gives one, its normal.
        /// </summary>
        [Serializable]
        public partial class Face
        {
            public Face(int start, int count)
            {
                Start = start;
                Count = count;
                Normal = Vector3DStruct.Empty;
            }

            public int Start { get; }

            public int Count { get; }

            /// <summary>
            /// The indices of the face's vertices in the mesh's vertex list, in order.
            /// </summary>
            public List<int> VertexIndices
            {
                get { return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Range(Start, Count)); }
            }

            public Vector3DStruct Normal { get; set; }
        }
    }
}
