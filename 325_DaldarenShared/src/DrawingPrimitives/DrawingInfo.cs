using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// What a primitive needs to draw itself: the graphics, the switches that are shown, the pens
    /// and the color and line style of each color mask.
    /// </summary>
    public partial class DrawingInfo
    {
        /// <summary>
        /// How much detail a primitive needs the view to show before it is drawn.
        /// </summary>
        public enum VisualDetailLevel
        {
            Moderate
        }

        public DrawingInfo(Graphics graphics, GraphicsCache cache, bool useVisibilitySettings, Mask visibleMask)
        {
            Grfx = graphics;
            Cache = cache;
            UseVisibilitySettings = useVisibilitySettings;
            VisibleMask = visibleMask;
            DefaultColorLineStyle = new ColorLineStyleInfo(Color.Black, Color.Black, 1f, 0f, null);
        }

        public Graphics Grfx { get; set; }

        public GraphicsCache Cache { get; }

        public bool UseVisibilitySettings { get; }

        public Mask VisibleMask { get; }

        /// <summary>
        /// Whether selected primitives are drawn in the selection color instead of their own (so
        /// unless a drawing turns it off, as highlights and diagnostic images do).
        /// </summary>
        public bool OverrideSelectedWith { get; set; } = true;

        /// <summary>
        /// The selection color: the system's highlight, its lines twice as wide.
        /// </summary>
        public static readonly ColorLineStyleInfo SelectedColorLineStyle = new ColorLineStyleInfo(SystemColors.Highlight, SystemColors.Highlight, 2f, 0f, null);

        /// <summary>
        /// The color and line style of primitives that have none of their own.
        /// </summary>
        public ColorLineStyleInfo DefaultColorLineStyle { get; set; }

        /// <summary>
        /// Whether the primitive is shown: always without visibility settings, else when its mask
        /// shares a switch with the visible ones.
        /// </summary>
        public bool IsVisible(Primitive primitive)
        {
            // A view's own check (its switches and filters) decides where one is given.
            if (VisibilityCheckCallback != null)
                return VisibilityCheckCallback(primitive, new CheckVisibilityArgs { VisibleBounds = VisibleBounds });
            return !UseVisibilitySettings || primitive.Mask.Intersects(VisibleMask);
        }
    }

    /// <summary>
    /// The pens (and brushes) made for drawing, one per color, width and dash pattern.
    /// </summary>
    public class GraphicsCache
    {
        private readonly Dictionary<string, Pen> _pens = new Dictionary<string, Pen>();
        private readonly Dictionary<Color, SolidBrush> _brushes = new Dictionary<Color, SolidBrush>();

        public CachedPen GetPen(Color color, float width, float[] dashPattern)
        {
            string key = color.ToArgb() + "|" + width + "|" + (dashPattern == null ? string.Empty : string.Join(",", dashPattern));
            Pen pen;
            if (!_pens.TryGetValue(key, out pen))
            {
                pen = new Pen(color, width);
                if (dashPattern != null && dashPattern.Length > 0)
                    pen.DashPattern = dashPattern;
                _pens.Add(key, pen);
            }
            return new CachedPen(pen);
        }

        public Brush GetBrush(Color color)
        {
            SolidBrush brush;
            if (!_brushes.TryGetValue(color, out brush))
            {
                brush = new SolidBrush(color);
                _brushes.Add(color, brush);
            }
            return brush;
        }

        /// <summary>
        /// Disposes of the pens and brushes; the next draw makes them anew.
        /// </summary>
        public void Flush()
        {
            foreach (Pen pen in _pens.Values)
                pen.Dispose();
            foreach (SolidBrush brush in _brushes.Values)
                brush.Dispose();
            _pens.Clear();
            _brushes.Clear();
        }

        /// <summary>
        /// A pen owned by the cache (its user does not dispose of it).
        /// </summary>
        public sealed class CachedPen : Daldaren.Shared.GraphicsCache.CachedResource<Pen, Daldaren.Shared.GraphicsCache.CachedPenInfo>
        {
            internal CachedPen(Pen pen) : base(pen)
            {
                Pen = pen;
            }

            public Pen Pen { get; }

            public static implicit operator Pen(CachedPen cachedPen)
            {
                return cachedPen.Pen;
            }
        }
    }

    /// <summary>
    /// Geometry helpers of the primitives.
    /// </summary>
    public static partial class DrawingUtilities
    {
        /// <summary>
        /// The smallest rectangle holding the points.
        /// </summary>
        public static RectangleF CreateRectangleBounds(PointF[] points)
        {
            if (points == null || points.Length == 0)
                return RectangleF.Empty;
            float minX = points.Min(p => p.X), minY = points.Min(p => p.Y);
            float maxX = points.Max(p => p.X), maxY = points.Max(p => p.Y);
            return RectangleF.FromLTRB(minX, minY, maxX, maxY);
        }

        /// <summary>
        /// The cubic Bezier curve from p0 to p3 (control points p1, p2) as segments + 1 points,
        /// evenly spaced in the curve parameter.
        /// </summary>
        public static Vector2DStruct[] GenerateCubicSpline(Vector2DStruct p0, Vector2DStruct p1, Vector2DStruct p2, Vector2DStruct p3, int segments)
        {
            Vector2DStruct[] points = new Vector2DStruct[segments + 1];
            for (int i = 0; i <= segments; i++)
            {
                float t = (float)i / segments;
                float u = 1 - t;
                float a = u * u * u, b = 3 * u * u * t, c = 3 * u * t * t, d = t * t * t;
                points[i] = new Vector2DStruct(a * p0.X + b * p1.X + c * p2.X + d * p3.X,
                                               a * p0.Y + b * p1.Y + c * p2.Y + d * p3.Y);
            }
            return points;
        }
    }

    /// <summary>
    /// A view's drawing: the primitives that the view shows.
    /// </summary>
    [Serializable]
    public partial class DrawingBuffer
    {
        private readonly PrimitiveBuffer _primitives = new PrimitiveBuffer();

        public PrimitiveBuffer Primitives
        {
            get { return _primitives; }
        }

        /// <summary>
        /// Its primitives, in drawing order (part 087 walks a buffer's groups).
        /// </summary>
        public IEnumerator<Primitive> GetEnumerator()
        {
            return _primitives.GetEnumerator();
        }
    }

    /// <summary>
    /// Draws a drawing buffer into a graphics of a given size: the background, then the
    /// primitives fitted to the size (world Y up), then their top-most pass.
    /// </summary>
    public class PrimitivesPainter
    {
        private readonly Color _backColor;
        private readonly Size _size;
        private readonly bool _useVisibilitySettings;
        private readonly Mask _visibleMask;
        private readonly DrawingBuffer _drawingBuffer;

        public PrimitivesPainter(Color backColor, Size size, bool useVisibilitySettings, Mask visibleMask, DrawingBuffer drawingBuffer)
        {
            _backColor = backColor;
            _size = size;
            _useVisibilitySettings = useVisibilitySettings;
            _visibleMask = visibleMask;
            _drawingBuffer = drawingBuffer;
        }

        public DrawingInfo CreateDefaultDrawInfo(Graphics graphics)
        {
            return new DrawingInfo(graphics, _drawingBuffer.Primitives.Cache, _useVisibilitySettings, _visibleMask);
        }

        /// <summary>
        /// Draws the buffer; clears to the back color first when clearBackground.
        /// </summary>
        public void Draw(DrawingInfo drawInfo, bool clearBackground)
        {
            Graphics g = drawInfo.Grfx;
            if (clearBackground)
                g.Clear(_backColor);
            DrawPrimitives(drawInfo, _drawingBuffer.Primitives);
        }

        // The buffer's world bounds fitted to the size, world Y up; identity for empty bounds.
        private Matrix WorldTransform()
        {
            var matrix = new Matrix();
            RectangleF bounds = _drawingBuffer.Primitives.WorldBounds;
            if (bounds.Width > 0 || bounds.Height > 0)
            {
                float scale = Math.Min(bounds.Width > 0 ? _size.Width / bounds.Width : float.MaxValue,
                                       bounds.Height > 0 ? _size.Height / bounds.Height : float.MaxValue);
                matrix.Translate(_size.Width / 2f, _size.Height / 2f);
                matrix.Scale(scale, -scale);
                matrix.Translate(-(bounds.Left + bounds.Width / 2f), -(bounds.Top + bounds.Height / 2f));
            }
            return matrix;
        }

        private void DrawPrimitives(DrawingInfo drawInfo, PrimitiveBuffer primitives)
        {
            Graphics g = drawInfo.Grfx;
            GraphicsState state = g.Save();
            using (Matrix transform = WorldTransform())
                g.MultiplyTransform(transform);
            foreach (Primitive primitive in primitives)
                primitive.Draw(drawInfo);
            foreach (Primitive primitive in primitives)
                primitive.DrawTopMost(drawInfo);
            g.Restore(state);
        }

        /// <summary>
        /// Draws the buffer behind a veil of the back color, so primitives drawn over it stand out.
        /// </summary>
        public void DrawFaded(Graphics graphics)
        {
            Draw(CreateDefaultDrawInfo(graphics), true);
            using (var veil = new SolidBrush(Color.FromArgb(160, _backColor)))
                graphics.FillRectangle(veil, new Rectangle(Point.Empty, _size));
        }

        /// <summary>Draws the primitives (a hovered item) over what is drawn, in the buffer's place.</summary>
        public void Emphasized(Graphics graphics, PrimitiveBuffer primitives)
        {
            DrawPrimitives(CreateDefaultDrawInfo(graphics), primitives);
        }

        /// <summary>Draws the primitives (the selected item) in the selection color.</summary>
        public void Select(Graphics graphics, PrimitiveBuffer primitives)
        {
            DrawingInfo drawInfo = CreateDefaultDrawInfo(graphics);
            drawInfo.OverrideSelectedWith = true;
            DrawPrimitives(drawInfo, primitives);
        }

        /// <summary>The world point under a point of the drawn size.</summary>
        public PointF ToWorld(int x, int y)
        {
            var points = new[] { new PointF(x, y) };
            using (Matrix transform = WorldTransform())
            {
                transform.Invert();
                transform.TransformPoints(points);
            }
            return points[0];
        }
    }
}
