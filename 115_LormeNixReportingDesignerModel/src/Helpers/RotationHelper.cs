/*
 * Geometry helpers for rotated design items: converting degrees to radians, rotating points and
 * rectangle corners about an origin, and taking the axis-aligned box around the rotated corners.
 * TransformBounds and CalculateRotatedBounds chain RotateRectangle into TryDefineBounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    public static class RotationHelper
    {
        /// <summary>
        /// Rotation degrees to radians.
        /// </summary>
        /// <param name="angle">Rotation angle, in degrees.</param>
        /// <returns>Rotation angle, in radians.</returns>
        public static double AngleInRadians(double angle)
        {
            // Negative angles are lifted into range by whole turns before the modulo, so -90
            // becomes 270 and yields about 4.712; 450 reduces to 90 and yields π/2.
            while (angle < 0)
            {
                angle += 360;
            }

            return 3.141592653589793 * (angle % 360) / 180;
        }

        /// <summary>
        /// Helper to define shortest distance from the first or second One.
        /// </summary>
        /// <param name="first">The First Value.</param>
        /// <param name="second">Second Value.</param>
        /// <returns>Distance that is closest to zero.</returns>
        public static double DefineValueClosestToZero(double first, double second)
        {
            // Ties go to second: (2, -2) returns -2, and (-3, 2) returns 2.
            if (Math.Abs(first) < Math.Abs(second))
            {
                return first;
            }
            else
            {
                return second;
            }
        }

        public static Point TransformPoint(Point point, Point origin, double radians)
        {
            double radSin = Math.Sin(radians);
            double radCos = Math.Cos(radians);

            // Uses y-down screen axes: with origin (0,0) and π/2, point (1,0) maps to (0,-1).
            double tx = origin.X + ((point.X - origin.X) * radCos) + ((point.Y - origin.Y) * radSin);
            double ty = origin.Y - ((point.X - origin.X) * radSin) + ((point.Y - origin.Y) * radCos);

            return new Point(tx, ty);
        }

        public static Rect TransformBounds(Rect bounds, Point origin, double radians)
        {
            Rect result;
            // The emptiness check runs first, so an empty rect is never rotated and Rect.Empty
            // comes back unchanged.
            if (bounds != Rect.Empty && TryDefineBounds(RotateRectangle(bounds, origin, radians), out result))
            {
                return result;
            }

            return Rect.Empty;
        }

        /// <summary>
        /// Return Rotated rectangle ponts.
        /// </summary>
        /// <param name="bounds">Rectangle Not-Rotated.</param>
        /// <param name="origin">Rectangle origin.</param>
        /// <param name="angleInRadians">Anngle To Rotate.</param>
        /// <returns>List of Rotated rectangle point.</returns>
        public static IList<Point> RotateRectangle(Rect bounds, Point origin, double angleInRadians)
        {
            // Corners are returned in clockwise screen order starting top-left, each rotated with
            // the same formula as TransformPoint.
            Point[] points = new Point[] { bounds.TopLeft, bounds.TopRight, bounds.BottomRight, bounds.BottomLeft };
            double sin = Math.Sin(angleInRadians);
            double cos = Math.Cos(angleInRadians);

            for (int i = 0; i < points.Length; i++)
            {
                double cartesianX = points[i].X - origin.X;
                double cartesianY = points[i].Y - origin.Y;

                points[i] = new Point(origin.X + (cartesianX * cos) + (cartesianY * sin), origin.Y - (cartesianX * sin) + (cartesianY * cos));
            }

            return points;
        }

        public static bool TryDefineBounds(IEnumerable<Point> points, out Rect bounds)
        {
            // first stays true when the sequence is empty; bounds is then a zero-size rect at
            // (0,0) and false is returned. Example: corners (0,0), (2,1) and (1,3) give a rect at
            // (0,0) sized 2 by 3.
            bool first = true;
            double minX = 0;
            double minY = 0;
            double maxX = 0;
            double maxY = 0;
            foreach (Point point in points)
            {
                if (first)
                {
                    minX = maxX = point.X;
                    minY = maxY = point.Y;
                    first = false;
                }
                else
                {
                    minX = Math.Min(point.X, minX);
                    minY = Math.Min(point.Y, minY);
                    maxX = Math.Max(point.X, maxX);
                    maxY = Math.Max(point.Y, maxY);
                }
            }

            bounds = new Rect(minX, minY, (maxX - minX), (maxY - minY));
            return !first;
        }

        public static Rect CalculateRotatedBounds(VisualDesignItem item, Point origin, double angleInRadians)
        {
            // The item's canvas rectangle is rotated. The boolean result is ignored because
            // RotateRectangle always supplies four corners, so a box is always defined.
            Rect result = new Rect(item.CanvasLeft, item.CanvasTop, item.CanvasWidth, item.CanvasHeight);

            TryDefineBounds(RotationHelper.RotateRectangle(result, origin, angleInRadians), out result);

            return result;
        }
    }
}
