/*
 * Fills dimension groups with points taken from external walls and from bearings. AddWallPoints
 * and AddBearingPoints both configure a DimPoint template, fetch a list of positions for the
 * dimension's orientation, and add one point per position, storing a clone of the template before
 * moving it to the next position. The bearing path also reads side, chord and support filters from
 * the point options and drops positions on the unwanted side of _apex. It then passes each
 * remaining position through FixupBearingPoint, which flattens or projects it according to the
 * type chosen by BearingDimensionOrientationType.
 */
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.MathHelper;

using Vector2 = LormeNix.Reporting.Utilities.MathHelper.Vector2;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal partial class Diagram : ILoggable
    {
        /// <summary>
        /// Adds the points describing external walls to a dimension group.
        /// </summary>
        /// <param name="dimension">The dimension to which the points will be added.</param>
        /// <param name="dimensionInfo">The definition of the dimension points to be added.</param>
        private void AddWallPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            // The wall point dimensions only make sense for horizontal and vertical dimensions - see AddSummaryDimensions
            if (dimension.Orientation >= DimensionOrientation.botHeightPics)
            {
                // Only orientations before botHeightPics in the enum order get wall points;
                // ForRafterBrace is not excluded here, unlike the camber methods.
                return;
            }
            // create the dimension point that will
            DimPoint dpoint = new DimPoint(dimensionInfo);
            UpdateTickLengths(dimension.Orientation, dpoint);

            // Record all the settings to be applied to the data points in this dimension
            dpoint.InitialiseData(dimensionInfo);
            dpoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
            dpoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

            DimensionOrientation orientation = dimension.Orientation;
            // which is 0 for Downwards and Upwards and 1 otherwise; it only reaches the
            // non-Extremes lookup below.
            int which = 0;
            switch (orientation)
            {
                case DimensionOrientation.TopToBottom:
                case DimensionOrientation.LeftToRight:
                    {
                        which = 1;
                        break;
                    }

                case DimensionOrientation.Downwards:
                case DimensionOrientation.Upwards:
                    {
                        which = 0;
                        break;
                    }

                default:
                    {
                        which = 1;
                        break;
                    }
            }

            // Use the BearingPoints intrinsically,
            Vector2Collection points;
            // WallEdgePoints defaults to Upper when the property is absent; Extremes uses a
            // separate search that takes neither the edge choice nor the orientation flag.
            var edgePoints = dimensionInfo.PointOptions.GetEnumPropertyValue<WallEdgePoints>("WallEdgePoints", WallEdgePoints.Upper);

            if (edgePoints == WallEdgePoints.Extremes)
            {
                FindExtremeExternalWallPoints(out points);
            }
            else
            {
                FindExternalWallPoints(out points, edgePoints, which != 0);
            }
            
            // An empty result adds nothing to the dimension.
            int count = points.Count;
            if (count > 0)
            {
                Vector2 currentPoint = points[0];

                dpoint.UpdateCoordinatePosition(currentPoint);
                dpoint.UpdateOriginalPosition(currentPoint, true);

                bool hasMidTextOption = this.CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dpoint);

                // A clone is stored at the current position before each move, and the final
                // position is stored after the loop.
                for (int i = 1; i < count; i++)
                {
                    dimension.AddPoint(dpoint.Clone() as DimPoint);

                    // Update all the parameters that are different for each point
                    currentPoint = points[i];
                    dpoint.ToggleMidText = 0;
                    dpoint.UpdateCoordinatePosition(currentPoint);
                    dpoint.UpdateOriginalPosition(currentPoint, true);
                }

                // Mid text 2 is only requested when there are at least two points, so a single
                // wall point never gets it here.
                if (hasMidTextOption && 1 < points.Count)
                {
                    dpoint.ToggleMidText = 2;
                }

                // The final point is also a clone, so the template object itself is not stored in
                // the dimension.
                dimension.AddPoint(dpoint.Clone() as DimPoint);
            }
        }
        /// <summary>
        /// Adds the points describing the bearing locations within the shape to a dimension group.
        /// </summary>
        /// <param name="dimension">The dimension to which the points will be added.</param>
        /// <param name="dimensionInfo">The definition of the dimension points to be added.</param>
        private void AddBearingPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            // The bearing point dimensions only make sense for horizontal and vertical dimensions - hmmm, 
            // not if AddBearingPointsStackedHorizontal or AddBearingPointsHeightFromBottom are in use...
            if (dimension.Orientation <= DimensionOrientation.botHeightPics) //botHeightPics = 4
            {
                // Create the dimension point that will
                DimPoint dimPoint = new DimPoint(dimensionInfo);
                // This body runs only for orientations up to and including botHeightPics; any
                // later orientation adds nothing.
                UpdateTickLengths(dimension.Orientation, dimPoint);

                // Record all the settings to be applied to the data points in this dimension
                dimPoint.InitialiseData(dimensionInfo);
                dimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
                dimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

                // TopToBottom, LeftToRight and unlisted orientations count as Vertical, Downwards
                // and Upwards as Horizontal, and botHeightPics as Magnitude. The type selects both
                // the search flag below and how FixupBearingPoint adjusts each point.
                DimensionOrientationType orientationType = BearingDimensionOrientationType(dimension.Orientation);
                // The side, chord and bearing-point options fall back to no filtering or
                // Unspecified when absent; ChordFilter is mapped to a CutMemberType by
                // GetBearingChordFilter.
                var sideFilter = dimensionInfo.PointOptions.GetEnumPropertyValue<SideFilter>("SideFilter", SideFilter.NoFilter);
                var cutMemberType = GetBearingChordFilter(dimensionInfo);

                var objectPoint = dimensionInfo.PointOptions.GetEnumPropertyValue<ObjectPoint>("BearingPoint", ObjectPoint.Unspecified);

                GetBearingPointOptions(dimensionInfo, out var bearingSupportFilter, out var useFallbackBearing);

                // Use the BearingPoints intrinsically,
                FindBearingPoints(objectPoint,
                                 (orientationType != DimensionOrientationType.Horizontal),
                                 cutMemberType,
                                 bearingSupportFilter,
                                 useFallbackBearing,
                                 out var newPoints,
                                 out var members);
                // newPoints and members are parallel lists; each removal is applied to both so
                // that members[i] stays the member for newPoints[i].
                if (sideFilter != SideFilter.NoFilter)
                {
                    for (int x = 0; x < newPoints.Count; /* updated in for body */)
                    {
                        bool removeIt = false;
                        var point = newPoints[x];
                        if (sideFilter == SideFilter.NorthSide)
                        {
                            // NorthSide drops points right of the apex and SoutSide drops points
                            // left of it; points exactly at _apex.X are kept by both.
                            removeIt = (point.X > _apex.X);
                        }
                        else if (sideFilter == SideFilter.SoutSide)
                        {
                            removeIt = (point.X < _apex.X);
                        }

                        if (removeIt)
                        {
                            newPoints.RemoveAt(x);
                            members.RemoveAt(x);
                        }
                        else
                        {
                            // The index advances only when nothing was removed, because RemoveAt
                            // shifts the next point into slot x.
                            x++;
                        }
                    }
                }
                // Add the points for this dimension
                int count = newPoints.Count;
                if (count > 0)
                {
                    // Each point is adjusted before use; for a Vertical type (2400, 150) becomes
                    // (2400, 0).
                    Vector2 currentPoint = FixupBearingPoint(newPoints[0], orientationType, members[0]);

                    dimPoint.UpdateCoordinatePosition(currentPoint);
                    dimPoint.UpdateOriginalPosition(currentPoint, true);
                    // A null member leaves MemberId as an empty string rather than null.
                    dimPoint.MemberId = members[0]?.Id ?? string.Empty;

                    bool hasMidTextOption = this.CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

                    for (int i = 1; i < count; i++)
                    {
                        dimension.AddPoint(dimPoint.Clone() as DimPoint);

                        // Update all the parameters that are different for each point
                        currentPoint = FixupBearingPoint(newPoints[i], orientationType, members[i]);
                        dimPoint.ToggleMidText = 0;
                        dimPoint.UpdateCoordinatePosition(currentPoint);
                        dimPoint.UpdateOriginalPosition(currentPoint, true);
                        dimPoint.MemberId = members[i]?.Id ?? string.Empty;
                    }

                    // As for walls, mid text 2 is set on the last point only when there are two or
                    // more points.
                    if (hasMidTextOption && 1 < newPoints.Count)
                    {
                        dimPoint.ToggleMidText = 2;
                    }

                    // Here the template object itself becomes the last point.
                    dimension.AddPoint(dimPoint);
                }
            }
        }

        /// <summary>
        /// Only ApplyToBottom and ApplyToTop select a chord; Unspecified or any other value gives
        /// CutMemberType.Unknown.
        /// </summary>
        private static CutMemberType GetBearingChordFilter(DimensionPointOptions dimensionInfo)
        {
            var chordFilter = dimensionInfo.PointOptions.GetEnumPropertyValue<BearingChordFilter>("ChordFilter", BearingChordFilter.Unspecified);
            switch (chordFilter)
            {
                case BearingChordFilter.ApplyToBottom:
                    return CutMemberType.Bottom;
                case BearingChordFilter.ApplyToTop:
                    return CutMemberType.Top;
                default:
                    return CutMemberType.Unknown;
            }
        }
        private static DimensionOrientationType BearingDimensionOrientationType(DimensionOrientation orientation)
        {
            switch (orientation)
            {
                case DimensionOrientation.TopToBottom:
                case DimensionOrientation.LeftToRight:
                    return DimensionOrientationType.Vertical;

                case DimensionOrientation.Downwards:
                case DimensionOrientation.Upwards:
                    return DimensionOrientationType.Horizontal;

                case DimensionOrientation.botHeightPics:
                    return DimensionOrientationType.Magnitude;

                default:
                    return DimensionOrientationType.Vertical;
            }
        }
        /// <summary>
        /// Vertical zeroes Y, Horizontal zeroes X, and Magnitude replaces Y with the point's
        /// projection onto the member's underside; with a null member, Y is left as it was.
        /// </summary>
        private static Vector2 FixupBearingPoint(Vector2 currentPoint, DimensionOrientationType orientationType, Member member)
        {
            if (orientationType == DimensionOrientationType.Vertical)
            {
                currentPoint.Y = 0;
            }
            else if (orientationType == DimensionOrientationType.Horizontal)
            {
                currentPoint.X = 0;
            }
            else
            {
                currentPoint.Y = member?.ProjectPointToUnderside(currentPoint) ?? currentPoint.Y;
            }

            return currentPoint;
        }
    }
}
