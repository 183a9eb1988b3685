/*
 * Collects the points that dimension lines on a truss diagram are measured between, and turns them
 * into DimPoint entries on a Dimension. The finder methods read candidates from the shared fields
 * _bearings, _annotations, _jigPoints, _mainShape and _apex. They filter those candidates by
 * support type, chord, joint style or side of the apex, and return them sorted by X or Y, mostly
 * through binary-search insertion. The Add methods build one working DimPoint and initialise it
 * from the DimensionPointOptions. For each position found they then set the real original
 * position, an axis-projected coordinate and a member id, usually adding clones for earlier points
 * and the working object itself for the last one. In paired cases ToggleMidText is set On on the
 * first point and Off on the one that follows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interfaces;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.FrameImageRenderer.Caching;
using LormeNix.Reporting.FrameImageRenderer.Caching.Interfaces;
using LormeNix.Reporting.FrameImageRenderer.DataAccess.Interfaces;
using LormeNix.Reporting.FrameImageRenderer.Delegate;
using LormeNix.Reporting.FrameImageRenderer.Interfaces;
using LormeNix.Reporting.FrameImageRenderer.Legends;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.MathHelper;

// ReSharper disable PossiblyImpureMethodCallOnReadonlyVariable

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal partial class Diagram : ILoggable
    {

        #region Private Methods

        /// <summary>
        /// Returns a new list of bearings, leaving _bearings itself unchanged. When no bearing has
        /// a known support type, the filter is ignored and every bearing is kept; otherwise All
        /// keeps every bearing, and Primary or Secondary keeps only bearings of that exact type.
        /// For example, a mix of Unknown and Primary bearings under the Primary filter drops the
        /// Unknown ones.
        /// </summary>
        private List<Bearing> GetFilteredBearings(BearingSupportFilter supportFilter, bool useRafterHeuristic, bool horizontalSort)
        {
            // Stays true until a bearing with a known support type is found, so an empty _bearings
            // also leaves it true.
            bool allSupportsUnknwon = true;
            foreach (Bearing b in _bearings)
            {
                if (b.SupportType != BearingSupportType.Unknown)
                {
                    allSupportsUnknwon = false;
                    break;
                }
            }

            var result = new List<Bearing>();

            if (allSupportsUnknwon || supportFilter == BearingSupportFilter.All)
            {
                result.AddRange(_bearings);
            }
            else
            {
                foreach (Bearing bearing in _bearings)
                {
                    // Each bearing is matched against the filter separately; a bearing whose type
                    // matches neither branch, such as Unknown, is skipped.
                    if (supportFilter == BearingSupportFilter.Secondary && bearing.SupportType == BearingSupportType.Secondary)
                    {
                        result.Add(bearing);
                    }
                    else if (supportFilter == BearingSupportFilter.Primary && bearing.SupportType == BearingSupportType.Primary)
                    {
                        result.Add(bearing);
                    }
                }
            }

            // Horizontal sorting compares bearings by their apex point and vertical sorting by
            // their centre; the comparer also receives the direction flag.
            result.Sort(new BearingPointComparer(horizontalSort ? ObjectPoint.Apex : ObjectPoint.Centre, horizontalSort));

            // In the case of rafters it seems best to also not display support in the middle of the bottom chord
            if (allSupportsUnknwon && useRafterHeuristic && IsRafter())
            {
                // Keeps only the first two bearings in sort order. With five bearings, the loop
                // removes indices 4, 3 and 2 and stops before index 1. This applies only when no
                // support is typed, so a rafter with typed supports keeps every matching bearing.
                if (result.Count > 2)
                {
                    for (int index = result.Count - 1; index > 1; --index)
                    {
                        result.RemoveAt(index);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Case-insensitive match against three fixed type names. A null _trussType compares as
        /// less than any string, so it returns false.
        /// </summary>
        private bool IsRafter()
        {
            return string.Compare(_trussType, "Rafter", true) == 0 ||
                   string.Compare(_trussType, "Hip Rafter", true) == 0 ||
                   string.Compare(_trussType, "Jack Rafter", true) == 0;
        }

        /// <summary>
        /// Finds at most one wall end left of the apex and one right of it among Draw and Wall
        /// annotations. On each side it chooses the end nearest the main shape's own leftmost or
        /// rightmost point. The output holds zero, one or two points, with the left point first
        /// when both exist, so a caller cannot tell a lone right point from a lone left one by
        /// index.
        /// </summary>
        private void FindExtremeExternalWallPoints(out Vector2Collection extremePoints)
        {
            // The capacity of 2 matches the largest number of points this method can add.
            extremePoints = new Vector2Collection(2);
            Vector2 leftmost = _mainShape.FindExtremity(ExtremityType.Leftmost);
            Vector2 rightmost = _mainShape.FindExtremity(ExtremityType.Rightmost);
            Vector2 foundLeftmost = Vector2.Origin;
            Vector2 foundRightmost = Vector2.Origin;
            bool foundLeft = false;
            bool foundRight = false;
            foreach (Annotation annotation in _annotations)
            {
                AnnotationType annotationType = annotation.Type;
                switch (annotationType)
                {
                    case AnnotationType.Draw:
                    case AnnotationType.Wall:
                    {
                        Vector2 extremityLeftmost = annotation.FindExtremity(ExtremityType.Leftmost);
                        Vector2 extremityRightmost = annotation.FindExtremity(ExtremityType.Rightmost);
                        // An annotation counts for the left side by its leftmost end and for the
                        // right side by its rightmost end. This means a single wall that spans the
                        // apex can supply both points.
                        if (extremityLeftmost.X < _mainShape.Apex.X)
                        {
                            if (foundLeft == false)
                            {
                                foundLeft = true;
                                foundLeftmost = extremityLeftmost;
                            }
                            else if (foundLeftmost.GetDistPointPoint(leftmost) > extremityLeftmost.GetDistPointPoint(leftmost))
                            {
                                foundLeftmost = extremityLeftmost;
                            }
                        }
                        if (extremityRightmost.X > _mainShape.Apex.X)
                        {
                            if (foundRight == false)
                            {
                                foundRight = true;
                                foundRightmost = extremityRightmost;
                            }
                            else if (foundRightmost.GetDistPointPoint(rightmost) > extremityRightmost.GetDistPointPoint(rightmost))
                            {
                                foundRightmost = extremityRightmost;
                            }
                        }
                        break;
                    }    
                }
            }
                
            // Each side is added only if some annotation reached it, which is why the output can
            // hold fewer than two points.
            if (foundLeft)
            {
                extremePoints.Add(foundLeftmost);
            }
            if (foundRight)
            {
                extremePoints.Add(foundRightmost);
            }               
        }

        /// <summary>
        /// Gathers wall ends from Draw and Wall annotations into one list kept sorted by the chosen
        /// comparer. Both adds each annotation's two ends. Outer and Inner add one end, picked by
        /// which side of the apex the annotation's right end lies on.
        /// </summary>
        private void FindExternalWallPoints(out Vector2Collection externalPoints, WallEdgePoints wallEdge, bool isSortAscendingX)
        {
            externalPoints = new Vector2Collection();
            Vector2 firstPoint = Vector2.Origin;
            Vector2 secondPoint = Vector2.Origin;
            // The same comparer must drive every BinarySearch and Insert on this list, or the list
            // stops being ordered.
            IComparer<Vector2> pointSorter = isSortAscendingX ? Vector2.CompareAscendingX : Vector2.CompareDescendingY;
            foreach (Annotation annotation in _annotations)
            {
                AnnotationType annotationType = annotation.Type;
                switch (annotationType)
                {
                        case AnnotationType.Draw:
                        case AnnotationType.Wall:
                        {                   
                            Vector2 leftmost = annotation.FindExtremity(ExtremityType.Leftmost);
                            Vector2 rightmost = annotation.FindExtremity(ExtremityType.Rightmost);
                            if (wallEdge == WallEdgePoints.Both)
                            {
                                firstPoint = leftmost;
                                secondPoint = rightmost;
                            }
                            else if (wallEdge == WallEdgePoints.Outer)
                            {
                                // For a wall whose right end lies left of the apex, Outer takes
                                // that right end; otherwise it takes the annotation's leftmost
                                // end. Inner takes the opposite end in each case.
                                firstPoint = rightmost.X < _mainShape.Apex.X ? rightmost : leftmost;
                            }
                            else if (wallEdge == WallEdgePoints.Inner)
                            {
                                firstPoint = rightmost.X < _mainShape.Apex.X ? leftmost : rightmost;
                            }
                            // Runs two passes for Both and one otherwise. After the first pass,
                            // index switches firstPoint to secondPoint, so each annotation
                            // contributes its leftmost and then its rightmost end.
                            for (int loop = wallEdge == WallEdgePoints.Both ? 2 : 1, index = 0; loop > 0; --loop)
                            {
                                // BinarySearch returns the bitwise complement of the insertion
                                // index when the point is absent, so ~pos keeps the list ordered.
                                // A point equal to one already present is inserted at the index
                                // found, next to its duplicate.
                                int pos = externalPoints.BinarySearch(firstPoint, pointSorter);
                                externalPoints.Insert(pos < 0 ? ~pos : pos, firstPoint);
                                if (wallEdge == WallEdgePoints.Both && index == 0 )
                                {
                                    firstPoint = secondPoint;
                                    ++index;
                                }
                            }
                            break;
                        }
                    }
                }
        }

        /// <summary>
        /// Produces sorted bearing points together with a members list that stays parallel to them.
        /// Each member, or null when no joint member is found, is inserted at the same index as its
        /// point. The bearings come from GetFilteredBearings, so its filtering, sorting and rafter
        /// heuristic apply first.
        /// </summary>
        private void FindBearingPoints(ObjectPoint pointType, bool horizontalSort, CutMemberType chordType, BearingSupportFilter supportFilter, bool useRafterHeuristic, out Vector2Collection bearingPoints, out List<Member> members)
        {
            bearingPoints = new Vector2Collection();
            members = new List<Member>();
            var bearings = GetFilteredBearings(supportFilter, useRafterHeuristic, horizontalSort);
            // For any filter other than Primary, the first and last bearings in sort order are
            // dropped. With two or fewer bearings nothing lies between them, so both outputs are
            // returned empty. For example, four sorted bearings leave only the middle two.
            if (supportFilter != BearingSupportFilter.Primary)
            {
                if (bearings.Count > 2)
                {
                    bearings.RemoveAt(bearings.Count - 1);
                    bearings.RemoveAt(0);
                }
                else
                {
                    return;
                }
            }

            // Keeps only bearings whose joint is of the requested chord type. index advances only
            // when nothing is removed, so the element that shifts into the freed slot is still
            // tested.
            if (chordType != CutMemberType.Unknown)
            {
                for (int index = 0; index < bearings.Count; )
                {
                    bool ok = _mainShape.IsJointOfType(bearings[index].JointId, chordType, false);
                    if (ok)
                    {
                        ++index;
                    }
                    else
                    {
                        bearings.RemoveAt(index);
                    }
                }
            }

            bool useStart = false;
            ObjectPoint toFindPointType = pointType;
            // Alternating modes take the End point for the first bearing, Start for the second,
            // End for the third and so on, following the filtered sort order.
            if (pointType == ObjectPoint.AlternatingVertical || pointType == ObjectPoint.AlternatingHorizontal)
            {
                useStart = true;
                toFindPointType = ObjectPoint.Start;
            }

            // Horizontal mode sorts by X and vertical mode by Y, using the same comparer for every
            // insertion below.
            IComparer<Vector2> pointSorter = horizontalSort ? Vector2.CompareAscendingX : Vector2.CompareDescendingY;
            foreach (Bearing bearing in bearings)
            {
                Vector2 bearingPoint;
                if (useStart)
                {
                    bearingPoint = bearing.FindPoint(ObjectPoint.End);
                }
                else
                {
                    bearingPoint = bearing.FindPoint(toFindPointType);
                }
                if (pointType == ObjectPoint.AlternatingVertical || pointType == ObjectPoint.AlternatingHorizontal)
                {
                    useStart = !useStart;
                }
                // The same insertion index is reused for the member, so both lists stay aligned
                // even when points arrive out of sorted order.
                int pos = bearingPoints.BinarySearch(bearingPoint, pointSorter);
                if (pos < 0) pos = ~pos;
                bearingPoints.Insert(pos, bearingPoint);

                Member member;
                string memberId;
                CutMemberType cutMemberType;
                // Only the member is used here; the member id and cut type outputs are discarded.
                if (_mainShape.TryFindJointMember(bearing.JointId, out memberId, out cutMemberType, out member))
                {
                    members.Insert(pos, member);
                }
                else
                {
                    members.Insert(pos, null);
                }
            }
        }

        /// <summary>
        /// Turns the jigs chosen by FindJigs into positions, keeping their sorted order. With
        /// camber, relative mode replaces Y with the camber alone and absolute mode adds the camber
        /// to Y. For example, a jig at Y 100 with camber 4 gives Y 4 in relative mode and Y 104 in
        /// absolute mode.
        /// </summary>
        private void FindJigPoints(out Vector2Collection jigPoints, bool useTopChord, bool showSplices, bool isSortAscendingX, bool withCamber, bool isRelative)
        {
            jigPoints = new Vector2Collection();

            IList<Jig> jigs = FindJigs(useTopChord, showSplices, isSortAscendingX, withCamber, isRelative);

            foreach (Jig jig in jigs)
            {
                Vector2 point = jig.JigPoint;
                if (withCamber)
                {
                    if (isRelative)
                    {
                        point.Y = jig.Camber;
                    }
                    else
                    {
                        point.Y = point.Y + jig.Camber;
                    }
                }
                jigPoints.Add(point);
            }
        }

        /// <summary>
        /// Picks jigs from _jigPoints on the requested chord and sorts them with
        /// CompareJigPositions, which receives the same direction and camber flags as the caller.
        /// </summary>
        private IList<Jig> FindJigs(bool useTopChord, bool showSplices, bool isSortAscendingX, bool withCamber, bool isRelative)
        {
            var toReturn = new List<Jig>();

            foreach (Jig jp in _jigPoints)
            {
                JointType jointType = _mainShape.FindJointStyle(jp.JointId);
                // Splice and bent splice joints are skipped unless splices are to be shown.
                if (!showSplices)
                {
                    if (jointType == JointType.Splice || jointType == JointType.BentSplice)
                    {
                        continue;
                    }
                }

                // A TopBottom joint is kept whichever chord is requested, so the same jig can
                // appear in both the top chord and the bottom chord results.
                if (jp.IsTopChord == useTopChord || jointType == JointType.TopBottom)
                {
                    toReturn.Add(jp);
                }
            }

            // Sorting is skipped for zero or one jig, where the order cannot change.
            if (toReturn.Count > 1)
            {
                IComparer<Jig> jigSorter = new CompareJigPositions(isSortAscendingX, withCamber, isRelative);
                toReturn.Sort(jigSorter);
            }

            return toReturn;
        }

        /// <summary>
        /// Projects a point onto the dimension axis: vertical orientations keep only Y and
        /// horizontal ones keep only X, so (3,5) becomes (0,5) or (3,0). Any other orientation,
        /// including the FromApex ones, returns the point unchanged.
        /// </summary>
        private static Vector2 AlterCoordinate(DimensionOrientation orientation, Vector2 originalPoint)
        {
            Vector2 coordinate;
            switch (orientation)
            {
                case DimensionOrientation.Vertical:
                case DimensionOrientation.ReverseVertical:
                {
                    coordinate = new Vector2(0, originalPoint.Y);
                    break;
                }
                case DimensionOrientation.Horizontal:
                case DimensionOrientation.ReverseHorizontal:
                {
                    coordinate = new Vector2(originalPoint.X, 0);
                    break;
                }
                default:
                {
                    coordinate = originalPoint;
                    break;
                }
            }
            return coordinate;
        }
        #endregion

        #region AddPointsToDimensions Public
        /// <summary>
        /// Adds one DimPoint for each posi point position found on the main shape. Positions and
        /// ids are paired by index up to the length of the shorter list, and nothing is added when
        /// either list is empty.
        /// </summary>
        private void AddPosiPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            DimPoint point = new DimPoint(dimensionInfo);

            UpdateTickLengths(dimension.Orientation, point);

            point.InitialiseData(dimensionInfo);
            // The dimension line angle is held in radians and converted to degrees for the point.
            point.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
            point.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

            // When toggle is true, every point after the first gets ToggleMidText Off; otherwise
            // later points get None. The first point keeps whatever state it has after this call,
            // which also receives the point.
            bool toggle = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, point);

            // Wall is supplied as the fallback value for the PosiPoints option.
            PosiPoints posiPoints = dimensionInfo.PointOptions.GetEnumPropertyValue("PosiPoints", PosiPoints.Wall);

            Vector2Collection positions;
            List<string> ids;
            _mainShape.FindPosiPoints(posiPoints, out positions, out ids);
                
            if (positions.Count > 0 && ids.Count > 0)
            {
                Vector2 pos = positions[0];
                string id = ids[0];
                // The real position is stored as the original before projection, while the
                // coordinate holds the axis-projected version used along the dimension line.
                point.UpdateOriginalPosition(pos, true);
                pos = AlterCoordinate(dimension.Orientation, pos);
                point.UpdateCoordinatePosition(pos);
                point.MemberId = id;

                // Each pass adds a copy of the previous point and then moves the shared point
                // object on; the object itself is added after the loop. For three positions the
                // dimension gets the first and second as copies and the third by reference, so
                // this object must not be changed after the loop.
                for (int loop = Math.Min(positions.Count, ids.Count), index = 1; index < loop; ++index)
                {
                    dimension.AddPoint(point.Clone() as DimPoint);
                    pos = positions[index];
                    id = ids[index];
                    point.MemberId = id;
                    point.ToggleMidText = ToggleMidText.None;
                    point.UpdateOriginalPosition(pos, true);
                    pos = AlterCoordinate(dimension.Orientation, pos);
                    point.UpdateCoordinatePosition(pos);

                    if (toggle)
                    {
                        point.ToggleMidText = ToggleMidText.Off;
                    }
                }
                dimension.AddPoint(point);
            }
        }

        /// <summary>
        /// Adds the points for one TrussPoint option on the given part. In the paired cases, the
        /// first location found is added as a clone with ToggleMidText On. The second location
        /// reuses the same object, which is added by reference with Off, and if the second lookup
        /// fails only the first point is added.
        /// </summary>
        private void AddTrussPoint(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            DimPoint point = new DimPoint(dimensionInfo);

            point.InitialiseData(dimensionInfo);
            point.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
            point.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

            Vector2 pos;
            string memberId;
            TrussPoint trussPoint = dimensionInfo.PointOptions.GetEnumPropertyValue<TrussPoint>("TrussPoint");

            bool copyLeftAndRight;
            // Text anywhere but Left makes this point a text spot with no mid-text toggle and sets
            // copyLeftAndRight. Text at Left clears the text spot and starts the toggle On. In the
            // single-point cases, copyLeftAndRight then decides whether the point is added once or
            // three times.
            if (dimensionInfo.DistanceTextLocation != DistanceLocation.Left)
            {
                point.TextSpot = true;
                point.ToggleMidText = ToggleMidText.None;
                copyLeftAndRight = true;
            }
            else
            {
                point.TextSpot = false;
                point.ToggleMidText = ToggleMidText.On;
                copyLeftAndRight = false;
            }

            switch (trussPoint)
            {
                case TrussPoint.LeftRightStart:
                {
                    if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.Left, dimensionInfo.Part))
                    {
                        point.UpdateOriginalPosition(pos, true);
                        pos = AlterCoordinate(dimension.Orientation, pos);
                        point.UpdateCoordinatePosition(pos);
                        point.MemberId = memberId;
                        point.ToggleMidText = ToggleMidText.On;

                        // The clone freezes the left point's state, so the working object can be
                        // moved to the right point and then added itself.
                        dimension.AddPoint(point.Clone() as DimPoint);
                        if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.Right, dimensionInfo.Part))
                        {
                            point.UpdateOriginalPosition(pos, true);
                            pos = AlterCoordinate(dimension.Orientation, pos);
                            point.UpdateCoordinatePosition(pos);
                            point.MemberId = memberId;
                            point.ToggleMidText = ToggleMidText.Off;

                            dimension.AddPoint(point);
                        }
                    }
                    break;
                }
                case TrussPoint.LeftRightEnd:
                {
                    if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.LeftEnd, dimensionInfo.Part))
                    {
                        point.UpdateOriginalPosition(pos, true);
                        pos = AlterCoordinate(dimension.Orientation, pos);
                        point.UpdateCoordinatePosition(pos);
                        point.MemberId = memberId;
                        point.ToggleMidText = ToggleMidText.On;

                        dimension.AddPoint(point.Clone() as DimPoint);
                        if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.RightEnd, dimensionInfo.Part))
                        {
                            point.UpdateOriginalPosition(pos, true);
                            pos = AlterCoordinate(dimension.Orientation, pos);
                            point.UpdateCoordinatePosition(pos);
                            point.MemberId = memberId;
                            point.ToggleMidText = ToggleMidText.Off;

                            dimension.AddPoint(point);
                        }
                    }
                    break;
                }
                case TrussPoint.TopBottomStart:
                {
                    if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.Top, dimensionInfo.Part))
                    {
                        point.UpdateOriginalPosition(pos, true);
                        pos = AlterCoordinate(dimension.Orientation, pos);
                        point.UpdateCoordinatePosition(pos);
                        point.MemberId = memberId;
                        point.ToggleMidText = ToggleMidText.On;

                        dimension.AddPoint(point.Clone() as DimPoint); // not final
                        if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.Bottom, dimensionInfo.Part))
                        {
                            point.UpdateOriginalPosition(pos, true);
                            pos = AlterCoordinate(dimension.Orientation, pos);
                            point.UpdateCoordinatePosition(pos);
                            point.MemberId = memberId;
                            point.ToggleMidText = ToggleMidText.Off;

                            dimension.AddPoint(point);
                        }
                    }
                    break;
                }
                case TrussPoint.TopBottomEnd:
                {
                    if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.TopEnd, dimensionInfo.Part))
                    {
                        point.UpdateOriginalPosition(pos, true);
                        pos = AlterCoordinate(dimension.Orientation, pos);
                        point.UpdateCoordinatePosition(pos);
                        point.MemberId = memberId;
                        point.ToggleMidText = ToggleMidText.On;

                        dimension.AddPoint(point.Clone() as DimPoint); // not final
                        if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.BottomEnd, dimensionInfo.Part))
                        {
                            point.UpdateOriginalPosition(pos, true);
                            pos = AlterCoordinate(dimension.Orientation, pos);
                            point.UpdateCoordinatePosition(pos);
                            point.MemberId = memberId;
                            point.ToggleMidText = ToggleMidText.Off;

                            dimension.AddPoint(point);
                        }
                    }
                    break;
                }
                // Centre uses the higher of the TopEnd and Top points and the lower of the
                // BottomEnd and Bottom points. For example, TopEnd at Y 90 and Top at Y 120 give
                // 120. The bottom point is looked up even when no top point was found, so the
                // dimension can receive only the bottom point.
                case TrussPoint.Centre:
                {
                    if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.TopEnd, dimensionInfo.Part))
                    {
                        Vector2 topPos = pos;
                        // memberId is overwritten by this second lookup even when the TopEnd
                        // position stays the chosen point.
                        if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.Top, dimensionInfo.Part) && topPos.Y < pos.Y)
                        {
                            topPos = pos;
                        }

                        point.UpdateOriginalPosition(topPos, true);
                        pos = AlterCoordinate(dimension.Orientation, topPos);
                        point.UpdateCoordinatePosition(pos);
                        point.MemberId = memberId;
                        point.ToggleMidText = ToggleMidText.On;

                        dimension.AddPoint(point.Clone() as DimPoint); // not final
                    }
                    if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.BottomEnd, dimensionInfo.Part))
                    {
                        Vector2 bottomPos = pos;
                        if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.Bottom, dimensionInfo.Part) && bottomPos.Y > pos.Y)
                        {
                            bottomPos = pos;
                        }

                        point.UpdateOriginalPosition(bottomPos, true);
                        pos = AlterCoordinate(dimension.Orientation, bottomPos);
                        point.UpdateCoordinatePosition(pos);
                        point.MemberId = memberId;
                        point.ToggleMidText = ToggleMidText.Off;

                        dimension.AddPoint(point);
                    }
                    break;
                }
                case TrussPoint.BottomFixedHangerPoints:
                {
                    if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.BottomLeftFixedHangerPoint, dimensionInfo.Part))
                    {
                        point.UpdateOriginalPosition(pos, true);
                        pos = AlterCoordinate(dimension.Orientation, pos);
                        point.UpdateCoordinatePosition(pos);
                        point.MemberId = memberId;
                        point.ToggleMidText = ToggleMidText.On;

                        dimension.AddPoint(point.Clone() as DimPoint); // not final
                        if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.BottomRightFixedHangerPoint, dimensionInfo.Part))
                        {
                            point.UpdateOriginalPosition(pos, true);
                            pos = AlterCoordinate(dimension.Orientation, pos);
                            point.UpdateCoordinatePosition(pos);
                            point.MemberId = memberId;
                            point.ToggleMidText = ToggleMidText.Off;

                            dimension.AddPoint(point);
                        }
                    }
                    break;
                }
                case TrussPoint.LeftMemberStart:
                {
                    // The LeftEnd lookup only supplies the member; the position used is that
                    // member's end point 0. RightMemberEnd below uses end point 1 of the member
                    // found at RightEnd.
                    if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.LeftEnd, dimensionInfo.Part))
                    {
                        pos = _mainShape.FindMemberEndPoint(memberId, 0);
                        point.UpdateOriginalPosition(pos, true);
                        pos = AlterCoordinate(dimension.Orientation, pos);
                        point.UpdateCoordinatePosition(pos);
                        point.MemberId = memberId;

                        dimension.AddPoint(point.Clone() as DimPoint);

                        // With text at Left, the same position is added three times: the earlier
                        // clone, a clone with the toggle On, and the working object itself with
                        // the toggle Off.
                        if (!copyLeftAndRight)
                        {
                            point.ToggleMidText = ToggleMidText.On;
                            dimension.AddPoint(point.Clone() as DimPoint);
                            point.ToggleMidText = ToggleMidText.Off;
                            dimension.AddPoint(point);
                        }
                    }
                    break;
                }
                case TrussPoint.RightMemberEnd:
                {
                    if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.RightEnd, dimensionInfo.Part))
                    {
                        pos = _mainShape.FindMemberEndPoint(memberId, 1);
                        point.UpdateOriginalPosition(pos, true);
                        pos = AlterCoordinate(dimension.Orientation, pos);
                        point.UpdateCoordinatePosition(pos);
                        point.MemberId = memberId;

                        dimension.AddPoint(point.Clone() as DimPoint);

                        if (!copyLeftAndRight)
                        {
                            point.ToggleMidText = ToggleMidText.On;
                            dimension.AddPoint(point.Clone() as DimPoint);
                            point.ToggleMidText = ToggleMidText.Off;
                            dimension.AddPoint(point);
                        }
                    }
                    break;
                }
                case TrussPoint.TopFixedHangerPoints:
                {
                    if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.TopLeftFixedHangerPoint, dimensionInfo.Part))
                    {
                        point.UpdateOriginalPosition(pos, true);
                        pos = AlterCoordinate(dimension.Orientation, pos);
                        point.UpdateCoordinatePosition(pos);
                        point.MemberId = memberId;
                        point.ToggleMidText = ToggleMidText.On;

                        dimension.AddPoint(point.Clone() as DimPoint); // not final
                        if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.TopFixedHangerPoints, dimensionInfo.Part))
                        {
                            point.UpdateOriginalPosition(pos, true);
                            pos = AlterCoordinate(dimension.Orientation, pos);
                            point.UpdateCoordinatePosition(pos);
                            point.MemberId = memberId;
                            point.ToggleMidText = ToggleMidText.Off;

                            dimension.AddPoint(point);
                        }
                    }
                    break;
                }
                // Adds every bottom chord start point of the part, sorted lowest Y first. Each
                // point is added as a clone, so the working object is never stored here.
                case TrussPoint.AllStartsOfBottomChord:
                {
                    bool all;
                    List<PointMember> all4Points;
                    _mainShape.FindMemberEndPoints(false, null, MemberEndPoints.BottomChordStarts, false, true, dimensionInfo.Part, false, false, out all4Points);

                    if (all4Points.Count > 0)
                    {
                        // After sorting, index 0 holds the lowest point, and its Y becomes the
                        // reference lowestY.
                        all4Points.Sort(FptMemberLowYFirst.Instance);
                        double lowestY = all4Points[0].Point.Y;

                        all = true;
                        foreach (PointMember pointMember in all4Points)
                        {
                            Vector2 temp = pointMember.Point;
                            string memberID = pointMember.Member.Id;
 
                            if (temp.Y < lowestY)
                            {
                                break;
                            }

                            point.UpdateOriginalPosition(temp, true);
                            temp = AlterCoordinate(dimension.Orientation, temp);
                            point.UpdateCoordinatePosition(temp);
                            point.MemberId = memberID;
                            // all is true only on the first pass, so only the points after the
                            // first are set to Off.
                            if (!all)
                            {
                                point.ToggleMidText = ToggleMidText.Off;
                            }

                            dimension.AddPoint(point.Clone() as DimPoint); // not final

                            all = false;
                        }
                    }
                    break;
                }
                case TrussPoint.MaximumConstraintPoints:
                {
                    // Keeps whichever of the top and bottom maximum constraint points has the
                    // greater Y. As in Centre, memberId comes from the bottom lookup whenever that
                    // lookup is made.
                    if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.MaximumConstraintTopPoint, dimensionInfo.Part))
                    {
                        Vector2 lowerPos;
                        if (_mainShape.TryFindPoint(out lowerPos, out memberId, TrussPoint.MaximumConstraintBottomPoint, dimensionInfo.Part))
                        {
                            if (lowerPos.Y > pos.Y)
                            {
                                pos = lowerPos;
                            }
                        }

                        point.UpdateOriginalPosition(pos, true);
                        pos = AlterCoordinate(dimension.Orientation, pos);
                        point.UpdateCoordinatePosition(pos);
                        point.MemberId = memberId;

                        dimension.AddPoint(point);
                    }
                    break;
                }
                case TrussPoint.MinimumConstraintPoints:
                {
                    // Like the maximum case, this keeps the point with the greater Y of the two
                    // lookups, and memberId comes from the second lookup whenever it runs.
                    if (_mainShape.TryFindPoint(out pos, out memberId, TrussPoint.MinmumConstraintTopPoint, dimensionInfo.Part))
                    {
                        Vector2 higherPos;
                        if (_mainShape.TryFindPoint(out higherPos, out memberId, TrussPoint.MinmumConstraintTBottomPoint, dimensionInfo.Part))
                        {
                            if (higherPos.Y > pos.Y)
                            {
                                pos = higherPos;
                            }
                        }

                        point.UpdateOriginalPosition(pos, true);
                        pos = AlterCoordinate(dimension.Orientation, pos);
                        point.UpdateCoordinatePosition(pos);
                        point.MemberId = memberId;

                        dimension.AddPoint(point);
                    }
                    break;
                }
                // The four heel options map onto the flag combinations of AddHeelTrussPoint, which
                // adds its own points to the dimension.
                case TrussPoint.HeelStart:
                {
                    AddHeelTrussPoint(dimensionInfo, dimension, true, true);
                    break;
                }
                case TrussPoint.HeelCentre:
                {
                    AddHeelTrussPoint(dimensionInfo, dimension, true, false);
                    break;
                }
                case TrussPoint.HeelEnd:
                {
                    AddHeelTrussPoint(dimensionInfo, dimension, false, true);
                    break;
                }
                case TrussPoint.HeelExternalEnd:
                {
                    AddHeelTrussPoint(dimensionInfo, dimension, false, false);
                    break;
                }
                // Any other option is looked up directly by its own value. The point is added
                // once, or three times when the text is at Left, as in LeftMemberStart.
                default:
                {
                    if (_mainShape.TryFindPoint(out pos, out memberId, trussPoint, dimensionInfo.Part))
                    {
                        point.UpdateOriginalPosition(pos, true);
                        pos = AlterCoordinate(dimension.Orientation, pos);
                        point.UpdateCoordinatePosition(pos);
                        point.MemberId = memberId;

                        dimension.AddPoint(point.Clone() as DimPoint);

                        if (!copyLeftAndRight)
                        {
                            point.ToggleMidText = ToggleMidText.On;
                            dimension.AddPoint(point.Clone() as DimPoint);
                            point.ToggleMidText = ToggleMidText.Off;
                            dimension.AddPoint(point);
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Adds the apex as a dimension point. The original position is always set from _apex. The
        /// coordinate is projected the way AlterCoordinate projects it for the plain vertical and
        /// horizontal orientations, and is left as the apex for the other orientations.
        /// </summary>
        private void AddApexPoint(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            DimPoint point = new DimPoint(dimensionInfo);
            DimensionOrientation orientation = dimension.Orientation;
            Vector2 pos = _apex;
            Vector2 posMemb = _apex;

            UpdateTickLengths(dimension.Orientation, point);

            point.InitialiseData(dimensionInfo);
            point.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
            point.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

            if ((orientation == DimensionOrientation.Vertical) || (orientation == DimensionOrientation.ReverseVertical))
            {
                pos.X = 0;
            }
            else if ((orientation == DimensionOrientation.Horizontal) || (orientation == DimensionOrientation.ReverseHorizontal))
            {
                pos.Y = 0;
            }
            bool toggle = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, point);

            // FromApex orientations add one point per apex member, each with the apex position and
            // that member's id, so an empty member list adds nothing. With toggle, each member
            // also gets the working object itself added with ToggleMidText Off.
            List<string> memberIds = _mainShape.FindApexMembers();
            if ((orientation == DimensionOrientation.VerticalFromApex) || (orientation == DimensionOrientation.ReverseVerticalFromApex))
            {
                foreach (var memberId in memberIds)
                {
                    point.UpdateCoordinatePosition(pos);
                    point.UpdateOriginalPosition(posMemb, true);
                    point.MemberId = memberId;
                    dimension.AddPoint(point.Clone() as DimPoint);

                    if (toggle)
                    {
                        point.MemberId = memberId;
                        point.ToggleMidText = ToggleMidText.Off;
                        dimension.AddPoint(point);
                    }
                }
            }
            else
            {
                // Other orientations add a single point without setting a member id here, plus the
                // working object with Off when toggle is set.
                point.UpdateCoordinatePosition(pos);
                point.UpdateOriginalPosition(posMemb, true);
                dimension.AddPoint(point.Clone() as DimPoint);

                if (toggle)
                {
                    point.ToggleMidText = ToggleMidText.Off;
                    dimension.AddPoint(point);
                }
            }
        }
        #endregion
    }
}
