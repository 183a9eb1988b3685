using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.MathHelper;

using System.Collections.Generic;

using Vector2 = LormeNix.Reporting.Utilities.MathHelper.Vector2;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal partial class Diagram : ILoggable
    {
        /// <summary>
        /// Adds the points describing the jig locations to a dimension group.
        /// </summary>
        /// <param name="dimension">The dimension to which the points will be added.</param>
        /// <param name="dimensionInfo">The definition of the dimension points to be added.</param>
        private void AddJigPoints(Dimension dimension, DimensionPointOptions dimensionInfo, bool useTopChord)
        {
            // The wall point dimensions only make sense for horizontal and vertical dimensions - see AddSummaryDimensions
            if (dimension.Orientation >= DimensionOrientation.botHeightPics)
            {
                // Jig marks are limited to the plain horizontal and vertical orientations.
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

            // enabling this means that jigs below it also get removed.
            dimension.UseStackedCollisionAvoidance = true;

            dimension.DisplayOnlyHorizontalDimension = this._options.UseOnlyHorizontalDimension;
            dimension.DisplayOnlyBCHorizontalDimension = this._options.ShowOnlyBCHorizontalDimension;
            // The option can only turn top chord joints on; a caller that passes true is never
            // overridden.
            useTopChord |= dimensionInfo.PointOptions.GetBoolPropertyValue("UseTopChordJoints", false);

            var useSpliceJoints = dimensionInfo.PointOptions.GetBoolPropertyValue("UseSpliceJoints", false);

            // Use the JigPoints intrinsically,
            FindJigPoints(out var jigPoints,
                          useTopChord,
                          useSpliceJoints,
                          (which != 0),
                          false,
                          false);

            // When set, only jig points on horizontal top chord members are kept.
            bool useHorizontalTopChordOnly = dimensionInfo.PointOptions.GetBoolPropertyValue("UseHorizontalTopChordOnly", false);

            // filter the jigs if we want just the horizontal top chords
            List<Member> horizontalTopChords = null;
            if (useHorizontalTopChordOnly)
            {
                horizontalTopChords = new List<Member>();
                foreach (Member member in this._mainShape.Members)
                {
                    if (member.MemberType == CutMemberType.Top && member.IsHorizontal())
                    {
                        // Remember it
                        horizontalTopChords.Add(member);
                    }
                }
            }

            if (0 < jigPoints.Count)
            {
                // Every jig point shares the same mid-text setting, decided once before the loop.
                if (this.CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dpoint))
                {
                    dpoint.ToggleMidText = 2;
                }
                else
                {
                    dpoint.ToggleMidText = 0;
                }

                foreach (Vector2 currentPoint in jigPoints)
                {
                    bool addThisPoint = true;

                    if (useHorizontalTopChordOnly)
                    {
                        // otherwise find the closest top chord along the applied plane
                        bool onTopChord = false;

                        // Go through each top chord
                        foreach (Member topChord in horizontalTopChords)
                        {
                            // is the point is on the top chord?
                            if (topChord.OverlapPoint(currentPoint) || topChord.ContainPoint(currentPoint))
                            {
                                // yes found
                                onTopChord = true;
                                break;
                            }
                        }

                        addThisPoint = onTopChord;
                    }

                    if (addThisPoint)
                    {
                        dpoint.UpdateCoordinatePosition(currentPoint);
                        dpoint.UpdateOriginalPosition(currentPoint, true);
                        // A clone is taken per point because dpoint is reused for the next one.
                        dimension.AddPoint(dpoint.Clone() as DimPoint);
                    }
                }
            }
        }
    }
}
