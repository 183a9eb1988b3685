using System;
using System.Drawing;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DrawingPrimitives
{
    // The primitives of a plane's preview in its grid (part 313): texts of the default height,
    // rectangles, dimension lines, and the buffer drawn into the grid's picture.
    public partial class TextString
    {
        /// <summary>
        /// The height of a text no setting sizes: six inches, as the labels' default font.
        /// </summary>
        public static float DefaultHeight
        {
            get { return Units.TolSixInchToInternal; }
        }

        public TextString(Mask mask, float height, PointF location, string text, float angle, FontStyle fontStyle,
            TextJustificationStyles align, bool useJustification)
            : this(mask, height, location, text, angle, fontStyle, align, useJustification, TextVerticalJustificationStyles.Bottom, DefaultFontName)
        {
        }

        /// <summary>
        /// A regular text with its anchor at its lower left.
        /// </summary>
        public TextString(Mask mask, float height, PointF location, string text, float angle)
            : this(mask, height, location, text, angle, FontStyle.Regular, TextJustificationStyles.Left, false)
        {
        }

        public TextVerticalJustificationStyles VerticalAlignment
        {
            get { return VerticalJustification; }
            set { VerticalJustification = value; }
        }
    }

    /// <summary>
    /// A closed rectangle from its lower left corner and its size.
    /// </summary>
    [Serializable]
    public class RectanglePrimitive : PolyLine
    {
        public RectanglePrimitive(Mask mask, PointF location, SizeF size)
            : base(mask, new[] { location, new PointF(location.X + size.Width, location.Y),
                new PointF(location.X + size.Width, location.Y + size.Height), new PointF(location.X, location.Y + size.Height) }, true)
        {
        }
    }

    /// <summary>
    /// The dimension lines an entity draws of itself (a view's mask tells them apart).
    /// </summary>
    public static class AutoDimension
    {
        public enum DimensionLineID
        {
            All,
            // The floor panel report's dimension lines (part 186): each dimension's text and line, the
            // overall, object and panel dimensions' texts and lines.
            Text,
            Line,
            OverallText,
            OverallLine,
            ObjectText,
            ObjectLine,
            PanelText,
            PanelLine
        }
    }

    /// <summary>
    /// Dimension lines: along a chain of points, offset to one side, each span with its length.
    /// </summary>
    public static partial class DrawingPrimitiveUtility
    {
        /// <summary>
        /// The dimension line of each span of the points, a quarter inch off them, its length's
        /// text of the default height.
        /// </summary>
        public static GroupPrimitive CreateDimensions(Mask mask, TextJustificationStyles justification, TextVerticalJustificationStyles verticalJustification, PointF[] points)
        {
            return CreateDimensions(mask, Units.TolQuarterInchToInternal, TextString.DefaultHeight, justification, verticalJustification, points);
        }

        /// <summary>
        /// The dimension line of each span of the points, offset to its left, with a tick at each
        /// end and the span's length as text at its middle.
        /// </summary>
        public static GroupPrimitive CreateDimensions(Mask mask, float offset, float textHeight, TextJustificationStyles justification, TextVerticalJustificationStyles verticalJustification, PointF[] points)
        {
            GroupPrimitive group = new GroupPrimitive(Guid.Empty, Primitive.VisibilityCheckType.OrMask);
            for (int i = 0; i + 1 < points.Length; i++)
            {
                PointF a = points[i], b = points[i + 1];
                float dx = b.X - a.X, dy = b.Y - a.Y;
                float length = (float)Math.Sqrt(dx * dx + dy * dy);
                if (length <= 0f)
                    continue;
                PointF normal = new PointF(-dy / length * offset, dx / length * offset);
                PointF a1 = new PointF(a.X + normal.X, a.Y + normal.Y), b1 = new PointF(b.X + normal.X, b.Y + normal.Y);
                group.Primitives.Add(new Line(mask, a1, b1));
                group.Primitives.Add(new Line(mask, a, a1));
                group.Primitives.Add(new Line(mask, b, b1));
                string text = UnitsFactory.DefaultInstance.InternalToDisplayString(length, Units.Type.Distance, true);
                PointF middle = new PointF((a1.X + b1.X) / 2f, (a1.Y + b1.Y) / 2f);
                float angle = (float)(Math.Atan2(dy, dx) * 180.0 / Math.PI);
                group.Primitives.Add(new TextString(mask, textHeight, middle, text, angle, FontStyle.Regular, justification, true, verticalJustification));
            }
            return group;
        }
    }

    /// <summary>
    /// A drawing buffer is a grid's picture too: its primitives drawn fitted to the graphics.
    /// </summary>
    public partial class DrawingBuffer : IDrawingPrimitive
    {
        public void Draw(Graphics grfx)
        {
            RectangleF clip = grfx.VisibleClipBounds;
            PrimitivesPainter painter = new PrimitivesPainter(Color.White, Size.Ceiling(clip.Size), false, Mask.MinusOne, this);
            painter.Draw(painter.CreateDefaultDrawInfo(grfx), false);
        }

        public RectangleF GetPrimitiveBounds()
        {
            return Primitives.WorldBounds;
        }
    }
}
