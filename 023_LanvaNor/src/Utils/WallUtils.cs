/*
 * Classifies wall design components as opening or beam-pocket members, orders them for reporting,
 * and picks out the most heavily used studs. SortWallMemberPayload and GetCriticalWallComponents
 * shape component lists, and GetWorstControlStud ranks components by their highest control
 * percentage. GetTopPlateAt and GetBeamPocketX map horizontal positions onto top plates and pocket
 * edges. The helpers hold no state and read only what they are passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AlveRen;
using System.Xml.Serialization;
using System.Xml.Schema;
using BCUnitsNameSpace;
using BCUnits;
using CSUtil.Extensions;
using LanvaNor.Models;
using QualaRio;
using BCCalcResources;
using System.Data;
using LanvaNor.DrawUtils;

namespace LanvaNor.Utils
{
    public static class WallUtils
    {
        /// <summary>
        /// True for opening cripples, opening king studs, opening full studs or any member flagged
        /// as in an opening zone. A beam-pocket-left or beam-pocket-right status, or a pocket-zone
        /// flag, overrides this to false.
        /// </summary>
        public static Boolean inOpening(DesignComponent wallComp)
        {
            if (wallComp.position.status == PositionMemberTypeEnum.eMemberStatusCrippleOpening ||
                    wallComp.position.status == PositionMemberTypeEnum.eMemberStatusKingStudOpening ||
                    (wallComp.position.status == PositionMemberTypeEnum.eMemberStatusFullStudOpening || wallComp.attribute.isOpeningZone))
            {
                if (wallComp.position.status == PositionMemberTypeEnum.eMemberStatusBeamPocketLeft ||
                wallComp.position.status == PositionMemberTypeEnum.eMemberStatusBeamPocketRight)
                {
                    return false;
                }
                return !wallComp.attribute.isPocketZone;
            }
            return false;
        }

        /// <summary>
        /// This has no exclusions, so a member flagged as both opening zone and pocket zone counts
        /// here but not in inOpening.
        /// </summary>
        public static Boolean inBeamPocket(DesignComponent wallComp)
        {
            return wallComp.position.status == PositionMemberTypeEnum.eMemberStatusBeamPocketLeft ||
                                           wallComp.position.status == PositionMemberTypeEnum.eMemberStatusBeamPocketRight ||
                                           wallComp.position.status == PositionMemberTypeEnum.eMemberStatusCrippleBeamPocket ||
            wallComp.position.status == PositionMemberTypeEnum.eMemberStatusFullStudBeamPocket || wallComp.attribute.isPocketZone;
        }

        /// <summary>
        /// Returns opening members first, followed by all other members sorted by member name.
        /// </summary>
        public static List<AlveRen.DesignComponent> SortWallMemberPayload(WallPayload wallPayload)
        {
            List<DesignComponent> sortedList = new List<DesignComponent>();
            List<DesignComponent> otherComps = new List<DesignComponent>();
            List<DesignComponent> openingComps = new List<DesignComponent>();
            foreach (DesignComponent comp in wallPayload.memberPayloadColl)
            {
                // Contains uses the component type's equality, so a repeat of an already kept
                // non-opening member is added only once.
                if (!inOpening(comp) && !otherComps.Contains(comp))
                {
                    otherComps.Add(comp);
                }
                else
                {
                    // Opening members are kept only when their parent GUID, decoded as UTF-8 text,
                    // equals the GUID of an opening in the wall; parentless or unmatched ones are
                    // left out of the result.
                    if (comp.parentGUID != null)
                    {
                        foreach (WallOpening opening in wallPayload.openingColl)
                        {
                            if (inOpening(comp) && Encoding.UTF8.GetString(opening.GUID) == Encoding.UTF8.GetString(comp.parentGUID))
                            {
                                openingComps.Add(comp);
                            }
                        }
                    }
                }
            }

            //sort the opening comps
            openingComps = openingComps.OrderByDescending(x => (x.position.status == PositionMemberTypeEnum.eMemberStatusCrippleOpening || x.position.status == PositionMemberTypeEnum.eMemberStatusKingStudOpening || x.position.status == PositionMemberTypeEnum.eMemberStatusFullStudOpening)).ThenByDescending(x => (x.position.status == PositionMemberTypeEnum.eMemberStatusFramingIPSheathing || x.position.status == PositionMemberTypeEnum.eMemberStatusInterpanelSheathing || x.position.status == PositionMemberTypeEnum.eMemberStatusSheathing || x.position.status == PositionMemberTypeEnum.eMemberStatusBasementIPSheathing)).ThenByDescending(x => (x.position.status == PositionMemberTypeEnum.eMemberStatusHeader || x.position.status == PositionMemberTypeEnum.eMemberStatusFullStudSill)).ToList();

            // The preceding descending sorts put true before false, so opening studs come first,
            // then sheathing, then headers and full-stud sills. Each group keeps its original
            // order because LINQ ordering is stable.
            openingComps.ForEach(x => sortedList.Add(x));
            otherComps.OrderBy(x => x.memberPayload.memberName).ToList().ForEach(x => sortedList.Add(x));
            return sortedList;
        }

        /// <summary>
        /// Shifts pocket.x left by the slack between pocketWidth and width according to
        /// justification. With pocketWidth 6, width 4 and x 10, the result is 8 for RIGHT, 9 for
        /// CENTER and 10 for LEFT. Any other justification throws.
        /// </summary>
        public static Double GetBeamPocketX(WallBeamPocket pocket)
        {
            Double pocketX = 0;
            switch (pocket.pocketJustification)
            {
                case WallBeamPocket.PocketJustification.RIGHT:
                    pocketX = pocket.pocketWidth - pocket.width;
                    break;
                case WallBeamPocket.PocketJustification.CENTER:
                    pocketX = (pocket.pocketWidth - pocket.width) / 2;
                    break;
                case WallBeamPocket.PocketJustification.LEFT:
                    break;
                default:
                    throw new Exception();
            }
            return pocket.x - pocketX;
        }

        /// <summary>
        /// Returns the first plate whenever x is at or left of its start, past the wall's width, or
        /// the wall has no slope or a single slope. Otherwise each plate spans from its distance up
        /// to the next plate's distance, so plates are expected in left-to-right order.
        /// </summary>
        public static WallPlateExtension GetTopPlateAt(Double x, WallExtension wallExt)
        {
            List<LanvaNor.Models.WallPlateExtension> topPlates = wallExt.topPlates;
            Double wallWidth = wallExt.wall.width;
            if (x <= topPlates[0].Distance(wallWidth) || x > wallWidth || wallExt.wall.slopeType == WallSlopeTypeEnum.NO_SLOPE || wallExt.wall.slopeType == WallSlopeTypeEnum.SINGLE_SLOPE)
            {
                return topPlates[0];
            }
            for (int i = 0; i < topPlates.Count; i++)
            {
                if (topPlates[i] != null)
                {
                    Double topPlateLeftDistance = topPlates[i].Distance(wallWidth);
                    Double topPlateRightDistance = i == topPlates.Count - 1 ? wallExt.wall.width : topPlates[i + 1].Distance(wallWidth);
                    // Spans are half-open except the last, which includes the wall's right end;
                    // null is returned when x lands in no span.
                    if (i == topPlates.Count - 1 && topPlateLeftDistance <= x && topPlateRightDistance >= x || topPlateLeftDistance <= x && x < topPlateRightDistance)
                    {
                        return topPlates[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Scans components with a nonzero member status and at least one control value. Sheathing
        /// is always skipped; opening, pocket-side and king studs are skipped unless checkForKings
        /// is set. Returns the component whose best matching control has the highest
        /// percentAllowable.
        /// </summary>
        public static WallComponentReportData GetWorstControlStud(WallPayload wall, List<WallComponentReportData> components, String bearingFilter = null, Boolean checkAllControls = false, Boolean checkForKings = false)
        {
            WallComponentReportData message = null;
            Double percentAllowable = 0;
            WallExtension wallExtension = null;
            foreach (WallComponentReportData comp in components.Where(x => x.Member.status != 0))
            {
                if (comp.Solution != null && comp.Solution.rawControlValuesColl.Count >= 1)
                {
                    if (comp.Position.status != PositionMemberTypeEnum.eMemberStatusBasementIPSheathing && comp.Position.status != PositionMemberTypeEnum.eMemberStatusFramingIPSheathing && comp.Position.status != PositionMemberTypeEnum.eMemberStatusInterpanelSheathing && comp.Position.status != PositionMemberTypeEnum.eMemberStatusSheathing)
                    {
                        if (!((comp.Position.status == PositionMemberTypeEnum.eMemberStatusCrippleOpening || comp.Position.status == PositionMemberTypeEnum.eMemberStatusKingStudOpening || comp.Position.status == PositionMemberTypeEnum.eMemberStatusFullStudOpening || comp.Position.status == PositionMemberTypeEnum.eMemberStatusBeamPocketLeft || comp.Position.status == PositionMemberTypeEnum.eMemberStatusBeamPocketRight || comp.Position.status == PositionMemberTypeEnum.eMemberStatusKingStud) && !checkForKings))
                        {
                            Double wallBottom, wallTop;
                            // With a plate filter, studs that do not reach that plate are skipped.
                            // A top-plate check needs Y2 within the 0.0015875 tolerance of the
                            // wall top at X1, and a bottom-plate check needs Y1 within it of the
                            // wall bottom. The extension is built once and reused.
                            if (bearingFilter == "Top Plate" || bearingFilter == "Bottom Plate")
                            {
                                if (wallExtension == null)
                                {
                                    wallExtension = new WallExtension(wall);
                                }
                                wallExtension.GetHeight(comp.Position.X1, out wallBottom, out wallTop);

                                if (bearingFilter == "Top Plate" && comp.Position.Y2 < wallTop - 0.0015875)
                                {
                                    continue;
                                }
                                if (bearingFilter == "Bottom Plate" && comp.Position.Y1 > wallBottom + 0.0015875)
                                {
                                    continue;
                                }
                            }
                            // A control matches if it is a strength check whose name equals the
                            // filter, or any control when checkAllControls is set; the highest
                            // percentage among the matches is taken.
                            var controlVal = comp.Solution.rawControlValuesColl.OrderByDescending(x => x.percentAllowable).FirstOrDefault(x => (x.complianceType == RenteVio.ControlValueDO.ComplianceTypeEnum.eComplianceStrength && x.controlDesc.strName == bearingFilter) || checkAllControls);
                            if (controlVal != null)
                            {
                                if (message == null || percentAllowable < controlVal.percentAllowable)
                                {
                                    message = comp;
                                    percentAllowable = controlVal.percentAllowable;
                                }
                            }
                            // When the first qualifying stud has no matching control, it becomes a
                            // fallback with percentAllowable still 0, so any later stud with a
                            // positive match replaces it. Null is returned only when no stud
                            // qualifies.
                            if (message == null)
                            {
                                message = comp;
                            }
                        }
                    }
                }
            }
            return message;
        }

        /// <summary>
        /// Lists kings, then opening and pocket members, then sheathing, then full-stud beam-pocket
        /// members, and puts the worst stud over all controls in front. Kings, opening, pocket-side
        /// and sheathing members never take that front slot, because checkForKings stays false.
        /// </summary>
        public static List<WallComponentReportData> GetCriticalWallComponents(WallPayload wall, IEnumerable<WallComponentReportData> components)
        {
            var kings = components.Where(c => c.Position.status == PositionMemberTypeEnum.eMemberStatusKingStud).ToList();
            var openingKingCripples = components.Where(c => c.Position.status == PositionMemberTypeEnum.eMemberStatusCrippleOpening || c.Position.status == PositionMemberTypeEnum.eMemberStatusKingStudOpening || c.Position.status == PositionMemberTypeEnum.eMemberStatusBeamPocketLeft || c.Position.status == PositionMemberTypeEnum.eMemberStatusBeamPocketRight || c.Position.status == PositionMemberTypeEnum.eMemberStatusFullStudOpening).ToList();
            var sheathings = components.Where(c => c.Position.status == PositionMemberTypeEnum.eMemberStatusFramingIPSheathing || c.Position.status == PositionMemberTypeEnum.eMemberStatusInterpanelSheathing || c.Position.status == PositionMemberTypeEnum.eMemberStatusSheathing || c.Position.status == PositionMemberTypeEnum.eMemberStatusBasementIPSheathing).ToList();
            var fullStudBeamPockets = components.Where(c => c.Position.status == PositionMemberTypeEnum.eMemberStatusFullStudBeamPocket).ToList();
            List<WallComponentReportData> critComps = new List<WallComponentReportData>();
            critComps.AddRange(kings);
            critComps.AddRange(openingKingCripples);
            critComps.AddRange(sheathings);
            critComps.AddRange(fullStudBeamPockets);
            var temp = GetWorstControlStud(wall, components.ToList(), null, true);
            if (temp != null)
            {
                critComps.Insert(0, temp);
            }
            return critComps;
        }
    }
}
