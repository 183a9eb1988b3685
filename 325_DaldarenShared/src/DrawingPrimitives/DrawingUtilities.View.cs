using System;
using System.Drawing;

// The geometry and color helpers part 020's views call (written from their callers; no part
// declares them).
namespace Daldaren.Shared.DrawingPrimitives
{
    public static partial class DrawingUtilities
    {
        /// <summary>
        /// The bounds grown about their centre by the factor, then by the margins (width and
        /// height; the depth is scaled only). Empty bounds stay empty.
        /// </summary>
        public static CubeF ScaleBounds(CubeF bounds, float factor, SizeF margins)
        {
            if (bounds.IsEmpty)
                return bounds;
            Vector3DStruct center = bounds.Center;
            float width = Math.Abs(bounds.Width) * factor + margins.Width;
            float height = Math.Abs(bounds.Height) * factor + margins.Height;
            float depth = Math.Abs(bounds.Depth) * factor;
            return new CubeF(center.X - width / 2, center.Y - height / 2, center.Z - depth / 2, width, height, depth);
        }

        /// <summary>
        /// The value held to the range from min to max.
        /// </summary>
        public static T Clamp<T>(T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
                return min;
            if (value.CompareTo(max) > 0)
                return max;
            return value;
        }

        /// <summary>
        /// The color's opposite (each of red, green and blue taken from 255), of the same alpha:
        /// lines drawn in it stand out from a background of the color.
        /// </summary>
        public static Color InvertColor(Color color)
        {
            return Color.FromArgb(color.A, 255 - color.R, 255 - color.G, 255 - color.B);
        }

        /// <summary>
        /// The scale that fits the content's size into the client's, keeping its proportions (1
        /// for an empty content size).
        /// </summary>
        public static float GetBestFitScale(SizeF clientSize, SizeF contentSize)
        {
            if (contentSize.Width <= 0 && contentSize.Height <= 0)
                return 1f;
            float scaleX = contentSize.Width > 0 ? clientSize.Width / contentSize.Width : float.MaxValue;
            float scaleY = contentSize.Height > 0 ? clientSize.Height / contentSize.Height : float.MaxValue;
            return Math.Min(scaleX, scaleY);
        }
    }
}
