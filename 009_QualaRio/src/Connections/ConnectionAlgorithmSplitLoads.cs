/*
 * Sorts a connection's set-side loads into the lists kept on the owning ConnectionAlgorithm:
 * concentrated loads, invalid-location loads and linear loads. Point loads are sorted by position
 * and chained into blocks wherever neighbours lie within about 24 inches, and the spacing inside
 * those blocks is tallied to guess a joist on-center spacing. The blocks are then split by load
 * size, member capacity and location, and each one is either classified whole or spread out as a
 * uniform load. Set-side linear loads and front/back copies of set-side area loads go to the head
 * of the linear list. SplitLoads is the entry point and writes every result to the shared
 * algorithm object.
 */
using QualaRio.Connections.Models;
using QualaRio.Interfaces;
using AlveRen;
using System;
using System.Collections.Generic;
using System.Linq;
using static BCUnits.BCUnitTool;

namespace QualaRio.Connections
{
    /// <summary>
    /// Works for one ConnectionAlgorithm: it reads that object's original loads, member length,
    /// helper and side-load model, and it fills that object's detectedOCS, concentratedLoads,
    /// invalidLoads and linearLoads.
    /// </summary>
    [Serializable]
    class ConnectionAlgorithmSplitLoads
    {
        ConnectionAlgorithm algo;
        ConnectionHelperBase helper;

        internal ConnectionAlgorithmSplitLoads(ConnectionAlgorithm algorithm)
        {
            algo = algorithm;
            // The helper is read from the algorithm here once, so the algorithm must have its
            // helper set before it is passed in.
            helper = algo.helper;
        }

        /// <summary>
        /// Runs the whole pipeline: grouping, OCS detection, large-load filtering, invalid-location
        /// filtering, then distribution. The lists on algo are appended to, not cleared, so a
        /// second call on the same algorithm would add its loads again.
        /// </summary>
        internal void SplitLoads()
        {
            // Blocks are built from the raw loads, so OCS detection below sees the blocks before
            // any filtering has split them.
            var loadBlocks = GetPointLoads(algo.originalLoadColl);

            // The enum value is ten times the spacing in inches, so Sixteen (160) becomes 16.0
            // before it is converted from inches; None gives 0.
            algo.detectedOCS = ConvertToBase((int)DetectOCS(loadBlocks) / 10.0, UnitsType.kInchesFractionFmt);

            //filter the load blocks for only the large loads.
            {
                // Each filter can turn one block into several. The results are gathered in a new
                // list and then copied back, so loadBlocks is never changed while it is being
                // enumerated.
                var filteredBlocks = new List<List<IConnectionLoad>>();
                loadBlocks.ForEach(delegate (List<IConnectionLoad> block)
                {
                    filteredBlocks.AddRange(FilterLargeLoads(block));
                });
                loadBlocks.Clear();
                loadBlocks.AddRange(filteredBlocks);
            }

            //filter the load blocks for only the locations that are invalid
            {
                var filteredBlocks = new List<List<IConnectionLoad>>();
                loadBlocks.ForEach(delegate (List<IConnectionLoad> block)
                {
                    filteredBlocks.AddRange(FilterInvalidLocationLoads(block));
                });
                loadBlocks.Clear();
                loadBlocks.AddRange(filteredBlocks);
            }

            // Distribution appends to linearLoads. The two inserts that follow both go at index 0,
            // so the final order is split area loads first, then set-side linear loads, then the
            // distributed blocks.
            DistributeLoadBlocks(loadBlocks);

            //add all set ocs loads related to the hanger. eg set ocs uniform loads should be added here as linear.
            algo.linearLoads.InsertRange(0,
                algo.originalLoadColl
                    .Where(x => x.IsSetSideLoad() && x.GetLoadType() == GenericLoadType.LT_LinearLoad)
            );

            //split area loads and insert as linear loads at index 0
            algo.linearLoads.InsertRange(0, SplitAreaLoads());
        }

        /// <summary>
        /// Returns the set-side point loads, sorted by start, as blocks in which each load starts
        /// within 0.61039375 m (24 1/32 in) of the previous one. Because the gap is measured from
        /// the previous load, a chain can span far more than 24 inches. Example with starts 0, 0.3,
        /// 0.6 and 2.0 m: the first three chain together, and 2.0 becomes its own block.
        /// </summary>
        private List<List<IConnectionLoad>> GetPointLoads(List<IConnectionLoad> loadColl)
        {
            double memberLength = helper.memberLength;
            var conloads = loadColl
                .Where(x => x.IsSetSideLoad() && x.GetLoadType() == GenericLoadType.LT_PointLoad)
                .OrderBy(x => x.Start(memberLength)).ToList();

            var loadBlocks = new List<List<IConnectionLoad>>();
            IConnectionLoad prevLoad = null;
            // Used only as a flag: a negative value means no multi-load block is open. The first
            // load compares against -100, so it never chains and has to wait for the next load.
            double currBlockStart = -100.0;
            List<IConnectionLoad> block = null;
            foreach (var load in conloads)
            {
                double prevStart = (prevLoad != null) ? prevLoad.Start(memberLength) : -100.0;
                double currStart = load.Start(memberLength);
                // Loads at the same start give a difference of zero, so they always land in the
                // same block.
                if (Math.Abs(currStart - prevStart) <= 0.61039375)
                {
                    //it should be added to the current block because the distance is 24 inches.

                    if (currBlockStart < 0.0)
                    {
                        //we need to create a block first
                        currBlockStart = prevLoad.Start(memberLength);
                        // The previous load opens the block, since it was not added to any block
                        // when it was visited.
                        block = new List<IConnectionLoad> { prevLoad };
                    }
                    block.Add(load);
                }
                else
                {
                    //add current block to the load blocks
                    if (block != null && block.Any())
                    {
                        // When the gap is too wide, the open block already holds prevLoad. With no
                        // open block, prevLoad is emitted alone so that it is not lost.
                        loadBlocks.Add(block);
                        block = null;
                    }
                    //start a brand new block
                    else if (prevLoad != null)
                    {
                        //add the load to its own block
                        loadBlocks.Add(new List<IConnectionLoad> { prevLoad });
                    }
                    currBlockStart = -100.0;
                }
                prevLoad = load;
            }
            //finish clean up
            if (block != null && block.Any())
            {
                // This handles the last load in the same way as the loop's else branch, since no
                // later load is left to trigger it. An empty input gives an empty list.
                loadBlocks.Add(block);
            }
            else if (prevLoad != null)
            {
                loadBlocks.Add(new List<IConnectionLoad> { prevLoad });
            }
            return loadBlocks;
        }

        /// <summary>
        /// Splits a short block (start-to-last-start within the threshold) so that each load whose
        /// location the helper reports as invalid becomes a singleton. The rest stay together as
        /// one block after them. Singletons and wide blocks are returned unchanged.
        /// </summary>
        private List<List<IConnectionLoad>> FilterInvalidLocationLoads(List<IConnectionLoad> block)
        {
            //no need to split a solitary load
            if (block.Count == 1)
            {
                return new List<List<IConnectionLoad>> { block };
            }
            double memberLength = helper.memberLength;
            double minStart = block.First().Start(memberLength);
            //no need to split a load block that spans more than 24
            if (block.Last().Start(memberLength) - minStart > 0.61039375)
            {
                return new List<List<IConnectionLoad>> { block };
            }
            //look for any errant values within the block.
            var subclass = block.Where(load => helper.IsLoadLocationInvalid(load)).ToList();
            //no problem loads found
            if (subclass.Count() == 0)
            {
                return new List<List<IConnectionLoad>> { block };
            }
            var returnBlock = new List<List<IConnectionLoad>>();
            foreach (var load in subclass)
            {
                returnBlock.Add(new List<IConnectionLoad> { load });
                // This removes the loads from the caller's list itself, and the block kept at the
                // end is that same list object.
                block.Remove(load);
            }
            //is there anything remaining?
            if (block.Count > 0)
            {
                returnBlock.Add(block);
            }
            return returnBlock;
        }

        /// <summary>
        /// Only wide blocks are broken up. Those with fewer than six loads are checked against
        /// member capacity. Larger ones give up every load whose factored value is at least 2000
        /// lb, which is checked in newtons as 2000 × 4.4482216152605.
        /// </summary>
        private List<List<IConnectionLoad>> FilterLargeLoads(List<IConnectionLoad> block)
        {
            double memberLength = helper.memberLength;
            double minStart = block.First().Start(memberLength);
            //if the block is shorter than 24, then we don't need to remove anything. Send it back (no need to check for null)
            if (block.Last().Start(memberLength) - minStart < 0.61039375)
            {
                return new List<List<IConnectionLoad>> { block };
            }
            else
            {
                // A singleton has a span of zero, so it always takes the first branch and never
                // gets here.
                if (block.Count < 6)
                {
                    return FilterExcessiveLoads(block);
                }
                else
                {
                    //peel out any load that is greater than 2000 lb
                    var returnBlock = new List<List<IConnectionLoad>>();
                    var largeLoads = block.Where(load => helper.GetFactoredLoad(load).value >= 2000.0 * 4.4482216152605).ToList();
                    block.RemoveAll(load => largeLoads.Contains(load));
                    if (block.Count > 0)
                    {
                        returnBlock.Add(block);
                    }
                    // The heavy loads removed from the block are regrouped by the same gap rule.
                    // The loads left behind stay as one block and are not regrouped, even if
                    // removing loads opened gaps wider than 24 inches.
                    returnBlock.AddRange(GetPointLoads(largeLoads));
                    return returnBlock;
                }
            }
        }

        /// <summary>
        /// A load is pulled out as a singleton when its factored ratio reaches the capacity of
        /// every entry in the filtered side-load model. If the model is empty, All is true, so
        /// every load is pulled out.
        /// </summary>
        private List<List<IConnectionLoad>> FilterExcessiveLoads(List<IConnectionLoad> block)
        {
            var concModel = algo.FilterSideLoadModel();
            var blocksToRemove = new List<IConnectionLoad>();
            foreach (var load in block)
            {
                var maxcalcload = helper.GetFactoredLoad(load).ratio();
                if (concModel.All(c => maxcalcload >= c.CalculateCapacity(helper.locale == "US")))
                    blocksToRemove.Add(load);
            }
            var returnBlock = new List<List<IConnectionLoad>>();
            foreach (var load in blocksToRemove)
            {
                block.Remove(load);
                returnBlock.Add(new List<IConnectionLoad> { load });
            }
            // The loads that remain are re-chained, so removing a load in the middle can split the
            // rest into separate blocks.
            returnBlock.AddRange(GetPointLoads(block));
            // Empties the caller's block list. The blocks returned here are new lists built by
            // GetPointLoads.
            block.Clear();
            return returnBlock;
        }

        /// <summary>
        /// Handles each block in one of two ways. A block that merges, or a single load, is
        /// classified by its factored size in pounds. A wide block that cannot merge has every load
        /// linearized one by one.
        /// </summary>
        private void DistributeLoadBlocks(List<List<IConnectionLoad>> loadBlocks)
        {
            foreach (var block in loadBlocks)
            {
                IConnectionLoad concentratedLoad = MergeConcentratedLoads(block);
                double concVal = 0.0;
                if (concentratedLoad != null)
                {
                    // The factored value is in newtons and is converted to pounds, then rounded
                    // half away from zero. A value of 1000.5 lb rounds to 1001 and so counts as
                    // above 1000.
                    concVal = Math.Round(helper.GetFactoredLoad(concentratedLoad).value / 4.4482216152605, MidpointRounding.AwayFromZero);
                    bool isUniform = concentratedLoad.GetLoadType() == GenericLoadType.LT_LinearLoad;
                    // Merged blocks are marked as linear, so their location is never checked; only
                    // single point loads can be sent to invalidLoads.
                    bool isInvalidLocation = !isUniform && helper.IsLoadLocationInvalid(concentratedLoad);

                    // Example: a single point load of 1500 lb at a valid location becomes
                    // concentrated. The same load at an invalid location fails both size tests and
                    // is linearized. A merged block of 800 lb is treated as uniform and added as
                    // it is.
                    if (concVal > 1000.0 && !isInvalidLocation)
                    {
                        //concentrated load inside boundaries
                        algo.concentratedLoads.Add(concentratedLoad);
                    }
                    else if (concVal > 2000.0 & isInvalidLocation)
                    {
                        //concentrated load outside boundaries
                        algo.invalidLoads.Add(concentratedLoad);
                    }
                    else if (isUniform)
                    {
                        // Set-side linear loads never reach this point, because GetPointLoads
                        // keeps only point loads; in practice this branch receives merged blocks
                        // below 1000 lb.
                        algo.linearLoads.Add(concentratedLoad);
                    }
                    else
                    { //add as linear loads
                        algo.linearLoads.Add(Linearize(concentratedLoad));
                    }
                }
                else
                {
                    // A null result means the block spans more than 24 inches, so no single load
                    // can stand for it.
                    block.ForEach(delegate (IConnectionLoad x)
                    {
                        algo.linearLoads.Add(Linearize(x));
                    });
                }
            }
        }

        //merges a block to a single concentrated load. The merged loads can have an OCS spacing within 24"
        private IConnectionLoad MergeConcentratedLoads(List<IConnectionLoad> block)
        {
            // A block of one is returned as the original load object, not as a merged copy.
            if (block.Count == 1)
            {
                return block.First();
            }
            double memberLength = helper.memberLength;
            double minStart = block.First().Start(memberLength);
            //let the load stay together; since it doesn't violate the OCS spacing
            if (block.Last().Start(memberLength) - minStart <= 0.61039375)
            {
                //merge the loads
                return MergeShortBlock(block);
            }
            else
            {
                // Only wide blocks that FilterLargeLoads and FilterInvalidLocationLoads left whole
                // reach this point.
                return null;
            }
        }

        /// <summary>
        /// Condenses the loads into four accumulators by sign and side: positive front, positive
        /// back, negative front, negative back. It keeps the one with the largest factored ratio,
        /// and when ratios tie, the earlier one in that order wins. The other three are discarded.
        /// </summary>
        private IConnectionLoad MergeShortBlock(List<IConnectionLoad> block)
        {
            //merge 
            double memberLength = helper.memberLength;
            double minStart = block.First().Start(memberLength);
            double maxStart = block.Last().Start(memberLength);
            string description = "";
            var condensed = new List<ConnectionBlockLoad>();
            var left = new ConnectionBlockLoad();
            condensed.Add(left);
            var right = new ConnectionBlockLoad();
            condensed.Add(right);
            var leftBack = new ConnectionBlockLoad();
            condensed.Add(leftBack);
            var rightBack = new ConnectionBlockLoad();
            condensed.Add(rightBack);
            foreach (var load in block)
            {
                // With tags 3 and 5 this builds "3+5+", which is trimmed to "3+5" below.
                description += load.Tag().ToString() + "+";
                var bIsPos = load.IsPositive();
                var bSideLeft = load.SideLoadSide() == SideLoadTypeEnum.FRONTSIDE;
                if (bIsPos && bSideLeft)
                {
                    ConnectionAlgorithm.CondensateLoad(SideLoadTypeEnum.FRONTSIDE, left, load);
                }
                if (bIsPos && !bSideLeft)
                {
                    ConnectionAlgorithm.CondensateLoad(SideLoadTypeEnum.BACKSIDE, right, load);
                }
                if (!bIsPos && bSideLeft)
                {
                    ConnectionAlgorithm.CondensateLoad(SideLoadTypeEnum.FRONTSIDE, leftBack, load);
                }
                if (!bIsPos && !bSideLeft)
                {
                    ConnectionAlgorithm.CondensateLoad(SideLoadTypeEnum.BACKSIDE, rightBack, load);
                }
            }
            // Max is evaluated again for each candidate, so every accumulator's factored load is
            // computed several times.
            var result = condensed.First(x => helper.GetFactoredLoad(x).ratio() == condensed.Max(y => helper.GetFactoredLoad(y).ratio()));
            result.tag = -1;
            result.description = description.TrimEnd('+');
            // The merged load covers from the first start to the last start of the sorted block.
            // It does not add any width on either side.
            result.start = minStart;
            result.end = maxStart;
            result.loadType = GenericLoadType.LT_LinearLoad; //mark as uniform so it switches with factored loads display
            // The source loads are kept with the merged result, so the loads behind it are still
            // reachable.
            result.OriginalLoads.AddRange(block);
            return result;
        }

        /// <summary>
        /// Turns a point load into a uniform load 24 inches (0.6096 m) wide, centred on its start
        /// and clipped to the member ends. Each component's value is divided by the full 0.6096 m,
        /// even when clipping shortens the span.
        /// </summary>
        private IConnectionLoad Linearize(IConnectionLoad point)
        {
            ConnectionLoad returnLoad = new ConnectionLoad();
            //preserve the tag.
            returnLoad.tag = point.Tag();
            returnLoad.loadType = GenericLoadType.LT_LinearLoad;
            returnLoad.rightTopReference = false;
            returnLoad.SideLoadLocation = point.SideLoadSide();
            double spacing = 24.0 * 0.0254;
            double pointStart = point.Start(helper.memberLength);
            // Example: a load at 0.2 m on a 3 m member spans from 0 (clipped from -0.1048) to
            // 0.5048. A 1000 N component becomes about 1640.4 N per metre.
            returnLoad.start = Math.Max(0, pointStart - spacing / 2);
            returnLoad.end = Math.Min(helper.memberLength, pointStart + spacing / 2);
            returnLoad.components = new List<ConnectionLoadComponent>();
            foreach (var component in point.Components())
            {
                // The start and end values are the same, so the result is uniform; the component's
                // own end value is not used.
                returnLoad.components.Add(new ConnectionLoadComponent
                {
                    hasEndValue = true,
                    loadComponentTypeEnum = (LoadComponentTypeEnum)component.loadComponentTypeEnum,
                    startValue = component.StartValue() / spacing,
                    endValue = component.StartValue() / spacing,
                    isActiveLoad = component.isActiveLoad
                });
            }
            return returnLoad;
        }

        //create a separate load for the side load part of the parapet loads
        //stash the distributed trib into OCS_Tributary_Front/Back
        private List<IConnectionLoad> SplitAreaLoads()
        {
            var parapetLoads = new List<IConnectionLoad>();
            // Only area loads that are set-side loads are split. Each one can produce a front
            // copy, a back copy, both, or none when neither tributary is positive.
            foreach (var load in algo.originalLoadColl.Where(x => x.IsSetSideLoad() && x.GetLoadType() == GenericLoadType.LT_AreaLoad))
            {
                ConnectionLoad parapetLoadFront = null;
                //within the front block
                if (load.GetAreaTributaryFront() > 0.0)
                {
                    // Each side gets its own fresh copy, so setting the tributary and side on one
                    // copy does not touch the other.
                    parapetLoadFront = SplitAreaLoad(load);
                    //set the parapet loads
                    parapetLoadFront.OCS_Tributary_Front = load.GetAreaTributaryFront();
                    //we stash the tributary coefficients so it is preserved in the OCS box (will not hide when using factored load)
                    parapetLoadFront.OCS_Tributary = load.GetAreaTributaryFront();
                    parapetLoadFront.SideLoadLocation = SideLoadTypeEnum.FRONTSIDE;

                    //add the side load part
                    parapetLoads.Add(parapetLoadFront);
                }
                ConnectionLoad parapetLoadBack = null;
                //within the back block
                if (load.GetAreaTributaryBack() > 0.0)
                {
                    parapetLoadBack = SplitAreaLoad(load);
                    //set the parapet loads
                    parapetLoadBack.OCS_Tributary_Back = load.GetAreaTributaryBack();
                    //we stash the tributary
                    parapetLoadBack.OCS_Tributary = load.GetAreaTributaryBack();
                    parapetLoadBack.SideLoadLocation = SideLoadTypeEnum.BACKSIDE;
                    //add the back part
                    parapetLoads.Add(parapetLoadBack);
                }
                // override the tag of the smaller parapet load when both exist
                if (parapetLoadFront != null && parapetLoadBack != null)
                {
                    // The smaller side gets tag -2. If the two are equal, the else branch tags the
                    // front copy.
                    if (load.GetAreaTributaryFront() > load.GetAreaTributaryBack())
                    {
                        parapetLoadBack.tag = -2;
                    }
                    else
                    {
                        parapetLoadFront.tag = -2;
                    }
                }
            }
            return parapetLoads;
        }

        /// <summary>
        /// Builds a copy of the area load with a new ID and with tributaries and side reset, ready
        /// for SplitAreaLoads to fill in. It keeps the area load type even though SplitLoads puts
        /// the copy into the linear list.
        /// </summary>
        private ConnectionLoad SplitAreaLoad(IConnectionLoad original)
        {
            // Start and end are read through ILoad without a member length, unlike the
            // Start(memberLength) calls used for point loads elsewhere.
            var sideLoad = new ConnectionLoad
            {
                ID = Guid.NewGuid(),
                tag = original.Tag(),
                description = original.Description(),
                loadType = original.GetLoadType(),
                rightTopReference = original.bRightTopReference(),
                start = ((ILoad)original).Start(),
                end = ((ILoad)original).End(),
                isSetOCS_Tributary = true,
                OCS_Tributary_Front = 0.0,
                OCS_Tributary_Back = 0.0,
                OCS_Tributary = 0.0,
                SideLoadLocation = SideLoadTypeEnum.NONE,
                components = new List<ConnectionLoadComponent>()
            };
            foreach (var comp in original.Components())
            {
                //duplicate the components - but don't add the area loads.
                sideLoad.components.Add(new ConnectionLoadComponent
                {
                    DefaultKey = comp.DefaultKey,
                    loadComponentTypeEnum = (LoadComponentTypeEnum)comp.loadComponentTypeEnum,
                    isActiveLoad = comp.isActiveLoad,
                    duration = comp.Duration(),
                    hasEndValue = comp.hasEndValue,
                    startValue = comp.StartValue(),
                    endValue = comp.EndValue()
                });
            }
            return sideLoad;
        }

        /// <summary>
        /// Values are ten times the spacing in inches, so 19.2 in fits in an integer as 192;
        /// SplitLoads divides by 10 to get inches back.
        /// </summary>
        private enum JoistOCS
        {
            None = 0,
            Twelve = 120,
            Sixteen = 160,
            NineteenTwo = 192
        }

        /// <summary>
        /// Counts spacing votes from every block of three or more loads and returns the spacing
        /// with the most votes. Front and back loads vote separately, so loads on opposite sides
        /// are never paired. If there are no votes, the result is None.
        /// </summary>
        private JoistOCS DetectOCS(List<List<IConnectionLoad>> loadBlocks)
        {
            var mapOCS = new Dictionary<JoistOCS, int> { };
            foreach (var block in loadBlocks)
            {
                if (block.Count < 3)
                {
                    //we need at least 3 loads to contain a chord member
                    continue;
                }
                var leftLoads = block.Where(x => x.SideLoadSide() == SideLoadTypeEnum.FRONTSIDE).ToList();
                var rightLoads = block.Where(x => x.SideLoadSide() == SideLoadTypeEnum.BACKSIDE).ToList();
                DetectOCS(mapOCS, leftLoads);
                DetectOCS(mapOCS, rightLoads);
            }
            if (mapOCS.Any())
            {
                var max = mapOCS.Max(x => x.Value);
                // When counts tie, the winner is whichever key the dictionary enumerates first.
                return mapOCS.First(x => x.Value == max).Key;
            }
            return JoistOCS.None;
        }

        /// <summary>
        /// Adds votes to mapOCS for every ordered pair of distinct starts, so each unordered pair
        /// is counted twice. The return value is always None; the result is passed back only
        /// through the map.
        /// </summary>
        private JoistOCS DetectOCS(Dictionary<JoistOCS, int> mapOCS, List<IConnectionLoad> loadBlock)
        {
            var uniqueStarts = loadBlock.Select(x => ((ILoad)x).Start()).Distinct().ToList();
            foreach (var start in uniqueStarts)
            {
                // Pairing a start with itself gives a difference of zero, which scores None and
                // adds nothing.
                foreach (var end in uniqueStarts)
                {
                    JoistOCS ocs = DetectOCS(start, end);
                    if (ocs != JoistOCS.None)
                    {
                        if (!mapOCS.ContainsKey(ocs))
                        {
                            mapOCS.Add(ocs, 0);
                        }
                        mapOCS[ocs]++;
                    }
                }
            }
            return JoistOCS.None;
        }

        /// <summary>
        /// Matches the gap between two starts to a joist spacing when the gap is a whole multiple
        /// of that spacing. The remainder is rounded to three decimals of a metre, so only
        /// remainders under half a millimetre count as zero.
        /// </summary>
        private JoistOCS DetectOCS(double first, double second)
        {
            double difference = Math.Abs(first - second);
            //no member exists here:
            if (difference == 0)
            {
                return JoistOCS.None;
            }
            // The checks run from the largest spacing to the smallest, and the first match wins. A
            // 96-inch gap is 5 × 19.2, 6 × 16 and 8 × 12, so it votes NineteenTwo. A gap of
            // exactly 16 inches leaves a 16-inch remainder against 19.2, then zero against 16, so
            // it votes Sixteen.
            if (Math.Round(difference % (19.2 * 0.0254), 3) == 0)
            {
                return JoistOCS.NineteenTwo;
            }
            if (Math.Round(difference % (16.0 * 0.0254), 3) == 0)
            {
                return JoistOCS.Sixteen;
            }
            if (Math.Round(difference % (12.0 * 0.0254), 3) == 0)
            {
                return JoistOCS.Twelve;
            }
            return JoistOCS.None;
        }
    }
}
