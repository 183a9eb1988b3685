/*
 * Places dimension annotation groups around a truss drawing so that they avoid rectangles already
 * claimed by other drawing content (deadzones), and sizes the report font.
 * ProcessDimensionGroupMitigation drives the layout: it passes each shiftable collection to
 * ShiftDimensionPrimitives, which measures a deadzone through GetCorrectDeadzoneRectangle, snaps
 * it to a truss profile edge and steps it clear of its neighbours. The group is then moved as a
 * whole, and its union is appended to the shared deadZones list, so later calls also avoid it.
 * Collision steps come from RectangleNeedsToMitigate. A dry run computes rectangles without
 * transforming any primitive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Drawing;
using System.Windows;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Units;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared;
using Daldaren.Geometry;
using Daldaren.Shared.SimpleTypes;
using Daldaren.Structure;
using LormeNix.Structure.Reporting.Panel.Utils;
using Daldaren.Utilities;
using Daldaren.Truss.MaterialList;
using Daldaren.TrussComponent.Utilities;
using LormeNix.Publishing.Showcase;
using Daldaren.Member;
using Daldaren.ServiceInterfaces.AutoDimension;
using LormeNix.Geometry;
using LormeNix.Foundation.Units;
using WindowsFont = System.Drawing.Font;
using FontFamily = System.Drawing.FontFamily;
using Constants = LormeNix.Structure.Reporting.Panel.Utils.Constants;

namespace LormeNix.Structure.Reporting.Truss
{
    // The drawing's line primitive (LormeNix.Geometry also names a Line).
    using Line = Daldaren.Shared.DrawingPrimitives.Line;
    public partial class TrussDisplay : BaseCRI, ICriSettingsManager, IUsesUnitsConversion
    {
        /// <summary>
        /// Handles one primitive type per call. Earlier calls matter, because each group's final
        /// union is appended to deadZones and later groups are tested against it.
        /// </summary>
        void ProcessDimensionGroupMitigation(TrussReportDrawingBufferArgs args, List<PrimitiveDeadzone> deadZones, Boolean isDryRun, Single overridingFontSize,
            FRect trussProfileExtents, TrussReportPrimitiveType primitiveTypeToProcess, VisibilityChecker visibilityChecker)
        {
            // The anonymous key compares Tag and Vector by value, so a group holds only
            // collections that match on both. GroupBy keeps groups in order of first appearance,
            // which here is Tag order.
            var groupedPrimitivesToConsider = (from shiftble in args.ShiftablePrimitiveInfo
                                               where shiftble.ReportPrimitiveType == primitiveTypeToProcess
                                               orderby shiftble.Tag
                                               select shiftble).ToList().GroupBy(shiftablePrim => new { shiftablePrim.Tag, shiftablePrim.Vector });

            foreach (var primitiveGroup in groupedPrimitivesToConsider)
            {
                // In this first pass, the members of a group only avoid each other. The shared
                // deadZones list is consulted later, for the group as a whole.
                List<PrimitiveDeadzone> localDeadZones = new List<PrimitiveDeadzone>();

                foreach (ShiftablePrimitiveCollection shiftablePrim in primitiveGroup)
                {
                    // Each member is snapped and stepped against the members placed before it. Its
                    // resulting rectangle is recorded so that the next member avoids it.
                    var shiftedRect = ShiftDimensionPrimitives(shiftablePrim, localDeadZones, trussProfileExtents, isDryRun, overridingFontSize, visibilityChecker);
                    localDeadZones.Add(new PrimitiveDeadzone(shiftedRect, shiftablePrim));
                }
                //Now, take the entire group of dimension primitives as a whole and process mitigation
                FPoint aggregateShiftVector = primitiveGroup.First().Vector;
                bool needsToMitigate = true;
                // Each iteration tests the members in order and takes the step of the first one
                // that collides, then moves the whole group by that step. The loop ends when no
                // member collides or after MAXIMUM_DEADZONE_CHECKS iterations.
                for (int c = 0; c < LormeNix.Structure.Reporting.Panel.Utils.Constants.MAXIMUM_DEADZONE_CHECKS && needsToMitigate; c++)
                {
                    FPoint vectorThisIteration = new FPoint(0, 0);
                    needsToMitigate = false;
                    foreach (var shifatbleInfon in primitiveGroup)
                    {
                        // Bounds are read again on each iteration, so they reflect any translation
                        // applied in the previous one.
                        RectangleF thisPrimsBounds = shifatbleInfon.ConsideredPrimitives.WorldBounds;
                        FPoint vecThisIteration;
                        if (RectangleNeedsToMitigate(deadZones, thisPrimsBounds, aggregateShiftVector, out vecThisIteration))
                        {

                            thisPrimsBounds.Location = new PointF(thisPrimsBounds.Location.X + vecThisIteration.X, thisPrimsBounds.Location.Y + vecThisIteration.Y);
                            vectorThisIteration = new FPoint(vectorThisIteration.X + vecThisIteration.X, vectorThisIteration.Y + vecThisIteration.Y);
                            needsToMitigate = true;
                            break; //Exit this loop after a true is returned
                        }
                    }
                    // A step is applied only when it exceeds ToleranceDistance, this is not a dry
                    // run, and a collision was found.
                    if (vectorThisIteration.VectorMagnitude() > Daldaren.Shared.Units.ToleranceDistance && !isDryRun && needsToMitigate)
                    {
                        Daldaren.Geometry.Transform translateTransform = new Daldaren.Geometry.Transform();
                        translateTransform.Translate(vectorThisIteration);
                        // Every member gets the same offset, so the spacing produced by the first
                        // pass is kept.
                        foreach (ShiftablePrimitiveCollection shiftablePrim in primitiveGroup)
                        {
                            shiftablePrim.ConsideredPrimitives.GeometricTransform(translateTransform);
                        }
                    }
                }
                ;

                // Aggregate without a seed throws on an empty sequence, but a GroupBy group always
                // has at least one element. The whole group becomes a single deadzone tagged with
                // its first member.
                RectangleF aggregatedRect = primitiveGroup.Select(shiftabl => shiftabl.ConsideredPrimitives.WorldBounds).Aggregate((accum, rect) => RectangleF.Union(accum, rect));
                deadZones.Add(new PrimitiveDeadzone(aggregatedRect, primitiveGroup.First()));
            }
        }

        /// <summary>
        /// Returns the final deadzone rectangle. Unless this is a dry run, it also moves the
        /// collection's primitives by the total shift: the snap to the profile edge plus every
        /// collision step.
        /// </summary>
        RectangleF ShiftDimensionPrimitives(ShiftablePrimitiveCollection primitiveCollection, List<PrimitiveDeadzone> deadZones, FRect trussProfileExtents, Boolean isDryRun,
            Single overridingFontSize, VisibilityChecker visibilityChecker)
        {

            // Only Line primitives count toward this bound. When there are none it stays Empty,
            // and the deadzone keeps both extents from GetCorrectDeadzoneRectangle.
            var pointList = primitiveCollection.ConsideredPrimitives.FlattenPrimitives(false).OfType<Line>().Select(line => line.WorldBounds()); //Find a bound for lines alone
            RectangleF linearBound = pointList.Any() ? pointList.Aggregate(RectangleF.Union) : RectangleF.Empty;
            RectangleF actualDeadzone = GetCorrectDeadzoneRectangle(primitiveCollection, overridingFontSize, visibilityChecker);
            if (linearBound != RectangleF.Empty)
            {
                // For left and right groups, the lines set the vertical extent and the visible
                // deadzone keeps its horizontal extent. For top and bottom groups, the lines set
                // the horizontal extent instead.
                Boolean ignoreHorizontal = (primitiveCollection.PrimitiveType == TrussReportPrimitiveType.LeftDimensionGroup || primitiveCollection.PrimitiveType == TrussReportPrimitiveType.RightDimensionGroup);

                if (ignoreHorizontal)
                {
                    actualDeadzone = new RectangleF(actualDeadzone.Left, linearBound.Top, actualDeadzone.Width, linearBound.Height);
                }
                else
                {
                    actualDeadzone = new RectangleF(linearBound.Left, actualDeadzone.Top, linearBound.Width, actualDeadzone.Height);
                }
            }

            float baseShiftAmtX = 0.0f;
            float baseShiftAmtY = 0.0f;

            // Aligns one edge of the deadzone with a profile edge. Example: a top group whose
            // deadzone top is 12, with profile top 10, gets baseShiftAmtY = -2. Any other
            // primitive type gets no base shift.
            switch (primitiveCollection.PrimitiveType)
            {
                case TrussReportPrimitiveType.TopDimensionGroup:
                    baseShiftAmtY = trussProfileExtents.Top - actualDeadzone.Top;
                    break;
                case TrussReportPrimitiveType.BottomlDimensionGroup:
                    baseShiftAmtY = trussProfileExtents.Bottom - actualDeadzone.Bottom;
                    break;
                case TrussReportPrimitiveType.RightDimensionGroup:
                    baseShiftAmtX = trussProfileExtents.Left - actualDeadzone.Left;
                    break;
                case TrussReportPrimitiveType.LeftDimensionGroup:
                    baseShiftAmtX = trussProfileExtents.Right - actualDeadzone.Right;
                    break;
            }
            actualDeadzone.Location = new PointF(actualDeadzone.Location.X + baseShiftAmtX, actualDeadzone.Location.Y + baseShiftAmtY);


            // xShift/yShift and vectorApplied hold the same sum. The vector is used for the
            // tolerance test and the scalars build the translation.
            float xShift = baseShiftAmtX;
            float yShift = baseShiftAmtY;
            FPoint vectorApplied = new FPoint(xShift, yShift);
            // Because the test uses <=, the loop runs up to MAXIMUM_DEADZONE_CHECKS + 1 collision
            // checks, each moving the rectangle by the returned step.
            for (int c = 0; c <= Constants.MAXIMUM_DEADZONE_CHECKS; c++)
            {
                FPoint vectorThisIteration;
                if (!RectangleNeedsToMitigate(deadZones, actualDeadzone, (FPoint)primitiveCollection.Vector, out vectorThisIteration))
                {
                    break;
                }
                actualDeadzone.Location = new PointF(actualDeadzone.Location.X + vectorThisIteration.X, actualDeadzone.Location.Y + vectorThisIteration.Y);
                xShift += vectorThisIteration.X;
                yShift += vectorThisIteration.Y;
                vectorApplied = new FPoint(vectorApplied.X + vectorThisIteration.X, vectorApplied.Y + vectorThisIteration.Y);
            }
            // The base snap is part of the total, so the primitives move to the profile edge even
            // when nothing collides.
            if (vectorApplied.VectorMagnitude() > Daldaren.Shared.Units.ToleranceDistance && !isDryRun)
            {
                Daldaren.Geometry.Transform translateTransform = new Daldaren.Geometry.Transform();
                translateTransform.Translate(new FPoint(xShift, yShift));
                primitiveCollection.ConsideredPrimitives.GeometricTransform(translateTransform);
            }
            return actualDeadzone;
        }

        /// <summary>
        /// Only PolyLine and Arc primitives can count as transparent; any other primitive returns
        /// false. A primitive is transparent when it has neither a visible border nor a visible
        /// fill, where visible means the mask colour's alpha is non-zero.
        /// </summary>
        Boolean IsPrimitiveDrawnTransparent(Primitive prim)
        {
            Boolean ret = false;
            PolyLine poly = prim as PolyLine;
            if (poly != null)
            {
                // For a polyline, the border counts only when DrawBorder is set. The fill counts
                // only when Fill is set.
                var borderColor = RuntimeDrawingDataManager.GetMaskColor(prim.Mask);
                var fillColor = RuntimeDrawingDataManager.GetMaskFillColor(poly.FillMask);
                //Consider the border and fill colors
                Boolean hasBorder = poly.DrawBorder && borderColor.A != 0;
                Boolean hasFill = poly.Fill && fillColor.A != 0;
                if (!hasBorder && !hasFill)
                    ret = true;
            }
            else
            {
                Arc arc = prim as Arc;
                if (arc != null)
                {
                    var borderColor = RuntimeDrawingDataManager.GetMaskColor(prim.Mask);
                    var fillColor = RuntimeDrawingDataManager.GetMaskFillColor(arc.FillMask);
                    // An arc whose sweep angle is zero within tolerance is treated as
                    // having no visible border.
                    Boolean hasBorder = borderColor.A != 0 && (Math.Abs(arc.SweepAngle) > Daldaren.Shared.Units.ToleranceAngle);
                    Boolean hasFill = arc.Fill && fillColor.A != 0;
                    if (!hasBorder && !hasFill)
                        ret = true;
                }
            }
            return ret;
        }
        /// <summary>
        /// Lays the text out in WPF at size 1, then scales the width and the baseline height by
        /// overrideFontSize. The result is centred on the text's Location. Example: 0.5 wide and
        /// 0.8 to the baseline at size 1, with size 10, gives a 5 by 8 rectangle. At 90 or 270
        /// degrees it becomes 8 wide and 5 tall.
        /// </summary>
        RectangleF GetWPFTextBounds(TextString textPrimitive, float overrideFontSize)
        {
            // The DPI scale of a fresh DrawingVisual is passed to FormattedText as pixels-per-dip.
            double dpi = VisualTreeHelper.GetDpi(new DrawingVisual()).PixelsPerDip;
            FormattedText retFormattedText = new FormattedText(textPrimitive.Text, System.Globalization.CultureInfo.CurrentCulture,
                System.Windows.FlowDirection.LeftToRight,
                new Typeface(textPrimitive.FontFamily), 1D, System.Windows.Media.Brushes.Black, dpi);
            FPoint loc = new FPoint(textPrimitive.Location);
            float formattedWidth = (float)retFormattedText.Width * overrideFontSize;
            float formattedHeight = (float)retFormattedText.Baseline * overrideFontSize;
            // Math.Abs(angle) % 180 maps -90 and 270 to 90, so those angles swap width and height.
            // Any other angle, such as 45, keeps the horizontal layout.
            if (!FloatingPointExtensions.IsEqual(Math.Abs(textPrimitive.Angle) % 180f, 90f, Daldaren.Shared.Units.ToleranceAngle))
            {
                RectangleF primRect = new RectangleF(loc.X - formattedWidth / 2,
                    loc.Y - formattedHeight / 2, formattedWidth, formattedHeight);
                return primRect;
            }
            else
            {
                RectangleF primRect = new RectangleF(loc.X - formattedHeight / 2, loc.Y - formattedWidth / 2, formattedHeight, formattedWidth);
                return primRect;
            }
            
        }

        /// <summary>
        /// Given the ShiftablePrimFromReportingContext, finds the correct deadzone (rectangle)
        /// </summary>
        RectangleF GetCorrectDeadzoneRectangle(ShiftablePrimitiveCollection spc, Single overridingFontSize, VisibilityChecker visibilityChecker)
        {
            // Only primitives that are visible and not drawn transparent add to the bounds.
            PrimitiveBuffer consideredPrims = new PrimitiveBuffer();
            foreach (Primitive prim in spc.ConsideredPrimitives.FlattenPrimitives(false))
            {
                //Filter out transparent line-drawings and non-visible primitives (check against the visibility checker)
                if (visibilityChecker.IsVisible(prim, CheckVisibilityArgs.Default) && !IsPrimitiveDrawnTransparent(prim))
                {
                    consideredPrims.Add(prim);
                }
            }

            RectangleF ret = consideredPrims.WorldBounds;
            // Without specialized mitigation, the bounds are inflated by the current inflation
            // mode. With it, the bounds are not inflated; they are unioned with the shifted text
            // bounds instead.
            if (!spc.SpecializedPrimitiveMitigation.Any())
                return InflatedRectangle(ret);
            bool isVertical = (spc.PrimitiveType == TrussReportPrimitiveType.LeftDimensionGroup || spc.PrimitiveType == TrussReportPrimitiveType.RightDimensionGroup);

            List<PrimitiveDeadzone> primDeadzones = new List<PrimitiveDeadzone>();
            //Now, get the specialized mitigation
            var lines = spc.SpecializedPrimitiveMitigation.Keys.OfType<Line>();
            foreach (var line in lines)
            {
                if (isVertical)
                {
                    // For vertical groups, only horizontal lines (equal Y within tolerance) become
                    // deadzones. Example: a line from (2,5) to (8,5) with margin m gives a strip
                    // from x 2 to 8 and from y 5-m to 5+m.
                    if (Math.Abs(line.Start.Y - line.End.Y) < Daldaren.Shared.Units.ToleranceDistance)
                    {
                        float maxV = Math.Max(line.Start.X, line.End.X);
                        float minV = Math.Min(line.Start.X, line.End.X);
                        PrimitiveDeadzone primDeadzone = new PrimitiveDeadzone(new RectangleF(minV, line.Start.Y - Daldaren.Shared.Units.LineMaskMargin, maxV - minV, Daldaren.Shared.Units.LineMaskMargin * 2), line, spc);
                        primDeadzones.Add(primDeadzone);
                    }
                }
                else if (!isVertical)
                {
                    // For horizontal groups, vertical lines become strips 2 * LineMaskMargin wide
                    // that cover the line's Y range.
                    if (Math.Abs(line.Start.X - line.End.X) < Daldaren.Shared.Units.ToleranceDistance)
                    {
                        float maxV = Math.Max(line.Start.Y, line.End.Y);
                        float minV = Math.Min(line.Start.Y, line.End.Y);
                        PrimitiveDeadzone primDeadzone = new PrimitiveDeadzone(new RectangleF(line.Start.X - Daldaren.Shared.Units.LineMaskMargin, minV, Daldaren.Shared.Units.LineMaskMargin * 2, maxV - minV), line, spc);
                        primDeadzones.Add(primDeadzone);
                    }
                }

            }

            var texts = spc.SpecializedPrimitiveMitigation.Keys.OfType<ScalableTextString>();
            // Sorting along the group's axis means each text is checked against the line strips
            // and against the texts before it in that direction.
            var unitConvertedTexts = isVertical ? texts.OrderBy(prm => prm.Location.Y) : texts.OrderBy(prm => prm.Location.X);
            foreach (var text in unitConvertedTexts)
            {
                // Only texts in system units are handled, and only when report units are set.
                // Other texts are neither converted nor added to the returned bounds.
                if (_reportUnits != null && text.UnitsType == TextString.OutputUnits.system)
                {
                    // find the numbers portion of the string
                    string numeric = text.Text;
                    // Everything before the first digit is kept verbatim as a prefix. For example,
                    // "L=12" splits into the prefix "L=" and the value "12".
                    int numberBeginessIndex = -1;
                    for (int i = 0; i < numeric.Length; i++)
                    {
                        if (char.IsDigit(numeric, i))
                        {
                            numberBeginessIndex = i;
                            break;
                        }
                    }
                    if (numberBeginessIndex >= 0)
                    {
                        // convert that to internal measurement
                        string numericOnlyNoUnits = numeric.Substring(0, numberBeginessIndex);
                        string string_value = numeric.Substring(numberBeginessIndex);
                        bool parseSuccess;
                        // If parsing fails, the text is left unchanged, but it is still measured
                        // and placed.
                        var converted = UnitsFactory.DefaultInstance.DisplayStringToInternal(string_value, Units.Type.Distance, out parseSuccess);
                        if (parseSuccess)
                        {
                            // convert that numeric portion of the measurement to the correct display unit
                            string fromInternal = ConvertUtils.ConvertDistance(converted, _reportUnits, UnitsFactory.DefaultInstance);
                            // The text primitive is rewritten in place, so the drawing shows the
                            // value in report units.
                            if (string_value != fromInternal)
                            {
                                // reset the string
                                text.Text = numericOnlyNoUnits + fromInternal;
                            }
                        }
                    }

                    // Measured after any rewrite, so the bounds match the text that will be drawn.
                    RectangleF textBounds = GetWPFTextBounds(text, overridingFontSize);

                    FPoint shiftAmount = new FPoint(0.0f, 0.0f);

                    // Texts get at most MAXIMUM_DEADZONE_CHECKS / 2 + 1 collision checks. Each
                    // step uses the vector stored for that text in SpecializedPrimitiveMitigation.
                    for (int c = 0; c <= Constants.MAXIMUM_DEADZONE_CHECKS / 2; c++)
                    {
                        FPoint vectorToMitigate;
                        if (!RectangleNeedsToMitigate(primDeadzones, textBounds, (FPoint)spc.SpecializedPrimitiveMitigation[text], out vectorToMitigate))
                            break;
                        textBounds.Location = new PointF(textBounds.Location.X + vectorToMitigate.X, textBounds.Location.Y + vectorToMitigate.Y);
                        shiftAmount = new FPoint(shiftAmount.X + vectorToMitigate.X, shiftAmount.Y + vectorToMitigate.Y);
                    }

                    // Only the bounds move here; the text's Location is not changed. The shifted
                    // bounds become a deadzone for later texts and widen the returned rectangle.
                    PrimitiveDeadzone primDeadzone = new PrimitiveDeadzone(textBounds, spc);
                    primDeadzones.Add(primDeadzone);
                    ret = RectangleF.Union(ret, textBounds);
                }
            }

            return ret;
        }

        /// <summary>
        /// Fixed mode returns inflateAmountFixed. Percentage mode scales the smaller side; for
        /// example, 0.1 applied to a 4 by 10 rectangle gives 0.4. Any other mode returns 0.
        /// </summary>
        private float GetRectangleInflationAmount(RectangleF rect)
        {
            float inflationAmount = 0f;

            switch (deadzoneInflationMode)
            {
                case DeadzoneRectInflationMode.Fixed:
                    inflationAmount = inflateAmountFixed;
                    break;
                case DeadzoneRectInflationMode.Percentage:
                    float smallerDimension = Math.Min(rect.Width, rect.Height);
                    inflationAmount = inflateAmountPercent * smallerDimension;
                    break;
            }

            return inflationAmount;
        }


        /// <summary>
        /// Inflate grows every side by the amount. Example: 4 by 10 at 0.4 becomes 4.8 by 10.8,
        /// with its location moved by -0.4 on each axis.
        /// </summary>
        RectangleF InflatedRectangle(RectangleF rect)
        {
            float inflationAmount = GetRectangleInflationAmount(rect);
            rect.Inflate(inflationAmount, inflationAmount);
            return rect;
        }
        /// <summary>
        /// The amount comes from the rectangle before shrinking, so it matches what
        /// InflatedRectangle would add in Percentage mode.
        /// </summary>
        RectangleF DeflatedRectangle(RectangleF rect)
        {
            float inflationAmount = GetRectangleInflationAmount(rect);
            rect.Inflate(-inflationAmount, -inflationAmount);
            return rect;
        }
        /// <summary>
        /// Returns true unless a foldable profile is given and the WoodInspector configuration is
        /// current. In that case the DrawHingedMembersFoldedUpByReportType value decides.
        /// </summary>
        Boolean GetFoldedUpStatePerReportType(IFoldableTrussProfile foldableProfile)
        {
            Boolean retVal = true;
            if (foldableProfile != null && ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.WoodInspector))
            {
                retVal = DrawHingedMembersFoldedUpByReportType;
            }
            return retVal;
        }

        #region ICriSettingsManager Members

        public String GetCriDescription()
        {
            return "Truss Display Custom Report Item";
        }

        /// <summary>
        /// Returns the field's list itself, so callers share it with this instance.
        /// </summary>
        public List<CriSettingDefinition> GetSettingDefinitions()
        {
            return _settingDefinitions;
        }
        /// <summary>
        /// Starts from a size that is linear in span; for example, span 100 gives 0.0142 * 100 +
        /// 0.1263 = 1.5463. Trusses that support auto-dimensioning can replace it with a size based
        /// on the profile. Those trusses also get TC and BC dimension line heights written to
        /// reportingContext.
        /// </summary>
        static void SetReportingFontSize(int width, int height, double horizontalResolution, double verticalResolution, IEntity truss, float span,
            TrussReportDrawingBufferArgs reportingContext)
        {
            // calculate a reasonble font size
            // old calculation
            float reportingFontSize = 0.0142F * span + 0.1263F;
            // new calculation
            IAutoDimensionableTruss autoDimensable = truss as IAutoDimensionableTruss;
            if (autoDimensable != null)
            {
                Point2D[] panelPoints, tpNodes;
                autoDimensable.GetDimensioningProfilePoints(out panelPoints, out tpNodes);

                // Max and Min throw on an empty sequence, so this path needs at least one panel
                // point or node.
                List<Point2D> allProfilePoints = panelPoints.Concat(tpNodes).ToList();

                float xWidth = allProfilePoints.Max(point => point.X) - allProfilePoints.Min(point => point.X);
                float yWidth = allProfilePoints.Max(point => point.Y) - allProfilePoints.Min(point => point.Y);

                //Define the minimum sizes that make the most sense for a non dimensioned profile
                float minimumXWidth = UnitsAPI.ConvertToInternal(60.166f, LengthMeasurementUnit.MetricMeter);
                float minimumYWidth = UnitsAPI.ConvertToInternal(116.1312f, LengthMeasurementUnit.MetricMeter);


                float profileDimensionInstructedBufferSizeTop;
                float profileDimensionInstructedBufferSizeBottom;

                // The widths are passed in inches. The two outputs are the dimension-line buffers
                // above and below the profile.
                TrussDimensionUtility.GetDimensionLineBufferForReporting(UnitsAPI.ConvertToExternal(xWidth, LengthMeasurementUnit.ImperialInch),
                    UnitsAPI.ConvertToExternal(yWidth, LengthMeasurementUnit.ImperialInch), out profileDimensionInstructedBufferSizeTop, out profileDimensionInstructedBufferSizeBottom);

                // add the minimum size to the dimension line buffer
                // This comparison tells us what the largest line will be given the buffer.
                // for example, if the dim line buffer is on the side, the length has allot of room, but the 'height' direction does not, because the loft spacing buffer
                // is all located in the height dimension.  In this case, we choose the height direction to compare to the initial profile height.
                minimumYWidth += (profileDimensionInstructedBufferSizeTop + profileDimensionInstructedBufferSizeBottom) / Daldaren.Shared.Units.TolInchToInternal;

                // calculate the TC dim line location, so we can pass this offset to the tpdetail cri
                // contain the TC dimension line in the vertical, because that should be taller than 'base' of the dim line.
                reportingContext.TrussInfo.TCDimensionLineHeight = profileDimensionInstructedBufferSizeTop + allProfilePoints.Max(point => point.Y) * Daldaren.Shared.Units.TolInchToInternal;
                // contain the BC dimension line in the vertical - the offset from zero on the BC is negative, so we shift it in the negative direction
                reportingContext.TrussInfo.BCDimensionLineHeight = allProfilePoints.Min(point => point.Y) * Daldaren.Shared.Units.TolInchToInternal - profileDimensionInstructedBufferSizeBottom;

                // Divides the padded profile size by the page size in resolution units on each
                // axis. The larger ratio drives the font.
                float horizontalOffset = (xWidth + minimumXWidth)/ (width / (float)horizontalResolution);
                float verticalOffset = ((yWidth) + minimumYWidth) / (height / (float)verticalResolution);
                float desiredOffset = horizontalOffset > verticalOffset ? horizontalOffset : verticalOffset;
                // Example: a desiredOffset of 20 gives about 0.0543, which is used. An offset of
                // 10 gives a negative value, so the span-based size stays.
                float offsetReportingFont = 0.00673333F * desiredOffset - 0.08033333F;
                if (offsetReportingFont > 0f) reportingFontSize = offsetReportingFont; // If the font size is too small, ignore it.
            }
            reportingContext.TrussInfo.ReportingFont = new OptiFont("Arial", reportingFontSize);
        }


        /// <summary>
        /// Stores the caller's dictionary reference, so later changes by the caller are seen here.
        /// </summary>
        public void ApplySettings(Dictionary<string, object> settings)
        {
            _settingValues = settings;
        }
        #endregion
    }

}
