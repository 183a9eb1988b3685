/*
 * Selects and orders the loads a member shows in a report, and turns loads into drawing objects.
 * getReportLoad splits the member's loads into plain and tagged entries and decides where the
 * self-weight (load ID 0) goes. For connect, offline, public and web sources it then applies
 * FilterLoadsWebUISetting, and it sorts the result by load ID. getDrawingLoad keeps only loads
 * with a component that passes IsValidComponent, and it puts self-weight or tag-0 loads first. In
 * the deferred combinations view, directional wind loads are grouped through GetWindLoadGroup so
 * that one load per group survives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QualaRio.Utils;
using LanvaNor.DrawUtils;
using LanvaNor.Models;
using AlveRen;

namespace LanvaNor.Utils
{
    public static class LoadUtils
    {
        public static List<GenericLoad> getReportLoad(ReportGeneralInformation rgi, MemberPayload member)
        {
            // Both lists come from ToList, so adding to or removing from the returned list never
            // changes member.loadColl.
            List<GenericLoad> memberLoads = member.loadColl.Where(l => l.category == GenericLoadCategory.Load).ToList();
            List<GenericLoad> memberLoadsWithTag = member.loadColl.Where(l => l.category == GenericLoadCategory.Tags).ToList();

            GenericLoad selfWeight = memberLoads.FirstOrDefault(l => l.load.loadID == 0);
            if (selfWeight != null)
            {
                // A tagged entry with ID 0 already carries the self-weight, so the plain one is
                // dropped to avoid listing it twice.
                if (memberLoadsWithTag.Any(l => l.load.loadID == 0))
                {
                    selfWeight = null;
                }
            }
            var memberReportDetails = SolutionUtils.GetMemberReportDetails(rgi.Details, member.GUID);
            // This is true only when all of these hold: report details exist for this member, they
            // ask not to display all loads, there is at least one plain load besides ID 0, and the
            // member has no side load connections. In that case the plain loads are reported
            // instead of the tagged ones.
            bool onlyDisplaySelfWeight = memberReportDetails != null && !memberReportDetails.DisplayAllLoads && memberLoads.Any(l => l.load.loadID != 0) && (member.horizontalMemberPayload == null || member.horizontalMemberPayload.sideLoadConnectionColl.Count == 0);
            List<GenericLoad> reportLoad = onlyDisplaySelfWeight ? memberLoads : memberLoadsWithTag;

            // In the tagged branch the plain self-weight would otherwise be missing, while in the
            // plain branch memberLoads already contains it.
            if (!onlyDisplaySelfWeight && selfWeight != null)
            {
                reportLoad.Add(selfWeight);
            }

            if (rgi.IsSourceConnect() || rgi.IsSourceOffline() || rgi.IsSourcePublic() || rgi.IsSourceWeb()) {
                FilterLoadsWebUISetting(reportLoad, member.loadsTabViewEnum);
            }

            // List.Sort is not stable, so entries that share a load ID may come out in any order.
            reportLoad.Sort((s1, s2) => s1.load.loadID.CompareTo(s2.load.loadID));

            return reportLoad;
        }

        public static List<DrawingLoad> getDrawingLoad(IEnumerable<GenericLoad> loads, double memberLength, bool bIsUS)
        {
            List<DrawingLoad> drawingLoads = new List<DrawingLoad>();
            foreach (var load in loads)
            {
                // Loads with no drawable component type are skipped, for example a load holding
                // only VPM_SUP components when bIsUS is false.
                if (!HasValidComponent(load, bIsUS))
                {
                    continue;
                }

                DrawingLoad drawingLoad = new DrawingLoad(load.load, load.loadType, memberLength);
                drawingLoad.SetRatios(memberLength);
                drawingLoads.Add(drawingLoad);
            }

            // OrderByDescending on a bool puts true first, so self-weight or tag-0 loads lead. The
            // stable ThenBy then orders each of the two parts by type.
            return drawingLoads.OrderByDescending(x => x.type == GenericLoadType.SelfWeight || x.tag == 0).ThenBy(x => x.type).ToList();
        }

        public static bool HasValidComponent(GenericLoad genLoad, bool bIsUs)
        {
            return genLoad.load.loadComponentColl.Any(x => IsValidComponent(x.loadComponentTypeEnum, bIsUs));
        }

        public static bool IsValidComponent(LoadComponentTypeEnum compType, bool bIsUs)
        {
            // VPM_SUP counts only when bIsUs is true, while unbalanced snow and directional wind
            // types are accepted whatever the flag.
            return compType == LoadComponentTypeEnum.UNIF || compType == LoadComponentTypeEnum.POINT || compType == LoadComponentTypeEnum.MOMENT || compType == LoadComponentTypeEnum.BURST || (compType == LoadComponentTypeEnum.VPM_SUP && bIsUs) || QualaRio.Utils.LoadUtils.IsSnowUnbalanced(compType) || QualaRio.Utils.LoadUtils.IsDirectionalWind(compType);
        }
        
        private static GenericLoadType GetReportLoadType(LoadTypeEnum type)
        {
            switch (type)
            {
                case LoadTypeEnum.BEAM: return GenericLoadType.Beam;
                case LoadTypeEnum.HORIZONTAL: return GenericLoadType.Horizontal;
                case LoadTypeEnum.SEGMENT: return GenericLoadType.Segment;
                default: return (GenericLoadType)(-1);
            }
        }

        /// <summary>
        /// Maps a component type number to a group. The four explicit cases are checked first;
        /// otherwise parity and range decide, and unmatched numbers all share group 0. For example,
        /// 140 is even and lies in 136–150, so it is group 1; 121 hits its own case and gives 2
        /// before the range checks run; 99 matches nothing and gives 0.
        /// </summary>
        private static int GetWindLoadGroup(int x)
        {
            int type = 0;
            switch (x)
            {
                case 121: type = 2; break;
                case 116: type = 6; break;
                case 118: case 120: type = 7; break;
                case 117: case 119: type = 3; break;
                default:
                    if (x % 2 == 0)
                    {
                        if (x <= 150 && x >= 136)
                        {
                            type = 1;
                        }
                        else if (x <= 134 && x >= 121)
                        {
                            type = 2;
                        }
                        else if (x <= 114 && x >= 100)
                        {
                            type = 4;
                        }
                    }
                    else
                    {
                        if (x <= 151 && x >= 137)
                        {
                            type = 5;
                        }
                        else if (x <= 135 && x >= 123)
                        {
                            type = 6;
                        }
                        else if (x <= 115 && x >= 101)
                        {
                            type = 8;
                        }
                    }
                    break;
            }
            return type;
        }

        /// <summary>
        /// Edits reportLoads in place according to the member's loads tab view; any other view
        /// value leaves the list untouched.
        /// </summary>
        private static void FilterLoadsWebUISetting(List<GenericLoad> reportLoads, MemberPayload.LoadsTabViewEnum loadsTabViewEnum)
        {
            if (loadsTabViewEnum == MemberPayload.LoadsTabViewEnum.FinalLoadsTable)
            {
                // Matches are collected first and removed after the scan, so the for loop's
                // indices do not shift while it runs.
                var loadCollToRemove = new List<GenericLoad>();
                for (int i = 0; i < reportLoads.Count; i++)
                {
                    if (reportLoads[i].load.loadComponentColl.Any(x => QualaRio.Utils.LoadUtils.IsSnowUnbalanced(x.loadComponentTypeEnum) || QualaRio.Utils.LoadUtils.IsDirectionalWind(x.loadComponentTypeEnum)))
                    {
                        loadCollToRemove.Add(reportLoads[i]);
                    }
                }
                foreach (var load in loadCollToRemove)
                {
                    reportLoads.Remove(load);
                }
                return;
            }
            // Keeps only representative unbalanced snow and directional wind loads. Loads with
            // neither component type are never removed by this branch.
            if (loadsTabViewEnum == MemberPayload.LoadsTabViewEnum.DifferedLoadsCombinationsTable)
            {
                // Maps a wind group number to the (load ID, start value) of the strongest
                // component seen so far in that group.
                var dictWindGroup = new Dictionary<int, Tuple<int, float>>();
                // Maps a load ID to the (start, end) span of an unbalanced snow load, with one
                // entry per distinct span.
                var dictSnowUnbalanced = new Dictionary<int, Tuple<double, double>>();
                var selectedLoads = new List<GenericLoad>();
                foreach (var genericLoad in reportLoads)
                {
                    var load = genericLoad.load;
                    if (load.loadComponentColl.Any(x => QualaRio.Utils.LoadUtils.IsSnowUnbalanced(x.loadComponentTypeEnum) || QualaRio.Utils.LoadUtils.IsDirectionalWind(x.loadComponentTypeEnum)))
                    {
                        //Temp list of selected load
                        selectedLoads.Add(genericLoad);

                        foreach (var comp in load.loadComponentColl)
                        {
                            // Computed for every component, snow included, although only the wind
                            // branch uses it.
                            int windLoadGroup = GetWindLoadGroup((int)comp.loadComponentTypeEnum);
                            int loadId = load.loadID;
                            float startValue = comp.startValue;
                            // A snow component whose load span equals an already recorded span is
                            // skipped, so only the first load per span is kept. For example, loads
                            // 4 and 9 that both span 0 to 3 leave only 4.
                            if (QualaRio.Utils.LoadUtils.IsSnowUnbalanced(comp.loadComponentTypeEnum))
                            {
                                //if we have equal start and end
                                if (dictSnowUnbalanced.Any(item => load.start == item.Value.Item1 && load.end == item.Value.Item2))
                                {
                                    if (dictSnowUnbalanced.Any(item => load.end == item.Value.Item2))
                                    {
                                        //We do not need to add it
                                        continue;
                                    }
                                }
                                dictSnowUnbalanced.Add(loadId, new Tuple<double, double>(load.start, load.end));
                            }

                            if (QualaRio.Utils.LoadUtils.IsDirectionalWind(comp.loadComponentTypeEnum))
                            {
                                //check with absolute value
                                if (dictWindGroup.ContainsKey(windLoadGroup))
                                {
                                    // The comparison uses absolute values, and ties keep the
                                    // earlier load. For example, group 1 holding (5, -3.0) is
                                    // replaced by load 7 with 3.5, because 3.0 < 3.5, but not by
                                    // load 7 with -3.0.
                                    if (Math.Abs(dictWindGroup[windLoadGroup].Item2) < Math.Abs(startValue))
                                    {
                                        dictWindGroup[windLoadGroup] = new Tuple<int, float>(loadId, startValue);
                                    }
                                }
                                else
                                {
                                    dictWindGroup.Add(windLoadGroup, new Tuple<int, float>(loadId, startValue));
                                }
                            }
                        }
                    }
                }
                //Add all loadId from both dict
                var selectedWindLoadFromDeferred = dictWindGroup.Select(x => x.Value.Item1).ToList();
                var selectedSnowLoadFromDeferred = dictSnowUnbalanced.Select(x => x.Key).ToList();
                // Gathers the load IDs kept from both maps: a load survives if any of its
                // components won a wind group or if its snow span was recorded.
                var selectedLoadIdFromDeferredList = selectedWindLoadFromDeferred.Concat(selectedSnowLoadFromDeferred).ToList();

                foreach (var load in selectedLoads)
                {
                    // Only loads examined above can be removed. Iterating selectedLoads rather
                    // than reportLoads is what lets Remove run inside the loop.
                    if (!selectedLoadIdFromDeferredList.Any(x => x == load.load.loadID))
                    {
                        reportLoads.Remove(load);
                    }
                }
            }
        }
    }
}
