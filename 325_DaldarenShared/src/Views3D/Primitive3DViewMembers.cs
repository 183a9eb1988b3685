using System.Drawing;
using System.Linq;
using Daldaren.Shared.Graphics3D;
using Daldaren.Shared.Graphics3D.Texturing;

// What the 3D views read and set on the model's 3D primitives besides their shape: texture, colour,
// box, triangles, per-corner normals and colours, and the renderer batches a face makes (written
// from part 020's projection view; no part declares them).
namespace Daldaren.Shared.Graphics3D.Texturing
{
    /// <summary>
    /// How a primitive gets its texture: from the texture set for its kind of drawing primitive
    /// (the view's texture associations and default texture), or from a texture designator that
    /// the renderer manager applies to its entity's drawing.
    /// </summary>
    public enum TextureApplicationType
    {
        DrawingPrimitive = 0,
        Designated = 1
    }
}

namespace Daldaren.Shared.Graphics3D
{
    /// <summary>
    /// How a face is turned into renderer batches (RendererPrimitiveData.FromPolygon3D).
    /// </summary>
    public enum Primitive3DStyle
    {
        /// <summary>Filled in its fill colour, its edges (when drawn) in its line colour.</summary>
        Default
    }
}

namespace Daldaren.Shared.DrawingPrimitives
{
    public abstract partial class Primitive3D
    {
        /// <summary>
        /// The renderer texture the primitive is drawn with (null: none).
        /// </summary>
        public string TextureName { get; set; }

        /// <summary>
        /// Whether the view may give the primitive a texture (true unless turned off).
        /// </summary>
        public bool IsTextureCustomizable { get; set; } = true;

        public TextureApplicationType TextureApplication { get; set; } = TextureApplicationType.DrawingPrimitive;

        /// <summary>
        /// The box around the primitive (GetBounds3D).
        /// </summary>
        public CubeF Bounds3D
        {
            get { return GetBounds3D(); }
        }

        /// <summary>The ARGB value of the colour of the primitive's colour mask.</summary>
        public int GetColorValue()
        {
            return RuntimeDrawingDataManager.GetMaskColor(ColorMask).ToArgb();
        }

        /// <summary>
        /// The ARGB value of the colour the primitive is filled with now: its own colour style's
        /// fill colour, else that of its colour mask.
        /// </summary>
        public int GetCurrentColor()
        {
            if (ColorLineStyle != null)
                return ColorLineStyle.FillColor.ToArgb();
            return GetColorValue();
        }
    }

    public partial class Polygon3D
    {
        /// <summary>
        /// The face cut into triangles (index triples into its corners); null for fewer than three
        /// corners.
        /// </summary>
        public int[] LastTriangles
        {
            get { return GetTriangles(); }
        }

        /// <summary>
        /// A normal for each corner, for smooth shading (null: the face normal throughout).
        /// </summary>
        public Vector3DStruct[] PerVertexNormals { get; set; }

        /// <summary>
        /// An ARGB colour for each corner (null: the face's colour throughout).
        /// </summary>
        public int[] PerVertexColors { get; set; }

        /// <summary>
        /// Whether the face has a normal of some length: the one given, or the one its corners make.
        /// </summary>
        public bool HasValidNormal
        {
            get
            {
                Vector3DStruct normal = FaceNormal;
                return normal.IsValid() && normal.Length > 0;
            }
        }

        /// <summary>
        /// The average of the face's corners (Empty for none).
        /// </summary>
        public Vector3DStruct Centroid
        {
            get { return GraphicsUtility3D.CalculateCentroid(GetVertices()); }
        }
    }
}
