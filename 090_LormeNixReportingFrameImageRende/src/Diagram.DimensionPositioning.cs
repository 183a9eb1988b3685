/*
 * Lays out every dimension around and inside a frame diagram in one pass, then places the interior
 * joint labels. It first measures how far the shape, views, annotations and bearings reach. It
 * then places the top raked, bottom raked and truncated-area dimensions, and widens that reach by
 * the raked ones. The top and bottom horizontal rows and the left and right vertical columns are
 * placed next, each stepping outward from that reach. Each band gets a fresh
 * DimensionsAreaManager, which hands every dimension a group and the shift already used in that
 * group; the placed dimension is then added back with its height plus a gap, so the next one lands
 * further out. The fitting lines built for the top raked dimensions are kept and decide how far
 * truncated-area dimensions must move.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal partial class Diagram : ILoggable
    {
        /// <summary>
        /// Update dimension offsets, dimension rake offsets, variant offsets, 
        /// internal dimension positions, member annotation positions and measured easements 
        /// within available space provided on top, bottom, left and right of truss shape.
        /// </summary>
        private void PositionDimensions(OutputContext output)
        {
            double extremeLocation = 0.0;
            double extremeOffset = 0.0;
            // truncateLocation is scratch space: each band below overwrites it with its own
            // starting distance in effective world units before reading it, and the internal
            // dimension pass reuses it per dimension.
            double truncateLocation = 0.0;
            // record top left/bottom right external point before changing layout
            double extremeTopLeftPointX = 0.0;
            double extremeTopLeftPointY = 0.0;
            double extremeBottomRightPointX = 0.0;
            double extremeBottomRightPointY = 0.0;
            // Set only when a truncated area and truncated-area dimensions both exist; it is the
            // reference Y for that band.
            double extremeTruncateLeftPointY = 0.0;
            Vector2 extreme;
            // When no top-left point is found across the shape and views, the zero starting values
            // are kept.
            if (FindExtremePoint(ExternalPoint.Left | ExternalPoint.Top, ExternalPoint.Shape | ExternalPoint.Views, out extreme))
            {
                extremeTopLeftPointY = extreme.Y;
                extremeTopLeftPointX = extreme.X;
            }
            if (FindExtremePoint(ExternalPoint.Right | ExternalPoint.Bottom, ExternalPoint.Shape | ExternalPoint.Views, out extreme))
            {
                extremeBottomRightPointY = extreme.Y;
                extremeBottomRightPointX = extreme.X;
            }

            // the start of the truncated area
            Vector2 topLeft, topRight;
            // topLeft and topRight are read only inside blocks guarded by hasTruncatedArea, so
            // their values on a false return are never used.
            bool hasTruncatedArea = TryFindTruncatedAreaStartExtremities(out topLeft, out topRight);

            double variantOffset = 0.0;
            if (_options.ShowJackVariants)
            {
                // Without jack variants the gap stays 0, and the Max calls below then only lift a
                // negative offset to zero.
                variantOffset = _mainShape.FindVariantGap(output);
            }
            // The raised values are written back into _options, so later reads in this method and
            // later calls all see them; for example TopDimOffset 10 with a variant gap of 14
            // becomes 14 and stays 14.
            _options.TopDimOffset = Math.Max(_options.TopDimOffset, variantOffset);
            _options.BottomDimOffset = Math.Max(_options.BottomDimOffset, variantOffset);
            _options.LeftDimOffset = Math.Max(_options.LeftDimOffset, variantOffset);
            _options.RightDimOffset = Math.Max(_options.RightDimOffset, variantOffset);
            _options.TopRakedDimOffset = Math.Max(_options.TopRakedDimOffset, variantOffset);
            _options.BottomRakedDimOffset = Math.Max(_options.BottomRakedDimOffset, variantOffset);
            _options.TopAnnotationDimOffset = Math.Max(_options.TopAnnotationDimOffset, variantOffset);
            _options.BotAnnotationDimOffset = Math.Max(_options.BotAnnotationDimOffset, variantOffset);
            // Only valid CAD annotations are repositioned, and they do not widen the extents used
            // by the bands below.
            if (_options.ShowCadObjects && _cadAnnotations.Count > 0)
            {
                foreach (var cadAnnotation in _cadAnnotations)
                {
                    if (cadAnnotation.IsValid)
                    {
                        cadAnnotation.RecalculatePosition(output);
                    }
                }
            }
            if (_annotations.Count > 0)
            {
                foreach (var currentAnnotation in _annotations)
                {
                    // Annotations that pass IsAnnotationCheckNeeded are the only ones that can
                    // push the extents outward.
                    if (IsAnnotationCheckNeeded(currentAnnotation.Type))
                    {
                        bool recalculateBounds = false;
                        // A rendered note has its bounds refreshed first so FindExtremity reads
                        // its current size; it widens the extents only when notes may not overlap
                        // dimensions, while every other checked type always widens them.
                        if (currentAnnotation.Type == LormeNix.Reporting.FrameImageHelper.FrameData.AnnotationType.RenderedNote)
                        {
                            currentAnnotation.RecalculateBounds(output);
                            recalculateBounds = !_options.AllowNotesToOverlapDimensions;
                        }
                        else
                        {
                            recalculateBounds = true;
                        }
                        if (recalculateBounds)
                        {
                            // Each side of the box is widened independently, so a tall note on the
                            // left can push the top extent up without touching the right.
                            extremeTopLeftPointY = Math.Min(extremeTopLeftPointY, 
                                currentAnnotation.FindExtremity(ExtremityType.Topmost).Y);
                            extremeBottomRightPointY = Math.Max(extremeBottomRightPointY,
                                currentAnnotation.FindExtremity(ExtremityType.Bottommost).Y);
                            extremeTopLeftPointX = Math.Min(extremeTopLeftPointX, 
                                currentAnnotation.FindExtremity(ExtremityType.Leftmost).X);
                            extremeBottomRightPointX = Math.Max(extremeBottomRightPointX,
                                currentAnnotation.FindExtremity(ExtremityType.Rightmost).X);

                        }
                    }
                }
            }

            // Tracks the tallest bearing, measured from its top-right corner to its extra
            // bottom-right corner in world units; it is added to the bottom raked offset so those
            // dimensions clear the bearings.
            double maxBearingHeightWu = 0;
            if (_options.ShowPhysicalBearings && _bearings.Count > 0)
            {
                foreach (var bearing in _bearings)
                {
                    double fromY = bearing.FindPoint(LormeNix.Reporting.FrameImageHelper.Settings.ObjectPoint.TopRightCorner).Y;
                    double toY = bearing.FindExtraPoint(LormeNix.Reporting.FrameImageHelper.Settings.ObjectPoint.ExtraBottomRightCorner).Y;
                    maxBearingHeightWu = Math.Max(maxBearingHeightWu, Math.Abs(toY - fromY));
                    // Bearings widen the box using their top-right Y for the top, extra
                    // bottom-right Y for the bottom, top-left X for the left and bottom-right X
                    // for the right.
                    extremeTopLeftPointY = Math.Min(bearing.FindPoint(LormeNix.Reporting.FrameImageHelper.Settings.ObjectPoint.TopRightCorner).Y, extremeTopLeftPointY);
                    extremeBottomRightPointY = Math.Max(bearing.FindExtraPoint(LormeNix.Reporting.FrameImageHelper.Settings.ObjectPoint.ExtraBottomRightCorner).Y, extremeBottomRightPointY);
                    extremeTopLeftPointX = Math.Min(bearing.FindPoint(LormeNix.Reporting.FrameImageHelper.Settings.ObjectPoint.TopLeftCorner).X, extremeTopLeftPointX);
                    extremeBottomRightPointX = Math.Max(bearing.FindPoint(LormeNix.Reporting.FrameImageHelper.Settings.ObjectPoint.BottomRightCorner).X, extremeBottomRightPointX);
                }
            }

            if (_userInternalDimensions.Count > 0)
            {
                // User internal dimensions are only recalculated here; this method does not move
                // them.
                foreach (Dimension dim in _userInternalDimensions)
                {
                    dim.RecalculatePosition(output);
                }
            }


            if (_offsetDimensions.Count > 0)
            {
                // Offset dimensions are likewise only recalculated, before any band placement
                // starts.
                foreach (Dimension dim in _offsetDimensions)
                {
                    dim.RecalculatePosition(output);
                }
            }


            // truncateDynamicDimLine is created only when a step-down dimension sits off its
            // expected height; when it stays null, truncated-area dimensions skip the first
            // fitting test.
            DynamicLineDimensionsManager truncateDynamicDimLine = null;
            // Stays null when there are no top raked dimensions; the truncated-area band then
            // treats its dimensions as fitting and adds no raked height.
            PriorityGroupDimensionsManager rakedTruncateDynamicDimLine = null;
            if (_topRakedDimensions.Count > 0)
            {
                // Maps each top raked dimension that reaches into the truncated area to the raked
                // line it was placed on; a later rake line that matches the same dimension
                // replaces the entry.
                Dictionary<Dimension, RakedLine> dimsAtStepDowns = new Dictionary<Dimension, RakedLine>();
                rakedTruncateDynamicDimLine = new PriorityGroupDimensionsManager(PriorityCategory.HorizontalDimension);

                // Gap and offset are converted from points once and reused for every rake line.
                double topRakeDimGap = output.ConvertPointsToWorldUnits(_options.TopRakedDimGap);
                double topRakeDimOffset = output.ConvertPointsToWorldUnits(_options.TopRakedDimOffset);
                for (int rakeLineIndex = 0; rakeLineIndex < _rakedLines.Count; rakeLineIndex++)
                {
                    RakedLine currentRake = _rakedLines[rakeLineIndex];
                    // Each rake line starts at the negative of the configured offset, the upward
                    // direction on the top side.
                    currentRake.Offset = -1 * topRakeDimOffset;

                    // A fresh area manager per rake line means stacking restarts for every line,
                    // so groups on one slope never push those on another.
                    DimensionsAreaManager topRakedDimensionAreaManager = new DimensionsAreaManager();
                    for (int dimIndex = 0; dimIndex < _topRakedDimensions.Count;dimIndex++)
                    {
                        Dimension thisRankDimension = _topRakedDimensions[dimIndex];
                        // Only dimensions for which UpdateNearPoint accepts this rake line are
                        // placed on it; the rest wait for another line.
                        if (thisRankDimension.UpdateNearPoint(currentRake))
                        {
                            // A first placement lets GetGroupDimensionsManager see where the
                            // dimension sits before it returns the group and the shift already
                            // taken by earlier dimensions in that group.
                            thisRankDimension.RecalculatePosition(output);
                            int dimGroupId; 
                            double rankedDimExtraVerticalShift;
                            var dimGroup = topRakedDimensionAreaManager.GetGroupDimensionsManager(
                                thisRankDimension, true, out dimGroupId, out rankedDimExtraVerticalShift);
                            RakedLine recalculateRakedLine = currentRake;
                            // The group shift is subtracted, moving this dimension's line further
                            // up past earlier members of its group.
                            recalculateRakedLine.Offset -= rankedDimExtraVerticalShift;
                            thisRankDimension.UpdateNearPoint(recalculateRakedLine);
                            thisRankDimension.RecalculatePosition(output);
                            // _isChanged forces ArrangePoints between the two placements, so
                            // FindOffset below measures the rearranged points.
                            if (_isChanged)
                            {
                                thisRankDimension.ArrangePoints(output);
                            }

                            // The dimension is placed once more with its own offset applied;
                            // temporaryRakeLine is taken at that point for the truncated-area
                            // record, and the offset is added back afterwards so followers sit on
                            // the group line without it.
                            double offset = thisRankDimension.FindOffset();
                            recalculateRakedLine.Offset -= offset;
                            RakedLine temporaryRakeLine = recalculateRakedLine;

                            // Forth iterationto figure out dimension Height
                            thisRankDimension.UpdateNearPoint(recalculateRakedLine);
                            thisRankDimension.RecalculatePosition(output);
                            recalculateRakedLine.Offset += offset;



                            // The height registered for the group is the dimension's own height
                            // plus the top raked gap.
                            double rankedDimHeight = thisRankDimension.CalculateHeight();
                            rankedDimHeight += topRakeDimGap;

                            // This loop walks a run of SuppressOffset dimensions, placing each on
                            // the group line and stopping at the last of the run. With [A(S),
                            // B(S), C] it starts at A, places A and B, and stops on B, so B is
                            // added with A's height and the outer loop resumes at C. A dimension
                            // without SuppressOffset stops the loop at once.
                            for (; dimIndex < _topRakedDimensions.Count; dimIndex++)
                            {
                                thisRankDimension = _topRakedDimensions[dimIndex];
                                if (thisRankDimension.SuppressOffset)
                                {
                                    thisRankDimension.UpdateNearPoint(recalculateRakedLine);
                                    thisRankDimension.RecalculatePosition(output);
                                    if (dimIndex < _topRakedDimensions.Count - 1 &&
                                        _topRakedDimensions[dimIndex+1].SuppressOffset)
                                    {
                                        continue;
                                    }
                                }
                                break;
                            }

                            // The last dimension of the run is what the group records, carrying
                            // the height measured on the leading dimension.
                            dimGroup.AddDimension(thisRankDimension, rankedDimHeight,
                                true, dimGroupId, output);
                            {
                                // Top-rake dimensions.
                                // Truncate dimension overlaps truncate area and intersects the dimension for determining truncate dim offset.
                                //
                                //  <-----------Truncate Length-------------------------------------------->
                                //  <--Length-------------><-------Length----------><----Truncate Length->
                                //  -----------------------.                        .-----------------------
                                //                         \                      /
                                //   Current rake line =>  \                    /
                                //                     ._____________._________._____.
                                //                    /  350"               /      1'6" \
                                //                   /                                    \
                                // 	                 /                                      \
                                //	      ___._______/.___._______._________._________._____\._____________
                                //  1. Need to find this diagnol dimension line heigth from truncate line and adjust current rake line accordingly.
                                // 
                                // 350" + 425" + 20'3" + 20'3" + 425" + 350" = 42'6".
                                // 
                                // There are extra dimension(425") in line that helps me to calculate this scenario.
                                if (hasTruncatedArea)
                                {
                                    // A dimension counts as a step-down when its topmost Y passes
                                    // the range test against the truncated area's top, and either
                                    // its left or right end lies strictly between topLeft.X and
                                    // topRight.X.
                                    Vector2 dimLeft = thisRankDimension.FindExtremity(ExtremityType.Leftmost, true);
                                    Vector2 dimRight = thisRankDimension.FindExtremity(ExtremityType.Rightmost, true);
                                    if (Tolerance.IsValueInRange(thisRankDimension.FindExtremity(ExtremityType.Topmost, true).Y,
                                        topRight.Y, double.MinValue, 0.1) &&
                                        ((dimRight.X > topLeft.X && dimRight.X < topRight.X) ||
                                    (dimLeft.X > topLeft.X && dimLeft.X < topRight.X)))
                                    {
                                        dimsAtStepDowns[thisRankDimension] = temporaryRakeLine;
                                    }
                                }
                            }
                        }
                    }
                }

                // adjust current rake line accordingly for 
                // 350" + 425" + 20'3" + 20'3" + 425" + 350" = 42'6".
                //
                if (dimsAtStepDowns.Count > 0)
                {
                    // The step-down dimensions are sorted with CompareByAcendingY, and the first
                    // item after the sort is treated as the lowest.
                    List<Dimension> sortItems = new List<Dimension>(dimsAtStepDowns.Keys);
                    sortItems.Sort(DimensionCollection.CompareByAcendingY);

                    // The lowest dimension's stored rake line decides whether a separate fitting
                    // line for truncated dimensions is needed.
                    Dimension lowestDimension = sortItems[0];
                    RakedLine lowestRakedLine = dimsAtStepDowns[lowestDimension];

                    // "topRakeDimOffset" is a variable that keep threshold of our current rake dimension`s 
                    // topmost line and trucate line height, we are increasing the offset of that, 
                    // so our current line can have more space before truncate line.
                    double lowestDimHeight = lowestDimension.FindOffset() + topRakeDimOffset;

                    // The manager is created only when the rake line offset differs from the
                    // dimension's own offset plus the configured raked offset by more than 0.01.
                    // For example, an offset of -12 against 2 + 10 matches and creates nothing;
                    // -15 against 12 creates it.
                    if (!Tolerance.IsNearZero(Math.Abs(lowestRakedLine.Offset) - lowestDimHeight, 0.01))
                    {
                        // Create Horizontal Dimension Line for all 'rankedTruncateDim' only if there is any rake line below this.
                        truncateDynamicDimLine = new DynamicLineDimensionsManager();
                    }

                    // One point in world units is the tolerance for matching a dimension's top to
                    // a fitting line level.
                    double stepHorizontalSpace = output.ConvertPointsToWorldUnits(1.0);
                    foreach (Dimension dim in sortItems)
                    {
                        // We sorted this collection. Note that the loop is ascending from lowest to highest....
                        bool rankTruncateEstimated; 
                        bool foundFit = false;
                        // -1 lets the search begin at the first line; after each rejection it
                        // moves just past the line it tried.
                        int proceedLineId = -1;
                        while (!foundFit)
                        {
                            // FindFirstFittingLine may mark its answer as estimated, and an
                            // estimated line is accepted without the level check.
                            var pullDimLine =
                                rakedTruncateDynamicDimLine.FindFirstFittingLine(
                                    dim, true, proceedLineId, out rankTruncateEstimated);
                            Vector2 dimLeft = dim.FindExtremity(ExtremityType.Topmost, true);
                            // Here we are calculating the distance between top most line and all top most raked dim height.
                            // First find nested truncate line height for current raked line, that value 
                            // if subtract (from topMost line height) will be height of all current raked dims.
                            double dimHeight = rakedTruncateDynamicDimLine.CalculateOffsetToLine(
                                    pullDimLine.LineId + 1);
                            // The level of a line is the truncated area's top Y minus the combined
                            // offset of all lines up to and including it.
                            double levelCoordinate = topLeft.Y - dimHeight;
                            // A dimension fits when its topmost Y is within one point of that
                            // level, or when the line was estimated.
                            if (Tolerance.IsNearEqual(dimLeft.Y, levelCoordinate,
                               stepHorizontalSpace) || rankTruncateEstimated)
                            {
                                foundFit = true;
                                double offsetDelta = Math.Abs(dimLeft.Y - levelCoordinate);
                                // The gap between the dimension's top and the line level is
                                // recorded as that line's offset contribution.
                                pullDimLine.AddDimension(dim, offsetDelta);
                            }
                            else
                            {
                                // On a mismatch the search resumes after the line just tried, so
                                // each retry looks further out.
                                proceedLineId = pullDimLine.LineId + 1;
                            }
                        }
                    }
                }
            }

            if (_bottomRakedDimensions.Count > 0)
            {
                // SieveAngles runs on the bottom raked list before any placement, so the loop
                // below sees its result.
                SieveAngles(_bottomRakedDimensions);

                for (int rakeLineIndex = 0; rakeLineIndex < _bottomRakedLines.Count; rakeLineIndex++)
                {
                    RakedLine currentRake = _bottomRakedLines[rakeLineIndex];
                    double dimHight = 0.0;
                    // Bottom raked lines start below the shape by the configured offset plus the
                    // tallest bearing; for example an 8-unit offset and a 15-unit bearing give 23.
                    currentRake.Offset = output.ConvertPointsToWorldUnits(
                        _options.BottomRakedDimOffset) + (Math.Abs(maxBearingHeightWu));
                    // As on the top, each bottom rake line gets its own area manager, so stacking
                    // restarts per line.
                    DimensionsAreaManager bottomRakedDimensionAreaManager = new DimensionsAreaManager();
                    for (int dimIndex = 0; dimIndex < _bottomRakedDimensions.Count; dimIndex++)
                    {
                        Dimension thisRankDimension = _bottomRakedDimensions[dimIndex];
                        if (thisRankDimension.UpdateNearPoint(currentRake))
                        {
                            thisRankDimension.RecalculatePosition(output);
                            int dimGroupId;
                            double bottomRankedDimExtraVerticalShift;
                            var dimGroup = bottomRakedDimensionAreaManager.GetGroupDimensionsManager(
                                thisRankDimension, true, out dimGroupId, out bottomRankedDimExtraVerticalShift);

                            RakedLine recalculateRakedLine = currentRake;
                            // Shifts and offsets are added here rather than subtracted, moving the
                            // dimension downward on the bottom side.
                            recalculateRakedLine.Offset += bottomRankedDimExtraVerticalShift;
                            thisRankDimension.UpdateNearPoint(recalculateRakedLine);
                            thisRankDimension.RecalculatePosition(output);
                            if (_isChanged)
                            {
                                // Bottom raked dimensions arrange their points against the main
                                // shape and options, unlike the top raked ones.
                                thisRankDimension.ArrangePoints(output, _mainShape, _options);
                            }

                            double offset = thisRankDimension.FindOffset();
                            recalculateRakedLine.Offset += offset;

                            thisRankDimension.UpdateNearPoint(recalculateRakedLine);
                            thisRankDimension.RecalculatePosition(output);
                            // The own offset is removed again so SuppressOffset followers sit on
                            // the group line without it.
                            recalculateRakedLine.Offset -= offset;

                            // The height is reset for every accepted dimension, so only the
                            // current group's measurement is registered.
                            dimHight = thisRankDimension.CalculateHeight();
                            dimHight += output.ConvertPointsToWorldUnits(_options.BottomRakedDimGap);
                            // Same run walk as on the top: a run of SuppressOffset dimensions is
                            // placed on the group line and the last one is added with the leading
                            // height.
                            for (; dimIndex < _bottomRakedDimensions.Count; dimIndex++)
                            {
                                thisRankDimension = _bottomRakedDimensions[dimIndex];
                                if (thisRankDimension.SuppressOffset)
                                {
                                    thisRankDimension.UpdateNearPoint(recalculateRakedLine);
                                    thisRankDimension.RecalculatePosition(output);
                                    if (dimIndex < _bottomRakedDimensions.Count - 1 && _bottomRakedDimensions[dimIndex + 1].SuppressOffset)
                                    {
                                        continue;
                                    }
                                }
                                break;
                            }
                            dimGroup.AddDimension(thisRankDimension, dimHight, true, dimGroupId, output);
                        }
                    }
                }
            }

            // Truncate dim is further away from extreme so that we wont create scenario where trucated diemension is
            // intersecting or standing too close to ranked dimensions
            if (hasTruncatedArea && _topTruncatedAreaDimensions.Count > 0)
            {
                // The band's reference is the higher of the current top extent and the truncated
                // area's top edge.
                extremeTruncateLeftPointY = Math.Min(extremeTopLeftPointY, topLeft.Y);
                extremeOffset = OutputContext.ConvertPointsToLogicalUnits(_options.TopDimOffset);
                int dimensionIndex = 0;
                Dimension dimension = _topTruncatedAreaDimensions[0];
                // Only the first truncated-area dimension decides whether the annotation offset
                // replaces the plain top offset.
                if (dimension.Annotations.Count > 0)
                {
                    extremeOffset = OutputContext.ConvertPointsToLogicalUnits(_options.TopAnnotationDimOffset);
                }
                truncateLocation = output.ConvertLogicalUnitsToEffectiveWorldUnits(extremeOffset);
                DimensionsAreaManager truncateDimensionsAreaManager = new DimensionsAreaManager();
                // Dimensions that fit around the raked lines go to the second manager, and all
                // others go to the first.
                DimensionsAreaManager indignoreTruncateDimensionsAreaManager = new DimensionsAreaManager();
                // Total offset taken by the raked fitting lines, or 0 without top raked
                // dimensions.
                double rankDimmHeight = rakedTruncateDynamicDimLine == null ? 0.0 : rakedTruncateDynamicDimLine.CalculateTotalOffsetNewLine();
                // int.MinValue marks that no dimension has been sent to the first manager yet.
                int smallestDimPriorityEncountered = int.MinValue;
                while (dimensionIndex < _topTruncatedAreaDimensions.Count)
                {
                    double collisionAdjust = 0.0;
                    dimension = _topTruncatedAreaDimensions[dimensionIndex];
                    int dimGroupId = 0;
                    double isGivenConsiderableDimGroupExtraVertShift = 0.0;
                    double isGivenIgnorableDimGroupExtraVertShift = 0.0;
                    double isGivenIgnorableDimSuggestedOffset = 0.0;
                    dimension.RecalculatePosition(output);

                    // This parameter is true if given 'dimension' do not overlaps with prior(higher in priority number) dimension that were calculated. 
                    bool isGivenIgnorableDimIgnorable = false;
                    // A dimension can fit first among the step-down dimensions; failing that, it
                    // may fit among the raked fitting lines, which also suggest an offset.
                    if (truncateDynamicDimLine != null)
                    {
                        isGivenIgnorableDimIgnorable = truncateDynamicDimLine.TryAddFittingDimension(dimension, true);
                    }
                    if (!isGivenIgnorableDimIgnorable)
                    {
                        if (rakedTruncateDynamicDimLine == null)
                        {
                            isGivenIgnorableDimIgnorable = true;
                        }
                        else
                        {
                            isGivenIgnorableDimIgnorable = rakedTruncateDynamicDimLine.FindOffsetToFirstFittingPosition(dimension, true, out isGivenIgnorableDimSuggestedOffset);
                        }
                    }

                    // isGivenConsiderableDimExtraVerticalShift - assume truncate dims will have 0.0 extra vertical shift, if they DONOT overlap with others.

                    double currentTruncateDimExtraVerticalShift = 0.0;
                    // truncate Dimension are of two types 
                    PriorityGroupDimensionsManager currentTruncateGroup;
                    // Before any threshold exists, only dimensions that do not fit go to the first
                    // manager, because no priority is below int.MinValue. The first such dimension
                    // sets the threshold; for example with threshold 5, a fitting dimension of
                    // priority 3 still goes there, while one of priority 7 does not.
                    if (dimension.Priority < smallestDimPriorityEncountered || !isGivenIgnorableDimIgnorable)
                    {
                        currentTruncateGroup =
                            truncateDimensionsAreaManager.GetGroupDimensionsManager(
                                dimension, true, out dimGroupId, out isGivenConsiderableDimGroupExtraVertShift);

                        // These dimensions start beyond all raked fitting lines, plus their
                        // group's shift.
                        currentTruncateDimExtraVerticalShift = rankDimmHeight + isGivenConsiderableDimGroupExtraVertShift;


                        // The threshold is set once, from the first dimension sent to the first
                        // manager, and is never lowered afterwards.
                        if(smallestDimPriorityEncountered == int.MinValue)
                        {
                            smallestDimPriorityEncountered = dimension.Priority;
                        }
                    }
                    else
                    {
                        currentTruncateGroup =
                            indignoreTruncateDimensionsAreaManager.GetGroupDimensionsManager(dimension, true,
                            out dimGroupId, out isGivenIgnorableDimGroupExtraVertShift);
                        // A fitting dimension moves by the larger of its group shift and the
                        // suggested offset. The excess of the offset is kept so the next one in
                        // the group stacks past it: a shift of 4 and a suggestion of 6 give 6,
                        // with 2 added to the height.
                        currentTruncateDimExtraVerticalShift = Math.Max(isGivenIgnorableDimGroupExtraVertShift,
                                                                     isGivenIgnorableDimSuggestedOffset);
                        if (isGivenIgnorableDimSuggestedOffset > isGivenIgnorableDimGroupExtraVertShift)
                        {
                            collisionAdjust = isGivenIgnorableDimSuggestedOffset -
                                              isGivenIgnorableDimGroupExtraVertShift;
                        }
                    }

                    // The dimension is placed above the reference by the band's start plus its
                    // shift, then placed again with its own offset once its points are arranged.
                    double position = truncateLocation + currentTruncateDimExtraVerticalShift;
                    dimension.UpdateNearPoint(extremeTruncateLeftPointY - position);
                    dimension.RecalculatePosition(output);
                    if (_isChanged)
                    {
                        dimension.ArrangePoints(output);
                    }

                    double offset = dimension.FindOffset();
                    dimension.UpdateNearPoint(extremeTruncateLeftPointY - position - offset);
                    dimension.RecalculatePosition(output);

                    double clash = CollideWithUserDim(dimension, output);
                    while (!Tolerance.IsNearZero(clash, 0.1))
                    {
                        position = position + (clash / output.EffectiveWorldUnitsScale)+ offset;
                        dimension.UpdateNearPoint(extremeTruncateLeftPointY - position - offset);
                        dimension.RecalculatePosition(output);
                        clash = CollideWithUserDim(dimension, output);
                    }

                    // The gap added to the height depends on the next dimension: the annotation
                    // gap if it has annotations, otherwise the plain top gap.
                    double truncationDimHeight = dimension.CalculateHeight();
                    dimensionIndex++;
                    if (dimensionIndex < _topTruncatedAreaDimensions.Count && _topTruncatedAreaDimensions[dimensionIndex].Annotations.Count > 0)
                    {
                        truncationDimHeight = truncationDimHeight + output.ConvertPointsToWorldUnits(_options.TopAnnotationGap);
                    }
                    else
                    {
                        truncationDimHeight = truncationDimHeight + output.ConvertPointsToWorldUnits(_options.TopDimGap);
                    }

                    // This loop consumes every consecutive SuppressOffset dimension and leaves the
                    // index just past the run.
                    while (dimensionIndex < _topTruncatedAreaDimensions.Count && _topTruncatedAreaDimensions[dimensionIndex].SuppressOffset)
                    {
                        dimension = _topTruncatedAreaDimensions[dimensionIndex];
                        // Shift down the next dimension if there's no space concern.
                        dimension.UpdateNearPoint(extremeTruncateLeftPointY - truncateLocation - offset);
                        dimension.RecalculatePosition(output);
                        if (dimensionIndex >= _topTruncatedAreaDimensions.Count - 1 || !_topTruncatedAreaDimensions[dimensionIndex + 1].SuppressOffset)
                        {
                            dimensionIndex++;
                            break;
                        }
                        dimensionIndex++;
                    }
                    // The collision excess is added so later dimensions in this group start beyond
                    // the suggested offset.
                    double isGivenConsiderableDimHeight = truncationDimHeight + collisionAdjust;
                    currentTruncateGroup.AddDimension(dimension, isGivenConsiderableDimHeight, true, dimGroupId, output);
                }
                // The offset of the fitting dimensions' manager is compared with the height of the
                // raked fitting lines.
                double tamper = indignoreTruncateDimensionsAreaManager.CalculateOffsetForPriorityGroup(int.MinValue);
                double rakedDimHeight = rakedTruncateDynamicDimLine == null ? 0.0 : rakedTruncateDynamicDimLine.CalculateTotalOffsetNewLine();

                // When the fitting dimensions reach further than the raked lines, the other
                // manager gets the difference as a negative offset; for example 30 against 20
                // gives AddOffset with -10.
                if(tamper > rakedDimHeight)
                {
                    double gap = tamper - rakedDimHeight;
                    truncateDimensionsAreaManager.AddOffset(output, gap * -1);
                }
            }

            // Get Topmost-Leftmost-Bottommost dimension extremity 
            // (excluding horizontalDimension : overlaps diagram horizontally, so could be missing truss areas or fall outside of a given paper size...)
            foreach (Dimension dim in _topRakedDimensions)
            {
                // Dimensions without extremities are skipped, so they cannot pull the extents.
                if (dim.HasExtremities)
                {
                    // The raked dimensions widen the box here, so the horizontal and vertical
                    // bands below start outside them.
                    extremeTopLeftPointY = Math.Min(dim.FindExtremity(ExtremityType.Topmost, true).Y, extremeTopLeftPointY);
                    extremeBottomRightPointY = Math.Max(dim.FindExtremity(ExtremityType.Bottommost, true).Y, extremeBottomRightPointY);
                    extremeBottomRightPointX = Math.Max(dim.FindExtremity(ExtremityType.Rightmost, true).X, extremeBottomRightPointX);
                    extremeTopLeftPointX = Math.Min(dim.FindExtremity(ExtremityType.Leftmost, true).X, extremeTopLeftPointX);
                }
            }
            foreach (Dimension dim in _bottomRakedDimensions)
            {
                if (dim.HasExtremities)
                {
                    extremeTopLeftPointY = Math.Min(dim.FindExtremity(ExtremityType.Topmost, true).Y, extremeTopLeftPointY);
                    extremeBottomRightPointY = Math.Max(dim.FindExtremity(ExtremityType.Bottommost, true).Y, extremeBottomRightPointY);
                    extremeBottomRightPointX = Math.Max(dim.FindExtremity(ExtremityType.Rightmost, true).X, extremeBottomRightPointX);
                    extremeTopLeftPointX = Math.Min(dim.FindExtremity(ExtremityType.Leftmost, true).X, extremeTopLeftPointX);
                }
            }

            // in case truncate is such that while laying the line bottom most or top most is clipped
            UpdateTopExtremity(_topTruncatedAreaDimensions, ref extremeTopLeftPointY);

            extremeLocation = extremeTopLeftPointY;
            // Top horizontal dimensions stack upward from the top extent, which now includes the
            // raked and truncated-area dimensions.
            if (_topHorizontalDimensions.Count > 0)
            {
                extremeOffset = OutputContext.ConvertPointsToLogicalUnits(_options.TopDimOffset);
                int dimensionIndex = 0;
                Dimension dimension = _topHorizontalDimensions[0];
                // Only the first dimension chooses between the annotation offset and the plain top
                // offset.
                if (dimension.Annotations.Count > 0) 
                {
                    extremeOffset = OutputContext.ConvertPointsToLogicalUnits(_options.TopAnnotationDimOffset);
                }
                truncateLocation = output.ConvertLogicalUnitsToEffectiveWorldUnits(extremeOffset);

                // add extra space for the product of jig labels
                if (_jigTable != null && _options.ShowJigPuckRails && _options.ShowJigRailLabelAboveRail)
                {
                    // Room for jig rail labels is added only when the labels are drawn above the
                    // rail.
                    truncateLocation += _jigTable.CalculateRailLabelHeightWU(_options, output.EffectiveWorldUnitsScale);
                }

                DimensionsAreaManager truncateDimensionsAreaManager = new DimensionsAreaManager();

                while (dimensionIndex < _topHorizontalDimensions.Count)
                {
                    dimension = _topHorizontalDimensions[dimensionIndex];
                    int dimGroupId = 0;
                    double height = 0.0;
                    // One area manager serves the whole top row set, and the returned height is
                    // the shift already used in the chosen group.
                    var currentGroup = truncateDimensionsAreaManager.GetGroupDimensionsManager(
                        dimension, true, out dimGroupId, out height);
                    double position = truncateLocation + height;
                    // Subtracting from the top extent places the dimension above the shape by the
                    // band start plus the group shift.
                    dimension.UpdateNearPoint(extremeTopLeftPointY - position);
                    dimension.RecalculatePosition(output);

                    // Force orthogonal reflow, if switch to Rectilinear & current dim is horizontal.
                    if (_isChanged)
                    {
                        dimension.ArrangePoints(output);
                    }

                    // The dimension's own offset is applied in a second placement, after any
                    // rearrangement.
                    double offset = dimension.FindOffset();
                    dimension.UpdateNearPoint(extremeTopLeftPointY - position - offset);
                    dimension.RecalculatePosition(output);

                    double clash = CollideWithUserDim(dimension, output);
                    while (!Tolerance.IsNearZero(clash, 0.1))
                    {
                        position = position + (clash / output.EffectiveWorldUnitsScale) + offset;
                        dimension.UpdateNearPoint(extremeTopLeftPointY - position - offset);
                        dimension.RecalculatePosition(output);

                        clash = CollideWithUserDim(dimension, output);
                    }

                    // The gap chosen depends on whether the next dimension carries annotations.
                    double dimHeight = dimension.CalculateHeight();
                    dimensionIndex++;
                    if (dimensionIndex < _topHorizontalDimensions.Count && _topHorizontalDimensions[dimensionIndex].Annotations.Count > 0)
                    {
                        dimHeight = dimHeight + output.ConvertPointsToWorldUnits(_options.TopAnnotationGap);
                    }
                    else
                    {
                        dimHeight = dimHeight + output.ConvertPointsToWorldUnits(_options.TopDimGap);
                    }
                    // Consecutive SuppressOffset dimensions are placed at the band start minus the
                    // leader's offset and consumed; the last one is added with the leader's
                    // height.
                    while (dimensionIndex < _topHorizontalDimensions.Count && _topHorizontalDimensions[dimensionIndex].SuppressOffset)
                    {
                        dimension = _topHorizontalDimensions[dimensionIndex];
                        // Shift down the next dimension if there's no space concern.
                        dimension.UpdateNearPoint( extremeTopLeftPointY - truncateLocation - offset);
                        dimension.RecalculatePosition(output);
                        if (dimensionIndex >= _topHorizontalDimensions.Count - 1 || !_topHorizontalDimensions[dimensionIndex + 1].SuppressOffset)
                        {
                            dimensionIndex++;
                            break;
                        }
                        dimensionIndex++;
                    }

                    currentGroup.AddDimension(dimension, dimHeight, true, dimGroupId, output);
                }
            }

            extremeLocation = extremeBottomRightPointY;
            if (_bottomHorizontalDimensions.Count > 0)
            {
                // Bottom horizontal dimensions stack downward from the bottom extent.
                extremeOffset = OutputContext.ConvertPointsToLogicalUnits(_options.BottomDimOffset);

                if (_options.ShowHorizontalView && _horizontalViewDrawingItems.Count > 0)
                {
                    // The horizontal view gap is added only when the view is shown and has items.
                    extremeOffset += OutputContext.ConvertPointsToLogicalUnits(_options.HorizontalViewGap);
                }

                int dimensionIndex = 0;
                Dimension dimension = _bottomHorizontalDimensions[0];
                if (dimension.Annotations.Count > 0)
                {
                    // An annotated first dimension replaces the whole value computed above, view
                    // gap included, with the bottom annotation offset.
                    extremeOffset = OutputContext.ConvertPointsToLogicalUnits(_options.BotAnnotationDimOffset);
                }
                truncateLocation = output.ConvertLogicalUnitsToEffectiveWorldUnits(extremeOffset);

                // add extra space for the product of jig labels
                if (_jigTable != null && _options.ShowJigPuckRails && !_options.ShowJigRailLabelAboveRail)
                {
                    // Jig rail label room is added on the bottom only when labels are not drawn
                    // above the rail.
                    truncateLocation += _jigTable.CalculateRailLabelHeightWU(_options, output.EffectiveWorldUnitsScale);
                }

                DimensionsAreaManager truncateDimensionsAreaManager = new DimensionsAreaManager();

                while (dimensionIndex < _bottomHorizontalDimensions.Count)
                {
                    dimension = _bottomHorizontalDimensions[dimensionIndex];
                    PriorityGroupDimensionsManager currentTruncateGroup;
                    int dimGroupId;
                    double height;
                    currentTruncateGroup = truncateDimensionsAreaManager.GetGroupDimensionsManager(dimension, 
                        true, out dimGroupId, out height);
                    double position = truncateLocation + height;
                    // Adding to the bottom extent places the dimension below the shape.
                    dimension.UpdateNearPoint(extremeBottomRightPointY + position);
                    dimension.RecalculatePosition(output);

                    // Force orthogonal reflow, if switch to Rectilinear & current dim is horizontal.
                    if (_isChanged)
                    {
                        // As with the bottom raked dimensions, arrangement takes the main shape
                        // and options.
                        dimension.ArrangePoints(output, _mainShape, _options);
                    }

                    double offset = dimension.FindOffset();
                    dimension.UpdateNearPoint(extremeBottomRightPointY + position + offset);
                    dimension.RecalculatePosition(output);

                    double clash = CollideWithUserDim(dimension, output);
                    while (!Tolerance.IsNearZero(clash, 0.1))
                    {
                        position += clash + offset;
                        dimension.UpdateNearPoint(extremeBottomRightPointY + position + offset);
                        dimension.RecalculatePosition(output);

                        clash = CollideWithUserDim(dimension, output);
                    }

                    // The bottom gap is chosen by whether the next dimension carries annotations.
                    double dimHeight = dimension.CalculateHeight();
                    dimensionIndex++;
                    if (dimensionIndex < _bottomHorizontalDimensions.Count && _bottomHorizontalDimensions[dimensionIndex].Annotations.Count > 0)
                    {
                        dimHeight = dimHeight + output.ConvertPointsToWorldUnits(_options.BottomAnnotationGap);
                    }
                    else
                    {
                        dimHeight = dimHeight + output.ConvertPointsToWorldUnits(_options.BottomDimGap);
                    }
                    // Like the top side, this loop consumes every consecutive SuppressOffset
                    // dimension. The dimension after the run is then added to the group with the
                    // leading dimension's height.
                    while (dimensionIndex < _bottomHorizontalDimensions.Count && _bottomHorizontalDimensions[dimensionIndex].SuppressOffset)
                    {
                        dimension = _bottomHorizontalDimensions[dimensionIndex];

                        // Shift down the next dimension if there's no space concern.
                        dimension.UpdateNearPoint(extremeBottomRightPointY + truncateLocation + offset);
                        dimension.RecalculatePosition(output);
                        dimensionIndex++;
                    }
                    // Bottom dimensions are added with false, where the top side passes true.
                    currentTruncateGroup.AddDimension(dimension, dimHeight, false, dimGroupId, output);
                }
            }

            extremeLocation = extremeTopLeftPointX;
            if (_leftVerticalDimensions.Count > 0)
            {
                // Left vertical dimensions step leftward from the left extent.
                extremeOffset = OutputContext.ConvertPointsToLogicalUnits(_options.LeftDimOffset);
                if (_options.ShowVerticalView && _verticalViewDrawingItems.Count > 0)
                {
                    // The vertical view gap is added only when that view is shown and has items.
                    extremeOffset += OutputContext.ConvertPointsToLogicalUnits(_options.VerticalViewGap);
                }
                truncateLocation = output.ConvertLogicalUnitsToEffectiveWorldUnits(extremeOffset);
                DimensionsAreaManager truncateDimensionsAreaManager = new DimensionsAreaManager();

                foreach (Dimension dimension in _leftVerticalDimensions)
                {
                    int dimGroupId = 0;
                    double height = 0.0;
                    // Vertical bands ask for groups with false, where horizontal bands pass true.
                    var currentGroup = truncateDimensionsAreaManager.GetGroupDimensionsManager(
                        dimension, false, out dimGroupId, out height);
                    double position = truncateLocation + height;
                    // Subtracting from the left extent moves each dimension further left by the
                    // band start plus its group shift.
                    dimension.UpdateNearPoint(extremeTopLeftPointX - position);
                    dimension.RecalculatePosition(output);

                    // Force orthogonal reflow, if switch to Rectilinear & current dim is vertical.
                    if (_isChanged)
                    {
                        dimension.ArrangePoints(output);
                    }

                    double offset = dimension.FindOffset();
                    dimension.UpdateNearPoint(extremeTopLeftPointX - position - offset);
                    dimension.RecalculatePosition(output);

                    double clash = CollideWithUserDim(dimension, output);
                    while (!Tolerance.IsNearZero(clash, 0.1))
                    {
                        position = position + clash + offset;
                        dimension.UpdateNearPoint(extremeTopLeftPointX - position - offset);
                        dimension.RecalculatePosition(output);

                        clash = CollideWithUserDim(dimension, output);
                    }

                    double dimHeight = dimension.CalculateHeight();
                    // Vertical columns use only the left gap; there is no annotation gap and no
                    // SuppressOffset run handling.
                    dimHeight = dimHeight + output.ConvertPointsToWorldUnits(_options.LeftDimGap);

                    currentGroup.AddDimension(dimension, dimHeight, true, dimGroupId, output);
                }
            }

            extremeLocation = extremeBottomRightPointX;
            if (_rightVerticalDimensions.Count > 0)
            {
                // The right side uses its offset alone, with no view gap.
                extremeOffset = OutputContext.ConvertPointsToLogicalUnits(_options.RightDimOffset);
                truncateLocation = output.ConvertLogicalUnitsToEffectiveWorldUnits(extremeOffset);
                DimensionsAreaManager truncateDimensionsAreaManager = new DimensionsAreaManager();

                foreach (Dimension dimension in _rightVerticalDimensions)
                {
                    int dimGroupId = 0;
                    double dimDepth= 0.0;
                    var currentGroup = truncateDimensionsAreaManager.GetGroupDimensionsManager(
                        dimension, false, out dimGroupId, out dimDepth);
                    double position = truncateLocation + dimDepth;
                    // Adding to the right extent moves each dimension further right.
                    dimension.UpdateNearPoint(extremeBottomRightPointX + position);
                    dimension.RecalculatePosition(output);

                    // Force orthogonal reflow, if switch to Rectilinear & current dim is vertical.
                    if (_isChanged)
                    {
                        dimension.ArrangePoints(output);
                    }

                    double offset = dimension.FindOffset();
                    dimension.UpdateNearPoint(extremeBottomRightPointX + position + offset);
                    dimension.RecalculatePosition(output);

                    double clash = CollideWithUserDim(dimension, output);
                    while (!Tolerance.IsNearZero(clash, 0.1))
                    {
                        position = position + clash + offset;
                        dimension.UpdateNearPoint(extremeBottomRightPointX + position + offset);
                        dimension.RecalculatePosition(output);

                        clash = CollideWithUserDim(dimension, output);
                    }

                    double dimHeight = dimension.CalculateHeight();
                    dimHeight = dimHeight + output.ConvertPointsToWorldUnits(_options.RightDimGap);
                    // Right dimensions are added with false, where the left side passes true.
                    currentGroup.AddDimension(dimension, dimHeight, false, dimGroupId, output);
                }
            }

            // Second iteration for internal dimensions collision...

            // Measured (not raked) interior dimensions could overlap each other, since they're drawn
            // in the middle of the truss.... its a diagram limitation
            if (_internalDimensions.Count > 0)
            {
                // The first pass resets labels and moves each shifted dimension to the negative of
                // its shift, converted from points, before any collision work.
                foreach (Dimension dimension in _internalDimensions)
                {
                    // Reset labels for the dimensions 
                    dimension.ResetLabels();
                    if (dimension.HasInternalShift)
                    {
                        double shiftOffset;
                        shiftOffset = OutputContext.ConvertPointsToLogicalUnits(dimension.InternalDimensionShiftY);
                        truncateLocation = output.ConvertLogicalUnitsToEffectiveWorldUnits(shiftOffset);
                        dimension.UpdateNearPoint(-truncateLocation);
                    }
                }

                // The second pass recalculates each dimension against every other one in both
                // orders; with 3 dimensions this makes 6 ConflictWith calls when _isChanged, and
                // 12 RecalculatePosition calls.
                foreach (Dimension currentDim in _internalDimensions)
                {
                    currentDim.RecalculatePosition(output);
                    // Force orthogonal reflow, if switch to Rectilinear & current dim is vertical.
                    if (_isChanged)
                    {
                        currentDim.ArrangePoints(output);
                    }

                    foreach (Dimension item in _internalDimensions)
                    {
                        if (currentDim != item)
                        {
                            if (_isChanged)
                            {
                                // Conflicts are resolved only when _isChanged; otherwise each
                                // pairing just recalculates the position.
                                currentDim.ConflictWith(item, output);
                            }
                            currentDim.RecalculatePosition(output);
                        }
                        else
                        {
                            currentDim.RecalculatePosition(output);
                        }
                    }
                }
            }

            // Joint labels are placed last, after every dimension has its final position.
            PositionInteriorJointLabels(output);
        }

        private double CollideWithUserDim(Dimension Dimension, OutputContext output)
        {
            double assessment = 0.0;
            return assessment;
        }
    }
}
