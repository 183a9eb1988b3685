using System;

namespace LormeNix.Reporting.Utilities.MathHelper
{
    /// <summary>Whether coordinates are world (frame) units or drawing units.</summary>
    public enum CoordinateSystem
    {
        World,
        Drawing
    }

    /// <summary>Where a point lies with respect to a rectangle.</summary>
    public enum RectClipArea
    {
        Inside,
        Left,
        Right,
        Above,
        Below,
    }

    /// <summary>
    /// An axis-aligned rectangle: its origin (lowest X and Y) and its width and height.
    /// </summary>
    public struct Rectangle
    {
        public double X;
        public double Y;
        public double Width;
        public double Height;

        public Rectangle(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>The rectangle spanned by two corner points, in any order.</summary>
        public Rectangle(Vector2 corner, Vector2 oppositeCorner)
            : this(Math.Min(corner.X, oppositeCorner.X), Math.Min(corner.Y, oppositeCorner.Y),
                   Math.Abs(oppositeCorner.X - corner.X), Math.Abs(oppositeCorner.Y - corner.Y))
        {
        }

        public Rectangle(Vector2 origin, Size size)
            : this(origin, origin + size.AsVector)
        {
        }

        public double ExtremeX => X + Width;
        public double ExtremeY => Y + Height;
        public Vector2 Origin => new Vector2(X, Y);
        public Size Size => new Size(Width, Height);
        public Vector2 Extreme => new Vector2(ExtremeX, ExtremeY);
        /// <summary>The corner at the extreme X and the origin's Y.</summary>
        public Vector2 XExtremeY => new Vector2(ExtremeX, Y);
        /// <summary>The corner at the origin's X and the extreme Y.</summary>
        public Vector2 YExtremeX => new Vector2(X, ExtremeY);
        public Vector2 Centre => new Vector2(X + Width / 2.0, Y + Height / 2.0);

        public Rectangle Union(Rectangle other)
        {
            return new Rectangle(new Vector2(Math.Min(X, other.X), Math.Min(Y, other.Y)),
                                 new Vector2(Math.Max(ExtremeX, other.ExtremeX), Math.Max(ExtremeY, other.ExtremeY)));
        }

        public Rectangle Union(Vector2 point)
        {
            return new Rectangle(new Vector2(Math.Min(X, point.X), Math.Min(Y, point.Y)),
                                 new Vector2(Math.Max(ExtremeX, point.X), Math.Max(ExtremeY, point.Y)));
        }

        /// <summary>Scales both corners about the coordinate origin; a negative scale flips the rectangle.</summary>
        public void Scale(double scaleX, double scaleY)
        {
            this = new Rectangle(new Vector2(X * scaleX, Y * scaleY), new Vector2(ExtremeX * scaleX, ExtremeY * scaleY));
        }

        public void Scale(double scale) => Scale(scale, scale);

        public static Rectangle operator *(Rectangle rectangle, Vector2 scale)
        {
            Rectangle result = rectangle;
            result.Scale(scale.X, scale.Y);
            return result;
        }

        public static Rectangle operator *(Rectangle rectangle, double scale) => rectangle * new Vector2(scale, scale);

        /// <summary>Where the point lies; in drawing coordinates Y grows downwards, so above and below swap.</summary>
        public RectClipArea GetClipArea(Vector2 point, CoordinateSystem coordinates)
        {
            if (point.X < X) return RectClipArea.Left;
            if (point.X > ExtremeX) return RectClipArea.Right;
            bool drawing = coordinates == CoordinateSystem.Drawing;
            if (point.Y < Y) return drawing ? RectClipArea.Above : RectClipArea.Below;
            if (point.Y > ExtremeY) return drawing ? RectClipArea.Below : RectClipArea.Above;
            return RectClipArea.Inside;
        }
    }
}
