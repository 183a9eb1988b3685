/*
 * Works out dimension feature points on the truss geometry held by the diagram and turns them into
 * DimPoint entries on a Dimension. Two helpers walk chord members to find merged angle points and
 * pitch breaks; FindPitchBreakPoints relies on TryFindMemberEndsInCollection to pair each chord's
 * two ends. Each Add method builds one DimPoint template from the DimensionPointOptions, sets its
 * ticks through UpdateTickLengths, gathers points from _mainShape, _bracings or _plywoodSheets,
 * then adds a clone for every point but the last and the template itself for the last. All of them
 * read shared state (_mainShape, _members, _bracings, _plywoodSheets, _options) without changing
 * it and only write into the Dimension passed in.
 */
namespace LormeNix.Reporting.FrameImageRenderer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LormeNix.Reporting.FrameImageHelper;
    using LormeNix.Reporting.FrameImageHelper.Enumerations;
    using LormeNix.Reporting.FrameImageHelper.FrameData;
    using LormeNix.Reporting.FrameImageHelper.Settings;
    using LormeNix.Reporting.SystemHelper;
    using LormeNix.Foundation.Utilities.Collections;
    using LormeNix.Reporting.Utilities.MathHelper;

    /// <summary>
    /// Object defining Diagram data.
    /// </summary>
    internal partial class Diagram : ILoggable
    {
        /// <summary>
        /// Calculate a trusses reduction factor for symmetrically enlarging a diagram to take into account text.        
        /// </summary>
        /// <returns>the trusses reduction factor.</returns>
        private double CalculateSymmetricTrussReductionFactor()
        {
            // Stays 1.0 (no reduction) unless symmetric enlargement is shown and the truss is flat
            // enough to pass the test below.
            double trussReductionFactor = 1.0;
            if (this.ShowSymmetricEnlargement())
            {
                // Width and height come from the extreme X and Y of the main shape's outline,
                // measured from its leftmost and topmost points.
                double minX = this._mainShape.FindExtremity(ExtremityType.Leftmost).X;
                double trussWidth = this._mainShape.FindExtremity(ExtremityType.Rightmost).X - minX;

                double minY = this._mainShape.FindExtremity(ExtremityType.Topmost).Y;
                double trussHeight = this._mainShape.FindExtremity(ExtremityType.Bottommost).Y - minY;

                // Passes when height is at most 0.26 of the width: width 10 and height 2 gives 4
                // <= 5.2, so 0.52; height 3 gives 6 > 5.2, so the factor stays 1.0.
                if (trussHeight * 2.0 <= trussWidth * 0.52)
                {
                    trussReductionFactor = 0.52;
                }
            }

            return trussReductionFactor;
        }

        /// <summary>
        /// Find angle dimension point members to be used.
        /// </summary>
        /// <param name="pointMembers">points and members to be returned.</param>
        /// <param name="angleDimensionPosition">position type.</param>
        /// <param name="isTopChord">is the requested chord a top chord.</param>
        private void FindMemberAnglePoints(out List<PointMember> pointMembers, AngleDimensionPosition angleDimensionPosition, bool isTopChord)
        {
            // The out list is always created, so callers get an empty list rather than null when
            // no chord points are found.
            pointMembers = new List<PointMember>();
            // Records every member already handled, both as a start member and as one merged into
            // another member's collinear run, so each run yields one point only.
            var idsFound = new HashSet<string>();

            // find all member end points of set chord member type
            List<PointMember> allPointMembers;
            // Collects the end points of the chord members on the requested side; each member can
            // appear more than once, which is why ids are de-duplicated below.
            this._mainShape.FindMemberEndPoints(isTopChord, null, MemberEndPoints.SouthEastNorthWest, false, true, 0, false, false, out allPointMembers);

            Vector2 refPoint, point;
            Vector2 mid = Vector2.Origin, midPoint, point1;
            LineEquation2 firstEquation = new LineEquation2(), secondEquation = new LineEquation2();
            foreach (PointMember pm in allPointMembers)
            {
                if (!idsFound.Contains(pm.Member.Id))
                {
                    idsFound.Add(pm.Member.Id);
                    // refPoint and point start as this member's line ends and may be widened as
                    // collinear neighbours are merged in; a member whose line is not found gives
                    // no point but its id stays marked.
                    if (this._mainShape.TryFindMemberLine(0, pm.Member.Id, out refPoint, out point) == true)
                    {
                        foreach (PointMember tempPM in allPointMembers)
                        {
                            // The equation is rebuilt from the current, possibly widened, span on
                            // every pass; if it cannot be formed the candidate is skipped.
                            if (Legacy.CalcLinePointPoint(ref firstEquation, refPoint, point, 0.0) > 0)
                            {
                                if (!idsFound.Contains(tempPM.Member.Id))
                                {
                                    if (this._mainShape.TryFindMemberLine(0, tempPM.Member.Id, out midPoint, out point1) == true)
                                    {
                                        if (Legacy.CalcLinePointPoint(ref secondEquation, midPoint, point1, 0.0) > 0)
                                        {
                                            // Members lying on the same line within
                                            // _nearZeroScaleTolerance are treated as one
                                            // continuous chord segment.
                                            if (Legacy.AreLinesColinear(firstEquation, secondEquation, _nearZeroScaleTolerance) == true)
                                            {
                                                idsFound.Add(tempPM.Member.Id);
                                                // Widens the span toward the candidate: with span
                                                // (0,0)-(2,0) and candidate (2,0)-(4,0), distance
                                                // ref-to-point1 is 4 against 0, so point becomes
                                                // (4,0); with candidate (-2,0)-(0,0), 0 against 4,
                                                // so refPoint becomes (-2,0).
                                                if (Legacy.GetDistPointPoint2(refPoint, point1) > Legacy.GetDistPointPoint2(midPoint, point))
                                                {
                                                    point = point1;
                                                }
                                                else
                                                {
                                                    refPoint = midPoint;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The apex of the main shape is the reference for picking the nearer or
                        // farther end of the merged span.
                        Vector2 apex = this._mainShape.Apex;
                        switch (angleDimensionPosition)
                        {
                            case AngleDimensionPosition.Closest:
                                // On equal distances the check fails and point is chosen.
                                if (Legacy.GetDistPointPoint2(refPoint, apex) < Legacy.GetDistPointPoint2(point, apex))
                                {
                                    mid = refPoint;
                                }
                                else
                                {
                                    mid = point;
                                }

                                break;
                            case AngleDimensionPosition.Furthest:
                                if (Legacy.GetDistPointPoint2(refPoint, apex) > Legacy.GetDistPointPoint2(point, apex))
                                {
                                    mid = refPoint;
                                }
                                else
                                {
                                    mid = point;
                                }

                                break;
                            // Any other position uses the middle of the merged span.
                            default:
                                Legacy.CalcMidpoint(ref mid, refPoint, point);
                                break;
                        }

                        // The point is tagged with the member that started the run, not with the
                        // members merged into it.
                        var midpointPointMember = new PointMember(mid, pm.Member);
                        pointMembers.Add(midpointPointMember);
                    }
                }
            }
        }

        /// <summary>
        /// Try to find members ends in collection.
        /// </summary>
        /// <param name="memberId">member id.</param>
        /// <param name="memberEndPoints">point members collection.</param>
        /// <param name="firstPoint">first point from member end points.</param>
        /// <param name="secondPoint">second point from member end points.</param>
        /// <returns>true if able to find matching member end points.</returns>
        private bool TryFindMemberEndsInCollection(string memberId, List<PointMember> memberEndPoints, out Vector2 firstPoint, out Vector2 secondPoint)
        {
            // Both outputs start at the origin; on a false return from the single-end path they
            // hold whatever TryFindMemberLine left in them.
            firstPoint = Vector2.Origin;
            secondPoint = Vector2.Origin;

            // A null or empty collection, or a blank id, returns false at once.
            if ((memberEndPoints != null) && (memberEndPoints.Count > 0) && (string.IsNullOrWhiteSpace(memberId) == false))
            {
                List<Vector2> tempResult = new List<Vector2>();
                foreach (PointMember pointMember in memberEndPoints)
                {
                    if (pointMember.Member.Id == memberId)
                    {
                        tempResult.Add(pointMember.Point);
                        // Only the first two matching entries count, in collection order; any
                        // further entries for the same id are ignored.
                        if (tempResult.Count == 2)
                        {
                            break;
                        }
                    }
                }

                // in some cases only one end of the member is in the collection, so use the member line instead
                if (tempResult.Count == 1)
                {
                    // With one end in the collection the member's simple-cut line ends are used
                    // instead of that point.
                    if (this._mainShape.TryFindMemberLine(CutType.Simple, memberId, out firstPoint, out secondPoint) == true)
                    {
                        return true;
                    }
                }
                else if (tempResult.Count == 2)
                {
                    firstPoint = tempResult[0];
                    secondPoint = tempResult[1];
                    return true;
                }
            }

            // Reached when no entry matches the id, or the single-end fallback fails.
            return false;
        }

        /// <summary>
        /// Find pitch break points.
        /// </summary>
        /// <param name="isTopChord">boolean value if we are searching the top chord.</param>
        /// <param name="includeExtremities">boolean value if we are including extremity point in search.</param>
        /// <returns>list of pitch break point members.</returns>
        private List<PointMember> FindPitchBreakPoints(bool isTopChord, bool includeExtremities)
        {
            // Each pitch break is stored twice, once for each of the two members meeting there.
            List<PointMember> pitchBreakPoints = new List<PointMember>();
            HashSet<string> idsFound = new HashSet<string>();
            var chordMemberEndPoints = new List<PointMember>();

            // find all chord line ends in diagram (will be in pairs for each member).
            foreach (var polygonContainer in this._members)
            {
                // Only members of the requested chord type are used, and vertical ones are left
                // out, so they never form or break a pitch.
                var member = polygonContainer.Member;
                if (member.MemberType == (isTopChord ? CutMemberType.TopChord : CutMemberType.BottomChord))
                {
                    if (member.IsVertical(false) == false)
                    {
                        // Both ends are added one after the other, so each member's two entries
                        // sit next to each other in the list.
                        var point1 = member.FindLineEnd(0, false);
                        var point2 = member.FindLineEnd(1, false);
                        chordMemberEndPoints.Add(new PointMember(point1, member));
                        chordMemberEndPoints.Add(new PointMember(point2, member));
                    }
                }
            }

            // With no qualifying chord members the result is empty, even when extremities are
            // requested.
            if (chordMemberEndPoints.Count > 0)
            {
                // create a multimap of each chord member mapped to its two end points
                var chordMap = new MultiMap<Member, Vector2>();
                foreach (var pointmember in chordMemberEndPoints)
                {
                    string id = pointmember.Member.Id;
                    // Each member appears twice in the list, so its id is handled on the first
                    // sighting only; a blank id makes the lookup below fail and the member is
                    // dropped.
                    if (!idsFound.Contains(id))
                    {
                        idsFound.Add(id);

                        // find line ends in collection
                        if (this.TryFindMemberEndsInCollection(id, chordMemberEndPoints, out var firstPoint, out var secondPoint) == true)
                        {
                            // The first and second points stay in insertion order, so First and
                            // Last below read them back as the two ends.
                            chordMap.AddRange(pointmember.Member, new Vector2[] { firstPoint, secondPoint });
                        }
                    }
                }

                // Each outer member is added before its inner loop, so a member is never paired
                // with itself and each unordered pair of members is compared once.
                var memberIds = new List<string>(chordMap.KeyCount);
                IEnumerable<Vector2> endPoints1 = null;
                IEnumerable<Vector2> endPoints2 = null;
                LineEquation2 firstEquation = new LineEquation2(), secondEquation = new LineEquation2();
                foreach (var member1 in chordMap.Keys)
                {
                    chordMap.TryGetValues(member1, ref endPoints1);
                    var point11 = endPoints1.First();
                    var point12 = endPoints1.Last();

                    memberIds.Add(member1.Id);
                    foreach (var member2 in chordMap.Keys)
                    {
                        if (!memberIds.Contains(member2.Id))
                        {
                            chordMap.TryGetValues(member2, ref endPoints2);
                            var point21 = endPoints2.First();
                            var point22 = endPoints2.Last();

                            // lines share an end - this needs to be matched in the scene during rendering
                            bool areCollinearWithSharedEnd = true;
                            var sharedPoint = Vector2.Origin;
                            // Ends are matched within 0.1, testing point21 against both ends of
                            // member1 before point22; touching geometry is tried only when no end
                            // matches.
                            if (Legacy.AreSamePoint(point21, point11, 0.1) || Legacy.AreSamePoint(point21, point12, 0.1))
                            {
                                sharedPoint = point21;
                            }
                            else if (Legacy.AreSamePoint(point22, point11, 0.1) || Legacy.AreSamePoint(point22, point12, 0.1))
                            {
                                sharedPoint = point22;
                            }
                            else if (Shape.TryFindTouchingPoints(member1, member2, out var touchPoints) == true)
                            {
                                // use lowest point touching point to use
                                touchPoints.Sort(Vector2.CompareAscendingY);
                                sharedPoint = touchPoints[0];
                            }
                            else
                            {
                                // no shared point
                                areCollinearWithSharedEnd = false;
                            }

                            if (areCollinearWithSharedEnd == true)
                            {
                                // only lines which change pitch at the shared point are pitch breaks
                                if (Legacy.CalcLinePointPoint(ref firstEquation, point11, point12, 0.0) > 0 && Legacy.CalcLinePointPoint(ref secondEquation, point21, point22, 0.0) > 0)
                                {
                                    // A shared point counts as a pitch break only when the two
                                    // lines differ beyond 0.01, so a straight chord split into two
                                    // members adds nothing.
                                    if (Legacy.AreLinesColinear(firstEquation, secondEquation, 0.01) == false)
                                    {
                                        // point to use is the shared point
                                        PointMember pm = new PointMember(sharedPoint, member1);
                                        pitchBreakPoints.Add(pm);
                                        pm = new PointMember(sharedPoint, member2);
                                        pitchBreakPoints.Add(pm);
                                    }
                                }
                            }
                        }
                    }
                }

                // The first and last entries of the end-point list are the first end of the first
                // qualifying member and the second end of the last one, in _members order, placed
                // at the two ends of the result.
                if (includeExtremities)
                {
                    pitchBreakPoints.Insert(0, chordMemberEndPoints[0]);
                    int lastPoint = chordMemberEndPoints.Count - 1;
                    pitchBreakPoints.Add(chordMemberEndPoints[lastPoint]);
                }
            }

            return pitchBreakPoints;
        }

        /// <summary>
        /// Add a dimension to the collection of dimensions using the settings defined in the diagram (for raised tie members).
        /// </summary>
        /// <param name="dimension">The dimension.</param>
        /// <param name="dimensionInfo">The dimension info.</param>
        private void AddRaisedTiePoints(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            var displayOrientation = dimension.Orientation;
            // Only vertical and horizontal orientations are handled; any other orientation leaves
            // the dimension unchanged.
            if ((displayOrientation == DimensionOrientation.Vertical) || (displayOrientation == DimensionOrientation.TopHorizontal) || (displayOrientation == DimensionOrientation.BottomHorizontal))
            {
                DimPoint dimPoint = new DimPoint(dimensionInfo);
                this.UpdateTickLengths(displayOrientation, dimPoint);
                dimPoint.InitialiseData(dimensionInfo);

                // always ensure we use the correct distance value for dimensions which are at an equal height (not raised)
                dimPoint.DisplayValue = DistanceValue.TotalLinearDistance;
                // The angle is fixed at 90 degrees here instead of following the dimension line
                // angle as the other Add methods do.
                dimPoint.UpdateAngle(90.0);
                dimPoint.HasGeometerStyleTextOrientation = this._options.GeometricStyleTextOrientation;

                var points = new Vector2Collection();
                // The "Side" option defaults to the left side; any other value selects the right
                // side.
                bool useLeftModeEnd = dimensionInfo.PointOptions.GetEnumPropertyValue("Side", FrameSide.LeftSide) == FrameSide.LeftSide;

                var bearingPointType = useLeftModeEnd == true ? ExtremeBearingPoint.LeftMostExtremeBearing : ExtremeBearingPoint.RightMostExtremeBearing;
                // Looks for the extreme bearing point on the chosen side with the near-apex
                // top-chord filter; the result replaces the empty collection created above.
                this.DefineExtremeBearingPoints(bearingPointType, true, CutMemberType.Undefined, BearingSupportFilter.BearingOnTopChordNearApex, false, out points, out var memberIds);

                string memberId = string.Empty;
                // Bottom-left is used only to read a reference height in the lookup below.
                TrussPoint trussPoint = TrussPoint.BottomLeftMost;
                // With one bearing point found, a second point is built: Y from the bottom-left
                // truss point and X from the top-left or top-right one, so bottom-left (0,0) and
                // top-right (120,40) give (120,0).
                if ((points.Count == 1) && this._mainShape.TryFindPoint(out var resultPoint, out memberId, trussPoint, 0) == true)
                {
                    // keep the height of this point and use the outermost point on the requested side
                    double height = resultPoint.Y;
                    trussPoint = useLeftModeEnd == true ? TrussPoint.TopLeftMost : TrussPoint.TopRightMost;
                    if (this._mainShape.TryFindPoint(out resultPoint, out memberId, trussPoint, 0) == true)
                    {
                        resultPoint.Y = height;
                        points.Add(resultPoint);
                    }
                }

                // Exactly two points are needed; when the bearing search returned two directly,
                // memberId stays empty because the lookups above are skipped.
                if (points.Count == 2)
                {
                    var pointFrom = points[0];
                    var pointTo = points[points.Count - 1];

                    // Aligning the X values makes the two points differ only in height, so (10,0)
                    // to (120,30) becomes (120,0) to (120,30), a purely vertical measurement.
                    pointFrom.X = pointTo.X;

                    // Evaluated once against the freshly initialised template, before any position
                    // is set on it.
                    var toggleMidText = this.CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

                    dimPoint.UpdateCoordinatePosition(pointFrom);
                    dimPoint.UpdateOriginalPosition(pointFrom, true);
                    // A clone is added so the same template can be moved to the second point; the
                    // first point keeps the template's member id as initialised.
                    dimension.AddPoint(dimPoint.Clone() as DimPoint);

                    // Only the second point receives the member id found by the truss point
                    // lookup.
                    dimPoint.MemberId = memberId;
                    dimPoint.UpdateCoordinatePosition(pointTo);
                    dimPoint.UpdateOriginalPosition(pointTo, true);

                    if (toggleMidText == true)
                    {
                        dimPoint.ToggleMidText = (int)DimensionType.FinalPoint;
                    }

                    dimension.AddPoint(dimPoint);
                }
            }
        }

        /// <summary>
        /// Add a dimension to the collection of dimensions using the settings defined in the diagram (for purlins).
        /// </summary>
        /// <param name="dimension">The dimension.</param>
        /// <param name="dimensionInfo">The dimension info.</param>
        private void AddPurlinPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            var displayOrientation = dimension.Orientation;
            // Only the angled orientations and Third are handled; horizontal and vertical
            // dimensions get no purlin points.
            if ((displayOrientation == DimensionOrientation.TopRight) || (displayOrientation == DimensionOrientation.TopLeft) || (displayOrientation == DimensionOrientation.BottomRight) || (displayOrientation == DimensionOrientation.BottomLeft) || (displayOrientation == DimensionOrientation.Third))
            {
                // Without bracings there is nothing to measure and the dimension is left
                // unchanged.
                if (this._bracings.Count > 0)
                {
                    var dimPoint = new DimPoint(dimensionInfo);
                    this.UpdateTickLengths(displayOrientation, dimPoint);
                    dimPoint.InitialiseData(dimensionInfo);
                    dimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
                    dimPoint.HasGeometerStyleTextOrientation = this._options.GeometricStyleTextOrientation;

                    CutMemberType cutMemberType;
                    // Bottom orientations measure purlins on the bottom chord, all others on the
                    // top chord.
                    if ((displayOrientation == DimensionOrientation.BottomLeft) || (displayOrientation == DimensionOrientation.BottomRight))
                    {
                        cutMemberType = CutMemberType.BottomChord;
                    }
                    else
                    {
                        cutMemberType = CutMemberType.TopChord;
                    }

                    var points = new Vector2Collection();
                    var idsList = new List<string>();
                    // The option defaults to Any, so a missing "UseDefaultPurlins" setting takes
                    // every purlin.
                    var useDefaultPurlins = dimensionInfo.PointOptions.GetEnumPropertyValue<TriStateBool>("UseDefaultPurlins", TriStateBool.Any);
                    foreach (var bracing in this._bracings)
                    {
                        if (this._mainShape.IsMemberOfType(bracing.AssociatedMemberId, cutMemberType))
                        {
                            // Any takes every purlin; True takes purlins that are not default
                            // purlins; False takes default purlins, without checking IsPurlin.
                            if ((useDefaultPurlins == TriStateBool.Any && bracing.IsPurlin) || (useDefaultPurlins == TriStateBool.True && bracing.IsPurlin && !bracing.IsDefaultPurlin) || (useDefaultPurlins == TriStateBool.False && bracing.IsDefaultPurlin))
                            {
                                // Points and ids are kept in two parallel lists, so index i of
                                // each refers to the same bracing.
                                points.Add(bracing.CentrePoint);
                                idsList.Add(bracing.AssociatedMemberId);
                            }
                        }
                    }

                    if (points.Count > 0)
                    {
                        var toggleMidText = this.CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

                        // The template starts on the first point; each pass adds a clone of its
                        // current state and then moves it on, so with three points p0 and p1 are
                        // added as clones and p2 as the template itself.
                        var point = points[0];
                        string id = idsList[0];
                        dimPoint.UpdateCoordinatePosition(point);
                        dimPoint.UpdateOriginalPosition(point, true);
                        dimPoint.MemberId = id;
                        for (int i = 1; i < points.Count; i++)
                        {
                            dimension.AddPoint(dimPoint.Clone() as DimPoint);
                            point = points[i];
                            id = idsList[i];
                            // Every point after the first is marked NotUsed; the first keeps the
                            // value set during initialisation.
                            dimPoint.ToggleMidText = (int)DimensionType.NotUsed;
                            dimPoint.UpdateCoordinatePosition(point);
                            dimPoint.UpdateOriginalPosition(point, true);
                            dimPoint.MemberId = id;
                        }

                        // Only the final point can carry the mid-text marker.
                        if (toggleMidText == true)
                        {
                            dimPoint.ToggleMidText = (int)DimensionType.FinalPoint;
                        }

                        dimension.AddPoint(dimPoint);
                    }
                }
            }
        }

        /// <summary>
        /// Add a dimension to the collection of dimensions using the settings defined in the diagram (for birds mouth).
        /// </summary>
        /// <param name="dimension">The dimension.</param>
        /// <param name="dimensionInfo">The dimension info.</param>
        private void AddBirdsmouth(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            // No orientation filter applies here; any orientation gets notch points if they exist.
            var displayOrientation = dimension.Orientation;

            DimPoint dimPoint = new DimPoint(dimensionInfo);
            this.UpdateTickLengths(displayOrientation, dimPoint);
            dimPoint.InitialiseData(dimensionInfo);
            dimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
            dimPoint.HasGeometerStyleTextOrientation = this._options.GeometricStyleTextOrientation;

            // The "NotchPoint" option defaults to the right notch point.
            var notchPoint = dimensionInfo.PointOptions.GetEnumPropertyValue<NotchPoint>("NotchPoint", NotchPoint.RightNotchPoint);
            // The returned flag is not checked; each result pair holds a point as Key and its
            // member id as Value.
            this._mainShape.TryFindNotches(notchPoint, out var resultPoints);

            if (resultPoints.Count > 0)
            {
                var toggleMidText = this.CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

                var resultPoint = resultPoints[0];
                dimPoint.UpdateCoordinatePosition(resultPoint.Key);
                dimPoint.UpdateOriginalPosition(resultPoint.Key, true);
                dimPoint.MemberId = resultPoint.Value;
                // Same clone-then-move pattern as the purlins: every result but the last is added
                // as a clone, and the template is added last.
                for (int i = 1; i < resultPoints.Count; i++)
                {
                    dimension.AddPoint(dimPoint.Clone() as DimPoint);
                    resultPoint = resultPoints[i];

                    dimPoint.ToggleMidText = (int)DimensionType.NotUsed;
                    dimPoint.UpdateCoordinatePosition(resultPoint.Key);
                    dimPoint.UpdateOriginalPosition(resultPoint.Key, true);
                    dimPoint.MemberId = resultPoint.Value;
                }

                if (toggleMidText == true)
                {
                    dimPoint.ToggleMidText = (int)DimensionType.FinalPoint;
                }

                dimension.AddPoint(dimPoint);
            }
        }

        /// <summary>
        /// Add a dimension to the collection of dimensions using the settings defined in the diagram (for first supporting contact points).
        /// </summary>
        /// <param name="dimension">The dimension.</param>
        /// <param name="dimensionInfo">The dimension info.</param>
        private void AddFirstContactPoint(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            var displayOrientation = dimension.Orientation;

            DimPoint dimPoint = new DimPoint(dimensionInfo);
            this.UpdateTickLengths(displayOrientation, dimPoint);
            dimPoint.InitialiseData(dimensionInfo);
            dimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
            dimPoint.HasGeometerStyleTextOrientation = this._options.GeometricStyleTextOrientation;

            // The "UseRightMostPoint" option defaults to false.
            var useRightMostPoint = dimensionInfo.PointOptions.GetBoolPropertyValue("UseRightMostPoint", false);
            // The lookup must succeed and return at least one point; otherwise nothing is added.
            if ((this._mainShape.TryFindContactPoints(useRightMostPoint, out var resultPoints) == true) && (resultPoints.Count > 0))
            {
                var toggleMidText = this.CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

                var resultPoint = resultPoints[0];
                dimPoint.UpdateCoordinatePosition(resultPoint.Key);
                dimPoint.UpdateOriginalPosition(resultPoint.Key, true);
                dimPoint.MemberId = resultPoint.Value;
                for (int i = 1; i < resultPoints.Count; i++)
                {
                    dimension.AddPoint(dimPoint.Clone() as DimPoint);
                    resultPoint = resultPoints[i];

                    dimPoint.ToggleMidText = (int)DimensionType.NotUsed;
                    dimPoint.UpdateCoordinatePosition(resultPoint.Key);
                    dimPoint.UpdateOriginalPosition(resultPoint.Key, true);
                    dimPoint.MemberId = resultPoint.Value;
                }

                if (toggleMidText == true)
                {
                    dimPoint.ToggleMidText = (int)DimensionType.FinalPoint;
                }

                dimension.AddPoint(dimPoint);
            }
        }

        /// <summary>
        /// Add a dimension to the collection of dimensions using the settings defined in the diagram (for scab contact points).
        /// </summary>
        /// <param name="dimension">The dimension.</param>
        /// <param name="dimensionInfo">The dimension info.</param>
        private void AddScabConnectionPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            var displayOrientation = dimension.Orientation;
            // Takes the same angled orientations and Third as the purlin dimension.
            if ((displayOrientation == DimensionOrientation.TopRight) || (displayOrientation == DimensionOrientation.TopLeft) || (displayOrientation == DimensionOrientation.BottomRight) || (displayOrientation == DimensionOrientation.BottomLeft) || (displayOrientation == DimensionOrientation.Third))
            {
                DimPoint dimPoint = new DimPoint(dimensionInfo);
                this.UpdateTickLengths(displayOrientation, dimPoint);
                dimPoint.InitialiseData(dimensionInfo);
                dimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
                dimPoint.HasGeometerStyleTextOrientation = this._options.GeometricStyleTextOrientation;

                // The "UseCentroidConnectionsOnly" option defaults to Any and is passed on
                // together with the orientation to the scab search.
                var useCentroidsOnly = dimensionInfo.PointOptions.GetEnumPropertyValue("UseCentroidConnectionsOnly", TriStateBool.Any);
                if ((this._mainShape.TryFindScabConnectionPoints(displayOrientation, useCentroidsOnly, out var resultPoints) == true) && (resultPoints.Count > 0))
                {
                    var toggleMidText = this.CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

                    var resultPoint = resultPoints[0];
                    dimPoint.UpdateCoordinatePosition(resultPoint.Key);
                    dimPoint.UpdateOriginalPosition(resultPoint.Key, true);
                    dimPoint.MemberId = resultPoint.Value;
                    for (int i = 1; i < resultPoints.Count; i++)
                    {
                        dimension.AddPoint(dimPoint.Clone() as DimPoint);
                        resultPoint = resultPoints[i];

                        dimPoint.ToggleMidText = (int)DimensionType.NotUsed;
                        dimPoint.UpdateCoordinatePosition(resultPoint.Key);
                        dimPoint.UpdateOriginalPosition(resultPoint.Key, true);
                        dimPoint.MemberId = resultPoint.Value;
                    }

                    if (toggleMidText == true)
                    {
                        dimPoint.ToggleMidText = (int)DimensionType.FinalPoint;
                    }

                    dimension.AddPoint(dimPoint);
                }
            }
        }

        /// <summary>
        /// Add a dimension to the collection of dimensions using the settings defined in the diagram (for setting out points).
        /// </summary>
        /// <param name="dimension">The dimension.</param>
        /// <param name="dimensionInfo">The dimension info.</param>
        private void AddSettingOutPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            var displayOrientation = dimension.Orientation;
            // Only the two left-hand angled orientations take setting-out points.
            if ((displayOrientation == DimensionOrientation.TopLeft) || (displayOrientation == DimensionOrientation.BottomLeft))
            {
                DimPoint dimPoint = new DimPoint(dimensionInfo);
                this.UpdateTickLengths(displayOrientation, dimPoint);
                dimPoint.InitialiseData(dimensionInfo);
                dimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
                dimPoint.HasGeometerStyleTextOrientation = this._options.GeometricStyleTextOrientation;
                var points = this._mainShape.FindSettingOutPoints();

                if (points.Count > 0)
                {
                    var toggleMidText = this.CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

                    // Setting-out points come without member ids, so every DimPoint keeps the
                    // template's member id.
                    var point = points[0];
                    dimPoint.UpdateCoordinatePosition(point);
                    dimPoint.UpdateOriginalPosition(point, true);
                    for (int i = 1; i < points.Count; i++)
                    {
                        dimension.AddPoint(dimPoint.Clone() as DimPoint);
                        point = points[i];

                        dimPoint.ToggleMidText = (int)DimensionType.NotUsed;
                        dimPoint.UpdateCoordinatePosition(point);
                        dimPoint.UpdateOriginalPosition(point, true);
                    }

                    if (toggleMidText == true)
                    {
                        dimPoint.ToggleMidText = (int)DimensionType.FinalPoint;
                    }

                    dimension.AddPoint(dimPoint);
                }
            }
        }

        /// <summary>
        /// Add a dimension to the collection of dimensions using the settings defined in the diagram (for plywood).
        /// </summary>
        /// <param name="dimension">The dimension.</param>
        /// <param name="dimensionInfo">The dimension info.</param>
        private void AddPlywoodPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            var displayOrientation = dimension.Orientation;
            DimPoint dimPoint = new DimPoint(dimensionInfo);
            this.UpdateTickLengths(displayOrientation, dimPoint);
            dimPoint.InitialiseData(dimensionInfo);
            dimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
            dimPoint.HasGeometerStyleTextOrientation = this._options.GeometricStyleTextOrientation;

            // The "PlywoodPoint" option defaults to Any.
            var plywoodPoint = dimensionInfo.PointOptions.GetEnumPropertyValue("PlywoodPoint", PlywoodPoint.Any);

            // Capacity is one point per sheet, but Any and AnyVertical add two per sheet, so the
            // collection can grow past it.
            var points = new Vector2Collection(this._plywoodSheets.Count);

            foreach (var sheet in this._plywoodSheets)
            {
                Vector2 point;

                // Per sheet the order is left, right, bottom, top: Any adds left and right,
                // AnyVertical adds bottom and top, and each single value adds one point, so three
                // sheets with Any give six points.
                if (plywoodPoint == PlywoodPoint.Any || plywoodPoint == PlywoodPoint.LeftMost)
                {
                    point = sheet.FindExtremity(ExtremityType.Leftmost);
                    points.Add(point);
                }

                if (plywoodPoint == PlywoodPoint.Any || plywoodPoint == PlywoodPoint.RightMost)
                {
                    point = sheet.FindExtremity(ExtremityType.Rightmost);
                    points.Add(point);
                }

                if (plywoodPoint == PlywoodPoint.AnyVertical || plywoodPoint == PlywoodPoint.BottomMost)
                {
                    point = sheet.FindExtremity(ExtremityType.Bottommost);
                    points.Add(point);
                }

                if (plywoodPoint == PlywoodPoint.AnyVertical || plywoodPoint == PlywoodPoint.TopMost)
                {
                    point = sheet.FindExtremity(ExtremityType.Topmost);
                    points.Add(point);
                }
            }

            // No points, such as when there are no sheets, leaves the dimension unchanged.
            if (points.Count > 0)
            {
                var toggleMidText = this.CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

                var point = points[0];
                dimPoint.UpdateCoordinatePosition(point);
                dimPoint.UpdateOriginalPosition(point, true);
                for (int i = 1; i < points.Count; i++)
                {
                    dimension.AddPoint(dimPoint.Clone() as DimPoint);
                    point = points[i];

                    dimPoint.ToggleMidText = (int)DimensionType.NotUsed;
                    dimPoint.UpdateCoordinatePosition(point);
                    dimPoint.UpdateOriginalPosition(point, true);
                }

                dimension.AddPoint(dimPoint);
            }
        }

        /// <summary>
        /// Update tick lengths accordingly to dimension orientation and given point.
        /// </summary>
        /// <param name="orientation">orientation of dimension.</param>
        /// <param name="dimPoint">dimension point object.</param>
        private void UpdateTickLengths(DimensionOrientation orientation, DimPoint dimPoint)
        {
            // Bottom orientations are marked inverted; for the others IsInverted is left as it
            // was, not reset.
            switch (orientation)
            {
                case DimensionOrientation.BottomHorizontal:
                case DimensionOrientation.BottomLeft:
                case DimensionOrientation.BottomRight:
                    dimPoint.IsInverted = true;
                    break;
            }

            if (this._options.UseTickTowardsTruss == true)
            {
                // position so tick will always span the truss (ie: never away from truss).  this is due to truss extending above or below relative to the dimension points.
                // e.g. if points are along botton of truss then top tick height will always be bigger than bottom tick height so when inverted is will be drawn towards truss.
                //      otherwise will just use the top tick height as longest (lowest in this case).
                switch (orientation)
                {
                    // Top orientations and Third keep the configured heights as they are.
                    case DimensionOrientation.TopHorizontal:
                    case DimensionOrientation.TopRight:
                    case DimensionOrientation.TopLeft:
                    case DimensionOrientation.Third:
                        dimPoint.TopTickLength = this._options.TopTickHeight;
                        dimPoint.BottomTickLength = this._options.BotTickHeight;
                        break;
                    // Bottom orientations swap the heights, so with top 5 and bottom 3 the point
                    // gets top 3 and bottom 5 before the inversion flips it toward the truss.
                    case DimensionOrientation.BottomRight:
                    case DimensionOrientation.BottomLeft:
                    case DimensionOrientation.BottomHorizontal:
                        dimPoint.TopTickLength = this._options.BotTickHeight;
                        dimPoint.BottomTickLength = this._options.TopTickHeight;
                        break;
                    // Vertical and any other orientation use the smaller height for both ticks:
                    // top 5 and bottom 3 gives 3 and 3.
                    default:
                        var tickHeight = this._options.TopTickHeight;
                        if (this._options.BotTickHeight < tickHeight)
                        {
                            tickHeight = this._options.BotTickHeight;
                        }

                        dimPoint.TopTickLength = tickHeight;
                        dimPoint.BottomTickLength = tickHeight;
                        break;
                }
            }
            else
            {
                // Without the tick-toward-truss option the configured heights are used as they are
                // for every orientation; inversion above still applies.
                dimPoint.TopTickLength = this._options.TopTickHeight;
                dimPoint.BottomTickLength = this._options.BotTickHeight;
            }
        }
    }
}
