/*
 * Builds a diagram's drawable state from frame data and then paints it onto an output context.
 * AddMemberData filters and converts each member into a polygon container, and GetJointsToUse
 * rebuilds joints from plates when none are stored. ReadCadInfo fills the CAD line, rectangle,
 * circle and annotation lists, styled through ProcessCadStyleInfo. DrawToOutput then walks those
 * lists and the other diagram collections in a fixed order, switching the output's current layer
 * around each group and restoring the previous layer afterwards. Because items are painted in call
 * order, moving a block changes what ends up drawn over what.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using Legacy = LormeNix.Reporting.Utilities.GraphicsHelper.Legacy;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal partial class Diagram : ILoggable
    {
        /// <summary>
        /// Add a new relevant member to the diagram.
        /// </summary>
        /// <param name="memberData">Member data from framedata</param>
        /// <param name="scaleToInternal">The scale for converting point data from the framedata to internal representation
        /// and include in the diagram space.</param>
        /// <param name="scaleAndReverseY">The scale to apply to the diagram data to include in the diagram space.</param>
        private void AddMemberData(IMember memberData, Vector2 scaleToInternal, Vector2 scaleAndReverseY)
        {
            // Plan diagrams keep only one member type per focus. Top keeps Continuous members,
            // Bottom keeps Oversize members, and any other focus value rejects every member, so
            // nothing is added at all.
            if (IsPlanDiagram)
            {
                // For plan diagrams we do some extra filtering of the members we are interested in.
                if (_outputSelection.PlanFocus == PlanFocus.Top)
                {
                    if (memberData.MemberType != CutMemberType.Continuous)
                    {
                        return;
                    }
                }
                else if (_outputSelection.PlanFocus == PlanFocus.Bottom)
                {
                    if (memberData.MemberType != CutMemberType.Oversize)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            Vector2Collection points;
            // Members whose PartId is 100 are scaled with scaleToInternal; every other member is
            // scaled with scaleAndReverseY. Either way the resulting collection is what the
            // polygon is built from.
            if (memberData.PartId != 100)
            {
                points = memberData.Points.ScaleTo(scaleAndReverseY);
            }
            else
            {
                points = memberData.Points.ScaleTo(scaleToInternal);
            }
            
            // The container is built completely before the vertical check below, because
            // IsVertical works on the points set by InitialisePoints. A rejected member is simply
            // never added to _members.
            var data = new PolygonContainer();
            data.Member.Source = memberData;
            data.Member.InitialisePoints(points, memberData.End0Points);
            // Only the X component of scaleToInternal is passed as the scalar scale, here and in
            // the material, bevel-cut and Z-offset initialisers.
            data.Member.InitialiseData(
                scaleToInternal.X,
                memberData.InternalLabel,
                memberData.MaterialGrade,
                memberData.Size,
                memberData.ExternalLabel,
                memberData.MemberType,
                memberData.PartId,
                memberData.Layer);

            // This check runs after the plan-type filter above, so a plan member must both match
            // the focus type and be non-vertical to be kept.
            if (IsPlanDiagram && data.Member.IsVertical(false))
            {
                // In the plan diagram we don't want to show vertical members (this is the whole point of the plan diagram)
                return;
            }

            data.Member.HasOddWidth = memberData.HasOddWidth;
            data.Member.HasOddDepth = memberData.HasOddDepth;
            data.Member.Material = memberData.OutputMaterial;
            // The member data is passed as IColouredItem, so a member that does not implement that
            // interface arrives here as null.
            data.Member.InitialiseItemColours(memberData as IColouredItem, _options);

            // Material data is optional; without it the member keeps only the OutputMaterial value
            // set just above.
            if (memberData.Material != null)
            {
                data.Member.InitialiseMaterial(memberData.Material, scaleToInternal.X);
            }

            data.Member.IsStacked = memberData.IsStacked;
            data.Member.MasterMemberId = memberData.Master;
            data.Member.StartJointId = memberData.StartJoint;
            data.Member.EndJointId = memberData.EndJoint;
            data.Member.PartLabel = memberData.PartLabel;

            // The bevel segments are scaled here, but they are used only in the bevel-lines branch
            // below.
            LineSegment2 leftBevel = memberData.LeftBevel;
            LineSegment2 rightBevel = memberData.RightBevel;
            Vector2 lb1 = leftBevel.Start * scaleAndReverseY;
            Vector2 lb2 = leftBevel.End * scaleAndReverseY;
            Vector2 rb1 = rightBevel.Start * scaleAndReverseY;
            Vector2 rb2 = rightBevel.End * scaleAndReverseY;
            
            IMemberExtra extra = memberData as IMemberExtra;
            // Plain bevel lines are used when the member has no IMemberExtra data, or when both of
            // its ends report BevelType.None. Otherwise real bevel cuts are built from the extra
            // data, with the scale made non-negative by Math.Abs.
            if (extra == null || (extra.End0BevelType == BevelType.None && extra.End1BevelType == BevelType.None))
            {
                data.Member.InitialiseBevelLines(lb1, lb2, rb1, rb2);
            }
            else
            {
                data.Member.InitialiseBevelCuts(extra, Math.Abs(scaleToInternal.X));
            }

            data.Member.ShowBevels = _options.ShowBevels;
            data.Member.BevelOutputStyle = _options.BevelOutputStyle;

            data.IsPretend = false;

            // Z-offset data is optional. The extra horizontal and vertical projection points are
            // generated only for non-plan diagrams and only for the views enabled in the options.
            IMemberZOffset memberZOffsetData = memberData as IMemberZOffset;
            if (memberZOffsetData != null)
            {
                data.Member.InitialiseZOffsetData(memberZOffsetData, scaleToInternal.X);
                if (!IsPlanDiagram)
                {
                    if (_options.ShowHorizontalView)
                    {
                        data.Member.GenerateHorizontalPoints();
                    }
                    if (_options.ShowVerticalView)
                    {
                        data.Member.GenerateVerticalPoints();
                    }
                }
            }

            if (IsPlanDiagram)
            {
                // Conversion to a plan member is the last step, after bevels and Z-offset data
                // have been set up on the unconverted member.
                data.Member.ConvertToPlanMember();
            }

            _members.Add(data);
        }

        /// <summary>
        /// Returns the stored joints unless there are none while plates exist. In that case a joint
        /// is made for each plate with PlateJoint not equal to -1 that overlaps at least one
        /// member.
        /// </summary>
        private static IEnumerable<IJoint> GetJointsToUse(IFrameDimensionInfo frameDimensionInfo)
        {
            IEnumerable<IJoint> joints = frameDimensionInfo.Joints;

            // Count() enumerates both sequences. If no joints could be manufactured, the original,
            // empty joint sequence is returned unchanged.
            if (frameDimensionInfo.Joints.Count() == 0 && frameDimensionInfo.Plates.Count() > 0)
            {
                // Build up a set of joints based around the plates.
                // This occurs when we don't have valid joint information upon reload but we still have plates stored.
                var manufacturedJoints = new List<IJoint>();
                foreach (var plate in frameDimensionInfo.Plates)
                {
                    if (plate.PlateJoint != -1)
                    {
                        var connectedPieces = new List<string>();
                        var endZetounNumbers = new List<int>();
                        var platePolygon = new Polygon(plate.Points);
                        // Every member whose polygon overlaps the plate becomes a connected piece.
                        // Its label and its end number are appended to two parallel lists at the
                        // same index.
                        foreach (var member in frameDimensionInfo.Members)
                        {
                            var memberPolygon = new Polygon(member.Points);
                            if (memberPolygon.IsOverlapping(platePolygon))
                            {
                                connectedPieces.Add(member.InternalLabel);
                                int endZetounNumber = 0;
                                int pointIterator = 0;
                                // The end number comes from the first member point found inside
                                // the plate. Indexes below End0Points give 1 and the rest give 2.
                                // For example, with End0Points = 4, a first inside point at index
                                // 5 gives 2. If no member point lies inside the plate, 0 is
                                // recorded.
                                foreach (var point in memberPolygon.Points)
                                {
                                    if (Utilities.MathHelper.Legacy.IsPointInPolygon(point, platePolygon.Points, platePolygon.Points.Count))
                                    {
                                        endZetounNumber = pointIterator < member.End0Points ? 1 : 2;
                                        break;
                                    }

                                    pointIterator++;
                                }

                                endZetounNumbers.Add(endZetounNumber);
                            }
                        }

                        if (connectedPieces.Count > 0)
                        {
                            // The joint id prefers plate.JointId and falls back to PlateJoint when
                            // JointId is -1. The joint is positioned at the centre of the plate's
                            // extents.
                            var joint = new Joint.AutoGeneratedJoint(plate.JointId == -1 ? plate.PlateJoint : plate.JointId, connectedPieces, endZetounNumbers, platePolygon.Extents.Centre);
                            manufacturedJoints.Add(joint);
                        }
                    }
                }

                if (manufacturedJoints.Count > 0)
                {
                    joints = manufacturedJoints;
                }
            }

            return joints;
        }

        /// <summary>
        /// Initialises a collection of CAD objects from the given frame cad info
        /// </summary>
        private void ReadCadInfo(IFrameCadInfo frameCadInfo, Vector2 scaleAndReverseY)
        {
            // Nothing is read when the options hide CAD objects, so the CAD lists stay empty and
            // DrawToOutput draws none. Each CAD collection may be null independently, and a null
            // collection is skipped.
            if (frameCadInfo != null && _options.ShowCadObjects)
            {
                // Create a client for each CAD item
                if (frameCadInfo.CadLines != null)
                {
                    foreach (ICadLine cadLine in frameCadInfo.CadLines)
                    {
                        CadLine clientCadLine = new CadLine();
                        clientCadLine.InitialiseData(cadLine.Start, cadLine.End, cadLine.StartMarkerStyle, cadLine.EndMarkerStyle, cadLine.MarkerSize, scaleAndReverseY, ProcessCadStyleInfo(cadLine.Style));
                        // RefId is set to the list count before Add, so RefIds are the zero-based
                        // positions in _cadLines: 0, 1, 2 and so on. The same pattern is used for
                        // the other three CAD lists.
                        clientCadLine.RefId = _cadLines.Count;

                        _cadLines.Add(clientCadLine);
                    }
                }

                if (frameCadInfo.CadRectangles != null)
                {
                    foreach (ICadRectangle cadRectangle in frameCadInfo.CadRectangles)
                    {
                        CadRectangle clientCadRectangle = new CadRectangle();
                        clientCadRectangle.InitialiseData(cadRectangle.Origin, cadRectangle.Length, cadRectangle.Width, cadRectangle.Angle, scaleAndReverseY, ProcessCadStyleInfo(cadRectangle.Style));
                        clientCadRectangle.RefId = _cadRectangles.Count;

                        _cadRectangles.Add(clientCadRectangle);
                    }
                }

                if (frameCadInfo.CadCircles != null)
                {
                    foreach (ICadCircle cadCircle in frameCadInfo.CadCircles)
                    {
                        CadCircle clientCadCircle = new CadCircle();
                        clientCadCircle.InitialiseData(cadCircle.Centre, cadCircle.Radius, scaleAndReverseY, ProcessCadStyleInfo(cadCircle.Style));
                        clientCadCircle.RefId = _cadCircles.Count;

                        _cadCircles.Add(clientCadCircle);
                    }
                }

                if (frameCadInfo.CadAnnotations != null)
                {
                    foreach (ICadAnnotation cadAnnotation in frameCadInfo.CadAnnotations)
                    {
                        CadAnnotation clientCadAnnotation = new CadAnnotation();
                        clientCadAnnotation.InitialiseData(cadAnnotation.InsertionPoint, cadAnnotation.Length, cadAnnotation.Height, cadAnnotation.Angle,
                                                          cadAnnotation.AutoFit, cadAnnotation.WrapText, cadAnnotation.Alignment, cadAnnotation.Justification,
                                                          cadAnnotation.LeftMargin, cadAnnotation.RightMargin, cadAnnotation.TopMargin, cadAnnotation.BottomMargin,
                                                          cadAnnotation.LeftBorder, cadAnnotation.RightBorder, cadAnnotation.TopBorder, cadAnnotation.BottomBorder,
                                                          cadAnnotation.Text, cadAnnotation.TextSize, cadAnnotation.FontName,
                                                          cadAnnotation.IsBold, cadAnnotation.IsItalic, cadAnnotation.IsUnderline, cadAnnotation.IsStrikeout,
                                                          scaleAndReverseY, ProcessCadStyleInfo(cadAnnotation.Style));
                        // The text colour is handled separately from the shared CadStyle, using
                        // the options' colour parser.
                        clientCadAnnotation.InitialiseTextColour(cadAnnotation.TextColour, _options.ColourParser);

                        // Each leader line adds one leader end, scaled with the same
                        // scaleAndReverseY as the annotation body.
                        if (cadAnnotation != null && cadAnnotation.LeaderLines.Any())
                        {
                            foreach (var leader in cadAnnotation.LeaderLines)
                            {
                                clientCadAnnotation.AddLeaderEnd(leader.MarkerPoint, leader.MarkerStyle, leader.MarkerSize, scaleAndReverseY);
                            }
                        }

                        clientCadAnnotation.RefId = _cadAnnotations.Count;

                        _cadAnnotations.Add(clientCadAnnotation);
                    }
                }
            }
        }

        /// <summary>
        /// Initialises a client CadStyle object from the given data object
        /// </summary>
        private CadStyle ProcessCadStyleInfo(ICadStyle cadStyleData)
        {
            // A null style still yields a new, uninitialised CadStyle, so callers always receive a
            // non-null style object.
            CadStyle style = new CadStyle();
            if (cadStyleData != null)
            {
                style.InitialiseData(cadStyleData.LineStyle, cadStyleData.LineWeight, cadStyleData.LineScale, cadStyleData.LineColour, cadStyleData.FillColour, _options.ColourParser);
            }
            return style;
        }

        /// <summary>
        /// Determines whether the bearing should be considered big based on the presence of the size and symbols in the raw bearing data
        /// </summary>
        private bool ApplyBearingIsBigAdjustment(IPhysicalBearing bearingData)
        {
            // The width-based promotion applies only to a bearing that is not already big, has no
            // symbol, and only while AutoBigBearingWidth is positive. For example, with a limit of
            // 100 and a size converting to 120 mm, the result is true. In every other case the raw
            // IsBig flag is returned, so an explicitly big bearing stays big.
            if (!bearingData.IsBig && bearingData.Symbol == BearingSymbol.None && _options.AutoBigBearingWidth > 0.0)
            {
                return Units.NativeUnitsToMillimetres(_options.OutputContext, bearingData.Size) > _options.AutoBigBearingWidth;
            }
            else
            {
                return bearingData.IsBig;
            }
        }

        private void ReadEurocodeInfo(IFrameDimensionInfo frameDimensionInfo)
        {
        }

        /// <summary>
        /// Draws the dimensions in the given list onto the specified output context
        /// </summary>
        private static bool DrawDimensionListLeaderLines(OutputContext output,
                                                         LayerType layer,
                                                         IEnumerable<Dimension> dimensions)
        {
            bool firstTimeRound = true;
            LayerType previousLayer = LayerType.Default;

            foreach (var dimension in dimensions)
            {
                if (firstTimeRound)
                {
                    previousLayer = output.SetCurrentLayer(layer);
                    firstTimeRound = false;
                }

                dimension.DrawLeaderLines(output);
            }

            if (!firstTimeRound)
            {
                output.SetCurrentLayer(previousLayer);
            }

            return !firstTimeRound;
        }

        /// <summary>
        /// Follows the same lazy layer switch and restore as the leader-line version, but calls
        /// Draw with _wmfPath instead of DrawLeaderLines. It returns true only if the list had at
        /// least one dimension.
        /// </summary>
        private bool DrawDimensionList(OutputContext output,
                                       LayerType layer,
                                       IEnumerable<Dimension> dimensions)
        {
            bool firstTimeRound = true;
            LayerType previousLayer = LayerType.Default;

            foreach (var dimension in dimensions)
            {
                if (firstTimeRound)
                {
                    previousLayer = output.SetCurrentLayer(layer);
                    firstTimeRound = false;
                }

                dimension.Draw(output, _wmfPath);
            }

            if (!firstTimeRound)
            {
                output.SetCurrentLayer(previousLayer);
            }

            return !firstTimeRound;
        }

        /// <summary>
        /// Draws the diagram into the given output
        /// </summary>
        private bool DrawToOutput(OutputContext output)
        {
            // Painting order is the order of the blocks below. Leader lines come first so that the
            // dimensions drawn later sit over them, and CAD objects, internal dimensions and
            // interior labels come last. The method always returns true.
            output.ViewType = _viewType;

            // Pre-draw
            if (_options.ShowLeaderLines)
            {
                DrawDimensionListLeaderLines(output, LayerType.Dimensions, _topTruncatedAreaDimensions);
                DrawDimensionListLeaderLines(output, LayerType.Dimensions, _topHorizontalDimensions);
                DrawDimensionListLeaderLines(output, LayerType.Dimensions, _bottomHorizontalDimensions);
                DrawDimensionListLeaderLines(output, LayerType.Dimensions, _leftVerticalDimensions);
                DrawDimensionListLeaderLines(output, LayerType.Dimensions, _rightVerticalDimensions);
                DrawDimensionListLeaderLines(output, LayerType.Dimensions, _topRakedDimensions);
                DrawDimensionListLeaderLines(output, LayerType.Dimensions, _bottomRakedDimensions);
            }

            // The overlap pruning runs only when user dimensions are shown but not all of them are
            // forced. It removes dimensions from _userInternalDimensions itself, so the pruning
            // lasts beyond this call.
            if (_options.ShowUserDim && !_options.ShowAllUserDims && _userInternalDimensions.Count > 0)
            {
                // Removed but if there is an overlap remove the dimension that is 'furthest' away from the left or bottom of the diagram
                bool hasErased;
                // After each removal both loops restart, because RemoveAt shifts the later
                // indexes. The loop stops once a full pass finds no overlapping pair. For example,
                // with A, B and C where only A and B overlap, the pass at indexes 0 and 1 removes
                // B, and the next pass over A and C finds nothing.
                do
                {
                    hasErased = false;
                    for (var dimensionIndex1 = 0; dimensionIndex1 < _userInternalDimensions.Count; dimensionIndex1++)
                    {
                        for (var dimensionIndex2 = 0; dimensionIndex2 < _userInternalDimensions.Count; dimensionIndex2++)
                        {
                            if (dimensionIndex1 != dimensionIndex2)
                            {
                                Dimension dimension1 = _userInternalDimensions[dimensionIndex1];
                                Dimension dimension2 = _userInternalDimensions[dimensionIndex2];

                                if (dimension1.HasOverlap(dimension2))
                                {
                                    // Erase dimension with the highest value
                                    _userInternalDimensions.RemoveAt(dimensionIndex2);
                                    // The removed dimension is always the one at the inner index.
                                    // When that index is lower than the outer one, the earlier
                                    // entry in the list is the one removed.
                                    hasErased = true;
                                    break;
                                }
                            }
                        }
                        if (hasErased)
                        {
                            break;
                        }
                    }
                } while (hasErased);
            }

            if (_options.ShowMembers)
            {
                LayerType prv = output.SetCurrentLayer(LayerType.Members);
                this._mainShape.UpdateStrongbackBlockDrawStatus(_options.ShowStrongbackBlocks);
                // The first Draw result decides whether stack names are drawn again at the end of
                // this block. That extra pass runs only when the result exceeds 1, so the names
                // end up over the scabs drawn in between.
                var liveHgt = _mainShape.Draw(output, _showPartId, false);

                if (_options.ShowFrontScabs)
                {
                    // Front scabs use 1 and back scabs use -1 as the second argument, each in its
                    // own Draw call after the main members.
                    _mainShape.Draw(output, 1, _showPartId);
                }

                if (_options.ShowBackScabs)
                {
                    _mainShape.Draw(output, -1, _showPartId);
                }

                // Draw the stack names over the top, again for sorting draw order problems
                if (liveHgt > 1)
                {
                    _mainShape.Draw(output, _showPartId, false, true);
                }

                output.SetCurrentLayer(prv);
            }

            // Both side views share a black timber pen and a null brush. The pen is swapped for
            // the null pen afterwards, and there is no layer change here.
            if (_horizontalViewDrawingItems.Count > 0 || _verticalViewDrawingItems.Count > 0)
            {
                output.SelectPen(PenList.Timber, Colour.Black);
                output.SelectStockObject(StockObject.NullBrush);

                if (_horizontalViewDrawingItems.Count > 0)
                {
                    // The gap option is in points. It is converted to logical units and then to
                    // world units for this output, so the same option gives the same printed gap
                    // at any scale.
                    double gap = OutputContext.ConvertPointsToLogicalUnits(_options.HorizontalViewGap);
                    double gapInWorldUnits = output.ConvertLogicalUnitsToEffectiveWorldUnits(gap);
                    // The horizontal view is shifted along +Y by the gap plus
                    // _horizontalViewDimensionOffset, while the vertical view below is shifted
                    // along -X by its gap alone.
                    Vector2 viewOffset = new Vector2(0.0, gapInWorldUnits + _horizontalViewDimensionOffset);
                    foreach (var item in _horizontalViewDrawingItems)
                    {
                        item.Draw(output, viewOffset);
                    }
                }

                if (_verticalViewDrawingItems.Count > 0)
                {
                    double gap = OutputContext.ConvertPointsToLogicalUnits(_options.VerticalViewGap);
                    double gapInWorldUnits = output.ConvertLogicalUnitsToEffectiveWorldUnits(gap);
                    Vector2 viewOffset = new Vector2(-gapInWorldUnits, 0.0);
                    foreach (var item in _verticalViewDrawingItems)
                    {
                        item.Draw(output, viewOffset);
                    }
                }

                output.SelectStockObject(StockObject.NullPen);
            }

            if (_options.ShowAccidents)
            {
                LayerType curr = output.SetCurrentLayer(LayerType.Accidents);
                _mainShape.DrawAccidents(output,
                    _options.AccidentColour,
                    Colour.Black);
                output.SetCurrentLayer(curr);
            }

            if (_options.ShowPhysicalBearings && _bearings.Count > 0)
            {
                LayerType curr = output.SetCurrentLayer(LayerType.Bearings);

                // First do the big bearings if we have them.
                foreach (var bearingData in _bearings)
                {
                    if (bearingData.IsBig)
                    {
                        bearingData.Draw(output);
                    }
                }

                // Now do the rest.
                foreach (var bearingData in _bearings)
                {
                    if (! bearingData.IsBig)
                    {
                        bearingData.Draw(output);
                    }
                }

                output.SetCurrentLayer(curr);
            }

            if (_options.ShowGableOutline)
            {
                LayerType prv = output.SetCurrentLayer(LayerType.Outline);
                _mainShape.DrawOutline(output);
                output.SetCurrentLayer(prv);
            }

            if (_showMemberText)
            {
                LayerType curr = output.SetCurrentLayer(LayerType.MemberLabels);
                if (IsPlanDiagram)
                {
                    // Plan member text is calculated only when a specific plan layer is selected
                    // or exactly one plan layer exists. A null _planLayers counts as zero layers.
                    // DrawMemberText still runs either way.
                    if (_showPlanLayer != PlanLayerSelection.All || (_planLayers?.Count ?? 0) == 1)
                    {
                        _mainShape.CalculatePlanMemberText(output);
                    }
                }
                else
                {
                    _mainShape.CalculateMemberText(output, false, _options.SuppressStackMemberText);
                }

                // The return value is ignored, so labelsStyleOverride is whatever
                // TryGetStyleOverride leaves in the out variable when no override exists.
                _options.TryGetStyleOverride(MemberLabelsStyleOverrideName, out var labelsStyleOverride);
                _mainShape.DrawMemberText(output, labelsStyleOverride, _options.ColourParser);

                output.SetCurrentLayer(curr);
            }

            if (_options.ShowJackVariants)
            {
                LayerType prv = output.SetCurrentLayer(LayerType.JackVariants);
                // Jack variants reuse CalculateMemberText with true as the second argument, on
                // their own layer. No separate draw call follows.
                _mainShape.CalculateMemberText(output, true, _options.SuppressStackMemberText);
                output.SetCurrentLayer(prv);
            }

            DrawDimensionList(output, LayerType.Dimensions, _topTruncatedAreaDimensions);
            DrawDimensionList(output, LayerType.Dimensions, _topHorizontalDimensions);
            DrawDimensionList(output, LayerType.Dimensions, _bottomHorizontalDimensions);
            DrawDimensionList(output, LayerType.Dimensions, _leftVerticalDimensions);
            DrawDimensionList(output, LayerType.Dimensions, _rightVerticalDimensions);
            DrawDimensionList(output, LayerType.Dimensions, _topRakedDimensions);
            DrawDimensionList(output, LayerType.Dimensions, _bottomRakedDimensions);
            // User internal dimensions are drawn when any of these four options is on, not only
            // ShowUserDim. Any pruning done above applies here too.
            if (_options.ShowUserDim || _options.ShowCrossDimension ||
                _options.ShowTrimmedRoomWidth || _options.ShowStackDimensions)
            {
                DrawDimensionList(output, LayerType.Dimensions, _userInternalDimensions);
            }
            
            if (_options.ShowHangers && !_hangerData.IsEmpty)
            {
                LayerType prv = output.SetCurrentLayer(LayerType.Hangers);
                _hangerData.DrawHangers(output);
                output.SetCurrentLayer(prv);
            }
            
            // The jig layer is entered if either the reference point is shown or jig points exist
            // and are shown. Each item is then checked again separately inside.
            if (_options.ShowJigReferencePoint || (_options.ShowJigPoints && _jigPoints.Count > 0))
            {
                LayerType prv = output.SetCurrentLayer(LayerType.JigPoints);

                if (_options.ShowJigReferencePoint)
                {
                    _mainShape.DrawJigReferencePoint(output);
                }

                if (_options.ShowJigPoints)
                {
                    foreach (var jig in _jigPoints)
                    {
                        jig.Draw(output);
                    }
                }

                output.SetCurrentLayer(prv);
            }
            
            /// Loops through all bracings, filters by type and color depending on OUTPUT OPTION and draws them.
            if (_bracings.Count > 0)
            {
                if (_options.ShowWebBracing)
                {
                    LayerType curr = output.SetCurrentLayer(LayerType.WebBracing);
                    foreach (var brace in _bracings)
                    {
                        // The brace's own colour is swapped for the top-chord bracing colour just
                        // for this Draw call and then put back, so the other filters below see the
                        // original colour. The same swap is used in the next block.
                        if (brace.BraceType == BraceStyle.WebBracing ||
                            brace.BraceType == BraceStyle.BCContinuousReturnContinuousReturnBracing)
                        {
                            Colour tempColour = brace.BraceColour;
                            brace.BraceColour = _options.TopChordBracingColour;
                            brace.Draw(output, _mainShape, LayerType.WebBracing);
                            brace.BraceColour = tempColour;
                        }
                    }
                    output.SetCurrentLayer(curr);
                }

                if (_options.ShowWebBracingA)
                {
                    LayerType curr = output.SetCurrentLayer(LayerType.WebBracing);
                    foreach (var brace in _bracings)
                    {
                        if (brace.BraceType == BraceStyle.BracePattern7TCContinuousReturnBracing)
                        {
                            Colour tempColour = brace.BraceColour;
                            brace.BraceColour = _options.TopChordBracingColour;
                            brace.Draw(output, _mainShape, LayerType.WebBracing);
                            brace.BraceColour = tempColour;
                        }
                        else if (brace.BraceType == BraceStyle.L5L7BraceLWContinueBracing)
                        {
                            brace.Draw(output, _mainShape, LayerType.WebBracing);
                        }
                    }
                    output.SetCurrentLayer(curr);
                }

                if (_options.ShowPurlins) //draw type 12-Purlin (Purlin)
                {
                    LayerType curr = output.SetCurrentLayer(LayerType.WebBracing);
                    foreach (var brace in _bracings)
                    {
                        if (brace.BraceType == BraceStyle.RafterTop2xDouble)
                        {
                            brace.Draw(output, _mainShape, LayerType.WebBracing);
                        }
                    }
                    output.SetCurrentLayer(curr);
                }

                if (_options.ShowTBrace) //draw type 13-T-Brace
                {
                    LayerType curr = output.SetCurrentLayer(LayerType.WebBracing);
                    foreach (var brace in _bracings)
                    {
                        if (brace.BraceType == BraceStyle.TReinforcingMember)
                        {
                            brace.Draw(output, _mainShape, LayerType.WebBracing);
                        }
                    }
                    output.SetCurrentLayer(curr);
                }

                if (_options.ShowTCBracing) //draw type 1-BCContinuousReturnBracing and 8-BCContinuousContinuousBracing(TC Brace)
                {
                    LayerType curr = output.SetCurrentLayer(LayerType.WebBracing);
                    foreach (var brace in _bracings)
                    {
                        if (brace.BraceType == BraceStyle.Brace1 ||
                            brace.BraceType == BraceStyle.BCContinuousContinuousBracing)
                        {
                            brace.Draw(output, _mainShape, LayerType.WebBracing);
                        }
                    }
                    output.SetCurrentLayer(curr);
                }

                if (_options.ShowTCBracingA)
                {
                    LayerType curr = output.SetCurrentLayer(LayerType.WebBracing);
                    foreach (var brace in _bracings)
                    {
                        if (brace.BraceType == BraceStyle.BracePattern3TCReturnBracing)
                        {
                            brace.Draw(output, _mainShape, LayerType.WebBracing);
                        }
                    }
                    output.SetCurrentLayer(curr);
                }

                if (_options.ShowBCBracing) //draw type 2-Baseplate,7PWCONTConnection,9-BCContinuousNoReturnBracing(BCBrace)
                {
                    LayerType curr = output.SetCurrentLayer(LayerType.WebBracing);
                    foreach (var brace in _bracings)
                    {
                        if (brace.BraceType == BraceStyle.Baseplate ||
                            brace.BraceType == BraceStyle.PWContConnection ||
                            brace.BraceType == BraceStyle.BCBContinuousNoReturnBracing)
                        {
                            brace.Draw(output, _mainShape, LayerType.WebBracing);
                        }
                    }
                    output.SetCurrentLayer(curr);
                }

                if (_options.ShowBCBracingA)
                {
                    LayerType curr = output.SetCurrentLayer(LayerType.WebBracing);
                    foreach (var brace in _bracings)
                    {
                        if (brace.BraceType == BraceStyle.TCContinuousReturnBracing)
                        {
                            brace.Draw(output, _mainShape, LayerType.WebBracing);
                        }
                    }
                    output.SetCurrentLayer(curr);
                }

                if (_options.ShowChevronBracing) //draw type 10-Chevron
                {
                    LayerType curr = output.SetCurrentLayer(LayerType.ChevronBracing);
                    foreach (var brace in _bracings)
                    {
                        // Besides Chevron braces, any brace marked IsRakedBraceAdded is drawn here
                        // unless it is a TReinforcingMember, whatever its own brace type.
                        if (brace.BraceType == BraceStyle.Chevron ||
                            (brace.IsRakedBraceAdded && brace.BraceType != BraceStyle.TReinforcingMember))
                        {
                            brace.Draw(output, _mainShape, LayerType.ChevronBracing);
                        }
                    }
                    output.SetCurrentLayer(curr);
                }

                if (_options.ShowRafterBracing) //draw type 11-TC1Way (Rafter Bracing)
                {
                    LayerType curr = output.SetCurrentLayer(LayerType.RafterBracing);
                    foreach (var brace in _bracings)
                    {
                        if (brace.BraceType == BraceStyle.TCVertLine)
                        {
                            // When default rafter bracing is hidden, only braces whose
                            // AssociatedMemberId equals "-", compared ignoring case, are drawn.
                            // Otherwise every TCVertLine brace is drawn.
                            if (_hideDefaultRafterBracing &&
                                    string.Compare(brace.AssociatedMemberId,
                                                   "-",
                                                   StringComparison.CurrentCultureIgnoreCase) == 0)
                            {
                                brace.Draw(output, _mainShape, LayerType.RafterBracing);
                            }
                            else if (! _hideDefaultRafterBracing)
                            {
                                brace.Draw(output, _mainShape, LayerType.RafterBracing);
                            }
                        }
                    }
                    output.SetCurrentLayer(curr);
                }
            }

            /// Loops through all Boards (TPIBoard, EWPlywoodSheet or one of the other plywood sheet types)
            if (_options.ShowBoards && _plates.Count > 0)
            {
                LayerType curr = output.SetCurrentLayer(LayerType.Boards);
                // Board plates receive their display settings immediately before drawing.
                // Non-board plates are handled in the following block on the Plates layer.
                foreach (Plate plate in _plates)
                {
                    if (plate.IsBoard)
                    {
                        plate.UpdateExternalColour(_options.ExternalPlateColour);
                        plate.UpdateShowTeeth(_options.ShowPlateTeeth);
                        plate.UpdateShowGrid(_options.ShowPlateGrid, _options.PlateGridSpacing);
                        plate.ShowHighestCSILine = _options.DrawHighestCSILine;

                        plate.Draw(output);
                    }
                }

                output.SetCurrentLayer(curr);
            }

            if (_plates.Count > 0)
            {
                LayerType curr = output.SetCurrentLayer(LayerType.Plates);
                foreach (Plate plate in _plates)
                {
                    // For non-board plates, ShowPlates controls only the plate body. The
                    // offset-origin flag, the blowup style and the joint reference point are
                    // applied even when plates are hidden.
                    if (! plate.IsBoard)
                    {
                        if (_options.ShowPlates)
                        {
                            plate.UpdateExternalColour(_options.ExternalPlateColour, _options.NonStructuralExternalPlateColour);
                            plate.UpdateShowTeeth(_options.ShowPlateTeeth);
                            // Plan diagrams skip the grid and highest-CSI settings, so those
                            // plates keep whatever values they held before.
                            if (! IsPlanDiagram)
                            {
                                plate.UpdateShowGrid(_options.ShowPlateGrid, _options.PlateGridSpacing);
                                plate.UpdateHighestCSIShearLineColour(_options.HighestCSIShearLineColour);
                                plate.ShowHighestCSILine = _options.DrawHighestCSILine;
                            }

                            plate.Draw(output);
                        }

                        plate.UpdateShowOffsetOrigin(_options.ShowOffsetOrigins);
                        plate.InitialiseBlowupNodeStyle(_options.BlowupNodeSymbol, _options.BlowupNodeSize, _options.PlateReferencePointLineColour);
                        Vector2 p;
                        // Reference points are drawn only when the plate's joint point can be
                        // found on the main shape. The plate's own offset origin is drawn only
                        // inside that case.
                        if (_mainShape.TryFindJointPoint(plate.JointId, JointPoint.Destination, out p))
                        {
                            plate.DrawReferencePoint(output, p, _options.OffsetJointRefSymbol, _options.OffsetJointRefSize,
                                _options.JointReferencePointLineColour, _options.JointReferencePointFillColour);

                            if (_options.ShowOffsetOrigins)
                            {
                                plate.DrawReferencePoint(output, plate.ReferencePoint, _options.PlateReferencePointFillColour);
                            }
                        }
                    }
                }
                output.SetCurrentLayer(curr);
            }

            if (_options.ShowOffsetDim)
            {
                DrawDimensionList(output, LayerType.Dimensions, _offsetDimensions);
            }

            if (_options.ShowAnalog)
            {
                LayerType curr = output.SetCurrentLayer(LayerType.Analogs);
                _analog.Draw(output);
                output.SetCurrentLayer(curr);
            }

            if (_options.ShowPlywoodSheet && _plywoodSheets.Count > 0)
            {
                LayerType curr = output.SetCurrentLayer(LayerType.Plywood);
                foreach (var item in _plywoodSheets)
                {
                    item.Draw(output);
                }
                output.SetCurrentLayer(curr);
            }

            if (_annotations.Count > 0)
            {
                LayerType curr = output.SetCurrentLayer(LayerType.Annotations);
                Annotation.DrawAnnotationsByType(output,
                    _annotations, _options.ShowAnnotations,
                    _options.ShowWallAnnotations,
                    _options.ShowTankAnnotation,
                    _options.ShowLeaderLineAnnotations);

                if (_options.ShowAtticRoomAnnotation)
                {
                    _atticRoomAnnotation.Draw(output);
                }

                output.SetCurrentLayer(curr);
            }

            // User annotations are always drawn, with only the first category flag set. This
            // happens outside any layer switch, on whatever layer is current at this point.
            Annotation.DrawAnnotationsByType(output, _userAnnotations, true, false, false, false);

            if (_options.ShowScrewNumbers)
            {
                LayerType curr = output.SetCurrentLayer(LayerType.ScrewValues);
                _mainShape.DrawScrews(output, _options.CircleScrewValues, _setScaleInWorldUnits);
                output.SetCurrentLayer(curr);
            }

            if (_options.ShowScabConnections)
            {
                LayerType curr = output.SetCurrentLayer(LayerType.ScabConnections);
                _mainShape.DrawScabConnections(output);
                output.SetCurrentLayer(curr);
            }

            if (_options.ShowMomentConnections)
            {
                LayerType curr = output.SetCurrentLayer(LayerType.MomentConnections);
                _mainShape.DrawMomentConnection(output);
                output.SetCurrentLayer(curr);
            }

            if (_options.ShowNailConnections)
            {
                LayerType curr = output.SetCurrentLayer(LayerType.NailConnections);
                _mainShape.DrawNailConnections(output);
                output.SetCurrentLayer(curr);
            }

            if (_jigTable != null)
            {
                Vector2 p;
                // The margins default to 0 when the shape has no top or bottom extreme point. When
                // found, they are the Y values of those points.
                double topPuckMargin = 0;
                double bottomPuckMargin = 0;

                if (this.FindExtremePoint(Diagram.ExternalPoint.Top, Diagram.ExternalPoint.Shape, out p))
                {
                    topPuckMargin = p.Y;
                }
                if (this.FindExtremePoint(Diagram.ExternalPoint.Bottom, Diagram.ExternalPoint.Shape, out p))
                {
                    bottomPuckMargin = p.Y;
                }

                if (_options.ShowJigPuckRails)
                {
                    _jigTable.DrawRails(output, _options, topPuckMargin, bottomPuckMargin);

                    // Jig pucks are drawn only together with their rails. Ejectors depend on their
                    // own option alone.
                    if (_options.ShowJigPucks)
                    {
                        _jigTable.DrawJigPucks(output, _options);
                    }
                }

                if (_options.ShowJigPuckEjectors)
                {
                    _jigTable.DrawEjectors(output, _options, topPuckMargin, bottomPuckMargin, _options.ShowJigPuckEjectorLabels);
                }
            }

            /// Loops through all CAD objects and draws them.
            if (_options.ShowCadObjects)
            {
                foreach (var cadLine in _cadLines)
                {
                    cadLine.Draw(output);
                }

                foreach (var cadRectangles in _cadRectangles)
                {
                    cadRectangles.Draw(output);
                }

                foreach (var cadCircles in _cadCircles)
                {
                    cadCircles.Draw(output);
                }

                foreach (var cadAnnotation in _cadAnnotations)
                {
                    cadAnnotation.Draw(output);
                }
            }

            /// Draws the Dimensions and labels
            DrawDimensionList(output, LayerType.Dimensions, _internalDimensions);

            foreach (var label in _interiorLabels)
            {
                label.Draw(output);
            }

            return true;
        }

        /// <summary>
        /// Returns true only when the diagram is symmetric and the options ask for the symmetric
        /// enlargement.
        /// </summary>
        private bool ShowSymmetricEnlargement()
        {
            return _isSymmetric && _options.DrawSymmetricEnlargement;
        }
    }
}
