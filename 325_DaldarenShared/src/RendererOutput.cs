using System;
using System.Drawing;

// What a 3D renderer is asked for besides the view on screen: one tile of a large image, and the
// scene flattened to 2D lines (the DXF output of the 3D elevation view) (written from part 020's
// projection view; no part declares them).
namespace Daldaren.Shared
{
    /// <summary>
    /// Which tile of an image cut into TileCountX by TileCountY tiles a renderer draws
    /// (I3DRendererTypeEx.RenderImageTile), and how far the tile's edges reach past it.
    /// </summary>
    public class RenderImageTileParams
    {
        /// <summary>
        /// What lies in a tile's overscan: the scene rendered past the tile's edge (Render), or
        /// the tile's own edge pixels repeated (Edge).
        /// </summary>
        public enum OverscanEdgeType
        {
            Render,
            Edge
        }

        /// <param name="tileCountX">Tiles across (1 for the whole image).</param>
        /// <param name="tileCountY">Tiles down.</param>
        /// <param name="drawTileX">The zero-based column of the tile to draw.</param>
        /// <param name="drawTileY">The zero-based row of the tile to draw.</param>
        public RenderImageTileParams(ushort tileCountX, ushort tileCountY, ushort drawTileX, ushort drawTileY)
        {
            TileCountX = tileCountX;
            TileCountY = tileCountY;
            DrawTileX = drawTileX;
            DrawTileY = drawTileY;
            OverscanType = OverscanEdgeType.Render;
        }

        public ushort TileCountX { get; set; }

        public ushort TileCountY { get; set; }

        public ushort DrawTileX { get; set; }

        public ushort DrawTileY { get; set; }

        /// <summary>
        /// Pixels drawn past each edge of the tile.
        /// </summary>
        public short Overscan { get; set; }

        public OverscanEdgeType OverscanType { get; set; }

        /// <summary>
        /// True when each count is at least 1 and the tile drawn lies within them.
        /// </summary>
        public bool IsValid
        {
            get { return TileCountX > 0 && TileCountY > 0 && DrawTileX < TileCountX && DrawTileY < TileCountY; }
        }
    }

    /// <summary>
    /// Where and how large the renderer lays out the flattened scene (I3DRendererType.Get2DPrimitive).
    /// </summary>
    public class PrimitiveRenderingOutputArgs
    {
        public PrimitiveRenderingOutputArgs(PointF origin, Size size)
        {
            Origin = origin;
            Size = size;
        }

        /// <summary>
        /// The top-left corner of the output.
        /// </summary>
        public PointF Origin { get; private set; }

        /// <summary>
        /// The output's size (the view's world bounds at the output's scale).
        /// </summary>
        public Size Size { get; private set; }
    }

    /// <summary>
    /// The scene seen by a renderer as 2D lines: line i runs from PointBegin[i] to PointEnd[i].
    /// </summary>
    public class RenderedPrimitive2D
    {
        public RenderedPrimitive2D(PointF[] pointBegin, PointF[] pointEnd)
        {
            if (pointBegin == null)
                throw new ArgumentNullException(nameof(pointBegin));
            if (pointEnd == null)
                throw new ArgumentNullException(nameof(pointEnd));
            if (pointBegin.Length != pointEnd.Length)
                throw new ArgumentException("Each line needs a start and an end point.", nameof(pointEnd));
            PointBegin = pointBegin;
            PointEnd = pointEnd;
        }

        public PointF[] PointBegin { get; private set; }

        public PointF[] PointEnd { get; private set; }

        public int LineCount
        {
            get { return PointBegin.Length; }
        }

        public bool HasLineData
        {
            get { return LineCount > 0; }
        }
    }
}
