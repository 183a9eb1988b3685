/*
 * Draws plate QC annotations and tooth-count labels over a shape's members, and collects labelled
 * highlight points for posi-block struts, double-cut overhangs, nail clusters and accident nails.
 * DrawTeethInfo and DrawPlateQCData both mirror _zoomRectangle in Y, clip each member polygon to
 * it through TryGetClippedMemberPolygon, and place text or a cross-hair circle at the centre of
 * the visible part; DrawTeethInfo first narrows that centre with FindBestMemberAreaNearPlate.
 * DrawPlateQCData then lets the plate draw its own detail and, if enabled, hands off to one of two
 * legend layouts. Both legend layouts stack lines downward from the top-left of the mirrored
 * rectangle by decreasing a running Y. All the drawing methods change the output's font, pen,
 * brush, alignment or opacity; DrawTeethInfo and DrawPlateQCData put the saved font back at the
 * end, and the legend methods rely on DrawPlateQCData to do so.
 */
namespace LormeNix.Reporting.FrameImageRenderer
{
    using LormeNix.Reporting.FrameImageHelper;
    using LormeNix.Reporting.FrameImageHelper.Enumerations;
    using LormeNix.Reporting.FrameImageHelper.FrameData;
    using LormeNix.Reporting.FrameImageHelper.Resources;
    using LormeNix.Reporting.FrameImageHelper.Settings;
    using LormeNix.Reporting.Utilities.GraphicsHelper;
    using LormeNix.Reporting.Utilities.MathHelper;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Graphics = LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;

    /// <summary>
    /// Renderer shape element.
    /// </summary>
    internal partial class Shape : ILoggable
    {
        /// <summary>
        /// Draw the teeth info.
        /// </summary>
        /// <param name="output">The drawing context.</param>
        /// <param name="plate">The plate associated with the tooth info.</param>
        public void DrawTeethInfo(OutputContext output, Plate plate)
        {
            Graphics.Font font;

            output.GetFont(out font, FontList.Standard);
            // The label height and weight are set on a clone, not on the font that GetFont
            // returned.
            Graphics.Font textFont = font.Clone() as Graphics.Font;
            textFont.Height = _options.ToothCountTextSize;
            textFont.Weight = _options.ToothCountFontWeight;
            // Kept so the caller's font can be put back once every label is drawn.
            Graphics.Font saveFont = output.CurrentFont;
            output.CurrentFont = textFont;

            // Baseline plus centre alignment: X is the horizontal middle of the text and Y is its
            // baseline.
            output.TextAlign = (uint)Graphics.TextAlign.Baseline | (uint)Graphics.TextAlign.Center;

            // Scaling by (1, -1) mirrors the zoom rectangle about the X axis so it matches the
            // coordinates of the member points it is clipped against.
            Rectangle yFlippedZoomRectangle = _zoomRectangle * new Vector2(1.0, -1.0);

            for (int i = 0; i < _members.Count; ++i)
            {
                Member member = _members[i];
                string toothCountInfo = plate.GetToothCountInfo(member);
                Polygon clippedMemberPolygon;

                // The short-circuit means clipping is only attempted when there is text to show;
                // members with blank info or nothing inside the zoom rectangle get no label.
                if (!string.IsNullOrWhiteSpace(toothCountInfo) && TryGetClippedMemberPolygon(member, yFlippedZoomRectangle, out clippedMemberPolygon))
                {
                    Vector2 midPoint;
                    Vector2Collection bestAreaPoints;

                    // Different options are needed to ensure that the tooth count is positioned in the right
                    // area of a truss where the member divides into two paths to connect with a target plate.
                    // To handle this, the area with the greatest area is the only area considered when working
                    // out where to draw the tooth count label.
                    if (FindBestMemberAreaNearPlate(clippedMemberPolygon.Points, plate.PolygonPoints, out bestAreaPoints))
                    {
                        midPoint = bestAreaPoints.Centre;
                    }
                    else
                    {
                        // Fallback when no plate edge produced an overlap region: the centre of
                        // the whole visible part of the member.
                        midPoint = clippedMemberPolygon.Points.Centre;
                    }

                    // Shifts the baseline in Y by half the font height, converted from points to
                    // world units; e.g. a 10-point font moves it by the world length of 5 points,
                    // so the text is not simply anchored on its baseline at the midpoint.
                    Vector2 tooltTextLoc = new Vector2(midPoint.X, midPoint.Y + output.ConvertPointsToWorldUnits(textFont.Height / 2.0));

                    // Opacity is switched on only around this one text call and set back to false
                    // afterwards; with the option off the output's existing opacity is left as it
                    // was.
                    if (_options.ShowToothCountOpaque)
                    {
                        output.IsOpaque = true;
                    }

                    output.DrawWorldText(tooltTextLoc.X, tooltTextLoc.Y, toothCountInfo);

                    if (_options.ShowToothCountOpaque)
                    {
                        output.IsOpaque = false;
                    }
                }
            }

            // Only the font is restored; the text alignment set above stays on the output.
            output.CurrentFont = saveFont;
        }

        /// <summary>
        /// Try to clip a member polygon to a specified zoom rectangle.
        /// </summary>
        /// <param name="member">The member to which the polygon belongs.</param>
        /// <param name="zoomRect">The zoom rectangle, specified in the coordinates in which DrawTeethInfo() will be called.</param>
        /// <param name="clippedMemberPolygon">The clipped member polygon.</param>
        /// <returns>True if something is visible, false if not.</returns>
        private static bool TryGetClippedMemberPolygon(Member member, Rectangle zoomRect, out Polygon clippedMemberPolygon)
        {
            // The whole member outline is built first; clipping yields a new polygon in the out
            // parameter.
            Polygon memberPolygon = new Polygon(member.Points);

            // This following function sometimes returns a polygon with a -ve area (due to the zoom rect
            // being flipped about its X-axis). If that happens, we need to reverse the points before
            // taking points.Centre. This is critical to positioning the tooth count label in the right
            // area of the member.
            if (!memberPolygon.ClipToRectangle(zoomRect, out clippedMemberPolygon))
            {
                // Nothing of the member lies inside the rectangle, so callers skip it.
                return false;
            }

            if (clippedMemberPolygon.Area < 0.0)
            {
                clippedMemberPolygon.Points.Reverse();
            }

            return true;
        }

        /// <summary>
        /// Finds a polygon representing the area where a member overlaps a plate.
        /// </summary>
        /// <param name="memberPoints">The points of the member.</param>
        /// <param name="platePoints">The points of the plate.</param>
        /// <param name="bestAreaPoints">The best member overlap area found.</param>
        /// <returns>True if found what is believed to be the desired area of the overlap, false
        /// otherwise.</returns>
        private bool FindBestMemberAreaNearPlate(Vector2Collection memberPoints, Vector2Collection platePoints, out Vector2Collection bestAreaPoints)
        {
            // Stays null unless some candidate has a positive area, and the return value is
            // derived from it alone.
            bestAreaPoints = null;
            int numPlatePoints = platePoints.Count;
            int numMemberPoints = memberPoints.Count;
            // One flag per plate vertex: true when the vertex is inside or on the member outline.
            bool[] platePointIsInsideMember = new bool[platePoints.Count];

            for (int i = 0; i < numPlatePoints; ++i)
            {
                platePointIsInsideMember[i] = Legacy.IsPointInOrOnPolygon(platePoints[i], memberPoints, numMemberPoints);
            }

            int maxAreaPolygonCount = 0;
            // At most three candidate regions are kept; qualifying plate edges met after the third
            // are ignored even if their region would be larger.
            Polygon[] maxAreaPolygons = new Polygon[3];

            for (int j = 0; j < platePoints.Count; ++j)
            {
                // Wraps the last vertex back to the first so the closing edge is included; with 4
                // plate points, j = 3 gives otherIndex 0.
                int otherIndex = (j + 1) % platePoints.Count;

                // Only plate edges with at least one endpoint inside the member are used to cut
                // the member.
                if (platePointIsInsideMember[j] || platePointIsInsideMember[otherIndex])
                {
                    LineSegment2 s = new LineSegment2(platePoints[j], platePoints[otherIndex]);
                    Vector2Collection clippedMemberPolygon = Legacy.ClipToLine(memberPoints, s);

                    // Fewer than three points cannot enclose an area, so such results are dropped.
                    if (clippedMemberPolygon.Count > 2 && maxAreaPolygonCount < 3)
                    {
                        maxAreaPolygons[maxAreaPolygonCount] = new Polygon(clippedMemberPolygon);
                        ++maxAreaPolygonCount;
                    }
                }
            }

            if (maxAreaPolygonCount > 0)
            {
                // Find the polygon with the greatest area
                double greatestArea = 0.0;
                // Walks all three slots; slots never filled stay null and are skipped.
                foreach (Polygon candidatePolygon in maxAreaPolygons)
                {
                    if (candidatePolygon != null)
                    {
                        // Absolute area is compared because the winding, and so the sign, of a
                        // clipped polygon can vary.
                        double candidateArea = Math.Abs(candidatePolygon.Area);

                        // Strict comparison keeps the earlier candidate on ties and never selects
                        // a zero-area one; e.g. areas 4, -9 and 9 give 4, 9, 9 and the second
                        // wins. If all are zero the method returns false.
                        if (candidateArea > greatestArea)
                        {
                            greatestArea = candidateArea;
                            bestAreaPoints = candidatePolygon.Points;
                        }
                    }
                }
            }

            return bestAreaPoints != null;
        }

        /// <summary>
        /// Draw the plate QC data.
        /// </summary>
        /// <param name="output">The drawing context.</param>
        /// <param name="plate">The plate associated with the QC data.</param>
        public void DrawPlateQCData(OutputContext output, Plate plate)
        {
            Graphics.Font font;

            output.GetFont(out font, FontList.Standard);
            // The QC text height is set on a clone, not on the font GetFont returned.
            Graphics.Font textFont = font.Clone() as Graphics.Font;
            textFont.Height = _options.PlateQCDataTextSize;
            Graphics.Font saveFont = output.CurrentFont;
            output.CurrentFont = textFont;

            // Bottom plus centre alignment: the text sits above its anchor point, centred on X.
            output.TextAlign = (uint)Graphics.TextAlign.Bottom | (uint)Graphics.TextAlign.Center;
            // One solid pen of the QC line width is used for every circle and cross-hair in the
            // member loop.
            output.CurrentPen = output.CreatePen(_options.PlateQCDataLineWidth, Colour.Black, PenType.SimpleSolid);

            Rectangle yFlippedZoomRectangle = _zoomRectangle * new Vector2(1.0, -1.0);

            for (int i = 0; i < _members.Count; ++i)
            {
                Member member = _members[i];

                // Only members for which the plate reports a defect get a marker; the same call
                // supplies the circle radius and the tooth count shown beside it.
                if (plate.TryGetMemberDefectRadius(member, out double radius, out int toothCount))
                {
                    Polygon clippedMemberPolygon;

                    if (TryGetClippedMemberPolygon(member, yFlippedZoomRectangle, out clippedMemberPolygon))
                    {
                        // Unlike DrawTeethInfo, the marker goes straight at the centre of the
                        // visible part of the member, with no search for an overlap region.
                        Vector2 midPoint = clippedMemberPolygon.Points.Centre;

                        // The centre is in world units but the size is passed as a diameter in
                        // points; a radius of 5 world units becomes 10 world units converted to
                        // points.
                        output.DrawWorldCircle(midPoint, output.ConvertWorldUnitsToPoints(radius * 2.0));

                        // The horizontal stroke spans the circle's full width through its centre.
                        output.MoveToWorldPosition(midPoint.X - radius, midPoint.Y);
                        output.DrawWorldLineTo(midPoint.X + radius, midPoint.Y);

                        // The vertical stroke completes the cross-hair, spanning the circle's
                        // height.
                        output.MoveToWorldPosition(midPoint.X, midPoint.Y - radius);
                        output.DrawWorldLineTo(midPoint.X, midPoint.Y + radius);

                        if (_options.ShowPlateQCToothData)
                        {
                            // Anchored at the circle edge on the lower-Y side, with the
                            // bottom-centre alignment set above.
                            Vector2 textLoc = new Vector2(midPoint.X, midPoint.Y - radius);
                            // Invariant culture is used to format the count into the resource
                            // string.
                            string toothCountText = string.Format(CultureInfo.InvariantCulture, FrameImageResourceHelper.GetResourceString("PlateQC_TeethRequiredFormat"), toothCount);
                            output.DrawWorldText(textLoc.X, textLoc.Y, toothCountText);
                        }
                    }
                }
            }

            // The plate draws its own QC detail with the same line width, mirrored rectangle and
            // legend style used here.
            plate.DrawQCDetail(output, _options.PlateQCDataLineWidth, yFlippedZoomRectangle, _options.PlateQCLegendStyle);

            if (_options.ShowPlateQCLegend)
            {
                bool displayClipMessage = false;

                // The clip message is wanted as soon as one plate vertex is not inside the
                // mirrored zoom rectangle.
                foreach (Vector2 point in plate.PolygonPoints)
                {
                    if (yFlippedZoomRectangle.GetClipArea(point, CoordinateSystem.Drawing) != RectClipArea.Inside)
                    {
                        displayClipMessage = true;
                        break;
                    }
                }

                // Legend style values other than the two below draw no legend.
                switch (_options.PlateQCLegendStyle)
                {
                    case PlateQCLegendStyle.PlateQCLegendStyle_Normal:
                        {
                            // The legend is anchored at the rectangle's origin X and its extreme
                            // Y; the legend methods build downward from there.
                            DrawPlateQCLegend(output, plate, new Vector2(yFlippedZoomRectangle.Origin.X, yFlippedZoomRectangle.ExtremeY), displayClipMessage);
                        }

                        break;

                    case PlateQCLegendStyle.PlateQCLegendStyle_Reduced:
                        {
                            DrawReducedPlateQCLegend(output, plate, new Vector2(yFlippedZoomRectangle.Origin.X, yFlippedZoomRectangle.ExtremeY), displayClipMessage);
                        }

                        break;
                }
            }

            // Restores the caller's font, which also undoes the 1.5× height the legend may have
            // set on the clone; the pen is left as the null stock pen rather than the earlier one.
            output.CurrentFont = saveFont;
            output.SelectStockObject(StockObject.NullPen);
        }

        /// <summary>
        /// Draw the QC legend.
        /// </summary>
        /// <param name="output">The drawing context.</param>
        /// <param name="plate">The plate associated with the QC data legend.</param>
        /// <param name="legendOrigin">The origin point for the legend.</param>
        /// <param name="displayClipMessage">If true, the clip message will be displayed.</param>
        public void DrawPlateQCLegend(OutputContext output, Plate plate, Vector2 legendOrigin, bool displayClipMessage)
        {
            Graphics.Font font;

            output.GetFont(out font, FontList.Standard);
            Graphics.Font textFont = font.Clone() as Graphics.Font;
            textFont.Height = _options.PlateQCLegendTextSize;
            // The previous font is not saved here; DrawPlateQCData restores it after the legend is
            // drawn.
            output.CurrentFont = textFont;

            // Lines spacing height.
            double lineSpacingHeight = output.ConvertPointsToWorldUnits(_options.PlateQCLegendTextSize);
            // Space between first line and the title.
            double titleGap = lineSpacingHeight / 2.0;
            // Small indent, or space next to the diagram.  Also is the border around the legend.
            double smallIndent = output.ConvertPointsToWorldUnits(6.0);
            // Collect the radius.
            double radius = plate.QCToleranceCircleDiameter / 2.0;

            // Text to display.
            string headerText = "= ";
            // Plate name and type joined by a single space.
            string nameAndTypeText = plate.Name + " " + plate.Type;
            string radiusToleranceText = FrameImageResourceHelper.GetResourceString("PlateQC_RadiusToleranceCircle");
            string fabTolFormat = FrameImageResourceHelper.GetResourceString("PlateQC_FabricationTolerancePolygonFormat");
            // The same format string filled with 0 labels the zero-tolerance row; both tolerance
            // rows use invariant culture, while the lines below use the current UI culture.
            string minFabText = string.Format(CultureInfo.InvariantCulture, fabTolFormat, 0);
            string fabricationToleranceText = string.Format(CultureInfo.InvariantCulture, fabTolFormat, plate.FabricationTolerance);
            string stressIndexText = string.Format(CultureInfo.CurrentUICulture, FrameImageResourceHelper.GetResourceString("PlateQC_JointStressIndexFormat"), plate.JointStressIndex);
            string fabToleranceRadiusText = string.Format(CultureInfo.CurrentUICulture, FrameImageResourceHelper.GetResourceString("PlateQC_FabricationToleranceFormat"), plate.FabricationTolerance);
            // The joint number may be shown as a letter, depending on ShowJointLabelsAsLetter.
            string jointText = string.Format(CultureInfo.CurrentUICulture, FrameImageResourceHelper.GetResourceString("PlateQC_JointFormat"), Label.FormatJointNumber(plate.JointId, _options.ShowJointLabelsAsLetter, null));

            // 1). Drawing Header.

            // Used to collect the length of these indicators.
            Size minFabExtent = output.CalculateTextExtent(headerText);
            // Dividing the text extent by WorldUnitsScale turns it into world units; the width of
            // "= " forms part of the value column's right edge.
            double minFabExtentX = minFabExtent.Width / output.WorldUnitsScale;

            Size tolExtent = output.CalculateTextExtent(fabricationToleranceText);
            // The width of the formatted fabrication tolerance completes fieldsX, the right edge
            // that both tolerance values are right-aligned to.
            double tolExtentX = tolExtent.Width / output.WorldUnitsScale;

            // Drawing points.
            double currentX = legendOrigin.X + smallIndent + radius;
            // Starting one indent below the top leaves a border above the first row.
            double currentY = legendOrigin.Y - smallIndent;

            // Extra vertical shift for when radius exceeds half the line spacing.
            if (titleGap < radius)
            {
                // The circle centre drops by the larger of the radius and titleGap; e.g. spacing 4
                // gives titleGap 2, so radius 3 drops it 3 while radius 1 drops it 2.
                currentY -= radius;
            }
            else
            {
                currentY -= titleGap;
            }

            // Indent for Texts.
            double headerTextXIndent = currentX + smallIndent + radius;
            // The circle label's baseline sits titleGap above the circle centre.
            double circleRadiusTextY = currentY + titleGap;
            // Right edge of the value column: text indent plus the widths of "= " and of the
            // fabrication tolerance text.
            double fieldsX = headerTextXIndent + minFabExtentX + tolExtentX;

            // Draw Border if desired.
            if (_options.ShowPlateQCLegendOpaque)
            {
                // Height is seven line spacings, two indents and the larger of titleGap and
                // radius; spacing 4, indent 2 and radius 3 give 28 + 4 + 3 = 35 world units.
                double drawnHeight = 7.0 * lineSpacingHeight + 2.0 * smallIndent + Math.Max(titleGap, radius);
                Rectangle border = new Rectangle(new Vector2(legendOrigin.X, legendOrigin.Y - drawnHeight), new Vector2(fieldsX + smallIndent, legendOrigin.Y));

                // With no pen, only the background fill is drawn and the box has no outline.
                output.CurrentPen = null;
                output.CurrentBrush = output.DefaultBackgroundBrush;
                output.DrawWorldRectangle(border);
            }

            // Draw circle and a center point. + Add Text.
            output.SelectStockObject(StockObject.BlackBrush);
            // Filled with the black brush; the diameter is converted from world units to points,
            // as in DrawPlateQCData.
            output.DrawWorldCircle(new Vector2(currentX, currentY), output.ConvertWorldUnitsToPoints(plate.QCToleranceCircleDiameter));
            // The null brush is selected straight after so later shapes are drawn unfilled.
            output.SelectStockObject(StockObject.NullBrush);

            output.TextAlign = (uint)Graphics.TextAlign.Baseline | (uint)Graphics.TextAlign.Left;
            output.DrawWorldText(headerTextXIndent, circleRadiusTextY, radiusToleranceText);

            // Second drop: a large circle moves the next row a further radius below its centre;
            // otherwise the next row is one line spacing below the circle label.
            if (titleGap < radius)
            {
                currentY -= radius;
            }
            else
            {
                currentY = circleRadiusTextY - lineSpacingHeight;
            }

            // 2). Drawing symbols and numbers.
            double xStart = legendOrigin.X + smallIndent;
            // Each row's symbol line runs across one tolerance-circle diameter.
            double xEnd = xStart + plate.QCToleranceCircleDiameter;

            // A dotted diagonal dropping one line spacing is the symbol for the zero-tolerance
            // row.
            output.CurrentPen = output.CreatePen(_options.PlateQCDataLineWidth, Colour.Black, PenType.SimpleDottedLine);
            output.MoveToWorldPosition(xStart, currentY);
            output.DrawWorldLineTo(xEnd, currentY - lineSpacingHeight);

            output.TextAlign = (uint)Graphics.TextAlign.Baseline | (uint)Graphics.TextAlign.Left;
            // "= " is left-aligned at the text indent and the value is right-aligned at fieldsX,
            // lining both rows up in columns.
            output.DrawWorldText(headerTextXIndent, currentY, headerText);

            output.TextAlign = (uint)Graphics.TextAlign.Baseline | (uint)Graphics.TextAlign.Right;
            output.DrawWorldText(fieldsX, currentY, minFabText);

            currentY -= lineSpacingHeight;

            // A solid diagonal of the same shape is the symbol for the fabrication tolerance row.
            output.CurrentPen = output.CreatePen(_options.PlateQCDataLineWidth, Colour.Black, PenType.SimpleSolid);
            output.MoveToWorldPosition(xStart, currentY);
            output.DrawWorldLineTo(xEnd, currentY - lineSpacingHeight);

            output.TextAlign = (uint)Graphics.TextAlign.Baseline | (uint)Graphics.TextAlign.Left;
            output.DrawWorldText(headerTextXIndent, currentY, headerText);

            output.TextAlign = (uint)Graphics.TextAlign.Baseline | (uint)Graphics.TextAlign.Right;
            output.DrawWorldText(fieldsX, currentY, fabricationToleranceText);

            output.CurrentPen = output.CreatePen(_options.PlateQCDataLineWidth, Colour.Black, PenType.SimpleSolid);

            // 3). Header Text.
            headerTextXIndent = xStart;
            // An extra titleGap separates the symbol rows from the text lines, which now start at
            // the left indent.
            currentY -= (lineSpacingHeight + titleGap);

            output.TextAlign = (uint)Graphics.TextAlign.Baseline | (uint)Graphics.TextAlign.Left;
            // The next four lines each drop one line spacing: stress index, fabrication tolerance,
            // name and type, then joint.
            output.DrawWorldText(headerTextXIndent, currentY, stressIndexText);

            currentY -= lineSpacingHeight;
            output.DrawWorldText(headerTextXIndent, currentY, fabToleranceRadiusText);

            currentY -= lineSpacingHeight;
            output.DrawWorldText(headerTextXIndent, currentY, nameAndTypeText);

            currentY -= lineSpacingHeight;
            output.DrawWorldText(headerTextXIndent, currentY, jointText);

            // Display the clip message, if the need be.
            if (displayClipMessage)
            {
                // The clip message sits one line plus an indent lower.
                currentY -= (lineSpacingHeight + smallIndent);
                // The 1.5× height is set on the clone that is the output's current font, and it
                // stays for the rotational message below.
                textFont.Height = _options.PlateQCLegendTextSize * 1.5;

                if (_options.ShowPlateQCLegendOpaque)
                {
                    output.IsOpaque = true;
                }

                output.DrawWorldText(headerTextXIndent, currentY, FrameImageResourceHelper.GetResourceString("PlateQC_PlateEdgeClippedMessage"));

                if (_options.ShowPlateQCLegendOpaque)
                {
                    output.IsOpaque = false;
                }
            }

            // Code 1 adds the rotational tolerance message below any clip message; both can
            // appear.
            if (plate.QCMessageCode == 1)
            {
                currentY -= (lineSpacingHeight + smallIndent);
                textFont.Height = _options.PlateQCLegendTextSize * 1.5;

                if (_options.ShowPlateQCLegendOpaque)
                {
                    output.IsOpaque = true;
                }

                output.DrawWorldText(headerTextXIndent, currentY, FrameImageResourceHelper.GetResourceString("PlateQC_RotationalToleranceRestricted"));

                if (_options.ShowPlateQCLegendOpaque)
                {
                    output.IsOpaque = false;
                }
            }
        }

        /// <summary>
        /// Draw the QC legend.
        /// </summary>
        /// <param name="output">The drawing context.</param>
        /// <param name="plate">The plate associated with the QC data legend.</param>
        /// <param name="legendOrigin">The origin point for the legend.</param>
        /// <param name="displayClipMessage">If true, the clip message will be displayed.</param>
        public void DrawReducedPlateQCLegend(OutputContext output, Plate plate, Vector2 legendOrigin, bool displayClipMessage)
        {
            Graphics.Font font;

            output.GetFont(out font, FontList.Standard);
            // The legend height is set on a clone, not on the font GetFont returned; the caller
            // restores the previous font.
            Graphics.Font textFont = font.Clone() as Graphics.Font;
            textFont.Height = _options.PlateQCLegendTextSize;
            output.CurrentFont = textFont;

            // Lines spacing height.
            double lineSpacingHeight = output.ConvertPointsToWorldUnits(_options.PlateQCLegendTextSize);
            // Space between the groups of lines.
            double titleGap = lineSpacingHeight / 2.0;
            // Small indent, or space next to the diagram.  Also is the border around the legend.
            double smallIndent = output.ConvertPointsToWorldUnits(6.0);

            // Text to display.
            string jointText = string.Format(CultureInfo.CurrentUICulture, FrameImageResourceHelper.GetResourceString("PlateQC_JointFormat"), Label.FormatJointNumber(plate.JointId, _options.ShowJointLabelsAsLetter, null));
            string nameAndTypeText = plate.Name + " " + plate.Type;
            // The stress index is formatted with the current UI culture, like the other legend
            // lines.
            string stressIndexText = string.Format(CultureInfo.CurrentUICulture, FrameImageResourceHelper.GetResourceString("PlateQC_JointStressIndexFormat"), plate.JointStressIndex);
            // Multiplying by 25.4 converts inches to millimetres before conversion to native
            // units; e.g. 0.25 becomes 6.35 mm.
            double normToleranceMillimetres = Units.MillimetresToNativeUnits(_options.OutputContext, (_plateLocationTolerance * 25.4));
            // Formatted as a plate measurement by the output context's own formatter.
            string locationToleranceText = string.Format(CultureInfo.CurrentUICulture, FrameImageResourceHelper.GetResourceString("PlateQC_Reduced_LocationToleranceFormat"), _options.OutputContext.FormatMeasurementValue(normToleranceMillimetres, MeasurementType.Plate, true, false, string.Empty));
            string angleToleranceText;

            // If the absolute minimum and maximum rotation angles differ by no more than 0.1, one
            // symmetric value is shown from the maximum; e.g. -5 and 5.05 give one value, while -3
            // and 5 use the extended format with both.
            if (Tolerance.IsNearEqual(Math.Abs(plate.QCMinimumRotationAngle), Math.Abs(plate.QCMaximumRotationAngle), 0.1))
            {
                angleToleranceText = string.Format(CultureInfo.CurrentUICulture, FrameImageResourceHelper.GetResourceString("PlateQC_Reduced_AngleToleranceFormat"), Math.Abs(plate.QCMaximumRotationAngle));
            }
            else
            {
                angleToleranceText = string.Format(CultureInfo.CurrentUICulture, FrameImageResourceHelper.GetResourceString("PlateQC_Reduced_ExtendedAngleToleranceFormat"), plate.QCMaximumRotationAngle, plate.QCMinimumRotationAngle);
            }

            // Collect all the text to display.
            List<string> legendText = new List<string>(5);
            legendText.Add(jointText);
            legendText.Add(nameAndTypeText);
            legendText.Add(stressIndexText);
            legendText.Add(locationToleranceText);
            legendText.Add(angleToleranceText);

            // The longest text to draw.
            double longestTextWidth = 0.0;

            foreach (string legend in legendText)
            {
                Size tolExtent = output.CalculateTextExtent(legend);
                // Each extent is converted to world units before taking the maximum.
                longestTextWidth = Math.Max(longestTextWidth, tolExtent.Width / output.WorldUnitsScale);
            }

            // Draw Border if required.
            if (_options.ShowPlateQCLegendOpaque)
            {
                // Height is five line spacings, two indents and one titleGap; the width is the
                // longest text plus an indent on each side.
                double drawnHeight = 5.0 * lineSpacingHeight + 2.0 * smallIndent + titleGap;
                Rectangle border = new Rectangle(new Vector2(legendOrigin.X, legendOrigin.Y - drawnHeight), new Vector2(legendOrigin.X + longestTextWidth + 2.0 * smallIndent, legendOrigin.Y));

                // With no pen, only the background fill is drawn.
                output.CurrentPen = null;
                output.CurrentBrush = output.DefaultBackgroundBrush;
                output.DrawWorldRectangle(border);
            }

            // Drawing points.
            double currentX = legendOrigin.X + smallIndent;
            // Rows start one indent below the top and one indent in from the left edge.
            double currentY = legendOrigin.Y - smallIndent;

            // 1). Drawing symbols and numbers.

            // Angle tolerance.
            output.TextAlign = (uint)Graphics.TextAlign.Baseline | (uint)Graphics.TextAlign.Left;
            // Rows are drawn top-down: angle tolerance, location tolerance, then, after an extra
            // titleGap, stress index, name and type, and joint.
            output.DrawWorldText(currentX, currentY, angleToleranceText);

            // Location tolerance.
            currentY -= lineSpacingHeight;
            output.TextAlign = (uint)Graphics.TextAlign.Baseline | (uint)Graphics.TextAlign.Left;
            output.DrawWorldText(currentX, currentY, locationToleranceText);

            // Stress index:
            currentY -= (lineSpacingHeight + titleGap);
            output.TextAlign = (uint)Graphics.TextAlign.Baseline | (uint)Graphics.TextAlign.Left;
            output.DrawWorldText(currentX, currentY, stressIndexText);

            // Name and Type:
            currentY -= lineSpacingHeight;
            output.TextAlign = (uint)Graphics.TextAlign.Baseline | (uint)Graphics.TextAlign.Left;
            output.DrawWorldText(currentX, currentY, nameAndTypeText);

            // Joint:
            currentY -= lineSpacingHeight;
            output.TextAlign = (uint)Graphics.TextAlign.Baseline | (uint)Graphics.TextAlign.Left;
            output.DrawWorldText(currentX, currentY, jointText);

            // Display the clip message, if the need be.
            if (displayClipMessage)
            {
                // The clip message sits one line plus an indent lower.
                currentY -= (lineSpacingHeight + smallIndent);
                // The 1.5× height is set on the clone that is the current font and stays for the
                // rotational message below.
                textFont.Height = _options.PlateQCLegendTextSize * 1.5;

                if (_options.ShowPlateQCLegendOpaque)
                {
                    output.IsOpaque = true;
                }

                output.DrawWorldText(currentX, currentY, FrameImageResourceHelper.GetResourceString("PlateQC_PlateEdgeClippedMessage"));

                if (_options.ShowPlateQCLegendOpaque)
                {
                    output.IsOpaque = false;
                }
            }

            // Code 1 adds the rotational tolerance message below any clip message.
            if (plate.QCMessageCode == 1)
            {
                currentY -= (lineSpacingHeight + smallIndent);
                textFont.Height = _options.PlateQCLegendTextSize * 1.5;

                if (_options.ShowPlateQCLegendOpaque)
                {
                    output.IsOpaque = true;
                }

                output.DrawWorldText(currentX, currentY, FrameImageResourceHelper.GetResourceString("PlateQC_RotationalToleranceRestricted"));

                if (_options.ShowPlateQCLegendOpaque)
                {
                    output.IsOpaque = false;
                }
            }
        }

        /// <summary>
        /// Responsible for returning the locations of points that should be highlighted
        /// for the pointType
        /// </summary>
        /// <param name="pointType">Point to search for.</param>
        /// <param name="useUpperEdge">Whether to use upper or lower chord.</param>
        /// <param name="points">List of points to be highlighted, and their corresponding labels.</param>
        /// <returns>True if matching points were found, false otherwise.</returns>
        public bool TryFindPosiBlockPoints(PosiBlockPoint pointType, bool useUpperEdge, out SortedLabelledPoints points)
        {
            // A new collection is created even when no struts match, so the out value is never
            // null.
            points = new SortedLabelledPoints();

            foreach (Member member in _members)
            {
                // Only posi-block strut members contribute points.
                if (member.MemberType == CutMemberType.PosiBlockStrut)
                {
                    Vector2 p1 = Vector2.Origin;
                    string p1Text = string.Empty;
                    Vector2 p2 = Vector2.Origin;
                    string p2Text = string.Empty;

                    if (useUpperEdge)
                    {
                        // FindLineEnd is called with false for the upper edge and true for the
                        // lower, for end indices 0 and 1.
                        p1 = member.FindLineEnd(0, false);
                        p2 = member.FindLineEnd(1, false);
                    }
                    else
                    {
                        p1 = member.FindLineEnd(0, true);
                        p2 = member.FindLineEnd(1, true);
                    }

                    // Each end is labelled with the result of LocateChord for its position.
                    p1Text = LocateChord(p1);
                    p2Text = LocateChord(p2);

                    if (pointType == PosiBlockPoint.Base)
                    {
                        // Base takes the end with the smaller X; on equal X the second end is
                        // used.
                        if (p1.X < p2.X)
                        {
                            points.Add(p1, p1Text);
                        }
                        else
                        {
                            points.Add(p2, p2Text);
                        }
                    }
                    else if (pointType == PosiBlockPoint.BaseFulcrum)
                    {
                        // BaseFulcrum takes the end with the larger X; on equal X the second end
                        // is used.
                        if (p1.X > p2.X)
                        {
                            points.Add(p1, p1Text);
                        }
                        else
                        {
                            points.Add(p2, p2Text);
                        }
                    }
                    else if (pointType == PosiBlockPoint.Fulcrum)
                    {
                        // Fulcrum takes the midpoint of the two ends and gives it no label.
                        Vector2 centrePoint = (p1 + p2) / 2.0;
                        points.Add(centrePoint, string.Empty);
                    }
                    else if (pointType == PosiBlockPoint.LeftApex)
                    {
                        // LeftApex takes the end whose X is nearer the apex X; on equal distance
                        // the second end is used.
                        if (Math.Abs(p1.X - _apex.X) < Math.Abs(p2.X - _apex.X))
                        {
                            points.Add(p1, p1Text);
                        }
                        else
                        {
                            points.Add(p2, p2Text);
                        }
                    }
                    else if (pointType == PosiBlockPoint.RightApex)
                    {
                        // RightApex takes the end whose X is farther from the apex X; on equal
                        // distance the second end is used.
                        if (Math.Abs(p1.X - _apex.X) > Math.Abs(p2.X - _apex.X))
                        {
                            points.Add(p1, p1Text);
                        }
                        else
                        {
                            points.Add(p2, p2Text);
                        }
                    }
                }
            }

            // Point types not handled above add nothing, so they return false.
            return points.Count > 0;
        }

        /// <summary>
        /// Find the double cut overhang..
        /// </summary>
        /// <param name="side">The side.</param>
        /// <returns>The overhang.</returns>
        public LabelledPointList FindDoubleCutOverhang(SideFilter side)
        {
            // Used as a "no member seen yet" flag: set true before each side's scan and cleared by
            // the first member.
            bool done = false;
            LabelledPointList points = new LabelledPointList();

            /* Do one on the LH side */
            if ((side == SideFilter.Left) || (side == SideFilter.Both))
            {
                Member memberToDisplay = null;
                double doubleCutPos = 0.0;

                done = true;

                foreach (Member member in _members)
                {
                    // Leftmost X of each member; the member with the smallest one is picked.
                    double extPos = member.GetExtremity(ExtremityType.Leftmost, true).X;

                    if (done)
                    {
                        done = false;
                        doubleCutPos = extPos;
                        memberToDisplay = member;
                    }
                    else
                    {
                        // Strict comparison keeps the earlier member on ties.
                        if (extPos < doubleCutPos)
                        {
                            doubleCutPos = extPos;
                            memberToDisplay = member;
                        }
                    }
                }

                // Still true only when _members is empty, in which case this side adds nothing.
                if (done == false)
                {
                    int start = 0;
                    bool includePoints = false;

                    // If the outline's first point is left of its last, start is End0Points and
                    // includePoints is true; otherwise start counts from the other end, e.g. 8
                    // points with End0Points 3 gives 5.
                    if (memberToDisplay.Points[0].X < memberToDisplay.Points[memberToDisplay.NumberOfPoints - 1].X)
                    {
                        includePoints = true;
                        start = memberToDisplay.End0Points;
                    }
                    else
                    {
                        start = memberToDisplay.NumberOfPoints - memberToDisplay.End0Points;
                    }

                    // AddDoubleCut runs only when start exceeds 2.
                    if (start > 2)
                    {
                        AddDoubleCut(includePoints, start, points, memberToDisplay);
                    }
                }
            }

            /* Do one on the RH side */
            if ((side == SideFilter.Right) || (side == SideFilter.Both))
            {
                Member memberToDisplay = null;
                double doubleCutPos = 0.0;

                done = true;

                foreach (Member member in _members)
                {
                    // This side picks the member whose rightmost X is the greatest.
                    double extPos = member.GetExtremity(ExtremityType.Rightmost, true).X;

                    if (done)
                    {
                        done = false;
                        doubleCutPos = extPos;
                        memberToDisplay = member;
                    }
                    else
                    {
                        // Strict comparison keeps the earlier member on ties.
                        if (extPos > doubleCutPos)
                        {
                            doubleCutPos = extPos;
                            memberToDisplay = member;
                        }
                    }
                }

                if (done == false)
                {
                    int start = 0;
                    bool includePoints = false;

                    // Mirror of the left-side test: the first point must be right of the last.
                    if (memberToDisplay.Points[0].X > memberToDisplay.Points[memberToDisplay.NumberOfPoints - 1].X)
                    {
                        includePoints = true;
                        start = memberToDisplay.End0Points;
                    }
                    else
                    {
                        start = memberToDisplay.NumberOfPoints - memberToDisplay.End0Points;
                    }

                    if (start > 2)
                    {
                        AddDoubleCut(includePoints, start, points, memberToDisplay);
                    }
                }
            }

            // May be empty if no side matched or no member qualified.
            return points;
        }

        /// <summary>
        /// Responsible for returning the locations of points that should be highlighted
        /// for the Nail Clusters
        /// </summary>
        /// <param name="nailClusterPoints">List of points to be highlighted, and their corresponding labels.</param>
        /// <returns>True if matching points were found, false otherwise.</returns>
        public bool TryFindNailClusterPoints(out LabelledPointList nailClusterPoints)
        {
            nailClusterPoints = new LabelledPointList();

            // Each cluster adds two points, its leftmost and rightmost extremities, both labelled
            // with its member name.
            foreach (NailCluster nailCluster in _nailClusters)
            {
                nailClusterPoints.Add(nailCluster.FindExtremity(ExtremityType.Leftmost), nailCluster.MemberName);
                nailClusterPoints.Add(nailCluster.FindExtremity(ExtremityType.Rightmost), nailCluster.MemberName);
            }

            return nailClusterPoints.Count > 0;
        }

        /// <summary>
        /// Responsible for returning the locations of points that should be highlighted
        /// for the accident nails
        /// </summary>
        /// <param name="accidentPoints">List of points to be highlighted, and their corresponding labels.</param>
        /// <returns>True if matching points were found, false otherwise.</returns>
        public bool TryFindAccidentPoints(out SortedLabelledPoints accidentPoints)
        {
            accidentPoints = new SortedLabelledPoints();

            foreach (Accident accident in _accidents)
            {
                // The loop runs for i = 0 and then i = 2 and the indices accumulate, so it checks
                // polygon point pairs (0, 1) and then (2, 3).
                int p1i = 0;
                int p2i = 1;

                for (int i = 0; i <= 2; i += 2)
                {
                    p1i += i;
                    p2i += i;

                    Vector2 p;

                    // The point with the lower Y is taken when strictly lower; the tolerance test
                    // below only applies when the first point's Y is not lower.
                    if (accident.PolygonPoints[p1i].Y < accident.PolygonPoints[p2i].Y)
                    {
                        p = accident.PolygonPoints[p1i];
                    }
                    else
                    {
                        // Within 0.1 in Y, the first point is kept only when it is the outer end
                        // on its side of the apex: left of both the second point and the apex, or
                        // right of both; otherwise the second point is used.
                        if (Tolerance.IsNearEqual(accident.PolygonPoints[p1i].Y, accident.PolygonPoints[p2i].Y, 0.1))
                        {
                            if (accident.PolygonPoints[p1i].X < accident.PolygonPoints[p2i].X)
                            {
                                if (accident.PolygonPoints[p1i].X < _apex.X)
                                {
                                    p = accident.PolygonPoints[p1i];
                                    accidentPoints.Add(p, accident.MemberId);
                                    // Skips the Add at the loop end because this point has already
                                    // been added.
                                    continue;
                                }
                            }
                            else if (accident.PolygonPoints[p1i].X > accident.PolygonPoints[p2i].X)
                            {
                                if (accident.PolygonPoints[p1i].X > _apex.X)
                                {
                                    p = accident.PolygonPoints[p1i];
                                    accidentPoints.Add(p, accident.MemberId);
                                    continue;
                                }
                            }

                            p = accident.PolygonPoints[p2i];
                        }
                        else
                        {
                            // The second point is clearly lower in Y.
                            p = accident.PolygonPoints[p2i];
                        }
                    }

                    // Each accident adds exactly two points, one per pair, labelled with its
                    // member id.
                    accidentPoints.Add(p, accident.MemberId);
                }
            }

            // False only when there are no accidents.
            return accidentPoints.Count > 0;
        }
    }
}
