/*
 * Builds the camber-related content of a dimension group. AddCamberPoints turns the jig positions
 * from FindJigPoints into a run of dimension points. AddCamberLabels places one text label per jig
 * whose camber is not near zero. AddSummaryLabel expands a configured format string into a single
 * label at the middle of one side of the shape. Each method first prepares a DimPoint template
 * from the DimensionPointOptions (tick lengths, data, angle in degrees, text orientation) and
 * reads per-dimension options such as UseTopChordJoints and UseSpliceJoints. They share the
 * instance state _options and _mainShape, and output only through dimension.AddPoint or
 * dimension.AddLabel.
 */
using System.Collections.Generic;

using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.MathHelper;

using Vector2 = LormeNix.Reporting.Utilities.MathHelper.Vector2;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal partial class Diagram : ILoggable
    {
        /// <summary>
        /// Adds the points describing the camber locations to a dimension group.
        /// </summary>
        /// <param name="dimension">The dimension to which the points will be added.</param>
        /// <param name="dimensionInfo">The definition of the dimension points to be added.</param>
        private void AddCamberPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            // The camber point dimensions only make sense for horizontal and vertical dimensions - see AddSummaryDimensions
            if (dimension.Orientation >= DimensionOrientation.botHeightPics || dimension.Orientation == DimensionOrientation.ForRafterBrace)
            {
                // Orientations at or beyond botHeightPics in the enum order, and ForRafterBrace,
                // produce no camber points at all.
                return;
            }
            // create the dimension point that will
            DimPoint dpoint = new DimPoint(dimensionInfo);
            // The template is configured once here; every point added below is either a clone of
            // it or, for the last point, the template itself, so these settings hold for the whole
            // run.
            UpdateTickLengths(dimension.Orientation, dpoint);

            // Record all the settings to be applied to the data points in this dimension
            dpoint.InitialiseData(dimensionInfo);
            // DimensionLineAngle is held in radians, while the point takes the angle in degrees.
            dpoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
            dpoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

            DimensionOrientation orientation = dimension.Orientation;
            // which ends up 0 only for Downwards and Upwards; TopToBottom, LeftToRight and every
            // other orientation give 1, and it reaches FindJigPoints as a boolean.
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

            var jigStyle = dimensionInfo.DistanceStyle;

            // Both joint options default to false when the property is absent from the point
            // options.
            bool useTopChord = dimensionInfo.PointOptions.GetBoolPropertyValue("UseTopChordJoints", false);
            bool useSpliceJoints = dimensionInfo.PointOptions.GetBoolPropertyValue("UseSpliceJoints", false);

            // Use the JigPoints intrinsically,
            FindJigPoints(out var points,
                          useTopChord,
                          useSpliceJoints,
                          (which != 0),
                          true,
                          jigStyle == DistanceStyle.FromStartOfJointToPoint);

            // With no jig points nothing is added to the dimension.
            int count = points.Count;
            if (count > 0)
            {
                Vector2 currentPoint = points[0];

                dpoint.UpdateCoordinatePosition(currentPoint);
                dpoint.UpdateOriginalPosition(currentPoint, true);

                bool hasMidTextOption = this.CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dpoint);

                // Each pass stores a clone of the template at its current position before moving
                // it on; for points p0, p1, p2 the dimension receives clones at p0 and p1, then
                // the template itself at p2 after the loop.
                for (int i = 1; i < count; i++)
                {
                    dimension.AddPoint(dpoint.Clone() as DimPoint);

                    // Update all the parameters that are different for each point
                    currentPoint = points[i];
                    // Every point after the first starts with mid text cleared, so only the last
                    // point can have it set to 2 below.
                    dpoint.ToggleMidText = 0;
                    dpoint.UpdateCoordinatePosition(currentPoint);
                    dpoint.UpdateOriginalPosition(currentPoint, true);
                }

                // With a single point the loop does not run, and that one point can still get mid
                // text 2.
                if (hasMidTextOption)
                {
                    dpoint.ToggleMidText = 2;
                }

                // The template object itself, not a copy, becomes the last point of the dimension.
                dimension.AddPoint(dpoint);
            }
        }

        /// <summary>
        /// Adds the labels describing the camber values to a dimension group.
        /// </summary>
        /// <param name="dimension">The dimension to which the labels will be added.</param>
        /// <param name="dimensionInfo">The definition of the dimension points to be added.</param>
        private void AddCamberLabels(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            // The camber point dimensions only make sense for horizontal and vertical dimensions - see AddSummaryDimensions
            bool canRenderCambers = (dimension.Orientation < DimensionOrientation.botHeightPics);
            // Same orientation gate as AddCamberPoints: orientations from botHeightPics onward,
            // and ForRafterBrace, get no camber labels.
            canRenderCambers &= (dimension.Orientation != DimensionOrientation.ForRafterBrace);
            if (!canRenderCambers)
            {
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
            // Same mapping as in AddCamberPoints: only Downwards and Upwards give 0.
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

            var jigStyle = dimensionInfo.DistanceStyle;
            bool useTopChord = dimensionInfo.PointOptions.GetBoolPropertyValue("UseTopChordJoints", false);
            bool useSpliceJoints = dimensionInfo.PointOptions.GetBoolPropertyValue("UseSpliceJoints", false);
            // CircleCamberValues is read once and drives both the formatting flag and the label's
            // CircleValues setting.
            bool circleCamberValues = this._options.CircleCamberValues;

            // Use the JigPoints intrinsically,
            IList<Jig> jigs = FindJigs(useTopChord, useSpliceJoints, (which != 0), false, (jigStyle == DistanceStyle.FromStartOfJointToPoint));
            // Each jig yields at most one label; jigs that do not qualify are skipped without
            // affecting the others.
            if (0 < jigs.Count)
            {
                foreach (Jig jig in jigs)
                {
                    var joint = this._mainShape.FindJoint(jig.JointId);
                    // A camber within 0.5 of zero counts as no camber. A jig whose JointId does
                    // not resolve to a joint of the main shape is also skipped; both checks must
                    // pass for a label.
                    var jointIsValid = !Tolerance.IsNearZero(jig.Camber, 0.5);
                    if (jointIsValid && joint != null)
                    {
                        // A fresh label is built per jig, unlike the cloned DimPoint template used
                        // for points.
                        Label dLabel = new Label(dimension.DefinitionId, dimensionInfo);

                        dLabel.JointId = jig.JointId;
                        Vector2 jPoint = jig.JigPoint;

                        // Do not update to something more meaningful - this is needed for the markers
                        dLabel.UpdateOriginalLabelPosition(jPoint);
                        dLabel.IsPlateAngleVisible = false;
                        dLabel.DisplayPlateName = false;
                        dLabel.DisplayPlateSize = false;
                        dLabel.DisplayJointNumber = true;
                        FrameOutputContext frameOutputContext = this._options.OutputContext;
                        // Camber is held in millimetres and is converted to the output context's
                        // native units before formatting; the unit hint comes from the dimension
                        // and follows the context's imperial setting.
                        double labelValue = Units.MillimetresToNativeUnits(frameOutputContext, jig.Camber);
                        string unitHint = frameOutputContext.IsOutputUnitsImperial ? dimension.ImperialUnitsHint : dimension.MetricUnitsHint;
                        // The fourth argument is the inverse of CircleCamberValues, so it is true
                        // exactly when values are not circled.
                        var camberText = frameOutputContext.FormatMeasurementValue(labelValue, MeasurementType.Length, !circleCamberValues, false, unitHint);
                        dLabel.SimpleLabelText = camberText;
                        dLabel.SimpleLabelAlignment = 0x06;  // Horizontal text, below join of top-chord joint, but reverse it on the bottom-chord
                        dLabel.IsPlated = false;
                        dLabel.FontName = dimensionInfo.FontName;
                        dLabel.TextSize = dimensionInfo.FontSize;
                        dLabel.TextWeight = dimensionInfo.FontWeight;
                        dLabel.TextStyle = dimensionInfo.TextStyle;
                        dLabel.TextColour = dimensionInfo.TextColour;
                        dLabel.OrientationStyle = PlateOrientationStyle.UpdateDimensionCornerPosition;
                        dLabel.PlateLabelLayoutMode = this._options.PlateLabelLayoutMode;
                        dLabel.UseOpaqueBackground = false;
                        dLabel.CircleValues = circleCamberValues;

                        dLabel.DrawBoxStatus = dimensionInfo.ShowBox;
                        // UseOpaqueBackground was set to false a few lines above; this later
                        // assignment from dimension.IsOpaque is the value the label keeps.
                        dLabel.UseOpaqueBackground = dimension.IsOpaque;
                        dLabel.OutlineColour = dimensionInfo.BoxColour;
                        dLabel.DrawLeaderLine = false;
                        // DimensionLineAngle is passed as is, without the degree conversion
                        // applied to the DimPoint template.
                        dLabel.Angle = dimension.DimensionLineAngle;
                        dimension.AddLabel(dLabel);
                    }
                }
            }
        }
        /// <summary>
        /// Add the dimension to summarise the precise basic geometry of the shape.
        /// </summary>
        /// <param name="dimension">The dimension to which the points will be added.</param>
        /// <param name="dimensionInfo">The definition of the dimension points to be added.</param>
        private void AddSummaryLabel(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            // create the dimension point that will
            DimPoint dpoint = new DimPoint(dimensionInfo);
            UpdateTickLengths(dimension.Orientation, dpoint);

            // Record all the settings to be applied to the data points in this dimension
            dpoint.InitialiseData(dimensionInfo);
            dpoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
            dpoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

            // A missing, empty or whitespace LabelFormat means no summary label is produced.
            var labelFormat = dimensionInfo.PointOptions.GetStringPropertyValue("LabelFormat");
            if (!string.IsNullOrWhiteSpace(labelFormat))
            {
                ISymbolMapping mapper = new SummarySymbolMapper(this);
                // Symbols in the format string are marked with '%' and resolved through a
                // SummarySymbolMapper bound to this diagram; a blank result also means no label.
                var formattedString = SymbolMapper.EvaluateSymbolString(labelFormat, mapper, '%');
                if (!string.IsNullOrWhiteSpace(formattedString))
                {
                    // make a label to be added
                    Label dLabel = new Label(dimension.DefinitionId, dimensionInfo);

                    Vector2 extremeTopLeft;
                    Vector2 extremeTopRight;
                    Vector2 extremeBottomRight;
                    Vector2 extremeBottomLeft;

                    // midPoint starts at the shape apex, but every case that sets updatePoint
                    // replaces it.
                    Vector2 midPoint = _mainShape.Apex;
                    bool updatePoint = false;
                    switch (dimension.Orientation)
                    {
                        case DimensionOrientation.Downwards:
                            // The second FindExtremePoint call runs only when the first succeeds;
                            // if either fails, updatePoint stays false and no label is added.
                            if (FindExtremePoint(ExternalPoint.Left | ExternalPoint.Bottom, ExternalPoint.Shape, out extremeBottomLeft) &&
                                FindExtremePoint(ExternalPoint.Left | ExternalPoint.Top, ExternalPoint.Shape, out extremeTopLeft))
                            {
                                // Midpoint of the left side with X forced to 0: extremes at (120,
                                // 0) and (120, 3000) give (0, 1500).
                                midPoint = (extremeTopLeft + extremeBottomLeft)*0.5;
                                midPoint.X = 0;

                                updatePoint = true;
                            }
                            break;

                        case DimensionOrientation.Upwards:
                            if (FindExtremePoint(ExternalPoint.Right | ExternalPoint.Bottom, ExternalPoint.Shape, out extremeBottomRight) &&
                                FindExtremePoint(ExternalPoint.Right | ExternalPoint.Top, ExternalPoint.Shape, out extremeTopRight))
                            {
                                // Unlike Downwards, the right-side midpoint keeps its X
                                // coordinate.
                                midPoint = (extremeTopRight + extremeBottomRight)*0.5;

                                updatePoint = true;
                            }
                            break;

                        case DimensionOrientation.TopToBottom:
                            if (FindExtremePoint(ExternalPoint.Left | ExternalPoint.Top, ExternalPoint.Shape, out extremeTopLeft) &&
                                FindExtremePoint(ExternalPoint.Right | ExternalPoint.Top, ExternalPoint.Shape, out extremeTopRight))
                            {
                                // Midpoint of the two top extremes, keeping both coordinates.
                                midPoint = (extremeTopRight + extremeTopLeft)*0.5;
                                updatePoint = true;
                            }
                            break;

                        case DimensionOrientation.LeftToRight:
                            if (FindExtremePoint(ExternalPoint.Left | ExternalPoint.Bottom, ExternalPoint.Shape, out extremeBottomLeft) &&
                                FindExtremePoint(ExternalPoint.Right | ExternalPoint.Bottom, ExternalPoint.Shape, out extremeBottomRight))
                            {
                                midPoint = (extremeBottomRight + extremeBottomLeft)*0.5;
                                // Y is forced to 0, so bottom extremes at (0, 40) and (9000, 40)
                                // give (4500, 0).
                                midPoint.Y = 0;
                                updatePoint = true;
                            }
                            break;

                        case DimensionOrientation.StackedHeightPics:
                        case DimensionOrientation.StackedDownwards:
                        case DimensionOrientation.StackedUpwards:
                        case DimensionOrientation.StackedHorizontalPics:
                        case DimensionOrientation.botHeightPics:
                        default:
                            // Stacked and height orientations, and any other value, produce no
                            // summary label.
                            updatePoint = false;
                            break;
                    }

                    if (updatePoint)
                    {
                        dLabel.UpdateOriginalLabelPosition(midPoint);
                        dLabel.IsPlateAngleVisible = false;
                        dLabel.DisplayPlateName = false;
                        dLabel.DisplayPlateSize = false;
                        dLabel.DisplayJointNumber = true;
                        dLabel.SimpleLabelText = formattedString;
                        dLabel.IsPlated = false;
                        dLabel.FontName = dimensionInfo.FontName;
                        dLabel.TextSize = dimensionInfo.FontSize;
                        dLabel.TextWeight = dimensionInfo.FontWeight;
                        dLabel.TextStyle = dimensionInfo.TextStyle;
                        dLabel.TextColour = dimensionInfo.TextColour;
                        dLabel.OrientationStyle = PlateOrientationStyle.UpdateDimensionCornerPosition;
                        dLabel.PlateLabelLayoutMode = this._options.PlateLabelLayoutMode;
                        dLabel.UseOpaqueBackground = dimension.IsOpaque;
                        // CircleValues is always off for the summary label, whereas camber labels
                        // follow CircleCamberValues.
                        dLabel.CircleValues = false;

                        dLabel.DrawBoxStatus = dimensionInfo.ShowBox;
                        dLabel.OutlineColour = dimensionInfo.BoxColour;
                        dLabel.DrawLeaderLine = false;
                        dLabel.Angle = dimension.DimensionLineAngle;
                        dimension.AddLabel(dLabel);
                    }
                }
            }
        }
    }
}
