/*
 * Works out which connection patterns can join the plies of a member, given the loads on it.
 * Calculate first calls algoSplit.SplitLoads, then reads the shared concentratedLoads, linearLoads
 * and invalidLoads lists. Full-length patterns are filtered by member type, product geometry,
 * capacity against the worst factored linear demand, and a spacing limit when bendingTR14 is set.
 * Concentrated patterns are filtered per concentrated load, and each load gets an activation
 * threshold that also counts nearby linear side load. ConnectionAlgorithmLinearLoads groups linear
 * side loads by side and sign into rows of non-overlapping loads, caches them, and finds the worst
 * factored load by sampling points along the member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QualaRio.Interfaces;
using QualaRio.Utils;
using QualaRio.Connections.Models;

namespace QualaRio.Connections
{
    [Serializable]
    public class ConnectionAlgorithm
    {
        /// <summary>
        /// Supplies member data, the load collection, locale and load factoring to both this class
        /// and its two helper algorithms.
        /// </summary>
        internal ConnectionHelperBase helper;
        #region SetSideLoad

        internal ConnectionAlgorithmLinearLoads algoLinear;
        internal ConnectionAlgorithmSplitLoads algoSplit;

        /// <summary>
        /// List copy of helper.loadcoll taken at construction, so adding or removing loads in
        /// helper.loadcoll afterwards does not change it; the load objects themselves are shared.
        /// </summary>
        internal List<IConnectionLoad> originalLoadColl;
        #endregion

        #region Calculate

        /// <summary>
        /// Passed through unchanged to the result of Calculate.
        /// </summary>
        internal double detectedOCS;
        private const double PRECISION = 0.0001;

        /// <summary>
        /// The three lists below are read by Calculate only after algoSplit.SplitLoads has run.
        /// </summary>
        internal List<IConnectionLoad> concentratedLoads = new List<IConnectionLoad>();
        internal List<IConnectionLoad> linearLoads = new List<IConnectionLoad>();
        internal List<IConnectionLoad> invalidLoads = new List<IConnectionLoad>();

        #endregion

        public ConnectionAlgorithm(ConnectionHelperBase h)
        {
            helper = h;
            // helper must be assigned first, because the ConnectionAlgorithmLinearLoads
            // constructor copies algo.helper into its own field.
            algoLinear = new ConnectionAlgorithmLinearLoads(this);
            algoSplit = new ConnectionAlgorithmSplitLoads(this);
            originalLoadColl = new List<IConnectionLoad>();
            originalLoadColl.AddRange(helper.loadcoll);
        }

        /// <summary>
        /// Object initializers run in textual order, so fullLength is built first; its GetMaxLinear
        /// call fills the cached side-load rows that GetConcentrated then reads through
        /// GetFactoredSideLoad. Swapping the two would hit the uncached lists.
        /// </summary>
        public ConnectionPossibilities Calculate()
        {
            algoSplit.SplitLoads();
            ConnectionPossibilities connectionPossibilities = new ConnectionPossibilities
            {
                fullLength = GetFullLengthConnections(),
                concentratedConnections = GetConcentrated(),
            };
            // Invalid loads go into the same list as the concentrated ones, each with an infinite
            // activation threshold and a status taken from the helper.
            connectionPossibilities.concentratedConnections.AddRange(GetInvalids());
            connectionPossibilities.detectedOCS = detectedOCS;
            return connectionPossibilities;
        }

        /// <summary>
        /// Adds every component of load into sum, so that several loads acting at one point become
        /// a single load with one entry per component type.
        /// </summary>
        internal static void CondensateLoad(AlveRen.SideLoadTypeEnum side, ConnectionLoad sum, IConnectionLoad load)
        {
            foreach(ILoadComponent all in load.Components())
            {
                CondensateLoadComponent(side, sum, load, (AlveRen.LoadComponentTypeEnum)all.loadComponentTypeEnum);
                
            }            
        }

        /// <summary>
        /// Area loads are scaled by the tributary area of the requested side. Zero values return
        /// early, so no empty component is created. Matching components accumulate: two loads of 2
        /// and 3 of the same type give startValue 5 and endValue 5, a uniform value.
        /// </summary>
        private static void CondensateLoadComponent(AlveRen.SideLoadTypeEnum side, ConnectionLoad sum, IConnectionLoad load, AlveRen.LoadComponentTypeEnum type)
        {
            double value = LoadUtils.GetComponentValue(load, type);
            if (load.GetLoadType() == AlveRen.GenericLoadType.LT_AreaLoad)
            {
                if (side == AlveRen.SideLoadTypeEnum.FRONTSIDE)
                {
                    value = value * load.GetAreaTributaryFront();
                }
                else
                {
                    value = value * load.GetAreaTributaryBack();
                }
            }
            if (value == 0)
            {
                return;
            }
            ConnectionLoadComponent consum = sum.components.FirstOrDefault(x => x.loadComponentTypeEnum == type);
            if (consum == null)
            {
                consum = new ConnectionLoadComponent
                {
                    loadComponentTypeEnum = type,
                    hasEndValue = false,
                    isActiveLoad = false,
                };
                sum.components.Add(consum);
            }
            // A newly created component is inactive, so its stored start value is ignored and the
            // sum starts from 0.
            consum.SetStartValue((consum.isActiveLoad ? consum.StartValue() : 0) + value);
            consum.endValue = consum.startValue;
            consum.isActiveLoad = true;
        }

        /// <summary>
        /// The Where filters are deferred and only run at ToList, but GetMaxLinear runs right away,
        /// before any pattern is checked.
        /// </summary>
        private FullLengthConnectionPossibilities GetFullLengthConnections()
        {
            IEnumerable<FullLengthConnectionPattern> possibilities = ConnectionDataReader.Instance.getFullLengthPatterns().Where((FullLengthConnectionPattern c) => IsBasicPatternValidMember(c));
            possibilities = possibilities.Where((FullLengthConnectionPattern c) => IsBasicPliesConnnectionValidProduct(c));
            FactoredDOL max = this.algoLinear.GetMaxLinear();
            possibilities = possibilities.Where((FullLengthConnectionPattern c) => IsMultiplePliesConnnectionValidLoad(c, max));
            possibilities = possibilities.Where((FullLengthConnectionPattern c) => IsLTBCompatible(c));
            // Loads tagged -2 are left out, and loads tagged -1 show their description instead of
            // a number. For tags 3, -1 (description D) and 5, Aggregate builds ", 3, D, 5" and
            // TrimStart strips the leading comma and space.
            string text = linearLoads.Where((IConnectionLoad load) => load.Tag() != -2).Aggregate("", (string total, IConnectionLoad next) => total + ", " + ((next.Tag() != -1) ? next.Tag().ToString() : next.Description())).TrimStart(new char[]
            {
                ',',
                ' '
            });
            return new FullLengthConnectionPossibilities
            {
                fullLengthConnections = possibilities.ToList(),
                fullLengthDemand = max,
                linearLoadTag = text
            };
        }

        private bool IsBasicPatternValidMember(FullLengthConnectionPattern conn)
        {
            return helper.typeMember == conn.typeMember;
        }

        /// <summary>
        /// A pattern matches when its ply thickness equals the product width within 0.0005, the
        /// product depth lies in the pattern's depth range (a bound of 0 means no limit), and the
        /// ply count equals the product quantity. Example: depth 0.3 against minimum 0.3002 passes,
        /// since 0.3 + 0.0005 is not below 0.3002.
        /// </summary>
        private bool IsBasicPliesConnnectionValidProduct(BasicConnectionPattern conn)
        {
            if (!helper.memberProduct.IsTypeValidForConnection())
            {
                return false;
            }
            double precision = 0.0005;
            double num = helper.memberProduct.TotalDepth(true);
            double num2 = helper.memberProduct.TotalWidth(false);
            if (Math.Abs(conn.plyThickness - num2) > precision)
            {
                return false;
            }
            if (conn.minMemberDepth != 0 && num + precision < conn.minMemberDepth)
            {
                return false;
            }
            if (conn.maxMemberDepth != 0 && num - precision > conn.maxMemberDepth)
            {
                return false;
            }
            if (conn.plies != helper.memberProduct.ProductQuantity())
            {
                return false;
            }
            return true;
        }

        private bool IsMultiplePliesConnnectionValidLoad(FullLengthConnectionPattern connection, FactoredDOL max)
        {
            // A capacity of 0 rejects the pattern outright; otherwise the capacity must cover the
            // ratio of the worst linear demand.
            double num = connection.CalculateCapacity(this.helper.locale == "US");
            return num != 0.0 && max.ratio() <= (double)num;
        }

        /// <summary>
        /// With bendingTR14 off, every pattern passes. With it on, only screws and nails are
        /// accepted, and only when the pattern's OCS is within the limit for that class; any other
        /// fastener class is rejected.
        /// </summary>
        private bool IsLTBCompatible(FullLengthConnectionPattern connection)
        {
            if (!this.helper.bendingTR14)
            {
                return true;
            }
            switch (connection.fastener.Class())
            {
            case ConnectionFastenerModel.ConnectorClassEnum.SCREWS: return ((double)connection.OCS()) <= 0.61214;
            case ConnectionFastenerModel.ConnectorClassEnum.NAILS:  return ((double)connection.OCS()) <= 0.30734;
            }
            return false;
        }

        /// <summary>
        /// For each concentrated load, keeps the sorted patterns whose capacity covers the load's
        /// factored ratio. With no such pattern the load is marked load_too_large with an infinite
        /// threshold. Otherwise the threshold is maxcalcload / 0.6096 plus the worst same-side,
        /// same-sign linear ratio over center ± 0.3048. For example, 1.2 and 0.5 give about 1.9685
        /// + 0.5 = 2.4685.
        /// </summary>
        private List<ConcentratedConnectionsPossibilities> GetConcentrated()
        {
            double length = helper.memberLength;
            List<ConcentratedConnectionPattern> filterSideLoadModel = FilterSideLoadModel();
            List<ConcentratedConnectionsPossibilities> possibilities = new List<ConcentratedConnectionsPossibilities>();
            foreach (IConnectionLoad load in concentratedLoads)
            {
                ConcentratedConnectionsPossibilities possibility = new ConcentratedConnectionsPossibilities();
                possibility.status = ConcentratedConnectionsPossibilities.ConnectionStatus.valid;
                possibility.load = load;
                possibility.factoredLoad = helper.GetFactoredLoad(load);
                possibilities.Add(possibility);
                double maxcalcload = possibility.factoredLoad.ratio();
                possibility.connections = filterSideLoadModel.Where((c) => IsConcentratedConnnectionValidLoad(c, maxcalcload)).ToList();
                if (!possibility.connections.Any())
                {
                    possibility.status = ConcentratedConnectionsPossibilities.ConnectionStatus.load_too_large;
                    possibility.activationThreshold = double.PositiveInfinity;
                }
                else
                {
                    bool front = load.SideLoadSide() == AlveRen.SideLoadTypeEnum.FRONTSIDE;
                    bool positive = load.IsPositive();
                    double start = load.Start(length);
                    // Only linear loads have a distinct end; for other loads the window is centred
                    // on the load's start point.
                    double end = load.GetLoadType() == AlveRen.GenericLoadType.LT_LinearLoad ? load.End(length) : start;
                    double center = (start + end) / 2;
                    double sidemaxval = this.algoLinear.GetFactoredSideLoad(front, positive, center - 0.3048, center + 0.3048).ratio();
                    possibility.activationThreshold = (maxcalcload / 0.6096) + sidemaxval;
                }
            }
            return possibilities;
        }

        private bool IsConcentratedConnnectionValidLoad(ConcentratedConnectionPattern connection, double maxcalcload)
        {
            double capacity = connection.CalculateCapacity((helper.locale == "US"));
            return capacity != 0.0 && maxcalcload <= (double)capacity;
        }

        /// <summary>
        /// LINQ OrderBy is stable, so each later OrderBy becomes the main key and earlier orderings
        /// break ties. The resulting order is timber rivets, then other types, then through bolts,
        /// then screws, each group sorted by fastener description and then connector count.
        /// </summary>
        internal List<ConcentratedConnectionPattern> FilterSideLoadModel()
        {
            return ConnectionDataReader.Instance.getConcentratedPatterns().Where((ConcentratedConnectionPattern x) => IsBasicPliesConnnectionValidProduct(x)).ToList()
                .OrderBy((ConcentratedConnectionPattern c) => c.FastenerDescription()).ThenBy((ConcentratedConnectionPattern c) => c.connectors).ToList()
                .OrderBy((ConcentratedConnectionPattern c) => c.fastener.ConnectionType != AlveRen.ConnectionTypeEnum.SCREWS)
                .OrderBy((ConcentratedConnectionPattern c) => c.fastener.ConnectionType != AlveRen.ConnectionTypeEnum.THROUGHBOLT)
                .OrderBy((ConcentratedConnectionPattern c) => c.fastener.ConnectionType == AlveRen.ConnectionTypeEnum.SCREWS || c.fastener.ConnectionType == AlveRen.ConnectionTypeEnum.THROUGHBOLT)
                .OrderBy((ConcentratedConnectionPattern c) => c.fastener.ConnectionType != AlveRen.ConnectionTypeEnum.TIMBER_RIVET).ToList();

        }

        /// <summary>
        /// Builds entries for loads that cannot take a connection, with the status reported by
        /// helper.LoadLocationStatus.
        /// </summary>
        private List<ConcentratedConnectionsPossibilities> GetInvalids()
        {
            List<ConcentratedConnectionsPossibilities> possibilities = new List<ConcentratedConnectionsPossibilities>();
            foreach (IConnectionLoad invalidLoad in invalidLoads)
            {
                ConcentratedConnectionsPossibilities.ConnectionStatus loadStatus = helper.LoadLocationStatus(invalidLoad, false);
                possibilities.Add(new ConcentratedConnectionsPossibilities
                {
                    load = invalidLoad,
                    status = loadStatus,
                    activationThreshold = double.PositiveInfinity
                });
            }
            return possibilities;
        }
    }

    /// <summary>
    /// Works only on algo.linearLoads and keeps four cached row lists, one per side and sign,
    /// filled once by SetSideLoad.
    /// </summary>
    [Serializable]
    internal class ConnectionAlgorithmLinearLoads
    {
        /// <summary>
        /// Sample points are placed 1/32 of this (0.00079375) inside each load's ends, so the
        /// strict containment test in GetFactoredSideLoadComplex still catches them.
        /// </summary>
        private const double TD_INCHES = 0.0254d;
        private readonly ConnectionAlgorithm algo;
        private readonly ConnectionHelperBase helper;

        internal ConnectionAlgorithmLinearLoads(ConnectionAlgorithm algorithm)
        {
            algo = algorithm;
            helper = algo.helper;
        }

        /// <summary>
        /// Checks all four side/sign groups over the whole length. When ratios tie, First returns
        /// the earliest group, in the order front positive, front negative, back positive, back
        /// negative.
        /// </summary>
        internal FactoredDOL GetMaxLinear()
        {
            SetSideLoad();
            List<FactoredDOL> mlist = new List<FactoredDOL>
            {
                GetFactoredSideLoad(AlveRen.SideLoadTypeEnum.FRONTSIDE, linearLoadsFrontPositive),
                GetFactoredSideLoad(AlveRen.SideLoadTypeEnum.FRONTSIDE, linearLoadsFrontNegative),
                GetFactoredSideLoad(AlveRen.SideLoadTypeEnum.BACKSIDE, linearLoadsBackPositive),
                GetFactoredSideLoad(AlveRen.SideLoadTypeEnum.BACKSIDE, linearLoadsBackNegative),
            };
            return mlist.First(x => x.ratio() == mlist.Max(y => y.ratio()));
        }

        /// <summary>
        /// Only linearLoadsFrontPositive is checked, because all four lists are always assigned
        /// together; later calls reuse the cache.
        /// </summary>
        private void SetSideLoad()
        {
            if (linearLoadsFrontPositive != null)
            {
                return;
            }
            linearLoadsFrontPositive = GetSideLoads(AlveRen.SideLoadTypeEnum.FRONTSIDE, true);
            linearLoadsFrontNegative = GetSideLoads(AlveRen.SideLoadTypeEnum.FRONTSIDE, false);
            linearLoadsBackPositive = GetSideLoads(AlveRen.SideLoadTypeEnum.BACKSIDE, true);
            linearLoadsBackNegative = GetSideLoads(AlveRen.SideLoadTypeEnum.BACKSIDE, false);
        }

        #region FullLength

        private List<SideLoadRow> linearLoadsFrontPositive;
        private List<SideLoadRow> linearLoadsFrontNegative;
        private List<SideLoadRow> linearLoadsBackPositive;
        private List<SideLoadRow> linearLoadsBackNegative;


        /// <summary>
        /// Skips loads that are not side loads, member operating loads, loads on the other side,
        /// and loads whose sign differs (the XOR is true on a mismatch). Area loads have their
        /// factored value scaled by the tributary area of this side before being placed into rows.
        /// </summary>
        private List<SideLoadRow> GetSideLoads(AlveRen.SideLoadTypeEnum side, bool positive)
        {
            double length = helper.memberLength;
            List<SideLoadRow> loads = new List<SideLoadRow>();
            foreach (IConnectionLoad load in algo.linearLoads)
            {
                if (!load.IsSetSideLoad() || load.GetLoadType() == AlveRen.GenericLoadType.MEMBER_OPERATING_LOAD || load.SideLoadSide() != side || ((positive ^ load.IsPositive())))
                {
                    continue;
                }
                SideLoad sideload = new SideLoad(load, length, helper.GetFactoredLoad((IConnectionLoad)load));
                if (load.GetLoadType() == AlveRen.GenericLoadType.LT_AreaLoad)
                {
                    if (side == AlveRen.SideLoadTypeEnum.BACKSIDE)
                    {
                        sideload.factoredLoad.value = sideload.factoredLoad.value * sideload.originalLoad.GetAreaTributaryBack();
                    }
                    else
                    {
                        sideload.factoredLoad.value = sideload.factoredLoad.value * sideload.originalLoad.GetAreaTributaryFront();
                    }
                }
                AddSideLoadToCollection(sideload, loads);
            }
            return loads;
        }

        /// <summary>
        /// First fit: the load goes into the first row where it overlaps none of the existing
        /// loads, or into a new row. Loads within one row therefore never overlap. For example,
        /// [0,2], [1,3] and [2.5,4] end up as rows {[0,2],[2.5,4]} and {[1,3]}.
        /// </summary>
        private void AddSideLoadToCollection(SideLoad sideload, List<SideLoadRow> sideLoads)
        {
            int target = 0;
            for (;target < sideLoads.Count && sideLoads[target].Any((loaditem) => RangeUtils.RangeOverlap(sideload.start, sideload.end, loaditem.start, loaditem.end)); target = target + 1);
            if (target >= sideLoads.Count)
            {
                sideLoads.Add(new SideLoadRow { sideload });
                return;
            }
            sideLoads[target].Add(sideload);
        }

        /// <summary>
        /// The cached lists are only filled by SetSideLoad, so this must be called after
        /// GetMaxLinear; before that, sideLoads is null and loads.Count throws a
        /// NullReferenceException.
        /// </summary>
        internal FactoredDOL GetFactoredSideLoad(bool front, bool positive, double start, double end)
        {
            List<SideLoadRow> sideLoads = null;
            if (front && positive)
            {
                sideLoads = linearLoadsFrontPositive;
            }
            if (front && !positive)
            {
                sideLoads = linearLoadsFrontNegative;
            }
            if (!front && positive)
            {
                sideLoads = linearLoadsBackPositive;
            }
            if (!front && !positive)
            {
                sideLoads = linearLoadsBackNegative;
            }
            return GetFactoredSideLoad((front ? AlveRen.SideLoadTypeEnum.FRONTSIDE : AlveRen.SideLoadTypeEnum.BACKSIDE), sideLoads, start, end);
        }

        /// <summary>
        /// A start and end of -1 means the whole member. With no rows the result is a zero load.
        /// With one row no loads overlap, so the largest single load is enough. With several rows,
        /// overlaps must be summed at sample points.
        /// </summary>
        private FactoredDOL GetFactoredSideLoad(AlveRen.SideLoadTypeEnum side, List<SideLoadRow> loads, double start = -1, double end = -1)
        {
            if(loads.Count == 0 )
            {
                return new FactoredDOL(100, 0, LocaleUtils.IsUS(helper.code));
            } else if(loads.Count == 1) {
                return GetFactoredSideLoad(loads[0], start, end);
            } else {
                return GetFactoredSideLoadComplex(side, loads, start, end);
            }
        }

        /// <summary>
        /// The sentinel dol of 1000 marks that no load replaced the initial zero load; it is then
        /// reported as 100, matching the empty case.
        /// </summary>
        private FactoredDOL GetFactoredSideLoad(SideLoadRow loads, double start, double end)
        {
            FactoredDOL maxDOL = new FactoredDOL(1000, 0, LocaleUtils.IsUS(helper.code));
            foreach (SideLoad all in loads)
            {
                if (start == -1 || RangeUtils.RangeOverlap(all.start, all.end, start, end, 0.0001))
                {
                    if (maxDOL.ratio() < all.factoredLoad.ratio())
                    {
                        maxDOL = all.factoredLoad;
                    }
                }
            }
            if (maxDOL.dol == 1000)
            {
                maxDOL.dol = 100;
            }
            return maxDOL;

        }

        /// <summary>
        /// Samples just inside each load's ends, plus the window bounds, and skips points outside
        /// the window. At each point it condenses every load containing it into one linear load and
        /// keeps the highest factored ratio. For example, rows [0,2] and [1,3] are sampled at
        /// 1.00079375, among other points, where both loads add up.
        /// </summary>
        private FactoredDOL GetFactoredSideLoadComplex(AlveRen.SideLoadTypeEnum side, List<SideLoadRow> loads, double start, double end)
        {
            List<double> points = new List<double>();
            foreach (SideLoadRow loadrow in loads)
            {
                foreach (SideLoad sideload in loadrow)
                {
                    if (start == -1 || RangeUtils.RangeOverlap(sideload.start, sideload.end, start, end, 0.0001))
                    {
                        points.Add(sideload.start + TD_INCHES / 32);
                        points.Add(sideload.end - TD_INCHES / 32);
                    }
                }
            }
            if (start != -1)
            {
                points.Add(start);
            }
            if (end != -1)
            {
                points.Add(end);
            }
            FactoredDOL maxdol = new FactoredDOL(1000, 0, LocaleUtils.IsUS(helper.code));
            points = points.Distinct().ToList();
            foreach (double point in points)
            {
                if (start != -1 && (point < start || point > end))
                {
                    continue;
                }
                ConnectionLoad sum = new ConnectionLoad();
                sum.loadType = AlveRen.GenericLoadType.LT_LinearLoad;
                foreach (SideLoadRow loadrow in loads)
                {
                    foreach (SideLoad sideload in loadrow)
                    {
                        // Loads within a row do not overlap, so at most one per row can contain
                        // the point, and the loop breaks after the first match.
                        if (sideload.start < point && point < sideload.end)
                        {
                            ConnectionAlgorithm.CondensateLoad(side, sum, sideload.originalLoad);
                            break;
                        }
                    }

                }
                // The summed load is factored by the helper as a whole rather than by adding up
                // separately factored values.
                FactoredDOL currentDOL = helper.GetFactoredLoad(sum);
                if (maxdol.ratio() < currentDOL.ratio())
                {
                    maxdol = currentDOL;
                }
            }
            return maxdol;
        }

        #endregion
    }
}
