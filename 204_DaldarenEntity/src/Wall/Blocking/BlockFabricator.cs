/*
 * Lays out blocking members in the free regions of a wood wall. CreateBlocks walks every ply and
 * every region, intersects offset top and bottom lines with the region, and either starts a
 * member, stretches the previous member when its end meets this one's start, or, when infill is
 * allowed and the span is under the job's minimum block length, places a row of narrow infill
 * blocks. Infill placement first carves out space taken by other automatic blocking rows, then
 * either moves an overlapping row or fits the block to the nearest free band. A final pass drops
 * members whose two sides are both too short.
 */
namespace Daldaren.Entity.Wall.Blocking
{
    #region Usings

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Daldaren.Entity.Wall.Utilities;
    using Daldaren.Geometry;
    using Daldaren.Materials;
    using Daldaren.Member;
    using Daldaren.ServiceInterfaces;
    using Daldaren.Settings;
    using Daldaren.Shared;
    using Daldaren.Shared.DisplayProperties;
    using Daldaren.Shared.DisplayProperties.Wall.Blocking;
    using Daldaren.Woodwall.Utilities;

    #endregion

    public class BlockFabricator
    {
        /// <summary>
        /// Looks up the job's display blocking settings through the entity's containing job;
        /// CreateBlocks reads the minimum block length and the infill switch from them.
        /// </summary>
        private static BlockingSettings GetJobBlockingSettings(IEntity entity)
        {
            return entity.ContainingJob.CreatePropertiesType<DisplayBlockingSettings>().Properties;
        }

        /// <summary>
        /// Decides whether a candidate block between topSeg and btmSeg is dropped because it lies
        /// in a wall opening; returns false whenever no opening is found at the block's centre.
        /// </summary>
        private static bool SkipBlockInOpening(IWoodWall wall, LineSeg topSeg, LineSeg btmSeg, IWoodWallComponent component, IBlockingProperties blockingProps)
        {
            bool returnValue = false;
            // Only automatic blocking rows are tested, so any other component keeps its block.
            if (!(component is AutomaticBlocking))
            {
                return returnValue;
            }
            // The rectangle runs from the top segment's start to the bottom segment's end, so its
            // centre is the middle of the candidate block and picks which opening, if any, it
            // falls in.
            FRect potentialRegionRect = new FRect(topSeg.StartPoint, btmSeg.EndPoint);
            FPoint potentialRegionCenter = potentialRegionRect.CenterPoint();
            CommonWall cWall = wall as CommonWall;

            IOpeningAssembly opening = cWall.OpeningFromPoint(potentialRegionCenter);
            if (opening != null)
            {
                Polygon4 openingExtents = opening.ContainedRoughOpening.CalcAbsoluteOpeningHoleExtents(cWall);

                LineEq potentialRegionLeftEq = new LineEq(potentialRegionRect.BottomLeft, potentialRegionRect.TopLeft);
                LineEq potentialRegionRightEq = new LineEq(potentialRegionRect.BottomRight, potentialRegionRect.TopRight);
                // With cripple-bay blocking off, a block centred in an opening is skipped; with it
                // on, the block is kept unless it comes too close to the header or the sill.
                if (blockingProps.BlockingAtCrippleBays)
                {
                    OpeningBlockingProperties openingBlockProps = wall.Properties.OpeningBlockingProps;
                    // The rough-opening top height is shifted by the wall's bottom height so it
                    // can be compared with the block centre; a centre higher than this puts the
                    // block in the bay over the header, otherwise in the bay under the sill.
                    float defaultOpeningHeight = opening.ContainedRoughOpening.Properties.RoughOpeningTopHeight +
                        wall.BottomHeightLocal();
                    if (potentialRegionCenter.Y > defaultOpeningHeight)
                    {
                        LineEq topOfOpeningEq = new LineEq(openingExtents.TopLeft(), openingExtents.TopRight());
                        FPoint leftPotentialRegionAtOpeningIntersect = topOfOpeningEq.Intersect(potentialRegionLeftEq);
                        FPoint rightPotentialRegionAtOpeningIntersect = topOfOpeningEq.Intersect(potentialRegionRightEq);
                        // Each side of the block is tested against the line through the opening's
                        // top edge: a bottom-left Y of 90 and an intersection at 85 give 5, so a
                        // MinDistHeaderTopPlate of 6 skips the block.
                        if (potentialRegionRect.BottomLeft.Y - leftPotentialRegionAtOpeningIntersect.Y <
                            openingBlockProps.MinDistHeaderTopPlate)
                        {
                            returnValue = true;
                        }
                        else if (potentialRegionRect.BottomRight.Y - rightPotentialRegionAtOpeningIntersect.Y <
                            openingBlockProps.MinDistHeaderTopPlate)
                        {
                            returnValue = true;
                        }
                    }
                    else
                    {
                        LineEq btmOfOpeningEq = new LineEq(openingExtents.BottomLeft(), openingExtents.BottomRight());
                        FPoint leftPotentialRegionAtOpeningIntersect = btmOfOpeningEq.Intersect(potentialRegionLeftEq);
                        FPoint rightPotentialRegionAtOpeningIntersect = btmOfOpeningEq.Intersect(potentialRegionRightEq);
                        // Mirror of the header case: the Y of the line through the opening's
                        // bottom edge minus the block's top corner Y, checked on the left and then
                        // the right, must reach MinDistSillBottomPlate.
                        if (leftPotentialRegionAtOpeningIntersect.Y - potentialRegionRect.TopLeft.Y <
                            openingBlockProps.MinDistSillBottomPlate)
                        {
                            returnValue = true;
                        }
                        else if (rightPotentialRegionAtOpeningIntersect.Y - potentialRegionRect.TopRight.Y <
                            openingBlockProps.MinDistSillBottomPlate)
                        {
                            returnValue = true;
                        }
                    }
                }
                else
                {
                    returnValue = true;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Updates the staggering.
        /// </summary>
        /// <param name="staggering">if set to <c>true</c> [staggering].</param>
        /// <param name="currentStaggerOffset">The current stagger offset.</param>
        /// <param name="zeroStagger">The zero stagger.</param>
        /// <param name="staggerOffset">The stagger offset.</param>
        /// <param name="topLine">The top line.</param>
        /// <param name="veryTopLine">The very top line.</param>
        /// <param name="refLine">The reference line.</param>
        /// <param name="btmLine">The BTM line.</param>
        /// <param name="width">The width.</param>
        /// <param name="ply">The ply.</param>
        private static void UpdateStaggering(bool staggering, ref float currentStaggerOffset, float zeroStagger,
            float staggerOffset, ref LineEq topLine, LineEq veryTopLine, ref LineEq refLine, ref LineEq btmLine, float width, int ply)
        {
            // Flips the offset between zeroStagger and staggerOffset, so with zero 0 and offset 16
            // successive calls give 16, 0, 16; the lines are then rebuilt from veryTopLine for
            // this ply. Nothing changes when staggering is false.
            if (staggering)
            {
                if (currentStaggerOffset == zeroStagger)
                {
                    currentStaggerOffset = staggerOffset;
                }
                else
                {
                    currentStaggerOffset = zeroStagger;
                }
                // Ply n sits n widths in from veryTopLine plus the stagger; refLine is the centre
                // of that ply and btmLine lies a full width from topLine.
                topLine = veryTopLine.ParallelDis(-ply * width + currentStaggerOffset);
                refLine = topLine.ParallelDis(-width / 2);
                btmLine = topLine.ParallelDis(-width);
            }
        }

        /// <summary>
        /// Same as the full overload with the member type fixed to SecondaryBlocking.
        /// </summary>
        public static void CreateBlocks(Region2DCollection availableRegions, IWoodWallComponent component,
            LineSeg blockingRefSeg, IBlockingProperties blockingProps, bool blockHeightsAlternate)
        {
            MemberType memberType = MemberType.SecondaryBlocking;
            CreateBlocks(availableRegions, component, blockingRefSeg, blockingProps, blockHeightsAlternate, memberType);
        }

        public static void CreateBlocks(Region2DCollection availableRegions, IWoodWallComponent component,
            LineSeg blockingRefSeg, IBlockingProperties blockingProps, bool blockHeightsAlternate, MemberType memberType)
        {
            #region Setup the reference segment

            // Here we make sure that the reference segment is left to right so kind of normalize it for rest of the code.
            // Finally, make line eq out of the segment.
            LineSeg refSeg = (blockingRefSeg[0].X < blockingRefSeg[1].X) ? new LineSeg(blockingRefSeg) :
                new LineSeg(blockingRefSeg[1], blockingRefSeg[0]);
            // Everything below works from this left-to-right copy, so refSeg[0] is the left end
            // and refSeg[1] the right end.
            LineEq refEq = new LineEq(refSeg);

            #endregion

            #region Exit early if we don't have any space for blocking.

            // The component has to implement IBelongInWall; the parent wall supplies thickness,
            // heights, block length, stagger direction and opening lookups.
            IWoodWall wall = ((IBelongInWall)component).ParentWall as IWoodWall;
            Region2DCollection processedRegions = availableRegions;

            if (blockingProps.BlockPlacement == BlockPlacement.CodeMinimumsOnly) // Create ONLY 16" blocks when available and then stop.
            {
                // The clipped collection only supplies the outer X values; the regions themselves
                // are taken from the full availableRegions at those two X values.
                processedRegions = new Region2DCollection();
                Region2DCollection codeBlockRegions = availableRegions.GetEverythingTowardsStart(refSeg[1].X).GetEverythingTowardsEnd(refSeg[0].X);
                // We know only want the start pt and end pt regions in case we have an entire cripple blockspacing tall between two trimmers and we don't want to add the cripple height blocks in there
                processedRegions.Add(availableRegions.GetRegionsWithXValue(codeBlockRegions.StartMostX));
                processedRegions.Add(availableRegions.GetRegionsWithXValue(codeBlockRegions.EndMostX));
            }

            // Returning here also skips the short-block cleanup at the end of the method.
            if (processedRegions.Count == 0)
            {
                return;
            }

            #endregion

            #region Member and blocking props Setup

            float distanceFromWallSce = blockingProps.DistanceFromWallSide;
            // Centreline justification ignores DistanceFromWallSide and centres the material
            // across the wall: a 5.5 thick wall and 3.5 deep material give 1.0 from each side.
            if (MemberJustification.Centerline == blockingProps.Justification)
            {
                distanceFromWallSce = (((ISimpleWall)wall).Thickness
                    - blockingProps.BlockingMaterialSelector.SelectedInstanceMaterial.ActualDepth) / 2;
            }

            // Production style stays at the default unless the component is an opening whose rough
            // opening carries a production scheme, which then picks the style for memberType.
            WallMemberProductionStyle prodStyle = WallMemberProductionStyle.Default;
            OpeningAssembly opening = component as OpeningAssembly;
            if (opening != null && opening.ContainedRoughOpening != null && opening.ContainedRoughOpening.Properties.MemberProductionScheme != null)
            {
                prodStyle = opening.ContainedRoughOpening.Properties.MemberProductionScheme.GetWallMemberProductionStyle(memberType);
            }
            WallMemberProperties mbrProps = WallMemberProperties.NewInstance(
                     blockingProps.BlockingMaterialSelector,
                     memberType,
                     MemberReduction.None,
                     blockingProps.FaceIsPrimary,
                     distanceFromWallSce,
                     OrientationModification.None,
                     prodStyle);

            // Spacing marks are counted from the left end of the reference segment.
            float startPt = refSeg[0].X;
            float blockSpacing = blockingProps.Spacing;
            // The spacing-mark test runs only for the two full-spacing placements and only with a
            // spacing above tolerance, which also keeps a zero divisor out of the count below.
            bool needsORCPly = (blockingProps.BlockPlacement == BlockPlacement.FullSpacing || blockingProps.BlockPlacement == BlockPlacement.CodeMinimumsAndFullSpacing) && blockSpacing > Units.ToleranceDistance;
            BlockingSettings jobBlockingSettings = GetJobBlockingSettings(component);
            // Lowered by the tolerance so a block exactly at the minimum length passes the >=
            // checks used when merging members.
            float blockingLenCutOff = jobBlockingSettings.MinimumBlockLength - Units.ToleranceDistance;

            bool staggering = false;
            float staggerOffset = 0f;
            if (blockingProps.BlockPlacement == BlockPlacement.FullSpacing || blockingProps.BlockPlacement == BlockPlacement.CodeMinimumsAndFullSpacing)
            {
                // Staggering is only possible for full-spacing placements, and alternating block
                // heights take precedence over the Staggered setting and its distance.
                if (blockHeightsAlternate)
                {
                    float lowestPointofRefSeg = Math.Min(blockingRefSeg[0].Y, blockingRefSeg[1].Y);
                    staggerOffset = wall.TopHeightLocal() - lowestPointofRefSeg - lowestPointofRefSeg;
                    staggering = true;
                }
                else if (blockingProps.Staggered)
                {
                    staggerOffset = blockingProps.StaggerDistance;
                    staggering = true;
                }
            }

            // When staggering on a wall that starts at its right end, regions are sorted by their
            // lower right side and then visited in that order.
            if (staggering && wall.StartsAtRightEnd)
            {
                IComparer compareRectangles = new Region2DComparer(Region2DComparer.Region2DSortType.LowerRightSide);
                processedRegions = processedRegions.Sort(compareRectangles);
            }

            #endregion

            #region Block layout loops

            // 2. Iterate through all the spacing we need
            for (int ply = 0; ply < blockingProps.BlockingMaterialSelector.SelectedMaterialPly; ++ply)
            {
                // Group state is reset for each ply: the member that began the current run of
                // touching blocks, its start line and its current end line, plus the stagger
                // offset, which starts at zero.
                IWoodWallMember lastTopMostMemberInGroup = null;
                LineEq lastTopMostBlockingLInEq = null;
                LineEq lastBottomMostBlockingLInEq = null;
                float currentStaggerOffset = 0f;

                NonDesignMaterialSelection nonDesignMaterialSelection = blockingProps.BlockingMaterialSelector;
                WallMemberProperties wmProps = mbrProps;
                WallMemberProperties previousWmProps = wmProps;

                Region2D previousRegion = null;

                // Set once any member is added in this ply and never cleared inside it, so from
                // then on every move to a region not stacked with the previous one swaps materials
                // under CodeMinimumsAndFullSpacing.
                bool programCurrentGroupAsNoLossSchedule = false;
                foreach (Region2D currentRegion in processedRegions)
                {
                    if (blockingProps.BlockPlacement == BlockPlacement.CodeMinimumsAndFullSpacing
                        && previousRegion != null
                        && !currentRegion.IsStackedWith(previousRegion) 
                        && programCurrentGroupAsNoLossSchedule)
                    {
                        // Toggles between the primary and alternate material selectors, rebuilding
                        // the member properties from mbrProps with the chosen one.
                        if(nonDesignMaterialSelection == blockingProps.BlockingMaterialSelector)
                        {
                            nonDesignMaterialSelection = blockingProps.AlternateBlockingMaterialSelector;
                        }
                        else
                        {
                            nonDesignMaterialSelection = blockingProps.BlockingMaterialSelector;
                        }
                        // The outgoing properties are kept so a merge into the previous group at
                        // the Create call below still uses that group's material.
                        previousWmProps = wmProps;
                        wmProps = WallMemberProperties.NewInstance(mbrProps, nonDesignMaterialSelection);
                    }

                    // The thin width serves as the ply depth here; totalWidth is the full
                    // thickness over every ply of the current selector, e.g. 1.5 by 2 plies gives
                    // 3.0.
                    float depth = wmProps.ThinWidth;
                    float totalWidth = depth * nonDesignMaterialSelection.SelectedMaterialPly;
                    float halfMemberLen = wall.BlockLength/2;

                    // Half a member width, used to widen the spacing-mark test; flat material uses
                    // the thin depth instead.
                    float halfWdt = (nonDesignMaterialSelection.SelectedMaterialIsFlat) ? wmProps.ThinDepth / 2 : depth / 2;
                    // Margin used further down to treat a region as close enough to the block
                    // lines even when they miss it.
                    float ytopMargin = 3 * depth;
                    
                    LineEq blockRefLine;
                    // The reference line is the interior face; exterior and any other
                    // justification shift it by the full or half total width.
                    switch (blockingProps.ReferenceSide)
                    {
                        case (BlockingJustification.InteriorSide):
                            blockRefLine = refEq;
                            break;
                        case (BlockingJustification.ExteriorSide):
                            blockRefLine = refEq.ParallelDis(totalWidth);
                            break;
                        default:
                            blockRefLine = refEq.ParallelDis(totalWidth / 2);
                            break;
                    }
                    // These lines are rebuilt for every region from blockRefLine, so the only
                    // stagger carried between regions is currentStaggerOffset; with depth 1.5 at
                    // ply 1 and no stagger, the three lines are shifted by -1.5, -2.25 and -3.0.
                    LineEq topLine = blockRefLine.ParallelDis(-ply * depth + currentStaggerOffset);
                    LineEq refLine = topLine.ParallelDis(-depth / 2);
                    LineEq btmLine = topLine.ParallelDis(-depth);
                    
                    // findIntersectPt records horizontal overlap with the reference segment and
                    // findCombinedPt that both block lines cross the region; both steer the
                    // stagger update below.
                    bool findIntersectPt = false;
                    bool findCombinedPt = false;
                    bool updateStaggering = staggering;

                    // Use region2D (xStart, xEnd pts) instead of rect (top left/right, bottom left/right) 
                    // because we're just interested in the horizontal availability of the quad here.
                    if (currentRegion.Width > Units.ToleranceDistance &&
                        refSeg[0].X < currentRegion.XEnd &&
                        refSeg[1].X > currentRegion.XStart)
                    {
                        findIntersectPt = true;
                        // A block needs both edge lines to cross the region; if either misses, no
                        // member is made here.
                        LineSeg topIntSeg = currentRegion.IntersectingSegment(topLine);
                        LineSeg btmIntSeg = currentRegion.IntersectingSegment(btmLine);
                        if (topIntSeg != null && btmIntSeg != null)
                        {
                            findCombinedPt = true;

                            // Both intersections are put left to right so index 0 is the left end
                            // and 1 the right end for the lines built below.
                            if (topIntSeg[0].X > topIntSeg[1].X)
                            {
                                topIntSeg.SwapEnds();
                            }
                            if (btmIntSeg[0].X > btmIntSeg[1].X)
                            {
                                btmIntSeg.SwapEnds();
                            }

                            if (needsORCPly)
                            {
                                // Counts spacing marks inside the top span widened by half a
                                // member width on each side: from startPt 0 with spacing 16 and
                                // halfWdt 0.75, a span of 10 to 14 gives floor(14.75/16) -
                                // floor(9.25/16) = 0 and is skipped, while 10 to 17 gives 1 and is
                                // kept.
                                float topLeftConnectedRegionStart = topIntSeg[0].X - halfWdt - startPt;

                                int numOrcBlocksFromLeftConnectedRegion = (int)Math.Floor((topIntSeg[1].X + halfWdt - startPt) / blockSpacing) -
                                                                          (int)Math.Floor(topLeftConnectedRegionStart / blockSpacing);

                                if (numOrcBlocksFromLeftConnectedRegion == 0)
                                {
                                    // Continuing here also skips the stagger update and leaves
                                    // previousRegion unchanged.
                                    continue;
                                }
                            }

                            // in this case btm left is on left of region
                            LineEq tmpBlockTopLineEq = new LineEq(btmIntSeg[0], topIntSeg[0]);
                            // The block's length runs between its two ends: tmpBlockTopLineEq
                            // passes through the left ends of both intersections and
                            // tmpBlockBtmLineEq through the right ends.
                            LineEq tmpBlockBtmLineEq = new LineEq(topIntSeg[1], btmIntSeg[1]);
                            // Infill is chosen when the job allows it and even the longer of the
                            // two edge spans falls short of the minimum block length.
                            float maxBlockLength = Math.Max(topIntSeg.Length(), btmIntSeg.Length());
                            bool infilling = jobBlockingSettings.AllowInfillBlocking &&
                                maxBlockLength.IsLessThan(blockingLenCutOff, Units.ToleranceDistance);
                            if (wall.StartsAtRightEnd & updateStaggering && !infilling)
                            {
                                // Here we know where the right end of a vertical block is at the right end of
                                // the wall when we create automatic blocking so have to change direction.
                                tmpBlockTopLineEq = new LineEq(btmIntSeg[1], topIntSeg[1]);
                                tmpBlockBtmLineEq = new LineEq(topIntSeg[0], btmIntSeg[0]);
                            }
                            // Skipping here also leaves previousRegion and the stagger offset
                            // untouched for this region.
                            if (SkipBlockInOpening(wall, topIntSeg, btmIntSeg, component, blockingProps))
                            {
                                continue;
                            }

                            if (lastBottomMostBlockingLInEq != null && // is there a previous set
                                Math.Abs(tmpBlockTopLineEq.ParallelDist(lastBottomMostBlockingLInEq)) < Units.ToleranceDistance
                                ) // and is the top of this one the end of the last one +or- some tolerance then
                            {
                                // The new block starts where the group's last one ended, so the
                                // group's first member is rebuilt to run from its original start
                                // line to this block's end instead of making a second member.
                                lastTopMostMemberInGroup.Create(refLine, lastTopMostBlockingLInEq, tmpBlockBtmLineEq, previousWmProps);
                                // It is added only once, and only when both its sides reach the
                                // minimum length; a shorter one can still be added by a later
                                // merge that lengthens it.
                                if (!component.Entities.Contains(lastTopMostMemberInGroup)
                                    && lastTopMostMemberInGroup.RightSegment.Length() >= blockingLenCutOff
                                    && lastTopMostMemberInGroup.LeftSegment.Length() >= blockingLenCutOff)
                                {
                                    component.AddEntity(lastTopMostMemberInGroup);
                                }

                                // Only the end moves; the group's start line and member stay the
                                // same for further merges.
                                lastBottomMostBlockingLInEq = tmpBlockBtmLineEq;
                            }
                            else
                            {
                                IWoodWallMember memb = null;

                                /* Infilling
                                 * If a block is greater than a certain length and the minimum 16" code block cannot
                                 * be placed then we need to create a series of tapered infill blocks along that 16" block locantion.
                                 * We are only dealing with scenarios where the desired block is too wide to fit, 
                                 * infilling height wise to accomodate the spacing may need to be dealt with and may
                                 * require a different approach.
                                 */
                                if (infilling)
                                {
                                    List<IWoodWallMember> infillBlockCollection;
                                    // Infill is only tried for the first ply; when nothing is
                                    // built memb stays null, so no new group starts and the
                                    // previous group stays open for merging.
                                    if (ply < 1 && TryCreateInfillBlocks(component, currentRegion, wmProps, refLine, tmpBlockTopLineEq,
                                        maxBlockLength, halfMemberLen, blockingLenCutOff, out infillBlockCollection))
                                    {
                                        foreach (IWoodWallMember tmpMbr in infillBlockCollection)
                                        {
                                            component.AddEntity(tmpMbr);
                                            programCurrentGroupAsNoLossSchedule = true;
                                        }
                                        // The last infill member becomes the group's anchor, so a
                                        // following touching block would rebuild that member.
                                        memb = infillBlockCollection[infillBlockCollection.Count - 1];
                                    }
                                }
                                else
                                {
                                    // The factory may return null, in which case nothing is added
                                    // and the group state is left as it was.
                                    memb = WoodWallMemberFactory.NewIMemberInstance(component, refLine, tmpBlockTopLineEq, tmpBlockBtmLineEq, wmProps);
                                    if (memb != null)
                                    {
                                        component.AddEntity(memb);
                                        programCurrentGroupAsNoLossSchedule = true;
                                    }
                                }

                                if (memb != null)
                                {
                                    lastBottomMostBlockingLInEq = tmpBlockBtmLineEq;
                                    lastTopMostBlockingLInEq = tmpBlockTopLineEq;
                                    lastTopMostMemberInGroup = memb;
                                }
                            }
                        }
                    }

                    // Now that we can see that ref line intersects the quad at some point we need to determine what
                    // region we should continue to look at next based on the next block layout pattern which is
                    // based only on staggering and orientation settings.

                    if (!(findIntersectPt && findCombinedPt) && updateStaggering)
                    {
                        // When the block lines missed this region, it still counts as hit if it is
                        // the closest stacked region and either line crosses it or passes within
                        // ytopMargin, three member depths, of one of its corners.
                        if (!findCombinedPt)
                        {
                            Region2D closestRegion = processedRegions.GetClosestStackedRegion(currentRegion, refEq);
                            if (closestRegion == currentRegion)
                            {
                                LineSeg tmpRefTopPt = currentRegion.IntersectingSegment(topLine);
                                LineSeg tmpRefBtmPt = currentRegion.IntersectingSegment(btmLine);
                                findCombinedPt = tmpRefTopPt != null || tmpRefBtmPt != null;
                                if (!findCombinedPt)
                                {
                                    findCombinedPt = topLine.Distance(currentRegion.BtmStartPt) < ytopMargin ||
                                        topLine.Distance(currentRegion.BtmEndPt) < ytopMargin ||
                                        btmLine.Distance(currentRegion.TopStartPt) < ytopMargin ||
                                        btmLine.Distance(currentRegion.TopEndPt) < ytopMargin;
                                }
                            }
                        }
                        // A region accepted through that looser test still needs horizontal
                        // overlap with the reference segment.
                        if (findCombinedPt && !findIntersectPt)
                        {
                            findIntersectPt = currentRegion.Width > Units.ToleranceDistance &&
                               refSeg[0].X < currentRegion.XEnd &&
                               refSeg[1].X > currentRegion.XStart;
                        }
                        // The stagger only advances for a region that both overlaps and is crossed
                        // or nearly crossed.
                        updateStaggering = findIntersectPt & findCombinedPt;
                    }

                    // The offset flips only when the wall reports this region as not contiguous
                    // with the following one, so touching regions share one height.
                    if (updateStaggering &&
                        !((WoodWall)wall).IsCurrentRegionContiguousWithSubsequentRegion(processedRegions, currentRegion))
                    {
                        UpdateStaggering(staggering, ref currentStaggerOffset, 0, staggerOffset,
                            ref topLine, blockRefLine, ref refLine, ref btmLine, depth, ply);
                    }
                    // Reached only when the region was not skipped by one of the continue
                    // statements above.
                    previousRegion = currentRegion;                                        
                }
            }

            #endregion

            // Runs after all plies over the component's internal entities, not only the members
            // made in this call.
            RemoveShortBlocks(component, blockingLenCutOff);
        }

        /// <summary>
        /// Builds a row of infill members side by side across infillSpace from startLine, all
        /// between the start and end lines chosen by GetInfillBlockStartAndEnd; returns true when
        /// at least one member was made.
        /// </summary>
        private static bool TryCreateInfillBlocks(IWoodWallComponent component, Region2D region, WallMemberProperties mbrProps,
            LineEq refLine, LineEq startLine, float infillSpace, float halfLength, float minLen, out List<IWoodWallMember> blockCollection)
        {
            blockCollection = new List<IWoodWallMember>();

            LineEq blockStart;
            LineEq blockEnd;

            if (GetInfillBlockStartAndEnd(region, component, refLine, startLine, infillSpace, halfLength, minLen, out blockStart, out blockEnd))
            {
                float currentSpacing = 0;

                // Each member is centred half its width past the running offset, then the offset
                // moves past it: with width 1.5 and space 4, members are centred at 0.75 and 2.25,
                // leaving 1.0, so the last is built from a 1.0 width and centred at 3.5.
                while ((currentSpacing.IsLessThan(infillSpace, Units.ToleranceDistance)))
                {
                    // Size the member.
                    WallMemberProperties mbrPropsToBeUsed = mbrProps;
                    // Only the final member is narrowed, to whatever width is left.
                    if (infillSpace - currentSpacing < mbrProps.ThinWidth)
                    {
                        mbrPropsToBeUsed = WallMemberProperties.NewInstance(mbrProps, mbrProps.ThinDepth, infillSpace - currentSpacing);
                        mbrPropsToBeUsed = WallMemberProperties.UpdateThinWidthAndDepthFixedSideType(mbrPropsToBeUsed);
                    }
                    // Every infill member gets the InfillBlocking type, whatever type the caller's
                    // properties had.
                    mbrPropsToBeUsed = WallMemberProperties.NewInstance(mbrPropsToBeUsed, MemberType.InfillBlocking);

                    currentSpacing += mbrPropsToBeUsed.ThinWidth / 2; // Move out from PT

                    LineEq startPtForOffset = startLine.ParallelDis(currentSpacing);
                    IWoodWallMember memb = WoodWallMemberFactory.NewIMemberInstance(component, startPtForOffset, blockStart, blockEnd, mbrPropsToBeUsed);
                    if (memb == null)
                    {
                        // A failed member ends the row; members already built are still returned.
                        break;
                    }
                    blockCollection.Add(memb);
                    currentSpacing += mbrPropsToBeUsed.ThinWidth / 2;
                }
            }
            return blockCollection.Count > 0;
        }

        private static bool GetInfillBlockStartAndEnd(Region2D region, IWoodWallComponent component, LineEq refLine, LineEq startLine,
            float infillSpace, float halfLength, float minLen, out LineEq blockStart, out LineEq blockEnd)
        {
            bool acceptBlocking = true;
            float infillTolerance = Units.ToleranceDistance;
            // The infill span runs infillSpace to the right of the start line's segment start.
            float leftX = startLine.GetASegment().StartPoint.X;
            float rightX = leftX + infillSpace;

            // The block ends sit halfLength either side of the reference line, giving a desired
            // length of twice halfLength; desiredRegion is that band across the infill span.
            blockStart = refLine.ParallelDis(halfLength);
            blockEnd = refLine.ParallelDis(-halfLength);

            float desiredLength = halfLength * 2;
            float desiredTop = blockStart.GetASegment().StartPoint.Y;
            float desiredBottom = blockEnd.GetASegment().StartPoint.Y;
            float desiredTopYValue = Math.Max(desiredTop, desiredBottom);
            float desiredBottomYValue = Math.Min(desiredTop, desiredBottom); // OVerkill ensuring this.
            Region2D desiredRegion = new Region2D(leftX, desiredBottomYValue, desiredTopYValue,
                rightX, desiredBottomYValue, desiredTopYValue);
            FPoint desiredCentre = new FPoint((leftX + rightX) / 2, (desiredTopYValue + desiredBottomYValue) / 2);
            PolygonN desiredQuad = new PolygonN(desiredRegion.RegionPolygon);

            // The free band starts as one region across this region's X range, with its Y limits
            // taken from the lower ends of the region's top and bottom segments.
            float availableMinY = Math.Min(region.TopSeg.StartPoint.Y, region.TopSeg.EndPoint.Y);
            float availableMaxY = Math.Min(region.BtmSeg.StartPoint.Y, region.BtmSeg.EndPoint.Y);
            Region2DCollection availableRegions = new Region2DCollection(new Region2D(region.XStart, availableMaxY,
                availableMinY, region.XEnd, availableMaxY, availableMinY));
            List<IWoodWallMember> overlappingBlocks = new List<IWoodWallMember>();
            // For each member of any automatic blocking row in the wall that lies within the
            // infill span and overlaps the free band, its Y extent across the region's width is
            // removed from the free band.
            foreach (AutomaticBlocking otherRow in ((IBelongInWall)component).ParentWall.Entities.GetAllEntitiesOfType(typeof(AutomaticBlocking), false))
            {
                foreach (IEntity mbr in otherRow.Entities)
                {
                    WoodWallMember wallMbr = mbr as WoodWallMember;
                    if (wallMbr != null
                        && leftX.IsLessThanOrEqual(wallMbr.SmallestX, infillTolerance)
                        && wallMbr.GreatestX.IsLessThanOrEqual(rightX, infillTolerance)
                        && availableRegions.Overlaps(wallMbr.CenterSegment))
                    {
                        // Make a region, which we will transform as little as possible from the original member.
                        PolygonN wallMbrQuad = wallMbr.PolyLocal;
                        Region2D regMetric = new Region2D(region.XStart,
                                                wallMbrQuad.Bottom(),
                                                wallMbrQuad.Top(),
                                                region.XEnd,
                                                wallMbrQuad.Bottom(),
                                                wallMbrQuad.Top());
                        availableRegions.Remove(regMetric);
                        // Only members whose outline overlaps the desired block are kept as
                        // candidates to move.
                        if (wallMbrQuad.Overlaps(desiredQuad))
                        {
                            // Only consider it for transforming if it could possibly fill 
                            // the holes left by the Infill.
                            overlappingBlocks.Add(wallMbr);
                        }
                    }
                }
            }

            // Of what is left, the free region whose centre is nearest the desired block's centre
            // is used.
            Region2D availableRegion = availableRegions.OrderBy(reg =>
                reg.RegionPolygon.Centre().DistanceSq(desiredCentre)).FirstOrDefault(); // Find the area we can use without overlapping something else.

            if (availableRegion == null)
            {
                return false; // Cant be done. More than a big enough amount of the region covered.
            }

            // Example: a free band from 38 to 52 is 14 long; with a minimum length of 12 it is
            // used, with 16 it is rejected.
            float availableLength = Math.Abs(availableRegion.YTop - availableRegion.YBtm);

            if (availableLength < minLen)
            {
                return false; // Region too small. Not worth processing.
            }

            // Moving other rows is only attempted when the component is itself an automatic
            // blocking row, since that path needs its row lines.
            if (overlappingBlocks.Any() && component is AutomaticBlocking)
            {
                acceptBlocking = AdjustForOverlappingBlocks(region, component, ref blockStart, ref blockEnd, desiredLength, desiredTopYValue, desiredBottomYValue,
                    desiredRegion, desiredCentre, leftX, rightX, overlappingBlocks, availableRegion, availableLength);
            }
            else
            {
                acceptBlocking = AdjustForAvailableRegion(region, ref blockStart, ref blockEnd, desiredLength, desiredTopYValue, desiredBottomYValue,
                    desiredRegion, availableRegion, availableLength);
            }
            return acceptBlocking;
        }

        /// <summary>
        /// Measures the vertical span covered by this row and the first overlapping block's row at
        /// the desired centre; if that block is longer than the span, the overlapping row's members
        /// within the infill span are moved to centre on the span and no infill is made, otherwise
        /// the block is fitted to the free region.
        /// </summary>
        private static bool AdjustForOverlappingBlocks(Region2D region, IWoodWallComponent component,
            ref LineEq blockStart, ref LineEq blockEnd, float desiredLength, float desiredTop, float desiredBottom, Region2D desiredRegion,
            FPoint desiredCentre, float smallestX, float greatestX, List<IWoodWallMember> overlappingBlocks, Region2D availableRegion, float availableLength)
        {
            bool acceptBlocking;
            IWoodWallMember firstOverlappingBlock = overlappingBlocks.First();
            AutomaticBlocking nextAvailableRegionBlockRegion = component as AutomaticBlocking;
            LineEq nextAvailableTopLine = new LineEq(nextAvailableRegionBlockRegion.TopOfRow());
            LineEq nextAvailableBtmLine = new LineEq(nextAvailableRegionBlockRegion.BottomOfRow());

            AutomaticBlocking overlappingRow = firstOverlappingBlock.ParentComponent as AutomaticBlocking;

            LineEq overlapTopLine = new LineEq(overlappingRow.TopOfRow());
            LineEq overlapBottomLine = new LineEq(overlappingRow.BottomOfRow());

            LineEq desiredVerticalLine = desiredCentre.VerticalLine();
            FPoint overlapYTop = nextAvailableTopLine.Intersect(desiredVerticalLine);
            FPoint overlapYBottom = nextAvailableBtmLine.Intersect(desiredVerticalLine);
            FPoint overlappingRowTop = overlapTopLine.Intersect(desiredVerticalLine);
            FPoint overlappingRowBtm = overlapBottomLine.Intersect(desiredVerticalLine);

            // Example: this row from 50 to 51.5 and the other from 48 to 49.5 give a span of 3.5
            // centred at 49.75.
            float highestTop = Math.Max(overlapYTop.Y, overlappingRowTop.Y);
            float lowestBottom = Math.Min(overlapYBottom.Y, overlappingRowBtm.Y);
            float availableSpace = highestTop - lowestBottom;
            if (firstOverlappingBlock.LongestLength().IsGreaterThan(availableSpace, Units.ToleranceDistance))
            {
                FPoint firstblockCentre = firstOverlappingBlock.Poly.Centre();
                // The move is purely vertical, since the target keeps the block centre's X.
                FPoint movementForBlock = new FPoint(firstblockCentre.X, (highestTop + lowestBottom) / 2) - firstblockCentre;
                Transform overlapMove = new Transform();
                overlapMove.Translate(movementForBlock);

                // The same translation is applied to every member of that row inside the infill
                // span, keeping them aligned with the first one.
                foreach (IWoodWallMember otherBlock in overlappingRow.GetAllEntitiesOfType(typeof(IWoodWallMember), false))
                {
                    if (smallestX.IsLessThanOrEqual(otherBlock.SmallestX, Units.ToleranceDistance) &&
                        otherBlock.GreatestX.IsLessThanOrEqual(greatestX, Units.ToleranceDistance))
                    {
                        otherBlock.GeometricTransform(overlapMove);
                    }
                }
                // Returning false means no infill is placed this time.
                acceptBlocking = false;
            }
            else
            {
                acceptBlocking = AdjustForAvailableRegion(region, ref blockStart, ref blockEnd, desiredLength, desiredTop, desiredBottom, desiredRegion, availableRegion, availableLength);
            }
            return acceptBlocking;
        }

        /// <summary>
        /// Fits the block lines to the chosen free region and returns true on every path.
        /// </summary>
        private static bool AdjustForAvailableRegion(Region2D region, ref LineEq blockStart, ref LineEq blockEnd,
            float desiredLength, float desiredTop, float desiredBottom, Region2D desiredRegion, Region2D availableRegion, float availableLength)
        {
            float lengthTolerance = Units.ToleranceDistance;
            // 4. Use this area to define the member.
            if (availableLength.IsLessThan(desiredLength, lengthTolerance))
            {
                // A free region shorter than the block clamps the start line to its top start
                // point and the end line to its bottom end point.
                blockStart = blockStart.ParallelPoint(availableRegion.TopStartPt);
                blockEnd = blockEnd.ParallelPoint(availableRegion.BtmEndPt);
            }
            else if (!desiredRegion.RegionPolygon.AreAllPointsNearOrInside(availableRegion.RegionPolygon, lengthTolerance))
            {
                // A taller region that does not contain the block slides it and keeps its length:
                // desired 40 to 54.5 in a free region from 30 to 52 puts the start at 52 and the
                // end at 37.5.
                if (availableRegion.YTop.IsLessThan(desiredTop, Units.ToleranceDistance))
                {
                    blockStart = blockStart.ParallelPoint(new FPoint(0, availableRegion.YTop));
                    blockEnd = blockStart.ParallelDis(-desiredLength);
                }
                else if (availableRegion.YBtm.IsGreaterThan(desiredBottom, Units.ToleranceDistance))
                {
                    // Otherwise the bottom is raised to the region's bottom and the start placed a
                    // full length above it.
                    blockEnd = blockEnd.ParallelPoint(new FPoint(0, availableRegion.YBtm));
                    blockStart = blockEnd.ParallelDis(desiredLength);
                }
            }
            return true;
        }

        /// <summary>
        /// Walks the component's internal entities backwards so removing one does not shift the
        /// ones still to visit, and removes each member whose left and right sides are both shorter
        /// than minLen.
        /// </summary>
        private static void RemoveShortBlocks(IWoodWallComponent component, float minLen)
        {
            for (int memberIndex = component.InternalEntities.Count() - 1; memberIndex >= 0; --memberIndex)
            {
                IWoodWallMember member = component.InternalEntities[memberIndex] as IWoodWallMember;
                if (member != null &&
                    member.RightSegment.Length().IsLessThan(minLen, Units.ToleranceDistance) &&
                    member.LeftSegment.Length().IsLessThan(minLen, Units.ToleranceDistance))
                {
                    component.InternalEntities[memberIndex].RemoveFromParentContainer();
                }
            }
        }
    }
}
