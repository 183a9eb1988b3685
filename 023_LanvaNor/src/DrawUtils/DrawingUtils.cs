/*
 * Maps support and load positions of a horizontal member onto normalized drawing stages, and
 * paints diagram elements (loads, tags, slopes, openings, pockets, components and dimensions) onto
 * a PdfSharpCore XGraphics surface. The location helpers rest on GetRelativeSystemLength, which
 * widens the member length by end-bearing space and accessory fractions. GetRelativeLocation,
 * GetAbsoluteLocation and the row-counting methods use it to convert between member units and
 * stage fractions or stage units. Several drawing methods delegate to shared helpers such as
 * createArrow, DrawArrowFBColumn, DrawOpeningZoneTag and RectangleAfterRotation, and all of them
 * use the static pens, brushes, fonts and page width declared at the end of the class. Methods
 * that rotate the canvas save the graphics state first and restore it afterwards, and those that
 * change standardPen's color or width put the old value back before returning.
 */
using QualaRio.Utils;
using LanvaNor.Properties;
using LanvaNor.Resources;
using LanvaNor.Utils;
using AlveRen;
using RenteVio;
using BCUnits;
using PdfSharpCore.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace LanvaNor.DrawUtils
{
    /// <summary>
    /// Holds no per-call state; the only shared objects are the static readonly pens, brushes and
    /// fonts, whose references never change, though standardPen's color and width are altered
    /// during some calls.
    /// </summary>
    public static class DrawingUtils
    {
        #region public methods
        /// <summary>
        /// Converts a position in member units, measured from the member start, into a 0..1
        /// fraction of the drawn stage. The start accessory width is added so that member position
        /// 0 lands after the accessory, then the sum is divided by the widened system length. With
        /// no supports the two helpers fall back to 0 and payload.length, so length 100 and
        /// dLocation 25 give 0.25.
        /// </summary>
        public static double GetRelativeLocation(HorizontalMemberPayloadDTO payload, double dLocation)
        {
            return (dLocation + GetStartAccessoryRelativeWidth(payload)) / GetRelativeSystemLength(payload);
        }

        /// <summary>
        /// The inverse of the scaling in GetRelativeLocation, mapped onto a stage of stageLength
        /// drawing units. It subtracts the start accessory width without scaling it by the stage.
        /// </summary>
        public static double GetAbsoluteLocation(HorizontalMemberPayloadDTO payload, double stageLength, double dLocation)
        {
            // Example with no supports: stageLength 500, system length 100 and dLocation 250 give
            // 250 / 500 * 100 - 0 = 50 member units. Points that lie inside the start accessory
            // come out negative.
            return dLocation / stageLength * GetRelativeSystemLength(payload) - GetStartAccessoryRelativeWidth(payload);
        }

        /// <summary>
        /// Returns the member length widened so that a stage covering it also fits the end
        /// supports' extra space. A long bearing at either end adds its space adjustment directly.
        /// Other end supports instead reserve a fraction of the whole result, which is why those
        /// fractions are subtracted from 1 in the divisor rather than added to the length. Only the
        /// first and last support are examined, and only when they pass BearingUtils.IsStart or
        /// IsEnd respectively.
        /// </summary>
        public static double GetRelativeSystemLength(HorizontalMemberPayloadDTO payload)
        {
            double systemLength = payload.length;
            // With no supports the raw length is the system length; the code below reads
            // supportColl[0], which needs at least one entry.
            if (payload.supportColl.Count == 0)
            {
                return systemLength;
            }

            double startBearingSpaceAdjustmentWidth = 0, startAccessoryRelativeWidth = 0;
            double endBearingSpaceAdjustmentWidth = 0, endAccessoryRelativeWidth = 0;

            // increase system length and account for an accessory width
            var firstSupport = payload.supportColl[0];
            if (BearingUtils.IsStart(firstSupport))
            {
                double firstSupportWidth = firstSupport.supportLength;
                // The space adjustment is how much the support's nominal length exceeds its
                // occupied span end - start. Rounding to 5 decimals keeps floating-point noise
                // from producing tiny nonzero widths. Example: supportLength 4, start 0 and end 3
                // give 1.
                double spaceAdustmentWidth = Math.Round(firstSupport.supportLength - (firstSupport.end - firstSupport.start), 5);
                startBearingSpaceAdjustmentWidth = IsLongBearing(firstSupport) ? spaceAdustmentWidth : 0.0d;
                // For a bearing that is not long, the adjustment becomes a stage fraction: its 1%
                // or 2% support width scaled by the share of supportLength that the adjustment
                // takes. Continuing the example with a BEARING, 0.02 * 1 / 4 = 0.005. A zero
                // supportLength is tested first so the division never runs on it.
                startAccessoryRelativeWidth = IsLongBearing(firstSupport) || firstSupportWidth == 0.0d ? 0.0d : GetSupportWidthPercent(firstSupport) * spaceAdustmentWidth / firstSupportWidth;
            }

            // increase system length and account for an accessory width
            var lastSupport = payload.supportColl.Last();
            // Unlike the start test, the end test needs the member length. With a single support,
            // firstSupport and lastSupport are the same entry, so if it passes both tests its
            // adjustments enter both the start and the end terms.
            if (BearingUtils.IsEnd(lastSupport, systemLength))
            {
                double lastSupportWidth = lastSupport.supportLength;
                double spaceAdustmentWidth = Math.Round(lastSupport.supportLength - (lastSupport.end - lastSupport.start), 5);
                endBearingSpaceAdjustmentWidth = IsLongBearing(lastSupport) ? spaceAdustmentWidth : 0.0d;
                endAccessoryRelativeWidth = IsLongBearing(lastSupport) || lastSupportWidth == 0.0d ? 0.0d : GetSupportWidthPercent(lastSupport) * spaceAdustmentWidth / lastSupportWidth;
            }

            // Long-bearing adjustments extend the numerator, while accessory fractions shrink the
            // divisor so that they end up as that share of the result. Example: length 100 with
            // only the start fraction 0.005 gives 100 / 0.995 = 100.5025, of which 0.5025 is the
            // accessory and 100 remains for the member.
            return (systemLength + startBearingSpaceAdjustmentWidth + endBearingSpaceAdjustmentWidth) / (1 - startAccessoryRelativeWidth - endAccessoryRelativeWidth);
        }

        /// <summary>
        /// Share of the stage taken by the start accessory. It is 0 when there are no supports or
        /// the first support is not a start support. The value is GetAccessoryRelativeWidth divided
        /// by the system length, so in the running example 0.50251 / 100.5025 is about 0.005.
        /// </summary>
        public static double GetStartAccessoryWidthPercent(HorizontalMemberPayloadDTO payload)
        {
            if (payload.supportColl.Count == 0 || BearingUtils.IsStart(payload.supportColl[0]) == false)
            {
                return 0.0d;
            }

            return GetAccessoryWidthPercent(payload, payload.supportColl[0]);
        }

        /// <summary>
        /// Mirror of the start case for the last support; the end test is checked against
        /// payload.length.
        /// </summary>
        public static double GetEndAccessoryWidthPercent(HorizontalMemberPayloadDTO payload)
        {
            if (payload.supportColl.Count == 0 || BearingUtils.IsEnd(payload.supportColl.Last(), payload.length) == false)
            {
                return 0.0d;
            }

            return GetAccessoryWidthPercent(payload, payload.supportColl.Last());
        }


        /// <summary>
        /// Returns the 0..1 stage position of a support's reference point. The reference side comes
        /// from forcePosition when that is not Default, and from the support otherwise. A Default
        /// reference becomes Right for start supports and Left for end supports, and stays Default
        /// for supports in between, which then receive no edge offset. bIsFirstBearing only matters
        /// for Center references, where it picks the right edge for the first bearing and the left
        /// edge otherwise.
        /// </summary>
        public static double GetRelativeReferenceLocation(HorizontalMemberPayloadDTO payload, Support support, bool bIsFirstBearing, Support.PositionReferenceEnum forcePosition = Support.PositionReferenceEnum.Default)
        {
            bool bIsVirtual = !support.bVisible;
            bool bIsStart = BearingUtils.IsStart(support);
            bool bIsEnd = BearingUtils.IsEnd(support, payload.length);

            Support.PositionReferenceEnum support_posRef = support.positionReference;
            if (forcePosition != Support.PositionReferenceEnum.Default)
            {
                support_posRef = forcePosition;
            }
            if (support_posRef == Support.PositionReferenceEnum.Default)
            {
                if (bIsStart)
                {
                    support_posRef = Support.PositionReferenceEnum.Right;
                }
                else if (bIsEnd)
                {
                    support_posRef = Support.PositionReferenceEnum.Left;
                }
            }

            // Invisible supports at either end snap to the stage ends without any width, so the
            // reference resolution above has no effect on them.
            if (bIsStart && bIsVirtual)
            {
                return 0;
            }

            if (bIsEnd && bIsVirtual)
            {
                return 1;
            }

            // Width as a stage fraction: normally 0.01 or 0.02, but a long bearing uses its real
            // supportLength over the system length, matching GetRelativeSupportWidth.
            double relativeSupportWidth = GetSupportWidthPercent(support);
            if (IsLongBearing(support))
            {
                relativeSupportWidth = support.supportLength / GetRelativeSystemLength(payload);
            }

            double len = 0;
            // The base position is the support center. An end support is taken to sit flush with
            // the stage end, so its center is half a width in; other supports map the midpoint of
            // start and end through GetRelativeLocation. Example: a start BEARING that is not long
            // has width 0.02 and center 0.01.
            if (bIsStart)
            {
                len = relativeSupportWidth / 2; // relative
            }
            else if (bIsEnd)
            {
                len = 1 - relativeSupportWidth / 2;
            }
            else
            {
                // Start and end are narrowed to float before averaging, so the midpoint carries
                // single-precision rounding.
                len = GetRelativeLocation(payload, ((float)support.start + (float)support.end) / 2);
            }

            // calc distance to left (if support_posRef is RIGHT then left-sided parameters)
            if (support_posRef == Support.PositionReferenceEnum.Right || support_posRef == Support.PositionReferenceEnum.Center && !bIsFirstBearing)
            {
                len -= relativeSupportWidth / 2; // relative
            }
            // support posRef is left
            else if (support_posRef == Support.PositionReferenceEnum.Left || support_posRef == Support.PositionReferenceEnum.Center && bIsFirstBearing)
            {
                // support LL is center + half-width
                len += relativeSupportWidth / 2; // relative
            }

            return len;
        }

        /// <summary>
        /// Applies the same width rule that GetRelativeReferenceLocation uses, so callers can draw
        /// the support at the width its reference point assumes.
        /// </summary>
        public static double GetRelativeSupportWidth(HorizontalMemberPayloadDTO payload, Support support)
        {
            if (IsLongBearing(support))
            {
                return support.supportLength / GetRelativeSystemLength(payload);
            }

            return GetSupportWidthPercent(support);
        }

        /// <summary>
        /// A support counts as long only when it is a BEARING and its span end - start exceeds
        /// 0.3556 after the difference is rounded to 5 decimals. Example: a span of 0.35561 leaves
        /// 0.00001 and is long; 0.355604 rounds to 0 and is not; a span of exactly 0.3556 is not
        /// long.
        /// </summary>
        public static bool IsLongBearing(Support support)
        {
            return support.supportType == Support.SupportTypeEnum.BEARING && Math.Round(support.end - support.start - 0.3556, 5) > 0;
        }
        #endregion

        #region private methods

        /// <summary>
        /// Converts the accessory width from member units into a stage fraction. Supports that are
        /// neither start nor end yield 0. GetAccessoryRelativeWidth repeats that test, so either
        /// check alone gives the same result.
        /// </summary>
        private static double GetAccessoryWidthPercent(HorizontalMemberPayloadDTO payload, Support supportAtEnd)
        {
            // include accessory
            if (BearingUtils.IsStart(supportAtEnd) == false && BearingUtils.IsEnd(supportAtEnd, payload.length) == false)
            {
                return 0.0d;
            }

            return GetAccessoryRelativeWidth(payload, supportAtEnd) / GetRelativeSystemLength(payload);
        }


        /// <summary>
        /// Nominal drawn width as a fraction of the stage: BEARING and KINETIC supports take 2% and
        /// every other support type 1%, whatever the support's real size.
        /// </summary>
        private static double GetSupportWidthPercent(Support support)
        {
            if (support.supportType == Support.SupportTypeEnum.BEARING || support.supportType == Support.SupportTypeEnum.KINETIC)
            {
                return 0.02d;
            }

            return 0.01d;
        }

        /// <summary>
        /// Start accessory width in member units, taken from the first support.
        /// GetAccessoryRelativeWidth returns 0 when that support is neither a start nor an end
        /// support, so no extra test is needed here.
        /// </summary>
        private static double GetStartAccessoryRelativeWidth(HorizontalMemberPayloadDTO payload)
        {
            if (payload.supportColl.Count == 0)
            {
                return 0.0d;
            }

            return GetAccessoryRelativeWidth(payload, payload.supportColl[0]);
        }

        /// <summary>
        /// Counterpart for the last support, indexed by Count - 1 rather than Last().
        /// </summary>
        private static double GetEndAccessoryRelativeWidth(HorizontalMemberPayloadDTO payload)
        {
            if (payload.supportColl.Count == 0)
            {
                return 0.0d;
            }

            return GetAccessoryRelativeWidth(payload, payload.supportColl[payload.supportColl.Count - 1]);
        }

        /// <summary>
        /// Accessory width in member units. A long bearing contributes its raw space adjustment.
        /// Otherwise the width is the support's stage fraction of the system length, scaled by the
        /// share of supportLength that the adjustment takes. This equals the accessory share that
        /// GetRelativeSystemLength removed from its divisor: in the running example 0.02 * 100.5025
        /// * (1 / 4) = 0.50251 after rounding to 5 decimals. A zero supportLength returns 0 before
        /// any division.
        /// </summary>
        private static double GetAccessoryRelativeWidth(HorizontalMemberPayloadDTO payload, Support supportAtEnd)
        {
            if (supportAtEnd.supportLength == 0 || !BearingUtils.IsStart(supportAtEnd) && !BearingUtils.IsEnd(supportAtEnd, payload.length))
            {
                return 0.0;
            }

            // The subtraction result is stored as float, so this width has single precision, while
            // GetRelativeSystemLength computes its own adjustment in double with rounding.
            float spaceAdjustmentWidth = (float)supportAtEnd.supportLength - (supportAtEnd.end - supportAtEnd.start);

            if (IsLongBearing(supportAtEnd))
            {
                return spaceAdjustmentWidth;
            }

            return Math.Round(GetSupportWidthPercent(supportAtEnd) * GetRelativeSystemLength(payload) * (spaceAdjustmentWidth / supportAtEnd.supportLength), 5);
        }
        #endregion
        /// <summary>
        /// Draws a circled label. A leader line runs from anchor to topVerticalOffset, a white
        /// circle sits with its lowest point on topVerticalOffset, and the tag is centered in a
        /// square with sides 4/3 of the radius. The square shares the circle's center: with radius
        /// 6 the circle box is 12 wide and starts 12 above topVerticalOffset, and the text box is 8
        /// wide, starts at xLocation - 4 and 10 above it, so both centers lie 6 above
        /// topVerticalOffset.
        /// </summary>
        public static void DrawTag(PdfSharpCore.Drawing.XGraphics gfx, PdfSharpCore.Drawing.XPen pen, PdfSharpCore.Drawing.XFont font, double xLocation, double anchor, double topVerticalOffset, double tagRadius, string tag)
        {
            gfx.DrawLine( pen, xLocation, anchor, xLocation, topVerticalOffset);
            gfx.DrawEllipse(pen, PdfSharpCore.Drawing.XBrushes.White, xLocation - tagRadius, topVerticalOffset - 2 * tagRadius, 2 * tagRadius, 2 * tagRadius);
            var textLocationSize = 4.0 / 3.0 * tagRadius;
            var textLocation = new PdfSharpCore.Drawing.XRect(xLocation - 2 / 3.0 * tagRadius, topVerticalOffset - 5 / 3.0 * tagRadius, textLocationSize, textLocationSize); ;
            gfx.DrawString(tag, font, PdfSharpCore.Drawing.XBrushes.Black, textLocation, PdfSharpCore.Drawing.XStringFormats.Center);
        }

        /// <summary>
        /// Draws a point load symbol as wide as it is high, centered on wallXOffset plus the
        /// midpoint of start and end, with its lower edge 0.5 above the given topVerticalOffset.
        /// For a positive load the tip (point) is at the bottom and the flat edge (line) on top. A
        /// negative load swaps them so the tip points up. The tag number is written inside the
        /// symbol.
        /// </summary>
        public static void DrawPointLoad(PdfSharpCore.Drawing.XGraphics gfx, PdfSharpCore.Drawing.XPen pen, PdfSharpCore.Drawing.XFont font, double loadHeight, double start, double end, int tag, bool positive, double topVerticalOffset, double wallXOffset, bool isConcentratedLoad = false)
        {
            var loadWidth = loadHeight;
            var loadCenter = wallXOffset + (start + end) / 2;
            var x1 = loadCenter - loadWidth / 2;
            var x2 = x1 + loadWidth;
            // From here topVerticalOffset is the upper edge of the symbol. Example: loadHeight 12
            // and topVerticalOffset 100 give 87.5, so line is 87.5 and point 99.5 for a positive
            // load.
            topVerticalOffset = topVerticalOffset - loadHeight - 0.5d;
            var concentratedLoadY = loadHeight / 2;
            var point = (topVerticalOffset + loadHeight);
            var line = topVerticalOffset;
            if (!positive)
            {
                concentratedLoadY = -concentratedLoadY;
                point = (topVerticalOffset);
                line = topVerticalOffset + loadHeight;
            }

            // A plain point load is a triangle from the flat edge to the tip. A concentrated load
            // has straight sides for the first half of the height and then narrows to the tip,
            // because concentratedLoadY is half the height with its sign following the load
            // direction.
            if (!isConcentratedLoad)
            {
                var triPntTop = new PdfSharpCore.Drawing.XGraphicsPath();
                triPntTop.AddLine(x1, line, loadCenter, point);
                triPntTop.AddLine(loadCenter, point, x2, line);
                triPntTop.AddLine(x2, line, x1, line);
                triPntTop.CloseFigure();
                gfx.DrawPath(pen, PdfSharpCore.Drawing.XBrushes.White, triPntTop);
            }
            else
            {
                PdfSharpCore.Drawing.XGraphicsPath concentratedLoad = new PdfSharpCore.Drawing.XGraphicsPath();
                concentratedLoad.AddLine(x1, line, x1, point - concentratedLoadY);
                concentratedLoad.AddLine(x1, point - concentratedLoadY, loadCenter, point);
                concentratedLoad.AddLine(loadCenter, point, x2, point - concentratedLoadY);
                concentratedLoad.AddLine(x2, point - concentratedLoadY, x2, line);                
                concentratedLoad.AddLine(x2, line, x1, line);                   // top side                
                concentratedLoad.CloseFigure();
                gfx.DrawPath(pen, PdfSharpCore.Drawing.XBrushes.White, concentratedLoad);
            }

            var tagSize = loadHeight / 3.0;
            // The label box is two thirds of the load height tall. Positive loads start it 1 below
            // the flat edge at the top. Negative loads start it a third of the height below the
            // tip, which is then at the top. Example: height 12, positive, with line at 87.5,
            // gives a box starting at 88.5 and 8 high.
            var tagLabelY = positive ? line+1
                                     : point + tagSize;
            var textLocation = new PdfSharpCore.Drawing.XRect(x1, tagLabelY, x2 - x1, loadHeight - tagSize);
            gfx.DrawString(tag.ToString(), font, PdfSharpCore.Drawing.XBrushes.Black, textLocation, PdfSharpCore.Drawing.XStringFormats.Center);
        }

        /// <summary>
        /// Draws a distributed load on a horizontal member: a row of arrows about 17 units apart
        /// inside an outlined rectangle, or inside a trapezoid when both ratios are given, with the
        /// tag number on a white box in the middle. start and end are stage offsets; wallXOffset is
        /// added to them and they are shifted 0.5 left, while wideOfLoad is their difference
        /// rounded to a whole number.
        /// </summary>
        public static void DrawRectangularLoad(PdfSharpCore.Drawing.XGraphics gfx, PdfSharpCore.Drawing.XPen pen, PdfSharpCore.Drawing.XFont font, double loadHeight, double start, double end, int tag, bool positive, double topVerticalOffset, double wallXOffset, bool bIsUniformLinear, double? trapezoidalStartRatio = null, double? trapezoidalEndRatio = null)
        {
            double arrowWidth = 17.0d;
            var wideOfLoad = Math.Round(end - start);
            start = wallXOffset + start - 0.5d;
            end = wallXOffset + end - 0.5d;
            string label = tag.ToString();
            var labelSize = gfx.MeasureString(label, font);
            var x = start + (end - start) / 2 - (labelSize.Width / 2);

            // calculate rectangular load section end height
            topVerticalOffset = topVerticalOffset - loadHeight;
            // Both values equal the original topVerticalOffset, the bottom of the load, and serve
            // as the lower edge of the rectangle outline.
            var distributedLoadArrowEnd = topVerticalOffset + loadHeight;
            var labelStartHeight = topVerticalOffset + loadHeight;
            // calculate last arrow position and number of arrows
            var arrowsCount = Math.Floor((wideOfLoad - arrowWidth) / arrowWidth) + 1;
            var arrowPlace = Math.Floor((wideOfLoad - (arrowWidth * (arrowsCount - 1))) / 2);
            var xStart = start + arrowPlace;
            // lastArrowPlace holds the position of the arrow with index floor(count / 2), the
            // middle one: 16 + 17 * 2 = 50 in the example. That arrow is hidden when it falls
            // within half the label width of the load center, so it does not run through the tag.
            var lastArrowPlace = xStart + (arrowWidth * Math.Floor(arrowsCount / 2.0d));
            // do not to display last arrow if label overlaps with it
            var subtractLastVisibleArrow = lastArrowPlace <= (start + (wideOfLoad / 2)) + (labelSize.Width / 2) && lastArrowPlace >= (start + (wideOfLoad / 2)) - (labelSize.Width / 2);

            // Narrow loads, including any under 17 units where the count comes out 0 or 1, get one
            // more arrow than computed, spread evenly over count + 1 equal gaps, with the
            // middle-arrow suppression turned off. Example: width 20 gives 1, raised to 2 arrows
            // at about 6.67 and 13.33; width 5 gives 0, raised to a single arrow at 2.5.
            if (arrowsCount <= 1)
            {
                arrowsCount++;

                arrowWidth = wideOfLoad / (arrowsCount + 1);
                arrowPlace = arrowWidth;
                subtractLastVisibleArrow = false;
                xStart = start + arrowPlace;
            }

            for (int i = 0; i < arrowsCount; i++)
            {
                // Index floor(count / 2) is the same middle arrow whose position lastArrowPlace
                // measured above.
                if (!(subtractLastVisibleArrow && i == Math.Floor(arrowsCount / 2)))
                {
                    double arrowXLoc = xStart + i * arrowWidth;
                    double arrowHeight = loadHeight;
                    double tailHeight = topVerticalOffset - 1;
                    // Uniform linear loads shorten each arrow by 2 and move its tail 2 down,
                    // leaving room for the gray strip drawn along the top edge below.
                    if (bIsUniformLinear)
                    {
                        arrowHeight -= 2;
                        tailHeight += 2;
                    }
                    createArrow(gfx, pen, tailHeight, arrowXLoc, positive, arrowHeight);
                }
            }

            // Without both ratios the outline is a rectangle from topVerticalOffset down by
            // loadHeight; the +0.5 on x undoes the 0.5 left shift applied to start and end.
            if(trapezoidalStartRatio == null || trapezoidalEndRatio == null)
            {
                PdfSharpCore.Drawing.XGraphicsPath distributedLoad = new PdfSharpCore.Drawing.XGraphicsPath();
                distributedLoad.AddLine(start + 0.5d, topVerticalOffset - 0.5d, start + 0.5d, distributedLoadArrowEnd - 0.5d);       // start side
                distributedLoad.AddLine(start + 0.5d, distributedLoadArrowEnd - 0.5d, end + 0.5d, labelStartHeight - 0.5d);    // top side
                distributedLoad.AddLine(end + 0.5d, labelStartHeight - 0.5d, end + 0.5d, topVerticalOffset - 0.5d);                // end side
                distributedLoad.AddLine(end + 0.5d, topVerticalOffset - 0.5d, start + 0.5d, topVerticalOffset - 0.5d);         // bottom side
                distributedLoad.CloseFigure();
                gfx.DrawPath(pen, distributedLoad);
                if (bIsUniformLinear)
                {
                    // The 2-unit light gray strip marks a uniform linear load and fills the space
                    // freed by the shortened arrows.
                    XRect rect = new XRect(start + 0.5d, topVerticalOffset - 0.5d, end - start, 2);
                    gfx.DrawRectangle(pen, PdfSharpCore.Drawing.XBrushes.LightGray, rect);
                }
            }
            else
            {
                // Trapezoid case. When the start ratio is below 1 the short side is at the start
                // and is startRatio * loadHeight tall. Otherwise the short side is at the end and
                // is endRatio * loadHeight tall. In both cases the other side spans the full
                // height. Example: loadHeight 20 and start ratio 0.5 put smallerY 10 below the
                // top, so the start side is 10 tall and the end side 20.
                double smallerCoefficient = (double)trapezoidalEndRatio;
                double greaterCoefficient = (double)trapezoidalStartRatio;
                double smallerBeginning;
                double smallerEnding;
                double greaterY = topVerticalOffset - 0.5d;
                double smallerY;

                if (greaterCoefficient < 1)
                {
                    smallerBeginning = start + 0.5d;
                    smallerEnding = end + 0.5d;
                    smallerY = greaterY + (1 - greaterCoefficient) * loadHeight;
                } else
                {
                    smallerBeginning = end + 0.5d;
                    smallerEnding = start + 0.5d;
                    smallerY = greaterY + (1 - smallerCoefficient) * loadHeight;
                }

                double bottomY = greaterY + loadHeight;

                // A white triangle above the sloped top edge is filled first to cover the parts of
                // the earlier arrows that stick out above the trapezoid; this is why the arrows
                // are drawn before the outline. The outlined trapezoid follows, without fill.
                PdfSharpCore.Drawing.XGraphicsPath distributedLoad = new PdfSharpCore.Drawing.XGraphicsPath();
                distributedLoad.AddLine(smallerBeginning, greaterY, smallerBeginning, smallerY);       // start side
                distributedLoad.AddLine(smallerBeginning, smallerY, smallerEnding, greaterY);    // top side
                distributedLoad.AddLine(smallerEnding, greaterY, smallerBeginning, greaterY);    // bottom side
                distributedLoad.CloseFigure();
                gfx.DrawPath(PdfSharpCore.Drawing.XBrushes.White, distributedLoad);

                var distributedLoad2 = new PdfSharpCore.Drawing.XGraphicsPath();
                distributedLoad2.AddLine(smallerBeginning, bottomY, smallerBeginning, smallerY);       // start side
                distributedLoad2.AddLine(smallerBeginning, smallerY, smallerEnding, greaterY);    // top side
                distributedLoad2.AddLine(smallerEnding, greaterY, smallerEnding, bottomY);    // end side
                distributedLoad2.AddLine(smallerEnding, bottomY, smallerBeginning, bottomY);    // bottom side

                distributedLoad2.CloseFigure();
                gfx.DrawPath(pen, distributedLoad2);
            }

            // The white backing box is 2 units shorter than the measured text height and centered
            // vertically in the load and horizontally on its middle, so the tag stays readable
            // over arrows and outline. The text itself is centered in the full load rectangle.
            labelSize.Height -= 2d;
            var yBackBoxPlace = (loadHeight - labelSize.Height) / 2;
            gfx.DrawRectangle(PdfSharpCore.Drawing.XBrushes.White, x, topVerticalOffset + yBackBoxPlace, labelSize.Width, labelSize.Height);
            var textLocation = new PdfSharpCore.Drawing.XRect(start, topVerticalOffset, end - start, loadHeight);
            gfx.DrawString(label, font, PdfSharpCore.Drawing.XBrushes.Black, textLocation, PdfSharpCore.Drawing.XStringFormats.Center);
        }

        /// <summary>
        /// Draws one arrow of a distributed load with a filled head 3 high and 3 wide. For a
        /// positive load the head is at the bottom, its tip 0.5 above topVerticalOffset +
        /// loadHeight and pointing down, and the shaft runs from the tip up to 0.8 below
        /// topVerticalOffset. For a negative load the offset first moves down 0.5 and the head is
        /// at the top with its tip pointing up.
        /// </summary>
        private static void createArrow(PdfSharpCore.Drawing.XGraphics gfx, PdfSharpCore.Drawing.XPen pen, double topVerticalOffset, double position, bool positive, double loadHeight)
        {
            double arrowSize = 3;
            double arrowWidth = 1.5d;
            double arrowTailStart = 0.5d;
            if (positive)
            {
                PdfSharpCore.Drawing.XGraphicsPath arrow = new PdfSharpCore.Drawing.XGraphicsPath();
                arrow.AddLine(position, topVerticalOffset + loadHeight - arrowTailStart, position - arrowWidth, topVerticalOffset + loadHeight - arrowSize);
                arrow.AddLine(position - arrowWidth, topVerticalOffset + loadHeight - arrowSize, position + arrowWidth, topVerticalOffset + loadHeight - arrowSize);
                arrow.AddLine(position + arrowWidth, topVerticalOffset + loadHeight - arrowSize, position, topVerticalOffset + loadHeight - arrowTailStart);
                arrow.CloseFigure();
                gfx.DrawPath(pen, PdfSharpCore.Drawing.XBrushes.Black, arrow);
                gfx.DrawLine(pen, position, topVerticalOffset + loadHeight - arrowTailStart, position, topVerticalOffset + 0.8d);
            }
            else
            {
                topVerticalOffset += arrowTailStart;
                PdfSharpCore.Drawing.XGraphicsPath arrow = new PdfSharpCore.Drawing.XGraphicsPath();
                arrow.AddLine(position, topVerticalOffset + arrowTailStart, position - arrowWidth, topVerticalOffset + arrowSize);
                arrow.AddLine(position - arrowWidth, topVerticalOffset + arrowSize, position + arrowWidth, topVerticalOffset + arrowSize);
                arrow.AddLine(position + arrowWidth, topVerticalOffset + arrowSize, position, topVerticalOffset + arrowTailStart);
                arrow.CloseFigure();
                gfx.DrawPath(pen, PdfSharpCore.Drawing.XBrushes.Black, arrow);
                gfx.DrawLine(pen, position, topVerticalOffset + loadHeight - arrowTailStart, position, topVerticalOffset + 0.8d);
            }
        }

        /// <summary>
        /// Draws a horizontal line across the whole stage at the member's mid height, with the tag
        /// positioned 2 above the line and 2 to the right of the stage start.
        /// </summary>
        public static void DrawHorizontalOutOfPlaneLoad(PdfSharpCore.Drawing.XGraphics gfx, PdfSharpCore.Drawing.XPen blackPen, int loadTag, PdfSharpCore.Drawing.XFont font, double stageX, double stageLength, double loadStartY, double memberHeight)
        {
            gfx.DrawLine(blackPen, stageX, loadStartY + memberHeight / 2, stageX + stageLength, loadStartY + memberHeight / 2);
            gfx.DrawString(loadTag.ToString(), font, PdfSharpCore.Drawing.XBrushes.Black, new PdfSharpCore.Drawing.XPoint(stageX + 2, loadStartY + memberHeight / 2 - 2));
        }

        /// <summary>
        /// Draws a downward column axial load: a filled arrowhead 8 wide and 6 tall with its tip at
        /// (xOffset, topVerticalOffset), a 30-unit shaft above it, and the tag to the right of the
        /// shaft top. lateralOffset is the horizontal distance of the tag text from the shaft, and
        /// the steps below pull it back when the text would pass pageWidth.
        /// </summary>
        public static void DrawColumnAxialLoad(PdfSharpCore.Drawing.XGraphics gfx, double xOffset, double topVerticalOffset, int tag, int lateralOffset)
        {
            double arrowWidth = 8;
            double arrowSize = 6;
            double lineLength = 30;
            PdfSharpCore.Drawing.XGraphicsPath arrow = new PdfSharpCore.Drawing.XGraphicsPath();
            arrow.AddLine(xOffset, topVerticalOffset, xOffset - arrowWidth / 2, topVerticalOffset - arrowSize);
            arrow.AddLine(xOffset - arrowWidth / 2, topVerticalOffset - arrowSize, xOffset + arrowWidth / 2, topVerticalOffset - arrowSize);
            arrow.AddLine(xOffset + arrowWidth / 2, topVerticalOffset - arrowSize, xOffset, topVerticalOffset);
            arrow.CloseFigure();
            gfx.DrawPath(PdfSharpCore.Drawing.XPens.Black, PdfSharpCore.Drawing.XBrushes.Black, arrow);
            gfx.DrawLine(blackPen, xOffset, topVerticalOffset, xOffset, topVerticalOffset - lineLength);

            double tagVerticalMove = 0; // this moves the tag down when out of space on x-axis
            string tagText = tag.ToString();

            // if our axial load is about to be cut off by the edge of the page
            if (xOffset + lateralOffset + lineLength > pageWidth)
            {
                // push the text down a tad
                tagVerticalMove += 10;

                // only show full tag when axial load has lots of physical space on the x-axis
                lateralOffset -= (int)(pageWidth - xOffset - 20);
            }

            // add a comma and a space before the tag, if we are not at the zero tag location
            if (lateralOffset > 0)
            {
                // A positive offset gets a leading comma and moves 2 left to sit closer to the
                // preceding text. In the example lateralOffset becomes 6 and the text becomes ", "
                // plus the tag.
                tagText = ", " + tagText;
                lateralOffset -= 2;
            }

            // if our tag is about to be cut off by the edge of the page
            if (xOffset + lateralOffset + lineLength > pageWidth)
            {
                // just use the elipsis 
                tagText = "...";
                // In the example 590 + 6 + 30 = 626 still exceeds the page width, so an ellipsis
                // replaces the tag and lateralOffset becomes (int)(22.28 - 20) = 2, placing the
                // text at x 597.
                lateralOffset = (int)(pageWidth - xOffset - 20);
            }

            gfx.DrawString(tagText, drawingFont, PdfSharpCore.Drawing.XBrushes.Black, xOffset + lateralOffset + 5, topVerticalOffset - lineLength + arrowSize + tagVerticalMove);
        }

        /// <summary>
        /// Converts a ratio along a vertical stud into a page y: ratio 0 is the stud bottom at
        /// studY + studHeight and 1 is its top at studY. Example: studY 100, studHeight 200 and
        /// ratio 0.25 give 250. The arrow is 35 long with an 8-unit head.
        /// </summary>
        public static PdfSharpCore.Drawing.XRect DrawPointLoadLeftRight(PdfSharpCore.Drawing.XGraphics gfx, double studHeight, double anchorX, double studY, bool positive, double startLocationRatio, List<XRect> lrTags, int tag = -1)
        {
            double pointY = studY + studHeight - startLocationRatio * studHeight;
            return DrawPointLoadLeftRight(gfx, pointY, anchorX, positive, lrTags, 35, 8, tag);
        }

        /// <summary>
        /// Draws a horizontal arrow whose shaft runs leftwards from anchorX by arrowLength, places
        /// the tag to its left, and returns the label rectangle so the caller can add it to lrTags
        /// for later labels. A positive load has its head at anchorX pointing right. For a negative
        /// load the head is drawn at the left end and rotated 180 degrees about that point so it
        /// points left. The rectangle is returned even when tag is -1 and nothing is written.
        /// </summary>
        public static PdfSharpCore.Drawing.XRect DrawPointLoadLeftRight(PdfSharpCore.Drawing.XGraphics gfx, double pointY, double anchorX, bool positive, List<XRect> lrTags, double arrowLength = 35, double arrowSize = 8, int tag = -1)
        {
            gfx.DrawLine(blackPen, anchorX, pointY, anchorX - arrowLength, pointY);

            // The saved state limits the rotation to the arrowhead. anchorX keeps its moved value
            // after Restore, so both branches of pointLabelBaseX end up 7 left of the shaft's left
            // end.
            PdfSharpCore.Drawing.XGraphicsState state = gfx.Save();
            if (!positive)
            {
                anchorX -= arrowLength;
                gfx.RotateAtTransform(-180, new PdfSharpCore.Drawing.XPoint(anchorX, pointY));
            }
            var arrow = new PdfSharpCore.Drawing.XGraphicsPath();
            arrow.AddLine(anchorX - arrowSize, pointY - arrowSize / 2, anchorX - arrowSize, pointY + arrowSize / 2);
            arrow.AddLine(anchorX - arrowSize, pointY + arrowSize / 2, anchorX, pointY);
            arrow.AddLine(anchorX, pointY, anchorX - arrowSize, pointY - arrowSize / 2);
            arrow.CloseFigure();
            gfx.DrawPath(PdfSharpCore.Drawing.XPens.Black, PdfSharpCore.Drawing.XBrushes.Black, arrow);
            gfx.Restore(state);

            string pointLabel = tag.ToString();
            double pointLabelBaseX = (positive ? anchorX - arrowLength : anchorX) - 7;
            double pointLabelBaseY = pointY + arrowSize / 2 - 1;
            double membeAndParmeterLabelStartX = 435;
            // pointLabelCorrectX is the label base x less 435 and 8. The loop below moves the
            // label down one unit per pass while the overlap that RangeUtils.XRectOverlap reports
            // against lrTags, ordered by right edge descending and passed -1, is larger than that
            // limit.
            double pointLabelCorrectX = pointLabelBaseX - membeAndParmeterLabelStartX - 8;
            int possibleLabelMoveY = 0;
            PdfSharpCore.Drawing.XSize pointLabelSizeBase = gfx.MeasureString(pointLabel, drawingFont);
            var maxLabelOverlap = RangeUtils.XRectOverlap(new XRect(pointLabelBaseX - pointLabelSizeBase.Width / 2, pointLabelBaseY, pointLabelSizeBase.Width, pointLabelSizeBase.Height), lrTags.OrderByDescending(x => x.Right), -1);
            while (maxLabelOverlap > pointLabelCorrectX)
            {
                maxLabelOverlap = RangeUtils.XRectOverlap(new XRect(pointLabelBaseX - pointLabelSizeBase.Width / 2, pointLabelBaseY + possibleLabelMoveY, pointLabelSizeBase.Width, pointLabelSizeBase.Height), lrTags.OrderByDescending(x => x.Right), -1);
                ++possibleLabelMoveY;
            }

            // if tag overlaps another component tag, add comma
            if (maxLabelOverlap > 0)
            {
                // A remaining positive overlap gets a comma appended and the width remeasured; the
                // label is drawn and returned shifted left by the overlap amount.
                pointLabel += ",";
                pointLabelSizeBase = gfx.MeasureString(pointLabel, drawingFont);
            }

            if (tag != -1)
            {
                gfx.DrawString(pointLabel, drawingFont, PdfSharpCore.Drawing.XBrushes.Black, pointLabelBaseX - maxLabelOverlap - pointLabelSizeBase.Width / 2, pointLabelBaseY + possibleLabelMoveY);
            }

            return new PdfSharpCore.Drawing.XRect(pointLabelBaseX - maxLabelOverlap - pointLabelSizeBase.Width / 2, pointLabelBaseY + possibleLabelMoveY, pointLabelSizeBase.Width, pointLabelSizeBase.Height);
        }

        /// <summary>
        /// Draws a distributed load along a vertical member seen from the side. Ratios are measured
        /// from the bottom, so currentY (start) lies below nextY (end). A border line at anchorX -
        /// loadHeight spans the section, arrows pointing at the member are drawn without labels
        /// through DrawPointLoadLeftRight, and one tag goes midway along the section, placed by the
        /// same overlap rules as the point-load label. Example: top 100, height 200 and ratios 0.25
        /// and 0.75 give currentY 250 and nextY 150.
        /// </summary>
        public static PdfSharpCore.Drawing.XRect DrawLRRectangularLoad(PdfSharpCore.Drawing.XGraphics gfx, double loadHeight, double startLocationRatio, double endLocationRatio, int tag, bool positive, double memberDrawingHeight, double topVerticalOffset, double anchorX, List<XRect> lrTags)
        {
            double currentY = topVerticalOffset + (1 - startLocationRatio) * memberDrawingHeight;
            double nextY = topVerticalOffset + (1 - endLocationRatio) * memberDrawingHeight;
            double startX = anchorX - loadHeight;
            double startingY = nextY;

            // draw righ side border
            gfx.DrawLine(PdfSharpCore.Drawing.XPens.Black, startX, startingY, startX, startingY + (currentY - nextY));

            // draw individual arrow with space
            double arrowWidth = 20;
            // One arrow per 20 units plus one, with the leftover spread between them. A 100-unit
            // section gives 6 arrows with no extra space, 20 apart from 250 up to 150. A 110-unit
            // section also gives 6 arrows, with arrowSpace (110 - 100) / 5 = 2, so they are 22
            // apart and the last lands at 140, the section end.
            double arrowsCount = Math.Floor((currentY - nextY) / arrowWidth) + 1;
            double arrowSpaceSize = 20;
            double arrowSpace = 0;
            if (arrowsCount > 1)
            {
                arrowSpace = (currentY - nextY - ((arrowsCount - 1) * arrowSpaceSize)) / (arrowsCount - 1);
            }

            for (int i = 0; i < arrowsCount; i++)
            {
                double arrowPointY = currentY - i * (arrowWidth + arrowSpace);
                // The arrows pass no tag, so the default -1 keeps them unlabeled; their 4-unit
                // heads and loadHeight-long shafts end at anchorX.
                DrawPointLoadLeftRight(gfx, arrowLength:  loadHeight, pointY: arrowPointY, anchorX: anchorX, positive: positive, lrTags: lrTags, arrowSize:  4);
            }

            // draw text
            string pointLabel = tag.ToString();
            // The tag sits 10 left of the border line and halfway along the section.
            double pointLabelBaseX = anchorX - loadHeight - 10;
            double pointLabelBaseY = ((currentY - nextY) / 2) + nextY;
            double membeAndParmeterLabelStartX = 435;
            double pointLabelCorrectX = pointLabelBaseX - membeAndParmeterLabelStartX - 8;
            int possibleLabelMoveY = 0;
            PdfSharpCore.Drawing.XSize pointLabelSizeBase = gfx.MeasureString(pointLabel, drawingFont);
            var maxLabelOverlap = RangeUtils.XRectOverlap(new XRect(pointLabelBaseX, pointLabelBaseY, pointLabelSizeBase.Width, pointLabelSizeBase.Height), lrTags.OrderByDescending(x => x.Right), -1);
            while (maxLabelOverlap > pointLabelCorrectX)
            {
                maxLabelOverlap = RangeUtils.XRectOverlap(new XRect(pointLabelBaseX - pointLabelSizeBase.Width / 2, pointLabelBaseY + possibleLabelMoveY, pointLabelSizeBase.Width, pointLabelSizeBase.Height), lrTags.OrderByDescending(x => x.Right), -1);
                ++possibleLabelMoveY;
            }

            // if tag overlaps another component tag, add comma
            if (maxLabelOverlap > 0)
            {
                pointLabel += ",";
                pointLabelSizeBase = gfx.MeasureString(pointLabel, drawingFont);
            }

            gfx.DrawString(pointLabel, drawingFont, PdfSharpCore.Drawing.XBrushes.Black, pointLabelBaseX - maxLabelOverlap - pointLabelSizeBase.Width / 2, pointLabelBaseY + possibleLabelMoveY);
            return new PdfSharpCore.Drawing.XRect(pointLabelBaseX - maxLabelOverlap - pointLabelSizeBase.Width / 2, pointLabelBaseY + possibleLabelMoveY, pointLabelSizeBase.Width, pointLabelSizeBase.Height);
        }

        public static PdfSharpCore.Drawing.XRect DrawStudPointLoadFrontBack(PdfSharpCore.Drawing.XGraphics gfx, int tag, double memberWidthScaled, double studHeight, double AnchorX, double studY, bool isLoadPositive, double start, double end, List<PdfSharpCore.Drawing.XRect> fbTags)
        {
            // Point loads on a stud share the linear-load drawing, which treats start == end as a
            // point load.
            return DrawStudLinearLoadFrontBack(gfx: gfx, tag: tag, memberWidthScaled:memberWidthScaled, studHeight: studHeight, AnchorX:AnchorX, studY: studY, isLoadPositive: isLoadPositive, start: start, end: end, fbTags: fbTags);
        }

        /// <summary>
        /// Draws a load on a stud seen face on: a band of diagonal arrows between the start and end
        /// ratios along the stud, measured from its bottom, and a tag to the right that is moved
        /// down or comma-joined to avoid fbTags. It returns the label rectangle for the caller to
        /// collect. Point loads (start == end) use 24-unit instead of 18-unit offsets, and their
        /// zero distance yields a single arrow.
        /// </summary>
        public static PdfSharpCore.Drawing.XRect DrawStudLinearLoadFrontBack(PdfSharpCore.Drawing.XGraphics gfx, int tag, double memberWidthScaled, double studHeight, double AnchorX, double studY, bool isLoadPositive, double start, double end, List<PdfSharpCore.Drawing.XRect> fbTags)
        {
            bool isPointLoad = end == start;
            double vOffset = 18;
            double hOffset = 18;
            // If it's a point load, resize accordingly
            if(isPointLoad)
            {
                hOffset = 24;
                vOffset = 24;
            }

            // Section ends are rounded page y values. For a positive load the section moves down
            // by vOffset and xCoord sits hOffset right of the member's left edge; a negative load
            // keeps the unshifted y and puts xCoord on the left edge. Example: studY 100, height
            // 200, ratios 0.25 and 0.75, positive, give distance 100 and a section from 268 up to
            // 168.
            double distance = Math.Round(studHeight * (end - start));
            double startOfLoadSection = Math.Round(studY + studHeight + vOffset - (studHeight * start));
            double endOfLoadSection = Math.Round((studY + studHeight + vOffset) - (studHeight * end));
            double xCoord = AnchorX - memberWidthScaled / 2 + hOffset;
            double parallelXCoord = AnchorX - memberWidthScaled / 2;
            if (!isLoadPositive)
            {
                startOfLoadSection = Math.Round(studY + studHeight - (studHeight * start));
                endOfLoadSection = Math.Round(studY + studHeight - (studHeight * end));
                xCoord = parallelXCoord;
            }

            // redLineCoordinate is the x where each arrowhead sits: the member's left edge for
            // positive loads, and hOffset right of it for negative ones.
            double redLineCoordinate;
            if (isLoadPositive)
            {
                redLineCoordinate = parallelXCoord;
            }
            else
            {
                redLineCoordinate = xCoord + hOffset;
            }

            double arrowWidth = 20;
            double arrowCount = Math.Floor(distance / arrowWidth) + 1;
            double arrowSpace = 0;
            double labelPositionBias = isLoadPositive ? 1 : -1;

            // With more than one arrow, the spacing stretches to fill the section and two
            // semi-transparent guide lines are drawn. One runs along xCoord; the other is shifted
            // by vOffset left and up for positive loads, or right and down for negative ones,
            // matching the diagonal arrows. standardPen is the shared instance, so its color is
            // restored right after.
            if (arrowCount > 1)
            {
                arrowSpace = (distance - ((arrowCount - 1) * arrowWidth)) / (arrowCount - 1);
                var originalColor = standardPen.Color;
                standardPen.Color = blackTransparentFill;
                gfx.DrawLine(standardPen, xCoord, startOfLoadSection, xCoord, endOfLoadSection);
                gfx.DrawLine(standardPen, xCoord - labelPositionBias * vOffset, startOfLoadSection - labelPositionBias * vOffset, xCoord - labelPositionBias * vOffset, endOfLoadSection - labelPositionBias * vOffset);
                standardPen.Color = originalColor;

            }

            // Draw arrows
            for (int i = 0; i < arrowCount; i++)
            {
                // Arrows step upward from the section start by 20 plus the spacing; negative loads
                // add vOffset to each arrow y, and below also to the label y.
                var arrowY = startOfLoadSection - i * (arrowWidth + arrowSpace);
                if (!isLoadPositive)
                {
                    arrowY += vOffset;
                }

                DrawArrowFBColumn(gfx, arrowY, redLineCoordinate, isLoadPositive, hOffset, vOffset, isPointLoad);
            }

            // The label starts 5 below the section middle and 6 right of xCoord; negative loads
            // move it to the right of the arrows and down by vOffset.
            var labelY = (endOfLoadSection - startOfLoadSection) / 2 + startOfLoadSection + 5;
            var labelX = xCoord + 6;

            if (!isLoadPositive)
            {
                labelX = xCoord + hOffset + 3;
                labelY += vOffset;
            }

            string label = tag.ToString();
            // tagMaxWidth is the room left before the page edge, less 8. The loop moves the label
            // down one unit per pass while the overlap that RangeUtils.XRectOverlap reports
            // against fbTags, ordered by left edge and passed 1, exceeds it.
            double tagMaxWidth = (pageWidth - labelX - 8);
            int moveFurtherY = 0;
            PdfSharpCore.Drawing.XSize size = gfx.MeasureString(label, drawingFont);
            var maxLabelOverlap = RangeUtils.XRectOverlap(new XRect(labelX, labelY, size.Width, size.Height), fbTags.OrderBy(x => x.Left), 1);
            while (maxLabelOverlap > tagMaxWidth)
            {
                maxLabelOverlap = RangeUtils.XRectOverlap(new XRect(labelX, labelY + moveFurtherY, size.Width, size.Height), fbTags.OrderBy(x => x.Left), 1);
                ++moveFurtherY;
            }

            // A positive overlap prefixes the label with a comma, and both the shift and the
            // returned width shrink by 4 to pull it closer to the earlier tag.
            if (maxLabelOverlap > 0)
            {
                label = ", " + label;
                size = gfx.MeasureString(label, drawingFont);
                maxLabelOverlap -= 4;
                size.Width -= 4;
            }

            gfx.DrawString(label, drawingFont, PdfSharpCore.Drawing.XBrushes.Black, labelX + maxLabelOverlap, labelY + moveFurtherY);
            return new PdfSharpCore.Drawing.XRect(labelX + maxLabelOverlap, labelY + moveFurtherY, size.Width, size.Height);
        }

        /// <summary>
        /// Draws one diagonal arrow of a front/back stud load at (xCoord, position): a filled
        /// triangular head and a 45-degree shaft whose extent on each axis is
        /// redLineVerticalOffset. modifier and vMove flip the head geometry for the load direction.
        /// Example, positive, not a point load, offset 18: tip (x, p - 18), corners (x + 4, p - 9)
        /// and (x + 5, p - 17), shaft from (x + 18, p) to the tip. Negative: tip (x, p), corners (x
        /// - 4, p - 9) and (x - 5, p - 1), shaft from (x - 18, p - 18) to the tip.
        /// </summary>
        private static void DrawArrowFBColumn(PdfSharpCore.Drawing.XGraphics gfx, double position, double xCoord, bool isLoadPositive, 
                                              double arrowLength, double redLineVerticalOffset, bool isPointLoad)
        {
            double modifier = -1;
            double vMove = 0;
            if (isLoadPositive)
            {
                modifier= 1;
                vMove = -redLineVerticalOffset;
            }

            int shortenArrow = 2;
            // Point loads shorten the head by 4 instead of 2 and use 7 instead of 1 in the bend
            // term, which changes the head shape; their shaft is also drawn 1.5 wide instead of 1.
            if (isPointLoad)
            {
                shortenArrow = 4;
            }

            // Draw arrow head
            double XstartHorizontalLine = xCoord;
            double YstartHorizontalLine = position + vMove;

            double XendHorizontalLine = xCoord + (modifier * 4);
            double YendHorizontalLine = position + (modifier * (vMove + shortenArrow + 7));

            double firstXBend = xCoord + (modifier * 5);
            double firstYBend = position + (modifier * vMove) + (modifier * shortenArrow) - (modifier*(isPointLoad ? 7 :  1));

            var arrow = new PdfSharpCore.Drawing.XGraphicsPath();
            if (isLoadPositive)
            {
                arrow.AddLine(XstartHorizontalLine, YstartHorizontalLine, XendHorizontalLine, YendHorizontalLine);
                arrow.AddLine(XendHorizontalLine, YendHorizontalLine, firstXBend, firstYBend);
                arrow.AddLine(firstXBend, firstYBend, XstartHorizontalLine, YstartHorizontalLine);
                arrow.CloseFigure();
                gfx.DrawPath(standardPen, PdfSharpCore.Drawing.XBrushes.Black, arrow);
            }
            else
            {
                arrow.AddLine(XstartHorizontalLine, YstartHorizontalLine, XendHorizontalLine, YendHorizontalLine);
                arrow.AddLine(XendHorizontalLine, YendHorizontalLine, firstXBend, firstYBend);
                arrow.AddLine(firstXBend, firstYBend, XstartHorizontalLine, YstartHorizontalLine);
                arrow.CloseFigure();
                gfx.DrawPath(standardPen, PdfSharpCore.Drawing.XBrushes.Black, arrow);
            }

            // Draw diagonal lines
            double strokeWidth = standardPen.Width;
            standardPen.Width = isPointLoad ? 1.5 : 1;
            if (isLoadPositive)
            { 
                gfx.DrawLine(standardPen, xCoord + redLineVerticalOffset, position, xCoord, position - redLineVerticalOffset);
            }
            else
            {
                gfx.DrawLine(standardPen, xCoord - redLineVerticalOffset, position - redLineVerticalOffset, xCoord, position);
            }
            standardPen.Width = strokeWidth;
        }

        /// <summary>
        /// Draws a semi-transparent gray rectangle for an area load between studs. It is
        /// distanceBetweenStuds wide, centered on the member's left edge (AnchorX minus half the
        /// member width), and runs from AnchorY down by memberDrawingHeight, with the tag at its
        /// top-left corner 2 units in.
        /// </summary>
        public static void DrawStudAreaLoadFrontBack(PdfSharpCore.Drawing.XGraphics gfx, int tag, double memberWidthScaled, double memberDepthScaled, double memberDrawingHeight, double AnchorX, double AnchorY, double distanceBetweenStuds)
        {
            double studX1 = AnchorX - 0.5 * memberWidthScaled - 0.5 * distanceBetweenStuds;
            double studY1 = AnchorY;
            double studX2 = AnchorX + 0.5 * distanceBetweenStuds - 0.5 * memberWidthScaled;
            double studY2 = AnchorY;
            double studX3 = studX2;
            double studY3 = AnchorY + memberDrawingHeight;
            double studX4 = studX1;
            double studY4 = studY3;

            var brush = graySemiTransparentFill;
            PdfSharpCore.Drawing.XGraphicsPath path = new PdfSharpCore.Drawing.XGraphicsPath();

            path.AddLine(studX1, studY1, studX2, studY2);
            path.AddLine(studX2, studY2, studX3, studY3);
            path.AddLine(studX3, studY3, studX4, studY4);
            path.AddLine(studX4, studY4, studX1, studY1);
            path.CloseFigure();
            gfx.DrawPath(standardPen, brush, path);

            var labelLocation = new PdfSharpCore.Drawing.XRect(studX1 + 2, studY1, studX2 - studX1, studY3 - studY2);
            gfx.DrawString(tag.ToString(), drawingFont, PdfSharpCore.Drawing.XBrushes.Black, labelLocation, PdfSharpCore.Drawing.XStringFormats.TopLeft);

        }

        /// <summary>
        /// Fills the axis-aligned rectangle spanned by the two corners with the given brush and
        /// draws no outline; the order of the corners does not matter.
        /// </summary>
        public static void DrawAreaLoad(PdfSharpCore.Drawing.XGraphics gfx, PdfSharpCore.Drawing.XSolidBrush xSolidBrush, int x1, int y1, int x2, int y2)
        {
            PdfSharpCore.Drawing.XGraphicsPath rectPath = new PdfSharpCore.Drawing.XGraphicsPath();
            rectPath.AddLine(x1, y1, x1, y2);       // start side
            rectPath.AddLine(x1, y2, x2, y2);    // top side
            rectPath.AddLine(x2, y2, x2, y1);    // end side
            rectPath.AddLine(x2, y1, x1, y1);         // bottom side
            rectPath.CloseFigure();
            gfx.DrawPath(xSolidBrush, rectPath);
        }

        /// <summary>
        /// Uses the 6-point smallDrawingFont so area-load tags stay smaller than the bold drawing
        /// labels.
        /// </summary>
        public static void DrawAreaLoadTag(PdfSharpCore.Drawing.XGraphics gfx, int areaLoadTag, double areaLoadTagLocationX, double areaLoadTagLocationY)
        {
            gfx.DrawString(areaLoadTag.ToString(), smallDrawingFont, PdfSharpCore.Drawing.XBrushes.Black, areaLoadTagLocationX, areaLoadTagLocationY);
        }
        /// <summary>
        /// Draws a slope triangle 30 wide and 15 tall whose base lies 17 below _Y, centered on _X,
        /// with the slope text beside it. For a non-negative slope the vertical side is at the
        /// right end and the text to its right. For a negative slope x3 equals x1, so the vertical
        /// side is at the left end and the text goes to the left, offset by an estimated 3 units
        /// per character. notch draws the absolute value with a thin pen and the small font.
        /// </summary>
        public static void DrawSlope(PdfSharpCore.Drawing.XGraphics gfx, double _X, double _Y, float slopeValue, bool isMetric, bool notch)
        {
            bool positive = slopeValue >= 0;
            string slopeText = UnitUtils.GetSlope(isMetric, false, notch ? Math.Abs(slopeValue) : slopeValue, false);

            double xDelta = positive ? 0 : -30;
            double x1 = _X - 15;
            double y1 = _Y + 17;
            double x2 = x1 + 30;
            double y2 = y1;
            double x3 = x2 + xDelta;
            double y3 = y2 - 15;
            // draw triangle
            var slope = new PdfSharpCore.Drawing.XGraphicsPath();
            slope.AddLine(x1, y1, x2, y2);
            slope.AddLine(x2, y2, x3, y3);
            slope.AddLine(x3, y3, x1, y1);
            slope.CloseFigure();
            gfx.DrawPath(notch ? thinBlackPen : blackPen, PdfSharpCore.Drawing.XBrushes.White, slope);

            // append text to slope
            double xText = positive ? x2 + 3 : x1 - 5 - 3 * slopeText.Length;
            gfx.DrawString(slopeText, notch ? smallDrawingFont : drawingFont, PdfSharpCore.Drawing.XBrushes.Black, xText, y2 - 5);
            // Non-metric output also writes 12 under the base, placed 6 or 8 below it depending on
            // notch.
            if(!isMetric)
            {
                gfx.DrawString("12", notch ? smallDrawingFont : drawingFont, PdfSharpCore.Drawing.XBrushes.Black, x1 + 11, y2 + (notch ? 6 : 8));
            }
        }

        /// <summary>
        /// Draws an opening as a quadrilateral with vertical sides at openingX1 and openingX2,
        /// where each side has its own Y1 and Y2 so the edges between them can slope. The white
        /// fill first blanks whatever was drawn underneath. Then come an optional semi-transparent
        /// gray layer for an area load, the boxed tag, and, when enabled, the dimensions, trying
        /// the height on the left first.
        /// </summary>
        public static void DrawOpeningZone(PdfSharpCore.Drawing.XGraphics gfx, double openingX1, double openingX1Y1, double openingX1Y2, double openingX2, double openingX2Y1, double openingX2Y2,
                                           bool hasAreaLoadTag, string tag, double startHeightDimension, double endHeightDimension, double widthDimension, bool isMetric,
                                           bool isOpeningsDimensionVisible)
        {
            // opening system
            PdfSharpCore.Drawing.XGraphicsPath openingSystem = new PdfSharpCore.Drawing.XGraphicsPath();
            openingSystem.AddLine(openingX1, openingX1Y1, openingX1, openingX1Y2);
            openingSystem.AddLine(openingX1, openingX1Y2, openingX2, openingX2Y2);
            openingSystem.AddLine(openingX2, openingX2Y2, openingX2, openingX2Y1);
            openingSystem.AddLine(openingX2, openingX2Y1, openingX1, openingX1Y1);
            openingSystem.CloseFigure();

            // fill opening area
            gfx.DrawPath(PdfSharpCore.Drawing.XBrushes.White, openingSystem);
            if (hasAreaLoadTag)
            {
                gfx.DrawPath(graySemiTransparentFill, openingSystem);      // area load semi-transparent grey for area load
            }
            DrawOpeningZoneTag(gfx, openingX1, openingX1Y1, openingX1Y2, openingX2, openingX2Y1, openingX2Y2, tag);
            if (isOpeningsDimensionVisible)
            {
                DrawOpeningZoneDimension(gfx, openingX1, openingX1Y1, openingX1Y2, openingX2, openingX2Y1, openingX2Y2, startHeightDimension, endHeightDimension, widthDimension, isMetric, true);
            }
        }

        /// <summary>
        /// Centers a white, black-outlined box 10 high and 4 wider than the tag text on the
        /// opening: horizontally at the middle of x1 and x2, and vertically halfway between the
        /// larger Y1 and the smaller Y2. System.Drawing.Rectangle holds whole units, so the
        /// position is truncated or ceiled.
        /// </summary>
        private static void DrawOpeningZoneTag(PdfSharpCore.Drawing.XGraphics gfx, double x1, double x1y1, double x1y2,
            double x2, double x2y1, double x2y2, string tag)
        {
            PdfSharpCore.Drawing.XSize txtRect = gfx.MeasureString(tag, drawingFont);
            var txtRectWidthSmaller = txtRect.Width;
            var lengthOffset = 10;
            var heightOffset = 4;
            var tagCenterX = (x1 + x2) / 2;
            var tagCenterY = ((Math.Max(x1y1, x2y1) + Math.Min(x1y2, x2y2)) / 2);
            var borderTag = new Rectangle((int)Math.Ceiling(tagCenterX - (txtRectWidthSmaller + heightOffset) / 2), (int)(tagCenterY - lengthOffset / 2), (int)txtRectWidthSmaller + heightOffset, lengthOffset);
            gfx.DrawRectangle(PdfSharpCore.Drawing.XPens.Black, PdfSharpCore.Drawing.XBrushes.White, borderTag);
            gfx.DrawString(tag, drawingFont, PdfSharpCore.Drawing.XBrushes.Black, borderTag, PdfSharpCore.Drawing.XStringFormats.Center);
        }

        public static void DrawOpeningZoneDimension(PdfSharpCore.Drawing.XGraphics gfx, double openingX1, double openingX1Y1, double openingX1Y2, double openingX2, double openingX2Y1, double openingX2Y2, double startHeightDimension, double endHeightDimension, double widthDimension, bool isMetric, bool heightAtLeft = true)
        {
            var height = UnitUtils.ConvertSmallLength(heightAtLeft ? startHeightDimension : endHeightDimension, isMetric);
            var width = UnitUtils.ConvertSmallLength(widthDimension, isMetric);
            var heightStart = heightAtLeft ? openingX1Y1 : openingX2Y1;
            var heightEnd = heightAtLeft ? openingX1Y2 : openingX2Y2;
            int maxY = (int)(Math.Max(openingX1Y1, openingX2Y1) + Math.Min(openingX1Y2, openingX2Y2)) / 2;

            var widthDimensionHeight = 2;
            var dimensionWidth = 40;
            var dimensionHeight = 12;
            var offsetFromLine = dimensionHeight / 2 + widthDimensionHeight;

            var baseWidthDimentionWidth = 14;
            var widthDimensionLocationX = heightAtLeft ? (int)openingX1 + offsetFromLine : (int)openingX2 - offsetFromLine;
            var heightDimension = openingX2Y2 > openingX1Y2 ? openingX2Y2 : openingX1Y2;

            var sectionY = (int)((heightStart + heightEnd) / 2);
            var centerX = (int)((openingX1 + openingX2) / 2);

            // The width line goes at the larger of 14 below the opening's middle height and the
            // height side's middle. If that is not below the larger Y2 of the two sides, it is set
            // to that Y2, or to 6 below it when a 12-unit box there still ends above heightStart.
            var baseWidthDimentionWidthPlace = maxY + baseWidthDimentionWidth > sectionY ? maxY + baseWidthDimentionWidth : sectionY;
            baseWidthDimentionWidthPlace = baseWidthDimentionWidthPlace > (int)heightDimension ? baseWidthDimentionWidthPlace : ((int)heightDimension + dimensionHeight > heightStart ? (int)heightDimension : (int)heightDimension + dimensionHeight / 2);

            // The rotated height box is centered on the side's middle when its 40-unit length fits
            // above heightStart; otherwise it moves up to end 2 above heightStart.
            var baseHeightDimentionWidthPlace = sectionY + (dimensionWidth / 2) < heightStart ? sectionY : (int)heightStart - (dimensionWidth / 2) - widthDimensionHeight;
            var heightWidthRectangle = new Rectangle(widthDimensionLocationX - dimensionHeight / 2, baseHeightDimentionWidthPlace - (dimensionWidth / 2), dimensionHeight, dimensionWidth);

            var heightDimensionRectangleStart = 0;
            // The width text box is centered on the opening unless that would collide with the
            // height box. In that case it is placed 2 units beside the height box: to its right
            // for a left-side height, to its left otherwise.
            if (heightAtLeft)
            {
                heightDimensionRectangleStart = (centerX - dimensionWidth / 2) > heightWidthRectangle.Right + widthDimensionHeight ? (centerX - dimensionWidth / 2) : heightWidthRectangle.Right + widthDimensionHeight;
            }
            else
            {
                heightDimensionRectangleStart = centerX + dimensionWidth / 2 < heightWidthRectangle.Left - widthDimensionHeight ? (centerX - dimensionWidth / 2) : (heightWidthRectangle.Left - widthDimensionHeight) - dimensionWidth;
            }
            var heightDimensionRectangle = new Rectangle(heightDimensionRectangleStart, baseWidthDimentionWidthPlace - dimensionHeight / 2, dimensionWidth, dimensionHeight);

            if (heightDimensionRectangle.Right <= openingX2 && heightDimensionRectangle.Left >= openingX1 && heightDimensionRectangle.Top >= heightEnd && heightDimensionRectangle.Bottom <= heightStart && heightWidthRectangle.Right <= openingX2 && heightWidthRectangle.Left >= openingX1 && heightWidthRectangle.Top >= heightEnd && heightWidthRectangle.Bottom <= heightStart)
            {
                var hPlace = heightAtLeft ? offsetFromLine : 0;
                var vPlace = !heightAtLeft ? offsetFromLine : 0;

                var state = gfx.Save();
                gfx.DrawLine(standardPen, openingX1 + hPlace, baseWidthDimentionWidthPlace, openingX2 - vPlace, baseWidthDimentionWidthPlace);

                var widthDimensionLocationXleft = heightAtLeft ? openingX1 + offsetFromLine : openingX2 - offsetFromLine;

                gfx.DrawLine(standardPen, widthDimensionLocationXleft, heightStart, widthDimensionLocationXleft, heightEnd);
                // start of height dimension line
                gfx.DrawLine(standardPen, widthDimensionLocationXleft - offsetFromLine, heightStart, widthDimensionLocationXleft + offsetFromLine, heightStart);
                // end of height dimension line
                gfx.DrawLine(standardPen, widthDimensionLocationXleft - offsetFromLine, heightEnd, widthDimensionLocationXleft + offsetFromLine, heightEnd);
                // background of width dimension text
                gfx.DrawRectangle(PdfSharpCore.Drawing.XBrushes.White, heightDimensionRectangle);
                gfx.DrawString(width, drawingFont, PdfSharpCore.Drawing.XBrushes.Black, heightDimensionRectangle, PdfSharpCore.Drawing.XStringFormats.Center);

                // The height text is drawn after RotateTransform(-90), so its box is built in page
                // coordinates and mapped into the rotated space by RectangleAfterRotation; the
                // saved state undoes the rotation.
                var widthDimensionRect = RectangleAfterRotation(new Rectangle(widthDimensionLocationX - dimensionWidth / 2, baseHeightDimentionWidthPlace - dimensionHeight / 2, dimensionWidth, dimensionHeight));
                gfx.DrawRectangle(PdfSharpCore.Drawing.XBrushes.White, heightWidthRectangle);
                gfx.RotateTransform(-90);
                gfx.DrawString(height, drawingFont, PdfSharpCore.Drawing.XBrushes.Black, widthDimensionRect, PdfSharpCore.Drawing.XStringFormats.Center);
                gfx.Restore(state);
            }
            else
            {
                // Only the left-side attempt retries, so the recursion stops after one mirrored
                // try.
                if (heightAtLeft)
                {
                    DrawOpeningZoneDimension(gfx, openingX1, openingX1Y1, openingX1Y2, openingX2, openingX2Y1, openingX2Y2, startHeightDimension, endHeightDimension, widthDimension, isMetric, false);
                }
            }


        }

        /// <summary>
        /// Draws a pocket: its outline filled with the accessory color, then a second rectangle
        /// between beamX1 and beamX2 over the same height with the same fill and both diagonals
        /// crossed, then the tag boxed on the beam rectangle.
        /// </summary>
        public static void DrawPocketZone(PdfSharpCore.Drawing.XGraphics gfx, double pocketX1, double pocketY1, double pocketX2, double pocketY2, double beamX1, double beamX2, string tag)
        {
            PdfSharpCore.Drawing.XGraphicsPath openingSystem = new PdfSharpCore.Drawing.XGraphicsPath();
            openingSystem.AddLine(pocketX1, pocketY1, pocketX1, pocketY2);
            openingSystem.AddLine(pocketX1, pocketY2, pocketX2, pocketY2);
            openingSystem.AddLine(pocketX2, pocketY2, pocketX2, pocketY1);
            openingSystem.AddLine(pocketX2, pocketY1, pocketX1, pocketY1);
            openingSystem.CloseFigure();

            gfx.DrawPath(blackPen, accessoryFill, openingSystem);

            PdfSharpCore.Drawing.XGraphicsPath beamPath = new PdfSharpCore.Drawing.XGraphicsPath();
            beamPath.AddLine(beamX1, pocketY1, beamX1, pocketY2);
            beamPath.AddLine(beamX1, pocketY2, beamX2, pocketY2);
            beamPath.AddLine(beamX2, pocketY2, beamX2, pocketY1);
            beamPath.AddLine(beamX2, pocketY1, beamX1, pocketY1);
            beamPath.CloseFigure();

            gfx.DrawPath(blackPen, accessoryFill, beamPath);

            gfx.DrawLine(blackPen, beamX1, pocketY1, beamX2, pocketY2);
            gfx.DrawLine(blackPen, beamX2, pocketY1, beamX1, pocketY2);

            DrawOpeningZoneTag(gfx, beamX1, pocketY1, pocketY2, beamX2, pocketY1, pocketY2, tag);
        }

        /// <summary>
        /// Fills and outlines the quadrilateral A-B-C-D, then, when quantity is above 1, draws
        /// quantity - 1 gray divider lines. Vertical members get lines parallel to AD, spaced by
        /// (B_X - A_X) / quantity, with y interpolated along AB and DC. Horizontal members get
        /// lines parallel to AB, spaced by (D_Y - A_Y) / quantity. Example: quantity 3 over a
        /// 30-unit span gives dividers 10 and 20 from A; quantity 0 or 1 draws none.
        /// </summary>
        public static void DrawComponentOnStage(PdfSharpCore.Drawing.XGraphics gfx, PdfSharpCore.Drawing.XPen xPen, PdfSharpCore.Drawing.XSolidBrush xSolidBrush, double A_X, double A_Y, double B_X, double B_Y, double C_X, double C_Y, double D_X, double D_Y, int quantity, bool isVerticalMember, PositionMemberTypeEnum status)
        {
            PdfSharpCore.Drawing.XGraphicsPath quad = new PdfSharpCore.Drawing.XGraphicsPath();
            quad.AddLine(A_X, A_Y, B_X, B_Y);
            quad.AddLine(B_X, B_Y, C_X, C_Y);
            quad.AddLine(C_X, C_Y, D_X, D_Y);
            quad.AddLine(D_X, D_Y, A_X, A_Y);
            quad.CloseFigure();
            gfx.DrawPath(xPen, xSolidBrush, quad);

            double distance = 0;
            for (int i = 1; i < quantity; i++)
            {
                if (isVerticalMember)
                {
                    distance = (B_X - A_X) / quantity * i;
                    double y_diff_AB = (B_Y - A_Y) / quantity * i;
                    double y_diff_CD = (C_Y - D_Y) / quantity * i;
                    DrawComponentLineOnStage(gfx, A_X + distance, A_Y + y_diff_AB, D_X + distance, D_Y + y_diff_CD);

                }
                else
                {
                    distance = (D_Y - A_Y) / quantity * i;
                    DrawComponentLineOnStage(gfx, A_X, A_Y + distance, B_X, B_Y + distance);

                }
            }
        }
        private static void DrawComponentLineOnStage(PdfSharpCore.Drawing.XGraphics gfx, double x1, double y1, double x2, double y2)
        {
            gfx.DrawLine(quantityPen, x1, y1, x2, y2);
        }
        /// <summary>
        /// Builds a quadrilateral of thickness componentWidth around the centerline (x1, y1)-(x2,
        /// y2), with A and B on the +half side and C and D on the -half side, and draws it with
        /// quantity - 1 divider lines along its length. Non-analyzable components are filled gray
        /// instead of orange; horizontalMove is 0, so the ends are not extended.
        /// </summary>
        public static void DrawHorizontalComponent(PdfSharpCore.Drawing.XGraphics gfx, double x1, double y1, double x2, double y2, double componentWidth, bool isAnalyzable, int quantity, PositionMemberTypeEnum status)
        {
            PdfSharpCore.Drawing.XSolidBrush COMPONENTfill = woodOrangeFill;
            if(!isAnalyzable)
            {
                COMPONENTfill = inactiveGrayFill;
            }
            int horizontalMove = 0;
            double halfHeight = componentWidth / 2;
            double A_X = x1 - horizontalMove;
            double A_Y = y1 + halfHeight;
            double B_X = x2 + horizontalMove;
            double B_Y = y2 + halfHeight;
            double C_X = x2 + horizontalMove;
            double C_Y = y2 - halfHeight;
            double D_X = x1 - horizontalMove;
            double D_Y = y1 - halfHeight;
            DrawComponentOnStage(gfx, standardPen, COMPONENTfill, A_X, A_Y, B_X, B_Y, C_X, C_Y, D_X, D_Y, quantity, false, status);
        }

        /// <summary>
        /// Builds the quadrilateral around the centerline from (x1, y1) to (x2, y2), extending
        /// componentWidth / 2 to each side. yShiftTop and yShiftBot tilt the ends at (x2, y2) and
        /// (x1, y1): the left corner moves down and the right corner up by the shift, so a shift of
        /// 3 slants the edge by 6 across the width. Divider lines run parallel to the length.
        /// </summary>
        public static void DrawVerticalComponent(PdfSharpCore.Drawing.XGraphics gfx, double x1, double y1, double x2, double y2, double componentWidth, bool isAnalyzable, int quantity, double yShiftTop, double yShiftBot, PositionMemberTypeEnum status)
        {
            PdfSharpCore.Drawing.XSolidBrush COMPONENTfill = woodOrangeFill;
            if (!isAnalyzable)
            {
                COMPONENTfill = inactiveGrayFill;
            }

            
            double halfWidth = componentWidth / 2;
            double A_X = x2 - halfWidth;
            double A_Y = y2 + yShiftTop;
            double B_X = x2 + halfWidth;
            double B_Y = y2 - yShiftTop;
            double C_X = x1 + halfWidth;
            double C_Y = y1 - yShiftBot;
            double D_X = x1 - halfWidth;
            double D_Y = y1 + yShiftBot;
            DrawComponentOnStage(gfx, standardPen, COMPONENTfill, A_X, A_Y, B_X, B_Y, C_X, C_Y, D_X, D_Y, quantity, true, status);
        }

        /// <summary>
        /// Fills with white, and no outline, the region between the line (x1, y1)-(x2, y2) and the
        /// horizontal at maxY + 1, blanking anything drawn there before.
        /// </summary>
        public static void DrawClearOverTopPlateZone(PdfSharpCore.Drawing.XGraphics gfx, double x1, double y1, double x2, double y2, double maxY)
        {
            var clearFill = whiteFill;
            PdfSharpCore.Drawing.XGraphicsPath clearOverTopPlateZone = new PdfSharpCore.Drawing.XGraphicsPath();
            clearOverTopPlateZone.AddLine(x1, y1, x1, maxY + 1);
            clearOverTopPlateZone.AddLine(x1, maxY + 1, x2, maxY + 1);
            clearOverTopPlateZone.AddLine(x2, maxY + 1, x2, y2);
            clearOverTopPlateZone.AddLine(x2, y2, x1, y1);
            clearOverTopPlateZone.CloseFigure();
            gfx.DrawPath(clearFill, clearOverTopPlateZone);
        }

        /// <summary>
        /// Draws a plate as one horizontal component. A double plate adds a half-thick component
        /// centered componentWidth / 4 below the centerline, which covers the lower half of the
        /// first and draws the dividing line between the two.
        /// </summary>
        public static void DrawKineticWallStudTopBottomPlates(PdfSharpCore.Drawing.XGraphics gfx, double x1, double y1, double x2, double y2, double componentWidth, bool isAnalyzable, bool isDouble2x)
        {
            DrawHorizontalComponent( gfx,  x1,  y1,  x2,  y2,  componentWidth,  isAnalyzable, 1, PositionMemberTypeEnum.NO_TYPE);
            if (isDouble2x)
            {
                DrawHorizontalComponent(gfx, x1, y1 + componentWidth / 4, x2, y2 + componentWidth / 4, componentWidth / 2, isAnalyzable, 1, PositionMemberTypeEnum.NO_TYPE);
            }
        }

        /// <summary>
        /// Draws a name on a white box centered at (x1, y1), with the measured height reduced by 2
        /// to tighten the box. For a rotated name the canvas is turned -90 degrees, and the box is
        /// laid out in page coordinates with width and height swapped, then mapped through
        /// RectangleAfterRotation. Save and Restore confine the rotation to this call.
        /// </summary>
        public static void DrawKineticWallStudComponentTag(PdfSharpCore.Drawing.XGraphics gfx, double x1, double y1, string name, bool isRotated)
        {
            PdfSharpCore.Drawing.XGraphicsState state = gfx.Save();

            PdfSharpCore.Drawing.XSize nameSize = gfx.MeasureString(name, drawingFont);
            double nameWidth = nameSize.Width;
            double nameHeight = nameSize.Height-2;

            double x2 = x1;
            double y2 = y1 - (isRotated ? nameWidth : nameHeight) / 2;
            if (isRotated)
            {
                gfx.RotateTransform(-90);
                x2 -= nameHeight / 2-1;

            } else
            {
                x2 -= nameWidth/2;
            }

            Rectangle rect;
            if (isRotated)
            {
                rect = RectangleAfterRotation(new Rectangle((int)x2, (int)y2, (int)nameHeight, (int)nameWidth));
            }
            else
            {
                rect = new Rectangle((int)x2, (int)y2, (int)nameWidth, (int)nameHeight);
            }

            gfx.DrawRectangle(PdfSharpCore.Drawing.XBrushes.White, rect);
            gfx.DrawString(name, drawingFont, PdfSharpCore.Drawing.XBrushes.Black, rect, PdfSharpCore.Drawing.XStringFormats.Center);

            gfx.Restore(state);
        }

        public static void DrawWallLeftRightDimensions(PdfSharpCore.Drawing.XGraphics gfx, double x1, double y, double x2, string dimensionText)
        {
            gfx.DrawLine(standardPen, x1, y + 15, x2, y + 15);                                  // horizontal dimension line
            gfx.DrawLine(standardPen, x1, y + 5, x1, y + 25);                              // left-side dimension line
            gfx.DrawLine(standardPen, x2, y + 5, x2, y + 25);                              // right-side dimension line
            var dimensionTextX = (int)(x1 + x2) / 2;
            gfx.DrawString(dimensionText, drawingFont, PdfSharpCore.Drawing.XBrushes.Black, new Rectangle(dimensionTextX - 20, (int)y + 20, 40, 12), PdfSharpCore.Drawing.XStringFormats.Center);
        }

        /// <summary>
        /// Draws a vertical dimension line from y1 to y2 at x with 20-unit end ticks, then rotated
        /// text in a 40 by 12 box at the middle height, starting 27 left of the line, or 10 left
        /// when displayOnRigthSide is set. The graphics state is restored after the rotation.
        /// </summary>
        public static void DrawWallTopBottomDimensions(PdfSharpCore.Drawing.XGraphics gfx, double x, double y1, double y2, string dimensionText, bool displayOnRigthSide)
        {
            var state = gfx.Save();
            gfx.DrawLine(standardPen, x, y1, x, y2);                                  // vertical dimension line
            gfx.DrawLine(standardPen, x - 10, y1, x + 10, y1);                              // start-side dimension line
            gfx.DrawLine(standardPen, x - 10, y2, x + 10, y2);                              // end-side dimension line


            gfx.RotateTransform(-90);

            int dimensionTextX = (int)x - 27;

            if (displayOnRigthSide)
            {
                dimensionTextX = (int)x - 10;
            }

            var dimensionTextY = (int)(y1 + y2) / 2;

            var rect = RectangleAfterRotation(new Rectangle(dimensionTextX, dimensionTextY, 40, 12));
            gfx.DrawString(dimensionText, drawingFont, PdfSharpCore.Drawing.XBrushes.Black, rect, PdfSharpCore.Drawing.XStringFormats.Center);

            gfx.Restore(state);
        }

        /// <summary>
        /// Returns the first free drawing row under a slope or location-analysis label spanning
        /// start..end in stage units. Loads and stiffeners are checked in member units from
        /// GetAbsoluteLocation. Rows of locationAnalysesList are then scanned from that index on,
        /// comparing analyses with start and end as passed. The first row whose analyses all lie
        /// outside start..end is returned, or the list count when every remaining row has one
        /// inside.
        /// </summary>
        public static int DrawingRowsUnderSlopeAndLocationAnalysis(double start, double end, double stageLength, HorizontalMemberPayloadDTO payload, DrawingLoadsList loadsList, WebStiffenersList stiffenersList, DrawingLocationAnalysesList locationAnalysesList)
        {
            var startDrawingLocation = GetAbsoluteLocation(payload, stageLength, start);
            var endDrawingLocation = GetAbsoluteLocation(payload, stageLength, end);
            int checkAnalysis = LoadAndStiffenerDrawingRowsUnderComponent(startDrawingLocation, endDrawingLocation, payload, loadsList, stiffenersList);
            while (checkAnalysis < locationAnalysesList.Count())
            {
                var allSmaller = locationAnalysesList.ElementAt(checkAnalysis).All(x => start > x.location || end < x.location);
                if (allSmaller)
                {
                    return checkAnalysis;
                }
                checkAnalysis++;
            }

            return locationAnalysesList.Count();
        }

        /// <summary>
        /// Applies only the load and stiffener part of the method above: the row under a stiffener
        /// label is the first one free of overlapping loads and stiffeners.
        /// </summary>
        public static int DrawingRowsUnderStiffener(double start, double end, double stageLength, HorizontalMemberPayloadDTO payload, DrawingLoadsList loadsList, WebStiffenersList stiffenersList)
        {
            var startDrawingLocation = GetAbsoluteLocation(payload, stageLength, start);
            var endDrawingLocation = GetAbsoluteLocation(payload, stageLength, end);
            return LoadAndStiffenerDrawingRowsUnderComponent(startDrawingLocation, endDrawingLocation, payload, loadsList, stiffenersList);
        }

        /// <summary>
        /// Starts at the index from the load check and skips each stiffener row that has a
        /// stiffener located inside start..end, bounds included. Example: the load check gives 2,
        /// and among 3 stiffener rows row 2 has one inside, so 3 is returned.
        /// </summary>
        private static int LoadAndStiffenerDrawingRowsUnderComponent(double start, double end, HorizontalMemberPayloadDTO payload, DrawingLoadsList loadsList, WebStiffenersList stiffenersList)
        {
            int checkStiffener = LoadDrawingRowsUnderComponent(start, end, payload, loadsList);
            while (checkStiffener < stiffenersList.Count())
            {
                var allStiffenersSmaller = stiffenersList.ElementAt(checkStiffener).All(x => start > x.location || end < x.location);
                if (allStiffenersSmaller)
                {
                    return checkStiffener;
                }
                checkStiffener++;
            }
            return stiffenersList.Count();
        }

        /// <summary>
        /// Scans load rows from the last one down and returns one past the highest row holding a
        /// load that overlaps start..end, or 0 when none does. The test is strict, so a load ending
        /// exactly at start does not count. Example: 4 rows with an overlap only in row 1 return 2.
        /// </summary>
        private static int LoadDrawingRowsUnderComponent(double start, double end, HorizontalMemberPayloadDTO payload, DrawingLoadsList loadsList)
        {
            int checkLoads = loadsList.Count();
            for (int i = checkLoads - 1; i >= 0; --i)
            {
                bool anyIntersection = loadsList.ElementAt(i).Any(x => x.startLocation < end && x.endLocation > start);
                if (anyIntersection)
                {
                    return checkLoads;
                }
                checkLoads = i;
            }

            return checkLoads;
        }

        public static void DrawWallNotToScale(PdfSharpCore.Drawing.XGraphics gfx, double AnchorY, int x1)
        {
            // Writes the localized not-to-scale note at (x1, AnchorY) in the bold drawing font.
            gfx.DrawString(Resources.Language.NOTTOSCALE, drawingFont, PdfSharpCore.Drawing.XBrushes.Black, x1, AnchorY);
        }

        public static void DrawNotAllLoadsShown(PdfSharpCore.Drawing.XGraphics gfx, double AnchorY, int x1)
        {
            // XStringFormats.Center centers the localized note on (x1, AnchorY) instead of
            // starting it there.
            gfx.DrawString(Resources.Web.NOTALLLOADSARESHOWN, drawingFont, PdfSharpCore.Drawing.XBrushes.Black, x1, AnchorY, PdfSharpCore.Drawing.XStringFormats.Center);
        }

        /// <summary>
        /// Maps a rectangle given in page coordinates into the space left by RotateTransform(-90):
        /// X becomes -Y, Y becomes X, and width and height swap, with the new width negated.
        /// Example: (100, 200, 12, 40) becomes (-200, 100, -40, 12).
        /// </summary>
        public static Rectangle RectangleAfterRotation(Rectangle rect)
        {
            return new Rectangle(0 - rect.Y, rect.X, -rect.Height, rect.Width);
        }

        /// <summary>
        /// Edges are compared with strict inequalities, so rectangles that only touch count as
        /// overlapping: a (0, 0, 10, 10) and b (10, 0, 5, 5) have a.Right 10 and b.Left 10 and
        /// return true. In System.Drawing, Top is Y and Bottom is Y + Height.
        /// </summary>
        public static bool AreRectanglesOverlapped(Rectangle a, Rectangle b)
        {
            // If one rectangle is on left side of other 
            if (a.Left > b.Right || b.Left > a.Right)
            {
                return false;
            }
            // If one rectangle is above other 
            if (a.Top > b.Bottom || b.Top > a.Bottom)
            {
                return false;
            }
            return true;
        }

        #region standard colors
        /// <summary>
        /// The fills and pens are static readonly references, so every drawing call uses the same
        /// objects; standardPen is the one whose color and width are changed during some calls and
        /// then restored.
        /// </summary>
        public static readonly PdfSharpCore.Drawing.XSolidBrush woodOrangeFill = new PdfSharpCore.Drawing.XSolidBrush(PdfSharpCore.Drawing.XColor.FromArgb(255, 255, 223, 170));
        public static readonly PdfSharpCore.Drawing.XSolidBrush accessoryFill = new PdfSharpCore.Drawing.XSolidBrush(PdfSharpCore.Drawing.XColor.FromArgb(255, 152, 73, 7));
        public static readonly PdfSharpCore.Drawing.XSolidBrush inactiveGrayFill = new PdfSharpCore.Drawing.XSolidBrush(PdfSharpCore.Drawing.XColor.FromArgb(255, 169, 169, 169));
        public static readonly PdfSharpCore.Drawing.XSolidBrush whiteFill = new PdfSharpCore.Drawing.XSolidBrush(PdfSharpCore.Drawing.XColor.FromArgb(Color.White.ToArgb()));
        /// <summary>
        /// An alpha of 127 out of 255 makes these two fills roughly half transparent, so what lies
        /// beneath stays visible.
        /// </summary>
        public static readonly PdfSharpCore.Drawing.XSolidBrush graySemiTransparentFill = new PdfSharpCore.Drawing.XSolidBrush(PdfSharpCore.Drawing.XColor.FromArgb(127, 169, 169, 169));       // transparent semi-grey
        public static readonly PdfSharpCore.Drawing.XSolidBrush whiteSemiTransparentFill = new PdfSharpCore.Drawing.XSolidBrush(PdfSharpCore.Drawing.XColor.FromArgb(127, 255, 255, 255));       // transparent semi-white
        /// <summary>
        /// A color rather than a brush: DrawStudLinearLoadFrontBack assigns it to standardPen for
        /// the guide lines.
        /// </summary>
        public static readonly PdfSharpCore.Drawing.XColor blackTransparentFill = PdfSharpCore.Drawing.XColor.FromArgb(100, 0, 0, 0);       // transparent black
        public static readonly PdfSharpCore.Drawing.XPen cyanPen = new PdfSharpCore.Drawing.XPen(PdfSharpCore.Drawing.XColor.FromName("Cyan"), 1);
        public static readonly PdfSharpCore.Drawing.XPen standardPen = new PdfSharpCore.Drawing.XPen(PdfSharpCore.Drawing.XColor.FromCmyk(0, 0, 0, 100), 1);
        public static readonly PdfSharpCore.Drawing.XPen blackPen = new PdfSharpCore.Drawing.XPen(PdfSharpCore.Drawing.XColor.FromName("Black"), 1);
        public static readonly PdfSharpCore.Drawing.XPen thinBlackPen = new PdfSharpCore.Drawing.XPen(PdfSharpCore.Drawing.XColor.FromName("Black"), 0.1);
        public static readonly PdfSharpCore.Drawing.XPen thinWhitePen = new PdfSharpCore.Drawing.XPen(PdfSharpCore.Drawing.XColor.FromArgb(Color.White.ToArgb()), 0.1);
        public static readonly PdfSharpCore.Drawing.XPen thinGrayPen = new PdfSharpCore.Drawing.XPen(PdfSharpCore.Drawing.XColor.FromName("DimGray"), 0.1);
        public static readonly PdfSharpCore.Drawing.XPen quantityPen = new PdfSharpCore.Drawing.XPen(PdfSharpCore.Drawing.XColor.FromArgb(Color.Gray.ToArgb()), 1);
        #endregion

        #region standard fonts
        /// <summary>
        /// All fonts are Arial with Unicode PDF encoding; drawingFont (8 pt bold) serves most tags
        /// and dimensions, and smallDrawingFont serves area-load tags and notched slopes.
        /// </summary>
        public static readonly PdfSharpCore.Drawing.XFont xSmallDrawingFont = new PdfSharpCore.Drawing.XFont("Arial", 5, PdfSharpCore.Drawing.XFontStyle.Regular, new PdfSharpCore.Drawing.XPdfFontOptions(PdfSharpCore.Pdf.PdfFontEncoding.Unicode));
        public static readonly PdfSharpCore.Drawing.XFont smallDrawingFont = new PdfSharpCore.Drawing.XFont("Arial", 6, PdfSharpCore.Drawing.XFontStyle.Regular, new PdfSharpCore.Drawing.XPdfFontOptions(PdfSharpCore.Pdf.PdfFontEncoding.Unicode));
        public static readonly PdfSharpCore.Drawing.XFont drawingFont = new PdfSharpCore.Drawing.XFont("Arial", 8, PdfSharpCore.Drawing.XFontStyle.Bold, new PdfSharpCore.Drawing.XPdfFontOptions(PdfSharpCore.Pdf.PdfFontEncoding.Unicode));
        public static readonly PdfSharpCore.Drawing.XFont headerFont = new PdfSharpCore.Drawing.XFont("Arial", 12, PdfSharpCore.Drawing.XFontStyle.Bold, new PdfSharpCore.Drawing.XPdfFontOptions(PdfSharpCore.Pdf.PdfFontEncoding.Unicode));
        public static readonly PdfSharpCore.Drawing.XFont textFont = new PdfSharpCore.Drawing.XFont("Arial", 9, PdfSharpCore.Drawing.XFontStyle.Regular, new PdfSharpCore.Drawing.XPdfFontOptions(PdfSharpCore.Pdf.PdfFontEncoding.Unicode));
        public static readonly PdfSharpCore.Drawing.XFont smallFont = new PdfSharpCore.Drawing.XFont("Arial", 8, PdfSharpCore.Drawing.XFontStyle.Regular, new PdfSharpCore.Drawing.XPdfFontOptions(PdfSharpCore.Pdf.PdfFontEncoding.Unicode));
        #endregion

        /// <summary>
        /// Page size converted from centimetres to points, about 612.28 by 790.87; pageWidth is the
        /// right limit used when placing tags.
        /// </summary>
        public static readonly double pageWidth = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(21.6).Point;
        public static readonly double pageHeight = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(27.9).Point;
    }
}
