// What part 193's CAD prism draws with (written from its callers; no part declares them).
namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// How a 3D line is shown.
    /// </summary>
    public enum LinePrimitive3DType
    {
        Solid,
        Hollow,
    }

    public partial class Solid3D
    {
        /// <summary>Whether the faces are filled (they are unless turned off).</summary>
        public bool EnableFill { get; set; } = true;
    }

    public partial class DrawingBuffer
    {
        /// <summary>
        /// One shared empty buffer, for entities that draw nothing in a view; nothing adds to it.
        /// </summary>
        public static DrawingBuffer ReadonlySingleton { get; } = new DrawingBuffer();
    }
}

namespace Daldaren.Shared
{
    public partial struct Vector3DStruct
    {
        public static Vector3DStruct operator *(Vector3DStruct v, float factor)
        {
            return new Vector3DStruct(v.X * factor, v.Y * factor, v.Z * factor);
        }

        public static Vector3DStruct operator +(Vector3DStruct a, Vector3DStruct b)
        {
            return new Vector3DStruct(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }
    }

    public partial class ColorLineStyle
    {
        /// <summary>
        /// The style as the primitives draw with it.
        /// </summary>
        public DrawingPrimitives.ColorLineStyleInfo GetColorLineStyleInfo()
        {
            return new DrawingPrimitives.ColorLineStyleInfo(FillColor?.Color ?? System.Drawing.Color.Transparent, LineColor?.Color ?? System.Drawing.Color.Black, LineWeight, LineScale, null);
        }
    }
}
