using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Daldaren.Geometry;

namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// An enhanced metafile (EMF) picture placed on a layout sheet: the metafile's bytes and the
    /// rectangle it fills, pictured at the given pixels per world unit (part 020's print session
    /// leaves it buffered, as an embedded cutting or elevation view).
    /// </summary>
    [Serializable]
    public class EMFImage : RasterBufferedPrimitive
    {
        private readonly byte[] _metafileBytes;
        private RectangleF _placement;

        public EMFImage(Mask mask, byte[] metafileBytes, RectangleF placement, int renderQuality)
        {
            Mask = mask;
            _metafileBytes = metafileBytes ?? new byte[0];
            _placement = placement;
            RenderQuality = renderQuality;
        }

        /// <summary>
        /// Pixels per world unit of the picture (at least 1).
        /// </summary>
        public int RenderQuality { get; set; }

        protected override float PixelsPerUnit
        {
            get { return Math.Max(1, RenderQuality); }
        }

        protected override void RenderBuffer(Graphics graphics, Size pixelSize)
        {
            if (_metafileBytes.Length == 0)
                return;
            using (MemoryStream stream = new MemoryStream(_metafileBytes))
            using (Metafile metafile = new Metafile(stream))
            {
                graphics.DrawImage(metafile, new Rectangle(Point.Empty, pixelSize));
            }
        }

        public override Primitive CreateCopy()
        {
            return new EMFImage(Mask, _metafileBytes, _placement, RenderQuality) { ColorMask = ColorMask, EnableBuffering = EnableBuffering };
        }

        public override RectangleF WorldBounds()
        {
            return _placement;
        }

        public override void GeometricTransform(Transform xform)
        {
            PointF corner1 = xform.TransformPoint(new PointF(_placement.Left, _placement.Top));
            PointF corner2 = xform.TransformPoint(new PointF(_placement.Right, _placement.Bottom));
            _placement = DrawingUtilities.CreateRectangleBounds(new[] { corner1, corner2 });
            InvalidateCacheBuffer();
        }
    }
}
