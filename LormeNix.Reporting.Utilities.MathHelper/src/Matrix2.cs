using System;

namespace LormeNix.Reporting.Utilities.MathHelper
{
    /// <summary>
    /// An affine transformation of the plane: x' = M11 x + M12 y + DX, y' = M21 x + M22 y + DY.
    /// </summary>
    public class Matrix2
    {
        public double M11 = 1.0, M12, M21, M22 = 1.0, DX, DY;

        public static Matrix2 CreateTranslationTransform(double dx, double dy) => new Matrix2 { DX = dx, DY = dy };

        public Vector2 Transform(Vector2 point) => new Vector2(M11 * point.X + M12 * point.Y + DX, M21 * point.X + M22 * point.Y + DY);

        public LineSegment2 Transform(LineSegment2 segment) => new LineSegment2(Transform(segment.Start), Transform(segment.End));

        public Vector2Collection Transform(Vector2Collection points) => points.TransformTo(this);

        /// <summary>The rectangle that holds the transformed corners of the rectangle.</summary>
        public Rectangle Transform(Rectangle rectangle)
        {
            var corners = new Vector2Collection { rectangle.Origin, rectangle.XExtremeY, rectangle.Extreme, rectangle.YExtremeX };
            return corners.TransformTo(this).Extents;
        }

        /// <summary>Follows this transformation with the other one.</summary>
        protected void Append(double m11, double m12, double m21, double m22, double dx, double dy)
        {
            double n11 = m11 * M11 + m12 * M21, n12 = m11 * M12 + m12 * M22;
            double n21 = m21 * M11 + m22 * M21, n22 = m21 * M12 + m22 * M22;
            double ndx = m11 * DX + m12 * DY + dx, ndy = m21 * DX + m22 * DY + dy;
            M11 = n11; M12 = n12; M21 = n21; M22 = n22; DX = ndx; DY = ndy;
        }
    }
}
