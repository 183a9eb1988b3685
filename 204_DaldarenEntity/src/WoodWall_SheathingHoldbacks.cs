/*
 * Builds the bottom plate view pieces of a wood wall: holdback labels beyond each sheathed end,
 * tick dimension lines and text measured from an origin on the bottom plate, primitives gathered
 * from child components, and in-place mirroring of a finished primitive group about a horizontal
 * line. Holdbacks come from how far the sheathing start and end lie from the wall start and end,
 * plus configured end gaps. When the wall starts at its right end, label positions are reflected
 * about the wall elevation's centre, and start and end swap sides. ResolveBPDimensionCollisions
 * moves the text end points of the dimension data that AddBottomPlateViewDimensionPrimitives then
 * draws, so running it first keeps neighbouring texts apart. GetBottomPlateViewPoly briefly alters
 * the wall segments and restores them before returning.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;
using TJS = Daldaren.Shared.DisplayProperties.TextJustificationStyles;

namespace Daldaren.Entity
{
    internal partial class WoodWall : CommonWall, IWoodWall
    {
        #region Fields

        /// <summary>
        /// Rightmost edge of the sheet members that are not parented by a material layer. For
        /// example, two such sheets with right edges 100 and 120 give 120. Falls back to WallEnd
        /// when there are no sheet members or when every one sits under a material layer, because
        /// zoneRight would still hold float.MinValue in both cases.
        /// </summary>
        private float SheathingEnd
        {
            get
            {
                float zoneRight = float.MinValue;
                var sheetMembers = Entities.Filter<ISheetMember>(true);
                // Stays true only while every sheet member seen so far belongs to an
                // IMaterialLayer; the first member that does not clears it.
                var BPVIntersectedSheaths = true;
                foreach (ISheetMember zone in sheetMembers)
                {
                    if (!(zone.Parent is IMaterialLayer))
                    {
                        BPVIntersectedSheaths = false;
                        var right = zone.SheetPolygon.Right();
                        if (right > zoneRight)
                        {
                            zoneRight = right;
                        }
                    }
                }
                if (!sheetMembers.Any() || BPVIntersectedSheaths)
                {
                    return WallEnd;
                }
                else
                {
                    return zoneRight;
                }
            }
        }

        /// <summary>
        /// Wall start minus sheathing start, plus the start gap. Example: wall start 0, sheathing
        /// start -2 and gap 0.5 give 2.5. Zero or negative results mean the sheathing plus gap does
        /// not run past the start.
        /// </summary>
        private float StartHoldback
        {
            get
            {
                return WallStart - SheathingStart + Properties.StartEndGap;
            }
        }

        /// <summary>
        /// Mirror of StartHoldback for the far end. Example: wall end 100, sheathing end 101 and
        /// gap 0 give 1.
        /// </summary>
        private float EndHoldback
        {
            get
            {
                return SheathingEnd - WallEnd + Properties.EndEndGap;
            }
        }
        #endregion

        /// <summary>
        /// Adds exactly two holdback labels, one at each end, and only when the wall contains a
        /// sheet member. Each label sits one tolerance beyond whichever is further out: the passed
        /// left or right bound, or the chosen sheathing or wall end.
        /// </summary>
        private void AddSheathingHoldbacksAndFlyoffPrimitives(GroupPrimitive gpBottomPlateView, Polygon4 btmPlateFabricatedPoly, float left, float right)
        {
            if (Entities.Contains(typeof(ISheetMember), true))
            {
                var sheathingStart = SheathingStart;
                var sheathingEnd = SheathingEnd;
                var wallStart = WallStart;
                var wallEnd = WallEnd;
                // A positive holdback selects the sheathing coordinate for placement, otherwise
                // the wall coordinate. The end gap is part of the holdback, so this follows the
                // gap-adjusted value, not just the raw edge positions.
                var startVal = StartHoldback > 0 ? sheathingStart : wallStart;
                var endVal = EndHoldback > 0 ? sheathingEnd : wallEnd;

                if (StartsAtRightEnd)  // mirror
                {
                    var wallPoly = GetWallElevPolygon(0);
                    // Midpoint of the elevation polygon's horizontal extent; a point x reflects to
                    // 2m - x. Example: extent 0 to 200 gives m = 100, so an end value of 210 maps
                    // to -10.
                    var mirroringLine = 0.5F * (wallPoly.Left() + wallPoly.Right());

                    // After reflection the end lies on the left, so the left label carries
                    // EndHoldback and the right label StartHoldback, the reverse of the unmirrored
                    // branch.
                    var leftSheathingLocation = Math.Min(left, (2 * mirroringLine) - endVal) - Units.TolThreeHalfInchToInternal;
                    var rightSheathingLocation = Math.Max(right, (2 * mirroringLine) - startVal) + Units.TolThreeHalfInchToInternal;
                    // In the mirrored case the labels sit at the plate top plus the wall
                    // thickness; the unmirrored branch uses the plate top alone.
                    var y = btmPlateFabricatedPoly.Top() + Thickness;

                    AddSheathingHoldbacksAndFlyoffPrimitive(leftSheathingLocation, EndHoldback, true, y, gpBottomPlateView);
                    AddSheathingHoldbacksAndFlyoffPrimitive(rightSheathingLocation, StartHoldback, false, y, gpBottomPlateView);
                }
                else
                {
                    var leftSheathingLocation = Math.Min(left, startVal) - Units.TolThreeHalfInchToInternal;
                    var rightSheathingLocation = Math.Max(right, endVal) + Units.TolThreeHalfInchToInternal;
                    var y = btmPlateFabricatedPoly.Top();

                    AddSheathingHoldbacksAndFlyoffPrimitive(leftSheathingLocation, StartHoldback, true, y, gpBottomPlateView);
                    AddSheathingHoldbacksAndFlyoffPrimitive(rightSheathingLocation, EndHoldback, false, y, gpBottomPlateView);
                }
            }
        }

        /// <summary>
        /// Builds one holdback label at (location, y). The text is empty when material layers
        /// exist. Otherwise it is chosen by the sign of the holdback against the distance
        /// tolerance: inside text with the value, outside text with the magnitude, or flush text
        /// when within tolerance. Left labels shift left by their full width and are right-aligned
        /// so they end at location, while right labels start there. Both shift by half their
        /// height, centring them vertically on y.
        /// </summary>
        private void AddSheathingHoldbacksAndFlyoffPrimitive(float location, float holdback, bool left, float y, GroupPrimitive gp)
        {
            var maskDimLines = DrawingMaskCache.HeaderLabelsColor;
            var maskDim = DrawingMaskCache.BPVDimensionsSwitch;
            var holdbackLabelSettingsType = DimensionUtilities.GetDimensionLabelSettingsType(DimensionFormat.Tick, ViewType.BottomPlateView, LabelSettingCategory.Holdback);
            var textStyle = ContainingJob.CreatePropertiesFromType(holdbackLabelSettingsType) as ILabelSettings;
            var font = textStyle.ContainedProps.Font;
            string holdbackLabel;

            if (Properties.MaterialLayersPropertiesList.Any())
            {
                holdbackLabel = string.Empty;
            }
            else if (holdback > Units.ToleranceDistance)
            {
                holdbackLabel = Strings.Text(Strings.ID.holdback_inside_label_text);
                holdbackLabel += UnitsFactory.DefaultInstance.InternalToDisplayString(holdback, Units.Type.Distance, true);
            }
            else if (holdback < -Units.ToleranceDistance)
            {
                holdbackLabel = Strings.Text(Strings.ID.holdback_outside_label_text);
                holdbackLabel += UnitsFactory.DefaultInstance.InternalToDisplayString(-holdback, Units.Type.Distance, true);
            }
            else
            {
                holdbackLabel = Strings.Text(Strings.ID.holdback_flush_label_text);
            }

            var label = new TextString(maskDim, font.Size, new PointF(location, y), holdbackLabel);
            label.UnitsType = TextString.OutputUnits.system;
            label.DrawOrderHint = Primitive.DrawingOrderHint.Label;
            label.FontFamily = font.Name;
            label.ColorMask = maskDimLines;
            label.AutoOrient = true;
            if (left)
            {
                label.AdjustLocation(new FPoint(-label.TextSize.Width, -0.5f * label.TextSize.Height));
                label.HorizontalAlignment = TJS.Right;
            }
            else
            {
                label.AdjustLocation(new FPoint(0, -0.5f * label.TextSize.Height));
                label.HorizontalAlignment = TJS.Left;
            }
            gp.Primitives.Add(label);
        }

        /// <summary>
        /// Picks the origin for bottom plate dimensions from two corners at one end of the plate.
        /// The measure-from setting chooses the end, and StartsAtRightEnd swaps which corner counts
        /// as top. Corner-to-corner measuring, or a vertical end edge within tolerance, uses topPt.
        /// Otherwise outside-to-outside takes the corner farther from the plate centre, and
        /// inside-to-inside takes the nearer one. Example: centre X 50, topPt X 0, bottomPt X 2:
        /// outside picks topPt (50 against 48), inside picks bottomPt.
        /// </summary>
        private FPoint FindOriginPoint(Polygon4 bottomPlatePoly)
        {
            FPoint originPoint, topPt, bottomPt;

            switch (AutoDimensionProps.NonSlopedPanelMeasureFrom)
            {
                case LeftOrRight.RightEnd:
                    // with views opposite of CP wall must dim from the other end so views are consistent
                    if (StartsAtRightEnd)
                    {
                        topPt = bottomPlatePoly.TopLeft();
                        bottomPt = bottomPlatePoly.BottomLeft();
                    }
                    else
                    {
                        topPt = bottomPlatePoly.BottomLeft();
                        bottomPt = bottomPlatePoly.TopLeft();
                    }
                    break;
                case LeftOrRight.LeftEnd:
                default:
                    if (StartsAtRightEnd)
                    {
                        topPt = bottomPlatePoly.TopRight();
                        bottomPt = bottomPlatePoly.BottomRight();
                    }
                    else
                    {
                        topPt = bottomPlatePoly.BottomRight();
                        bottomPt = bottomPlatePoly.TopRight();
                    }
                    break;
            }

            if (AutoDimensionProps.MeasurementStartPoint == MeasurementReference.CornerToCorner || 
                Math.Abs(topPt.X - bottomPt.X) < Units.ToleranceDistance)
            {
                originPoint = topPt;
            }
            else
            {
                var centerX = bottomPlatePoly.Centre().X;
                var topPtDist = Math.Abs(centerX - topPt.X);
                var bottomPtDist = Math.Abs(centerX - bottomPt.X);

                if (AutoDimensionProps.MeasurementStartPoint == MeasurementReference.OutsideToOutside)
                {
                    if (topPtDist > bottomPtDist)
                    {
                        originPoint = topPt;
                    }
                    else
                    {
                        originPoint = bottomPt;
                    }
                }
                else //insideToInside
                {
                    // this is backwards on purpose.  this is an inside to inside measure.  The inside points are the opposite points being considered.
                    if (topPtDist > bottomPtDist)
                    {
                        originPoint = bottomPt;
                    }
                    else
                    {
                        originPoint = topPt;
                    }
                }
            }

            // Only the chosen X survives; Y is always pinned to the plate bottom.
            originPoint = new FPoint(originPoint.X, bottomPlatePoly.Bottom());

            return originPoint;
        }

        /// <summary>
        /// True when the convex hull of the connection's world intersection, built with the given
        /// tolerance, has fewer than two points, meaning the contact has collapsed to a single
        /// point or nothing.
        /// </summary>
        private bool IsConnectionAreaLessThanTolerance(ConnectionObject co, float tolerance)
        {
            var retVal = false;
            if (new PolygonN(co.WorldIntersectionObject().ConvexHull(tolerance, false)).NumPoints < 2)
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Sum of the view start height, the label offset adjustment and the caller's offset.
        /// </summary>
        public float GetOffsetFromBottomPlateViewHeight(float zOffset)
        {
            return GetBottomPlateViewStartHeight() + BottomPlateViewLabelOffsetAdjustment + zOffset;
        }

        /// <summary>
        /// Draws a caller-owned label at (x, y) for the bottom plate view without leaving changes
        /// behind. It sets zero angle, the given justification, an empty design tag and the bottom
        /// plate label mask, then draws with the elevation view type. Afterwards it restores every
        /// altered property.
        /// </summary>
        public PrimitiveBuffer GetLabelBottomPlateViewDrawingBuffer(ILabel someLabel, float x, float y, LabelProperties.VJustification vJust, LabelProperties.HJustification hJust, DrawingBufferArgs args)
        {
            Label label = someLabel as Label;
            PointF oldLocation = label.Location;
            PointF oldAnchor = label.Anchor;
            LabelProperties.HJustification oldHJust = label.HJust;
            LabelProperties.VJustification oldVJust = label.VJust;
            float oldAngle = label.TextAngle;
            var oldTag = label.DesignTag;
            var oldMask = label.Mask;

            label.Location = new PointF(x, y);
            label.TextAngle = 0;
            label.HJust = hJust;
            label.VJust = vJust;
            label.DesignTag = string.Empty;
            // Leader starts move to the new location and ends are recomputed after them, so the
            // buffer's leaders follow the temporary position.
            label.UpdateLeaderStartLocs(new PointF(x, y));
            label.UpdateLeaderEndLocs();
            label.Mask = DrawingMaskCache.BottomPlateViewPanelLabels;
            PrimitiveBuffer lineBuffer = label.GetDrawingBuffer(ViewType.ElevationView, args);
            label.Location = oldLocation;
            label.TextAngle = oldAngle;
            label.HJust = oldHJust;
            label.VJust = oldVJust;
            label.DesignTag = oldTag;
            // Leader starts go back to the saved anchor rather than the saved location, and the
            // ends are recomputed again from there.
            label.UpdateLeaderStartLocs(oldAnchor);
            label.UpdateLeaderEndLocs();
            label.Mask = oldMask;
            return lineBuffer;
        }

        private void MirrorBottomPlateView(GroupPrimitive gpBottomPlateView, float y)
        {
            RecursivelyMirrorBottomPlateView(gpBottomPlateView, y);
        }

        /// <summary>
        /// Walks the group depth-first, mirroring polylines, lines and text in place and recursing
        /// into nested groups. Any other primitive type, such as point primitives, keeps its
        /// position.
        /// </summary>
        private void RecursivelyMirrorBottomPlateView(GroupPrimitive gp, float y)
        {
            foreach (var p in gp.Primitives)
            {
                if (p is PolyLine)
                {
                    var poly = p as PolyLine;
                    MirrorPolyLineAboutY(poly, y);
                }
                else if (p is Line)
                {
                    var line = p as Line;
                    MirrorLineAboutY(line, y);
                }
                else if (p is TextString)
                {
                    var text = p as TextString;
                    MirrorTextAboutY(text, y);
                }
                else if (p is GroupPrimitive)
                {
                    var subGp = p as GroupPrimitive;
                    RecursivelyMirrorBottomPlateView(subGp, y);
                }
            }
        }

        /// <summary>
        /// Reflects each vertex about the horizontal line at y using y' = 2y - y0. Example: with y
        /// 10, a point at 4 moves to 16; X is untouched.
        /// </summary>
        private void MirrorPolyLineAboutY(PolyLine poly, float y)
        {
            for (var i = 0; i < poly.Points.Length; i++)
            {
                poly.Points[i].Y = 2 * y - poly.Points[i].Y;
            }
        }

        /// <summary>
        /// Both ends are read into locals, reflected, and written back through the setters so the
        /// line itself receives the change.
        /// </summary>
        private void MirrorLineAboutY(Line line, float y)
        {
            var start = line.Start;
            var end = line.End;
            start.Y = 2 * y - start.Y;
            end.Y = 2 * y - end.Y;
            line.Start = start;
            line.End = end;
        }

        /// <summary>
        /// Text goes through a mirror transform about the horizontal line at y, leaving its
        /// placement and orientation to GeometricTransform instead of editing a coordinate.
        /// </summary>
        private void MirrorTextAboutY(TextString text, float y)
        {
            Transform transform = new Transform();
            transform.Mirror(new FPoint(0, y).HorizontalLine());
            text.GeometricTransform(transform);
        }

        /// <summary>
        /// Collects bottom plate primitives from every child that is a wood wall component other
        /// than a top plate, or that is edge sheathing. Returned groups are flattened into gp, and
        /// each primitive's mask is OR-ed into gp's mask, so the group's mask covers all of its
        /// children.
        /// </summary>
        private void AddBottomPlateViewComponentPrimitives(GroupPrimitive gp, DrawingBufferArgs args)
        {
            foreach (var entity in Entities)
            {
                var woodWallComponent = entity as IWoodWallComponent;
                if (woodWallComponent != null && woodWallComponent.ComponentTypeName != WoodWallComponent.TopPlate)
                {
                    var bufferForWoodWallComponent = woodWallComponent.GetBottomPlateViewDrawingBuffer(args);
                    foreach (GroupPrimitive groupPrim in bufferForWoodWallComponent)
                    {
                        foreach (var prim in groupPrim.Primitives)
                        {
                            gp.Primitives.Add(prim);
                            gp.Mask |= prim.Mask;
                        }
                    }
                }
                else
                {
                    var es = entity as EdgeSheathing;
                    if (es != null)
                    {
                        var bufferForEntity = es.GetBottomPlateViewDrawingBuffer(args);
                        foreach (GroupPrimitive groupPrim in bufferForEntity)
                        {
                            foreach (var prim in groupPrim.Primitives)
                            {
                                gp.Primitives.Add(prim);
                                gp.Mask |= prim.Mask;
                            }
                        }
                    }
                }
            }
        }

        private void AddBottomPlateViewDimensionPrimitives(GroupPrimitive gp, List<BPDimensionData> dimensionData, FPoint dimOrigin)
        {
            var dimY = dimensionData[0].DimensionSegment[0].Y - dimOrigin.Y;
            var textColour = DrawingMaskCache.HeaderLabelsColor;

            // A point at (0, 0) carries the master switch mask, is ordered by mask value, and is
            // added before any dimension.
            var dummyPoint = new PointPrim(DrawingMaskCache.BPVDimensionsMasterSwitch, new PointF(0, 0));
            dummyPoint.DrawOrderHint = Primitive.DrawingOrderHint.OrderByMaskValue;
            gp.Primitives.Add(dummyPoint);

            var font = TickDimensionFont;

            // create individual elements
            foreach (var dimel in dimensionData)
            {
                var seg = dimel.DimensionSegment;
                Mask maskDim;

                // Cripples, studs and blocking each get their own switch mask, generic panel
                // pieces keep the mask in their data, and everything else uses the members switch.
                switch(dimel.Type)
                {
                    case MemberType.RightCrippleStud:
                    case MemberType.LeftCrippleStud:
                    case MemberType.BottomCripple:
                        maskDim = DrawingMaskCache.BPVDimensionsCripplesSwitch;
                        break;
                    case MemberType.Stud:
                        maskDim = DrawingMaskCache.BottomPlateViewStudDimensionLabels;
                        break;
                    case MemberType.Blocking:
                        maskDim = DrawingMaskCache.BottomPlateViewBlockDimensionLabels;
                        break;
                    case MemberType.PanelPieceGeneric:
                        maskDim = dimel.Mask;
                        break;
                    default:
                        maskDim = DrawingMaskCache.BPVDimensionsMembersSwitch;
                        break;
                }

                var line = new Line(maskDim,
                                                  new PointF(seg[0].X, seg[0].Y - dimY),
                                                  new PointF(seg[1].X, seg[1].Y - dimY));
                line.ColorMask = textColour;

                gp.Primitives.Add(line);

                // assign text as distance from wall starting point (just like we did before)
                var dimensionFromOrigin = Math.Abs(seg[0].X - dimOrigin.X);
                var isImperial = UnitsFactory.DefaultInstance.IsCurrentDisplayInImperial;
                var dimStr = UnitsFactory.DefaultInstance.InternalToDisplayString(dimensionFromOrigin, Units.Type.Distance, isImperial);

                // When stud thickness display is on and the member width exceeds tolerance, the
                // width is appended in parentheses, giving "distance (width)".
                if (AutoDimensionProps.AutodimStudThicknessBP && dimel.DimensionedMemberWidth > Units.ToleranceDistance)
                {
                    var studSize = UnitsFactory.DefaultInstance.InternalToDisplayString(dimel.DimensionedMemberWidth, Units.Type.Distance, isImperial);
                    dimStr = string.Format("{0} ({1})", dimStr, studSize);
                }

                // place the text to the right of the marker
                TextString markerText = new TextString(maskDim,
                                                    font.Size,
                                                    new PointF(seg[1].X, seg[1].Y - dimY),
                                                    dimStr,
                                                    270,
                                                    FontStyle.Regular,
                                                    TJS.Left);
                markerText.UnitsType = TextString.OutputUnits.system;
                markerText.DrawOrderHint = Primitive.DrawingOrderHint.Label;
                markerText.FontFamily = font.Name;
                markerText.ColorMask = textColour;
                markerText.AdjustLocation(new PointF(markerText.TextSize.Height / 2, 0));

                gp.Primitives.Add(markerText);
            }
        }

        /// <summary>
        /// Spreads apart dimension texts whose anchor X values, taken from each segment's second
        /// point, are closer than the font size, which is the space rotated text takes along X. It
        /// assumes entries are ordered by increasing X, and a negative gap also triggers a shift.
        /// Only the second point moves, so each line's start stays put and its end slants toward
        /// the moved text.
        /// </summary>
        private void ResolveBPDimensionCollisions(List<BPDimensionData> dimensionData)
        {
            var bpFont = TickDimensionFont;
            var sizeY = bpFont.Size;

            // do some collision testing with text
            for (var i = 0; i < dimensionData.Count - 1; i++)
            {
                var gap = dimensionData[i + 1].DimensionSegment[1].X - dimensionData[i].DimensionSegment[1].X;
                if (gap < sizeY)
                {
                    // shift both texts to left and right
                    var shift = 0.5F * (sizeY - gap) + Units.ToleranceDistance;
                    dimensionData[i].DimensionSegment[1] = dimensionData[i].DimensionSegment[1].Translation(-shift, 0);
                    dimensionData[i + 1].DimensionSegment[1] = dimensionData[i + 1].DimensionSegment[1].Translation(shift, 0);

                    // Stepping back makes the loop recheck pair (i-1, i), since element i has just
                    // moved left. The floor of -1 restarts the scan at 0.
                    i = Math.Max(i - 2, -1);
                }
            }
        }

        /// <summary>
        /// Plan polygon of the wall, mirrored when the wall starts at its right end.
        /// </summary>
        private Polygon4 BottomPlateViewWallPolygon
        {
            get
            {
                var poly = GetWallPlanPolygon();
                if (StartsAtRightEnd) poly = MirrorElevation(poly);
                return poly;
            }
        }

        /// <summary>
        /// Computes the plan polygon with the wall segments temporarily altered for the bottom
        /// plate view at the given start height. The transformer is captured before the change and
        /// reset once with the altered segments in place. Reference, right and left segments are
        /// then restored and the transformer reset again before returning, so callers see the
        /// wall's segments unchanged.
        /// </summary>
        public PolygonN GetBottomPlateViewPoly(float bpViewStartHeight)
        {
            var oldRefSegment = RefSegment;
            var oldRightSegment = RightSegment;
            var oldLeftSegment = LeftSegment;
            var newTransform = PlanViewTransformer;
            AlterWallSegmentsForBottomPlateView(newTransform, bpViewStartHeight);
            ResetPlanViewTransformer();
            var result = new PolygonN(BottomPlateViewWallPolygon);
            if (!StartsAtRightEnd)
            {
                // Mirror is chosen by default, flipping is used only for the first wall, 
                // all other walls are mirrored against the first one...
                result = OrientPlanPolygonForBottomPlateView(result);
            }
            RefSegment = oldRefSegment;
            RightSegment = oldRightSegment;
            LeftSegment = oldLeftSegment;
            ResetPlanViewTransformer();

            return result;
        }

        /// <summary>
        /// Fabricated counterpart of BottomPlateViewWallPolygon, mirrored under the same condition.
        /// </summary>
        private Polygon4 BottomPlateViewFabricatedWallPolygon
        {
            get
            {
                var poly = GetFabricatedWallPlanPolygon();
                if (StartsAtRightEnd) poly = MirrorElevation(poly);
                return poly;
            }
        }

        /// <summary>
        /// A null input is returned as is; otherwise a new polygon built from the mirrored
        /// elevation of the input.
        /// </summary>
        public PolygonN MirrorPolyAroundWallsBottomPlateViewPolygon(PolygonN polyToMirror)
        {
            if (polyToMirror != null)
            {
                return new PolygonN(MirrorElevation(polyToMirror));
            }
            return polyToMirror;
        }

        /// <summary>
        /// The list always starts with this wall, followed by the connected walls GetAttachedWalls
        /// accepts, in depth-first order.
        /// </summary>
        public List<IWall> GetWallsAttachedToSheetZone(ISheetZone zone)
        {
            var wallsList = new List<IWall>();
            wallsList.Add(this);
            GetAttachedWalls(zone, wallsList, this);

            return wallsList;
        }

        /// <summary>
        /// Depth-first search over connecting walls. A wall is added and searched further only when
        /// it is non-null and not yet listed, which stops cycles. Its height range must also
        /// overlap the current wall's, and the zone's plan line must overlap its primary segment.
        /// Example: a current wall spanning heights 0 to 8 excludes a neighbour whose bottom is at
        /// 8, since touching counts as no overlap.
        /// </summary>
        private void GetAttachedWalls(ISheetZone zone, List<IWall> walls, IWall wall)
        {
            foreach (IWall connectingWall in wall.ConnectingWalls)
            {
                if (connectingWall != null && !walls.Contains(connectingWall) &&
                    !(connectingWall.BottomHeight.IsGreaterThanOrEqual(wall.TopHeight, Units.ToleranceDistance) ||
                    wall.BottomHeight.IsGreaterThanOrEqual(connectingWall.TopHeight, Units.ToleranceDistance)) &&
                    zone.PlanLineSeg.Overlap(connectingWall.PrimaryLineSegment, Units.ToleranceDistance))
                {
                    walls.Add(connectingWall);
                    GetAttachedWalls(zone, walls, connectingWall);
                }
            }
        }
    }
}
