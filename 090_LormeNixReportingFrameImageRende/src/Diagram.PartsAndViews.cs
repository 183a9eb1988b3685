using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// Responsible for modelling and rendering the outline of the sceneModel.
    /// The actual drawing is performed by different Renderers.
    /// </summary>
    internal partial class Diagram : ILoggable
    {
        #region Methods

        #region Add Dimension Points

        /// <summary>
        /// Add a list of points to a dimension.  The points need a Description in order to add a number in the drawing.
        /// </summary>
        /// <param name="dimension">Dimension the points are attached to</param>
        /// <param name="dimensionInfo">Dimension settings detailing how to render the points</param>
        /// <param name="orientation">Which direction the 'dash' is drawn on the drawing</param>
        /// <param name="pointsToAdd">The points to added to a dimension.</param>
        private void AddPointList(Dimension dimension, DimensionPointOptions dimensionInfo, DimensionOrientation orientation,
            Vector2Collection pointsToAdd)
        {
            // An empty list adds nothing. The overload below passes empty lists straight on, where
            // a count of zero also adds nothing.
            if (pointsToAdd.Count > 0)
            {
                // Blank descriptions are made so their count matches the points, and no point is
                // lost to the Math.Min in the final overload.
                var descriptions = MakeBlankList(pointsToAdd.Count);
                AddPointList(dimension, dimensionInfo, orientation, pointsToAdd, descriptions, dimensionInfo.DistanceValue);
            }
        }

        /// <summary>
        /// Add a list of points to a dimension.  The points need a Description in order to add a number in the drawing.
        /// </summary>
        /// <param name="dimension">Dimension the points are attached to</param>
        /// <param name="dimensionInfo">Dimension settings detailing how to render the points</param>
        /// <param name="orientation">Which direction the 'dash' is drawn on the drawing</param>
        /// <param name="pointsToAdd">The points to added to a dimension.</param>
        /// <param name="overrideDisplayValue">override the default display value</param>
        private void AddPointList(Dimension dimension, DimensionPointOptions dimensionInfo, DimensionOrientation orientation,
            Vector2Collection pointsToAdd, DistanceValue overrideDisplayValue)
        {
            var descriptions = MakeBlankList(pointsToAdd.Count);
            AddPointList(dimension, dimensionInfo, orientation, pointsToAdd, descriptions, overrideDisplayValue);
        }

        private List<string> MakeBlankList(int count)
        {
            var descriptions = new List<string>(count);
            for (var i = 0; i < count; i++)
            {
                descriptions.Add(string.Empty);
            }

            return descriptions;
        }

        /// <summary>
        /// Add a list of points to a dimension.  The points need a Description in order to add a number in the drawing.
        /// </summary>
        /// <param name="dimension">Dimension the points are attached to</param>
        /// <param name="dimensionInfo">Dimension settings detailing how to render the points</param>
        /// <param name="orientation">Which direction the 'dash' is drawn on the drawing</param>
        /// <param name="pointsToAdd">The points to added to a dimension.</param>
        private void AddPointList(Dimension dimension, DimensionPointOptions dimensionInfo, DimensionOrientation orientation,
            LabelledPointList pointsToAdd)
        {
            // Note: have had count exception here on 4-5-16. Expect problem to be
            // when some members have not got descriptions so lists are different lengths
            Vector2Collection points = new Vector2Collection(pointsToAdd.Count);

            // Points and descriptions are filled in the same pass, so they stay paired by position
            // in enumeration order.
            List<string> descriptions = new List<string>(pointsToAdd.Count);
            foreach (KeyValuePair<Vector2, string> keyValuePair in pointsToAdd)
            {
                points.Add(keyValuePair.Key);
                descriptions.Add(keyValuePair.Value);
            }

            AddPointList(dimension, dimensionInfo, orientation, points, descriptions);
        }

        /// <summary>
        /// Add a list of points to a dimension.  The points will not be rendered, but the tick marks will be drawn on
        /// the drawing. The points need a Description in order to add a number in the drawing.
        /// </summary>
        /// <param name="dimension">Dimension the points are attached to</param>
        /// <param name="dimensionInfo">Dimension settings detailing how to render the points</param>
        /// <param name="pointMembers">List of points and members</param>
        private void AddPointList(Dimension dimension, DimensionPointOptions dimensionInfo, List<PointMember> pointMembers)
        {
            DimPoint dimPoint = new DimPoint(dimensionInfo);

            // Override Dimension Point Options
            UpdateTickLengths(dimension.Orientation, dimPoint);

            dimPoint.InitialiseData(dimensionInfo);

            // Update Angle
            dimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));

            // Update Geomenter Style Text Orientation
            dimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

            if (pointMembers.Count > 0)
            {
                // Now, determine the status of DistanceTextLocation: Mid and Remove the "end" Dimensions
                bool isMultipleDistances = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);
                // c is the last index. With one member, the i == 0 branch is taken first, so that
                // point gets Left and never Right.
                int c = pointMembers.Count - 1;

                for (var i = 0; i <= c; i++)
                {
                    if (isMultipleDistances && i == 0)
                    {
                        dimPoint.ToggleMidText = DimPoint.DimMidText.Left;
                    }
                    else if (isMultipleDistances && i == c)
                    {
                        dimPoint.ToggleMidText = DimPoint.DimMidText.Right;
                    }
                    else
                    {
                        dimPoint.ToggleMidText = DimPoint.DimMidText.None;
                    }


                    PointMember memberPoints = pointMembers[i];
                    dimPoint.UpdateCoordinatePosition(memberPoints.Point);
                    dimPoint.UpdateOriginalPosition(memberPoints.Point);
                    dimPoint.MemberId = memberPoints.Member.Id;
                    // dimPoint is one object that is changed for each member, so a clone is stored
                    // each time.
                    dimension.AddPoint(dimPoint.Clone() as DimPoint);
                }
            }
        }

        /// <summary>
        /// Add a list of points to a dimension.  The points will not be rendered, but the tick marks will be drawn on
        /// the drawing. The points need a Description in order to add a number in the drawing.
        /// </summary>
        /// <param name="dimension">Dimension the points are attached to</param>
        /// <param name="dimensionInfo">Dimension settings detailing how to render the points</param>
        /// <param name="orientation">Which direction the 'dash' is drawn on the drawing</param>
        /// <param name="pointsToAdd">The points to added to a dimension.</param>
        /// <param name="descList">Descriptions to be placed on the drawing next to each point.</param>
        private void AddPointList(Dimension dimension, DimensionPointOptions dimensionInfo, DimensionOrientation orientation,
            Vector2Collection pointsToAdd, List<string> descList)
        {
            AddPointList(dimension, dimensionInfo, orientation, pointsToAdd, descList, dimensionInfo.DistanceValue);
        }

        /// <summary>
        /// Add a list of points to a dimension.  The points will not be rendered, but the tick marks will be drawn on
        /// the drawing. The points need a Description in order to add a number in the drawing.
        /// </summary>
        /// <param name="dimension">Dimension the points are attached to</param>
        /// <param name="dimensionInfo">Dimension settings detailing how to render the points</param>
        /// <param name="orientation">Which direction the 'dash' is drawn on the drawing</param>
        /// <param name="pointsToAdd">The points to added to a dimension.</param>
        /// <param name="memberIds">Member Ids to be placed on the drawing next to each point.</param>
        /// <param name="overrideDisplayValue">Display Result option</param>
        private void AddPointList(Dimension dimension, DimensionPointOptions dimensionInfo, DimensionOrientation orientation,
            Vector2Collection pointsToAdd, List<string> memberIds, DistanceValue overrideDisplayValue)
        {
            DimPoint dimPoint = new DimPoint(dimensionInfo);

            // Override Dimension Point Options
            UpdateTickLengths(orientation, dimPoint);
            // The display value is set before InitialiseData, so the override is in place when the
            // data is set up.
            dimPoint.DisplayValue = overrideDisplayValue;
            dimPoint.InitialiseData(dimensionInfo);

            // Update Angle
            dimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));

            // Update Geomenter Style Text Orientation
            dimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

            // Only as many points as there are descriptions are used. Extra points or extra
            // descriptions are dropped, so a short description list shortens the dimension. If
            // either list is empty, nothing is added.
            int c = Math.Min(pointsToAdd.Count, memberIds.Count);
            if (c > 0)
            {
                bool isMultipleDistances = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

                // Start DimPoint
                Vector2 pointToUse = pointsToAdd[0];
                if (isMultipleDistances)
                {
                    dimPoint.ToggleMidText = DimPoint.DimMidText.Left;
                }

                dimPoint.UpdateCoordinatePosition(pointToUse);
                dimPoint.UpdateOriginalPosition(pointToUse);
                dimPoint.MemberId = memberIds[0];
                // The loop adds the point it is holding before moving to the next one, so the last
                // point stays in dimPoint and is added after the loop as the end point. With n
                // points, n - 1 are added here and one more below.
                for (var i = 1; i < c; i++)
                {
                    dimension.AddPoint(dimPoint.Clone() as DimPoint);
                    pointToUse = pointsToAdd[i];

                    // Only the first point keeps the Left flag. Every later point, including the
                    // end, is reset to None before the end is set to Right.
                    dimPoint.ToggleMidText = DimPoint.DimMidText.None;
                    dimPoint.UpdateCoordinatePosition(pointToUse);
                    dimPoint.UpdateOriginalPosition(pointToUse);
                    dimPoint.MemberId = memberIds[i];
                }

                // End DimPoint.
                // Fix to add single point by padding.
                if (pointsToAdd.Count == 1)
                {
                    // A single point is added twice, once here and once below, so the dimension
                    // still gets a start and an end entry. The second copy carries the Right
                    // mid-text flag when that is enabled.
                    dimension.AddPoint(dimPoint.Clone() as DimPoint);
                }

                if (isMultipleDistances)
                {
                    dimPoint.ToggleMidText = DimPoint.DimMidText.Right;
                }

                // dimPoint is reused for every point, so each add stores a clone. Without cloning,
                // every stored entry would share the last position and flags.
                dimension.AddPoint(dimPoint.Clone() as DimPoint);
            }
        }

        #endregion Add Dimension Points

        private void LoadComplianceString(
            ComplianceVersionType complianceVersion,
            out string text)
        {
            switch (complianceVersion)
            {
                case ComplianceVersionType.Unknown:
                    text = FrameRenderer.GetResourceString("FrameImage_Diagram_UnknownCompliance");
                    break;

                case ComplianceVersionType.DesignComplianceCompliant:
                    text = FrameRenderer.GetResourceString("FrameImage_Diagram_DesignCompliant");
                    break;

                case ComplianceVersionType.DesignComplianceNonCompliant:
                    text = FrameRenderer.GetResourceString("FrameImage_Diagram_DesignNonCompliant");
                    break;

                // Any other compliance version gives no text.
                default:
                    text = string.Empty;
                    break;
            }
        }

        // Verify that the reference line that intersects with BlowUpPlate does indeed intersect.
        // Fix to CB4
        private void VerifyBlowupDimensions()
        {
            Plate blowupPlate = null;
            foreach (Plate plate in _plates)
            {
                // With _plateId at -1, the plate is chosen by joint; otherwise it is chosen by its
                // plate joint id. In both cases the last matching plate in _plates wins.
                if (_plateId == -1)
                {
                    if (plate.JointId == _jointId)
                    {
                        blowupPlate = plate;
                    }
                }
                else
                {
                    if (plate.PlateJointId == _plateId)
                    {
                        blowupPlate = plate;
                    }
                }
            }

            Joint blowupJoint = null;
            if (blowupPlate != null)
            {
                // The joint is only looked up when a plate was found, so a non-null joint below
                // implies blowupPlate is also non-null.
                blowupJoint = _mainShape.FindJoint(_jointId);
            }

            if ((blowupJoint != null))
            {
                Vector2 a = blowupPlate.ReferencePoint;
                Vector2 b = blowupJoint.ReferencePoint;

                // To get over problems when the plate reference points are the same.
                // The reference point is based on a plate position, fold up or down but
                // doesn't take the angle into account.
                if (a.IsNearEqual(b, 1))
                {
                    // When the two reference points coincide within 1 unit, the plate point is
                    // shifted by (100, 100). This lets the corner tests above tell them apart, so
                    // at most one of them matches a given corner. Only the local copy a changes;
                    // the plate itself is not moved here.
                    a.X += 100;
                    a.Y += 100;
                }

                // Fold down joints can look at the truncated area
                if (blowupPlate.FindNumberOfOffsetDimensions() > 1)
                {
                    bool blowupDimsIntersect = false;
                    Vector2 refP1;
                    Vector2 refP2;
                    blowupPlate.TryFindOffsetDimensions(1, out refP1, out refP2);

                    LineEquation2 refP = new LineEquation2();
                    if (Legacy.CalcLinePointPoint(ref refP, refP1, refP2) > 0)
                    {
                        LineEquation2 perpLine1 = new LineEquation2();
                        LineEquation2 perpLine2 = new LineEquation2();
                        Legacy.CalcLinePerpPoint(ref perpLine1, refP, refP1);
                        Legacy.CalcLinePerpPoint(ref perpLine2, refP, refP2);

                        // Offset dimension 1 is the reference line. The search runs from 2 upwards
                        // and stops at the first line that can be built and is not parallel to it,
                        // within 0.01. Later dimensions are not examined even if that one is
                        // skipped by the checks below.
                        for (int i = 2; i <= blowupPlate.FindNumberOfOffsetDimensions() && blowupDimsIntersect == false; i++)
                        {
                            Vector2 testP1;
                            Vector2 testP2;
                            blowupPlate.TryFindOffsetDimensions(i, out testP1, out testP2);
                            LineEquation2 testLine = new LineEquation2();
                            if (Legacy.CalcLinePointPoint(ref testLine, testP1, testP2) <= 0 ||
                                Legacy.AreLinesParallel(refP, testLine, 0.01))
                            {
                                continue;
                            }

                            blowupDimsIntersect = true;
                            bool refPointFoundA = false;
                            bool refPointFoundB = false;
                            LineEquation2 perpLine3 = new LineEquation2();
                            LineEquation2 perpLine4 = new LineEquation2();
                            Legacy.CalcLinePerpPoint(ref perpLine3, testLine, testP1);
                            Legacy.CalcLinePerpPoint(ref perpLine4, testLine, testP2);
                            // This starting value stays in place only if the first intersection
                            // fails. After that, each failed intersection adds whatever the
                            // previous successful one left in extremePoint.
                            Vector2 extremePoint = new Vector2(99999.99, 99999.99);
                            Vector2Collection intersections = new Vector2Collection(4);

                            if (Legacy.IntersectLines(ref extremePoint, perpLine1, perpLine3))
                            {
                                intersections.Add(extremePoint);
                            }
                            else
                            {
                                intersections.Add(extremePoint);
                            }

                            if (Legacy.IntersectLines(ref extremePoint, perpLine2, perpLine3))
                            {
                                intersections.Add(extremePoint);
                            }
                            else
                            {
                                intersections.Add(extremePoint);
                            }

                            if (Legacy.IntersectLines(ref extremePoint, perpLine1, perpLine4))
                            {
                                intersections.Add(extremePoint);
                            }
                            else
                            {
                                intersections.Add(extremePoint);
                            }

                            if (Legacy.IntersectLines(ref extremePoint, perpLine2, perpLine4))
                            {
                                intersections.Add(extremePoint);
                            }
                            else
                            {
                                intersections.Add(extremePoint);
                            }

                            // perpLine1/2 pass through the ends of the reference line and
                            // perpLine3/4 through the ends of the test line. Their four crossings
                            // are the corners of the rectangle spanned by the two dimensions, and
                            // each reference point is checked against them within 1 unit.
                            foreach (Vector2 intersection in intersections)
                            {
                                if (refPointFoundB == false)
                                {
                                    refPointFoundB = intersection.IsNearEqual(b, 1);
                                }

                                if (refPointFoundA == false)
                                {
                                    refPointFoundA = intersection.IsNearEqual(a, 1);
                                }
                            }

                            // Adjustment is only made when exactly one of the two reference points
                            // sits on a corner. If both or neither do, this test line is left
                            // alone.
                            if (refPointFoundA == refPointFoundB)
                            {
                                continue;
                            }

                            Vector2 offsetPoint;
                            // offsetPoint is the reference point that did lie on a corner. The
                            // other point is the one moved below.
                            if (refPointFoundB == false)
                            {
                                offsetPoint = a;
                            }
                            else
                            {
                                offsetPoint = b;
                            }

                            LineEquation2 referenceLine1;
                            // For each pair, the line that does not pass through offsetPoint is
                            // chosen. Their crossing is the corner diagonally opposite
                            // offsetPoint.
                            if (Legacy.IsPointOnLine(offsetPoint, perpLine1, Legacy.DefaultTolerance))
                            {
                                referenceLine1 = perpLine2;
                            }
                            else
                            {
                                referenceLine1 = perpLine1;
                            }

                            LineEquation2 referenceLine2;
                            if (Legacy.IsPointOnLine(offsetPoint, perpLine3, Legacy.DefaultTolerance))
                            {
                                referenceLine2 = perpLine4;
                            }
                            else
                            {
                                referenceLine2 = perpLine3;
                            }

                            if (Legacy.IntersectLines(ref extremePoint, referenceLine1, referenceLine2))
                            {
                                // The point that was not on a corner is moved to the opposite
                                // corner. When b was not found the joint moves; otherwise the
                                // plate moves.
                                if (refPointFoundB == false)
                                {
                                    blowupJoint.ReferencePoint = extremePoint;
                                }
                                else
                                {
                                    blowupPlate.ReferencePoint = extremePoint;
                                }
                            }
                        }
                        // End For!
                    }
                    // End If
                }
            }
        }

        private void SetPartMembersLineStyle(int partId, PenType penStyle)
        {
            foreach (PolygonContainer container in _members)
            {
                // Every member of the part gets the same pen style.
                if (container.Member.PartId == partId)
                {
                    container.Member.DrawStyle = penStyle;
                }
            }
        }

        private void DrawPartDescription(OutputContext outputContext, Location partLocation, string description, string displayQuantity)
        {
            Vector2 startSketch = Vector2.Origin;

            bool foundLeft = false;
            switch (partLocation)
            {
                case Location.Left:
                    // The caption is anchored at the leftmost X and the top Y of the shape and the
                    // raked dimensions. Right uses the rightmost X instead.
                    foundLeft = FindExtremePoint(ExternalPoint.Left | ExternalPoint.Top, ExternalPoint.Shape | ExternalPoint.RakedDimension, out startSketch);
                    outputContext.TextAlign = TextAlign.Left;

                    break;

                case Location.Right:
                    foundLeft = FindExtremePoint(ExternalPoint.Right | ExternalPoint.Top, ExternalPoint.Shape | ExternalPoint.RakedDimension, out startSketch);
                    outputContext.TextAlign = TextAlign.Right;

                    break;

                // Below, and any other location, is not drawn here. The text goes to the auto
                // notes as description and quantity joined by a space, and foundLeft stays false
                // so the drawing block is skipped.
                case Location.Below:
                default:
                    // Add to the post text block.
                    string text = description;
                    text += " ";
                    text += displayQuantity;
                    _autoNotes.Add(text);

                    break;
            }

            if (foundLeft)
            {
                Font font;
                outputContext.GetFont(out font, FontList.Standard);
                // The note text size is applied as a negative height, and the font is cloned
                // before it becomes current.
                font.Height = -1 * _options.NoteTextSize;
                Font newFont = font.Clone() as Font;
                outputContext.CurrentFont = newFont;
                outputContext.TextColour = Colour.Black;

                // Temp fix to force caption to below region
                var textExtent = outputContext.CalculateTextExtent(description);
                outputContext.DrawWorldText(startSketch.X, startSketch.Y, description);

                outputContext.DrawWorldText(
                    startSketch.X,
                    ((textExtent.Height * 1.1) / outputContext.EffectiveWorldUnitsScale) + startSketch.Y,
                    displayQuantity);

                // Restoring the stock system font keeps the note font from carrying over into
                // later drawing.
                outputContext.SelectStockObject(StockObject.SystemFont);
            }
        }

        private bool FindPartLocation(int partId, out Location partLocation)
        {
            bool foundPart = true;
            bool leftMember = false;
            bool rightMember = false;
            Legacy.Quadrant quadrant = Legacy.Quadrant.Unknown;

            foreach (PolygonContainer polyContainer in _members)
            {
                if (polyContainer.Member.PartId == partId && 
                    polyContainer.Member.MemberType == CutMemberType.Beam && 
                    polyContainer.Member.HasFoundLines)
                {
                    // Only the first member line sets the quadrant. UpRight and DownLeft count as
                    // right-leaning; any other quadrant, Unknown included, counts as left.
                    quadrant = Legacy.ConvertLineToQuadrant(polyContainer.Member.MemberLines[0].Line);
                    if (quadrant == Legacy.Quadrant.Quad1 || quadrant == Legacy.Quadrant.Quad3)
                    {
                        rightMember = true;
                    }
                    else
                    {
                        leftMember = true;
                    }
                }
            }

            // Only left members gives Left and only right members gives Right. Both gives Below.
            // With no matching beam at all, Above is returned together with false.
            if (leftMember && rightMember == false)
            {
                partLocation = Location.Left;
            }
            else if ((leftMember == false && rightMember))
            {
                partLocation = Location.Right;
            }
            else if (leftMember && rightMember)
            {
                partLocation = Location.Below;
            }
            else
            {
                partLocation = Location.Above;
                foundPart = false;
            }

            return foundPart;
        }

        private void AddPartDescriptions()
        {
            if (_numberOfParts > 0)
            {
            }
        }

        private void AddAtticRoomAnnotationPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            Vector2Collection atticRoomPoints;
            // When the option is missing, attic room points start from AtticPoint.Start.
            AtticPoint atticPoint = dimensionInfo.PointOptions.GetEnumPropertyValue<AtticPoint>("AtticPoint", AtticPoint.Start);
            if (_atticRoomAnnotation.TryFindPoints(atticPoint, 0, out atticRoomPoints))
            {
                AddPointList(dimension, dimensionInfo, dimension.Orientation, atticRoomPoints);
            }
        }

        private bool TryFindTruncatedAreaStartExtremities(out Vector2 left, out Vector2 right)
        {
            bool foundTruncatedArea = false;
            left = Vector2.Origin;
            right = Vector2.Origin;

            double lowestLeftX = double.NaN;
            double highestRightX = double.NaN;
            double miny = double.NaN;
            double topy;
            foreach (PolygonContainer polygonContainer in _members)
            {
                Member member = polygonContainer.Member;
                if (member.MemberType != CutMemberType.Beam || !member.IsHorizontal())
                {
                    continue;
                }

                foundTruncatedArea = true;
                Vector2 extremeL = member.FindAbsoluteExtremity(ExtremityType.Leftmost);
                Vector2 extremeR = member.FindAbsoluteExtremity(ExtremityType.Rightmost);
                Vector2 extremeT = member.FindAbsoluteExtremity(ExtremityType.Topmost);

                if (double.IsNaN(lowestLeftX) || lowestLeftX > extremeL.X)
                {
                    lowestLeftX = extremeL.X;
                }

                if (double.IsNaN(highestRightX) || highestRightX < extremeR.X)
                {
                    highestRightX = extremeR.X;
                }

                // The smallest Y is kept as the top, which assumes Y grows downwards in this
                // drawing. topy below is likewise lowered only for points with a smaller Y.
                if (double.IsNaN(miny) || miny > extremeT.Y)
                {
                    miny = extremeT.Y;
                }
            }

            if (foundTruncatedArea)
            {
                topy = miny;
                foreach (PolygonContainer polygonContainer in _members)
                {
                    Member member = polygonContainer.Member;
                    if (member.MemberType != CutMemberType.Beam ||
                        member.IsHorizontal())
                    {
                        continue;
                    }

                    Vector2 extremeL = member.FindAbsoluteExtremity(ExtremityType.Leftmost);
                    Vector2 extremeR = member.FindAbsoluteExtremity(ExtremityType.Rightmost);
                    Vector2 extremeT = member.FindAbsoluteExtremity(ExtremityType.Topmost);

                    // A non-horizontal beam raises the top only when its highest point lies
                    // strictly inside the horizontal span. Points within 0.01 of either end, or
                    // outside it, are ignored. For example, with a span of 0 to 5000, a top at X =
                    // 2500 counts, while one at X = 5000 or 6000 does not.
                    if (extremeT.Y < topy)
                    {
                        const double tolerance = 0.01;
                        if (Tolerance.IsNearEqual(extremeT.X, lowestLeftX, tolerance))
                        {
                            continue;
                        }

                        if (Tolerance.IsNearEqual(extremeT.X, highestRightX, tolerance))
                        {
                            continue;
                        }

                        if (extremeT.X <= lowestLeftX)
                        {
                            continue;
                        }

                        if (extremeT.X >= highestRightX)
                        {
                            continue;
                        }

                        topy = extremeT.Y;
                    }
                }

                // Both points share the same Y and take their X from the outer ends of all
                // horizontal beams. When there is no horizontal beam, both stay at the origin and
                // false is returned.
                left = new Vector2(lowestLeftX, topy);
                right = new Vector2(highestRightX, topy);
            }

            return foundTruncatedArea;
        }

        private bool FindExtremePoint(ExternalPoint pointPositionType, ExternalPoint pointType, out Vector2 extremePoint)
        {
            bool foundPoint = false;
            extremePoint = Vector2.Origin;
            Vector2Collection verticies = new Vector2Collection();

            if ((pointType & ExternalPoint.Shape) == ExternalPoint.Shape)
            {
                // Find the Shape Verticies
                // b) Find the Extreme Vertex and base dimension lines from this point.
                Vector2Collection extremePoints;
                _mainShape.GetExtremePoint(out extremePoints);
                verticies.AddRange(extremePoints);
            }

            if ((pointType & ExternalPoint.RakedDimension) == ExternalPoint.RakedDimension)
            {
                // Find raked dimensions extreme points
                Vector2Collection rakedExtremePoints = FindRakedExtremePoint();
                verticies.AddRange(rakedExtremePoints);
            }

            if ((pointType & ExternalPoint.ExternalDimension) == ExternalPoint.ExternalDimension)
            {
                // Find External Information (note, report type in UserInfo Report Settings)
                Vector2Collection extremePoints;
                GetExternalExtremePoint(out extremePoints);
                verticies.AddRange(extremePoints);
            }

            if ((pointType & ExternalPoint.Views) == ExternalPoint.Views)
            {
                Vector2Collection extremePoints;
                FindViewExtremePoints(out extremePoints);
                verticies.AddRange(extremePoints);
            }

            int extremeIndex = -1;
            if ((pointPositionType & ExternalPoint.Left) == ExternalPoint.Left)
            {
                // Left is tested before Right, so if both flags are set Left wins. Top wins over
                // Bottom in the same way below.
                extremeIndex = verticies.IndexOfExtreme(ExtremePoint.Left);
            }
            else if ((pointPositionType & ExternalPoint.Right) == ExternalPoint.Right)
            {
                extremeIndex = verticies.IndexOfExtreme(ExtremePoint.Right);
            }

            // X and Y are resolved separately. The method returns true if either one was found,
            // and an axis that was not requested or not found stays 0. With no vertices collected,
            // both indexes are -1 and false is returned.
            if (extremeIndex >= 0)
            {
                extremePoint.X = verticies[extremeIndex].X;
                foundPoint = true;
            }

            extremeIndex = -1;
            if ((pointPositionType & ExternalPoint.Top) == ExternalPoint.Top)
            {
                extremeIndex = verticies.IndexOfExtreme(ExtremePoint.Top);
            }
            else if ((pointPositionType & ExternalPoint.Bottom) == ExternalPoint.Bottom)
            {
                extremeIndex = verticies.IndexOfExtreme(ExtremePoint.Bottom);
            }

            if (extremeIndex >= 0)
            {
                extremePoint.Y = verticies[extremeIndex].Y;
                foundPoint = true;
            }

            return foundPoint;
        }

        /// <summary>
        /// Return raked dimensions extreme points
        /// </summary>
        private Vector2Collection FindRakedExtremePoint()
        {
            // Each dimension contributes four extremities, which gives this capacity. Dimensions
            // without extremities add nothing.
            Vector2Collection verticies = new Vector2Collection((_topRakedDimensions.Count + _bottomRakedDimensions.Count) * 4);

            foreach (Dimension dimension in _topRakedDimensions)
            {
                if (dimension.HasExtremities)
                {
                    verticies.Add(dimension.FindExtremity(ExtremityType.Leftmost));
                    verticies.Add(dimension.FindExtremity(ExtremityType.Rightmost));
                    verticies.Add(dimension.FindExtremity(ExtremityType.Topmost));
                    verticies.Add(dimension.FindExtremity(ExtremityType.Bottommost));
                }
            }

            foreach (Dimension dimension in _bottomRakedDimensions)
            {
                if (dimension.HasExtremities)
                {
                    verticies.Add(dimension.FindExtremity(ExtremityType.Leftmost));
                    verticies.Add(dimension.FindExtremity(ExtremityType.Rightmost));
                    verticies.Add(dimension.FindExtremity(ExtremityType.Topmost));
                    verticies.Add(dimension.FindExtremity(ExtremityType.Bottommost));
                }
            }

            return verticies;
        }

        /// <summary>
        /// Return the correct extreme item
        /// </summary>
        private void GetExternalExtremePoint(out Vector2Collection verticies)
        {
            verticies = new Vector2Collection();
        }

        /// <summary>
        /// Find the horizontal and vertical view Extreme Points
        /// </summary>
        private void FindViewExtremePoints(out Vector2Collection extremePoints)
        {
            extremePoints = new Vector2Collection((_horizontalViewDrawingItems.Count + _verticalViewDrawingItems.Count) * 4);
            foreach (DrawingItem drawingItem in _horizontalViewDrawingItems)
            {
                extremePoints.Add(drawingItem.FindExtremity(ExtremityType.Leftmost));
                extremePoints.Add(drawingItem.FindExtremity(ExtremityType.Rightmost));
                extremePoints.Add(drawingItem.FindExtremity(ExtremityType.Topmost));
                extremePoints.Add(drawingItem.FindExtremity(ExtremityType.Bottommost));
            }

            foreach (DrawingItem drawingItem in _verticalViewDrawingItems)
            {
                extremePoints.Add(drawingItem.FindExtremity(ExtremityType.Leftmost));
                extremePoints.Add(drawingItem.FindExtremity(ExtremityType.Rightmost));
                extremePoints.Add(drawingItem.FindExtremity(ExtremityType.Topmost));
                extremePoints.Add(drawingItem.FindExtremity(ExtremityType.Bottommost));
            }
        }

        private void GenerateHorizontalView(double distance)
        {
            if (_members.Count > 0)
            {
                //Vertical offset
                Vector2 verticalOffset = Vector2.Origin;
                // The minimum starts at double.MaxValue so the first member or sheet always
                // replaces it. Both members and plywood are scanned so the shared offset fits the
                // higher of the two.
                double minimumY = double.MaxValue;
                foreach (PolygonContainer polygonContainer in _members)
                {
                    Vector2 topLeft = polygonContainer.Member.HorizontalPoints.FindExtremePoint(ExtremePoint.Top);
                    double topLeftY = topLeft.Y;
                    if (topLeftY < minimumY)
                    {
                        minimumY = topLeftY;
                    }
                }

                foreach (Plywood plywood in _plywoodSheets)
                {
                    Vector2 topLeft = plywood.HorizontalPoints.FindExtremePoint(ExtremePoint.Top);
                    double topLeftY = topLeft.Y;
                    if (topLeftY < minimumY)
                    {
                        minimumY = topLeftY;
                    }
                }

                // This shifts everything so the topmost item lands at Y = distance. For example, a
                // top at 250 with distance 1000 gives an offset of (0, 750).
                verticalOffset = new Vector2(0, distance - minimumY);

                foreach (PolygonContainer polygonContainer in _members)
                {
                    Vector2Collection t;
                    if (TryTranslatePolygonPoints(polygonContainer.Member.HorizontalPoints, verticalOffset, out t))
                    {
                        // A member that is neither horizontal nor vertical gets no item in the
                        // horizontal view. A member whose translation fails gets none either.
                        if (polygonContainer.Member.IsHorizontal())
                        {
                            DrawingItemRectangle dir = new DrawingItemRectangle();
                            dir.UpdateFillColour(_options.MemberColour);
                            dir.Points = t;
                            // Items are inserted at the front, but the final order comes from the
                            // sort at the end.
                            _horizontalViewDrawingItems.Insert(0, dir);
                        }
                        else if(polygonContainer.Member.IsVertical(false))
                        {
                            CreateStudinHorizontalView(polygonContainer.Member, t);
                        }
                    }
                }

                foreach (Plywood plywood in _plywoodSheets)
                {
                    if (plywood.HorizontalPoints.Count > 0)
                    {
                        Vector2Collection t;
                        // The result of the translation is not checked for plywood. Only sheets
                        // with at least one horizontal point get here.
                        TryTranslatePolygonPoints(plywood.HorizontalPoints, verticalOffset, out t);

                        DrawingItemRectangle dir = new DrawingItemRectangle();
                        dir.UpdateFillColour(_options.MemberColour);
                        dir.Points = t;
                        _horizontalViewDrawingItems.Insert(0, dir);
                    }
                }

                // Order the items so that the smallest drawing items are shown on top of the larger drawing items.
                _horizontalViewDrawingItems.Sort(DrawingItem.CompareByType);
            }
        }
        #endregion Methods
    }
}
