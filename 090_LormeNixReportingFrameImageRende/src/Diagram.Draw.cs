/*
 * Builds plate offset dimensions from queued user dimensions, placing each one a set gap outside a
 * plate edge. It also stores plates, braces, bearings, annotations and other items in the
 * diagram's lists, applying any named style overrides from _options as they arrive. General
 * dimensions are filed into per-side lists without duplicates. CalculatePlateOffsets reads the
 * user dimensions queued by AddOffsetDim and looks plates up in _plates, so plates must be added
 * before it runs; its results go to _offsetDimensions through AddOffsetDimension. DefineScale sets
 * the output's scale and origin from the overall drawing size, while CalculateStackScale zooms
 * onto two joints and their plates.
 */
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.DataFile;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    using MathHelper = LormeNix.Reporting.Utilities.MathHelper.Angle;
    internal partial class Diagram : ILoggable
    {
        ///<summary>
        /// Calculates the positions of plate offsets.
        ///</summary>
        private void CalculatePlateOffsets(OutputContext outputContext, bool recalculatePositions)
        {
            // For each queued user dimension this finds its plate, measures where the plate edge
            // lies along the perpendicular from the plate centre to the user line, and builds an
            // internal dotted-dash dimension moved to sit the offset gap beyond that edge. When
            // the queue is empty nothing happens, and the optional position recalculation at the
            // end is skipped too.
            if (_offsetUserDimensions.Count > 0)
            {
                double offsetGap;
                // A positive FixedOffsetGap is in points, so it is converted to logical units and
                // divided by the world scale to get world units. Zero or a negative value falls
                // back to OffsetGap, which is used unchanged.
                if (_options.FixedOffsetGap > 0)
                {
                    offsetGap = OutputContext.ConvertPointsToLogicalUnits(_options.FixedOffsetGap) / _setScaleInWorldUnits; //convert to world Units
                }
                else
                {
                    offsetGap = _options.OffsetGap;
                }

                foreach (var userDimension in _offsetUserDimensions)
                {
                    // A joint id below zero skips the entry, so no offset dimension is made for
                    // it.
                    int plateJoint = userDimension.JointId;
                    Vector2 jointLocation = Vector2.Origin;

                    int vertexCount = 0;
                    var plateDiagVertexList = new Vector2Collection();
                    double plateWidth = 0;
                    double plateHeight = 0;
                    if (plateJoint > -1)
                    {
                        var plateFound = false;
                        // Plates are matched on PlateJointId against the user dimension's PlateId.
                        // The loop does not stop at the first match, so each matching plate
                        // overwrites jointLocation and the size values and appends its vertices.
                        foreach (Plate plate in _plates)
                        {
                            if (plate.PlateJointId == userDimension.PlateId)
                            {
                                plateFound = true;

                                // When a plate is found, jointLocation becomes the plate centre
                                // rather than a joint point, so later distances are measured from
                                // the centre.
                                plate.TryFindCentre(out jointLocation); //this is needed for when we have a different joint id to the position of the centre to avoid calcs later on
                                // Only plates with at most ten polygon points supply vertices and
                                // a size; larger plates leave width, height and vertexCount at
                                // zero, so the edge search below is skipped. Width is the first
                                // edge and height the closing edge: for points
                                // (0,0),(100,0),(100,50),(0,50), width is 100 and height is 50.
                                if (plate.PolygonPoints.Count <= 10)
                                {
                                    int polyCount = plate.PolygonPoints.Count;
                                    for (int i = 0; i < polyCount; i++)
                                    {
                                        // Vertices are multiplied by _reverseY, the same factor
                                        // applied to jointLocation below, so the polygon and the
                                        // centre share one frame for the intersection tests.
                                        plateDiagVertexList.Add(plate.PolygonPoints[i] * _reverseY); //add point
                                        vertexCount++;
                                    }
                                    plateWidth = plate.PolygonPoints[0].Distance(plate.PolygonPoints[1]);
                                    plateHeight = plate.PolygonPoints[0].Distance(plate.PolygonPoints[polyCount - 1]);
                                }
                            }
                        }

                        // Without a matching plate, the centroid of the joint on the main shape is
                        // used; there are then no vertices, and width and height stay zero.
                        if (!plateFound)
                        {
                            plateFound = _mainShape.TryFindJointPoint(plateJoint, JointPoint.Centroid, out jointLocation);
                        }

                        jointLocation *= _reverseY;

                        if (plateFound)
                        {
                            // The dimension starts from the default dimension settings and the
                            // user dimension's orientation, and its line, end and distance styles
                            // are then fixed; its orientation is later set to Internal regardless.
                            var bottomDimension = CreateDimension(_options.DefaultDimension, userDimension.Orientation);
                            bottomDimension.LineStyle = LineStyle.DottedDash;
                            bottomDimension.EndStyle = EndStyle.BendError;
                            bottomDimension.UpdateDistanceStyle(DistanceStyle.Normal);

                            // bottomPoint serves as a template for both end points; its fields are
                            // filled in below before each clone is added.
                            DimPoint bottomPoint = new DimPoint(_options.PointStyleDefaults)
                            {
                                TickStyle = TickStyle.None,
                                TextOrientation = TextOrientation.Parallel
                            };


                            // lineStart and lineEnd are working copies that get shifted, while
                            // userDimension.Start and End stay unchanged and are used later as the
                            // original positions.
                            Vector2 lineStart = userDimension.Start;
                            Vector2 lineEnd = userDimension.End;
                            DistanceValue dimType;
                            double userDimLen;

                            // Endpoints whose X values agree within 0.5 make a vertical dimension
                            // measured on Y, and those whose Y values agree within 0.5 make a
                            // horizontal one measured on X. Anything else is raked and measured
                            // end to end. For example, (10,0) to (10.3,40) is vertical with length
                            // 40.
                            if (Tolerance.IsNearEqual(lineStart.X, lineEnd.X, 0.5))
                            {
                                dimType = DistanceValue.Vertical;
                                userDimLen = System.Math.Abs(lineStart.Y - lineEnd.Y);
                            }
                            else if (Tolerance.IsNearEqual(lineStart.Y, lineEnd.Y, 0.5))
                            {
                                dimType = DistanceValue.Horizontal;
                                userDimLen = System.Math.Abs(lineStart.X - lineEnd.X);
                            }
                            else
                            {
                                dimType = DistanceValue.RakedDistance;
                                userDimLen = lineStart.Distance(lineEnd);
                            }

                            // A length within 1 of half the plate height or width counts as
                            // symmetric: with a plate 50 high, a length of 25.4 qualifies. When no
                            // plate size was taken, both halves are zero, so only a length within
                            // 1 of zero matches.
                            bool symmetric = Tolerance.IsNearEqual(userDimLen, plateHeight * 0.5, 1) || Tolerance.IsNearEqual(userDimLen, plateWidth * 0.5, 1); //This sets whether the line is symmetric i.e. exactly half the height/width of plate


                            LineEquation2 userLine = new LineEquation2();
                            // No dimension is produced for this entry unless building the user
                            // line returns a positive value.
                            if (Legacy.CalcLinePointPoint(ref userLine, lineStart, lineEnd, 0.0) > 0)
                            {
                                bool wePointAtPlate = false;
                                // offsetGapAdjust starts at the full gap and is reduced only when
                                // a plate edge is hit.
                                double offsetGapAdjust = offsetGap;
                                Vector2 closestPoint = new Vector2();
                                Vector2 flipFactor = new Vector2();
                                LineEquation2 perpLine = new LineEquation2();
                                Vector2 plateCenter = new Vector2();
                                // perpLine passes through jointLocation at right angles to the
                                // user line. plateCenter is where it meets the user line, that is,
                                // the foot of the perpendicular from the centre, not the plate
                                // centre itself.
                                Legacy.CalcLinePerpPoint(ref perpLine, userLine, jointLocation, 0.0);
                                Legacy.IntersectLines(ref plateCenter, perpLine, userLine);
                                bool onRightEdge = false; //so the text will go to correct side of rotated plate edge.


                                // The edge search needs a polygon with at least three vertices.
                                if (vertexCount > 2)
                                {
                                    // This is the distance from the centre to the user line,
                                    // measured along the perpendicular.
                                    double edgeDistToCenter = Legacy.GetDistPointPoint(plateCenter, jointLocation);
                                    Vector2Collection iPoints;
                                    int iCount = Legacy.IntersectLineWithPolygon(out iPoints, perpLine, plateDiagVertexList, plateDiagVertexList.Count, 1.0); //get points intersecting
                                    if (iCount > 0)
                                    {
                                        // The first crossing of the perpendicular with the polygon
                                        // that passes a test is kept. When the user line runs
                                        // through the centre (under 0.01 away), the first crossing
                                        // is taken outright; otherwise the crossing must pass one
                                        // of the two IsPointBetweenPoints tests relating it to the
                                        // centre and the foot of the perpendicular.
                                        for (int ip = 0; !wePointAtPlate && ip < iCount; ip++)
                                        {
                                            closestPoint = iPoints[ip];
                                            if (edgeDistToCenter < 0.01)
                                            {
                                                wePointAtPlate = true;
                                            }
                                            else if (Legacy.IsPointBetweenPoints(closestPoint, jointLocation, plateCenter, 0.01) || Legacy.IsPointBetweenPoints(plateCenter, closestPoint, jointLocation, 0.01))
                                            {
                                                wePointAtPlate = true;
                                            }
                                        }

                                        if (wePointAtPlate)
                                        {
                                            double jointToEdgeDist = Legacy.GetDistPointPoint(jointLocation, closestPoint); //distance from centroid of plate to edge
                                            offsetGapAdjust -= edgeDistToCenter - jointToEdgeDist; //adjust args to start at edge of plate
                                            // flipFactor points from the centre toward the edge
                                            // and is then reduced to signs. A component below
                                            // 0.0001, zero included, becomes -1, and one above
                                            // 0.0001 becomes +1.
                                            flipFactor = closestPoint - jointLocation; //use the returned edge point to get the x,y factor
                                            if (flipFactor.X < 0.0001)
                                            {
                                                flipFactor.X = -1.0;
                                            }
                                            else if (flipFactor.X > 0.0001)
                                            {
                                                flipFactor.X = 1.0;
                                            }
                                            if (flipFactor.Y < 0.0001)
                                            {
                                                flipFactor.Y = -1.0;
                                            }
                                            else if (flipFactor.Y > 0.0001)
                                            {
                                                flipFactor.Y = 1.0;
                                            }
                                        }
                                    }
                                }

                                // Without an edge hit, the foot of the perpendicular stands in for
                                // the edge so the side tests below still have a point. flipFactor
                                // is still zero here and is set further down.
                                if (!wePointAtPlate)
                                {
                                    closestPoint = plateCenter; //so we can continue with calcs to find the right edge of the line.
                                }


                                bottomPoint.TextLocation = TextPosition.Below;
                                // The text side follows where that point lies relative to the
                                // centre. Level with it and to the right gives Above; level and to
                                // the left gives Below and sets onRightEdge. Higher gives Below;
                                // lower gives Above and sets onRightEdge.
                                if (Tolerance.IsNearEqual(closestPoint.Y, jointLocation.Y, 0.01))
                                {
                                    if (closestPoint.X > jointLocation.X)
                                    {
                                        bottomPoint.TextLocation = TextPosition.Above;
                                    }
                                    else
                                    {
                                        bottomPoint.TextLocation = TextPosition.Below;
                                        onRightEdge = true;
                                    }
                                }
                                else if (closestPoint.Y > jointLocation.Y)
                                {
                                    bottomPoint.TextLocation = TextPosition.Below;
                                }
                                else
                                {
                                    bottomPoint.TextLocation = TextPosition.Above;
                                    onRightEdge = true;
                                }

                                double angle1 = 0;
                                Vector2 usedLineStart = userDimension.Start;
                                Vector2 usedLineEnd = userDimension.End;
                                // Endpoints are ordered so the start has the lower Y when
                                // onRightEdge is set and the higher Y otherwise, which fixes the
                                // direction in which the segment angle is measured.
                                if (onRightEdge == true)
                                {
                                    if (usedLineStart.Y > usedLineEnd.Y)
                                    {
                                        Vector2 tmpPoint = usedLineStart;
                                        usedLineStart = usedLineEnd;
                                        usedLineEnd = tmpPoint;
                                    }
                                }
                                else if (usedLineStart.Y < usedLineEnd.Y)
                                {
                                    Vector2 tmpPoint = usedLineStart;
                                    usedLineStart = usedLineEnd;
                                    usedLineEnd = tmpPoint;
                                }

                                // angleValue keeps the unfolded angle for the raked flip choice
                                // below. angle1 is folded per quarter turn: π/6 becomes −π/6, 2π/3
                                // becomes π/3, 7π/6 becomes −π/6 and 5π/3 becomes π/3.
                                angle1 = Legacy.GetLsegAngle2(usedLineStart, usedLineEnd, 0.5);
                                double angleValue = angle1;
                                if (angle1 < MathHelper.HALF_PI)
                                {
                                    angle1 *= -1.0;
                                }
                                else if (angle1 >= MathHelper.HALF_PI && angle1 < MathHelper.PI)
                                {
                                    angle1 = MathHelper.PI - angle1;
                                }
                                else if (angle1 >= MathHelper.PI && angle1 < MathHelper.THREE_HALF_PI)
                                {
                                    angle1 -= MathHelper.PI;
                                    angle1 *= -1.0;
                                }
                                else if (angle1 >= MathHelper.THREE_HALF_PI)
                                {
                                    angle1 -= MathHelper.TWOPI;
                                    angle1 *= -1.0;
                                }

                                // DimensionLineAngle takes the folded angle, not the raw segment
                                // angle.
                                bottomDimension.DimensionLineAngle = angle1;


                                bottomPoint.UpdateTextFontName(_options.StandardFont);
                                bottomPoint.UpdateTextSize(_options.OffsetTextSize);
                                bottomPoint.UpdateTextWeight(_options.StandardFontWeight);
                                bottomDimension.TickHeight = _options.OffsetTickHeight;
                                // The text angle starts from the dimension line angle. An angle
                                // above or near π that is past 3π/2 loses π, and a negative angle
                                // not within 0.1 of zero gains π, so −π/6 becomes 5π/6, or 150°.
                                // Results within 0.1 degree of 0, 90, 180 or 270 are then snapped
                                // to those values.
                                double upsideLive = bottomDimension.DimensionLineAngle;
                                if (upsideLive > MathHelper.PI || Tolerance.IsNearEqual(upsideLive, MathHelper.PI, 0.1))
                                {
                                    if (upsideLive > MathHelper.THREE_HALF_PI)
                                    {
                                        upsideLive -= MathHelper.PI;
                                    }
                                }
                                else if (upsideLive < 0.0 && !Tolerance.IsNearZero(upsideLive, 0.1) && upsideLive < MathHelper.THREE_HALF_PI)
                                {
                                    upsideLive += MathHelper.PI;
                                }
                                upsideLive = Angle.RadiansToDegrees(upsideLive);
                                if (Tolerance.IsNearZero(upsideLive, 0.1))
                                {
                                    upsideLive = 0.0;
                                }
                                else if (Tolerance.IsNearEqual(upsideLive, 90.0, 0.1))
                                {
                                    upsideLive = 90.0;
                                }
                                else if (Tolerance.IsNearEqual(upsideLive, 180.0, 0.1))
                                {
                                    upsideLive = 180.0;
                                }
                                else if (Tolerance.IsNearEqual(upsideLive, 270.0, 0.1))
                                {
                                    upsideLive = 270.0;
                                }
                                bottomPoint.UpdateAngle(upsideLive);
                                bottomPoint.TopTickLength = 0.0;
                                bottomPoint.BottomTickLength = 0.0;
                                bottomPoint.TextSpot = false;
                                bottomPoint.ToggleMidText = 1;

                                bottomDimension.Orientation = DimensionOrientation.Internal;
                                // Each end point displays the kind of distance found above:
                                // vertical, horizontal or raked.
                                bottomPoint.DisplayValue = dimType;

                                // With no edge hit, the offset direction comes from the line type.
                                // Horizontal and vertical lines toggle onRightEdge and take -1 on
                                // Y or X respectively when the toggled flag is set, and +1
                                // otherwise. Raked lines take (-1,-1) when angleValue lies
                                // strictly between 3π/2 and 2π, and (1,1) for any other angle.
                                if (!wePointAtPlate)
                                {
                                    if (dimType == DistanceValue.Horizontal)
                                    {
                                        onRightEdge = !onRightEdge;
                                        if (onRightEdge)
                                        {
                                            flipFactor.Y = -1;
                                        }
                                        else
                                        {
                                            flipFactor.Y = 1;
                                        }
                                    }
                                    else if (dimType == DistanceValue.Vertical)
                                    {
                                        onRightEdge = !onRightEdge;
                                        if (onRightEdge)
                                        {
                                            flipFactor.X = -1;
                                        }
                                        else
                                        {
                                            flipFactor.X = 1;
                                        }
                                    }
                                    else if (dimType == DistanceValue.RakedDistance)
                                    {
                                        if (angleValue < MathHelper.TWOPI && angleValue > MathHelper.THREE_HALF_PI) //Angle is in range 0-90
                                        {
                                            flipFactor.X = -1;
                                            flipFactor.Y = -1;
                                        }
                                        else //Angle is in range 90-180
                                        {
                                            flipFactor.X = 1;
                                            flipFactor.Y = 1;
                                        }
                                    }
                                }

                                // Horizontal lines move only in Y and vertical lines only in X, by
                                // the adjusted gap. Raked lines move along both axes, with the
                                // sign pattern scaled by the absolute Beta and Alpha of perpLine.
                                if (dimType == DistanceValue.Horizontal)
                                {
                                    lineStart.Y += flipFactor.Y * offsetGapAdjust;
                                    lineEnd.Y += flipFactor.Y * offsetGapAdjust;
                                }
                                else if (dimType == DistanceValue.Vertical)
                                {
                                    lineStart.X += flipFactor.X * offsetGapAdjust;
                                    lineEnd.X += flipFactor.X * offsetGapAdjust;
                                }
                                else if (dimType == DistanceValue.RakedDistance)
                                {
                                    flipFactor.X *= System.Math.Abs(perpLine.Beta);
                                    flipFactor.Y *= System.Math.Abs(perpLine.Alpha);

                                    lineStart += flipFactor * offsetGapAdjust;
                                    lineEnd += flipFactor * offsetGapAdjust;
                                }
                                // The shifted ends are multiplied by _reverseY again, the same
                                // factor applied to the user dimension's own ends when they are
                                // stored as original positions below.
                                lineStart *= _reverseY;
                                lineEnd *= _reverseY;
                                // Each end records the user point as its original position (flag
                                // true) and the shifted point both as its other original position
                                // and as its drawn coordinate. The start is added as a clone, and
                                // bottomPoint is then reused for the end.
                                bottomPoint.UpdateOriginalPosition(userDimension.Start * _reverseY, true);
                                bottomPoint.UpdateOriginalPosition(lineStart, false);
                                bottomPoint.UpdateCoordinatePosition(lineStart);
                                bottomDimension.AddPoint(bottomPoint.Clone() as DimPoint);

                                bottomPoint.UpdateOriginalPosition(userDimension.End * _reverseY, true);
                                bottomPoint.UpdateOriginalPosition(lineEnd, false);
                                bottomPoint.UpdateCoordinatePosition(lineEnd);
                                bottomDimension.AddPoint(bottomPoint.Clone() as DimPoint);
                                // PlateId ties the dimension back to the plate it offsets.
                                bottomDimension.PlateId = userDimension.PlateId;
                                bottomDimension.IsOpaque = _options.ShowOffsetsOpaque;
                                // Calculate runs before the symmetric marking, which reads
                                // point.Text; only points whose text is not blank are replaced
                                // with " = ".
                                bottomDimension.Calculate(); //We need this


                                if (_options.MarkSymmetricPlateOffsets & symmetric)
                                {
                                    foreach (var point in bottomDimension.Points)
                                    {
                                        if (!string.IsNullOrWhiteSpace(point.Text))
                                        {
                                            point.Text = " = ";
                                        }
                                    }
                                }

                                // The named style override is applied last, after every default
                                // set above.
                                if (_options.TryGetStyleOverride(PlateOffsetsStyleOverrideName, out var styleOverride))
                                {
                                    bottomDimension.ApplyStyleOverride(styleOverride, _options.ColourParser);
                                }
                                AddOffsetDimension(bottomDimension);
                            }
                        }
                    }
                }

                // Recalculation covers every entry in _offsetDimensions, including dimensions
                // added by earlier calls, not just the ones built here.
                if (recalculatePositions)
                {
                    foreach (var nextDimension in _offsetDimensions)
                    {
                        nextDimension.RecalculatePosition(outputContext);
                    }
                }
            }
        }

        private void AddPlate(Plate plate)
        {
            // The non-short-circuit | makes all three lookups run, so each out variable is
            // assigned. When any one override exists, the plate receives all three, including
            // those whose lookup failed.
            if (_options.TryGetStyleOverride(PlatesStyleOverrideName, out var plateStyleOverride) |
                _options.TryGetStyleOverride(PlateDirectionsStyleOverrideName, out var plateDirectionStyleOverride) |
                _options.TryGetStyleOverride(PlateLocatorsStyleOverrideName, out var plateLocatorStyleOverride))
            {
                plate.ApplyStyleOverrides(plateStyleOverride, plateDirectionStyleOverride, plateLocatorStyleOverride, _options.ColourParser);
            }

            _plates.Add(plate);
        }

        private void AddBrace(Bracing brace)
        {
            // The brace override is applied before the brace is stored, so the stored brace
            // already carries it.
            if (_options.TryGetStyleOverride(BracesStyleOverrideName, out var styleOverride))
            {
                brace.ApplyStyleOverride(styleOverride, _options.ColourParser);
            }

            _bracings.Add(brace);
        }

        private void AddPlywood(Plywood plywood)
        {
            // RefId is one-based in insertion order: the first sheet gets 1 and the third gets 3.
            plywood.RefId = _plywoodSheets.Count + 1;
            _plywoodSheets.Add(plywood);
        }

        private void AddPanelOpening(PanelOpening opening)
        {
            // Openings are numbered the same way, counted separately from plywood sheets.
            opening.RefId = _panelOpenings.Count + 1;
            _panelOpenings.Add(opening);
        }

        private void AddAnnotation(Annotation annotation)
        {
            // Only Wmf annotations get the image folder. Every annotation takes the
            // ShowTankAnnotationExtra setting current at the time it is added.
            if (annotation.Type == AnnotationType.Wmf)
            {
                annotation.ImageBaseFolder = _wmfPath;
            }

            annotation.ShowTankExtra = _options.ShowTankAnnotationExtra;
            _annotations.Add(annotation);
        }

        private void AddTopAnnotation(Annotation annotation)
        {
            // Top annotations are held by the top annotation dimension rather than in
            // _annotations.
            _topAnnotationDimension.AddAnnotation(annotation);
        }

        private void AddBottomAnnotation(Annotation annotation)
        {
            // Bottom annotations are likewise held by the bottom annotation dimension.
            _bottomAnnotationDimension.AddAnnotation(annotation);
        }

        private void AddOffsetDim(UserDimension userDimension)
        {
            // Entries queued here only become offset dimensions when CalculatePlateOffsets runs.
            _offsetUserDimensions.Add(userDimension);
        }

        private void AddUserDim(UserDimension userDimension)
        {
            // User dimensions are stored as given, with no duplicate check.
            _userDimensions.Add(userDimension);
        }

        private void AddBearing(Bearing bearing)
        {
            // The bearing override is applied before the bearing is stored.
            if (_options.TryGetStyleOverride(BearingsStyleOverrideName, out var styleOverride))
            {
                bearing.ApplyStyleOverride(styleOverride, _options.ColourParser);
            }

            _bearings.Add(bearing);
        }

        private void AddJigPoint(Jig jig)
        {
            _jigPoints.Add(jig);
        }

        private void AddUserInternalDimension(Dimension userDimension)
        {
            _userInternalDimensions.Add(userDimension);
        }

        private void AddOffsetDimension(Dimension dimension)
        {
            // Offset dimensions are appended without the validity and duplicate checks that
            // AddDimension makes.
            _offsetDimensions.Add(dimension);
        }

        private void AddDimension(Dimension dimension)
        {
            // A dimension without data is dropped without its points being tested, and one without
            // valid points is dropped as well.
            bool addToList = dimension.HasData();

            if (addToList)
            {
                addToList = dimension.HasValidPoints();
            }

            if (addToList)
            {
                bool isUnique = true;

                // Each orientation has its own list. A dimension is added with AddByPriority only
                // if SameAs finds no match in the lists checked for that case; a duplicate is
                // discarded silently.
                switch (dimension.Orientation)
                {
                    case DimensionOrientation.Top:
                        // Top dimensions are also compared with top raked ones whose line angle is
                        // below _nearZeroScaleTolerance, so a nearly flat raked dimension blocks
                        // an equal horizontal one.
                        foreach (Dimension checkDim in _topHorizontalDimensions)
                        {
                            if (checkDim.SameAs(dimension))
                            {
                                isUnique = false;
                                break;
                            }
                        }

                        if (isUnique)
                        {
                            foreach (Dimension checkDim in _topRakedDimensions)
                            {
                                if (checkDim.FindDimensionLineAngle() < _nearZeroScaleTolerance && checkDim.SameAs(dimension))
                                {
                                    isUnique = false;
                                    break;
                                }
                            }
                        }

                        if (isUnique)
                        {
                            _topHorizontalDimensions.AddByPriority(dimension);
                        }

                        break;
                    case DimensionOrientation.Bottom:

                        foreach (Dimension checkDim in _bottomHorizontalDimensions)
                        {
                            // Bottom duplicates must also agree on IsSpecialBottomPanel, so a
                            // special panel and an ordinary dimension with the same span can both
                            // be kept.
                            if (checkDim.SameAs(dimension) && checkDim.IsSpecialBottomPanel == dimension.IsSpecialBottomPanel)
                            {
                                isUnique = false;
                                break;
                            }
                        }

                        // The boost is added even when the dimension turns out to be a duplicate,
                        // and it changes the passed-in object: a priority of 3 with a boost of 10
                        // becomes 13.
                        if (dimension.IsSpecialBottomPanel)
                        {
                            // To show special panel below overhang, max overhang dimension
                            dimension.Priority = _bottomPanelPriorityBoost + dimension.Priority;
                        }

                        if (isUnique)
                        {
                            _bottomHorizontalDimensions.AddByPriority(dimension);
                        }

                        break;

                    case DimensionOrientation.Left:
                        foreach (Dimension checkDim in _leftVerticalDimensions)
                        {
                            if (checkDim.SameAs(dimension))
                            {
                                isUnique = false;
                                break;
                            }
                        }

                        // The first equal right dimension is removed even if the new left one is
                        // itself a duplicate. Because the Right case refuses any dimension equal
                        // to a left one, an equal pair always ends up only on the left, whichever
                        // arrives first.
                        for (int i = 0; i < _rightVerticalDimensions.Count; i++)
                        {

                            if (_rightVerticalDimensions[i].SameAs(dimension))
                            {
                                _rightVerticalDimensions.RemoveAt(i);
                                break;
                            }

                        }

                        if (isUnique)
                        {
                            _leftVerticalDimensions.AddByPriority(dimension);
                        }

                        break;

                    case DimensionOrientation.Right:
                        foreach (Dimension checkDim in _rightVerticalDimensions)
                        {
                            if (checkDim.SameAs(dimension))
                            {
                                isUnique = false;
                                break;
                            }
                        }

                        foreach (Dimension checkDim in _leftVerticalDimensions)
                        {
                            if (checkDim.SameAs(dimension))
                            {
                                isUnique = false;
                                break;
                            }
                        }

                        if (isUnique)
                        {
                            _rightVerticalDimensions.AddByPriority(dimension);
                        }

                        break;

                    case DimensionOrientation.RakedTop:
                    case DimensionOrientation.RakedBottom:
                        // RakedTop and RakedBottom both go into _topRakedDimensions and are marked
                        // Outside before the duplicate check. A nearly flat one is also compared
                        // with the top horizontal list.
                        dimension.RakedOrientation = RakedPosition.Outside;

                        foreach (Dimension checkDim in _topRakedDimensions)
                        {
                            if (checkDim.SameAs(dimension))
                            {
                                isUnique = false;
                                break;
                            }
                        }

                        if (dimension.FindDimensionLineAngle() < _nearZeroScaleTolerance & isUnique)
                        {
                            foreach (Dimension checkDim in _topHorizontalDimensions)
                            {
                                if (checkDim.SameAs(dimension))
                                {
                                    isUnique = false;
                                    break;
                                }
                            }
                        }

                        if (isUnique)
                        {
                            _topRakedDimensions.AddByPriority(dimension);
                        }

                        break;

                    // BottomRaked dimensions have their own list and are checked only against it.
                    case DimensionOrientation.BottomRaked:

                        foreach (Dimension checkDim in _bottomRakedDimensions)
                        {
                            if (checkDim.SameAs(dimension))
                            {
                                isUnique = false;
                                break;
                            }
                        }

                        if (isUnique)
                        {
                            _bottomRakedDimensions.AddByPriority(dimension);
                        }

                        break;

                    case DimensionOrientation.Internal:
                        foreach (Dimension checkDim in _internalDimensions)
                        {
                            if (checkDim.SameAs(dimension))
                            {
                                isUnique = false;
                                break;
                            }
                        }

                        if (isUnique)
                        {
                            _internalDimensions.AddByPriority(dimension);
                        }

                        break;

                    case DimensionOrientation.TruncatedTopArea:
                        // A truncated top area dimension is refused if it matches one already in
                        // its own list, any top horizontal one, or a nearly flat top raked one.
                        foreach (Dimension checkDim in _topTruncatedAreaDimensions)
                        {
                            if (checkDim.SameAs(dimension))
                            {
                                isUnique = false;
                                break;
                            }
                        }
                        foreach (Dimension checkDim in _topHorizontalDimensions)
                        {
                            if (checkDim.SameAs(dimension))
                            {
                                isUnique = false;
                                break;
                            }
                        }

                        if (isUnique)
                        {
                            foreach (Dimension checkDim in _topRakedDimensions)
                            {
                                if (checkDim.FindDimensionLineAngle() < _nearZeroScaleTolerance && checkDim.SameAs(dimension))
                                {
                                    isUnique = false;
                                    break;
                                }
                            }
                        }

                        if (isUnique)
                        {
                            _topTruncatedAreaDimensions.AddByPriority(dimension);
                        }

                        break;

                    default:
                        // Any other orientation is treated as a top horizontal dimension, without
                        // the raked comparison made for Top.
                        foreach (Dimension checkDim in _topHorizontalDimensions)
                        {
                            if (checkDim.SameAs(dimension))
                            {
                                isUnique = false;
                                break;
                            }
                        }

                        if (isUnique)
                        {
                            _topHorizontalDimensions.AddByPriority(dimension);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// This routine defines the SCALE to fit image to stage in excess of the 
        /// minimum scale defined.
        /// </summary>
        private void DefineScale(OutputContext output)
        {
            var vectorOrigin = CalculateOriginOffset(output);

            Vector2 minExtent = vectorOrigin;
            Vector2 maxExtent = vectorOrigin;

            var widthWorldUnits = CalculateTotalWidthInWorldUnits(output);
            var heightWorldUnits = CalculateTotalHeightInWorldUnits(output);

            vectorOrigin.X += widthWorldUnits / 2;
            vectorOrigin *= _reverseY;
            vectorOrigin.Y -= heightWorldUnits / 2;
            vectorOrigin *= _setScaleInWorldUnits;

            // The extents run from the flipped origin offset, one total height down in Y, to one
            // total width across in X. With an origin of (0,0), a width of 1000 and a height of
            // 500, they are (0,−500) and (1000,0).
            minExtent *= _reverseY;
            minExtent.Y -= heightWorldUnits;

            maxExtent *= _reverseY;
            maxExtent.X += widthWorldUnits;

            // The scale is stored on the output before the logical origin is recalculated from
            // these extents.
            output.WorldUnitsScale = _setScaleInWorldUnits;
            output.RecalculateLogicalOrgin(minExtent, maxExtent);
        }

        private static void ExpandRect(ref Rectangle rectangle, Vector2 includingPoint, ref bool isFirst)
        {
            // On the first call, the rectangle is replaced by a zero-size one at the point, so
            // whatever it held beforehand is discarded rather than merged. Later calls grow it by
            // union.
            if (isFirst)
            {
                rectangle = new Rectangle(includingPoint, includingPoint);
                isFirst = false;
            }
            else
            {
                rectangle = rectangle.Union(includingPoint);
            }
        }

        private static void ExpandRect(ref Rectangle rectangle, Rectangle extraRectangle, ref bool isFirst)
        {
            // The same first-call rule applies here, copying the whole extra rectangle.
            if (isFirst)
            {
                rectangle = extraRectangle;
                isFirst = false;
            }
            else
            {
                rectangle = rectangle.Union(extraRectangle);
            }
        }

        private void CalculateStackScale(OutputContext output, Rectangle rectangle, ref Rectangle zoomRectangle, int startJointId, int endJointId)
        {
            // Nothing is changed unless both joint ids are positive.
            if (startJointId > 0 && endJointId > 0)
            {
                bool isFirst = true;

                //Start by including the chord base point, then find all plates centred on the root and chord joints
                //and include the extreme points of those plates to get the bounding rectangle
                if (_mainShape.TryFindJointPoint(startJointId, JointPoint.BaseCentre, out var found))
                {
                    ExpandRect(ref zoomRectangle, found, ref isFirst);
                }

                if (_mainShape.TryFindJointPoint(endJointId, JointPoint.BaseCentre, out found))
                {
                    ExpandRect(ref zoomRectangle, found, ref isFirst);
                }

                // Plates are matched on JointId here, not PlateJointId. Each one contributes its
                // leftmost/topmost corner and its rightmost/bottommost corner. If no base point is
                // found and no plate matches, the incoming zoomRectangle is kept as the starting
                // area.
                foreach (Plate plate in _plates)
                {
                    if (plate.JointId == startJointId || plate.JointId == endJointId)
                    {
                        Vector2 minExtent = new Vector2(plate.FindExtremity(ExtremityType.Leftmost).X, plate.FindExtremity(ExtremityType.Topmost).Y);
                        Vector2 maxExtent = new Vector2(plate.FindExtremity(ExtremityType.Rightmost).X, plate.FindExtremity(ExtremityType.Bottommost).Y);
                        ExpandRect(ref zoomRectangle, minExtent, ref isFirst);
                        ExpandRect(ref zoomRectangle, maxExtent, ref isFirst);
                    }
                }

                // The clip margin is added on all four sides, so width and height each grow by
                // twice its value.
                zoomRectangle.X -= _clipMargin;
                zoomRectangle.Y -= _clipMargin;
                zoomRectangle.Width += (_clipMargin * 2);
                zoomRectangle.Height += (_clipMargin * 2);

                //add margins to the image
                double percentMargin = 25;
                double marginValue;
                // Then 25 percent of the width is added on each side, and likewise for the height:
                // a 200-wide area grows by 50 on the left and 50 on the right, to 300.
                marginValue = (zoomRectangle.Width / 100) * percentMargin;
                zoomRectangle.X -= marginValue;
                zoomRectangle.Width += (marginValue * 2);
                marginValue = (zoomRectangle.Height / 100) * percentMargin;
                zoomRectangle.Y -= marginValue;
                zoomRectangle.Height += (marginValue * 2);

                double scaleWidth = output.OutputWidth / zoomRectangle.Width;
                double scaleHeight = output.OutputHeight / zoomRectangle.Height;

                // The smaller of the two ratios is used so the whole area fits the output in both
                // directions. A 300 by 100 area on a 600 by 300 output gives ratios of 2 and 3, so
                // the scale is 2.
                if (scaleWidth < scaleHeight)
                {
                    _scaleWorldUnitsToLogicalUnits = scaleWidth;
                }
                else
                {
                    _scaleWorldUnitsToLogicalUnits = scaleHeight;
                }

                // The logical origin is the area's centre in scaled units: a centre of (150,50) at
                // scale 2 gives (300,100).
                output.LogicalOrigin = zoomRectangle.Centre * _scaleWorldUnitsToLogicalUnits;
            }
        }
    }
}
