using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;

// The drawing members the job file's viewer primitives writer (part 296) reads.
namespace Daldaren.Shared
{
    public partial struct Mask
    {
        /// <summary>The mask of a primitive that is only worked on, never drawn.</summary>
        public static readonly Mask Default = Zero;
    }

    public partial class RuntimeDrawingData
    {
        public float LineScale { get; set; } = 1;

        public float LineWeight { get; set; } = 1;
    }
}

namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class Solid3D
    {
        public Mesh GetMeshData()
        {
            return _mesh;
        }
    }

    public partial class Polygon3D
    {
        public Polygon3D(int capacity, Mask mask, Mask colorMask) : this(capacity, mask)
        {
            ColorMask = colorMask;
        }

        /// <summary>The face of a polygon (part 196's dimension tubes), its edges drawn or not.</summary>
        public Polygon3D(Polygon3DImmutable polygon, Mask mask, Mask colorMask, bool enableOutlines)
            : this(polygon.NumberOfVertices, mask, colorMask)
        {
            foreach (Point3D vertex in polygon.Vertices)
                AddPoint(vertex);
            EnableOutlines = enableOutlines;
        }

        /// <summary>Whether the face is filled (its triangles are kept with it).</summary>
        public bool EnableFill { get; set; }

        public void AddPoint(Point3D point)
        {
            AddPoint(point.X, point.Y, point.Z);
        }

        /// <summary>The ARGB value of the face's color.</summary>
        public int GetColorValue()
        {
            return RuntimeDrawingDataManager.GetMaskColor(ColorMask).ToArgb();
        }
    }

    public partial class Circle
    {
        public bool Fill
        {
            get { return FillMask != Mask.Zero; }
        }
    }
}
