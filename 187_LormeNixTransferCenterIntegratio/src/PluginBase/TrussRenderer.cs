/*
 * Renders a truss's member outlines into a frozen WPF bitmap. RenderToBitmap collects each member
 * polygon with more than one point and draws it as a filled, closed figure into a DrawingVisual,
 * while UpdateBounds widens a shared bounding box. It then scales and flips the visual so the
 * drawing fits the requested size minus padding, centred, and renders it. All drawing runs on the
 * current WPF Application's dispatcher, and an Application is created first if none exists. Null
 * is returned when no polygon qualifies or the bounds have zero width or height.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LormeNix.Geometry;
using LormeNix.TrussBase;

namespace LormeNix.TransferCenter.Integration.PluginBase
{
    internal static class TrussRenderer
    {
        /// <summary>
        /// One pen shared by every render; frozen so it is read-only and usable from whichever
        /// thread the dispatcher runs on.
        /// </summary>
        private static readonly Pen _memberStroke = CreateMemberStroke();

        private static Pen CreateMemberStroke()
        {
            var pen = new Pen(Brushes.IndianRed, 1d);
            pen.Freeze();
            return pen;
        }

        /// <summary>
        /// Renders the specified input <see cref="ITruss"/> to a <see cref="BitmapSource"/>.
        /// </summary>
        /// <param name="truss">- The input truss</param>
        /// <param name="size">The output image size.</param>
        /// <param name="padding">The padding.</param>
        /// <returns>A <see cref="BitmapSource"/> of the specified truss.</returns>
        public static BitmapSource RenderToBitmap(ITruss truss, Size size, double padding = 0.0)
        {
            if (truss == null)
            {
                throw new ArgumentNullException(nameof(truss));
            }

            if (padding < 0.0)
            {
                throw new ArgumentException("Cannot be less than zero.", nameof(padding));
            }

            BitmapSource image = null;
            // The dispatcher below is reached through Application.Current, so constructing an
            // Application makes that property available.
            if (Application.Current == null)
            {
                _ = new Application();
            }
            // Invoke is synchronous, so image has been assigned (or left null) by the time the
            // method returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                Polygon2D[] polys =
                    truss.Pieces.Members
                        .AllPieces()
                        .Select(member => member.Polygon)
                        .Where(poly => poly?.Count > 1)
                        .ToArray();

                if (polys.Length != 0)
                {
                    // Each bound starts at the opposite extreme, so the first point processed sets
                    // both its minimum and its maximum.
                    float xMin = float.MaxValue;
                    float xMax = float.MinValue;
                    float yMin = float.MaxValue;
                    float yMax = float.MinValue;

                    // Capture the visual contents.
                    var drawingVisual = new DrawingVisual();
                    using (DrawingContext ctx = drawingVisual.RenderOpen())
                    {
                        // Iterate through each truss polygon.
                        foreach (Polygon2D poly in polys)
                        {
                            // Track the bounds.
                            UpdateBounds(poly, ref xMin, ref xMax, ref yMin, ref yMax);

                            // Convert the poly into a Geometry.
                            var geo = new StreamGeometry();
                            using (StreamGeometryContext gc = geo.Open())
                            {
                                // The figure is closed and filled; the remaining points are
                                // appended as one polyline back toward the start.
                                gc.BeginFigure(new Point(poly[0].x, poly[0].y), true, true);
                                gc.PolyLineTo(poly.Skip(1).Select(pt => new Point(pt.x, pt.y)).ToList(), true, true);
                            }

                            // Render the Geometry.
                            ctx.DrawGeometry(Brushes.LightGoldenrodYellow, _memberStroke, geo);
                        }
                    }

                    // The truss bounding rectangle (in mm).
                    float xSpan = xMax - xMin;
                    float ySpan = yMax - yMin;
                    // A polygon set with no width or height cannot be scaled, so no bitmap is made
                    // and null is returned.
                    if ((xSpan > 0.0f) && (ySpan > 0.0f))
                    {
                        // The bounds to scale to.
                        double width = size.Width - 2.0 * padding;
                        double height = size.Height - 2.0 * padding;

                        // Determine the appropriate scaling factor.
                        double ratio = Math.Min(width / xSpan, height / ySpan);

                        // Create a Transform to scale and translate the image to view context.
                        var transform = new TransformGroup();
                        // The negative y scale flips the drawing so y rises upward; the
                        // translation centres it. Continuing the example with x 0..3600 and y
                        // 0..800, x maps to 10..190 and y to 70..30.
                        transform.Children.Add(new ScaleTransform(ratio, -ratio));
                        transform.Children.Add(new TranslateTransform((width - ratio * (xMax + xMin)) / 2.0 + padding,
                            size.Height - (height - ratio * (yMin + yMax)) / 2.0 - padding));
                        drawingVisual.Transform = transform;

                        // Render the bitmap.
                        var bitmap = new RenderTargetBitmap((int)size.Width, (int)size.Height, 96.0, 96.0, PixelFormats.Pbgra32);
                        bitmap.Render(drawingVisual);
                        // Freezing lets the bitmap be used after it leaves the dispatcher thread.
                        bitmap.Freeze();
                        image = bitmap;
                    }
                }
            });
            return image;
        }

        /// <summary>
        /// Widens the four bounds by reference so that they enclose every point of the polygon.
        /// </summary>
        private static void UpdateBounds(Polygon2D poly, ref float xMin, ref float xMax, ref float yMin, ref float yMax)
        {
            foreach (Point2D pt in poly)
            {
                if (pt.x < xMin)
                {
                    xMin = pt.x;
                }

                if (pt.x > xMax)
                {
                    xMax = pt.x;
                }

                if (pt.y < yMin)
                {
                    yMin = pt.y;
                }

                if (pt.y > yMax)
                {
                    yMax = pt.y;
                }
            }
        }
    }
}
