/*
 * Adds stub dimension points for the left or right stub of the shape. AddStubPoints picks the
 * stored stub line for the configured Side and gathers the bottom extreme bearing points. For each
 * qualifying point it intersects a horizontal line through that point with the stub line, moves
 * the result to the bearing height at that X, and adds a clone of the configured DimPoint. Nothing
 * is added when the chosen side has no stub defined. FindLongEdges builds two lines from a
 * member's outline points.
 */
using System.Collections.Generic;

using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.MathHelper;
using Vector2 = LormeNix.Reporting.Utilities.MathHelper.Vector2;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal partial class Diagram : ILoggable
    {
        /// <summary>
        /// Adds the points describing the stub locations to a dimension group.
        /// </summary>
        /// <param name="dimension">The dimension to which the points will be added.</param>
        /// <param name="dimensionInfo">The definition of the dimension points to be added.</param>
        private void AddStubPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            // create the dimension point that will
            DimPoint dpoint = new DimPoint(dimensionInfo);
            UpdateTickLengths(dimension.Orientation, dpoint);

            // Record all the settings to be applied to the data points in this dimension
            dpoint.InitialiseData(dimensionInfo);
            dpoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
            dpoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;
            
            LineEquation2 bearLine = new LineEquation2();
            
            // If it is dependent on outside boundaries
            Vector2Collection firstPoints = null;
            List<Member> firstMembers = null;
            // Side defaults to Left; any other value uses the right stub line and
            // _isRightStubDefined.
            bool useFirstBearingLine = dimensionInfo.PointOptions.GetEnumPropertyValue<FrameSide>("Side", FrameSide.Left) == FrameSide.Left;

            // && binds tighter than ||, so this reads as (left and left stub defined) or (right
            // and right stub defined); otherwise firstPoints stays null and nothing is added.
            if (useFirstBearingLine && _isLeftStubDefined || !useFirstBearingLine && _isRightStubDefined)
            {
                if (useFirstBearingLine)
                {
                    bearLine = _leftStubLine;
                }
                else
                {
                    bearLine = _rightStubLine;
                }

                // Bottom extremes are requested with no chord, support or fallback filtering.
                DefineExtremeBearingPoints(ExtremeBearingPoint.Bottom, true, CutMemberType.Unknown, BearingSupportFilter.NoFilter, false, out firstPoints, out firstMembers);
            }

            // If there are points...
            if ((firstPoints != null) && ( 0 < firstPoints.Count))
            {
                Vector2 currentPoint = firstPoints[0];
                bool hasMidTextOption = this.CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dpoint);
                LineEquation2 otherLine = new LineEquation2();

                int count = firstPoints.Count;

                for (int i = 1; i < count; i++)
                {
                    // Every pass reads firstPoints[i], so each point after the first is visited
                    // once.
                    currentPoint = firstPoints[i];
                    bool skipIt = false;

                    // On the right side, points whose X lies beyond the apex are flagged; on the
                    // left side, points before it. Only flagged points reach the intersection
                    // below, and a point at exactly _apex.X is never flagged.
                    if (!useFirstBearingLine && (currentPoint.X > _apex.X))
                    {
                        skipIt = true;
                    }
                    else if (useFirstBearingLine && (currentPoint.X < _apex.X))
                    {
                        skipIt = true;
                    }

                    if (skipIt)
                    {
                        // XLine = XHPt + OdMyInt(Bot)
                        // YLine = YHPt
                        // Line is:  { 0, 1, 0.0 },
                        Legacy.CalcLineHorz(ref otherLine, currentPoint.Y);
                        // If the horizontal line and the stub line do not intersect, the point is
                        // dropped.
                        if (Legacy.IntersectLines(ref currentPoint, bearLine, otherLine))
                        {
                            // The intersection's X is used to look up the bearing height, and the
                            // result overwrites currentPoint.
                            _mainShape.TryFindBearingHeight(currentPoint.X, false, false, out currentPoint);

                            dpoint.ToggleMidText = 0;
                            // The original position is recorded before AlterCoordinate adjusts the
                            // point for the dimension's orientation, so the two positions can
                            // differ.
                            dpoint.UpdateOriginalPosition(currentPoint, true);
                            currentPoint = AlterCoordinate(dimension.Orientation, currentPoint);
                            dpoint.UpdateCoordinatePosition(currentPoint);

                            // Mid text 2 only goes to a point added on the last pass; if the last
                            // point is not flagged or does not intersect, no point gets it.
                            if (hasMidTextOption && i == count - 1)
                            {
                                dpoint.ToggleMidText = 2;
                            }

                            dimension.AddPoint(dpoint.Clone() as DimPoint);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// A null member gives two default-constructed lines. Otherwise the first line joins the
        /// last outline point to the first, and the second joins the points at End0Points and
        /// End0Points - 1, so End0Points must be at least 1.
        /// </summary>
        private static void FindLongEdges(Member member, out LineEquation2 firstLine, out LineEquation2 secondLine)
        {
            if (member != null)
            {
                firstLine = new LineEquation2();
                secondLine = new LineEquation2();
                Legacy.CalcLinePointPoint(ref firstLine, member.Points[member.NumberOfPoints - 1], member.Points[0], 0);
                Legacy.CalcLinePointPoint(ref secondLine, member.Points[member.End0Points], member.Points[member.End0Points - 1], 0);
            }
            else
            {
                firstLine = new LineEquation2();
                secondLine = new LineEquation2();
            }
        }
    }
}
