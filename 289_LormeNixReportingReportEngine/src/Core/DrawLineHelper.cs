/*
 * Draws report border lines with GDI+ and computes the shifted endpoints needed for double borders
 * and mitred corners. DrawLine builds a pen and picks a dash style. For wide lines it sets start
 * and end caps through SetEndCaps and the two cached custom caps. For a wide Double border it
 * splits the width into thirds and draws two thin strokes whose endpoints come from
 * CalculateOuterPoints and CalculateInnerPoints. The Etp and Wpf point calculators and the
 * chamfered and scalloped extent methods produce comparable coordinates without drawing anything.
 * All edge-aware math keys off LineIntent and the two mitre flags, where the first flag governs
 * the start point and the second governs the end point.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using LormeNix.Reporting.Utilities.MathHelper;
using Point = System.Windows.Point;

namespace LormeNix.Reporting.ReportEngine.Core
{
    public static class DrawLineHelper
    {
        /// <summary>
        /// Says which side of a rectangle a segment forms. The point calculators use it to choose
        /// which axis moves outward or inward and which ends are lengthened or shortened. Line, the
        /// zero default, instead gets a plain perpendicular shift whose side depends on the
        /// segment's direction.
        /// </summary>
        public enum LineIntent
        {
            Line = 0,
            TopEdge,
            LeftEdge,
            RightEdge,
            BottomEdge
        }

        /// <summary>
        /// Backing cache for MitreEndCap1. It stays null until that property first builds the cap,
        /// which is then handed to every later pen that needs it.
        /// </summary>
        private static CustomLineCap _mitreEndCap1;
        /// <summary>
        /// Backing cache for MitreEndCap2, filled on first use in the same way as the first cap.
        /// </summary>
        private static CustomLineCap _mitreEndCap2;

        /// <summary>
        /// Strokes (x,y) to (x2,y2) with the given style. mitre affects the start point and mitre2
        /// the end point. The pen is created here and released in the finally block, so it is
        /// disposed even when a GDI+ call throws.
        /// </summary>
        public static void DrawLine(Graphics graphics, BorderStyleEnum borderStyle, float width, float x, float y, float x2, float y2, Color color, LineIntent intent, bool mitre, bool mitre2)
        {
            Pen pen = null;
            try
            {
                pen = new Pen(color, width);    
                // Double, None and any other style fall to the default case and get a solid pen. A
                // double border's look comes from the two separate strokes drawn below, not from a
                // dash pattern.
                switch (borderStyle)
                {
                    case BorderStyleEnum.Dashed:
                        pen.DashStyle = DashStyle.Dash;
                        break;
                    case BorderStyleEnum.Dotted:
                        pen.DashStyle = DashStyle.Dot;
                        break;
                    default:
                        pen.DashStyle = DashStyle.Solid;
                        break;
                }

                // Caps are only customised for widths above 1. Thinner pens keep their default
                // caps, because a mitre on a hairline would not be visible.
                if (width > 1)
                {
                    SetEndCaps(pen, intent, mitre, mitre2);
                }

                if (borderStyle == BorderStyleEnum.Double)
                {
                    if (width > 1)
                    {
                        // The width is split into three equal bands: outer stroke, gap, inner
                        // stroke. For example, width 3 gives offset 1. The outer stroke's centre
                        // moves 1 outward and covers -1.5 to -0.5 from the original centre. The
                        // inner stroke covers 0.5 to 1.5. The result leaves a 1-wide gap and keeps
                        // the total extent at 3.
                        var offset = width / 3;
                        // The pen is narrowed only after SetEndCaps has run. Both strokes then
                        // share this one pen.
                        pen.Width = offset;
                        double xAdjust, yAdjust, x2Adjust, y2Adjust;
                        // The outer stroke is lengthened by offset at both ends whatever the mitre
                        // flags are, so it reaches the outer corner of the box.
                        CalculateOuterPoints(x, y, x2, y2, offset, intent, out xAdjust, out yAdjust, out x2Adjust, out y2Adjust);
                        graphics.DrawLine(pen, (float)xAdjust, (float)yAdjust, (float)x2Adjust, (float)y2Adjust);

                        // The inner stroke is shifted to the other side of the centre line. It is
                        // shortened at mitred ends, so it meets the neighbouring edge's inner
                        // stroke instead of crossing it.
                        CalculateInnerPoints(x, y, x2, y2, offset, intent, mitre, mitre2, out xAdjust, out yAdjust, out x2Adjust, out y2Adjust);
                        graphics.DrawLine(pen, (float)xAdjust, (float)yAdjust, (float)x2Adjust, (float)y2Adjust);
                        // Returning here skips the single stroke below. The finally block still
                        // disposes the pen.
                        return;
                    }
                    
                }

                // Every non-double style reaches this line. So does a Double border at width 1 or
                // less, which is drawn as one solid line of the full width.
                graphics.DrawLine(pen, x, y, x2, y2);
            }
            finally
            {
                if (pen != null)
                {
                    pen.Dispose();
                }
            }
        }

        /// <summary>
        /// This method and the three after it each report whether one side of the style has any
        /// border at all. Every style other than None counts, so dashed, dotted and double borders
        /// all return true.
        /// </summary>
        public static bool MitreOnLeft(StyleInfo styleInfo)
        {
            return styleInfo.BStyleLeft != BorderStyleEnum.None;
        }

        public static bool MitreOnRight(StyleInfo styleInfo)
        {
            return styleInfo.BStyleRight != BorderStyleEnum.None;
        }
        
        public static bool MitreOnTop(StyleInfo styleInfo)
        {
            return styleInfo.BStyleTop != BorderStyleEnum.None;
        }
        
        public static bool MitreOnBottom(StyleInfo styleInfo)
        {
            return styleInfo.BStyleBottom != BorderStyleEnum.None;
        }

        /// <summary>
        /// Gives the outer stroke of a double line. With y growing downward, TopEdge moves up and
        /// BottomEdge moves down, LeftEdge moves left and RightEdge moves right. Each edge is
        /// lengthened by offset at both ends. For example, a top edge from (10,20) to (100,20) with
        /// offset 1 becomes (9,19) to (101,19). The lengthening works only when horizontal edges
        /// run left to right and vertical edges run top to bottom.
        /// </summary>
        public static void CalculateOuterPoints(double x, double y, double x2, double y2, double offset, LineIntent intent, out double xAdjust, out double yAdjust, out double x2Adjust, out double y2Adjust)
        {
            switch (intent)
            {
                case LineIntent.TopEdge:
                    xAdjust = x - offset;
                    yAdjust = y - offset;
                    x2Adjust = x2 + offset;
                    y2Adjust = y2 - offset;
                    break;
                case LineIntent.LeftEdge:
                    xAdjust = x - offset;
                    yAdjust = y - offset;
                    x2Adjust = x2 - offset;
                    y2Adjust = y2 + offset;
                    break;
                case LineIntent.RightEdge:
                    xAdjust = x + offset;
                    yAdjust = y - offset;
                    x2Adjust = x2 + offset;
                    y2Adjust = y2 + offset;
                    break;
                case LineIntent.BottomEdge:
                    xAdjust = x - offset;
                    yAdjust = y + offset;
                    x2Adjust = x2 + offset;
                    y2Adjust = y2 + offset;
                    break;
                // For a free Line the segment moves sideways by +offset along the normal computed
                // by CalculatePerpendicularAdjustments. Reversing the segment's direction
                // therefore moves it to the other side.
                default:
                    xAdjust = x;
                    yAdjust = y;
                    x2Adjust = x2;
                    y2Adjust = y2;
                    OffsetLineSegmentPerpendicular(offset, ref xAdjust, ref yAdjust, ref x2Adjust, ref y2Adjust);
                    break;
            }
            
        }

        /// <summary>
        /// Gives the inner stroke of a double line, shifted toward the box interior by offset. A
        /// mitred end is pulled in by offset and an unmitred end is pushed out by offset. For
        /// example, a top edge from (10,20) to (100,20) with offset 1 and both flags set gives
        /// (11,21) to (99,21). With neither flag set it gives (9,21) to (101,21).
        /// </summary>
        public static void CalculateInnerPoints(double x, double y, double x2, double y2, double offset, LineIntent intent, bool mitre, bool mitre2, out double xAdjust, out double yAdjust, out double x2Adjust, out double y2Adjust)
        {
            switch (intent)
            {
                case LineIntent.TopEdge:
                    xAdjust = mitre ? x + offset : x - offset;
                    yAdjust = y + offset;
                    x2Adjust = mitre2 ? x2 - offset : x2 + offset;
                    y2Adjust = y2 + offset;
                    break;
                case LineIntent.LeftEdge:
                    xAdjust = x + offset;
                    yAdjust = mitre ? y + offset : y - offset;
                    x2Adjust = x2 + offset;
                    y2Adjust = mitre2 ? y2 - offset : y2 + offset;
                    break;
                case LineIntent.RightEdge:
                    xAdjust = x - offset;                    
                    yAdjust = mitre ? y + offset : y - offset;
                    x2Adjust = x2 - offset;
                    y2Adjust = mitre2 ? y2 - offset : y2 + offset;
                    break;
                case LineIntent.BottomEdge:
                    xAdjust = mitre ? x + offset : x - offset;
                    yAdjust = y - offset;
                    x2Adjust = mitre2 ? x2 - offset : x2 + offset;
                    y2Adjust = y2 - offset;
                    break;
                default:
                    xAdjust = x;
                    yAdjust = y;
                    x2Adjust = x2;
                    y2Adjust = y2;
                    // The negative offset puts the inner stroke on the opposite side of the
                    // original segment from the outer stroke of CalculateOuterPoints, so the two
                    // strokes straddle it.
                    OffsetLineSegmentPerpendicular(-offset, ref xAdjust, ref yAdjust, ref x2Adjust, ref y2Adjust);
                    break;
            }
        }

        /// <summary>
        /// Does the same job as CalculateOuterPoints, but derives the shifts from the segment's
        /// direction instead of fixed axes. The first call gives the sideways shift, which is the
        /// normal scaled by offset. The second call takes the normal of that normal, which points
        /// backward along the segment.
        /// </summary>
        public static void CalculateOuterPointsEtp(double x, double y, double x2, double y2, double offset, LineIntent intent, out double xAdjust, out double yAdjust, out double x2Adjust, out double y2Adjust)
        {
            double xAdjust2, yAdjust2;
            // (xAdjust2, yAdjust2) equals offset*(-sin, cos) of the segment's angle. For (10,20)
            // to (100,20) with offset 1 this is (0,1).
            CalculatePerpendicularAdjustments(offset, x, y, x2, y2, out xAdjust2, out yAdjust2);

            double endCapAdjustX, endCapAdjustY;
            // This vector is the normal of the first shift, which always equals -|offset| times
            // the segment's unit direction. For the example above it is (-1,0). A zero offset
            // makes the second segment zero-length, so this division yields NaN.
            CalculatePerpendicularAdjustments(offset, x, y, x + xAdjust2, y + yAdjust2, out endCapAdjustX, out endCapAdjustY);

            switch (intent)
            {
                // Top and right edges take +shift and left and bottom edges take -shift. Every
                // case moves the start back and the end forward by offset. For example, the top
                // edge (10,20) to (100,20) with offset 1 gives (9,21) to (101,21).
                case LineIntent.TopEdge:
                    xAdjust = x + xAdjust2 + endCapAdjustX;
                    yAdjust = y + yAdjust2 + endCapAdjustY;
                    x2Adjust = x2 + xAdjust2 - endCapAdjustX;
                    y2Adjust = y2 + yAdjust2 - endCapAdjustY;
                    break;
                case LineIntent.LeftEdge:
                    xAdjust = x - xAdjust2 + endCapAdjustX;
                    yAdjust = y - yAdjust2 + endCapAdjustY;
                    x2Adjust = x2 - xAdjust2 - endCapAdjustX;
                    y2Adjust = y2 - yAdjust2 - endCapAdjustY;
                    break;
                case LineIntent.RightEdge:
                    xAdjust = x + xAdjust2 + endCapAdjustX;
                    yAdjust = y + yAdjust2 + endCapAdjustY;
                    x2Adjust = x2 + xAdjust2 - endCapAdjustX;
                    y2Adjust = y2 + yAdjust2 - endCapAdjustY;
                    break;
                case LineIntent.BottomEdge:
                    xAdjust = x - xAdjust2 + endCapAdjustX;
                    yAdjust = y - yAdjust2 + endCapAdjustY;
                    x2Adjust = x2 - xAdjust2 - endCapAdjustX;
                    y2Adjust = y2 - yAdjust2 - endCapAdjustY;
                    break;
                default:
                    xAdjust = x;
                    yAdjust = y;
                    x2Adjust = x2;
                    y2Adjust = y2;
                    OffsetLineSegmentPerpendicular(offset, ref xAdjust, ref yAdjust, ref x2Adjust, ref y2Adjust);
                    break;
            }
        }

        /// <summary>
        /// Inner counterpart of CalculateOuterPointsEtp. Each edge uses the opposite sideways sign
        /// from the outer version, so the two strokes straddle the line. Mitred ends are pulled in
        /// along the segment and unmitred ends are pushed out.
        /// </summary>
        public static void CalculateInnerPointsEtp(double x, double y, double x2, double y2, double offset, LineIntent intent, bool mitre, bool mitre2, out double xAdjust, out double yAdjust, out double x2Adjust, out double y2Adjust)
        {
            double xAdjust2, yAdjust2;
            CalculatePerpendicularAdjustments(offset, x, y, x2, y2, out xAdjust2, out yAdjust2);

            double endCapAdjustX, endCapAdjustY;
            CalculatePerpendicularAdjustments(offset, x, y, x + xAdjust2, y + yAdjust2, out endCapAdjustX, out endCapAdjustY);

            switch (intent)
            {
                case LineIntent.TopEdge:
                    // For the top edge (10,20) to (100,20) with offset 1, a mitred start becomes
                    // (11,19) and an unmitred start becomes (9,19). A mitred end becomes (99,19)
                    // and an unmitred end becomes (101,19).
                    if (mitre)
                    {
                        xAdjust = x - xAdjust2 - endCapAdjustX;
                        yAdjust = y - yAdjust2 - endCapAdjustY;
                    }
                    else
                    {
                        xAdjust = x - xAdjust2 + endCapAdjustX;
                        yAdjust = y - yAdjust2 + endCapAdjustY;
                    }

                    if (mitre2)
                    {
                        x2Adjust = x2 - xAdjust2 + endCapAdjustX;
                        y2Adjust = y2 - yAdjust2 + endCapAdjustY;
                    }
                    else
                    {
                        x2Adjust = x2 - xAdjust2 - endCapAdjustX;
                        y2Adjust = y2 - yAdjust2 - endCapAdjustY;
                    }
                    break;
                case LineIntent.LeftEdge:
                    if (mitre)
                    {
                        xAdjust = x + xAdjust2 - endCapAdjustX;
                        yAdjust = y + yAdjust2 - endCapAdjustY;
                    }
                    else
                    {
                        xAdjust = x + xAdjust2 + endCapAdjustX;
                        yAdjust = y + yAdjust2 + endCapAdjustY;
                    }

                    if (mitre2)
                    {
                        x2Adjust = x2 + xAdjust2 + endCapAdjustX;
                        y2Adjust = y2 + yAdjust2 + endCapAdjustY;
                    }
                    else
                    {
                        x2Adjust = x2 + xAdjust2 - endCapAdjustX;
                        y2Adjust = y2 + yAdjust2 - endCapAdjustY;
                    }
                    break;
                case LineIntent.RightEdge:
                    if (mitre)
                    {
                        xAdjust = x - xAdjust2 - endCapAdjustX;
                        yAdjust = y - yAdjust2 - endCapAdjustY;
                    }
                    else
                    {
                        xAdjust = x - xAdjust2 + endCapAdjustX;
                        yAdjust = y - yAdjust2 + endCapAdjustY;
                    }

                    if (mitre2)
                    {
                        x2Adjust = x2 - xAdjust2 + endCapAdjustX;
                        y2Adjust = y2 - yAdjust2 + endCapAdjustY;
                    }
                    else
                    {
                        x2Adjust = x2 - xAdjust2 - endCapAdjustX;
                        y2Adjust = y2 - yAdjust2 - endCapAdjustY;
                    }
                    break;
                case LineIntent.BottomEdge:
                    if (mitre)
                    {
                        xAdjust = x + xAdjust2 - endCapAdjustX;
                        yAdjust = y + yAdjust2 - endCapAdjustY;
                    }
                    else
                    {
                        xAdjust = x + xAdjust2 + endCapAdjustX;
                        yAdjust = y + yAdjust2 + endCapAdjustY;
                    }

                    if (mitre2)
                    {
                        x2Adjust = x2 + xAdjust2 + endCapAdjustX;
                        y2Adjust = y2 + yAdjust2 + endCapAdjustY;
                    }
                    else
                    {
                        x2Adjust = x2 + xAdjust2 - endCapAdjustX;
                        y2Adjust = y2 + yAdjust2 - endCapAdjustY;
                    }
                    break;
                default:
                    xAdjust = x;
                    yAdjust = y;
                    x2Adjust = x2;
                    y2Adjust = y2;
                    // Free lines move by -offset, the opposite side from the default case of
                    // CalculateOuterPointsEtp.
                    OffsetLineSegmentPerpendicular(-offset, ref xAdjust, ref yAdjust, ref x2Adjust, ref y2Adjust);
                    break;
            }
        }

        /// <summary>
        /// Matches CalculateOuterPoints for top and bottom edges. The left and right edges differ:
        /// a mitred end keeps its original y instead of being lengthened by offset. The flags are
        /// used only for those two intents.
        /// </summary>
        public static void CalculateOuterPointsWpf(double x, double y, double x2, double y2, double offset, LineIntent intent, bool mitre, bool mitre2, out double xAdjust, out double yAdjust, out double x2Adjust, out double y2Adjust)
        {
            switch (intent)
            {
                case LineIntent.TopEdge:
                    xAdjust = x - offset;
                    yAdjust = y - offset;
                    x2Adjust = x2 + offset;
                    y2Adjust = y2 - offset;
                    break;
                case LineIntent.LeftEdge:
                    xAdjust = x - offset;
                    yAdjust = mitre ? y : y - offset;
                    x2Adjust = x2 - offset;
                    y2Adjust = mitre2 ? y2 : y2 + offset;
                    break;
                case LineIntent.RightEdge:
                    xAdjust = x + offset;
                    yAdjust = mitre ? y : y - offset;
                    x2Adjust = x2 + offset;
                    y2Adjust = mitre2 ? y2 : y2 + offset;
                    break;
                case LineIntent.BottomEdge:
                    xAdjust = x - offset;
                    yAdjust = y + offset;
                    x2Adjust = x2 + offset;
                    y2Adjust = y2 + offset;
                    break;
                default:
                    xAdjust = x;
                    yAdjust = y;
                    x2Adjust = x2;
                    y2Adjust = y2;
                    OffsetLineSegmentPerpendicular(offset, ref xAdjust, ref yAdjust, ref x2Adjust, ref y2Adjust);
                    break;
            }
        }

        /// <summary>
        /// Matches CalculateInnerPoints for top and bottom edges. On the left and right edges a
        /// mitred end is pulled in by twice the offset. For example, y from 20 to 80 with offset 1
        /// and both flags set gives 22 to 78.
        /// </summary>
        public static void CalculateInnerPointsWpf(double x, double y, double x2, double y2, double offset, LineIntent intent, bool mitre, bool mitre2, out double xAdjust, out double yAdjust, out double x2Adjust, out double y2Adjust)
        {
            switch (intent)
            {
                case LineIntent.TopEdge:
                    xAdjust = mitre ? x + offset : x - offset;
                    yAdjust = y + offset;
                    x2Adjust = mitre2 ? x2 - offset : x2 + offset;
                    y2Adjust = y2 + offset;
                    break;
                case LineIntent.LeftEdge:
                    xAdjust = x + offset;
                    yAdjust = mitre ? y + offset * 2 : y - offset;
                    x2Adjust = x2 + offset;
                    y2Adjust = mitre2 ? y2 - offset * 2 : y2 + offset;
                    break;
                case LineIntent.RightEdge:
                    xAdjust = x - offset;                    
                    yAdjust = mitre ? y + offset * 2 : y - offset;
                    x2Adjust = x2 - offset;
                    y2Adjust = mitre2 ? y2 - offset * 2 : y2 + offset;
                    break;
                case LineIntent.BottomEdge:
                    xAdjust = mitre ? x + offset : x - offset;
                    yAdjust = y - offset;
                    x2Adjust = mitre2 ? x2 - offset : x2 + offset;
                    y2Adjust = y2 - offset;
                    break;
                default:
                    xAdjust = x;
                    yAdjust = y;
                    x2Adjust = x2;
                    y2Adjust = y2;
                    OffsetLineSegmentPerpendicular(-offset, ref xAdjust, ref yAdjust, ref x2Adjust, ref y2Adjust);
                    break;
            }
        }

        /// <summary>
        /// Moves both endpoints toward each other along the segment by offset, so a positive offset
        /// shortens the segment by 2*offset and a negative offset lengthens it.
        /// </summary>
        public static void OffsetPointsAlongLine(double offset, ref double x1, ref double y1, ref double x2, ref double y2)
        {
            double deltaX = x2 - x1;
            double deltaY = y2 - y1;
            
            double hypotenuse = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
            // A zero-length segment has no direction and is left unchanged.
            if (hypotenuse != 0)
            {
                // check if we have a vertical line
                if (Tolerance.IsNearEqual(deltaX, 0, 0.1))
                {
                    // When Tolerance.IsNearEqual treats deltaX as zero within 0.1, only the y
                    // values move, each toward the other end. Any small x drift is ignored rather
                    // than mixed into the step.
                    y1 += deltaY < 0 ? -offset : offset;
                    y2 -= deltaY < 0 ? -offset : offset;
                }
                else if (Tolerance.IsNearEqual(deltaY, 0, 0.1))
                {
                    // The near-horizontal case works the same way on x alone.
                    x1 += deltaX < 0 ? -offset : offset;
                    x2 -= deltaX < 0 ? -offset : offset;
                }
                else
                {
                    // For the general case, take (0,0) to (3,4) with offset 1. The hypotenuse is
                    // 5, so cos is 0.6 and sin is 0.8, and the points become (0.6,0.8) and
                    // (2.4,3.2).
                    double sinTheta = deltaY / hypotenuse;
                    double cosTheta = deltaX / hypotenuse;

                    double offsetHorizontal = offset * cosTheta;
                    double offsetVertical = offset * sinTheta;

                    x1 += offsetHorizontal;
                    y1 += offsetVertical;
                    x2 -= offsetHorizontal;
                    y2 -= offsetVertical;
                }
            }
        }
    
        /// <summary>
        /// Assigned to the inner out points when the extent methods describe a single line.
        /// </summary>
        static Point _zeroPoint = new Point(0, 0);
        /// <summary>
        /// Roughly 0.7071, used to scale the double top and bottom adjustments in the chamfered
        /// extents.
        /// </summary>
        public readonly static double Sin45 = Math.Sin(Math.PI / 4);

        /// <summary>
        /// gets the params necessary to determine border extents for a chamfered line
        /// </summary>
        public static bool GetChamferedLineBorderExtents(StyleInfo styleInfo,
                                                         double x, double top, double bottom, 
                                                         double offset, double extraTopOffset, double extraBottomOffset, 
                                                         BorderStyleEnum lineStyle, double lineWidth, double topWidth, double bottomWidth, 
                                                         bool isRightEdge,
                                                         out Point outerTop, out Point outerBottom, out Point innerTop, out Point innerBottom)
        {
            // Computes the vertical reach of a side border at x running from top to bottom. For a
            // wide Double side border it returns two parallel pairs and true. Otherwise it returns
            // one pair and false. How far each end reaches depends on whether the top or bottom
            // border is itself a wide Double.
            if (lineStyle == BorderStyleEnum.Double && lineWidth > 1)
            {
                // dir is +1 for a right edge and -1 otherwise. The outer pair therefore moves away
                // from the box interior on either side.
                double dir = isRightEdge ? 1 : -1;
                // As in DrawLine, each stroke's centre sits a third of the line width from x. For
                // example, lineWidth 6 puts the outer stroke at x±2 and the inner stroke at x∓2.
                double offsetSincePWillDrawInnerHalf = lineWidth / 3;
                // outer points
                if (styleInfo.BStyleTop == BorderStyleEnum.Double && topWidth > 1)
                {
                    // With topWidth 6 the factor topWidth/6 is 1. The outer top is about 0.2929
                    // above top+offset, because Sin45-1 is negative. The inner top is about 0.7071
                    // below it.
                    outerTop = new Point(x + dir * offsetSincePWillDrawInnerHalf, top + offset + (topWidth / 6) * (Sin45 - 1));
                    innerTop = new Point(x - dir * offsetSincePWillDrawInnerHalf, top + offset + (topWidth / 6) * Sin45);
                }
                else
                {
                    // extraTopOffset is used only when the top border is not a wide Double. The
                    // inner and outer strokes then start at the same y.
                    outerTop = new Point(x + dir * offsetSincePWillDrawInnerHalf, top + offset + extraTopOffset);

                    innerTop = new Point(x - dir * offsetSincePWillDrawInnerHalf, top + offset + extraTopOffset);
                }
                 if (styleInfo.BStyleBottom == BorderStyleEnum.Double && bottomWidth > 1)
                {
                    // Mirrors the top: subtracting a negative term puts the outer bottom slightly
                    // below bottom-offset, while the inner bottom ends about
                    // 0.7071*(bottomWidth/6) above it.
                    outerBottom = new Point(x + dir * offsetSincePWillDrawInnerHalf, bottom - offset - (bottomWidth / 6) * (Sin45 - 1));
                    innerBottom = new Point(x - dir * offsetSincePWillDrawInnerHalf, bottom - offset - (bottomWidth / 6) * Sin45);
                }
                else
                {
                    outerBottom = new Point(x + dir * offsetSincePWillDrawInnerHalf, bottom - offset - extraBottomOffset);

                    innerBottom = new Point(x - dir * offsetSincePWillDrawInnerHalf, bottom - offset - extraBottomOffset);
                }
                // True tells the caller that innerTop and innerBottom hold real coordinates.
                return true;
            }
            else
            {
                // Single-line branch: one stroke at x, with the same top and bottom reach rules as
                // the outer stroke above.
                if (styleInfo.BStyleTop == BorderStyleEnum.Double && topWidth > 1)
                {
                    outerTop = new Point(x, top + offset + (topWidth / 6) * (Sin45 - 1));
                }
                else
                {
                    outerTop = new Point(x, top + offset + extraTopOffset);
                }
                if (styleInfo.BStyleBottom == BorderStyleEnum.Double && bottomWidth > 1)
                {
                    outerBottom = new Point(x, bottom - offset - (bottomWidth / 6) * (Sin45 - 1));
                }
                else
                {
                    outerBottom = new Point(x, bottom - offset - extraBottomOffset);

                }
                // Out parameters must be assigned, so the inner points get (0,0). The false result
                // marks that only the outer pair describes the line.
                innerTop = _zeroPoint;
                innerBottom = _zeroPoint;
                return false;
            }
        }

        /// <summary>
        /// gets the params necessary to determine border extents for a scalloped line
        /// </summary>
        public static bool GetScallopedLineBorderExtents(StyleInfo styleInfo,
                                                         double x, double top, double bottom, 
                                                         double offset, 
                                                         BorderStyleEnum lineStyle, double lineWidth, double topWidth, double bottomWidth, 
                                                         bool isRightEdge,
                                                         out Point outerTop, out Point outerBottom, out Point innerTop, out Point innerBottom)
        {
            // Scalloped counterpart of the chamfered method with the same dir and third-width
            // spacing. The ends are placed by fixed fractions of the top or bottom width instead
            // of the Sin45 terms and extra offsets.
            if (lineStyle == BorderStyleEnum.Double && lineWidth > 1)
            {
                double dir = isRightEdge ? 1 : -1;
                double offsetSincePWillDrawInnerHalf = lineWidth / 3;
                // outer points
                if (styleInfo.BStyleTop == BorderStyleEnum.Double && topWidth > 1)
                {
                    // With topWidth 6, the outer top is 1 above top+offset and the inner top is 3
                    // below it.
                    outerTop = new Point(x + dir * offsetSincePWillDrawInnerHalf, top + offset - topWidth / 6);
                    innerTop = new Point(x - dir * offsetSincePWillDrawInnerHalf, top + offset + topWidth / 2);
                }
                else
                {
                    // When the top is not a wide Double, both strokes start half the top width
                    // below top+offset. For example, topWidth 4 gives +2.
                    outerTop = new Point(x + dir * offsetSincePWillDrawInnerHalf, top + offset + topWidth / 2);
                    innerTop = new Point(x - dir * offsetSincePWillDrawInnerHalf, top + offset + topWidth / 2);
                }
                 if (styleInfo.BStyleBottom == BorderStyleEnum.Double && bottomWidth > 1)
                {
                    // Mirrors the top: the outer bottom reaches a sixth of the width past
                    // bottom-offset and the inner bottom stops half the width short of it.
                    outerBottom = new Point(x + dir * offsetSincePWillDrawInnerHalf, bottom - offset + bottomWidth / 6);
                    innerBottom = new Point(x - dir * offsetSincePWillDrawInnerHalf, bottom - offset - bottomWidth / 2);
                }
                else
                {
                    outerBottom = new Point(x + dir * offsetSincePWillDrawInnerHalf, bottom - offset - bottomWidth / 2);
                    innerBottom = new Point(x - dir * offsetSincePWillDrawInnerHalf, bottom - offset - bottomWidth / 2);
                }
                // True tells the caller that the inner points are filled.
                return true;
            }
            else
            {
                if (styleInfo.BStyleTop == BorderStyleEnum.Double && topWidth > 1)
                {
                    outerTop = new Point(x, top + offset - topWidth / 6);
                }
                else
                {
                    outerTop = new Point(x, top + offset + topWidth / 2);
                }
                if (styleInfo.BStyleBottom == BorderStyleEnum.Double && bottomWidth > 1)
                {
                    // The single-line case reuses the outer-stroke rules for a wide Double top or
                    // bottom.
                    outerBottom = new Point(x, bottom - offset + bottomWidth / 6);
                }
                else
                {
                    outerBottom = new Point(x, bottom - offset - bottomWidth / 2);
                }
                // The inner points are set to (0,0) and false is returned, as in the chamfered
                // method.
                innerTop = _zeroPoint;
                innerBottom = _zeroPoint;
                return false;
            }
        }

        /// <summary>
        /// Chooses the caps for the wide pen in DrawLine. Unmitred ends and free Line segments get
        /// square caps. Mitred edge ends get one of the two custom caps.
        /// </summary>
        private static void SetEndCaps(Pen p, LineIntent intent, bool mitre, bool mitre2)
        {
            if (mitre)
            {
                switch (intent)
                {
                    default:
                        p.StartCap = LineCap.Square;
                        break;
                    // At the start point, right and top edges use MitreEndCap2 and left and bottom
                    // edges use MitreEndCap1.
                    case LineIntent.RightEdge:
                    case LineIntent.TopEdge:
                        p.CustomStartCap = MitreEndCap2;
                        break;
                    case LineIntent.LeftEdge:
                    case LineIntent.BottomEdge:
                        p.CustomStartCap = MitreEndCap1;
                        break;
                }
            }
            else
            {
                p.StartCap = LineCap.Square;
            }

            if (mitre2)
            {
                // The end point reverses the start pairing, so the two custom caps are swapped
                // relative to the start.
                switch (intent)
                {
                    default:
                        p.EndCap = LineCap.Square;
                        break;
                    case LineIntent.TopEdge:
                    case LineIntent.RightEdge:
                        p.CustomEndCap = MitreEndCap1;
                        break;
                    case LineIntent.BottomEdge:
                    case LineIntent.LeftEdge:
                        p.CustomEndCap = MitreEndCap2;
                        break;
                }
            }
            else
            {
                p.EndCap = LineCap.Square;
            }
        }

        /// <summary>
        /// Builds the cap once on first read and caches it in _mitreEndCap1. The stroke path holds
        /// two tiny separate figures, one near (0,-0.5) and one near (0.5,0). Custom-cap
        /// coordinates are in units of the pen width.
        /// </summary>
        private static CustomLineCap MitreEndCap1
        {
            get
            {
                if (_mitreEndCap1 == null)
                {
                    var capPoints = new PointF[]
                                    {
                                        new PointF(0f, -0.5f),
                                        new PointF(0f, -0.501f)
                                    };

                    var linePoints = new PointF[]
                                        {
                                            new PointF(0.5f, 0f),
                                            new PointF(0.501f, 0f)
                                        };
                    var path = new GraphicsPath();
                    path.AddLines(capPoints);
                    // StartFigure keeps the second pair of points from being joined to the first,
                    // so the path consists of two disconnected short strokes.
                    path.StartFigure();
                    path.AddLines(linePoints);

                    // There is no fill path, only the stroke path. The base cap is Triangle and
                    // the base inset is 0.5.
                    _mitreEndCap1 = new CustomLineCap(null, path, LineCap.Triangle, .5f);
                    _mitreEndCap1.SetStrokeCaps(LineCap.Triangle, LineCap.Flat);
                }
                return _mitreEndCap1;
            }
        }

        /// <summary>
        /// Built and cached like MitreEndCap1, except that the second figure sits at negative x.
        /// That makes this cap the mirror image of the first.
        /// </summary>
        private static CustomLineCap MitreEndCap2
        {
            get
            {
                if (_mitreEndCap2 == null)
                {
                    var capPoints = new PointF[]
                                        {
                                            new PointF(0f, -0.5f),
                                            new PointF(0f, -0.501f)
                                        };

                    var linePoints = new PointF[]
                                        {
                                            new PointF(-0.5f, 0f),
                                            new PointF(-0.501f, 0f)
                                        };
                    var path = new GraphicsPath();
                    path.AddLines(capPoints);
                    path.StartFigure();
                    path.AddLines(linePoints);

                    _mitreEndCap2 = new CustomLineCap(null, path, LineCap.Triangle, .5f);
                    _mitreEndCap2.SetStrokeCaps(LineCap.Triangle, LineCap.Flat);
                }
                return _mitreEndCap2;
            }
        }

        /// <summary>
        /// Modify the line segment x1,y1 -> x2,y2 in place by "offset" pixels perpendicular to the line
        /// </summary>
        private static void OffsetLineSegmentPerpendicular(double offset, ref double x1, ref double y1, ref double x2, ref double y2)
        {
            double adjustX, adjustY;
            // Both endpoints get the same shift vector, so the segment keeps its length and
            // direction. For example, (0,0) to (10,0) with offset 2 becomes (0,2) to (10,2), and
            // offset -2 gives (0,-2) to (10,-2).
            CalculatePerpendicularAdjustments(offset, x1, y1, x2, y2, out adjustX, out adjustY);
            
            x1 += adjustX;
            y1 += adjustY;

            x2 += adjustX;
            y2 += adjustY;
        }

        /// <summary>
        /// Calculate the amount a coordinate along the given line would be adjusted if it were to be offset "offset" pixels perpendicular to the line
        /// </summary>
        private static void CalculatePerpendicularAdjustments(double offset, double x1, double y1, double x2, double y2, out double adjustX, out double adjustY)
        {
            // For example, (0,0) to (3,4) with offset 5 gives sin 0.8 and cos 0.6, so the shift is
            // (-4,3). That vector is the direction rotated by a quarter turn and scaled to length
            // |offset|.
            double deltaX = x2 - x1;
            double deltaY = y2 - y1;

            // A zero-length segment makes the hypotenuse 0, so sinTheta and cosTheta become NaN
            // and so does every adjusted coordinate.
            double hypotenuse = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
            double sinTheta = deltaY / hypotenuse;
            double cosTheta = deltaX / hypotenuse;

            // Negating sin and swapping it with cos rotates the unit direction by 90 degrees. A
            // positive offset sends left-to-right segments toward larger y.
            adjustX = offset * sinTheta * -1;
            adjustY = offset * cosTheta;
        }
    }
}
