/*
 * Builds the bottom plate view of a wood wall and exposes side-dependent holdbacks and display
 * masks. AddBottomPlateViewWallPrimitive, reached through FootprintViewPrimitives, temporarily
 * rewrites this wall's reference, right and left segments into bottom-plate coordinates. While
 * they are rewritten it draws the wall outline, end gaps and component primitives and gathers
 * dimension data, then restores them. It then draws clipped connecting walls with their labels,
 * places junction labels, optionally adds sheathing holdbacks, mirrors the group when needed, and
 * finally adds de-duplicated dimensions. Wall segments and PlanViewTransformer are shared mutable
 * state: each alter step is paired with a restore and a transformer reset, and
 * GetBottomPlateViewTransform reads cached transform fields while drawing is under way.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LormeNix.Settings;
using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    internal partial class WoodWall : CommonWall, IWoodWall, IInteractiveWoodWall, IWallGlobalStudReference,IAutomationXmlWallOutput
    {
        #region Properties

        /// <summary>
        /// Start and end holdbacks swap when the wall starts at its right end, so callers get
        /// holdbacks by drawn side rather than by wall direction; with StartsAtRightEnd true,
        /// LeftSheathingHoldback returns EndHoldback.
        /// </summary>
        public float LeftSheathingHoldback => StartsAtRightEnd ? EndHoldback : StartHoldback;
        public float RightSheathingHoldback => StartsAtRightEnd ? StartHoldback : EndHoldback;

        /// <summary>
        /// The primary segment's X extent after reversing the plan-view transform, in the wall's
        /// own elevation coordinates; WallStart is the smaller X and WallEnd the larger, whichever
        /// end the wall starts at.
        /// </summary>
        private float WallStart => PlanViewTransformer.Reverse(PrimaryLineSegment).Min(pt => pt.X);

        private float WallEnd => PlanViewTransformer.Reverse(PrimaryLineSegment).Max(pt => pt.X);

        private float SheathingStart
        {
            get
            {
                // float.MaxValue is a sentinel so the first qualifying sheet sets the minimum; it
                // is never returned, because the flag stays true when no sheet qualifies.
                float sheathingStart = float.MaxValue;
                IEnumerable<ISheetMember> sheetMembers = Entities.Filter<ISheetMember>(true);
                bool noWallMaterialSheathing = true;
                foreach (ISheetMember sheetMember in sheetMembers)
                {
                    // Sheets owned by a material layer are skipped, so only other sheathing moves
                    // the start; if there are no sheets, or all are layer-owned, the getter falls
                    // back to WallStart.
                    if (!(sheetMember.Parent is IMaterialLayer))
                    {
                        noWallMaterialSheathing = false;
                        float sheathingMemberStart = sheetMember.SheetPolygon.Left();
                        if (sheathingMemberStart < sheathingStart)
                        {
                            sheathingStart = sheathingMemberStart;
                        }
                    }

                }

                if (sheetMembers.Any() && !noWallMaterialSheathing)
                {
                    return sheathingStart;
                }

                return WallStart;
            }
        }

        public Mask ColorMask
        {
            get
            {
                // Entity-type colors win only when the program setting is on and the wall has a
                // non-empty entity type id; otherwise a locked wall gets the locked line mask and
                // any other wall a mask chosen by its load-bearing and field-framed flags.
                if (LormeNix.DisplayProperties.ProgramSettings.GeneralProperties.UseEntityTypesForWallColors && Properties.EntityTypeId != Guid.Empty)
                {
                    return EntityTypeMasksCache.ColorMasks.GetMask(FamilyType.WoodWall, Properties.EntityTypeId, true);
                }

                return IsLocked ? DrawingMaskCache.WoodWallLineLocked : DrawingMaskCache.Wall(IsLoadBearing, IsFieldFramed);
            }
        }

        public Mask SwitchMask
        {
            get
            {
                // Checks run in priority order: panel stacking input mode first, then a standalone
                // shear component (split by whether the wall holds any PortalComponent), and only
                // then the plain wall mask.
                if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
                {
                    return StackingSwitchMask;
                }
                if (WallProperties.ContainsStandaloneShearComponent)
                {
                    if (Entities.Filter<PortalComponent>(false).Any())
                    {
                        return Types.MaskDetail(FreestandingShearComponentFamilyMask.shearComponent, FreestandingShearComponentLineIDMask.portal);
                    }
                    return Types.MaskDetail(FreestandingShearComponentFamilyMask.shearComponent, FreestandingShearComponentLineIDMask.noPortal);
                }
                return DrawingMaskCache.Wall(IsLoadBearing, IsFieldFramed);
            }
        }

        public override GroupPrimitive FootprintViewPrimitives
        {
            get
            {
                // Asking for ViewType.Bottom is what makes AddBottomPlateViewWallPrimitive do any
                // work; it appends the whole bottom plate view to the base footprint primitives in
                // place.
                GroupPrimitive primitives = base.FootprintViewPrimitives;
                AddBottomPlateViewWallPrimitive(primitives, ViewType.Bottom, DrawingBufferArgs.Default);
                return primitives;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// This will add the junction labels for the bottom plate view.  It will also evaluate options to make sure they
        /// don't collide.  It will also add the actual junction label primitives to the passed in group.
        /// </summary>
        /// <param name="gpBottomPlateView">The bottom plate view group to add the junction label primitives to.</param>
        /// <param name="args">The optional drawing buffer arguments.</param>
        /// <param name="bpvLeft">The left most location of the bottom plate view.</param>
        /// <param name="bpvRight">The right most location of the bottom plate view.</param>
        /// <param name="clipTop">The part
        /// of the bottom plate view that is clipped off at the top of the drawing</param>
        private void AddBottomPlateViewJunctionLabels(GroupPrimitive gpBottomPlateView, DrawingBufferArgs args,
                                                      float bpvLeft, float bpvRight, float clipTop, out float junctionLeft, out float junctionRight)
        {
            // Extents start at the view bounds and only grow: each label placed outside an end
            // pushes junctionLeft down or junctionRight up by its text width, so later holdback
            // dimensions can be placed beyond the labels.
            junctionLeft = bpvLeft;
            junctionRight = bpvRight;

            // Labels sit a quarter foot above or below the wall band and one inch outside its
            // ends; the band runs from the start height up by WallThickness.
            float topPadding = UnitsFactory.DefaultInstance.DistanceToInternal(0.25f, Units.LengthUnits.Feet);
            float sidePadding = UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, Units.LengthUnits.Inches);
            float btmPlateViewStart = GetBottomPlateViewStartHeight();

            // Perpendiculars to the center line at both ends; RefPrp is taken at the end drawn on
            // the left (the end point when the wall starts at its right end), so startDist smaller
            // than endDist means the label belongs at the left end.
            LineEq RefPrp = StartsAtRightEnd ? CenterLine.Perpendicular(CenterSegment.EndPoint) : CenterLine.Perpendicular(CenterSegment.StartPoint);
            LineEq revRefPrp = StartsAtRightEnd ? CenterLine.Perpendicular(CenterSegment.StartPoint) : CenterLine.Perpendicular(CenterSegment.EndPoint);
            // Snapshot of text already in the group before any junction label is added; labels
            // added by this loop are not in it, so each is checked only against earlier text.
            List<TextString> drawnTextStrings = gpBottomPlateView.Primitives.Context.OfType<TextString>().ToList();
            foreach (IJunctionLabel wallLabel in Entities.Filter<IJunctionLabel>(false))
            {
                float labelWidth = wallLabel.Label.TextPoly.Right() - wallLabel.Label.TextPoly.Left();
                // Default Y is the vertical middle of the wall band.
                float labelX, labelY = btmPlateViewStart + WallThickness / 2;
                float labelAX = 0, labelAY = 0;
                LabelProperties.VJustification labelVJust = LabelProperties.VJustification.Center;
                LabelProperties.HJustification labelHJust = LabelProperties.HJustification.Center;

                float startDist = RefPrp.Distance(wallLabel.DefiningPoint);
                float endDist = revRefPrp.Distance(wallLabel.DefiningPoint);
                // A label touching only this wall is always an end label, placed just outside the
                // nearer end.
                if (wallLabel.Walls.Count == 1)
                {
                    if (startDist < endDist)
                    {
                        labelX = bpvLeft - sidePadding;
                        labelHJust = LabelProperties.HJustification.Left;
                        junctionLeft = Math.Min(labelX - labelWidth, junctionLeft);
                    }
                    else
                    {
                        labelX = bpvRight + sidePadding;
                        labelHJust = LabelProperties.HJustification.Right;
                        junctionRight = Math.Max(labelX + labelWidth, junctionRight);
                    }
                    labelAX = labelX;
                    labelAY = labelY;
                }
                else
                {
                    // The other wall is whichever of the first two entries is not this one.
                    CommonWall otherWall = wallLabel.Walls[1] == this ? wallLabel.Walls[0] as CommonWall : wallLabel.Walls[1] as CommonWall;
                    float otherThickness = otherWall.WallThickness;
                    // A junction point within the other wall's thickness of either end is treated
                    // as a corner: the label goes outside that end like a single-wall label and
                    // keeps the middle-of-band Y.
                    if (startDist.IsLessThanOrEqual(otherThickness, Units.ToleranceDistance) || endDist.IsLessThanOrEqual(otherThickness, Units.ToleranceDistance))
                    {
                        if (startDist < endDist)
                        {
                            labelX = bpvLeft - sidePadding;
                            labelHJust = LabelProperties.HJustification.Left;
                            junctionLeft = Math.Min(labelX - labelWidth, junctionLeft);
                        }
                        else
                        {
                            labelX = bpvRight + sidePadding;
                            labelHJust = LabelProperties.HJustification.Right;
                            junctionRight = Math.Max(labelX + labelWidth, junctionRight);
                        }
                    }
                    else
                    {
                        // A mid-wall junction keeps its own X, taken from the defining point in
                        // elevation coordinates and mirrored when the wall starts at its right end
                        // so it matches the drawn view.
                        PointF revPt = PlanViewTransformer.Reverse(wallLabel.DefiningPoint);
                        if (StartsAtRightEnd)
                        {
                            revPt = MirrorElevation(revPt);
                        }
                        labelX = revPt.X;

                        // The polygon call below is made without its own save and restore, so the
                        // other wall's segments are backed up here and put back, with its
                        // transformer reset, before anything else reads them.
                        LineSeg savedRef = otherWall.RefSegment;
                        LineSeg savedRight = otherWall.RightSegment;
                        LineSeg savedLeft = otherWall.LeftSegment;
                        PolygonN pnConnWall = GetMirroredConnectingWallBottomViewPoly(otherWall, false);
                        otherWall.RefSegment = savedRef;
                        otherWall.RightSegment = savedRight;
                        otherWall.LeftSegment = savedLeft;
                        otherWall.ResetPlanViewTransformer();

                        float connWallTop = pnConnWall.Top();
                        // A connecting wall whose top equals the clip top was cut off above the
                        // band, so it extends upward and the label goes below the band; otherwise
                        // the label goes above it. Vertical justification makes the text grow away
                        // from the band.
                        if (System.Math.Abs(clipTop - connWallTop) <= fTol)
                        {
                            labelY = btmPlateViewStart - topPadding;
                            labelVJust = LabelProperties.VJustification.Bottom;
                        }
                        else
                        {
                            labelY = btmPlateViewStart + WallThickness + topPadding;
                            labelVJust = LabelProperties.VJustification.Top;
                        }
                    }
                    labelAX = labelX;
                    labelAY = labelY;
                    // Checks pre-existing text at the same X whose top or bottom edge (center Y
                    // plus or minus half its height) equals labelY. Example: text centered at Y
                    // 100 with height 10 has edges 95 and 105; labelY 105 moves the anchor to half
                    // a wall thickness below the band start, labelY 95 to 1.5 thicknesses above
                    // it. The label shifts right by that text's width and the anchor sits one wall
                    // thickness right of the old X; later entries are compared against the shifted
                    // X.
                    foreach (TextString existingDrawnPrimitive in drawnTextStrings)
                    {
                        float existingX = existingDrawnPrimitive.Location.X;
                        float existingY = existingDrawnPrimitive.Location.Y;
                        float existingLabelHalfHeight = existingDrawnPrimitive.TextSize.Height / 2;
                        float existingLabelY0 = existingY - existingLabelHalfHeight;
                        float existingLabelY1 = existingY + existingLabelHalfHeight;
                        if (existingX.IsEqual(labelX, Units.ToleranceDistance) &&
                            (labelY.IsEqual(existingLabelY0, Units.ToleranceDistance) ||
                             labelY.IsEqual(existingLabelY1, Units.ToleranceDistance)))
                        {
                            if (labelY.IsEqual(existingLabelY1, Units.ToleranceDistance))
                            {
                                labelAY = btmPlateViewStart - WallThickness * 0.5f;
                            }
                            else if (labelY.IsEqual(existingLabelY0, Units.ToleranceDistance))
                            {
                                labelAY = btmPlateViewStart + WallThickness * 1.5f;
                            }
                            else
                            {
                                continue;
                            }
                            labelAX = labelX + WallThickness;
                            labelX += existingDrawnPrimitive.TextSize.Width;
                        }
                    }
                }

                PointF lblLoc = new PointF(labelX, labelY);
                PointF anchor = new PointF(labelAX, labelAY);
                // Pinned labels keep their location, but their anchor and justification are still
                // updated.
                if (!wallLabel.Label.IsPinned)
                {
                    wallLabel.UpdateLabelLocation(lblLoc);
                    wallLabel.Label.UpdateLocation(lblLoc);
                }
                wallLabel.Label.UpdateAnchor(anchor);
                wallLabel.Label.VJust = labelVJust;
                wallLabel.Label.HJust = labelHJust;
                // The label's bottom-view buffer is both recorded as its last drawn primitives and
                // added to the group.
                DrawingBuffer labelBuffer = wallLabel.GetDrawingBuffer(ViewType.Bottom, args);
                ((EntityBase)wallLabel).LastDrawnPrimitives.SetBuffer(ViewType.Bottom, labelBuffer);
                gpBottomPlateView.Primitives.AddRange(labelBuffer);
            }
        }

        /// <summary>
        /// This builds the bottom plate view polygon, and also returns transform to
        /// build the polygon, so that other items may be translated correctly to match.
        /// </summary>
        /// <param name="planViewTransformer">The PlanViewTransformer used to create the bottom plate view polygon.</param>
        /// <param name="startHeight">The start height of the bottom plate view polygon offset from the y-axis.</param>
        /// <returns>Whether or not the bottom plate view polygon has been drawn.</returns>
        public bool GetBottomPlateViewTransform(out PlanViewTransformer planViewTransformer, out float startHeight)
        {
            // Returns the values cached by AddBottomPlateViewWallPrimitive, which sets them at its
            // start and clears them to null and zero once dimension data is gathered, so it
            // returns true during that window. The cached transformer is the one in effect before
            // this wall's segments were altered.
            planViewTransformer = btmPlateViewPlanViewTransformer;
            startHeight = btmPlateViewStartHeight;
            return planViewTransformer != null;
        }

        private void AddBottomPlateViewWallPrimitive(GroupPrimitive gpBottomPlateView, ViewType viewType, DrawingBufferArgs args)
        {
            // Any other view type adds nothing.
            if (viewType == ViewType.Bottom)
            {
                float thisWallPlateHeight = GetBottomPlateViewStartHeight();

                // Cached before the segments are altered, so GetBottomPlateViewTransform exposes
                // the original plan transform together with the plate height.
                btmPlateViewPlanViewTransformer = PlanViewTransformer;
                btmPlateViewStartHeight = thisWallPlateHeight;

                // This wall's segments are temporarily rewritten into bottom-plate-view
                // coordinates and the transformer is reset to follow them; the backups are
                // restored only after the wall, gaps, components and dimension data are built,
                // because all of those read the altered geometry.
                LineSeg refBak = RefSegment;
                LineSeg rightBak = RightSegment;
                LineSeg leftBak = LeftSegment;
                PlanViewTransformer btmPlateViewTransform = PlanViewTransformer;
                AlterWallSegmentsForBottomPlateView(btmPlateViewTransform, thisWallPlateHeight);
                ResetPlanViewTransformer();
                btmPlateViewTransform = PlanViewTransformer;

                Polygon4 wallPoly = BottomPlateViewWallPolygon;
                Mask wallMask = DrawingMaskCache.WoodWallBottomPlateView;
                // The panel outline always uses the load-bearing wall mask, whatever IsLoadBearing
                // is, while field framing is still respected.
                Mask panelMask = DrawingMaskCache.Wall(true, IsFieldFramed);
                AddPolyDrawingPrimitive(ref gpBottomPlateView, new PolygonN(wallPoly), panelMask, wallMask);

                Polygon4 fabWallPoly = BottomPlateViewFabricatedWallPolygon;
                // Gap polygons are mirrored for a wall that starts at its right end; their
                // combined extents later form the initial left and right bounds of the view.
                Polygon4 startGapPoly = GetWallStartEndGapPolygon();
                Polygon4 endGapPoly = GetWallEndEndGapPolygon();
                if (StartsAtRightEnd)
                {
                    startGapPoly = MirrorElevation(startGapPoly);
                    endGapPoly = MirrorElevation(endGapPoly);
                }
                AddPolyDrawingPrimitive(ref gpBottomPlateView, new PolygonN(startGapPoly), DrawingMaskCache.WallEndGap, wallMask);
                AddPolyDrawingPrimitive(ref gpBottomPlateView, new PolygonN(endGapPoly), DrawingMaskCache.WallEndGap, wallMask);

                GroupPrimitive wallViewPrims = new GroupPrimitive(ID);
                // Add entity primitives.
                AddBottomPlateViewComponentPrimitives(wallViewPrims, args);
                // Components are drawn into a separate group first so each primitive can be
                // checked: one carrying none of the bottom-plate-view mask bits gets the wall mask
                // added. The target group's mask accumulates every child mask.
                foreach (Primitive entityPrim in wallViewPrims.Primitives)
                {
                    //move all the component to the correct mask.
                    if ((entityPrim.Mask & DrawingMaskCache.BPV_AllMasks) == Mask.Off)
                    {
                        entityPrim.Mask |= wallMask;
                    }

                    gpBottomPlateView.Primitives.Add(entityPrim);
                    gpBottomPlateView.Mask |= entityPrim.Mask;
                }

                // drawInverted is true when showing the outside and the wall starts at its right
                // end, or when showing the inside and it does not; the other two cases draw as is.
                bool drawInverted = (ProgramSettings.WallBottomPlateViewSide == BottomPlateViewSide.Outside) == StartsAtRightEnd; // "==" is same as xnor

                List<BPDimensionData> dimensionDatas = new List<BPDimensionData>();
                FPoint dimOriginPoint = null;
                WallAutoDimensionProperties dimProps = AutoDimensionProps;

                #region BP Dimension Prim Calculation
                // Dimension data is gathered only if a stud or major-component option is on;
                // otherwise dimOriginPoint stays null and no dimensions are drawn.
                if (dimProps.AutodimStudBP || dimProps.AutodimFirstStudBP || dimProps.AutodimMajorComponentsBP)
                {
                    dimOriginPoint = FindOriginPoint(fabWallPoly);
                    LineEq mirrorLine = BottomPlateViewMirrorLine;

                    if (dimProps.AutodimMajorComponentsBP)
                    {
                        PolygonN axisAlignedPoly = GetFabricatedWallElevPolygon();
                        // The elevation polygon is made counterclockwise before segment
                        // extraction; each major component adds its segment's second-point X as a
                        // zero-width stud entry with an empty mask, which the de-duplication below
                        // treats as droppable.
                        if (axisAlignedPoly.IsClockwise()) axisAlignedPoly.Reverse();
                        var segments = GetMajorComponentDimensionSegments(axisAlignedPoly, dimProps.MajorComponentsLocationBP,
                            dimProps.JuncSideForMajorComponentsBP, dimProps.NonSlopedPanelMeasureFrom, dimProps.AutodimMajorComponentsDimension);
                        foreach (LineSeg component in segments)
                        {
                            dimensionDatas.Add(new BPDimensionData(component[1].X, MemberType.Stud, dimOriginPoint.Y, 0.0f, new Mask()));
                        }
                    }


                    if (dimProps.AutodimStudBP)
                    {
                        // Every vertical wall member is dimensioned; when both stud options are
                        // on, this branch wins and the first-stud option is ignored.
                        var entityLine = Entities.GetAllEntitiesOfType(typeof(IWoodWallMember), true);
                        foreach (IWoodWallMember member in entityLine)
                        {
                            if (member.IsVertical)
                            {
                                dimensionDatas.Add(CreateBPDimensionData(member, dimProps, mirrorLine, dimOriginPoint));
                            }
                        }
                    }
                    else if (dimProps.AutodimFirstStudBP)
                    {
                        BPDimensionData firstStudMember = null;
                        // Only Stud-type vertical members of CommonStudComponent count; the one
                        // whose offset is nearest the origin X wins, and on a tie the earlier one
                        // stays because the comparison is strict.
                        foreach (IWoodWallMember member in CommonStudComponent.Entities.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
                        {
                            if (member.Type == MemberType.Stud && member.IsVertical)
                            {
                                BPDimensionData newMember = CreateBPDimensionData(member, dimProps, mirrorLine, dimOriginPoint);
                                if (firstStudMember == null)
                                {
                                    firstStudMember = newMember;
                                }
                                else
                                {
                                    float newMemberDist = Math.Abs(newMember.DimensionOffset - dimOriginPoint.X);
                                    float firstMemberDist = Math.Abs(firstStudMember.DimensionOffset - dimOriginPoint.X);
                                    if (newMemberDist < firstMemberDist)
                                    {
                                        firstStudMember = newMember;
                                    }
                                }
                            }
                        }

                        if (firstStudMember != null)
                        {
                            dimensionDatas.Add(firstStudMember);
                        }
                    }
                }
                #endregion

                // Show bottom plate view connected walls.
                btmPlateViewPlanViewTransformer = null;
                // Cleared once dimension data is built, then this wall's segments are restored;
                // this must precede drawing connecting walls, because the connecting-wall polygon
                // helper captures the current transformer and alters the segments again itself.
                btmPlateViewStartHeight = 0.0f;
                RefSegment = refBak;
                RightSegment = rightBak;
                LeftSegment = leftBak;
                ResetPlanViewTransformer();

                // Starting extents of the view, widened by connecting walls and junction labels.
                // clipTop uses wallPoly in bottom-plate coordinates and matches the clip rectangle
                // top in GetConnectingWallBottomViewPoly, which is how a connecting wall cut off
                // at the top is detected.
                float bpvLeft = Math.Min(startGapPoly.Left(), endGapPoly.Left());
                float bpvRight = Math.Max(startGapPoly.Right(), endGapPoly.Right());
                btmPlateViewTransform = PlanViewTransformer;
                float clipTop = wallPoly.Top() + BottomPlateViewConnWallInflation;
                foreach (ConnectionObject connectionObject in ConnectionObjects)
                {
                    if (DrawConnectingWallInBottomPlateView(connectionObject, out CommonWall connectingWall))
                    {
                        // The connecting wall's segments are backed up because the polygon call
                        // below is told not to restore them; they are put back after its label is
                        // drawn.
                        LineSeg refSeg = connectingWall.RefSegment;
                        LineSeg rightSeg = connectingWall.RightSegment;
                        LineSeg leftSeg = connectingWall.LeftSegment;
                        PolygonN pnConnWall = GetMirroredConnectingWallBottomViewPoly(connectingWall, false);
                        // Only polygons with at least three points are drawn or widen the bounds;
                        // the label is still placed from the polygon's extents.
                        if (pnConnWall.NumPoints >= 3)
                        {
                            AddPolyDrawingPrimitive(ref gpBottomPlateView, pnConnWall, connectingWall.BottomPlateViewColorMask, wallMask);
                            bpvLeft = Math.Min(bpvLeft, pnConnWall.Left());
                            bpvRight = Math.Max(bpvRight, pnConnWall.Right());
                        }

                        //BPV label bounds
                        float connLeft = pnConnWall.Left();
                        // The label is centered horizontally on the connecting wall at its bottom,
                        // bottom-justified; a wall cut off at the top gets its label at the top,
                        // top-justified.
                        float connTop = pnConnWall.Top();
                        float labelX = connLeft + (pnConnWall.Right() - connLeft) * 0.5f;
                        float labelY = pnConnWall.Bottom();
                        LabelProperties.VJustification vJust = LabelProperties.VJustification.Bottom;
                        if (System.Math.Abs(clipTop - connTop) <= fTol)
                        {
                            labelY = connTop;
                            vJust = LabelProperties.VJustification.Top;
                        }
                        // Each label primitive is treated as a group, and its children are lifted
                        // into the view with the panel-label mask replacing their own.
                        foreach (Primitive labelPrim in GetLabelBottomPlateViewDrawingBuffer(connectingWall.Label, labelX, labelY, vJust, LabelProperties.HJustification.Center, args))
                        {
                            foreach (Primitive prim in ((GroupPrimitive)labelPrim).Primitives)
                            {
                                prim.Mask = DrawingMaskCache.BottomPlateViewPanelLabels;
                                gpBottomPlateView.Primitives.Add(prim);
                                gpBottomPlateView.Mask |= prim.Mask;
                            }
                        }

                        connectingWall.RefSegment = refSeg;
                        connectingWall.RightSegment = rightSeg;
                        connectingWall.LeftSegment = leftSeg;
                        connectingWall.ResetPlanViewTransformer();
                    }
                }

                // Draw junction labels
                AddBottomPlateViewJunctionLabels(gpBottomPlateView, args, bpvLeft, bpvRight, clipTop, out float finalJunctionLeft, out float finalJunctionRight);

                #region Sheathing Holdbacks and Flyoff Dims
                // Holdback dimensions use the extents already widened by junction labels so they
                // clear them.
                if (AutoDimensionProps.AutodimSheathingHoldbackBP)
                {
                    AddSheathingHoldbacksAndFlyoffPrimitives(gpBottomPlateView, fabWallPoly, finalJunctionLeft, finalJunctionRight);
                }
                #endregion
                #region BP Dim Primitive Additions
                if (drawInverted)
                {
                    // Mirrors about the band's horizontal center (plate height plus half the
                    // primitive thickness), before dimension primitives are added, so dimensions
                    // are not mirrored by it.
                    MirrorBottomPlateView(gpBottomPlateView, thisWallPlateHeight + BottomPlateViewWallPrimitiveThickness / 2.0f);
                }

                if (dimOriginPoint != null && dimensionDatas.Count > 0)
                {                    
                    // After sorting, adjacent entries with offsets equal within tolerance are
                    // merged: a zero-width current entry is dropped, otherwise the next is dropped
                    // if it is zero-width or the same width; two different non-zero widths both
                    // stay. Walking backward keeps lower indices valid after RemoveAt. Example:
                    // offsets 12.0 and 12.0 with widths 0 and 1.5 keep only the 1.5 entry.
                    dimensionDatas.Sort();

                    for (int i = dimensionDatas.Count - 2; i >= 0; i--)
                    {
                        var curDimension = dimensionDatas[i];
                        var nextDimension = dimensionDatas[i + 1];
                        if (Math.Abs(curDimension.DimensionOffset - nextDimension.DimensionOffset) < Units.ToleranceDistance)
                        {
                            if (curDimension.DimensionedMemberWidth < Units.ToleranceDistance)
                            {
                                dimensionDatas.RemoveAt(i);
                            }
                            else if (nextDimension.DimensionedMemberWidth < Units.ToleranceDistance || System.Math.Abs(curDimension.DimensionedMemberWidth - nextDimension.DimensionedMemberWidth) < Units.ToleranceDistance)
                            {
                                dimensionDatas.RemoveAt(i + 1);
                            }
                        }
                    }

                    ResolveBPDimensionCollisions(dimensionDatas);

                    AddBottomPlateViewDimensionPrimitives(gpBottomPlateView, dimensionDatas, dimOriginPoint);
                }
                #endregion
                // Records the plate height used for this drawing.
                LastBottomPlateHeight = thisWallPlateHeight;
            }
        }

        private BPDimensionData CreateBPDimensionData(IWoodWallMember member, WallAutoDimensionProperties dimProps, LineEq mirrorLine, FPoint dimOrigin)
        {
            // For a left-to-right wall, measure-to Left takes StartMostX and Right takes EndMostX;
            // a wall starting at its right end takes the opposite edge, then reflects it about x =
            // |mirrorLine.C|, giving 2c minus dimX. Example: c 100 and edge 30 give 170.
            float dimX = 0.0f;
            if (StartsAtRightEnd)
            {
                if (dimProps.NonSlopedPieceMeasureTo == LeftOrRight.Left)
                {
                    dimX = member.Regions.EndMostX;
                }
                else
                {
                    dimX = member.Regions.StartMostX;
                }
                dimX += (Math.Abs(mirrorLine.C) - dimX) * 2;
            }
            else
            {
                if (dimProps.NonSlopedPieceMeasureTo == LeftOrRight.Left)
                {
                    dimX = member.Regions.StartMostX;
                }
                else
                {
                    dimX = member.Regions.EndMostX;
                }
            }

            // Only sheet material members owned by a material layer carry that layer's mask;
            // others get an empty mask. Width is the member polygon's horizontal extent and Y is
            // the origin's Y.
            Mask memberMask = new Mask();
            if (member.Type == MemberType.SheetMaterialMember && member.Parent is IMaterialLayer layer)
            {
                memberMask = layer.MaterialLayerMask;
            }

            return new BPDimensionData(dimX, member.Type, dimOrigin.Y,
                                       member.Poly.Right() - member.Poly.Left(), memberMask);
        }

        /// <summary>
        /// This provides the polygon of a connecting wall, that is set up to draw on the bottom plate view of this wall.
        /// This draws the polygon as if the wall was plumb, then rotates and positions it according to this wall's slope and position.
        /// </summary>
        /// <param name="connWall">The wall that connects to this wall.</param>
        /// <returns>The polygon that draws the bottom plate view of the wall that connects to this wall.</returns>
        public PolygonN GetFullyOrientedConnectingWallBottomViewPoly(IWall connWall)
        {
            // Passes true, so the connecting wall's segments are restored and the band starts at
            // height zero, then orients the result for the bottom plate view.
            PolygonN connPoly = GetConnectingWallBottomViewPoly(connWall, true);
            connPoly = OrientPlanPolygonForBottomPlateView(connPoly);
            return connPoly;
        }

        /// <summary>
        /// This provides the polygon of a connecting wall, that is set up to draw on the bottom plate view of this wall.
        /// This draws the polygon as if the wall was sloped plumb in the bottom plate view, then rotates it to match
        /// the display of this wall if the starting end isn't on the right side of the wall in elevation.  This has the same
        /// y position as this wall, and a new x position that's mirrored over where x=0 is.
        /// </summary>
        /// <param name="connWall">The wall that connects to this wall.</param>
        /// <returns>The polygon that draws the bottom plate view of the wall that connects to this wall.</returns>
        private PolygonN GetMirroredConnectingWallBottomViewPoly(IWall connWall, bool saveRestoreConnWallSegs)
        {
            // With the flag false, the connecting wall is left altered and the band starts at
            // GetBottomPlateViewStartHeight, so callers must restore that wall themselves; the
            // polygon is mirrored when this wall starts at its right end.
            PolygonN connPoly = GetConnectingWallBottomViewPoly(connWall, saveRestoreConnWallSegs);
            if (StartsAtRightEnd)
            {
                connPoly = MirrorElevation(connPoly);
            }
            return connPoly;
        }

        private PolygonN GetConnectingWallBottomViewPoly(IWall connWall, bool saveRestoreConnWallSegs)
        {
            // Connecting-wall backups are taken only when requested; this wall's segments are
            // backed up and restored in every case.
            LineSeg connWallRefBak = null;
            LineSeg connWallRightBak = null;
            LineSeg connWallLeftBak = null;
            if (saveRestoreConnWallSegs)
            {
                connWallRefBak = connWall.RefSegment;
                connWallRightBak = connWall.RightSegment;
                connWallLeftBak = connWall.LeftSegment;
            }
            LineSeg thisWallRef = RefSegment;
            LineSeg thisWallRight = RightSegment;
            LineSeg thisWallLeft = LeftSegment;
            // The two modes place the band differently: height zero when restoring, otherwise this
            // wall's bottom plate view start height.
            float btmPlateViewStart = saveRestoreConnWallSegs ? 0.0f : GetBottomPlateViewStartHeight();
            // Captured before this wall's segments change; the same transformer later alters the
            // connecting wall, so both walls are mapped by this wall's original plan transform.
            PlanViewTransformer bottomPlateViewTransform = PlanViewTransformer;
            AlterWallSegmentsForBottomPlateView(bottomPlateViewTransform, btmPlateViewStart);
            ResetPlanViewTransformer();
            Polygon4 wallPoly = BottomPlateViewWallPolygon;

            //Create a clipping polygon the same size if it had no opening gaps, using the Bottom Plate starting height.
            float clippingExtents = UnitsFactory.DefaultInstance.DistanceToInternal(30.0f, Units.LengthUnits.Feet); //magic number - no opening in wall plan view should be larger than this.
            float clippingInflation = BottomPlateViewConnWallInflation;
            // The rectangle reaches 30 feet past each end, so mainly its top and bottom, inflated
            // by BottomPlateViewConnWallInflation, cut the connecting wall; this top equals the
            // clipTop callers compare against.
            float clipLeft = wallPoly.Left() - clippingExtents;
            float clipBottom = wallPoly.Bottom() - clippingInflation;
            float clipRight = wallPoly.Right() + clippingExtents;
            float clipTop = wallPoly.Top() + clippingInflation;
            PolygonN clippingPoly = new PolygonN(new Polygon4(clipLeft, clipBottom, clipLeft, clipTop, clipRight, clipTop, clipRight, clipBottom, Units.ToleranceDistance));

            connWall.AlterWallSegmentsForBottomPlateView(bottomPlateViewTransform, btmPlateViewStart);
            connWall.ResetPlanViewTransformer();
            // The connecting wall's plan polygon is clipped convex-to-convex against the rectangle
            // and near-duplicate points are removed; a result under three points is possible,
            // which the drawing caller checks.
            PolygonN connPoly = new PolygonN(connWall.GetWallPlanPolygon()).ClipConvexToConvex(clippingPoly);
            connPoly.CleanUp(Units.ToleranceDistance);

            // Restoring this wall's segments and resetting its transformer leaves it as the caller
            // had it.
            RefSegment = thisWallRef;
            RightSegment = thisWallRight;
            LeftSegment = thisWallLeft;
            ResetPlanViewTransformer();

            if (saveRestoreConnWallSegs)
            {
                connWall.RefSegment = connWallRefBak;
                connWall.RightSegment = connWallRightBak;
                connWall.LeftSegment = connWallLeftBak;
                connWall.ResetPlanViewTransformer();
            }
            return connPoly;
        }
        #endregion
    }
}
