/*
 * Builds nailing lines (NLNailing entries) that fasten a sheathing sheet to the framing beneath
 * it, and appends them to a list that the caller passes by ref. Each builder works out the overlap
 * between sheet and member, requires one X end of it to fall in the sheathing design zone, and
 * adjusts it with SetOverlapMinMax. It then gets a start and stop from SetStartStopNailingLine and
 * shifts position and spacing for seams, openings and offset members. New nodes are collected in a
 * temporary list and then merged through AddUniqueToNLNailingLines. Later proximity checks read
 * lines already in the shared list, so the order in which members are processed changes the
 * result.
 */
using System.Collections.Generic;
using LormeNix.PlugIn.PanelObjects;
using System;
using LormeNix.PlugIn.Settings;
using System.Linq;

namespace LormeNix.PlugIn.CDTCommon
{
    public static partial class ObjectsHelpers
    {
        /// <summary>
        /// Nails a horizontal member: one horizontal line along it, plus, for members deeper than
        /// 3.5, vertical lines at sheet ends, opening edges, cripples and stud-spacing positions.
        /// hasBeenNailed reports whether this member produced any node.
        /// </summary>
        private static void CreateNLListForHorizontalMember(ref List<NLNailing> nlList, BoardObj part,
        BoardObj sheet, bool requiredNailing, List<float> onSpacing, float studSpacing, bool hasRoughOpening,
        float roXStart, float roXEnd, float roYStart, float roYEnd, bool onPanelEnd, List<float> leftRoughEdge,
        List<float> rightRoughEdge, List<float> crippleCenters, ref bool hasBeenNailed, PanelSheathing ps, PanelObj panel)
        {
            // Skips vertical parts and parts whose Y depth is not clearly above 1.4. For example,
            // Y 10 to 11.2 returns here because 10 is greater than 9.8, while Y 10 to 11.5 goes
            // on.
            if (part.PartIsVertical == 1 || part.CoordYStart.IsGreaterThan(part.CoordYStop - 1.4f, distanceTolerance))
            {
                return;
            }

            float overlapXStart, overlapXStop, overlapYStart, overlapYStop;
            // Both conditions are needed: a real overlap, and its X start or X stop inside
            // [DesignZoneMinX, DesignZoneMaxX]. An overlap with both ends outside the zone is
            // rejected even if it spans the zone.
            var hasValidOverlap = GetValidSheetOverlap(part, sheet, out overlapXStart, out overlapXStop, out overlapYStart, out overlapYStop)
                && (overlapXStart.IsBetweenOrEqual(ps.DesignZoneMinX, ps.DesignZoneMaxX, distanceTolerance)
                || overlapXStop.IsBetweenOrEqual(ps.DesignZoneMinX, ps.DesignZoneMaxX, distanceTolerance));

            if (!hasValidOverlap) { return; }

            // Both X ends may be changed here using ps. Every step below works on the adjusted
            // values, while the zone test above used the raw ones.
            SetOverlapMinMax(ref overlapXStart, ref overlapXStop, ps);

            // Lines for this member are gathered here first, so that the vertical candidates can
            // be tested against them before anything reaches the shared list.
            var tempNLList = new List<NLNailing>();

            var partCenterY = (part.CoordYStart + part.CoordYStop) / 2;
            var overlapCenterY = (overlapYStart + overlapYStop) / 2;

            // True when the sheet covers the member symmetrically in Y. A member at Y 0 to 3.5
            // fully under the sheet has both centres at 1.75. If the sheet starts at Y 2, the
            // overlap is 2 to 3.5 with centre 2.75, so there is no match.
            var sheetAndPartCenterYMatch = overlapCenterY.IsEqual(partCenterY, distanceTolerance);

            float xStart, xStop, yStart, yStop, zStart, zStop, lineSpacing;

            // Starts from field spacing with the horizontal flag. The branches below may override
            // yStart and lineSpacing.
            SetStartStopNailingLine(overlapXStart, overlapXStop, overlapYStart, overlapYStop, sheet.CoordZStop, sheet.FieldSpacing,
                out xStart, out xStop, out yStart, out yStop, out zStart, out zStop, out lineSpacing, false);

            // A depth of 5.5 qualifies for the extra vertical lines; a depth of exactly 3.5 does
            // not.
            var partIsEligibleForMultipleLines = part.CoordYStop - part.CoordYStart > 3.5;

            if (hasRoughOpening)
            {
                // The four values are the intersection of the opening with the overlap rectangle:
                // the larger of the starts and the smaller of the ends on each axis.
                var xMaxOfMin = Math.Max(roXStart, overlapXStart);
                var xMinOfMax = Math.Min(roXEnd, overlapXStop);

                var yMaxOfMin = Math.Max(roYStart, overlapYStart);
                var yMinOfMax = Math.Min(roYEnd, overlapYStop);

                var nailingZoneFullyOutOnRoughOpening = false;

                var hasRoughOpeningOverlapWithZone = CheckSheetRoughOpeningOverlap(
                    hasRoughOpening, overlapXStart, overlapXStop, overlapYStart, overlapYStop, xMaxOfMin, xMinOfMax, yMaxOfMin
                    , yMinOfMax, roXStart, roXEnd, roYStart, roYEnd, out nailingZoneFullyOutOnRoughOpening);

                // When the helper reports the whole zone lies on the opening, the member gets no
                // line and hasBeenNailed keeps the value the caller passed in.
                if (nailingZoneFullyOutOnRoughOpening)
                {
                    return;
                }

                if (part.CoordYStart.IsEqual(roYEnd, distanceTolerance))
                {
                    yStart = overlapYStart + 0.75f;
                    lineSpacing = sheet.EdgeSpacing;
                }
                else if (part.CoordYStop.IsEqual(roYStart, distanceTolerance))
                {
                    yStart = overlapYStop - 0.75f;
                    lineSpacing = sheet.EdgeSpacing;
                }
            }
            else
            {
                // Without an opening, an off-centre member only moves its line when its centre is
                // within 0.375 of the sheet edge. Example: member Y 0 to 3 and sheet from Y 1.4
                // give an overlap of 1.4 to 3 and a centre of 1.5. The distance is 0.1, so yStart
                // becomes 1.775 with edge spacing.
                if (!sheetAndPartCenterYMatch)
                {
                    // The sheet's lower edge lies inside the member. The else branch handles the
                    // sheet's upper edge lying inside it.
                    if (sheet.CoordYStart.IsGreaterThan(part.CoordYStart, distanceTolerance))
                    {
                        var nailingLineYDistanceFromPart = partCenterY - overlapYStart;

                        if (nailingLineYDistanceFromPart.IsLessThan(0.375f, distanceTolerance))
                        {
                            yStart = overlapYStart + 0.375f;
                            lineSpacing = sheet.EdgeSpacing;
                        }
                    }
                    else if (sheet.CoordYStop.IsLessThan(part.CoordYStop, distanceTolerance))
                    {
                        var nailingLineYDistanceFromPart = overlapYStop - partCenterY;

                        if (nailingLineYDistanceFromPart.IsLessThan(0.375f, distanceTolerance))
                        {
                            yStart = overlapYStop - 0.375f;
                            lineSpacing = sheet.EdgeSpacing;
                        }
                    }
                }
            }

            // Horizontal line: both ends share one Y.
            yStop = yStart;

            //Create the node along the horizontal middle of the plate or the blocking
            if (hasRoughOpening || !partIsEligibleForMultipleLines || !sheetAndPartCenterYMatch)
            {
                // With an opening, or with a member that is shallow or not centred under the
                // sheet, the single horizontal line is always added. Deep, centred members rely
                // on the vertical lines instead.
                AddNLNodeToList(ref tempNLList, xStart, xStop, yStart, yStop, zStart, zStop, lineSpacing, false, panel, part, sheet);
            }

            // The vertical lines run across the member depth, from 0.75 inside the overlap start
            // to the overlap stop.
            if (partIsEligibleForMultipleLines)
            {
                // Field candidates go to this second list and are filtered for proximity. Edge
                // lines at the sheet's own ends go straight into tempNLList and are never
                // filtered.
                var tempNLList2 = new List<NLNailing>();
                // When CoverNailingCenters returns true, the stud-spacing lines further down are
                // not generated.
                var centerLineOnRequiredNailing = CoverNailingCenters(part, crippleCenters);

                // If the overlap begins at the sheet's own left edge, an edge-spaced vertical line
                // is placed 0.375 inside, or 0.75 inside when the sheet lies on an opening edge.
                // Otherwise a field line is tried 0.75 left of each left opening edge.
                if (overlapXStart.IsEqual(sheet.CoordXStart, distanceTolerance))
                {
                    var marginToSet = 0.375f;

                    if (CheckIfOnRoughOpeningEdge(sheet, leftRoughEdge) || CheckIfOnRoughOpeningEdge(sheet, rightRoughEdge))
                    {
                        marginToSet = 0.75f;
                    }

                    AddNLNodeToList(ref tempNLList, overlapXStart + marginToSet, overlapXStart + marginToSet, overlapYStart + 0.75f, overlapYStop,
                    sheet.CoordZStop, sheet.CoordZStop, sheet.EdgeSpacing, true, panel, part, sheet);
                }
                else
                {
                    foreach (var xCoord in leftRoughEdge)
                    {
                        var nodeXStart = xCoord - 0.75f;

                        // The comparisons are strict, so a node exactly at an overlap end is not
                        // added. isOnSpacingNotOnSeam must also accept the X position.
                        if (nodeXStart > overlapXStart && nodeXStart < overlapXStop && isOnSpacingNotOnSeam(nodeXStart, sheet))
                        {
                            AddNLNodeToList(ref tempNLList2, nodeXStart, nodeXStart, overlapYStart + 0.75f, overlapYStop, sheet.CoordZStop,
                            sheet.CoordZStop, sheet.FieldSpacing, false, panel, part, sheet);
                        }
                    }
                }

                // Mirror of the left end: the margin is subtracted from the overlap stop, and
                // right opening edges are offset by +0.75.
                if (overlapXStop.IsEqual(sheet.CoordXStop, distanceTolerance))
                {
                    var marginToSet = 0.375f;

                    if (CheckIfOnRoughOpeningEdge(sheet, leftRoughEdge) || CheckIfOnRoughOpeningEdge(sheet, rightRoughEdge))
                    {
                        marginToSet = 0.75f;
                    }

                    AddNLNodeToList(ref tempNLList, overlapXStop - marginToSet, overlapXStop - marginToSet, overlapYStart + 0.75f, overlapYStop,
                    sheet.CoordZStop, sheet.CoordZStop, sheet.EdgeSpacing, true, panel, part, sheet);
                }
                else
                {
                    foreach (var xCoord in rightRoughEdge)
                    {
                        var nodeXStart = xCoord + 0.75f;

                        if (nodeXStart > overlapXStart && nodeXStart < overlapXStop && isOnSpacingNotOnSeam(nodeXStart, sheet))
                        {
                            AddNLNodeToList(ref tempNLList2, nodeXStart, nodeXStart, overlapYStart + 0.75f, overlapYStop, sheet.CoordZStop, sheet.CoordZStop,
                            sheet.FieldSpacing, false, panel, part, sheet);
                        }
                    }
                }

                // AddCriplesNailing receives both the shared list and the candidate list. Its
                // nodes join the candidates and go through the same filter.
                AddCriplesNailing(sheet, crippleCenters, nlList, ref tempNLList2, overlapXStart, overlapXStop, overlapYStart, overlapYStop, panel, part);

                if (!centerLineOnRequiredNailing)
                {
                    foreach (var xCoord in onSpacing)
                    {
                        // The 1.5 margin keeps field lines away from the overlap ends, where the
                        // edge lines sit.
                        if (xCoord > overlapXStart + 1.5f && xCoord < overlapXStop - 1.5f && isOnSpacingNotOnSeam(xCoord, sheet))
                        {
                            AddNLNodeToList(ref tempNLList2, xCoord, xCoord, overlapYStart + 0.75f, overlapYStop, sheet.CoordZStop, sheet.CoordZStop,
                            sheet.FieldSpacing, false, panel, part, sheet);
                        }
                    }

                    {
                        // Extends the onSpacing grid across the whole overlap. onSpacing must not
                        // be empty here, because Enumerable.Min throws on an empty sequence.
                        var tempXStart = onSpacing.Min();

                        // Walks back one studSpacing at a time until at or below overlapXStart, so
                        // studSpacing must be positive. Example: a minimum of 16 with spacing 16
                        // and an overlap start of 5 goes 16, then 0, stops, and returns to 16.
                        while (tempXStart > overlapXStart)
                        {
                            tempXStart -= studSpacing;
                        }
                        tempXStart += studSpacing;//take the endpoint off the condition below
                        // Steps forward while inside the overlap shrunk by 1.5 at each end. For an
                        // overlap of 5 to 100 with spacing 16, the positions are 16, 32 and so on
                        // up to 96; 112 is past 98.5.
                        while (tempXStart.IsBetweenOrEqual(overlapXStart + 1.5f, overlapXStop - 1.5f, distanceTolerance))
                        {
                            if (!MPOHelpers.findOnList(onSpacing, tempXStart) /*this statement is because we have already cover on spacing*/ && isOnSpacingNotOnSeam(tempXStart, sheet))
                            {
                                AddNLNodeToList(ref tempNLList2, tempXStart, tempXStart, overlapYStart + 0.75f, overlapYStop, sheet.CoordZStop, sheet.CoordZStop,
                                sheet.FieldSpacing, false, panel, part, sheet);
                            }

                            tempXStart += studSpacing;
                        }
                    }
                }

                // A candidate survives only if it is not too close to this member's own lines or
                // to any line already in the shared list. Sheet-end edge lines and earlier
                // members' lines therefore take precedence.
                foreach (NLNailing NL in tempNLList2)
                {
                    if (!CheckNLListProximityCollision(tempNLList, NL) && !CheckNLListProximityCollision(nlList, NL))
                    {
                        AddUniqueToNLNailingLines(ref tempNLList, NL);
                    }
                }
            }

            foreach (NLNailing NL in tempNLList)
            {
                AddUniqueToNLNailingLines(ref nlList, NL);
            }

            // Counts the member's own list, not what the merge actually kept.
            hasBeenNailed = tempNLList.Count > 0;
        }

        /// <summary>
        /// Nails a vertical member with a single vertical line, choosing edge or field spacing and
        /// shifting the line when a sheet seam falls on the member.
        /// </summary>
        private static void CreateNLListForVerticalMember(ref List<NLNailing> nlList, BoardObj part,
        BoardObj sheet, bool requiredNailing, PanelObj panel, bool hasRoughOpening, float roXStart, float roXEnd, float roYStart, float roYEnd, bool onPanelEnd,
        bool onSheetZoneEnds, ref bool hasBeenNailed, PanelSheathing ps, SchemeDef options)
        {
            // With DoNotFastenVerticalBlocks set, a vertical part of MemberType 9 gets no line. A
            // horizontal part of that type passes this test and is rejected by the next check.
            if (options.DoNotFastenVerticalBlocks && part.IsOfType((Daldaren.Member.MemberType)9))//if we setup to not fastening vertical blocks
            {
                if (part.PartIsVertical.Equals(1))
                {
                    return;
                }
            }

            // Skips parts with PartIsVertical equal to 0, and parts narrower than about 1.4 in X.
            if (part.PartIsVertical == 0 || part.CoordXStart.IsGreaterThan(part.CoordXStop - 1.4f, distanceTolerance))
            {
                return;
            }

            float overlapXStart, overlapXStop, overlapYStart, overlapYStop;
            var hasValidOverlap = GetValidSheetOverlap(part, sheet, out overlapXStart, out overlapXStop, out overlapYStart, out overlapYStop)
                && (overlapXStart.IsBetweenOrEqual(ps.DesignZoneMinX, ps.DesignZoneMaxX, distanceTolerance)
                || overlapXStop.IsBetweenOrEqual(ps.DesignZoneMinX, ps.DesignZoneMaxX, distanceTolerance));

            if (!hasValidOverlap) { return; }

            if (hasRoughOpening)
            {
                var xMaxOfMin = Math.Max(roXStart, overlapXStart);
                var xMinOfMax = Math.Min(roXEnd, overlapXStop);

                var yMaxOfMin = Math.Max(roYStart, overlapYStart);
                var yMinOfMax = Math.Min(roYEnd, overlapYStop);

                var nailingZoneFullyOutOnRoughOpening = false;

                var hasRoughOpeningOverlapWithZone = CheckSheetRoughOpeningOverlap(
                   hasRoughOpening, overlapXStart, overlapXStop, overlapYStart, overlapYStop, xMaxOfMin, xMinOfMax, yMaxOfMin
                   , yMinOfMax, roXStart, roXEnd, roYStart, roYEnd, out nailingZoneFullyOutOnRoughOpening);

                // A zone lying wholly on the opening stops the member, except parts of MemberType
                // 100, which are still nailed.
                if (nailingZoneFullyOutOnRoughOpening && !part.IsOfType((Daldaren.Member.MemberType)100))
                {
                    return;
                }
            }

            // Here the X ends are adjusted after the opening test, whereas the horizontal builder
            // adjusts them before it.
            SetOverlapMinMax(ref overlapXStart, ref overlapXStop, ps);

            var tempNLList = new List<NLNailing>();

            var partCenterX = (part.CoordXStart + part.CoordXStop) / 2;
            var overlapCenterX = (overlapXStart + overlapXStop) / 2;
            float xDistOverlap = overlapXStop - overlapXStart;

            // An overlap narrower than 0.5 gets no line. An example is a stud 1.5 wide with only
            // 0.3 of it under the sheet.
            if (xDistOverlap.IsLessThan(0.5f, distanceTolerance))
            {
                return;
            }

            var sheetAndPartCenterXMatch = overlapCenterX.IsEqual(partCenterX, distanceTolerance);

            float xStart, xStop, yStart, yStop, zStart, zStop, lineSpacing;

            SetStartStopNailingLine(overlapXStart, overlapXStop, overlapYStart, overlapYStop, sheet.CoordZStop, sheet.FieldSpacing,
            out xStart, out xStop, out yStart, out yStop, out zStart, out zStop, out lineSpacing, true);

            // True when a sheet X edge falls within the overlap, meaning the sheet ends over this
            // member.
            var onSeamCheck = sheet.CoordXStart.IsBetweenOrEqual(overlapXStart, overlapXStop, distanceTolerance)
                || sheet.CoordXStop.IsBetweenOrEqual(overlapXStart, overlapXStop, distanceTolerance);

            if ((!sheetAndPartCenterXMatch || onSeamCheck))
            {
                if (onSeamCheck)
                {
                    lineSpacing = sheet.EdgeSpacing;

                    if (sheet.CoordXStart.IsEqual(overlapXStart, distanceTolerance))
                    {
                        var nailingLineXDistanceFromPart = partCenterX - overlapXStart;

                        if (nailingLineXDistanceFromPart.IsLessThan(0.375f, distanceTolerance))
                        {
                            xStart = overlapXStart + 0.375f;
                        }
                    }
                    else if (sheet.CoordXStop.IsEqual(overlapXStop, distanceTolerance))
                    {
                        var nailingLineXDistanceFromPart = overlapXStop - partCenterX;
                        if (nailingLineXDistanceFromPart.IsLessThan(0.375f, distanceTolerance))
                        {
                            xStart = overlapXStop - 0.375f;
                        }
                    }
                }
            }

            // Vertical line: both ends share one X.
            xStop = xStart;

            // requiredNailing is widened for OCMFamilyMember values 7, 2 and 86, and for panel
            // ends, zone ends or contact with an opening.
            requiredNailing = requiredNailing || part.OCMFamilyMember == 7
                || part.OCMFamilyMember == 2 || part.OCMFamilyMember == 86
                || onPanelEnd || onSheetZoneEnds || hasRoughOpening;

            if (onPanelEnd || onSheetZoneEnds || hasRoughOpening)
            {
                lineSpacing = sheet.EdgeSpacing;
            }

            // When still not required, PartIsOnSpacing is evaluated and spacing reverts to field
            // spacing. The node below is added in either case.
            if (!requiredNailing)
            {
                requiredNailing = PartIsOnSpacing(part, panel.onSpacing);
                lineSpacing = sheet.FieldSpacing;
            }

            AddNLNodeToList(ref tempNLList, xStart, xStop, yStart, yStop, zStart, zStop, lineSpacing, hasRoughOpening, panel, part, sheet);

            foreach (NLNailing NL in tempNLList)
            {
                AddUniqueToNLNailingLines(ref nlList, NL);
            }

            hasBeenNailed = tempNLList.Count > 0;
        }

        /// <summary>
        /// Nails a plate that crosses no opening with one horizontal line at edge spacing, taken
        /// directly from SetStartStopNailingLine without further adjustment.
        /// </summary>
        private static void CreateNLListForPlateWithoutOpeningOverlap(ref List<NLNailing> nlList,
        BoardObj part, BoardObj sheet, PanelSheathing ps, PanelObj panel)
        {
            float overlapXStart, overlapXStop, overlapYStart, overlapYStop;

            var hasValidOverlap = GetValidSheetOverlap(part, sheet, out overlapXStart, out overlapXStop, out overlapYStart, out overlapYStop)
                && (overlapXStart.IsBetweenOrEqual(ps.DesignZoneMinX, ps.DesignZoneMaxX, distanceTolerance)
                || overlapXStop.IsBetweenOrEqual(ps.DesignZoneMinX, ps.DesignZoneMaxX, distanceTolerance));

            if (!hasValidOverlap) { return; }

            SetOverlapMinMax(ref overlapXStart, ref overlapXStop, ps);

            var tempNLList = new List<NLNailing>();

            float xStart, xStop, yStart, yStop, zStart, zStop, lineSpacing;

            SetStartStopNailingLine(overlapXStart, overlapXStop, overlapYStart, overlapYStop, sheet.CoordZStop, sheet.EdgeSpacing,
                out xStart, out xStop, out yStart, out yStop, out zStart, out zStop, out lineSpacing, false);

            AddNLNodeToList(ref tempNLList, xStart, xStop, yStart, yStop, zStart, zStop, lineSpacing, false, panel, part, sheet);

            foreach (NLNailing NL in tempNLList)
            {
                AddUniqueToNLNailingLines(ref nlList, NL);
            }
        }

        /// <summary>
        /// Nails a plate while cutting opening areas out of its overlap. It wraps the overlap in a
        /// board and splits it with each intersecting opening. After every opening, the overlap
        /// bounds are taken from the last board in overlapBoundary. A single edge-spaced horizontal
        /// line is then built from those bounds.
        /// </summary>
        private static void CreateNLListForPlateWithOpeningOverlap(ref List<NLNailing> nlList,
        BoardObj part, BoardObj sheet, PanelObj panel, PanelSheathing ps)
        {
            float overlapXStart, overlapXStop, overlapYStart, overlapYStop;

            var hasValidOverlap = GetValidSheetOverlap(part, sheet, out overlapXStart, out overlapXStop, out overlapYStart, out overlapYStop)
                && (overlapXStart.IsBetweenOrEqual(ps.DesignZoneMinX, ps.DesignZoneMaxX, distanceTolerance)
                || overlapXStop.IsBetweenOrEqual(ps.DesignZoneMinX, ps.DesignZoneMaxX, distanceTolerance));

            if (!hasValidOverlap) { return; }

            // Only the X and Y bounds are set on this board; Z and the other fields keep their
            // defaults.
            BoardObj sheetBoard = new BoardObj();

            sheetBoard.CoordXStart = overlapXStart;
            sheetBoard.CoordXStop = overlapXStop;
            sheetBoard.CoordYStart = overlapYStart;
            sheetBoard.CoordYStop = overlapYStop;

            List<BoardObj> overlapBoundary = new List<BoardObj>()
            {
                sheetBoard
            };

            foreach (BoardObj RO in panel.RoughOpenings)
            {
                var overlapPieceToRemove = new BoardObj();

                // Only an opening that really intersects the current area leads to a split.
                if (SetOverlapSectionToRemove(RO, sheetBoard, overlapPieceToRemove))
                {
                    // The area is passed as the first argument and the intersecting piece as the
                    // second. Inside the callee, "ro" is the area being cut and "nailingOverlap"
                    // is the piece removed.
                    RemoveRoughOpeningOverlap(sheetBoard, overlapPieceToRemove, overlapBoundary);
                }

                // Each pass overwrites the bounds, so only the last board in the list decides
                // them.
                foreach (BoardObj overlap in overlapBoundary)
                {
                    overlapXStart = overlap.CoordXStart;
                    overlapXStop = overlap.CoordXStop;
                    overlapYStart = overlap.CoordYStart;
                    overlapYStop = overlap.CoordYStop;
                }
            }

            var tempNLList = new List<NLNailing>();

            float xStart, xStop, yStart, yStop, zStart, zStop, lineSpacing;

            SetStartStopNailingLine(overlapXStart, overlapXStop, overlapYStart, overlapYStop, sheet.CoordZStop, sheet.EdgeSpacing,
                out xStart, out xStop, out yStart, out yStop, out zStart, out zStop, out lineSpacing, false);

            AddNLNodeToList(ref tempNLList, xStart, xStop, yStart, yStop, zStart, zStop, lineSpacing, false, panel, part, sheet);

            foreach (NLNailing NL in tempNLList)
            {
                AddUniqueToNLNailingLines(ref nlList, NL);
            }
        }

        /// <summary>
        /// Writes the intersection of the opening and the area into overlapPieceToRemove and
        /// returns true. When GetBoardOverlap finds no overlap, it returns false and leaves the
        /// board untouched.
        /// </summary>
        private static bool SetOverlapSectionToRemove(BoardObj ro, BoardObj nailingOverlap, BoardObj overlapPieceToRemove)
        {
            float overlapXStart, overlapXStop, overlapYStart, overlapYStop;

            if (GetBoardOverlap(ro, nailingOverlap, out overlapXStart, out overlapXStop, out overlapYStart, out overlapYStop))
            {
                overlapPieceToRemove.CoordXStart = overlapXStart;
                overlapPieceToRemove.CoordXStop = overlapXStop;
                overlapPieceToRemove.CoordYStart = overlapYStart;
                overlapPieceToRemove.CoordYStop = overlapYStop;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Splits the nailing area around the removed piece and adds the remainder to
        /// nailingBoundary. The area itself is cut to what is left; when the removed piece lies
        /// inside its X range, a copy left of the piece is added and the area keeps the right part.
        /// </summary>
        private static void RemoveRoughOpeningOverlap(BoardObj ro, BoardObj nailingOverlap, List<BoardObj> nailingBoundary)
        {
            BoardObj newSectionToAdd = ro;

            if (ro.CoordXStart.IsEqual(nailingOverlap.CoordXStart, distanceTolerance))
            {
                newSectionToAdd.CoordXStart = nailingOverlap.CoordXStop;
            }

            if (ro.CoordXStop.IsEqual(nailingOverlap.CoordXStop, distanceTolerance))
            {
                newSectionToAdd.CoordXStop = nailingOverlap.CoordXStart;
            }

            // Example: for an area at X 0 to 100 and a piece at 40 to 60, neither end matches.
            // This containment branch adds a copy covering 0 to 40, and the area itself becomes 60
            // to 100 and is added after it.
            if (ro.CoordXStart.IsLessThanOrEqual(nailingOverlap.CoordXStart, distanceTolerance)
                && ro.CoordXStop.IsGreaterThanOrEqual(nailingOverlap.CoordXStop, distanceTolerance))
            {
                newSectionToAdd = MPOHelpers.CloneBoardObj(ro);

                newSectionToAdd.CoordXStop = nailingOverlap.CoordXStart;

                nailingBoundary.Add(newSectionToAdd);

                newSectionToAdd = ro;

                newSectionToAdd.CoordXStart = nailingOverlap.CoordXStop;
            }

            nailingBoundary.Add(newSectionToAdd);
        }

        /// <summary>
        /// Nails a sub-assembly's vertical boards whose top Z meets the sheet's bottom Z. Boards
        /// that CheckSheetRequiredNailingRule marks as required go through
        /// CreateNLListForVerticalMember. The others are optional and get a field-spaced line only
        /// when no neighbouring required board or nearby stud line already covers them.
        /// </summary>
        private static void CreateNLListForSubAssembly(ref List<NLNailing> nlList, PanelObj panel, SubAssemblyObj assembly, BoardObj sheet
        , Dictionary<string, float> nlPositionDictionary, float bpMinY, List<BoardObj> roughOpenings, List<float> crippleCenters, SchemeDef options,
        PanelSheathing ps)
        {
            List<BoardObj> requiredNailingPlateList = new List<BoardObj>();
            List<BoardObj> optionalNailingPlateList = new List<BoardObj>();
            // When the assembly does not overlap the sheet, the method adds nothing.
            var subAssemblyAndSheetOverlap = MPOHelpers.overlap(assembly, sheet);

            if (subAssemblyAndSheetOverlap)
            {
                foreach (BoardObj part in assembly.Boards)
                {
                    if (part.CoordZStop.IsEqual(sheet.CoordZStart, distanceTolerance) &&
                        part.PartIsVertical == 1 && MPOHelpers.overlap(sheet, part))
                    {
                        float roXStart, roXEnd, roYStart, roYEnd;
                        bool roTouch, onPanelEnd, onSheetZoneEnds, isOnSpacing, onSeam;

                        // The rule's outputs feed straight into the vertical builder, with roTouch
                        // passed as its hasRoughOpening.
                        var requiredNailing = CheckSheetRequiredNailingRule(sheet, part, panel, bpMinY, out roXStart, out roXEnd, out roYStart
                        , out roYEnd, out roTouch, out onPanelEnd, out onSheetZoneEnds, out isOnSpacing, out onSeam, roughOpenings, options, ps);

                        if (requiredNailing)
                        {
                            requiredNailingPlateList.Add(part);

                            bool hasBeenNailed = false;

                            CreateNLListForVerticalMember(ref nlList,
                                part, sheet, requiredNailing, panel, roTouch, roXStart, roXEnd, roYStart, roYEnd, onPanelEnd, onSheetZoneEnds,
                                ref hasBeenNailed, ps, options);
                        }
                        else
                        {
                            optionalNailingPlateList.Add(part);
                        }
                    }
                }

                // Optional boards are processed in list order. A nailed optional board is appended
                // to requiredNailingPlateList, so a later optional board butting against it is
                // skipped.
                foreach (var plate in optionalNailingPlateList)
                {
                    var plateIsInProximityToPlateWithMandatoryNailing = CheckProximityToRequiredNailingParts(plate, requiredNailingPlateList);

                    if (!plateIsInProximityToPlateWithMandatoryNailing)
                    {
                        var isOnProximityOfStudLocation = CheckForStudSpacingProximity(plate, panel, nlList);

                        if (!isOnProximityOfStudLocation)
                        {
                            float overlapXStart, overlapXStop, overlapYStart, overlapYStop;

                            var hasValidOverlap = GetValidSheetOverlap(plate, sheet, out overlapXStart, out overlapXStop, out overlapYStart, out overlapYStop);

                            if (hasValidOverlap)
                            {
                                SetOverlapMinMax(ref overlapXStart, ref overlapXStop, ps);

                                var tempNLList = new List<NLNailing>();

                                var partCenterX = (plate.CoordXStart + plate.CoordXStop) / 2;
                                var overlapCenterX = (overlapXStart + overlapXStop) / 2;
                                float xDistOverlap = overlapXStop - overlapXStart;

                                if (xDistOverlap.IsLessThan(0.5f, distanceTolerance))
                                {
                                    // This plate is skipped, and the remaining optional plates
                                    // and the fallback below are still processed.
                                    continue;
                                }

                                var sheetAndPartCenterXMatch = overlapCenterX.IsEqual(partCenterX, distanceTolerance);

                                float xStart, xStop, yStart, yStop, zStart, zStop, lineSpacing;

                                // The line uses the X from SetStartStopNailingLine, with no seam
                                // adjustment, and always uses field spacing.
                                SetStartStopNailingLine(overlapXStart, overlapXStop, overlapYStart, overlapYStop, sheet.CoordZStop, sheet.FieldSpacing,
                                    out xStart, out xStop, out yStart, out yStop, out zStart, out zStop, out lineSpacing, true);

                                xStop = xStart;

                                lineSpacing = sheet.FieldSpacing;

                                AddNLNodeToList(ref tempNLList, xStart, xStop, yStart, yStop, zStart, zStop, lineSpacing, false, panel, plate, sheet);
                                requiredNailingPlateList.Add(plate);

                                foreach (NLNailing NL in tempNLList)
                                {
                                    AddUniqueToNLNailingLines(ref nlList, NL);
                                }
                            }
                        }
                    }
                }

                // requiredNailingPlateList also receives optional boards that were nailed, so a
                // count of zero means no board got a line. In that case the first optional board
                // is nailed.
                if (requiredNailingPlateList.Count == 0 && optionalNailingPlateList.Count > 0)
                {
                    BoardObj plate = optionalNailingPlateList[0];

                    float overlapXStart, overlapXStop, overlapYStart, overlapYStop;

                    var hasValidOverlap = GetValidSheetOverlap(plate, sheet, out overlapXStart, out overlapXStop, out overlapYStart, out overlapYStop);

                    if (hasValidOverlap)
                    {
                        SetOverlapMinMax(ref overlapXStart, ref overlapXStop, ps);

                        var tempNLList = new List<NLNailing>();

                        var partCenterX = (plate.CoordXStart + plate.CoordXStop) / 2;
                        var overlapCenterX = (overlapXStart + overlapXStop) / 2;
                        float xDistOverlap = overlapXStop - overlapXStart;

                        // This return only ends the fallback, since nothing follows it in the
                        // method.
                        if (xDistOverlap.IsLessThan(0.5f, distanceTolerance))
                        {
                            return;
                        }

                        var sheetAndPartCenterXMatch = overlapCenterX.IsEqual(partCenterX, distanceTolerance);

                        float xStart, xStop, yStart, yStop, zStart, zStop, lineSpacing;

                        SetStartStopNailingLine(overlapXStart, overlapXStop, overlapYStart, overlapYStop, sheet.CoordZStop, sheet.FieldSpacing,
                            out xStart, out xStop, out yStart, out yStop, out zStart, out zStop, out lineSpacing, true);

                        xStop = xStart;

                        lineSpacing = sheet.FieldSpacing;

                        AddNLNodeToList(ref tempNLList, xStart, xStop, yStart, yStop, zStart, zStop, lineSpacing, false, panel, plate, sheet);
                        requiredNailingPlateList.Add(plate);

                        foreach (NLNailing NL in tempNLList)
                        {
                            AddUniqueToNLNailingLines(ref nlList, NL);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a vertical board must be nailed. Seam, panel end, zone end, contact with
        /// an opening, or a false SkipAdjacentNonSeamNailingVerticalMember option all make it
        /// required. Otherwise it is required only when an onSpacing X falls within its width. The
        /// out values describe the board for the vertical builder.
        /// </summary>
        private static bool CheckSheetRequiredNailingRule(BoardObj sheet, BoardObj part, PanelObj panel, float bpMinY, out float roXStart,
        out float roXEnd, out float roYStart, out float roYEnd, out bool touchesRoughOpening, out bool onPanelEnd, out bool onSheetZoneEnds, out bool isOnSpacing
        , out bool onSeam, List<BoardObj> roughOpenings, SchemeDef options, PanelSheathing ps)
        {
            // When the option is false this flag is true, and every board returns true from the
            // early exit below.
            bool skipAdjacentNailing = !options.SkipAdjacentNonSeamNailingVerticalMember;

            roXStart = 0f; roXEnd = 0f; roYStart = 0f; roYEnd = 0f; isOnSpacing = false;

            // The opening bounds stay at 0 unless TouchesRoughOpening fills them through the refs.
            touchesRoughOpening = MPOHelpers.TouchesRoughOpening(part, roughOpenings, ref roXStart, ref roXEnd, ref roYStart, ref roYEnd, bpMinY);

            onSeam = MPOHelpers.hasXSheathingSeam(part, sheet);

            // A board counts as on the panel end if it lines up with the panel's outer verticals,
            // or reaches or passes either design zone limit.
            onPanelEnd = part.CoordXStart.IsEqual(panel.LeftVerticalStart, distanceTolerance)
                || part.CoordXStop.IsEqual(panel.RightVerticalEnd, distanceTolerance)
                || part.CoordXStart.IsLessThanOrEqual(ps.DesignZoneMinX, distanceTolerance)
                || part.CoordXStop.IsGreaterThanOrEqual(ps.DesignZoneMaxX, distanceTolerance);

            // Uses a looser 0.5 tolerance. A zone minimum of 0 against a board starting at 0.4 is
            // a match.
            onSheetZoneEnds = ps.DesignZoneMinX.IsEqual(part.CoordXStart, 0.5f)
                || ps.DesignZoneMaxX.IsEqual(part.CoordXStop, 0.5f);

            // The early exit leaves isOnSpacing false even when the board does sit on a spacing
            // position.
            if (onSeam || onPanelEnd || onSheetZoneEnds || skipAdjacentNailing
                || touchesRoughOpening)
            {
                return true;
            }

            foreach (float xCoord in panel.onSpacing)
            {
                if (xCoord.IsBetweenOrEqual(part.CoordXStart, part.CoordXStop, distanceTolerance))
                {
                    isOnSpacing = true;

                    break;
                }
            }

            return isOnSpacing;
        }

        /// <summary>
        /// Returns true when vertical lines already lie close on both sides of the board. Both
        /// distances start at StudSpacing and shrink to the nearest line left and right of the
        /// board centre. Only lines with equal X ends that share the board's Y range are counted.
        /// Example: with spacing 16, centre 20 and lines at 12 and 26, the sum is 8 + 6 = 14, which
        /// is less than 16, so the result is true. With no line on one side, that side stays at 16
        /// and the result is false.
        /// </summary>
        private static bool CheckForStudSpacingProximity(BoardObj part, PanelObj panel, List<NLNailing> nlList)
        {
            var studDistanceFromLeftSide = panel.StudSpacing;
            var studDistanceFromRightSide = panel.StudSpacing;
            var partCenterX = (part.CoordXStart + part.CoordXStop) / 2;

            foreach (var NL in nlList)
            {
                if (NL.XStart.IsEqual(NL.XStop, distanceTolerance) && MPOHelpers.YRangeOverlap(NL.YStart, NL.YStop, part.CoordYStart, part.CoordYStop))
                {
                    //NL is vertical line, step into the condition check to check if vertical line overlap with the sheet, if yes check its distance
                    if (NL.XStart.IsLessThan(part.CoordXStart, distanceTolerance))
                    {
                        var studCenter = NL.XStart;

                        studDistanceFromLeftSide = Math.Min(partCenterX - studCenter, studDistanceFromLeftSide);
                    }
                    else if (NL.XStart.IsGreaterThan(part.CoordXStop, distanceTolerance))
                    {
                        var studCenter = NL.XStart;
                        studDistanceFromRightSide = Math.Min(studCenter - partCenterX, studDistanceFromRightSide);
                    }
                }
            }

            return (panel.StudSpacing.IsGreaterThan(studDistanceFromLeftSide + studDistanceFromRightSide, distanceTolerance));
        }

        /// <summary>
        /// Adjacency means butting edges only: the board's X start equals a required board's X
        /// stop, or the other way round. Overlapping boards and boards with a gap between them do
        /// not count.
        /// </summary>
        private static bool CheckProximityToRequiredNailingParts(BoardObj part, List<BoardObj> requiredNailingParts)
        {
            foreach (var requiredNailingPart in requiredNailingParts)
            {
                if (part.CoordXStart.IsEqual(requiredNailingPart.CoordXStop, distanceTolerance) ||
                    part.CoordXStop.IsEqual(requiredNailingPart.CoordXStart, distanceTolerance))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
