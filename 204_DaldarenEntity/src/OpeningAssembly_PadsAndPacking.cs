/*
 * Lays out the framing pieces that surround an opening in a wood wall: lower filler studs below
 * the sill, cripple start positions, arched opening pads, packing studs at the opening sides, side
 * blocks out to the neighbouring studs, and safety rail blocks. Most routines begin from the
 * opening's x and y extents, from GetOpeningExtents or the absolute hole polygon, and then narrow
 * or offset them using ply counts, material widths and offsets from Properties. Some routines only
 * return numbers or fill fabrication info structs for a later step. Others create members
 * directly, through WoodWallMemberFactory with AddEntity, the CreateMembers helpers, or
 * BlockFabricator.CreateBlocks.
 */
using System;

using LormeNix.Geometry;
using LormeNix.Interfaces.Graphics;
using LormeNix.Woodwall.Utilities;
using Daldaren.Commonwall;
using Daldaren.Commonwall.Utilities;
using Daldaren.Entity.OpeningFabrication;
using Daldaren.Entity.Utilities;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Interfaces.Graphics;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.FCNailing;
using Daldaren.ServiceInterfaces.IFCExporter.Interfaces;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.PlanChecking;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;
using Daldaren.Shared.Doors;
using Daldaren.Shared.Openings;
using Daldaren.Woodwall.Utilities;
using Daldaren.Woodwall.OpeningUtilities;

namespace Daldaren.Entity
{
    public partial class OpeningAssembly : WoodWallComponentEntity, IOpeningAssembly
    {
        #region fabrication

        /// <summary>
        /// Updates the fabrication details for the lower fill studs
        /// </summary>
        /// <param name="props">the opening props</param>
        /// <param name="totalOpeningRegions">the total region of the opening</param>
        /// <param name="fillerStudBtmLeftFabricationInfo">Out. The fab info for the bottom-left fill stud</param>
        /// <param name="fillerStudBtmRightFabricationInfo">Out. The fab into for the bottom-right fill stud</param>
        private void UpdateFabricationDetailsForLowerFillStuds(OpeningAssemblyProperties props, Region2DCollection totalOpeningRegions, out FillerStudFabricationInfo fillerStudBtmLeftFabricationInfo, out FillerStudFabricationInfo fillerStudBtmRightFabricationInfo)
        {
            // Both out structs are set before any early return, so the caller always gets fresh
            // structs; only the branches further down set createFillerStud to true.
            fillerStudBtmLeftFabricationInfo = new FillerStudFabricationInfo();
            fillerStudBtmRightFabricationInfo = new FillerStudFabricationInfo();

            // With lower filler studs turned off, both structs stay exactly as they were created
            // just above.
            if (!props.IncludeLowerFillerStuds)
            { return; }

            // A filler stud below the opening is planned only when a sill is included and the
            // rough opening type is not None.
            if (props.IncludeSill && ContainedRoughOpening.Properties.Type != RoughOpeningProperties.OpeningType.None)
            {
                float start, end, bottom, topAtOpeningEnds;
                // For angled openings the extents come from the bounds of the floating polygon
                // returned by the absolute hole calculation. CalcBounds fills start, end, bottom
                // and top in that order.
                if (ContainedRoughOpening.Properties.Type == RoughOpeningProperties.OpeningType.Angled)
                {
                    PolygonN holeAbsolute, framingPolygonAbsolute, floatingPolygon;
                    ContainedRoughOpening.CalcAbsoluteOpeningHolePolygon((IWall)this.ParentWall as CommonWall, out holeAbsolute, out framingPolygonAbsolute, out floatingPolygon, false);
                    floatingPolygon.CalcBounds(out start, out end, out bottom, out topAtOpeningEnds);
                }
                else
                {
                    // GetOpeningExtents returns the top before the bottom, which is why its out
                    // arguments appear in a different order than in the CalcBounds call above.
                    GetOpeningExtents(out start, out end, out topAtOpeningEnds, out bottom);
                }

                // find the region below the opening and between its bounds
                Region2DCollection regionsBelowOpening = totalOpeningRegions.GetEverythingBelow(bottom).GetEverythingBetween(start, end);

                // If no framing region lies below the opening bottom within the start to end
                // range, nothing is planned and both structs keep createFillerStud unset.
                if (regionsBelowOpening != null && regionsBelowOpening.Count > 0)
                {
                    // The top and bottom found earlier are replaced here. The stud now runs from
                    // the lowest point of the framing below the opening up to the lowest top among
                    // those regions.
                    topAtOpeningEnds = regionsBelowOpening.FindLowestTopOfRegions();

                    bottom = regionsBelowOpening.BottomMostY;

                    // the fabrication info has to be adjusted down by this amount since we are extending out the filler studs
                    // down to the top of the framing
                    float adjustment = GetSillVerticalAdjustment;
                    // Example: a lowest region top of 30 with an adjustment of 1.5 gives a stud
                    // top of 28.5.
                    topAtOpeningEnds -= adjustment;

                    NonDesignMaterialSelection mat = props.LowerFillerStudMaterial;
                    float fillerStudWidth = CommonWallUtilities.GetMaterialWidth(mat.SelectedInstanceMaterial);

                    // The left stud sits inward from the opening start by the offset and is one
                    // material width wide. Example: start 10, offset 2, width 1.5 gives a stud
                    // from 12 to 13.5.
                    if (props.LowerFillerStudLocation == FillerStudLocation.Both || props.LowerFillerStudLocation == FillerStudLocation.Left)
                    {
                        fillerStudBtmLeftFabricationInfo.createFillerStud = true;
                        fillerStudBtmLeftFabricationInfo.mat = mat;
                        fillerStudBtmLeftFabricationInfo.start = start + props.LowerFillerStudOffset;
                        fillerStudBtmLeftFabricationInfo.end = (start + props.LowerFillerStudOffset) + fillerStudWidth;
                        fillerStudBtmLeftFabricationInfo.top = topAtOpeningEnds;
                        fillerStudBtmLeftFabricationInfo.bottom = bottom;
                        fillerStudBtmLeftFabricationInfo.ply = 1;
                    }

                    // The right stud mirrors the left one from the opening end. Example: end 50,
                    // offset 2, width 1.5 gives a stud from 46.5 to 48. Both studs are single ply.
                    if (props.LowerFillerStudLocation == FillerStudLocation.Both || props.LowerFillerStudLocation == FillerStudLocation.Right)
                    {
                        fillerStudBtmRightFabricationInfo.createFillerStud = true;
                        fillerStudBtmRightFabricationInfo.mat = mat;
                        fillerStudBtmRightFabricationInfo.start = (end - props.LowerFillerStudOffset) - fillerStudWidth;
                        fillerStudBtmRightFabricationInfo.end = (end - props.LowerFillerStudOffset);
                        fillerStudBtmRightFabricationInfo.top = topAtOpeningEnds;
                        fillerStudBtmRightFabricationInfo.bottom = bottom;
                        fillerStudBtmRightFabricationInfo.ply = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the fabrication details with 0 header offset to adjust for nailing
        /// </summary>
        /// <param name="fabricateHeader">true if the header should be fabricated</param>
        /// <param name="headerStart">the left start location of the header</param>
        /// <param name="headerEnd">the right end location of the header</param>
        private void UpdateFabricationDetails(bool fabricateHeader, float headerStart, float headerEnd)
        {

            // These locals only receive the overload's outputs and are never read afterwards, so
            // this wrapper is used only for whatever that overload does to the assembly.
            bool success;
            HeaderAssemblyFabricationInfo headerFabricationInfo;
            HeaderCrippleAssemblyFabricationInfo headerCrippleFabricationInfo;
            FillerAssemblyFabricationInfo headerFillersFabricationInfo;
            SillCrippleAssemblyFabricationInfo sillFabricationInfo;
            JackStudAssemblyFabricationInfo jackStudFabricationInfo;
            ArchedOpeningPadFabricationInfo archedOpeningPadsFabricationInfo;
            KingStudAssemblyFabricationInfo kingStudFabricationInfo;

            UpdateFabricationDetails(fabricateHeader, headerStart, headerEnd,


                out success,
                out headerFabricationInfo,
                out headerCrippleFabricationInfo,
                out headerFillersFabricationInfo,
                out sillFabricationInfo,
                out jackStudFabricationInfo,
                out kingStudFabricationInfo,
                out archedOpeningPadsFabricationInfo);
        }

        /// <summary>
        /// Find the left and right edge for the center out filler studs. Actual cripple may be shifted more towards the outer edge of the opening if necessary.
        /// </summary>
        /// <param name="left">The left boundary</param>
        /// <param name="right">The right boundary</param>
        /// <param name="crippleWidth">The cripple width</param>
        /// <param name="crippleSpacing">The cripple rough spacing</param>
        /// <param name="adjustedSpacing"> OUT. If nonzero the spacing between the left/right edge of one crippple to the left/right edge of the adjacent one.</param>
        /// <returns>The location for left edge of the center out </returns>
        private static float FindCenterOutCrippleStartLocation(float left, float right, float crippleWidth, float crippleSpacing, out float adjustedSpacing)
        {
            // adjustedSpacing always comes back equal to crippleSpacing here; only
            // FindEquallySpacedCrippleStartLocation changes it.
            float startLocation = left;
            adjustedSpacing = crippleSpacing;
            float availableArea = right - left;

            // When more than one spacing plus one width fits, the start begins where a pair of
            // cripples would be centred on the area. It then steps left one spacing at a time
            // while the next step would still lie strictly right of left. Example: left 0, right
            // 100, width 1.5, spacing 16: the start is 50 - 8.75 = 41.25, then 25.25, then 9.25,
            // and it stops because 9.25 - 16 is not above 0.
            if (availableArea > crippleSpacing + crippleWidth)
            {
                startLocation = left + 0.5f * availableArea - 0.5f * (crippleSpacing + crippleWidth);

                while (startLocation - crippleSpacing > left)
                {
                    startLocation = startLocation - crippleSpacing;
                }
            }
            else
            {
                // When the area is too narrow for that, a single cripple is centred. Example: an
                // available width of 10 and a cripple width of 1.5 put its left edge at left +
                // 4.25.
                startLocation = left + 0.5f * (availableArea - crippleWidth);
            }

            return startLocation;
        }

        /// <summary>
        /// Find the left and right edge for the equally spaced out filler studs. Actual cripple may be shifted more towards the outer edge of the opening if necessary.
        /// </summary>
        /// <param name="left">The left boundary</param>
        /// <param name="right">The right boundary</param>
        /// <param name="crippleWidth">The cripple width</param>
        /// <param name="crippleSpacing">The cripple rough spacing</param>
        /// <param name="adjustedSpacing"> OUT. If nonzero the spacing between the left/right edge of one crippple to the left/right edge of the adjacent one.</param>
        /// <returns>The location of the left edge of the first cripple</returns>
        private static float FindEquallySpacedCrippleStartLocation(float left, float right, float crippleWidth, float crippleSpacing, out float adjustedSpacing)
        {
            float startLocation = left;
            adjustedSpacing = crippleSpacing;
            float availableArea = right - left;

            // The condition equals (availableArea + crippleWidth) / crippleSpacing > 2. So the
            // count estimate below is above 1, numCripples is at least 1, and the divisor
            // numCripples + 1 is at least 2.
            if (availableArea > (2 * crippleSpacing - crippleWidth))
            {
                // This estimates how many cripples fit at the nominal spacing. The int cast
                // truncates it. If the fractional part is larger than the internal-unit value of
                // half an inch, one more cripple is added.
                float crippleCountSingle = (availableArea + crippleWidth) / crippleSpacing - 1;
                int numCripples = (int)crippleCountSingle;

                if (crippleCountSingle - numCripples > UnitsFactory.DefaultInstance.DistanceToInternal(0.5f, Units.LengthUnits.Inches))
                {
                    ++numCripples;
                }

                // The span of availableArea + crippleWidth is split into numCripples + 1 equal
                // steps. This makes the clear gap before the first cripple, between cripples and
                // after the last one all equal to adjustedSpacing - crippleWidth. Example: area
                // 100, width 1.5, spacing 16 gives an estimate of 5.34, 5 cripples if the fraction
                // does not exceed the threshold, a spacing of 101.5 / 6 ≈ 16.92, and a start at
                // left + 15.42.
                adjustedSpacing = (availableArea + crippleWidth) / (numCripples + 1);
                startLocation = left + adjustedSpacing - crippleWidth;
            }
            else
            {
                // When the area is too small for that layout, a single cripple is centred in the
                // area.
                startLocation = left + 0.5f * (availableArea - crippleWidth);
            }

            return startLocation;
        }

        /// <summary>
        /// Returns the opening's x range minus the flush sill cripples on each side, each sized by
        /// the sill cripple material width. Example: extents 0 to 30, left ply 2, right ply 1,
        /// width 1.5 give 3 to 28.5.
        /// </summary>
        private void GetIntermediateSillCrippleAreaExtents(out float start, out float end)
        {
            float unused1, unused2;
            GetOpeningExtents(out start,
                              out end,
                              out unused1, out unused2);

            start = start + Properties.LeftFlushSillCripplePly * CommonWallUtilities.GetMaterialWidth(Properties.SillCrippleMaterial.SelectedInstanceMaterial);
            end = end - Properties.RightFlushSillCripplePly * CommonWallUtilities.GetMaterialWidth(Properties.SillCrippleMaterial.SelectedInstanceMaterial);

            // If the flush plies overlap, end is clamped to start, so the range comes back
            // zero-width rather than reversed.
            if (end < start)
            {
                end = start;
            }
        }

        /// <summary>
        /// Fabricate the Arched Opening Packs.
        /// </summary>
        /// <param name="archedOpeningPackerInfo">The fab info</param>
        private void FabricateArchedOpeningPads(ArchedOpeningPadFabricationInfo archedOpeningPackerInfo)
        {
            // Creates nothing unless pads are requested and the rough opening yields an arch.
            // Arch1 breaks the arch at 0.5 and every other shape at 1.0. Both halves must come
            // back non-null before any member is built.
            if (archedOpeningPackerInfo.createPads)
            {
                // Get the opening arch so we can break it into two
                ArcSeg openingArch = roughOpening.GetOpeningArch((IWall)this.ParentWall as CommonWall);
                if (openingArch != null)
                {
                    ArcSeg leftArch = null, rightArch = null;
                    double breakAt = (archedOpeningPackerInfo.shape == RoughOpeningProperties.OpeningShape.Arch1) ? 0.5 : 1.0;

                    openingArch.Break(breakAt, out leftArch, out rightArch);

                    // Reference lines are needed for each arch. They are vertical lines positioned along the outside edge of the associated arch
                    if (leftArch != null && rightArch != null)
                    {
                        float leftmostEdge, rightmostEdge;
                        float bottom, topsAtXBoundaries;
                        // The opening's left edge, right edge and top at its x boundaries give the
                        // vertical bounding lines and the horizontal bottom line of the pads.
                        GetOpeningExtents(out leftmostEdge, out rightmostEdge, out topsAtXBoundaries, out bottom);

                        // Each half arch gets its own reference line, built from that half's arc
                        // by GetArchedPadRefLine using the pad material's actual width.
                        LineEq leftRefLine = GetArchedPadRefLine(leftArch, archedOpeningPackerInfo.padMaterial.SelectedInstanceMaterial.ActualWidth);
                        LineEq rightRefLine = GetArchedPadRefLine(rightArch, archedOpeningPackerInfo.padMaterial.SelectedInstanceMaterial.ActualWidth);

                        LineEq leftLine;
                        // For Arch2, the single pad is bounded by the left or the right opening
                        // edge depending on the half-arch justification. Every other shape bounds
                        // the left pad by the left edge.
                        if (archedOpeningPackerInfo.shape == RoughOpeningProperties.OpeningShape.Arch2)
                        {
                            if (archedOpeningPackerInfo.HalfArchJustification == RoughOpeningProperties.HalfArchJustifications.Left)
                            {
                                leftLine = new LineEq(new FPoint(leftmostEdge, topsAtXBoundaries), new FPoint(leftmostEdge, bottom));
                            }
                            else
                            {
                                leftLine = new LineEq(new FPoint(rightmostEdge, topsAtXBoundaries), new FPoint(rightmostEdge, bottom));
                            }
                        }
                        else
                        {
                            leftLine = new LineEq(new FPoint(leftmostEdge, topsAtXBoundaries), new FPoint(leftmostEdge, bottom));
                        }

                        // This is the reference line for the right arch
                        LineEq rightLine = new LineEq(new FPoint(rightmostEdge, topsAtXBoundaries), new FPoint(rightmostEdge, bottom));

                        // Bottom line of the packs
                        LineEq bottomLine = new LineEq(new FPoint(leftmostEdge, topsAtXBoundaries), new FPoint(rightmostEdge, topsAtXBoundaries));

                        // Both pads share one member properties instance, built with the
                        // production style looked up for the ArchedOpeningPad member type.
                        WallMemberProductionStyle wallMemberConstructionInfo = GetMemberTypeProductionStyle(MemberType.ArchedOpeningPad);

                        // Create the member props
                        WallMemberProperties memberProps = WallMemberProperties.NewInstance(
                            archedOpeningPackerInfo.padMaterial,
                            MemberType.ArchedOpeningPad,
                            MemberReduction.None,
                            BuildOnPrimary,
                            OrientationModification.None,
                            wallMemberConstructionInfo);

                        // Create the first(left) member
                        IWoodWallMember woodWallMember1 = WoodWallMemberFactory.NewIMemberInstance(this,
                                                                                     leftRefLine,
                                                                                     leftLine,
                                                                                     bottomLine,
                                                                                     memberProps);

                        // Create the second(right) member
                        IWoodWallMember woodWallMember2 = WoodWallMemberFactory.NewIMemberInstance(this,
                                                                                     rightRefLine,
                                                                                     rightLine,
                                                                                     bottomLine,
                                                                                     memberProps);

                        // Add the members to the assembly if they're created and if the packs are supposed to be generated
                        if (woodWallMember1 != null)
                        {
                            // The first pad is added for any shape. The second is added only for
                            // Arch1, so other shapes end up with at most one pad.
                            AddEntity(woodWallMember1);
                        }
                        if (woodWallMember2 != null && archedOpeningPackerInfo.shape == RoughOpeningProperties.OpeningShape.Arch1)
                        {
                            AddEntity(woodWallMember2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get the production style for the selected member type.
        /// </summary>
        /// <param name="memberType">The member type of the production style we want.</param>
        private WallMemberProductionStyle GetMemberTypeProductionStyle(MemberType memberType)
        {
            // Falls back to WallMemberProductionStyle.None when there is no rough opening or its
            // properties have no member production scheme.
            WallMemberProductionStyle wmPS = WallMemberProductionStyle.None;
            if (roughOpening != null && roughOpening.Properties.MemberProductionScheme != null)
            {
                wmPS = roughOpening.Properties.MemberProductionScheme.GetWallMemberProductionStyle(memberType);
            }
            return wmPS;
        }

        /// <summary>
        /// The line from the arc centre to the arc midpoint is radial. Its perpendicular at the
        /// midpoint is the tangent there, which is then shifted by half the material width to give
        /// the pad's reference line.
        /// </summary>
        private static LineEq GetArchedPadRefLine(ArcSeg segToUse, float widthOfMaterial)
        {
            LineEq archToCenter = new LineEq(new FPoint(segToUse.XCenter, segToUse.YCenter), segToUse.MidPoint);
            return archToCenter.Perpendicular(segToUse.MidPoint).ParallelDis(widthOfMaterial / 2);
        }

        /// <summary>
        /// Fabricate multiplies stacked studs for either the left or right edge of the opening.
        /// Uses the Startmost (Startside) props and the Endmost (Endmost) props to determine
        /// what material to use.
        /// </summary>
        private void FabricatePackingStuds()
        {
            // The left value becomes the x where the start-side stack is placed. The right value
            // is moved inward by the whole end-side stack width so that it marks where the
            // end-side stack is placed.
            float left, right, topAtOpeningEnds, bottom;
            GetOpeningExtents(out left, out right, out topAtOpeningEnds, out bottom);

            float tol = Units.ToleranceDistance;

            float packingStudOffset = 0.0f;
            // The packing stud offset is applied only when at least one side has plies; with zero
            // plies on both sides the extents are used unchanged.
            if (Properties.PackingStudPly.StartPly > 0 || Properties.PackingStudPly.EndPly > 0)
            {
                packingStudOffset = Properties.PackingStudOffset;
            }

            left += packingStudOffset;
            // Example: right edge 50, EndPly 2, material width 1.5, offset 0.5 give 50 - (3 + 0.5)
            // = 46.5.
            right -= (Properties.PackingStudPly.EndPly * CommonWallUtilities.GetMaterialWidth(Properties.PackingStudMat.Endmost.SelectedInstanceMaterial) + packingStudOffset);
            // Arched openings run both stacks from the opening bottom to the top at the opening
            // ends. The packingStudTop outputs of every call in this method are not used
            // afterwards.
            if (ContainedRoughOpening.Properties.Type == RoughOpeningProperties.OpeningType.Arched) // if arched cripple at the absolute opening height
            {
                float packingStudTop;
                CreateMembersBtmToTop(
                    Properties.PackingStudMat.Startmost,
                    MemberType.PackingStud,
                    left, Properties.PackingStudPly.StartPly,
                    bottom,
                    topAtOpeningEnds,
                    0.0f,
                    0.0f,
                    out packingStudTop,
                    0.0f);
                CreateMembersBtmToTop(
                    Properties.PackingStudMat.Endmost,
                    MemberType.PackingStud,
                    right, Properties.PackingStudPly.EndPly,
                    bottom,
                    topAtOpeningEnds,
                    0.0f,
                    0.0f,
                    out packingStudTop,
                    0.0f);
            }
            else if (ContainedRoughOpening.Properties.Type == RoughOpeningProperties.OpeningType.None)
            {
                float packingStudTop;
                CreateMembersToTopHeight(Properties.PackingStudMat.Startmost,
                                            MemberType.PackingStud,
                                            left, Properties.PackingStudPly.StartPly,
                                            topAtOpeningEnds,
                                            false,
                                             0.0f, out packingStudTop);
                CreateMembersToTopHeight(Properties.PackingStudMat.Endmost,
                                            MemberType.PackingStud,
                                            right, Properties.PackingStudPly.EndPly,
                                            topAtOpeningEnds,
                                            false,
                                             0.0f, out packingStudTop);
            }
            else
            {
                // angled "arch" get sensing from framing part or from arch
                float bottomAtLeft = GetOpeningBtmHeightAtX(left);
                float bottomAtRight = GetOpeningBtmHeightAtX(right);
                float packingStudTop;
                if (global::FloatingPointExtensions.IsEqual(bottomAtLeft, bottom, tol)) // if arched cripple at the absolute opening height
                {
                    CreateMembersToTopHeight(
                       Properties.PackingStudMat.Startmost,
                       MemberType.PackingStud,
                       left, Properties.PackingStudPly.StartPly,
                       topAtOpeningEnds,
                       false,
                        0.0f, out packingStudTop);
                }
                else // generate to angled bottom
                {
                    CreateMembersBtmToTop(
                        Properties.PackingStudMat.Startmost,
                        MemberType.PackingStud,
                        left, Properties.PackingStudPly.StartPly,
                        bottomAtLeft,
                        topAtOpeningEnds,
                        0.0f,
                        0.0f,
                        out packingStudTop,
                        0.0f);
                }

                if (global::FloatingPointExtensions.IsEqual(bottomAtRight, bottom, tol)) // if arched cripple at the absolute opening height
                {
                    CreateMembersToTopHeight(
                       Properties.PackingStudMat.Endmost,
                       MemberType.PackingStud,
                       right, Properties.PackingStudPly.EndPly,
                       topAtOpeningEnds,
                       false, 0.0f, out packingStudTop);
                }
                else // generate to angled bottom
                {
                    CreateMembersBtmToTop(
                        Properties.PackingStudMat.Endmost,
                        MemberType.PackingStud,
                        right, Properties.PackingStudPly.EndPly,
                        bottomAtRight,
                        topAtOpeningEnds,
                        0.0f,
                        0.0f,
                        out packingStudTop,
                        0.0f);
                }
            }
        }

        /// <summary>
        /// Fabricates the Blocks Around the Opening.
        /// </summary>
        public void FabricateBlocksAroundOpening()
        {
            // Nothing is created unless the parent is a wood wall and side blocks are enabled for
            // the opening.
            var wall = ParentWall as IWoodWall;
            if (wall == null) return;

            var sideBlockingProperties = Properties.SideBlockingProperties;
            if (!sideBlockingProperties.SideBlocksAtOpening)
            {
                return;
            }

            IBlockingProperties autoBlockingProps = new AccessoryBlockingProperties(wall.Properties.BlockingProps.RowProps);

            // The blocking region spans the wall's full height from 0 to the wall top height, and
            // the block heights are measured from 0.
            float blockingRegionBottom = 0.0f;
            float blockingRegionTop = wall.WallProperties.TopHeight;

            // Find the x-extents of the intersected main members. Start with the opening extents.
            float intersectedMainMemberLeftEdge, intersectedMainMemberRightEdge;
            // The opening's x extents are the starting point. If no qualifying member is found on
            // a side, that side's closest x stays at the opening edge and its block region has
            // zero width.
            Extents(out intersectedMainMemberLeftEdge, out intersectedMainMemberRightEdge);
            float closestLeftX = intersectedMainMemberLeftEdge;
            float closestRightX = intersectedMainMemberRightEdge;
            float closestLeftDistance = float.MaxValue;
            float closestRightDistance = float.MaxValue;
            // Scans every wood wall member of the parent wall, including nested ones. Only
            // vertical studs, kings, blocking studs, door studs, quad studs and BlockFactored
            // members are considered.
            foreach (var mem in this.ParentWall.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
            {
                var wwMemb = (IWoodWallMember)mem;
                if (!wwMemb.IsVertical)
                {
                    continue;
                }
                if (wwMemb.Type != MemberType.Stud && wwMemb.Type != MemberType.King &&
                    wwMemb.Type != MemberType.BlockingStud && wwMemb.Type != MemberType.DoorStud &&
                    wwMemb.Type != MemberType.QuadStud && wwMemb.Type != MemberType.BlockFactored)
                {
                    continue;
                }

                // A member counts on the left only if its right edge is left of the opening, and
                // on the right only if its left edge is right of the opening. A member overlapping
                // the opening is ignored on that side. The nearest such edge on each side is kept.
                wwMemb.XExtents(out float left, out float right);
                // Located to the left of the opening
                if (right < intersectedMainMemberLeftEdge)
                {
                    float distance = (intersectedMainMemberLeftEdge - right);
                    if (distance.IsLessThan(closestLeftDistance, Units.ToleranceDistance))
                    {
                        closestLeftDistance = distance;
                        closestLeftX = right;
                    }
                }
                if (left > intersectedMainMemberRightEdge)
                {
                    float distance = (left - intersectedMainMemberRightEdge);
                    if (distance.IsLessThan(closestRightDistance, Units.ToleranceDistance))
                    {
                        closestRightDistance = distance;
                        closestRightX = left;
                    }
                }
            }

            // One call fills the gap from the nearest left member to the opening's left edge, and
            // the other fills the gap from the opening's right edge to the nearest right member.
            CreateBlockOnOpeningSide(blockingRegionBottom, blockingRegionTop,
                closestLeftX, intersectedMainMemberLeftEdge, sideBlockingProperties, autoBlockingProps);
            CreateBlockOnOpeningSide(blockingRegionBottom, blockingRegionTop,
                intersectedMainMemberRightEdge, closestRightX, sideBlockingProperties, autoBlockingProps);
        }

        private void CreateBlockOnOpeningSide(float blockingRegionBottom, float blockingRegionTop,
            float blockLeft, float blockRight, OpeningSideBlockingProperties sideBlockingProperties,
            IBlockingProperties autoBlockingProps)
        {
            // The region is a rectangle between the two x values, with the same bottom and top on
            // both sides.
            var intersectedRegion = new Region2D(blockLeft, blockingRegionBottom, blockingRegionTop,
                blockRight, blockingRegionBottom, blockingRegionTop);

            // Upper Block Properties
            float upperBlockY = blockingRegionBottom + sideBlockingProperties.SideBlocksUpperOffset;
            var upperBlockLine = new LineSeg(new FPoint(blockLeft, upperBlockY), new FPoint(blockRight, upperBlockY));
            // Each block's properties are wrapped twice: first to apply its justification to the
            // automatic blocking row properties, then to set a material selection with its ply
            // count.
            IBlockingProperties upperBlockProps =
                new AccessoryBlockingProperties(autoBlockingProps, sideBlockingProperties.SideBlocksUpperJustification);
            upperBlockProps = new AccessoryBlockingProperties(upperBlockProps, NonDesignMaterialSelection.NewInstance(upperBlockProps.BlockingMaterialSelector, (int)sideBlockingProperties.SideBlocksUpperPlies));
            // Each CreateBlocks call gets its own new region collection built from the same
            // rectangle.
            BlockFabricator.CreateBlocks(new Region2DCollection(intersectedRegion), this, upperBlockLine, upperBlockProps, false, MemberType.SideBlocking);

            // Lower Block Properties
            float lowerBlockY = blockingRegionBottom + sideBlockingProperties.SideBlocksLowerOffset;
            var lowerBlockLine = new LineSeg(new FPoint(blockLeft, lowerBlockY), new FPoint(blockRight, lowerBlockY));
            IBlockingProperties lowerBlockProps =
                new AccessoryBlockingProperties(autoBlockingProps, sideBlockingProperties.SideBlocksLowerJustification);
            lowerBlockProps = new AccessoryBlockingProperties(lowerBlockProps, NonDesignMaterialSelection.NewInstance(lowerBlockProps.BlockingMaterialSelector, (int)sideBlockingProperties.SideBlocksLowerPlies));
            BlockFabricator.CreateBlocks(new Region2DCollection(intersectedRegion), this, lowerBlockLine, lowerBlockProps, false, MemberType.SideBlocking);
        }

        private void FabricateSafetyRails()
        {
            // Nothing happens when no rail properties are configured.
            if (Properties.SafetyRailProps.RailPropsCollection.Count > 0)
            {
                var openingHole = roughOpening.CalcAbsoluteOpeningHolePolygon((IWall)this.ParentWall as CommonWall, false);
                float left = openingHole.Left();
                float right = openingHole.Right();

                // The available regions are trimmed to the opening hole's vertical range and to
                // its x range. For the left side, only regions continuous towards the end from the
                // hole's left edge are kept.
                Region2DCollection perimeterRegion = AvailableRegions.GetEverythingAbove(openingHole.Bottom());
                perimeterRegion = perimeterRegion.GetEverythingBelow(openingHole.Top());
                perimeterRegion = perimeterRegion.GetEverythingTowardsStart(right);
                perimeterRegion = perimeterRegion.GetContinuousRegionsTowardsEnd(left);

                float bottom = ParentWall.BottomHeightLocal();

                foreach (var railProps in Properties.SafetyRailProps.RailPropsCollection)
                {
                    // Each rail's height is measured from the wall's local bottom, not from the
                    // hole. Example: a wall bottom of 0 and a rail height of 36 give a horizontal
                    // line at 36 running from the hole's left to its right.
                    float topAndLeft = bottom + railProps.Height;
                    var newLine = new LineSeg(new FPoint(left, topAndLeft), new FPoint(right, topAndLeft));

                    BlockFabricator.CreateBlocks(perimeterRegion, this, newLine, railProps, false, MemberType.SafetyRailBlocking);
                }
            }
        }
        #endregion
    }
}
