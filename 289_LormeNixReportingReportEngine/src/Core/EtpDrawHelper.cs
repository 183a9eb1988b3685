/*
 * Geometry and unit helpers used while laying out and drawing report items. CreateSpline splits a
 * polyline into cubic segments and samples each one through Segment, while CreateArc samples a
 * circle in one-degree steps and RotatePoints turns point arrays about a pivot. Text placement
 * works in two steps: CalculateLineTextPosition gives the anchor for one line of a cell, and
 * CalculateTextDecorationPoints uses that anchor and the measured width to place an over, through
 * or under line. The image helpers render or decode a PageImage into a System.Drawing image, copy
 * it onto a bitmap filled with the background colour and work out alignment shifts. All of them
 * share the conversions between points, WPF units, output pixels and thousandths of an inch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LormeNix.Reporting.SystemHelper;
using Color = System.Drawing.Color;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The class holds no fields; every member is static and works only on its arguments.
    /// </summary>
    internal static class EtpDrawHelper
    {
        #region Curves and Arcs

        /// <summary>
        /// Returns the sampled points of a smooth curve through the given points, or null when
        /// there are fewer than two. Tension scales each tangent and tolerance sets the sample
        /// spacing. For n points an open curve has n-1 segments and a closed curve has n, the last
        /// one joining back to the first.
        /// </summary>
        internal static PointF[] CreateSpline(PointF[] points, double tension, bool isClosed, double tolerance)
        {
            if (points == null || points.Length < 2)
                return null;


            // The capacity is only a starting size; each segment can add many more points than
            // one.
            List<PointF> combineArray = new List<PointF>(points.Length);
            // The general loop reads points[2] at k = 0, which a two-point input lacks, so this
            // case is built directly. An open curve repeats each end as its own neighbour, which
            // gives a tangent of tension*(p1-p0) at both ends.
            if (points.Length == 2)
            {
                // When there are only two positions, the spline must be computed exceptionally
                if (isClosed == false)
                    Segment(combineArray, points[0], points[0], points[1], points[1], tension, tension, tolerance);
                else
                {
                    // Each neighbour here equals one of the segment's own end points, so both
                    // tangents are zero and the curve runs straight from p0 to p1 and back.
                    Segment(combineArray, points[1], points[0], points[1], points[0], tension, tension, tolerance);
                    Segment(combineArray, points[0], points[1], points[0], points[1], tension, tension, tolerance);
                }
            }
            else
            {
                // Segment k joins points[k] to points[k+1]; the points just before and after
                // supply the tangents.
                for (int k = 0; k < points.Length; k++)
                {
                    // The first segment has no real predecessor, so an open curve repeats
                    // points[0] and a closed curve wraps to the last point. k == 0 is tested
                    // before k == Length-2, so with three points segment 0 still takes the first
                    // branch.
                    double T1 = tension;
                    double T2 = tension;

                    // Compute parallels
                    if (k == 0)
                        Segment(combineArray, (isClosed == false) ? points[0] : points[points.Length - 1], points[0],
                                              points[1], points[2], T1, T2, tolerance);
                    else if (k == points.Length - 2)
                        Segment(combineArray, points[k - 1], points[k], points[k + 1],
                                              (isClosed == false) ? points[k + 1] : points[0],
                                              T1, T2, tolerance);
                    else if (k == points.Length - 1)
                    {
                        // The last index only adds the closing segment from points[Length-1] back
                        // to points[0], with points[1] as the following neighbour; an open curve
                        // adds nothing here.
                        if (isClosed == true)
                            Segment(combineArray, points[k - 1], points[k], points[0], points[1], T1, T2, tolerance);
                    }
                    else
                        Segment(combineArray, points[k - 1], points[k], points[k + 1], points[k + 2], T1, T2, tolerance);
                }
            }

            return combineArray.ToArray();
        }

        /// <summary>
        /// Splines a certain segment. Interpolation is scaled in order to fit the parameter t from [0,1]
        /// </summary>
        private static void Segment(List<PointF> pointList, PointF pt0, PointF pt1, PointF pt2, PointF pt3, double T1, double T2, double tolerance)
        {
            // The tangent at pt1 is T1 times the chord from pt0 to pt2, and the tangent at pt2
            // (below) is T2 times the chord from pt1 to pt3.
            double bx = T1 * (pt2.X - pt0.X);
            double by = T1 * (pt2.Y - pt0.Y);

            double cx = T2 * (pt3.X - pt1.X);
            double cy = T2 * (pt3.Y - pt1.Y);

            // Cubic Hermite coefficients: x(t) = a*t^3 + b*t^2 + m1*t + p1, with a = 2p1 - 2p2 +
            // m1 + m2 and b = -3p1 + 3p2 - 2m1 - m2, so x(0) = pt1 and x(1) = pt2.
            double xVal1 = bx + cx + 2f * pt1.X - 2f * pt2.X;
            double yVal1 = by + cy + 2f * pt1.Y - 2f * pt2.Y;

            double xVal2 = -2d * bx - cx - 3f * pt1.X + 3f * pt2.X;
            double yVal2 = -2d * by - cy - 3f * pt1.Y + 3f * pt2.Y;

            double c3 = bx;
            double c4 = by;
            double c5 = pt1.X;
            double c6 = pt1.Y;

            // The sample count is the Manhattan length of the chord divided by tolerance,
            // truncated. Example: pt1 (0,0), pt2 (30,40) and tolerance 5 give N = 14. A chord
            // shorter than two tolerances gives N below 2, and the loop then adds no points.
            int N = (int)((Math.Abs(pt1.X - pt2.X) + Math.Abs(pt1.Y - pt2.Y)) / tolerance);

            for (int i = 1; i < N; i++)
            {
                // t runs from 1/(N-1) up to exactly 1, so the last sample lands on pt2 and pt1
                // itself is not added. N = 14 adds 13 points.
                double t = i / (double)(N - 1);

                PointF point = new PointF((float)(xVal1 * t * t * t + xVal2 * t * t + c3 * t + c5),
                                          (float)(yVal1 * t * t * t + yVal2 * t * t + c4 * t + c6));
                pointList.Add(point);
            }
        }

        /// <summary>
        /// Create an arc approxiated by an array of points, with the end of the array at the end of the arc.
        /// </summary>
        internal static PointF[] CreateArc(PointF centre, double radius, double startAngle, double sweepAngle, int tolerance)
        {
            // Angles are in degrees and the step is fixed at one degree.
            double delta = 1.0;
            List<PointF> points = new List<PointF>();

            double end = startAngle + sweepAngle;
            double angle = startAngle;
            // Example: start 10 and sweep 2.5 add points at 10, 11 and 12, then the exact end at
            // 12.5. A zero or negative sweep skips the loop and returns only the end point.
            while (angle < end)
            {
                points.Add(ComputePoint(centre, angle, radius));
                angle += delta;
            }
            points.Add(ComputePoint(centre, end, radius));

            return points.ToArray();
        }

        private static PointF ComputePoint(PointF centre, double angle, double radius)
        {
            // Converts degrees to radians. x follows cosine and y follows sine around the centre,
            // so 0 degrees lies at +x from the centre and angles grow toward +y.
            double angleRadians = (Math.PI / 180.0) * angle;
            double x = radius * Math.Cos(angleRadians);
            double y = radius * Math.Sin(angleRadians);
            return new PointF(centre.X + (float)x, centre.Y + (float)y);
        }
        #endregion

        /// <summary>
        /// Returns the anchor point for one line of a text cell that may hold several lines, or
        /// null when that line would spill past the cell and clipping is asked for. line is
        /// zero-based and lineSpacing is the step between lines. In lr_tb, X comes from TextAlign
        /// and Y from VerticalAlign; in any other writing mode the roles swap, so the lines stack
        /// along X.
        /// </summary>
        internal static PointF? CalculateLineTextPosition(    float  left, 
                                                              float  right, 
                                                              float  top, 
                                                              float  bottom, 
                                                              float  cellHeightAdjustment, 
                                                              float  lineSpacing, 
                                                              StyleInfo styleInfo,
                                                              bool   needsClipping,
                                                              int    numLines,
                                                              int    line)
        {

            bool  bWouldClip = false;
            float X = 0;
            float Y = 0;

            // The first line is never reported as clipped, so at least one line is always placed.
            needsClipping = ( needsClipping && line > 0 );

            if (styleInfo.WritingMode == WritingModeEnum.lr_tb) // The regular case
            {
                // X marks the left edge, the centre or the right edge.
                // CalculateTextDecorationPoints reads its origin with the same meaning.
                switch (styleInfo.TextAlign)
                {
                case TextAlignEnum.Left:   X = left;              break;
                case TextAlignEnum.Center: X = ( left + right )/2; break;
                case TextAlignEnum.Right:  X = right;             break;
                default:  X = left;                               break;
                }

                switch (styleInfo.VerticalAlign)
                {
                    case VerticalAlignEnum.Top:
                    {
                        Y = top + cellHeightAdjustment + line * lineSpacing;
                        if ( needsClipping && (Y + lineSpacing > bottom) )
                            bWouldClip = true;
                        break;
                    }
                    case VerticalAlignEnum.Middle:
                    {
                        Y = ( top + bottom ) / 2;

                        if ( numLines > 1 )
                        {
                            // numLines/2 is integer division, which centres the block on the
                            // midpoint. Odd example: 3 lines, spacing 10 and midpoint 50 give 40,
                            // 50 and 60. With an even count the lines are then moved down half a
                            // step, so 2 lines give 45 and 55.
                            Y -= ( numLines/2 - line )* lineSpacing;
                            if ( numLines % 2 == 0 )
                            {
                                float half_spacing = lineSpacing/2;
                                Y += half_spacing; 
                                if ( needsClipping && ((Y - half_spacing < top) || (Y + half_spacing > bottom)) )
                                    bWouldClip = true;
                            }
                            else
                            {
                                if ( needsClipping && ((Y - lineSpacing < top) || (Y + lineSpacing > bottom)) )
                                    bWouldClip = true;
                            }
                        }
                        break;
                    }
                    case VerticalAlignEnum.Bottom:
                    {
                        // Lines stack upward, so the last line sits at bottom - adjustment.
                        // Example: bottom 100, adjustment 2, spacing 10 and 3 lines give 78, 88
                        // and 98.
                        Y = bottom - cellHeightAdjustment - lineSpacing * ( numLines - ( line + 1 ) ) ;
                        if ( needsClipping && (Y - lineSpacing < top) ) 
                            bWouldClip = true;
                        break;
                    }
                    default:
                    {
                        // An unknown vertical alignment is treated like Top.
                        Y = top + cellHeightAdjustment + line * lineSpacing;
                        if ( needsClipping && (Y + lineSpacing > bottom) ) 
                            bWouldClip = true;
                        break;
                    }
                }
            }
            else // Rotated writing mode
            { 
                // In rotated text, TextAlign moves Y between top, middle and bottom.
                switch (styleInfo.TextAlign)
                {
                    case TextAlignEnum.Left:   Y = top;                break;
                    case TextAlignEnum.Center: Y = ( top + bottom )/2; break;
                    case TextAlignEnum.Right:  Y = bottom;             break;
                    default:  Y = top;                 break;
                }

                switch (styleInfo.VerticalAlign)
                {
                    case VerticalAlignEnum.Top:
                    {
                        // Lines step leftward from the right edge, so successive lines run from
                        // right to left.
                        X = right - cellHeightAdjustment - lineSpacing * line;
                        if ( needsClipping && (X - lineSpacing < left) ) 
                            bWouldClip = true;
                        break;
                    }
                    case VerticalAlignEnum.Middle:
                    {
                        X = ( left + right ) / 2;
                        
                        if ( numLines > 1 )
                        { 
                            // This mirrors the horizontal middle case with the sign flipped: 3
                            // lines, spacing 10 and midpoint 50 give 60, 50 and 40.
                            X += ( numLines/2 - line )*lineSpacing;
                            if ( numLines % 2 == 0 )
                            {
                                float half_spacing = lineSpacing/2;
                                X -= half_spacing;
                                if ( needsClipping && ((X - half_spacing < left) || (X + half_spacing > right)) )
                                    bWouldClip = true;
                            }
                            else
                            {
                                if ( needsClipping &&  ((X - lineSpacing < left) || (X + lineSpacing > right)) )
                                    bWouldClip = true;
                            }
                        }
                        break;
                    }
                    case VerticalAlignEnum.Bottom:
                    {
                        // Lines stack from the left, so the last line sits at left + adjustment.
                        X = left + cellHeightAdjustment + lineSpacing * ( numLines - ( line + 1 ) ) ;
                        if ( needsClipping && (X + lineSpacing > right) ) 
                            bWouldClip = true;
                        break;
                    }
                    default:
                    {
                        X = right - cellHeightAdjustment - lineSpacing * line;
                        if ( needsClipping && (X - lineSpacing < left) ) 
                            bWouldClip = true;
                        break;
                    }
                }
            }

            if ( bWouldClip ) 
                return null;
            
            return new PointF( X ,Y );
        }

        /// <summary>
        /// Gives the two ends of a decoration line for text already placed at textOrigin with the
        /// given measured width. Horizontal text gets a horizontal line (y2 = y1) and rotated text
        /// gets a vertical one (x2 = x1). The offset depends on VerticalAlign, which sets where the
        /// origin sits relative to the glyphs, and on TextDecoration; with no decoration the line
        /// runs through the origin's own coordinate.
        /// </summary>
        internal static void CalculateTextDecorationPoints(    PointF textOrigin, 
                                                               float  textWidth, 
                                                               StyleInfo styleInfo, 
                                                               out PointF startPoint, 
                                                               out PointF endPoint)
        {
            // Every offset is a fraction of FontSize. Example: size 10 gives half 5, tenth 1 and
            // halfNegDecoration 0.5.
            float halfWidth = textWidth / 2;
            float halfFontSize =  styleInfo.FontSize/2; 
            float tenthOfFontSize = styleInfo.FontSize/10; 
            float halfNegDecoration = tenthOfFontSize/2;
            float fontSize =  styleInfo.FontSize; 

            float x1;
            float x2;
            float y1;
            float y2;
            
            if (styleInfo.WritingMode == WritingModeEnum.lr_tb) // The regular case
            {
                switch (styleInfo.TextAlign)
                {
                    // The span runs from the origin in the direction the alignment implies, so it
                    // covers the text whichever edge the origin marks.
                    case TextAlignEnum.Left:   x1 = textOrigin.X;              x2 = textOrigin.X + textWidth; break;
                    case TextAlignEnum.Center: x1 = textOrigin.X - halfWidth;  x2 = textOrigin.X + halfWidth; break;
                    case TextAlignEnum.Right:  x1 = textOrigin.X - textWidth;  x2 = textOrigin.X;             break;
                    default: x1 = textOrigin.X;              x2 = textOrigin.X + textWidth;              break;
                }
 
                y1 = textOrigin.Y;
                switch (styleInfo.VerticalAlign)
                {
                    case VerticalAlignEnum.Top:
                    {
                        // A top-aligned origin sits above the glyphs. With size 10, an overline
                        // goes 1 above it, a line-through 4.5 below and an underline 9 below.
                        if      (styleInfo.TextDecoration == TextDecorationEnum.Overline)    y1 -= tenthOfFontSize;
                        else if (styleInfo.TextDecoration == TextDecorationEnum.LineThrough) y1 = y1 + halfFontSize - halfNegDecoration;
                        else if (styleInfo.TextDecoration == TextDecorationEnum.Underline)   y1 = y1 + fontSize - tenthOfFontSize;

                        break;
                    }
                    case VerticalAlignEnum.Middle:
                    {
                        // A middle origin sits at the glyph midline. Size 10 puts an overline 5
                        // up, a line-through 0.5 down and an underline 5 down.
                        if      (styleInfo.TextDecoration == TextDecorationEnum.Overline)    y1 -= halfFontSize;
                        else if (styleInfo.TextDecoration == TextDecorationEnum.LineThrough) y1 += halfNegDecoration;
                        else if (styleInfo.TextDecoration == TextDecorationEnum.Underline)   y1 += halfFontSize;
                        break;
                    }
                    case VerticalAlignEnum.Bottom:
                    {
                        // A bottom origin sits at the glyph foot. Size 10 puts an overline 9 up, a
                        // line-through 3.5 up and an underline 1 down.
                        if      (styleInfo.TextDecoration == TextDecorationEnum.Overline)    y1 = y1 - fontSize + tenthOfFontSize;
                        else if (styleInfo.TextDecoration == TextDecorationEnum.LineThrough) y1 = y1 - halfFontSize + tenthOfFontSize + halfNegDecoration;
                        else if (styleInfo.TextDecoration == TextDecorationEnum.Underline)   y1 += tenthOfFontSize;
                        break;
                    }
                    default:
                    {
                        // An unknown vertical alignment uses the Top offsets.
                        if (styleInfo.TextDecoration == TextDecorationEnum.Overline)         y1 -= tenthOfFontSize;
                        else if (styleInfo.TextDecoration == TextDecorationEnum.LineThrough) y1 = y1 + halfFontSize - halfNegDecoration;
                        else if (styleInfo.TextDecoration == TextDecorationEnum.Underline)   y1 = y1 + fontSize - tenthOfFontSize;
                        break;
                    }
                }

                y2 = y1;
            }
            else // Writing mode rotated
            {
                switch (styleInfo.TextAlign)
                {   // NOTE!  For rotated text, text-align top is when we create our own flexible cells, and say the height of the cell = height of our largest text. We pass in the appropriate height as our width here.
                    // Along the rotated text the span runs in Y, mirroring the horizontal case.
                    case TextAlignEnum.Left:   y1 = textOrigin.Y;             y2 = textOrigin.Y + textWidth; break;
                    case TextAlignEnum.Center: y1 = textOrigin.Y - halfWidth; y2 = textOrigin.Y + halfWidth; break;
                    case TextAlignEnum.Right:  y1 = textOrigin.Y - textWidth; y2 = textOrigin.Y;             break;
                    default: y1 = textOrigin.Y;             y2 = textOrigin.Y + textWidth;              break;
                }

                x1 = textOrigin.X;
                switch (styleInfo.VerticalAlign)
                {
                    case VerticalAlignEnum.Top:
                    {
                        // Rotated offsets act on X. For top alignment with size 10, an overline
                        // moves +1, a line-through -4.5 and an underline -8.5.
                        if      (styleInfo.TextDecoration == TextDecorationEnum.Overline)    x1 += tenthOfFontSize;
                        else if (styleInfo.TextDecoration == TextDecorationEnum.LineThrough) x1 = x1 - halfFontSize + halfNegDecoration;
                        else if (styleInfo.TextDecoration == TextDecorationEnum.Underline)   x1 = x1 - fontSize + tenthOfFontSize + halfNegDecoration;
                        break;
                    }
                    case VerticalAlignEnum.Middle:
                    {
                        // For middle alignment with size 10, an overline moves +5, a line-through
                        // -0.5 and an underline -5.
                        if      (styleInfo.TextDecoration == TextDecorationEnum.Overline)    x1 += halfFontSize;
                        else if (styleInfo.TextDecoration == TextDecorationEnum.LineThrough) x1 -= halfNegDecoration;
                        else if (styleInfo.TextDecoration == TextDecorationEnum.Underline)   x1 -= halfFontSize;
                        break;
                    }
                    case VerticalAlignEnum.Bottom:
                    {
                        // For bottom alignment with size 10, an overline moves +9, a line-through
                        // +3.5 and an underline -1.
                        if      (styleInfo.TextDecoration == TextDecorationEnum.Overline)    x1 = x1 + fontSize - tenthOfFontSize;
                        else if (styleInfo.TextDecoration == TextDecorationEnum.LineThrough) x1 = x1 + halfFontSize - tenthOfFontSize - halfNegDecoration;
                        else if (styleInfo.TextDecoration == TextDecorationEnum.Underline)   x1 -= tenthOfFontSize;
                        break;
                    }
                    default:
                    {
                        if (styleInfo.TextDecoration == TextDecorationEnum.Overline) x1 += tenthOfFontSize;
                        else if (styleInfo.TextDecoration == TextDecorationEnum.LineThrough) x1 = x1 - halfFontSize + halfNegDecoration;
                        else if (styleInfo.TextDecoration == TextDecorationEnum.Underline)   x1 = x1 - fontSize + tenthOfFontSize + halfNegDecoration;
                        break;
                    }
                }

                x2 = x1;
            }

            startPoint = new PointF(x1, y1);
            endPoint   = new PointF(x2, y2);
        }


        #region Rotation
        /// <summary>
        /// The angle is in degrees. Cosine and sine are computed once and reused for every point
        /// through RotatePoint. The result is a new array, and pointsIn is not changed. Example:
        /// (10,0) about (0,0) by 90 gives about (0,10).
        /// </summary>
        internal static PointF[] RotatePoints(PointF[] pointsIn, PointF pivot, double angle)
        {

            double angleRadians = (angle/180.0) * Math.PI;
            double cos = Math.Cos(angleRadians);
            double sin = Math.Sin(angleRadians);


            PointF[] rotatedPoints = new PointF[pointsIn.Length];
            for (int i = 0; i < pointsIn.Length; ++i)
                rotatedPoints[i] = RotatePoint(pointsIn[i], pivot, cos, sin);
            return rotatedPoints;
        }

        /// <summary>
        /// Takes cos and sin ready-made so that rotating many points does not repeat the
        /// trigonometry. It moves the point relative to the pivot, applies the 2D rotation matrix,
        /// then moves it back.
        /// </summary>
        internal static PointF RotatePoint(PointF point, PointF pivot, double cos, double sin)
        {
            double x = point.X - pivot.X;
            double y = point.Y - pivot.Y;
            
            double x1 = x * cos - y * sin + pivot.X;
            double y1 = x * sin + y * cos + pivot.Y;

            return new PointF((float)x1, (float)y1);

        }
        #endregion
 
        #region Images

        /// <summary>
        /// Convert the PageImage ImageData (a memory stream containing a bitmap file) to
        /// an Image object.
        /// </summary>
        internal static System.Drawing.Image ConvertImageDataToImage(PageImage pageImage)
        {
            // The stream stays open because the returned image reads from it for its whole lifetime.
            return System.Drawing.Image.FromStream(new MemoryStream(pageImage.ImageData));
        }

        /// <summary>
        /// Renders the WPF Drawing held in ImageObject into a raster System.Drawing image at the
        /// item's size, and returns null when ImageObject is not a Drawing. The fill drawn under
        /// the drawing makes transparent areas show the style's background colour, or white.
        /// </summary>
        internal static System.Drawing.Image ConvertImageObjectToImage(PageImage pageImage)
        {
            Drawing drawing = pageImage.ImageObject as Drawing;
            if (drawing == null)
                return null;

            // W and H are in points. PointsToWpfUnits rounds up, so 72.27 by 36 points becomes 96
            // by 48.
            float imageWidthInWpfUnits = PointsToWpfUnits(pageImage.W);
            float imageHeightInWpfUnits = PointsToWpfUnits(pageImage.H);

            DrawingVisual imageVisual = new DrawingVisual();
            // The drawing context must close at the end of the using block before
            // imageVisual.Drawing holds the recorded content.
            using (DrawingContext dc = imageVisual.RenderOpen())
            {
                Color background = GetBackgroundColor(pageImage.SI);
                SolidColorBrush backgroundBrush = WpfHelper.GetCachedBrush(background.R, background.G, background.B, 255);
                // The background is drawn first so the drawing paints over it.
                dc.DrawRectangle(backgroundBrush, null, new Rect(0, 0, imageWidthInWpfUnits, imageHeightInWpfUnits));

                dc.DrawDrawing(drawing);
            }

            byte[] bitmapData = WpfHelper.DrawingToBitmapData(imageVisual.Drawing, (int)imageWidthInWpfUnits, (int)imageHeightInWpfUnits);
            return System.Drawing.Image.FromStream(new MemoryStream(bitmapData));
        }


        /// <summary>
        /// Create a bitmap, at the specified size, onto which the source image is to be drawn.
        /// The bitmap is filled with the specified background colour.
        /// If sourceRect is specified, a region of the source image is drawn into the bitmap, otherwise
        /// the entire source image is drawn into the bitmap.
        /// </summary>
        internal static Bitmap CreateOutputBitmap(System.Drawing.Image image, Color backgroundColour, int bitmapWidth, int bitmapHeight, RectangleF? sourceRectangle)
        {
            // The returned bitmap belongs to the caller; only the Graphics is disposed here.
            Bitmap destinationImage = new Bitmap(bitmapWidth, bitmapHeight);
            using (Graphics g = Graphics.FromImage(destinationImage))
            {
                g.Clear(backgroundColour);
                RectangleF drawingRect = new RectangleF(0,0, bitmapWidth, bitmapHeight);
                if (sourceRectangle != null)
                {
                    // The source region is in pixels of the source image and is scaled to fill the
                    // whole bitmap, so the output takes the requested size whatever the region's
                    // shape.
                    g.DrawImage(image, drawingRect, sourceRectangle.Value, GraphicsUnit.Pixel);
                }
                else
                {
                    // Without a region, the whole image is stretched to bitmapWidth by
                    // bitmapHeight.
                    g.DrawImage(image, drawingRect);

                }

            }
            return destinationImage;
        }


        /// <summary>
        /// Given the non-clipping alignment, calculate where the image should begin in the destination.
        /// </summary>
        internal static void CalculateNoClipShifts(ImageAlignment alignment, float xShiftInPoints, float yShiftInPoints, 
                                                   out int drawingShiftX, out int drawingShiftY)
        {
            // Only destination shifts apply here, and the source is not cropped, unlike in
            // CalculateClipShifts.
            drawingShiftX = CalculateDrawingShiftX(alignment, xShiftInPoints);
            drawingShiftY = CalculateDrawingShiftY(alignment, yShiftInPoints);
        }

        /// <summary>
        /// Calculate the various shift values.
        /// </summary>
        internal static void CalculateClipShifts(System.Drawing.Image sourceImage, ImageAlignment alignment, 
                                          float maxSourceWidth, float maxSourceHeight, 
                                          float xShiftInPoints, float yShiftInPoints,
                                          out int sourceShiftX, out int sourceShiftY,
                                          out int drawingShiftX, out int drawingShiftY)
        {
            // A positive shift moves the image within the destination. A negative shift crops the
            // source instead. Each axis is decided on its own, so one axis can crop while the
            // other moves.
            if (xShiftInPoints > 0) // Shifting destination position
            {
                sourceShiftX = 0;
                drawingShiftX = CalculateDrawingShiftX(alignment, xShiftInPoints);
            }
            else if (xShiftInPoints < 0) // Shifting source positon
            {
                sourceShiftX = CalculateSourceShiftX(sourceImage, alignment, maxSourceWidth, xShiftInPoints);
                drawingShiftX = 0;
            }
            else // No x shift
            {
                sourceShiftX = 0;
                drawingShiftX = 0;
            }

            if (yShiftInPoints > 0) // Shifting destination position
            {
                sourceShiftY = 0;
                drawingShiftY = CalculateDrawingShiftY(alignment, yShiftInPoints);
            }
            else if (yShiftInPoints < 0) // Shifting source positon
            {
                sourceShiftY = CalculateSourceShiftY(sourceImage, alignment, maxSourceHeight, yShiftInPoints);
                drawingShiftY = 0;
            }
            else // No y shift
            {
                sourceShiftY = 0;
                drawingShiftY = 0;
            }
        }

        /// <summary>
        /// Chooses how far into the source to start so that the visible part matches the alignment.
        /// Left alignment keeps the left edge (0). Centre skips the shift converted to WPF units,
        /// and right skips Width minus maxSourceWidth. Example: -7.227 points gives ceil(9.6) = 10
        /// for centre.
        /// </summary>
        private static int CalculateSourceShiftX(System.Drawing.Image sourceImage, ImageAlignment alignment, float maxSourceWidth, float xShiftInPoints)
        {
            int sourceShiftX;
            switch (alignment)
            {
                case ImageAlignment.TopLeft:
                case ImageAlignment.MiddleLeft:
                case ImageAlignment.BottomLeft:
                    sourceShiftX = 0;
                    break;
                case ImageAlignment.TopCentre:
                case ImageAlignment.Centre:
                case ImageAlignment.BottomCentre:
                    sourceShiftX = PointsToWpfUnits(-xShiftInPoints);
                    break;
                case ImageAlignment.TopRight:
                case ImageAlignment.MiddleRight:
                case ImageAlignment.BottomRight:
                    sourceShiftX = (int)Math.Ceiling(sourceImage.Width - maxSourceWidth);
                    break;
                default:
                    sourceShiftX = 0;
                    break;
            }

            return sourceShiftX;
        }

        /// <summary>
        /// This is the vertical twin: top gives 0, while middle and bottom work like centre and
        /// right in the X version.
        /// </summary>
        private static int CalculateSourceShiftY(System.Drawing.Image sourceImage, ImageAlignment alignment, float maxSourceHeight, float yShiftInPoints)
        {
            int sourceShiftY;
            switch (alignment)
            {
                case ImageAlignment.TopLeft:
                case ImageAlignment.TopCentre:
                case ImageAlignment.TopRight:
                    sourceShiftY = 0;
                    break;
                case ImageAlignment.MiddleLeft:
                case ImageAlignment.Centre:
                case ImageAlignment.MiddleRight:
                    sourceShiftY = PointsToWpfUnits(-yShiftInPoints);
                    break;
                case ImageAlignment.BottomLeft:
                case ImageAlignment.BottomCentre:
                case ImageAlignment.BottomRight:
                    sourceShiftY = (int)Math.Ceiling(sourceImage.Height - maxSourceHeight);
                    break;
                default:
                    sourceShiftY = 0;
                    break;
            }

            return sourceShiftY;
        }

        /// <summary>
        /// Shifts are in thousandths of an inch, rounded up. Centre applies the shift once and
        /// right applies it twice. Example: 7.227 points gives 100 for centre and 200 for right.
        /// </summary>
        private static int CalculateDrawingShiftX(ImageAlignment alignment, float xShiftInPoints)
        {
            int drawingShiftX;
            switch (alignment)
            {
                case ImageAlignment.TopLeft:
                case ImageAlignment.MiddleLeft:
                case ImageAlignment.BottomLeft:
                    drawingShiftX = 0;
                    break;
                case ImageAlignment.TopCentre:
                case ImageAlignment.Centre:
                case ImageAlignment.BottomCentre:
                    drawingShiftX = (int)Math.Ceiling(PointsToPage(xShiftInPoints));
                    break;
                case ImageAlignment.TopRight:
                case ImageAlignment.MiddleRight:
                case ImageAlignment.BottomRight:
                    drawingShiftX = (int)Math.Ceiling((PointsToPage(xShiftInPoints) * 2f));
                    break;
                default:
                    drawingShiftX = 0;
                    break;
            }

            return drawingShiftX;
        }

        /// <summary>
        /// This is the vertical twin: top gives 0, middle applies the converted shift once and
        /// bottom twice.
        /// </summary>
        private static int CalculateDrawingShiftY(ImageAlignment alignment, float yShiftInPoints)
        {
            int drawingShiftY;
            switch (alignment)
            {
                case ImageAlignment.TopLeft:
                case ImageAlignment.TopCentre:
                case ImageAlignment.TopRight:
                    drawingShiftY = 0;
                    break;
                case ImageAlignment.MiddleLeft:
                case ImageAlignment.Centre:
                case ImageAlignment.MiddleRight:
                    drawingShiftY = (int)Math.Ceiling(PointsToPage(yShiftInPoints));
                    break;
                case ImageAlignment.BottomLeft:
                case ImageAlignment.BottomCentre:
                case ImageAlignment.BottomRight:
                    drawingShiftY = (int)Math.Ceiling(PointsToPage(yShiftInPoints)) * 2;
                    break;
                default:
                    drawingShiftY = 0;
                    break;
            }

            return drawingShiftY;
        }
        #endregion

        #region Unit conversions

        /// <summary>
        /// Inverse of the points-to-WPF conversion without rounding: it divides by 96 WPF units per
        /// inch, then multiplies by points per inch.
        /// </summary>
        internal static float WpfUnitsToPoints(double wpfUnits)
        {
            return (float)((((wpfUnits / 96.0) * 72.2699966430664)));
        }

        /// <summary>
        /// Output pixels are at 300 per inch, so 300 pixels give 96 WPF units.
        /// </summary>
        internal static float OutputPixelsToWpfUnits(int pixels)
        {
            return (float)(pixels / 300.0 * 96.0);
        }

        /// <summary>
        /// Rounds up: 72.27 points give 300 pixels, and any fraction adds a whole pixel.
        /// </summary>
        internal static int PointsToOutputPixels(float points)
        {
            return (int)Math.Ceiling(points * 300f / 72.270f);
        }

        /// <summary>
        /// Rounds up to an int: 72.27 points give 96, and 1 point gives ceil(1.33) = 2.
        /// </summary>
        internal static int PointsToWpfUnits(float points)
        {
            return (int)Math.Ceiling(points * 96f / 72.270f);
        }

        /// <summary>
        /// 72.27 points make one inch.
        /// </summary>
        internal static float PointsToInches(float points)
        {
            return points / 72.270f;
        }

        /// <summary>
        /// Converts to thousandths of an inch, so 72.27 points give 1000.
        /// </summary>
        internal static float PointsToPage(float points)
        {
            return points * 1000f / 72.270f;
        }


        #endregion

        /// <summary>
        /// A null style and an empty colour both fall back to white; the image helpers fill
        /// backgrounds with this colour.
        /// </summary>
        internal static Color GetBackgroundColor(StyleInfo styleInfo)
        {
            if (styleInfo != null && !styleInfo.BackgroundColor.IsEmpty)
                return styleInfo.BackgroundColor;

            return Color.White;
        }

        internal static bool IsRotated(PageItem pageItem)
        {
            // A null ContentAngle counts as 0, so only a set, non-zero angle counts as rotated.
            return ((pageItem.ContentAngle ?? 0) != 0);
        }

        /// <summary>
        /// Height of capital letters for the style's font: the font size times the typeface's
        /// CapsHeight ratio, enlarged by 1%.
        /// </summary>
        internal static float CalculateCharacterHeightFromStyle(StyleInfo styleInfo)
        {
            Typeface typeface = WpfHelper.TypefaceFromStyleInfo(styleInfo);
            return CalculateCharacterHeightFromFontSize(styleInfo.FontSize, typeface.CapsHeight);
        }

        internal static float CalculateCharacterHeightFromFontSize(double fontHeightPts, double capsHeight)
        {
            // Example: 10 points with a CapsHeight of 0.7 gives 7.07.
            return (float)(fontHeightPts*capsHeight * 1.01);
        }
    }
}
