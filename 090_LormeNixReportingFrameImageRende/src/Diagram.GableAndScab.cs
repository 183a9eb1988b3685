/*
 * Builds dimension objects for a Diagram from the main shape's geometry: a fixed group of
 * scab-joint dimensions, plain two-point dimensions between given points, and point lists for
 * gable, scab-locator and double-cut overhang dimensions. The scab-joint routine reads joint lines
 * and connections from _mainShape. It projects connection positions onto offset lines and hands
 * the projected and original points to AddScabJointDimension, which styles one template DimPoint
 * and adds a clone of it per point. The scab-joint and two-point methods each finish with
 * Calculate and then AddUserInternalDimension. The gable, locator and overhang methods instead add
 * points to a dimension the caller supplies, through AddPoint or AddPointList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal partial class Diagram : ILoggable
    {
        /// <summary>
        /// Adds up to four dimensions for the scab joint named by _scabJointId: the spacing of
        /// connections along the joint, the overall span of the outer connections when more than
        /// two members meet, the scab width across the joint, and the distance from the nearest
        /// scab joint location to the first connection. Nothing is added unless both joint lookups
        /// succeed, the first connection sits on at least one member, and both member lines can be
        /// built into line equations.
        /// </summary>
        private void AddScabJointFixedDimensions()
        {

            // Both lookups must succeed. The code then reads index 0 of scabConnections without
            // checking its count, relying on the connector lookup to return at least one entry.
            if (_mainShape.TryFindJointScabData(_scabJointId, out var scabJointLocations, out var memberCount, out var overlapPanelCount, out var memberWidth, out var scabWidth) && _mainShape.TryFindJointScabConnectors(_scabJointId, out var scabConnections))
            {
                //there is at least one connection
                ScabConnection firstScab = scabConnections[0];
                // Members meeting at the first connection's position; only the first of them
                // supplies the angle and the two edge lines used below.
                List<string> jointMembers = _mainShape.FindPointMembers(firstScab.Position);

                if (jointMembers.Count > 0)
                {
                    string firstMember = jointMembers[0];
                    // scabAngle is used as the dimension line angle for the spacing, span and
                    // location dimensions, and the width dimension turns it by a quarter turn.
                    double scabAngle = _mainShape.CalculateMemberAngle(firstMember);
                    if (_mainShape.TryFindMemberLine(0, firstMember, out Vector2 memberFirstStart, out Vector2 memberFirstEnd) &&
                        _mainShape.TryFindMemberLine(1, firstMember, out Vector2 memberSecondStart, out Vector2 memberSecondEnd))
                    {
                        LineEquation2 memberFirstLine = new LineEquation2();

                        // Only a return of exactly 1 is accepted here, while the joint line below
                        // accepts any non-zero result.
                        if (Legacy.CalcLinePointPoint(ref memberFirstLine, memberFirstStart, memberFirstEnd) == 1)
                        {
                            LineEquation2 jointLine = new LineEquation2();

                            if (Legacy.CalcLinePointPoint(ref jointLine, memberSecondStart, memberSecondEnd) != 0)
                            {
                                // The 0.1 tolerance decides whether the joint counts as vertical,
                                // which picks the sort axis for the projected points.
                                bool isVerticalJoint = Legacy.IsLineVert(jointLine, 0.1);
                                // distanceAbove is the offset between the two member lines; halves
                                // and whole multiples of it place the dimension lines.
                                double distanceAbove = Legacy.GetLineDistAbove(jointLine, memberFirstLine);
                                List<KeyValuePair<Vector2, Vector2>> connectionList = new List<KeyValuePair<Vector2, Vector2>>();

                                LineEquation2 offsetLine = new LineEquation2();
                                LineEquation2 perpendicularLine = new LineEquation2();

                                // These four points are reused by the span, width and location
                                // steps, so each step overwrites them before reading them.
                                Vector2 firstProjectedPoint = default(Vector2);
                                Vector2 lastProjectedPoint = default(Vector2);
                                Vector2 firstOriginalPoint = default(Vector2);
                                Vector2 lastOriginalPoint = default(Vector2);

                                Vector2Collection projectedPoints;
                                Vector2Collection originalPoints;

                                // Connection spacing along the joint is dimensioned only when more
                                // than one member shares the joint.
                                if (memberCount > 1)
                                {
                                    // The spacing dimension line runs parallel to the joint,
                                    // halfway towards memberFirstLine.
                                    Legacy.CalcLineAbove(ref offsetLine, jointLine, distanceAbove / 2.0);

                                    Vector2 projectedPoint = default(Vector2);

                                    foreach (var connection in scabConnections)
                                    {
                                        // Centroid connections are left out of the spacing; the
                                        // first centroid is used later for the location dimension.
                                        if (!connection.IsCentroid)
                                        {
                                            Vector2 connectionPoint = connection.Position;
                                            // Dropping a perpendicular from the connection to the
                                            // offset line and intersecting the two gives the foot
                                            // point, the connection's position on the dimension
                                            // line.
                                            Legacy.CalcLinePerpPoint(ref perpendicularLine, offsetLine, connectionPoint);
                                            Legacy.IntersectLines(ref projectedPoint, perpendicularLine, offsetLine);

                                            // Each pair keeps the real connection position as Key
                                            // and its projection as Value, so sorting keeps them
                                            // together.
                                            connectionList.Add(new KeyValuePair<Vector2, Vector2>(connectionPoint, projectedPoint));
                                        }
                                    }

                                    if (connectionList.Count > 0)
                                    {
                                        // The comparer is told whether the joint is vertical, so
                                        // the projections are ordered along the joint's own
                                        // direction.
                                        var projectedPointPairComparer = new ProjectedPointPairComparer(isVerticalJoint);
                                        connectionList.Sort(projectedPointPairComparer);

                                        // The sorted pairs are split into two parallel collections
                                        // of equal length, so index i of each refers to the same
                                        // connection.
                                        projectedPoints = new Vector2Collection(connectionList.Count);

                                        originalPoints = new Vector2Collection(connectionList.Count);

                                        foreach (KeyValuePair<Vector2, Vector2> kvp in connectionList)
                                        {
                                            originalPoints.Add(kvp.Key);
                                            projectedPoints.Add(kvp.Value);
                                        }
                                    }
                                    else
                                    {
                                        projectedPoints = new Vector2Collection();
                                        originalPoints = new Vector2Collection();
                                    }

                                    // Skipped when every connection is a centroid, as the
                                    // dimension would then receive an empty list.
                                    if (projectedPoints.Count > 0)
                                    {
                                        AddScabJointDimension(projectedPoints, originalPoints, scabAngle, true, false);
                                    }

                                    // With more than two members, a second dimension spans just
                                    // the outermost sorted connections, placed a full
                                    // distanceAbove from the joint so it sits outside the spacing
                                    // dimension.
                                    if (memberCount > 2 && projectedPoints.Count > 0)
                                    {
                                        Legacy.CalcLineAbove(ref offsetLine, jointLine, distanceAbove);

                                        // After the sort, index 0 and the last index are the two
                                        // outermost connections.
                                        firstProjectedPoint = projectedPoints[0];
                                        lastProjectedPoint = projectedPoints[projectedPoints.Count - 1];

                                        firstOriginalPoint = originalPoints[0];
                                        lastOriginalPoint = originalPoints[originalPoints.Count - 1];

                                        // Re-projecting the first and last points moves them from
                                        // the half-offset line onto the full-offset line.
                                        Legacy.CalcLinePerpPoint(ref perpendicularLine, offsetLine, firstProjectedPoint);
                                        Legacy.IntersectLines(ref firstProjectedPoint, perpendicularLine, offsetLine);

                                        Legacy.CalcLinePerpPoint(ref perpendicularLine, offsetLine, lastProjectedPoint);
                                        Legacy.IntersectLines(ref lastProjectedPoint, perpendicularLine, offsetLine);

                                        // The collections are cut down to just the two end points
                                        // for the span dimension.
                                        projectedPoints.Clear();
                                        projectedPoints.Add(firstProjectedPoint);
                                        projectedPoints.Add(lastProjectedPoint);

                                        originalPoints.Clear();
                                        originalPoints.Add(firstOriginalPoint);
                                        originalPoints.Add(lastOriginalPoint);

                                        AddScabJointDimension(projectedPoints, originalPoints, scabAngle, true, false);
                                    }

                                }

                                // scab width dim
                                projectedPoints = new Vector2Collection();
                                // Fresh collections for the width dimension; the earlier ones were
                                // already handed to AddScabJointDimension.
                                originalPoints = new Vector2Collection();
                                connectionList.Clear();

                                Vector2 pointPosition = firstScab.Position;
                                // A perpendicular to the joint through the first connection
                                // crosses both the joint line and memberFirstLine; those crossings
                                // are the real ends of the width.
                                Legacy.CalcLinePerpPoint(ref perpendicularLine, jointLine, pointPosition);
                                Legacy.IntersectLines(ref firstOriginalPoint, perpendicularLine, jointLine);
                                Legacy.IntersectLines(ref lastOriginalPoint, perpendicularLine, memberFirstLine);

                                // The side the width dimension is pushed to depends on the
                                // perpendicular being vertical or the connection lying to the
                                // right of _apex; otherwise it is pushed the other way by the same
                                // half distance.
                                if (Legacy.IsLineVert(perpendicularLine, 0.1) || pointPosition.X > _apex.X)
                                {
                                    Legacy.CalcLineAbove(ref offsetLine, perpendicularLine, distanceAbove / 2.0);
                                }
                                else
                                {
                                    Legacy.CalcLineAbove(ref offsetLine, perpendicularLine, -(distanceAbove / 2.0));
                                }

                                // The width dimension's ends are where the shifted perpendicular
                                // meets the joint line and memberFirstLine.
                                Legacy.IntersectLines(ref firstProjectedPoint, offsetLine, jointLine);
                                Legacy.IntersectLines(ref lastProjectedPoint, offsetLine, memberFirstLine);

                                // The two width ends are added first, so index 0 and the last
                                // index of the collections are not both width ends once
                                // connections are appended.
                                projectedPoints.Add(firstProjectedPoint);
                                originalPoints.Add(firstOriginalPoint);

                                projectedPoints.Add(lastProjectedPoint);
                                originalPoints.Add(lastOriginalPoint);

                                Vector2 widthProjectedPoint = default(Vector2);

                                foreach (var connection in scabConnections)
                                {
                                    if (!connection.IsCentroid)
                                    {
                                        Vector2 connectionPoint = connection.Position;
                                        // Non-centroid connections are projected onto the shifted
                                        // perpendicular, so the width dimension also marks where
                                        // each connection sits across the scab.
                                        Legacy.CalcLinePerpPoint(ref perpendicularLine, offsetLine, connectionPoint);
                                        Legacy.IntersectLines(ref widthProjectedPoint, perpendicularLine, offsetLine);

                                        connectionList.Add(new KeyValuePair<Vector2, Vector2>(connectionPoint, widthProjectedPoint));
                                    }
                                }

                                if (connectionList.Count > 0)
                                {
                                    // The sort axis is inverted here because this dimension runs
                                    // across the joint rather than along it.
                                    var projectedPointPairComparer = new ProjectedPointPairComparer(!isVerticalJoint);
                                    connectionList.Sort(projectedPointPairComparer);

                                    foreach (KeyValuePair<Vector2, Vector2> kvp in connectionList)
                                    {
                                        originalPoints.Add(kvp.Key);
                                        projectedPoints.Add(kvp.Value);
                                    }
                                }

                                // this is the no name scab width one
                                AddScabJointDimension(projectedPoints, originalPoints, Math.PI - (Math.PI / 2.0 - scabAngle), false, false);

                                // The width dimension above is drawn at PI - (PI/2 - scabAngle),
                                // which equals scabAngle + PI/2; for a scabAngle of 0 that is
                                // PI/2. The collections are then emptied and reused for the
                                // location dimension.
                                projectedPoints.Clear();
                                originalPoints.Clear();

                                // The location dimension line runs parallel to memberFirstLine,
                                // half of distanceAbove to the other side from the joint.
                                Legacy.CalcLineAbove(ref offsetLine, memberFirstLine, -(distanceAbove / 2.0));

                                Vector2 originalPoint = Vector2.Origin;

                                bool foundPoint = false;

                                // Only the first centroid connection found is used; the loop stops
                                // at it.
                                foreach (var connection in scabConnections)
                                {
                                    if (connection.IsCentroid)
                                    {
                                        originalPoint = connection.Position;
                                        foundPoint = true;
                                        break;
                                    }
                                }

                                if (foundPoint)
                                {
                                    Vector2 closestPosition = Vector2.Origin;
                                    // closestSet starts true and turns false once a location has
                                    // been stored, so while true it means no candidate has been
                                    // taken yet and the first location is always accepted.
                                    bool closestSet = true;

                                    double closestDistance = 0.0;

                                    // Linear search for the scab joint location nearest the
                                    // centroid; on equal distances the earlier location is kept,
                                    // because the comparison is strict.
                                    foreach (Vector2 scabLocation in scabJointLocations)
                                    {
                                        double distance = Legacy.GetDistPointPoint(scabLocation, originalPoint);

                                        if (closestSet || (distance < closestDistance))
                                        {
                                            closestSet = false;
                                            closestDistance = distance;
                                            closestPosition = scabLocation;
                                        }
                                    };

                                    // closestSet stays true only when scabJointLocations is empty,
                                    // and then no location dimension is added.
                                    if (!closestSet)
                                    {
                                        // Both the nearest scab location and the first connection
                                        // are dropped onto the offset line to give the dimension's
                                        // two ends.
                                        Legacy.CalcLinePerpPoint(ref perpendicularLine, offsetLine, closestPosition);
                                        Legacy.IntersectLines(ref firstProjectedPoint, perpendicularLine, offsetLine);

                                        pointPosition = firstScab.Position;
                                        Legacy.CalcLinePerpPoint(ref perpendicularLine, offsetLine, pointPosition);
                                        Legacy.IntersectLines(ref lastProjectedPoint, perpendicularLine, offsetLine);

                                        projectedPoints.Add(firstProjectedPoint);
                                        projectedPoints.Add(lastProjectedPoint);

                                        // The unprojected positions are kept as originals because
                                        // this dimension is drawn with markers at the real points.
                                        originalPoints.Add(closestPosition);
                                        originalPoints.Add(pointPosition);

                                        // this is the 2nd dimension but this scab location dim
                                        AddScabJointDimension(projectedPoints, originalPoints, scabAngle, true, true);
                                    }
                                }
                            }
                        }


                    }
                }
            }
        }

        /// <summary>
        /// Styles and adds one cross dimension through every projected point. projectedPoints must
        /// be non-empty, and when addMarkers is true originalPoints needs at least as many entries,
        /// since both are read by the same index.
        /// </summary>
        private void AddScabJointDimension(Vector2Collection projectedPoints, Vector2Collection originalPoints, double angle, bool isParallelText, bool addMarkers)
        {
            // The dimension is created with cross orientation; the angle set below decides how the
            // dimension line is drawn.
            Dimension dimension = CreateDimension(_options.DefaultDimension, DimensionOrientation.Cross);

            // Only the first and last points decide which distance component the dimension shows.
            Vector2 pointPosition1 = projectedPoints[0];
            Vector2 pointPosition2 = projectedPoints[projectedPoints.Count - 1];

            dimension.DimensionLineAngle = angle;
            dimension.TickHeight = _options.DefaultTickHeight;
            dimension.EndStyle = EndStyle.Ticks;
            dimension.LineStyle = LineStyle.Solid;
            dimension.UpdateDistanceStyle(DistanceStyle.DrawX);

            // One DimPoint built from the default point style acts as a template; every point
            // added below is a clone of it.
            DimPoint pointStyle = new DimPoint(_options.PointStyleDefaults);

            UpdateTickLengths(dimension.Orientation, pointStyle);

            pointStyle.TickStyle = TickStyle.Both;
            // Parallel text fits the text to the dimension line; otherwise the text is horizontal.
            pointStyle.TextOrientation = isParallelText ? TextOrientation.BestFit : TextOrientation.Horizontal;
            pointStyle.TextLocation = TextPosition.OutsideTop;
            pointStyle.UpdateTextFontName(_options.StandardFont);
            pointStyle.UpdateTextSize(_options.DefaultTextSize);
            pointStyle.UpdateTextWeight(_options.StandardFontWeight);
            // The angle is stored in radians on the dimension but given to the point style in
            // degrees.
            pointStyle.UpdateAngle(Angle.RadiansToDegrees(angle));
            pointStyle.TextSpot = false;
            pointStyle.ToggleMidText = 1;
            // Markers and hiding the original position go together: with markers on, a cross is
            // drawn at the real point instead of the usual original-position display.
            pointStyle.UseMarker = addMarkers;
            pointStyle.MarkerSize = _markerSize;
            pointStyle.MarkerStyle = MarkerStyle.Cross;
            pointStyle.MarkerColour = _originMarkerColour;
            pointStyle.HideOriginalPosition = addMarkers;

            DistanceValue value;
            // Vertical when the X values are within 0.5, Horizontal when the Y values are within
            // 0.5, and Delta otherwise.
            if (Tolerance.IsNearEqual(pointPosition1.X, pointPosition2.X, 0.5))
            {
                // For example, ends at (10, 4) and (10.3, 20) differ by 0.3 in X, so Vertical is
                // chosen; ends at (0, 5) and (30, 5.2) fall through to the Y test and give
                // Horizontal.
                value = DistanceValue.Vertical;
            }
            else if (Tolerance.IsNearEqual(pointPosition1.Y, pointPosition2.Y, 0.5))
            {
                value = DistanceValue.Horizontal;
            }
            else
            {
                value = DistanceValue.Delta;
            }

            // Every projected point becomes a dimension point; with markers each one is tied to
            // its matching original position, otherwise to its own projected position.
            for (int i = 0; i < projectedPoints.Count; i++)
            {
                if (addMarkers)
                {
                    pointStyle.UpdateOriginalPosition(originalPoints[i], true);
                }
                else
                {
                    pointStyle.UpdateOriginalPosition(projectedPoints[i], true);
                }

                pointStyle.UpdateCoordinatePosition(projectedPoints[i]);
                pointStyle.DisplayValue = value;

                // A clone is added rather than pointStyle itself, because the loop keeps changing
                // pointStyle for the next point.
                dimension.AddPoint(pointStyle.Clone() as DimPoint);
            }

            // The dimension is calculated only after all its points are in place, and then
            // registered with the diagram.
            dimension.Calculate();

            AddUserInternalDimension(dimension);
        }

        /// <summary>
        /// Adds a two-point dimension between firstPoint and secondPoint that shows the
        /// straight-line distance, with black ends and line.
        /// </summary>
        private void AddTrimmedRoomWidth(Vector2 firstPoint, Vector2 secondPoint)
        {
            Dimension dimension = CreateDimension(_options.DefaultDimension, DimensionOrientation.Cross);

                // Both points are scaled by _reverseY before the angle is taken, so the angle and
                // the stored positions are in the flipped frame.
                firstPoint *= _reverseY;
                secondPoint *= _reverseY;

                // The dimension line and the text are turned to the angle of the segment between
                // the two points.
                double angle = Legacy.GetLsegAngle(firstPoint, secondPoint);

                dimension.DimensionLineAngle = angle;
                dimension.TickHeight = _options.DefaultTickHeight;
                dimension.EndStyle = EndStyle.Ticks;
                // Unlike AddCrossDimension, this sets the end and line colours to black.
                dimension.EndColour = Colour.Black;
                dimension.LineStyle = LineStyle.Solid;
                dimension.LineColour = Colour.Black;
                dimension.UpdateDistanceStyle(DistanceStyle.DrawX);

                DimPoint pointStyle = new DimPoint(_options.PointStyleDefaults);

                UpdateTickLengths(dimension.Orientation, pointStyle);

                pointStyle.TickStyle = TickStyle.Both;
                pointStyle.TextOrientation = TextOrientation.BestFit;
                pointStyle.TextLocation = TextPosition.OutsideTop;
                pointStyle.UpdateTextFontName(_options.StandardFont);
                pointStyle.UpdateTextSize(_options.DefaultTextSize);
                pointStyle.UpdateTextWeight(_options.StandardFontWeight);
                pointStyle.UpdateAngle(Angle.RadiansToDegrees(angle));
                pointStyle.TextSpot = false;
                pointStyle.ToggleMidText = 1;
                pointStyle.UseMarker = false;
                pointStyle.MarkerSize = _markerSize;
                pointStyle.MarkerStyle = MarkerStyle.Cross;
                pointStyle.MarkerColour = _originMarkerColour;

                pointStyle.DisplayValue = DistanceValue.Delta;
                pointStyle.UpdateOriginalPosition(firstPoint, true);
                pointStyle.UpdateCoordinatePosition(firstPoint);
                // The first point is added as a clone because pointStyle is changed again for the
                // second point.
                dimension.AddPoint(pointStyle.Clone() as DimPoint);

                pointStyle.UpdateOriginalPosition(secondPoint, true);
                pointStyle.UpdateCoordinatePosition(secondPoint);
                // The template itself can go in as the second point, since nothing changes it
                // afterwards.
                dimension.AddPoint(pointStyle);

                dimension.Calculate();
                AddUserInternalDimension(dimension);

        }

        /// <summary>
        /// Adds a two-point dimension between the points, showing their straight-line distance. It
        /// is styled like AddTrimmedRoomWidth but leaves the end and line colours unset.
        /// </summary>
        private void AddCrossDimension(Vector2 firstPoint, Vector2 secondPoint)
        {
            Dimension dimension = CreateDimension(_options.DefaultDimension, DimensionOrientation.Cross);

                // As in AddTrimmedRoomWidth, the points are scaled by _reverseY before use.
                firstPoint *= _reverseY;
                secondPoint *= _reverseY;

                double angle = Legacy.GetLsegAngle(firstPoint, secondPoint);

                dimension.DimensionLineAngle = angle;
                dimension.TickHeight = _options.DefaultTickHeight;
                dimension.EndStyle = EndStyle.Ticks;
                dimension.LineStyle = LineStyle.Solid;
                dimension.UpdateDistanceStyle(DistanceStyle.DrawX);

                DimPoint pointStyle = new DimPoint(_options.PointStyleDefaults);

                UpdateTickLengths(dimension.Orientation, pointStyle);

                pointStyle.TickStyle = TickStyle.Both;
                pointStyle.TextOrientation = TextOrientation.BestFit;
                pointStyle.TextLocation = TextPosition.OutsideTop;
                pointStyle.UpdateTextFontName(_options.StandardFont);
                pointStyle.UpdateTextSize(_options.DefaultTextSize);
                pointStyle.UpdateTextWeight(_options.StandardFontWeight);
                pointStyle.UpdateAngle(Angle.RadiansToDegrees(angle));
                pointStyle.TextSpot = false;
                pointStyle.ToggleMidText = 1;
                pointStyle.UseMarker = false;
                pointStyle.MarkerSize = _markerSize;
                pointStyle.MarkerStyle = MarkerStyle.Cross;
                pointStyle.MarkerColour = _originMarkerColour;

                pointStyle.DisplayValue = DistanceValue.Delta;
                pointStyle.UpdateOriginalPosition(firstPoint, true);
                pointStyle.UpdateCoordinatePosition(firstPoint);
                dimension.AddPoint(pointStyle.Clone() as DimPoint);

                pointStyle.UpdateOriginalPosition(secondPoint, true);
                pointStyle.UpdateCoordinatePosition(secondPoint);
                dimension.AddPoint(pointStyle);

                dimension.Calculate();

                AddUserInternalDimension(dimension);

        }

        /// <summary>
        /// Adds a two-point dimension between the points with arrow ends. Unlike the two methods
        /// above, the points are used as given, without scaling by _reverseY.
        /// </summary>
        private void AddStackDimension(Vector2 firstPoint, Vector2 secondPoint)
        {
            Dimension dimension = CreateDimension(_options.DefaultDimension, DimensionOrientation.Cross);

                double angle = Legacy.GetLsegAngle(firstPoint, secondPoint);

                dimension.DimensionLineAngle = angle;
                dimension.TickHeight = _options.DefaultTickHeight;
                // Arrow ends set this dimension apart from the tick-ended ones elsewhere in this
                // file.
                dimension.EndStyle = EndStyle.Arrow;
                dimension.LineStyle = LineStyle.Solid;
                dimension.UpdateDistanceStyle(DistanceStyle.DrawX);

                DimPoint pointStyle = new DimPoint(_options.PointStyleDefaults);

                UpdateTickLengths(dimension.Orientation, pointStyle);

                pointStyle.TickStyle = TickStyle.Both;
                pointStyle.TextOrientation = TextOrientation.BestFit;
                pointStyle.TextLocation = TextPosition.OutsideTop;
                pointStyle.UpdateTextFontName(_options.StandardFont);
                pointStyle.UpdateTextSize(_options.DefaultTextSize);
                pointStyle.UpdateTextWeight(_options.StandardFontWeight);
                pointStyle.UpdateAngle(Angle.RadiansToDegrees(angle));
                pointStyle.TextSpot = false;
                pointStyle.ToggleMidText = 1;
                pointStyle.UseMarker = false;
                pointStyle.MarkerSize = _markerSize;
                pointStyle.MarkerStyle = MarkerStyle.Cross;
                pointStyle.MarkerColour = _originMarkerColour;

                pointStyle.DisplayValue = DistanceValue.Delta;
                pointStyle.UpdateOriginalPosition(firstPoint, true);
                pointStyle.UpdateCoordinatePosition(firstPoint);
                dimension.AddPoint(pointStyle.Clone() as DimPoint);

                pointStyle.UpdateOriginalPosition(secondPoint, true);
                pointStyle.UpdateCoordinatePosition(secondPoint);
                dimension.AddPoint(pointStyle);

                dimension.Calculate();

                AddUserInternalDimension(dimension);

        }



        /// <summary>
        /// Adds the outline's apex point to the dimension, but only for horizontal, vertical or
        /// trimmed orientations and only when the gable outline is shown.
        /// </summary>
        private void AddGableApex(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            DimensionOrientation dimensionOrientation = dimension.Orientation;
            if (dimensionOrientation == DimensionOrientation.Horizontal ||
                    dimensionOrientation == DimensionOrientation.Vertical ||
                    dimensionOrientation == DimensionOrientation.TrimmedHorizontal ||
                    dimensionOrientation == DimensionOrientation.TrimmedVertical)
            {
                if (_options.ShowGableOutline)
                {
                    Vector2 point = _mainShape.Outline.FindApexPoint();
                    AddPoint(dimension, dimensionInfo, dimensionOrientation, point);
                }
            }
        }

        /// <summary>
        /// Adds the outline's horizontal end points for the same four orientations as AddGableApex;
        /// ShowGableOutline is not checked here.
        /// </summary>
        private void AddGableHorizontals(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            DimensionOrientation dimensionOrientation = dimension.Orientation;
            if (dimensionOrientation == DimensionOrientation.Horizontal ||
                    dimensionOrientation == DimensionOrientation.Vertical ||
                    dimensionOrientation == DimensionOrientation.TrimmedHorizontal ||
                    dimensionOrientation == DimensionOrientation.TrimmedVertical)
            {
                Vector2Collection pointList;
                // The point list comes back through an out parameter and is handed straight to
                // AddPointList.
                _mainShape.Outline.FindHorizontalEnds(out pointList);
                AddPointList(dimension, dimensionInfo, dimensionOrientation, pointList);
            }
        }

        /// <summary>
        /// Adds the outline's gable wall points, again only for horizontal, vertical or trimmed
        /// orientations.
        /// </summary>
        private void AddGableWalls(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            DimensionOrientation dimensionOrientation = dimension.Orientation;
            if (dimensionOrientation == DimensionOrientation.Horizontal ||
                    dimensionOrientation == DimensionOrientation.Vertical ||
                    dimensionOrientation == DimensionOrientation.TrimmedHorizontal ||
                    dimensionOrientation == DimensionOrientation.TrimmedVertical)
            {
                Vector2Collection pointList;
                // get the wall intersection
                GableWallPoint valueRequired = dimensionInfo.PointOptions.GetEnumPropertyValue("GableWallPoint", GableWallPoint.ApexRef);
                _mainShape.Outline.FindGableWallPoints(valueRequired, out pointList);
                AddPointList(dimension, dimensionInfo, dimensionOrientation, pointList);
            }
        }

        /// <summary>
        /// Adds scab locator points, choosing between local-only points and points that also carry
        /// centre data, based on the dimension's orientation.
        /// </summary>
        private void AddScabLocator(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            bool includeCenterData;

            DimensionOrientation orientation = dimension.Orientation;
            // Vertical is not among these orientations, so a vertical dimension takes the branch
            // that includes centre data.
            if (orientation == DimensionOrientation.TrimmedHorizontal ||
            orientation == DimensionOrientation.TrimmedVertical ||
            orientation == DimensionOrientation.Horizontal ||
            orientation == DimensionOrientation.LeftAndBottom ||
            orientation == DimensionOrientation.LeftAndRight)  // only local dims
            {
                includeCenterData = false; // local point only
            }
            else
            {
                includeCenterData = true;  // not left alone need global above/under below/over
            }

            // The locators come back as a sorted labelled list and are passed on with the
            // orientation unchanged.
            SortedLabelledPoints lpl = _mainShape.FindScabLocators(includeCenterData);
            AddPointList(dimension, dimensionInfo, orientation, lpl);
        }

        /// <summary>
        /// Adds the double-cut overhang points for one side of the shape; unlike the gable methods,
        /// no orientation filter is applied.
        /// </summary>
        private void AddDoubleCutOverhang(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            DimensionOrientation dimensionOrientation = dimension.Orientation;
            // get the side filter
            SideFilter sideFilter = dimensionInfo.PointOptions.GetEnumPropertyValue("SideFilter", SideFilter.Bottom);
            LabelledPointList localTemp = _mainShape.FindDoubleCutOverhang(sideFilter);
            AddPointList(dimension, dimensionInfo, dimensionOrientation, localTemp);
        }
    }
}
