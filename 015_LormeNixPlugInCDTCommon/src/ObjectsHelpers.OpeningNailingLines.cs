using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LormeNix.Production.Output.ProductionItemObjects;
using LormeNix.PlugIn.Report;
using LormeNix.PlugIn.Utils;

using LormeNix.PlugIn.Settings;
using LormeNix.PlugIn.PanelObjects;
using LormeNix.PlugIn.PanelUtils;

namespace LormeNix.PlugIn.CDTCommon
{
    public static partial class ObjectsHelpers
    {
        /// <summary> Creates a list of NLNodes for a wall panels on spacing</summary>
        /// <returns></returns>
        private static void CreateNLListForOpening(ref List<NLNailing> nlList, PanelObj panel, SubAssemblyObj assembly, BoardObj sheet, Dictionary<string, float> nlPositionDictionary,
            float bpMinY, List<BoardObj> roughOpenings, List<float> crippleCenters, SchemeDef options, PanelSheathing ps)
        {
            // An empty roughOpenings list skips every opening test. The ro bounds then stay at 0
            // and touchesRO stays false.
            bool hasRoughOpening = roughOpenings.Count > 0;

            foreach (BoardObj part in assembly.Boards)
            {
                bool touchesRO = false;
                bool skipNailing = true;
                // Only boards whose Z top is flush with the panel top and that overlap this sheet
                // are considered; all others get no nail line.
                if (part.CoordZStop.IsEqual(panel.CoordZStop, distanceTolerance) && MPOHelpers.overlap(sheet, part))
                {
                    bool roughOpeningBiggerThanPart = false;
                    float roMinX = 0, roMaxX = 0, roMinY = 0, roMaxY = 0;

                    if (hasRoughOpening)
                    {
                        touchesRO = MPOHelpers.TouchesRoughOpening(part, roughOpenings, ref roMinX, ref roMaxX, ref roMinY, ref roMaxY, bpMinY);
                    }

                    // A PartIsVertical value of 0 means horizontal; any other value is handled as
                    // a vertical member.
                    if (part.PartIsVertical == 0)
                    {
                        switch ((FamilyMember)part.OCMFamilyMember)
                        {
                            case FamilyMember.Member80x3:         //regular top-track
                            case FamilyMember.Member80x5:
                            case FamilyMember.Member80x6:
                            case FamilyMember.Member53x5:
                            case FamilyMember.Member53x6:         //drywall header cripple
                            case FamilyMember.DblHdrLedgr600:     //L Header 
                            case FamilyMember.DblHdrLedgr900:     //L Header 
                            case FamilyMember.DblHdrLedgr1200:    //L Header 
                            case FamilyMember.DblHdrLedgr1800:    //L Header 
                            case FamilyMember.DblHdrLedgr2400:    //L Header 
                            case FamilyMember.DblHdrLedgr3000:    //L Header 
                            case FamilyMember.ShHdrLedgrLb:       //single header ledger
                                // Header and ledger members shallower than 1.6 in Y are nailed;
                                // anything 1.6 or deeper is skipped, whether or not it touches an
                                // opening.
                                skipNailing = !(part.CoordYStop - part.CoordYStart < 1.6f);                                
                                break;
                            default:
                                // Any other horizontal member is nailed only when it stays clear
                                // of every rough opening.
                                skipNailing = touchesRO;
                                break;
                        }

                        CreateNLListForHorizontalMember(ref nlList, part, sheet, skipNailing, panel.onSpacing, panel.StudSpacing, touchesRO, roMinX, roMaxX,
                               roMinY, roMaxY, false, panel.LeftRoughOpeningEdges, panel.RightRoughOpeningEdges, crippleCenters, ref roughOpeningBiggerThanPart,ps,panel);
                    }
                    else //vertical member
                    {
                        bool crippleAlignsWithRO = part.OCMFamilyMember == (int)FamilyMember.DblHdrCpl600 || part.OCMFamilyMember == (int)FamilyMember.DblHdrCpl900 ||
                            part.OCMFamilyMember == (int)FamilyMember.DblHdrCpl1200 || part.OCMFamilyMember == (int)FamilyMember.DblHdrCpl1800 || part.OCMFamilyMember == (int)FamilyMember.DblHdrCpl2400 || part.OCMFamilyMember == (int)FamilyMember.DblHdrCpl3000 ||
                            part.OCMFamilyMember == (int)FamilyMember.ShHdrCpl50 || part.OCMFamilyMember == (int)FamilyMember.ShHdrCpl150 || part.OCMFamilyMember == (int)FamilyMember.ShHdrCpl;

                        if (hasRoughOpening)
                        {
                          
                            if (crippleAlignsWithRO)
                            { 
                                // Header cripples are matched against openings by alignment, not
                                // by touching. The wall panel's own RoughOpenings list is used for
                                // other vertical members, while horizontal members use the
                                // roughOpenings argument.
                                touchesRO = MPOHelpers.CrippleAlignWithRoughOpening(part, roughOpenings, ref roMinX, ref roMaxX, ref roMinY, ref roMaxY);
                            }
                            else
                            {
                                touchesRO = MPOHelpers.TouchesRoughOpening(part, panel.RoughOpenings, ref roMinX, ref roMaxX, ref roMinY, ref roMaxY, bpMinY);
                            }
                                
                        }

                        // 16 is the largest gap that counts as a block sitting next to this
                        // member. Anything farther away leaves it unchanged.
                        float distance = 16;
                        float partXCenter = (part.CoordXStart + part.CoordXStop) / 2;
                        //at the end of wall, Assembly Start is adjusted with START TYPE, we need to skip
                        //nailing in that case as well.
                        bool startsAtLeftVerticalEnds = part.CoordXStart.IsEqual(panel.LeftVerticalStart, distanceTolerance)
                            || part.CoordXStop.IsEqual(panel.RightVerticalEnd, distanceTolerance);

                        // A member counts as touching a design zone when either edge lands on a
                        // zone boundary within tolerance. It also counts when it straddles a
                        // boundary by more than 0.5, for example a member from 10.0 to 11.5
                        // against a zone starting at 11.0.
                        bool touchesDesignZone = ps != null &&
                            (part.CoordXStart.IsEqual(ps.DesignZoneMinX, distanceTolerance) ||
                            (part.CoordXStart < ps.DesignZoneMinX + 0.5f && part.CoordXStop > ps.DesignZoneMinX) ||
                            part.CoordXStop.IsEqual(ps.DesignZoneMaxX, distanceTolerance) ||
                            (part.CoordXStop > ps.DesignZoneMaxX - 0.5f && part.CoordXStart < ps.DesignZoneMaxX));



                        bool atSheathingEdge = options.SkipTouchPanelEdgeVerticalMember && MPOHelpers.hasXSheathingSeam(part, sheet);
                        //Mark shear as well will have 16" OC Z block, we need to skip the first block AND as well to avoid crushing from shear
                        skipNailing = !(atSheathingEdge || touchesRO || startsAtLeftVerticalEnds || touchesDesignZone || crippleAlignsWithRO) && options.SkipAdjacentNonSeamNailingVerticalMember;

                        // Seam, wall-end and cripple members never reach this test, because
                        // skipNailing is already false for them. The test only matters when the
                        // option is on and the member touches an opening or a design zone.
                        if (!atSheathingEdge && !startsAtLeftVerticalEnds && !crippleAlignsWithRO && skipNailing)
                        {
                            // A spacing value at least 0.5 inside both member edges marks a stud
                            // on the regular schedule. Such a member is nailed even though it was
                            // flagged to skip.
                            foreach (float spPart in panel.onSpacing)
                            {
                                //the member is truly in the middle of sheet, else, we just continue
                                if (spPart.IsBetweenOrEqual(part.CoordXStart + 0.5f, part.CoordXStop - 0.5f, 0))
                                {
                                    skipNailing = false; //has to be nailed in regular schedule, but need to check the adj block
                                    // Setting this true is how the vertical-member routine is told
                                    // not to allow OC sheet marking; it does not mean the opening
                                    // is larger.
                                    roughOpeningBiggerThanPart = true; //a workaround to get the allow marking OC SHeet flag to false

                                    break;
                                }
                            }
                        }

                        // Looks for an existing vertical nailing block to the left of this member
                        // on the same sheet. The smallest gap from a block to the member center is
                        // kept in distance, which starts at 16.
                        if (skipNailing)
                        {
                            //at the panel edge
                            foreach (NLNailing n in nlList)
                            {
                                //this checks if a vertical nailing block is in its location and left to this part.
                                if (n.XStart.IsBetweenOrEqual(sheet.CoordXStart, sheet.CoordXStop, distanceTolerance)
                                    && n.XStart.IsLessThan(part.CoordXStart, distanceTolerance)
                                    && MPOHelpers.YRangeOverlap(n.YStart, n.YStop, part.CoordYStart, part.CoordYStop)
                                    && n.XStart.IsEqual(n.XStop, distanceTolerance))  //prove it is an existing nailing block (not really a "part" though)
                                {
                                    //this nailing block's shared with the part, and should reside in the 0.5" thing noted in original code
                                    if (n.XStart.IsLessThan(partXCenter,distanceTolerance))
                                        distance = Math.Min(partXCenter - n.XStart, distance);
                                }
                            }

                            // If distance is still 16, no block lies to the left closer than the
                            // member center. The member is then nailed with marking allowed
                            // instead of being skipped.
                            if (distance.IsEqual(16f, distanceTolerance))//the nailing block didn't have a match with its left
                            {
                                //workaround part1: not have a connecting wall that fits in a 16x16 block(at least 16)
                                //- draw the OC without "-" signs and allow marking
                                //to do so, set skipNailing to false and roughOpeningBiggerThanPart to true
                                skipNailing = false;
                                roughOpeningBiggerThanPart = true;
                            }
                        }
                            
                        if (skipNailing == false)
                        {
                            //if we don't have marking option selected, we always want to nail the part that should be nailed ONLY on panel edge
                            if (!options.SkipAdjacentNonSeamNailingVerticalMember)
                            {
                                // Without the marking option, the member is passed on as if it sat
                                // on a sheet seam, so it always gets edge nailing.
                                atSheathingEdge = true;
                            }
                            CreateNLListForVerticalMember(ref nlList, part, sheet, atSheathingEdge, panel, touchesRO, roMinX, roMaxX, roMinY, roMaxY, startsAtLeftVerticalEnds, touchesDesignZone, ref roughOpeningBiggerThanPart, ps, options);
                        }
                    }
                }
            }
        }


        /// <summary> Checks if a wall panel part with given familiy member needs a nail line</summary>
        /// <param name="familyMember"></param>
        /// <returns></returns>
        private static bool CheckIfAllowedHorizontalMember(FamilyMember familyMember)
        {
            // Same header and ledger set as the horizontal switch in CreateNLListForOpening, plus
            // Flat braces.
            switch (familyMember)
            {
                case FamilyMember.Member80x3:           //regular top-track
                case FamilyMember.Flat:                 //plywood braces
                case FamilyMember.Member80x5:
                case FamilyMember.Member80x6:           //split header footer
                case FamilyMember.Member53x5:
                case FamilyMember.Member53x6:           //drywall header cripple
                case FamilyMember.DblHdrLedgr600:       //L Header 
                case FamilyMember.DblHdrLedgr900:       //L Header 
                case FamilyMember.DblHdrLedgr1200:      //L Header 
                case FamilyMember.DblHdrLedgr1800:      //L Header 
                case FamilyMember.DblHdrLedgr2400:      //L Header 
                case FamilyMember.DblHdrLedgr3000:      //L Header 
                case FamilyMember.ShHdrLedgrLb:         //single header ledger
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True when any edge value lies on either X edge of the sheet within tolerance. An empty
        /// list gives false.
        /// </summary>
        private static bool CheckIfOnRoughOpeningEdge(BoardObj sheet, List<float> edges)
        {
            bool atRoughOpeningEdge = false;

            foreach (float v in edges)
            {
                if (v.IsEqual(sheet.CoordXStart, distanceTolerance) || v.IsEqual(sheet.CoordXStop, distanceTolerance))
                {
                    atRoughOpeningEdge = true;
                    break;
                }
            }

            return atRoughOpeningEdge;
        }

        /// <summary>
        /// Checks if crippleCenters list covers the roughOp given
        /// </summary>
        /// <param name="roughOp">the rough opening to be checked</param>
        /// <param name="centers">centers of the cripples for this side, both left and right are in the same list</param>
        /// <returns></returns>
        private static bool CoverNailingCenters(BoardObj roughOp, List<float> centers)
        {
            bool containsCripple = false;

            foreach (float cripplePos in centers)
            {
                if (cripplePos > roughOp.CoordXStart && cripplePos < roughOp.CoordXStop)
                {
                    containsCripple = true;
                    break;
                }

            }
            return containsCripple;
        }

        

        /// <summary>
        /// Only new nail lines are added, and they go to tmp. nlList is read only to find vertical
        /// lines already within 0.75 of a cripple center inside the overlap.
        /// </summary>
        private static void AddCriplesNailing(BoardObj sheet, List<float> crippleCenters, List<NLNailing> nlList, ref List<NLNailing> tmp, float overlapMinX, float overlapMaxX, float overlapMinY, float overlapMaxY, PanelObj panel, BoardObj part)
        {
            foreach (float cripplePos in crippleCenters)
            {
                if (cripplePos > overlapMinX && cripplePos < overlapMaxX)
                {
                    bool alreadythere = false;

                    //check if applicable to add this nailing
                    foreach (NLNailing nail in nlList)
                    {
                        //check if there is already an existing nailing in this location
                        //this prevents nailings from repeating, and also will not nail cripple members
                        if (nail.XStart.IsEqual(nail.XStop, distanceTolerance) && nail.XStart.IsBetween(overlapMinX, overlapMaxX, distanceTolerance) &&
                            overlapMinY.IsLessThan(nail.YStart, distanceTolerance) && (nail.YStop).IsLessThan(overlapMaxY, distanceTolerance) &&
                            nail.XStart.IsBetween(cripplePos - 0.75f, cripplePos + 0.75f, distanceTolerance))
                        {
                            alreadythere = true;
                            break;
                        }
                    }

                    if (!alreadythere)
                        alreadythere = Math.Abs(sheet.CoordXStart - cripplePos) < 0.5 || Math.Abs(sheet.CoordXStop - cripplePos) < 0.5;

                    if (!alreadythere)//it is not to be nailed here
                        AddNLNodeToList(ref tmp, cripplePos, cripplePos, overlapMinY + 0.75f, overlapMaxY, sheet.CoordZStop, sheet.CoordZStop, sheet.FieldSpacing, false, panel, part, sheet);
                }
            }
        }

        private static bool PartIsOnSpacing(BoardObj part, List<float> spacing)
        {
            bool partOnStudSpacing = false;
            foreach (float s in spacing)
            {
                // Both values are rounded to 3 decimals before comparing, so float noise in the
                // midpoint does not break the match.
                double xMid = Math.Round((part.CoordXStart + part.CoordXStop) / 2, 3);

                if (xMid.IsEqual(Math.Round(s, 3), distanceTolerance))
                {
                    partOnStudSpacing = true;
                    break;
                }
            }

            return partOnStudSpacing;
        }
        
        /// <summary>
        /// Returns false with no further checks when there is no opening. Otherwise it is true only
        /// when the opening overlap has positive width and height and the opening crosses the
        /// bottom or top edge of the sheet overlap, or its Y range matches the sheet overlap exactly.
        /// Otherwise an opening whose edge only meets the sheet edge does not count.
        /// </summary>
        private static bool CheckSheetRoughOpeningOverlap(bool hasRoughOpening, float overlapMinX, float overlapMaxX, float overlapMinY, float overlapMaxY,
                                                    float roOverlapMinX, float roOverlapMaxX, float roOverlapMinY, float roOverlapMaxY,
                                                    float roXStart, float roXEnd, float roYStart, float roYEnd, out bool roughOpeningBiggerThanSheet)
        {
            bool isInsideRoughOpening = false;
            roughOpeningBiggerThanSheet = false;

            if (!hasRoughOpening)
            {
                return isInsideRoughOpening;
            }
            //checking for roughOpening inside a sheet
            if ((roOverlapMaxX).IsGreaterThan(roOverlapMinX, distanceTolerance) && (roOverlapMaxY).IsGreaterThan((roOverlapMinY), distanceTolerance) &&
                !roYStart.IsEqual(overlapMaxY, distanceTolerance) && !roYEnd.IsEqual(overlapMinY, distanceTolerance) &&
                //if rough opening passes through bottom part
                ((roYStart.IsLessThan(overlapMinY, distanceTolerance) && roYEnd.IsGreaterThan(overlapMinY, distanceTolerance)) ||
                //if rough opening passes through upper part
                (roYStart.IsLessThan(overlapMaxY, distanceTolerance) && roYEnd.IsGreaterThan(overlapMaxY, distanceTolerance)) ||
                (roYStart.IsEqual(overlapMinY, distanceTolerance) && roYEnd.IsEqual(overlapMaxY, distanceTolerance))))
            {
                isInsideRoughOpening = true;

                //Checking if we need to draw crippleNLines this is the case when the ro is bigger than the BackPanelSheet on all fours
                if ((overlapMinX.IsEqual(roOverlapMinX, distanceTolerance) || roOverlapMinX < overlapMinX) && ((overlapMaxX).IsEqual(roOverlapMaxX, distanceTolerance) || roOverlapMaxX > overlapMaxX) &&
                    ((overlapMinY).IsEqual(roOverlapMinY, distanceTolerance) || roOverlapMinY < overlapMinY) && ((overlapMaxY).IsEqual(roOverlapMaxY, distanceTolerance) || roOverlapMaxY > overlapMaxY))
                    roughOpeningBiggerThanSheet = true;
            }

            return isInsideRoughOpening;
        }

        /// <summary>
        /// Draws each opening as a closed outline: left side up, top left to right, right side
        /// down, bottom right to left. Y is shifted by bpMinY so that it is measured from the panel
        /// bottom.
        /// </summary>
        private static void CreateRoughOpeningSLList(ref List<SLLine> SawLines, List<BoardObj> roughOpenings, float zStart, float zStop, float bpMinY)
        {
            foreach (BoardObj roughOpening in roughOpenings)
            {
                SLLine line1 = new SLLine();
                line1.XStart = roughOpening.CoordXStart;
                line1.YStart = roughOpening.CoordYStart - bpMinY;
                line1.ZStart = zStart;
                line1.XStop = roughOpening.CoordXStart;
                line1.YStop = roughOpening.CoordYStop - bpMinY;
                line1.ZStop = zStop;

                SLLine line2 = new SLLine();
                line2.XStart = roughOpening.CoordXStart;
                line2.YStart = roughOpening.CoordYStop - bpMinY;
                line2.ZStart = zStart;
                line2.XStop = roughOpening.CoordXStop;
                line2.YStop = roughOpening.CoordYStop - bpMinY;
                line2.ZStop = zStop;

                SLLine line3 = new SLLine();
                line3.XStart = roughOpening.CoordXStop;
                line3.YStart = roughOpening.CoordYStop - bpMinY;
                line3.ZStart = zStart;
                line3.XStop = roughOpening.CoordXStop;
                line3.YStop = roughOpening.CoordYStart - bpMinY;
                line3.ZStop = zStop;

                SLLine line4 = new SLLine();
                line4.XStart = roughOpening.CoordXStop;
                line4.YStart = roughOpening.CoordYStart - bpMinY;
                line4.ZStart = zStart;
                line4.XStop = roughOpening.CoordXStart;
                line4.YStop = roughOpening.CoordYStart - bpMinY;
                line4.ZStop = zStop;

                SawLines.Add(line1);
                SawLines.Add(line2);
                SawLines.Add(line3);
                // The bottom line is left out when it sits at Y 0 after the shift, for example a
                // door opening down to the panel bottom. At that height there is nothing to saw.
                if (!line4.YStart.Equals(0f) || !line4.YStop.Equals(0f))
                    SawLines.Add(line4);
            }
        }

        //originally was a part of two different sections, combined them intolocalized method for floors
        private static void CreateFloorSLList(ref List<SLLine> SawLines, FloorPanelObj panel)
        {
            // Floor saw lines are copied as they are, with no Y shift. The start and end points
            // are cast to PointObj, so any other point type would throw here.
            foreach (SawLineObj sl in panel.SawLines)
            {
                SLLine line1 = new SLLine();
                line1.XStart = ((PointObj)sl.StartPoint).X;
                line1.YStart = ((PointObj)sl.StartPoint).Y;
                line1.ZStart = sl.StartPoint.Z;
                line1.XStop = ((PointObj)sl.EndPoint).X;
                line1.YStop = ((PointObj)sl.EndPoint).Y;
                line1.ZStop = sl.EndPoint.Z;
                SawLines.Add(line1);
            }
        }
    }
}
