/*
 * Builds the dimension points for heel heights, end verticals, wall heights, bearing heights and
 * cavity walls on a truss diagram, reading positions from _mainShape, the heel height info for
 * each side, _annotations and _apex. Each method first checks the dimension orientation, then sets
 * up one DimPoint from the dimension options (tick lengths, data, angle, text orientation) and
 * reuses it as a template. For each located position it records the untransformed position, maps
 * it through AlterCoordinate, stores the mapped position and adds a clone, so later edits to the
 * template leave points already added unchanged. When the distance text sits at the mid point,
 * ToggleMidText is set to 1 on the first point and to 2 on the last point of the run. With any
 * other text location, TextSpot is true and ToggleMidText is 0.
 */
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// The diagram class.
    /// </summary>
    internal partial class Diagram : ILoggable
    {
        /// <summary>
        /// Adds an EV dimension.
        /// </summary>
        /// <param name="dimension">The dimension object.</param>
        /// <param name="memberType">The type of member.</param>
        /// <param name="dimensionInfo">The dimension information.</param>
        private void AddEndVerticals(Dimension dimension, CutMemberType memberType, DimensionPointOptions dimensionInfo)
        {
            // Acts only when the orientation's integer value is below 4; for any other orientation
            // the dimension is left as it was.
            if ((int)dimension.Orientation < 4)
            {
                // One point is built and reused as a template: each position is written into it
                // before a copy is added, so the tick, angle and text settings made here carry
                // over to every point of this dimension.
                DimPoint newDimPoint = new DimPoint(dimensionInfo);
                UpdateTickLengths(dimension.Orientation, newDimPoint);
                newDimPoint.InitialiseData(dimensionInfo);
                newDimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
                newDimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

                // backward and forward search for the points beyond the current shape.
                _mainShape.FindJointPoints(memberType, JointType.EndVertical, JointPoint.BottomOrTopChord, false, dimensionInfo.Part, null, Shape.MemberTerminationCheck.NoCheck, false, out Vector2Collection positionBack, out List<string> idBack);
                // Nib joints are appended to the end vertical results, so both joint types count
                // as backward connections; ids are appended in the same order and stay parallel
                // with the positions.
                _mainShape.FindJointPoints(memberType, JointType.Nib, JointPoint.BottomOrTopChord, false, dimensionInfo.Part, null, Shape.MemberTerminationCheck.NoCheck, false, out Vector2Collection unlabelledPositionBack, out List<string> unlabelledIdBack);
                positionBack.AddRange(unlabelledPositionBack);
                idBack.AddRange(unlabelledIdBack);

                // Stays null when no backward joint was found; the comparison loop below then runs
                // zero times.
                Vector2Collection positionForward = null;

                bool invertPoints;
                bool invertForward;

                // only search forward for comparison if we found a connection backwards
                if (positionBack.Count > 0)
                {
                    // The forward search writes its ids into idBack and replaces the backward ids;
                    // only the forward positions matter, because idBack is cleared before the
                    // final list is built.
                    _mainShape.FindJointPoints(memberType, JointType.EndVertical, JointPoint.BottomOrTopChordOpposite, false, dimensionInfo.Part, null, Shape.MemberTerminationCheck.NoCheck, false, out positionForward, out idBack);
                    _mainShape.FindJointPoints(memberType, JointType.Nib, JointPoint.BottomOrTopChordOpposite, false, dimensionInfo.Part, null, Shape.MemberTerminationCheck.NoCheck, false, out Vector2Collection unlabelledPositionForward, out idBack);
                    positionForward.AddRange(unlabelledPositionForward);
                }

                // Setup the inversion flags for the coordinates.
                invertPoints = false;
                invertForward = false;

                // Test if we need to invert the points due to top slider / end vert combination.
                if (positionBack.Count > 0)
                {
                    // Test the two sets to see if we need to invert coordinates.
                    for (int i = 0, count = System.Math.Min(positionBack.Count, positionForward == null ? 0 : positionForward.Count); i < count; i++)
                    {
                        Vector2 backPt = positionBack[i];
                        Vector2 forwardPt = positionForward[i];

                        if (backPt.X > forwardPt.X)
                        {
                            invertForward = true;
                        }
                        else if (backPt.X < forwardPt.X)
                        {
                            invertPoints = true;
                        }
                    }
                }

                // The search results only decide the two flags; the lists are emptied and rebuilt
                // in this order: optional left chord spot, end vertical joints, nib joints,
                // optional right chord spot.
                positionBack.Clear();
                idBack.Clear();

                if (!invertPoints)
                {
                    // Left top spot
                    if (memberType == CutMemberType.TopChord)
                    {
                        // Whatever TryFindPoint outputs is added; its return value does not decide
                        // whether the spot goes into the list.
                        _mainShape.TryFindPoint(out Vector2 topLeft, out string topLeftID, TrussPoint.TopChordLeftSpot);
                        positionBack.Add(topLeft);
                        idBack.Add(topLeftID);
                    }
                    else
                    {
                        _mainShape.TryFindPoint(out Vector2 bottomLeft, out string bottomLeftID, TrussPoint.BottomChordLeftSpot);
                        positionBack.Add(bottomLeft);
                        idBack.Add(bottomLeftID);
                    }
                }

                // This overload takes the whole dimension options rather than the joint point
                // filters used above, and its end vertical and nib results are appended after the
                // left spot.
                _mainShape.FindJointPoints(dimensionInfo, memberType, JointType.EndVertical, Shape.MemberTerminationCheck.NoCheck, out Vector2Collection positionJoint, out List<string> idJoint);
                _mainShape.FindJointPoints(dimensionInfo, memberType, JointType.Nib, Shape.MemberTerminationCheck.NoCheck, out Vector2Collection positionNib, out List<string> idNib);
                positionBack.AddRange(positionJoint);
                idBack.AddRange(idJoint);
                positionBack.AddRange(positionNib);
                idBack.AddRange(idNib);

                if (!invertForward)
                {
                    // Right top spot
                    if (memberType == CutMemberType.TopChord)
                    {
                        _mainShape.TryFindPoint(out Vector2 topRight, out string topRightID, TrussPoint.TopChordRightSpot);
                        positionBack.Add(topRight);
                        idBack.Add(topRightID);
                    }
                    else
                    {
                        _mainShape.TryFindPoint(out Vector2 bottomRight, out string bottomRightID, TrussPoint.BottomChordRightSpot);
                        positionBack.Add(bottomRight);
                        idBack.Add(bottomRightID);
                    }
                }

                // When neither chord spot nor any joint was collected, no point is added.
                if (positionBack.Count > 0)
                {
                    // The first point is loaded into the template before the mid text status is
                    // computed, so that status is based on the first position.
                    Vector2 point = positionBack[0];
                    string id = idBack[0];

                    newDimPoint.UpdateOriginalPosition(point);
                    point = AlterCoordinate(dimension.Orientation, point);
                    newDimPoint.UpdateCoordinatePosition(point);
                    newDimPoint.MemberId = id;

                    // Computed once here, before later positions overwrite the template, and
                    // applied only to the final point.
                    bool hasMidText = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, newDimPoint);

                    if (positionBack.Count > 0)
                    {
                        // Each pass adds a copy of the point loaded so far and then loads the next
                        // one, so the last position stays in the template for the add after the
                        // loop. With three positions: a copy of p0 is added when i is 1, a copy of
                        // p1 when i is 2, then p2 itself. Every point after the first has
                        // ToggleMidText reset to 0.
                        for (int i = 1; i < positionBack.Count; i++)
                        {
                            dimension.AddPoint(newDimPoint.Clone() as DimPoint);
                            point = positionBack[i];
                            id = idBack[i];

                            newDimPoint.MemberId = id;
                            newDimPoint.ToggleMidText = 0;
                            newDimPoint.UpdateOriginalPosition(point);
                            point = AlterCoordinate(dimension.Orientation, point);
                            newDimPoint.UpdateCoordinatePosition(point);
                        }

                        // Marks the closing point of the run when the first point reported mid
                        // text.
                        if (hasMidText == true)
                        {
                            newDimPoint.ToggleMidText = 2;
                        }

                        // The template itself is added rather than a copy, since nothing changes
                        // it afterwards.
                        dimension.AddPoint(newDimPoint);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a heel height dimension based on the EV / Top or Bottom Chord heel.
        /// </summary>
        /// <param name="dimension">The dimension object.</param>
        /// <param name="dimensionInfo">The dimension information.</param>
        private void AddUserSpecifiedHeelPoint(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            // Same orientation guard as the other point builders: integer values of 4 and above
            // add nothing.
            if ((int)dimension.Orientation < 4)
            {
                // Get the side.
                FrameSide side = dimensionInfo.PointOptions.GetEnumPropertyValue("Side", FrameSide.Left);

                //  Valid point for this dimension.
                DimPoint newDimPoint = new DimPoint(dimensionInfo);
                UpdateTickLengths(dimension.Orientation, newDimPoint);
                newDimPoint.InitialiseData(dimensionInfo);
                newDimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
                newDimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

                // Text not at the mid point puts the text on the spot with no mid text toggle; mid
                // point text clears TextSpot and marks the first point with 1, and the last point
                // later gets 2.
                if (dimensionInfo.DistanceTextLocation != DistanceLocation.MidPoint)
                {
                    newDimPoint.TextSpot = true;
                    newDimPoint.ToggleMidText = 0;
                }
                else
                {
                    newDimPoint.TextSpot = false;
                    newDimPoint.ToggleMidText = 1;
                }

                // Stays false when the heel height info for the chosen side has not been set, and
                // then no point is added.
                bool validData = false;

                // Get the shape of the heel for the required side.
                Vector2 heelBottom = Vector2.Origin;
                Vector2 heelTop = Vector2.Origin;

                // If the heel height data has not yet been calculated, there is no heel height shape.
                if (side == FrameSide.Left)
                {
                    // Left reads the left heel info; any other side value reads the right heel
                    // info.
                    if (_leftHeelHeightInfo.IsHeelHeightSet)
                    {
                        validData = true;
                        heelBottom = _leftHeelHeightInfo.HeelBottom;
                        heelTop = _leftHeelHeightInfo.HeelTop;
                    }
                }
                else
                {
                    if (_rightHeelHeightInfo.IsHeelHeightSet)
                    {
                        validData = true;
                        heelBottom = _rightHeelHeightInfo.HeelBottom;
                        heelTop = _rightHeelHeightInfo.HeelTop;
                    }
                }

                // The heel bottom is added first and the heel top second, so the dimension runs
                // upward from the bottom.
                if (validData == true)
                {
                    // Bottom spot
                    newDimPoint.UpdateOriginalPosition(heelBottom);
                    // The original position is recorded before AlterCoordinate runs, so it keeps
                    // the untransformed heel bottom while the coordinate position holds the mapped
                    // one.
                    heelBottom = AlterCoordinate(dimension.Orientation, heelBottom);
                    newDimPoint.UpdateCoordinatePosition(heelBottom);
                    // A copy is added because the template is changed next for the top spot.
                    dimension.AddPoint(newDimPoint.Clone() as DimPoint);

                    // With text at the mid point, the closing top point gets toggle 2 to pair with
                    // the 1 on the bottom point.
                    if (!newDimPoint.TextSpot)
                    {
                        newDimPoint.ToggleMidText = 2;
                    }

                    // Top Spot
                    newDimPoint.UpdateOriginalPosition(heelTop);
                    heelTop = AlterCoordinate(dimension.Orientation, heelTop);
                    newDimPoint.UpdateCoordinatePosition(heelTop);
                    // The last point is added without copying, since the template is not used
                    // again.
                    dimension.AddPoint(newDimPoint);
                }
            }
        }

        /// <summary>
        /// Adds the End Vertical heel height dimension, or the normal Top / Bottom Chord heel.
        /// </summary>
        /// <param name="dimension">The dimension object.</param>
        /// <param name="dimensionInfo">The dimension information.</param>
        private void AddEVHeelHeight(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            // AddEndHeight2 reports whether it handled the dimension; only a false result falls
            // back to the chord heel height built from the bottom chord heel spot and the bearing
            // below it.
            if (AddEndHeight2(dimension, dimensionInfo) == false)
            {
                AddBottomChordHeelHeight(dimension, dimensionInfo);
            }
        }

        /// <summary>
        /// Adds a heel height dimension based on the Top or Bottom Chord heel.
        /// </summary>
        /// <param name="dimension">The dimension object.</param>
        /// <param name="dimensionInfo">The dimension information.</param>
        private void AddBottomChordHeelHeight(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            // Read once and used for the guard, the tick lengths and every coordinate change
            // below.
            DimensionOrientation dimensionOrientation = dimension.Orientation;

            if ((int)dimensionOrientation < 4)
            {
                // Get the side.
                FrameSide side = dimensionInfo.PointOptions.GetEnumPropertyValue("Side", FrameSide.Left);
                // Left uses the bottom chord left heel spot; any other side uses the right heel
                // spot.
                TrussPoint chordPoint;

                if (side == FrameSide.Left)
                {
                    // Left heel spot.
                    chordPoint = TrussPoint.BottomChordLeftHeelSpot;
                }
                else
                {
                    // Right heel spot.
                    chordPoint = TrussPoint.BottomChordRightHeelSpot;
                }

                // Update the point location and id.
                _mainShape.TryFindPoint(out Vector2 chordPosition, out string chordIDString, chordPoint);

                // Is there a valid bearing.
                if (_mainShape.TryFindBearingHeight(chordPosition.X, false, false, out Vector2 bearingPosition, out string bearingIDString))
                {
                    // Valid point for this dimension.
                    DimPoint newDimPoint = new DimPoint(dimensionInfo);
                    // Reached only when a bearing height is found at the heel spot's X; otherwise
                    // the dimension gets no points from this method.
                    UpdateTickLengths(dimensionOrientation, newDimPoint);
                    newDimPoint.InitialiseData(dimensionInfo);
                    newDimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
                    newDimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

                    // Top Spot
                    if (dimensionInfo.DistanceTextLocation != DistanceLocation.MidPoint)
                    {
                        newDimPoint.TextSpot = true;
                        newDimPoint.ToggleMidText = 0;
                    }
                    else
                    {
                        newDimPoint.TextSpot = false;
                        newDimPoint.ToggleMidText = 1;
                    }

                    // The chord heel spot is added first and the bearing point second, so the
                    // dimension runs from the chord heel down to the bearing.
                    newDimPoint.UpdateOriginalPosition(chordPosition);
                    chordPosition = AlterCoordinate(dimensionOrientation, chordPosition);
                    newDimPoint.UpdateCoordinatePosition(chordPosition);
                    dimension.AddPoint(newDimPoint.Clone() as DimPoint);

                    // The closing bearing point gets toggle 2 only when the text is at the mid
                    // point.
                    if (newDimPoint.TextSpot == false)
                    {
                        newDimPoint.ToggleMidText = 2;
                    }

                    // Bottom Spot
                    newDimPoint.UpdateOriginalPosition(bearingPosition);
                    bearingPosition = AlterCoordinate(dimensionOrientation, bearingPosition);
                    newDimPoint.UpdateCoordinatePosition(bearingPosition);
                    // The template itself becomes the final point, since it is not changed after
                    // this.
                    dimension.AddPoint(newDimPoint);
                }
            }
        }

        /// <summary>
        /// Adds a heel height dimension based on the intersection of the truss heel with the bottom chord
        /// when the truss has end verticals.
        /// </summary>
        /// <param name="dimension">The dimension object.</param>
        /// <param name="dimensionInfo">The dimension information.</param>
        private void AddSpecialHeelPoint(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            // The orientation guard used by the other builders; nothing is added for values of 4
            // and above.
            if ((int)dimension.Orientation < 4)
            {
                // pointValid decides whether any points are added; useEndVerticalsBackwardSearch
                // swaps the single chord base point for one bearing height point at each end
                // vertical.
                bool pointValid = false;
                bool useEndVerticalsBackwardSearch = false;

                Vector2 rawX;
                Vector2 chordPoint;
                Vector2 heelPoint;
                Vector2 nearChordPoint;
                // The ids start empty; TryFindPoint overwrites them below.
                string rawXID = string.Empty;
                string chordID = string.Empty;
                string heelID = string.Empty;

                TrussPoint chordPointEnum;
                TrussPoint heelPointEnum;
                TrussPoint referencePointEnum;
                TrussPoint rawXEnum;
                TrussPoint heelRawXEnum;

                FrameSide side = dimensionInfo.PointOptions.GetEnumPropertyValue("Side", FrameSide.Left);
                // Three states are used: yes loads end verticals up front, no turns off the end
                // vertical paths, and notSet still lets a slider add them in the shared joint
                // branch.
                TriStateBool useEndVertical = dimensionInfo.PointOptions.GetEnumPropertyValue("UseEndVertical", TriStateBool.notSet);
                bool useApex = dimensionInfo.PointOptions.GetBoolPropertyValue("UseApex");
                bool topChordOverride = dimensionInfo.PointOptions.GetBoolPropertyValue("TopChordOverride");

                // Left chooses the left hand point set for every lookup; any other side value
                // chooses the right hand set.
                if (side == FrameSide.Left)
                {
                    chordPointEnum = TrussPoint.BottomChordNearLeftHeelSpot;
                    heelPointEnum = TrussPoint.LeftHeelSpot;
                    referencePointEnum = TrussPoint.LeftHeelIntersection;
                    rawXEnum = TrussPoint.TopChordLeftSpot;
                    heelRawXEnum = TrussPoint.TopChordLeftHeelSpot;
                }
                else
                {
                    chordPointEnum = TrussPoint.BottomChordNearRightHeelSpot;
                    heelPointEnum = TrussPoint.RightHeelSpot;
                    referencePointEnum = TrussPoint.RightHeelIntersection;
                    rawXEnum = TrussPoint.TopChordRightSpot;
                    heelRawXEnum = TrussPoint.TopChordRightHeelSpot;
                }

                // The three lookups do not check their return values; the ids they output drive
                // the branch choices below.
                _mainShape.TryFindPoint(out rawX, out rawXID, rawXEnum);
                _mainShape.TryFindPoint(out heelPoint, out heelID, heelPointEnum);
                _mainShape.TryFindPoint(out nearChordPoint, out chordID, chordPointEnum);

                // When the heel spot and the near bottom chord spot report the same non-empty
                // member id, the near chord point is the base; otherwise the heel spot itself is
                // used.
                if (string.IsNullOrEmpty(heelID) == false && heelID == chordID)
                {
                    chordPoint = nearChordPoint;
                }
                else
                {
                    chordPoint = heelPoint;
                }

                // UsEndVertical for lean to.
                Vector2Collection endVerticals = null;

                if (useEndVertical == TriStateBool.yes)
                {
                    // The end vertical list is filled here when UseEndVertical is yes, and for a
                    // slider below when it is not set.
                    endVerticals = _mainShape.FindEndVerticals(side == FrameSide.Right);
                }

                // Movement direction.
                SideFilter direction;

                // The movement direction follows the side and tells ShareJoint which way to search
                // from the heel member towards the top chord member.
                if (side == FrameSide.Left)
                {
                    direction = SideFilter.Left;
                }
                else
                {
                    direction = SideFilter.Right;
                }

                // A positive result means a shared joint was found, and that value is then passed
                // to IsSlider; zero or less goes to the branches that depend on UseEndVertical.
                int searchSuccess = _mainShape.ShareJoint(heelID, rawXID, direction);

                if (searchSuccess > 0)
                {
                    // For a slider, unless UseEndVertical is no, the top chord spot is placed in
                    // front of the end vertical list, loading that list now if it was not loaded
                    // above; its bearing height becomes the first base point.
                    if (_mainShape.IsSlider(searchSuccess) && useEndVertical != TriStateBool.no)
                    {
                        endVerticals = endVerticals ?? _mainShape.FindEndVerticals(side == FrameSide.Right);
                        endVerticals.Insert(0, rawX);
                        useEndVerticalsBackwardSearch = true;
                    }
                    else if (rawX.Y < chordPoint.Y)
                    {
                        // The top chord spot lies below the chosen chord point, so both are
                        // re-read: the base from the near bottom chord spot and the top from the
                        // top chord heel spot; heelID now holds the id of that chord point.
                        _mainShape.TryFindPoint(out chordPoint, out heelID, chordPointEnum);
                        _mainShape.TryFindPoint(out rawX, out rawXID, heelRawXEnum);

                        if (useEndVertical == TriStateBool.no)
                        {
                            int start = -1;
                            int end = -1;
                            // Both values start at -1 and are filled by FindEndType for the chord
                            // member at the chord point.
                            _mainShape.FindEndType(heelID, chordPoint, out start, out end);

                            if (start >= 0 && end <= 2)
                            {
                                pointValid = false;
                            }
                        }
                        else
                        {
                            pointValid = true;
                        }
                    }
                    else if (topChordOverride && Tolerance.IsNearEqual(rawX.Y, heelPoint.Y, 0.2))
                    {
                        // With TopChordOverride set and the top chord spot within 0.2 of the heel
                        // spot's Y, the dimension runs from the near chord point up to the heel
                        // spot.
                        chordPoint = nearChordPoint;
                        rawX = heelPoint;
                        pointValid = true;
                    }
                    else
                    {
                        // Otherwise the heel intersection is read and heelID takes its id.
                        _mainShape.TryFindPoint(out Vector2 newReferencePoint, out heelID, referencePointEnum);

                        if (side == FrameSide.Left)
                        {
                            // The point further out on its side wins. Example on the left: chord X
                            // 50 and intersection X 30 makes the intersection the base; on the
                            // right a larger X wins.
                            if (newReferencePoint.X < chordPoint.X)
                            {
                                chordPoint = newReferencePoint;
                            }
                        }
                        else if (newReferencePoint.X > chordPoint.X)
                        {
                            chordPoint = newReferencePoint;
                        }

                        pointValid = true;
                    }

                    // Whichever branch ran, a positive ShareJoint result leaves pointValid true
                    // here.
                    pointValid = true;
                }
                else if (useEndVertical == TriStateBool.no)
                {
                    // With UseEndVertical set to no and no shared joint, nothing is added.
                    pointValid = false;
                    useEndVerticalsBackwardSearch = false;
                }
                else
                {
                    // Without a shared joint the point still counts as valid; only UseEndVertical
                    // yes, whose list was loaded above, switches to the end vertical points, while
                    // notSet uses the chord point.
                    pointValid = true;

                    if (useEndVertical == TriStateBool.yes)
                    {
                        useEndVerticalsBackwardSearch = true;
                    }
                }

                if (pointValid)
                {
                    // Valid point for this dimension.
                    DimPoint newDimPoint = new DimPoint(dimensionInfo);
                    UpdateTickLengths(dimension.Orientation, newDimPoint);
                    newDimPoint.InitialiseData(dimensionInfo);
                    newDimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
                    newDimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

                    // The apex is looked up only when UseApex is set, and it is then added as the
                    // last point.
                    Vector2 apex = Vector2.Origin;
                    string apexID = string.Empty;
                    if (useApex)
                    {
                        _mainShape.TryFindPoint(out apex, out apexID, TrussPoint.Apex);
                    }

                    // Top Spot.
                    if (dimensionInfo.DistanceTextLocation != DistanceLocation.MidPoint)
                    {
                        // The mid text toggle is set only here; the points below keep whatever
                        // value this gives.
                        newDimPoint.TextSpot = true;
                        newDimPoint.ToggleMidText = 0;
                    }
                    else
                    {
                        newDimPoint.TextSpot = false;
                        newDimPoint.ToggleMidText = 1;
                    }

                    // One point is added for each end vertical that has a bearing height at its X;
                    // end verticals with none are skipped, and TopChordOverride is passed on to
                    // that search.
                    if (useEndVerticalsBackwardSearch)
                    {
                        // Add the end verticals.
                        foreach (Vector2 ev in endVerticals)
                        {
                            double X = ev.X;

                            if (_mainShape.TryFindBearingHeight(X, topChordOverride, false, out Vector2 endVert))
                            {
                                // Update this point placement.
                                newDimPoint.UpdateOriginalPosition(endVert);
                                endVert = AlterCoordinate(dimension.Orientation, endVert);
                                newDimPoint.UpdateCoordinatePosition(endVert);
                                dimension.AddPoint(newDimPoint.Clone() as DimPoint);
                            }
                        }
                    }
                    else
                    {
                        // Update the found chord point position.
                        newDimPoint.UpdateOriginalPosition(chordPoint);
                        // On this path the chord point is the base and carries the top chord
                        // member id, rawXID.
                        chordPoint = AlterCoordinate(dimension.Orientation, chordPoint);
                        newDimPoint.UpdateCoordinatePosition(chordPoint);
                        newDimPoint.MemberId = rawXID;
                        dimension.AddPoint(newDimPoint.Clone() as DimPoint);
                    }

                    // Heel point.
                    newDimPoint.UpdateOriginalPosition(rawX);
                    // The top point is added after the base points on both paths and carries
                    // heelID, which the branches above may have replaced.
                    rawX = AlterCoordinate(dimension.Orientation, rawX);
                    newDimPoint.UpdateCoordinatePosition(rawX);
                    newDimPoint.MemberId = heelID;
                    // A copy is added so the template can still be reused for the apex point.
                    dimension.AddPoint(newDimPoint.Clone() as DimPoint);

                    if (useApex)
                    {
                        newDimPoint.UpdateOriginalPosition(apex);
                        // The apex is mapped like the other points and added last, with its own
                        // id.
                        apex = AlterCoordinate(dimension.Orientation, apex);
                        newDimPoint.UpdateCoordinatePosition(apex);
                        newDimPoint.MemberId = apexID;
                        dimension.AddPoint(newDimPoint.Clone() as DimPoint);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a heel height dimension based on the heel or the intersection of the bottom chord and the apes line.
        /// </summary>
        /// <param name="dimension">The dimension object.</param>
        /// <param name="dimensionInfo">The dimension information.</param>
        private void AddHeelHeight(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            DimensionOrientation dimensionOrientation = dimension.Orientation;

            if ((int)dimensionOrientation < 4)
            {
                // Valid point for this dimension.
                DimPoint newDimPoint = new DimPoint(dimensionInfo);
                UpdateTickLengths(dimensionOrientation, newDimPoint);
                newDimPoint.InitialiseData(dimensionInfo);
                newDimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
                newDimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

                // Top Spot
                if (dimensionInfo.DistanceTextLocation != DistanceLocation.MidPoint)
                {
                    newDimPoint.TextSpot = true;
                    newDimPoint.ToggleMidText = 0;
                }
                else
                {
                    newDimPoint.TextSpot = false;
                    newDimPoint.ToggleMidText = 1;
                }

                // Find the intersection of the bottom chord and the heel.
                Vector2 bottomLeft = _mainShape.CalculateBottomLeft();
                // The bottom left point's X is used to search for the heel height, so both points
                // of the dimension share the same X.
                double x = bottomLeft.X;

                // Nothing is added when no heel height is found at that X.
                if (_mainShape.TryFindHeelHeight(x, out Vector2 bottomRight))
                {
                    newDimPoint.UpdateOriginalPosition(bottomLeft);
                    bottomLeft = AlterCoordinate(dimensionOrientation, bottomLeft);
                    newDimPoint.UpdateCoordinatePosition(bottomLeft);
                    // The bottom left point goes first as a copy, because the template is then
                    // reused for the second point.
                    dimension.AddPoint(newDimPoint.Clone() as DimPoint);
 
                    // With text at the mid point, the second point closes the run with toggle 2.
                    if (newDimPoint.TextSpot == false)
                    {
                        newDimPoint.ToggleMidText = 2;
                    }

                    newDimPoint.UpdateOriginalPosition(bottomRight);
                    bottomRight = AlterCoordinate(dimensionOrientation, bottomRight);
                    newDimPoint.UpdateCoordinatePosition(bottomRight);
                    // The second point is the one TryFindHeelHeight returned, added as the
                    // template itself.
                    dimension.AddPoint(newDimPoint);
                }
            }
        }

        /// <summary>
        /// Adds a wall height dimension based on the EV.
        /// </summary>
        /// <param name="dimension">The dimension added to.</param>
        /// <param name="rightSide">The value indicating if the wall is on the right side.</param>
        /// <param name="dimensionInfo">The dimension options being used.</param>
        private void AddVerticalHeight(Dimension dimension, bool rightSide, DimensionPointOptions dimensionInfo)
        {
            // Only orientations with an integer value below 4 get wall height points.
            if ((int)dimension.Orientation < 4)
            {
                // Valid point for this dimension.
                DimPoint newDimPoint = new DimPoint(dimensionInfo);
                UpdateTickLengths(dimension.Orientation, newDimPoint);
                newDimPoint.InitialiseData(dimensionInfo);
                newDimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
                newDimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

                // Top Spot
                if (dimensionInfo.DistanceTextLocation != DistanceLocation.MidPoint)
                {
                    newDimPoint.TextSpot = true;
                    newDimPoint.ToggleMidText = 0;
                }
                else
                {
                    newDimPoint.TextSpot = false;
                    newDimPoint.ToggleMidText = 1;
                }

                // Locate the end verticals and store them in a list.
                Vector2Collection endVerticals = _mainShape.FindEndVerticals(rightSide);

                // Holds the last index, not the count: with no end verticals it is -1 and the loop
                // does not run.
                int endVerticalCount = endVerticals.Count - 1;
                // Both flags are read from the point options and passed straight to each bearing
                // height search.
                bool highestPoint = dimensionInfo.PointOptions.GetBoolPropertyValue("HighestPoint");
                bool highestMember = dimensionInfo.PointOptions.GetBoolPropertyValue("HighestMember");

                // Add the end verticals.
                for (int endVerticalIndex = 0; endVerticalIndex <= endVerticalCount; endVerticalIndex++)
                {
                    // Only the X of each end vertical is used; the bearing height search finds the
                    // Y at that position.
                    double X = endVerticals[endVerticalIndex].X;

                    if (_mainShape.TryFindBearingHeight(X, highestPoint, highestMember, out Vector2 endVert))
                    {
                        newDimPoint.UpdateOriginalPosition(endVert);
                        endVert = AlterCoordinate(dimension.Orientation, endVert);
                        newDimPoint.UpdateCoordinatePosition(endVert);

                        // Toggle 2 is set only when the last end vertical has a bearing height; if
                        // that one is skipped, no point in the run gets 2.
                        if (endVerticalIndex == endVerticalCount && newDimPoint.TextSpot == false)
                        {
                            newDimPoint.ToggleMidText = 2;
                        }

                        // Every point is added as a copy, and the template itself is never added.
                        dimension.AddPoint(newDimPoint.Clone() as DimPoint);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a bearing height to the current dimension.
        /// </summary>
        /// <param name="dimension">The dimension added to.</param>
        /// <param name="rightBearing">The value indicating if the wall is on the right side.</param>
        /// <param name="dimensionInfo">The dimension options being used.</param>
        private void AddBearingHeight(Dimension dimension, bool rightBearing, DimensionPointOptions dimensionInfo)
        {
            // Unlike the other builders this accepts orientation value 4 as well, which takes its
            // own path below.
            if ((int)dimension.Orientation <= 4)
            {
                // Valid point for this dimension.
                DimPoint newDimPoint = new DimPoint(dimensionInfo);
                UpdateTickLengths(dimension.Orientation, newDimPoint);
                newDimPoint.InitialiseData(dimensionInfo);
                newDimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
                newDimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

                // Top Spot
                if (dimensionInfo.DistanceTextLocation != DistanceLocation.MidPoint)
                {
                    newDimPoint.TextSpot = true;
                    newDimPoint.ToggleMidText = 0;
                }
                else
                {
                    newDimPoint.TextSpot = false;
                    newDimPoint.ToggleMidText = 1;
                }

                // The support filter and slider flag from the options go to
                // DefineExtremeBearingPoints, which fills parallel lists of support positions and
                // support members.
                GetBearingPointOptions(dimensionInfo, out BearingSupportFilter supportFilter, out bool hasSliders);
                DefineExtremeBearingPoints(ExtremeBearingPoint.Minimum, true, 0, supportFilter, hasSliders, out Vector2Collection supportPositions, out List<Member> supports);

                // Orientation value 4 adds one point under a chosen support and needs exactly two
                // supports with a member for each; any other count adds nothing.
                if (dimension.Orientation == (DimensionOrientation)4)
                {
                    // Create the vertical dimension.
                    if (supportPositions.Count == 2 && supports.Count == supportPositions.Count)
                    {
                        string supportID;
                        Vector2 supportPosition;

                        if (rightBearing)
                        {
                            // The second support serves the right bearing and the first the left,
                            // and Y is replaced by the projection onto that member's underside.
                            supportPosition = supportPositions[1];
                            supportPosition.Y = supports[1].ProjectPointToUnderside(supportPosition);
                            supportID = supports[1].Id;
                        }
                        else
                        {
                            supportPosition = supportPositions[0];
                            supportPosition.Y = supports[0].ProjectPointToUnderside(supportPosition);
                            supportID = supports[0].Id;
                        }

                        newDimPoint.UpdateOriginalPosition(supportPosition);
                        supportPosition = AlterCoordinate(dimension.Orientation, supportPosition);
                        newDimPoint.UpdateCoordinatePosition(supportPosition);
                        newDimPoint.MemberId = supportID;
                        // A single point is added for this path.
                        dimension.AddPoint(newDimPoint);
                    }
                }
                else
                {
                    // No supports means no point; returning here skips the extreme search.
                    if (supportPositions.Count < 1)
                    {
                        return;
                    }

                    // Deal with full dimension extremes.
                    bool firstItem = true;
                    Vector2 supportPosition = Vector2.Origin;

                    // The first support seeds the search; then the smallest X wins for the left
                    // bearing and the largest X for the right. Example: supports at X 0, 4000 and
                    // 8000 give 0 on the left and 8000 on the right; ties keep the earlier one.
                    foreach (Vector2 support in supportPositions)
                    {
                        if (firstItem == true)
                        {
                            supportPosition = support;
                            firstItem = false;
                            continue;
                        }

                        if (rightBearing == false)
                        {
                            if (supportPosition.X > support.X)
                            {
                                supportPosition = support;
                            }
                        }
                        else if (supportPosition.X < support.X)
                        {
                            supportPosition = support;
                        }
                    }

                    double X = supportPosition.X;
                    bool highestPoint = dimensionInfo.PointOptions.GetBoolPropertyValue("HighestPoint");
                    bool highestMember = dimensionInfo.PointOptions.GetBoolPropertyValue("HighestMember");

                    // supportPosition is replaced by the bearing height found at the extreme
                    // support's X; when none is found, no point is added.
                    if (_mainShape.TryFindBearingHeight(X, highestPoint, highestMember, out supportPosition, out string upperMemberID))
                    {
                        newDimPoint.UpdateOriginalPosition(supportPosition);
                        // The member id comes from the upper member the bearing search reports,
                        // not from the support.
                        newDimPoint.MemberId = upperMemberID;
                        supportPosition = AlterCoordinate(dimension.Orientation, supportPosition);
                        newDimPoint.UpdateCoordinatePosition(supportPosition);
                        dimension.AddPoint(newDimPoint);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a cavity wall dimension to a dimension.
        /// </summary>
        /// <param name="dimension">The dimension object added to.</param>
        /// <param name="dimensionInfo">The dimension options being used.</param>
        /// <param name="right">The value indicating if the wall is on the right side.</param>
        private void AddCavityWall(Dimension dimension, DimensionPointOptions dimensionInfo, bool right = false)
        {
            // Read once and used for the guard and for the AddPoint call.
            DimensionOrientation dimensionOrientation = dimension.Orientation;

            if ((int)dimensionOrientation < 4)
            {
                // Searches the annotations for the required item.
                bool foundRequiredPoint = false;
                // Stays at the origin unless a matching cavity wall is found, and is only used in
                // that case.
                Vector2 references = Vector2.Origin;
                // Chooses which extremity of the wall is dimensioned; Left is used when the option
                // is not set.
                CavityWallPoint wallPoint = dimensionInfo.PointOptions.GetEnumPropertyValue("CavityWallPoint", CavityWallPoint.Left);

                // Search for the required cavity wall.
                foreach (Annotation shape in _annotations)
                {
                    // Only cavity wall annotations are considered; every other annotation type is
                    // skipped.
                    if (shape.Type != AnnotationType.CavityWall)
                    {
                        continue;
                    }

                    // A left wall must reach left of the apex X with its leftmost point and a
                    // right wall must reach right of it with its rightmost point, so a wall
                    // spanning the apex can match either side.
                    if (!right)
                    {
                        if (shape.FindExtremity(ExtremityType.Leftmost).X < _apex.X)
                        {
                            foundRequiredPoint = true;
                        }
                    }
                    else
                    {
                        if (shape.FindExtremity(ExtremityType.Rightmost).X > _apex.X)
                        {
                            foundRequiredPoint = true;
                        }
                    }

                    if (foundRequiredPoint == true)
                    {
                        // Left, Right and Bottom pick those extremities; any other value picks the
                        // topmost point.
                        switch (wallPoint)
                        {
                            case CavityWallPoint.Left:
                                references = shape.FindExtremity(ExtremityType.Leftmost);
                                break;
                            case CavityWallPoint.Right:
                                references = shape.FindExtremity(ExtremityType.Rightmost);
                                break;
                            case CavityWallPoint.Bottom:
                                references = shape.FindExtremity(ExtremityType.Bottommost);
                                break;
                            default:
                                references = shape.FindExtremity(ExtremityType.Topmost);
                                break;
                        }

                        // The search stops at the first wall that matches, so later cavity walls
                        // on the same side are ignored.
                        break;
                    }
                }

                if (foundRequiredPoint)
                {
                    // The chosen extremity goes to AddPoint along with the orientation and
                    // options.
                    AddPoint(dimension, dimensionInfo, dimensionOrientation, references);
                }
            }
        }
    }
}
