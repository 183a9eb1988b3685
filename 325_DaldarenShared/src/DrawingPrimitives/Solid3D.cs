using System;
using System.Drawing;
using System.Linq;
using Daldaren.Geometry;

namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// A primitive's own colors and line: fill, line color, line weight, line (pattern) scale and
    /// dash pattern (null for a solid line).
    /// </summary>
    [Serializable]
    public partial class ColorLineStyleInfo
    {
        public ColorLineStyleInfo(Color fillColor, Color lineColor, float lineWeight, float lineScale, float[] dashPattern)
        {
            FillColor = fillColor;
            LineColor = lineColor;
            LineWeight = lineWeight;
            LineScale = lineScale;
            DashPattern = dashPattern;
        }

        public Color FillColor { get; }

        public Color LineColor { get; }

        public float LineWeight { get; }

        public float LineScale { get; }

        public float[] DashPattern { get; }
    }

    /// <summary>
    /// A solid given by a mesh; 2D views draw its faces seen from above (X, Y).
    /// </summary>
    [Serializable]
    public partial class Solid3D : Primitive3D
    {
        private readonly Mesh _mesh;

        private Solid3D(Mask mask, Mesh mesh)
        {
            Mask = mask;
            _mesh = mesh;
        }

        public static Solid3D CreateFromMesh(Mask mask, Mesh mesh)
        {
            return new Solid3D(mask, mesh);
        }

        public Mesh Mesh
        {
            get { return _mesh; }
        }

        public override Primitive CreateCopy()
        {
            Mesh mesh = new Mesh();
            mesh.AddVertices(_mesh.Vertices.Select(v => (Vector3DStruct)v));
            foreach (Mesh.Face face in _mesh.Faces)
                mesh.AddFaceRange(face.Start, face.Count).Normal = face.Normal;
            Solid3D copy = new Solid3D(Mask, mesh);
            copy.ColorMask = ColorMask;
            copy.ColorLineStyle = ColorLineStyle;
            return copy;
        }

        public override RectangleF WorldBounds()
        {
            return DrawingUtilities.CreateRectangleBounds(_mesh.Vertices.Select(v => new PointF(v.X, v.Y)).ToArray());
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            if (!drawInfo.IsVisible(this))
                return;
            ColorLineStyleInfo style = drawInfo.OverrideColorLineStyleWith ?? ColorLineStyle ?? drawInfo.DefaultColorLineStyle;
            Brush brush = drawInfo.Cache.GetBrush(style.FillColor);
            Pen pen = GetPrimaryPen(ColorMask, drawInfo);
            foreach (Mesh.Face face in _mesh.Faces)
            {
                PointF[] polygon = new PointF[face.Count];
                for (int i = 0; i < face.Count; i++)
                {
                    Vector3DStruct v = _mesh.Vertices[face.Start + i];
                    polygon[i] = new PointF(v.X, v.Y);
                }
                if (EnableFill)
                    drawInfo.Grfx.FillPolygon(brush, polygon);
                drawInfo.Grfx.DrawPolygon(pen, polygon);
            }
        }

        public override void GeometricTransform(Transform xform)
        {
            for (int i = 0; i < _mesh.Vertices.Count; i++)
            {
                Vector3DStruct v = _mesh.Vertices[i];
                Point3D p = xform.TransformPoint(new Point3D(v.X, v.Y, v.Z));
                _mesh.Vertices[i] = new Vector3DStruct(p.X, p.Y, p.Z);
            }
        }
    }

    /// <summary>
    /// A primitive drawn from a picture of itself, made once and kept until InvalidateCacheBuffer
    /// (after its content or quality changes).
    /// </summary>
    [Serializable]
    public abstract class RasterBufferedPrimitive : Primitive
    {
        [NonSerialized]
        private Bitmap _cacheBuffer;

        /// <summary>
        /// Pixels of the picture per world unit.
        /// </summary>
        protected virtual float PixelsPerUnit
        {
            get { return 1f; }
        }

        /// <summary>
        /// Draws the content into the picture, whose size is given in pixels.
        /// </summary>
        protected abstract void RenderBuffer(Graphics graphics, Size pixelSize);

        public void InvalidateCacheBuffer()
        {
            if (_cacheBuffer != null)
            {
                _cacheBuffer.Dispose();
                _cacheBuffer = null;
            }
        }

        /// <summary>
        /// Whether the content is drawn from its kept picture (the default); when off it is drawn
        /// straight into the view each time, at the view's own resolution (the print session's
        /// detail view), and no picture is kept.
        /// </summary>
        public bool EnableBuffering
        {
            get { return !_bufferingDisabled; }
            set
            {
                _bufferingDisabled = !value;
                if (!value)
                    InvalidateCacheBuffer();
            }
        }

        private bool _bufferingDisabled;

        public override void Draw(DrawingInfo drawInfo)
        {
            if (!drawInfo.IsVisible(this))
                return;
            RectangleF bounds = WorldBounds();
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;
            if (_bufferingDisabled)
            {
                // The picture's pixels are mapped onto the bounds as the kept picture would be,
                // so the content lands at the same place at the view's resolution.
                Size pixels = new Size(Math.Max(1, (int)Math.Ceiling(bounds.Width * PixelsPerUnit)), Math.Max(1, (int)Math.Ceiling(bounds.Height * PixelsPerUnit)));
                System.Drawing.Drawing2D.GraphicsState state = drawInfo.Grfx.Save();
                drawInfo.Grfx.TranslateTransform(bounds.X, bounds.Y);
                drawInfo.Grfx.ScaleTransform(bounds.Width / pixels.Width, bounds.Height / pixels.Height);
                drawInfo.Grfx.IntersectClip(new Rectangle(Point.Empty, pixels));
                RenderBuffer(drawInfo.Grfx, pixels);
                drawInfo.Grfx.Restore(state);
                return;
            }
            if (_cacheBuffer == null)
            {
                Size size = new Size(Math.Max(1, (int)Math.Ceiling(bounds.Width * PixelsPerUnit)), Math.Max(1, (int)Math.Ceiling(bounds.Height * PixelsPerUnit)));
                _cacheBuffer = new Bitmap(size.Width, size.Height);
                using (Graphics g = Graphics.FromImage(_cacheBuffer))
                {
                    RenderBuffer(g, size);
                }
            }
            drawInfo.Grfx.DrawImage(_cacheBuffer, bounds);
        }
    }

    /// <summary>
    /// A view's drawing placed on a layout sheet, pictured at the sheet's render quality.
    /// </summary>
    [Serializable]
    public partial class EmbeddedView : RasterBufferedPrimitive
    {
        private RectangleF _placement;

        public EmbeddedView(DrawingBuffer view, RectangleF placement, int renderQuality)
        {
            View = view;
            _placement = placement;
            RenderQuality = renderQuality;
        }

        public DrawingBuffer View { get; }

        /// <summary>
        /// Pixels per world unit of the view's picture (at least 1).
        /// </summary>
        public int RenderQuality { get; set; }

        protected override float PixelsPerUnit
        {
            get { return Math.Max(1, RenderQuality); }
        }

        protected override void RenderBuffer(Graphics graphics, Size pixelSize)
        {
            PrimitivesPainter painter = new PrimitivesPainter(Color.White, pixelSize, visibilityChecker != null, visibilityChecker?.OverallMask ?? Mask.MinusOne, View);
            if (viewScale <= 0)
            {
                painter.Draw(painter.CreateDefaultDrawInfo(graphics), true);
                return;
            }
            // A view shown at its own scale: its center point at the picture's center, world Y up.
            graphics.Clear(Color.White);
            DrawingInfo drawInfo = painter.CreateDefaultDrawInfo(graphics);
            float pixelsPerWorld = pixelSize.Width / Math.Abs(_placement.Width) * viewScale;
            System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
            graphics.TranslateTransform(pixelSize.Width / 2f, pixelSize.Height / 2f);
            graphics.ScaleTransform(pixelsPerWorld, -pixelsPerWorld);
            graphics.TranslateTransform(-viewCenter.X, -viewCenter.Y);
            foreach (Primitive primitive in View.Primitives)
                primitive.Draw(drawInfo);
            graphics.Restore(state);
        }

        public override Primitive CreateCopy()
        {
            return new EmbeddedView(View, _placement, RenderQuality)
            {
                Mask = Mask,
                ColorMask = ColorMask,
                viewScale = viewScale,
                viewCenter = viewCenter,
                AdjustPenSizeForDrawing = AdjustPenSizeForDrawing,
                NonCurrentLevelAppearance = NonCurrentLevelAppearance,
                CurrentLevel = CurrentLevel,
                visibilityChecker = visibilityChecker,
            };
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
