using System;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Used to define a common set of tiled render settings which a Renderer may use to produce a single 
    /// tiled rendering.
    /// </summary>
    public struct BitmapRenderTileParams
    {
        /// <summary>
        /// Tile indices are zero-based, and IsValid requires each index to be less than its count.
        /// </summary>
        private ushort tileCountX;
        private ushort tileCountY;
        private ushort renderTileX;
        private ushort renderTileY;
        private short overscan;
        /// <summary>
        /// Only the low four bits are used, one per edge: left 1, top 2, right 4, bottom 8.
        /// </summary>
        private short overscanFlags;

        /// <summary>
        /// A BitmapRenderTileParams initialized to default values.
        /// </summary>
        public static readonly BitmapRenderTileParams Empty = new BitmapRenderTileParams();

        /// <summary>
        /// Total tile count in the X axis
        /// </summary>
        public ushort TileCountX
        {
            get { return tileCountX; }
            set { tileCountX = value; }
        }

        /// <summary>
        /// Total tile count in the Y axis
        /// </summary>
        public ushort TileCountY
        {
            get { return tileCountY; }
            set { tileCountY = value; }
        }

        /// <summary>
        /// Tile index in the X axis for the tile that is to be rendered
        /// </summary>
        public ushort RenderTileX
        {
            get { return renderTileX; }
            set { renderTileX = value; }
        }

        /// <summary>
        /// Tile index in the Y axis for the tile that is to be rendered
        /// </summary>
        public ushort RenderTileY
        {
            get { return renderTileY; }
            set { renderTileY = value; }
        }

        /// <summary>
        /// Amount of pixel space to overscan the edges of the render tile.
        /// </summary>
        public short Overscan
        {
            get { return overscan; }
            set { overscan = value; }
        }

        /// <summary>
        /// Get flag of packed overscan flags (Left=1, Top=2, Right=4, Bottom=8)
        /// </summary>
        public short GetOverscanLTRBFlags()
        {
            return overscanFlags;
        }

        /// <summary>
        /// The bit is cleared through a short cast of its complement. For example, clearing 4 from
        /// 15 (all edges) leaves 11, which keeps left, top and bottom.
        /// </summary>
        private void SetOverscanFlag(short bitVal, bool enable)
        {
            if (enable)
                 overscanFlags |= bitVal;
            else overscanFlags &= (short)~bitVal;
        }

        /// <summary>
        /// Indicates is the left edge of the tile should be overscanned
        /// </summary>
        public bool OverscanLeft
        {
            get { return (overscanFlags & 1) != 0; }
            set { SetOverscanFlag(1, value); }
        }

        /// <summary>
        /// Indicates is the top edge of the tile should be overscanned
        /// </summary>
        public bool OverscanTop
        {
            get { return (overscanFlags & 2) != 0; }
            set { SetOverscanFlag(2, value); }
        }

        /// <summary>
        /// Indicates is the right edge of the tile should be overscanned
        /// </summary>
        public bool OverscanRight
        {
            get { return (overscanFlags & 4) != 0; }
            set { SetOverscanFlag(4, value); }
        }

        /// <summary>
        /// Indicates is the bottom edge of the tile should be overscanned
        /// </summary>
        public bool OverscanBottom
        {
            get { return (overscanFlags & 8) != 0; }
            set { SetOverscanFlag(8, value); }
        }

        /// <summary>
        /// Constructor setting required parameters
        /// </summary>
        /// <param name="tileCountX">The horizontal tile count for the rendering</param>
        /// <param name="tileCountY">The vertical tile count for the rendering</param>
        /// <param name="renderTileX">The horizontal tile index of the tile to be rendered</param>
        /// <param name="renderTileY">The vertical tile index of the tile to be rendered</param>
        public BitmapRenderTileParams(ushort tileCountX, ushort tileCountY, ushort renderTileX, 
                                      ushort renderTileY)
        {
            this.tileCountX = tileCountX;
            this.tileCountY = tileCountY;
            this.renderTileX = renderTileX;
            this.renderTileY = renderTileY;
            this.overscan = 0;
            this.overscanFlags = 0;
        }

        /// <summary>
        /// The total count of tiles at the current tiling resolution
        /// </summary>
        public int TotalTileCount
        {
            // The product is taken in int, so 65535 x 65535 still fits without overflow.
            get { return this.tileCountX * this.tileCountY;}
        }

        /// <summary>
        /// Assign the current overscan edge flags to be all interior edges.
        /// </summary>
        public void SetOverscanInterior()
        {
            // Where not on the exterior, apply overscan to all interior tile edges
            OverscanLeft = renderTileX > 0;
            OverscanTop = renderTileY > 0;
            // Subtraction happens in int, so a tile count of 0 gives -1 and the right edge is
            // never flagged. For 3 tiles, index 1 gets both left and right overscan, while index 2
            // gets only left.
            OverscanRight = renderTileX < tileCountX - 1;
            OverscanBottom = renderTileY < tileCountY - 1;
        }
        
        /// <summary>
        /// Assign the current overscan edge flags to be all exterior edges.
        /// </summary>
        public void SetOverscanExterior()
        {
            // Apply overscan to all exterior tile edges
            OverscanLeft = renderTileX == 0;
            OverscanTop = renderTileY == 0;
            // With a single tile on an axis, index 0 is both the first and the last tile, so both
            // edges of that axis are flagged.
            OverscanRight = renderTileX == tileCountX - 1;
            OverscanBottom = renderTileY == tileCountY - 1;
        }
        
        /// <summary>
        /// Indicates of this structure is still in its default state.
        /// </summary>
        public bool IsEmpty
        {
            // This is true for a single-tile layout as well as for the all-zero default. A 1x1
            // tiling counts as empty even when it has been set up on purpose.
            get { return this.TotalTileCount <= 1;}
        }

        /// <summary>
        /// Indicates if this structure has valid persisted values
        /// </summary>
        public bool IsValid
        {
            get
            {
                // The default value fails this check because its total count is 0.
                return (TotalTileCount >= 1) 
                    && (renderTileX < tileCountX) 
                    && (renderTileY < tileCountY);
            }
        }

        /// <summary>
        /// Indicates if two structures are logically equivalent.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is BitmapRenderTileParams)
            {
                BitmapRenderTileParams other = (BitmapRenderTileParams)obj;
                return (tileCountX == other.tileCountX && tileCountY == other.tileCountY && 
                        renderTileX == other.renderTileX && renderTileY == other.renderTileY && 
                        overscan == other.overscan && overscanFlags == other.overscanFlags);
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// Return the hash code for this structure.
        /// </summary>
        public override int GetHashCode()
        {
            // Overscan and overscanFlags are left out of the hash. Values that differ only in
            // overscan still satisfy the rule that equal values share a hash, but they collide.
            return tileCountX.GetHashCode() ^ tileCountY.GetHashCode() ^ 
                   renderTileX.GetHashCode() ^ renderTileY.GetHashCode();
        }

        /// <summary>
        /// Format a human readable string of the current values.
        /// </summary>
        public override string ToString()
        {
            string str = (OverscanLeft ? "L" : "-") +
                         (OverscanTop ? "T" : "-") + 
                         (OverscanRight ? "R" : "-") +
                         (OverscanBottom ? "B" : "-");

            return String.Format("TileCount: {0}x{1} - RenderTile: {2}-{3} - [OverScan: {4} - Edges: {5}]", 
                tileCountX, tileCountY, renderTileX, renderTileY, overscan, str);
        }
    }
}
