/*
 * Builds the North American truss blueprint text for lumber lists, metal-web use and scabs, and
 * finds overlapping members. get_lumber_text_subsection picks one lumber list from a WoodStatus
 * and writes its heading, material or trimmable-end size and exceptions. ArePosiStrutsUsed walks
 * the truss's linked member list, and both get_posi_information and ReportAllMemberOverlaps rely
 * on it. The overlap check compares clipped member polygons pair by pair, with many exclusions for
 * posi members. GetScabInformationText gathers scabs from the analysis model and the piece list
 * into parallel lists, merges matching pairs and formats one line per entry using
 * GetAnalogPanelLabel.
 */
namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    using TrussMember = LormeNix.Parts.TrussMember;
    using ApplicationSettings = LormeNix.Settings.ApplicationSettings;
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using LormeNix.Analogs;
    using LormeNix.Analogs.Analysis;
    using LormeNix.BuildingCode;
    using LormeNix.Common;
    using LormeNix.Defaults;
    using LormeNix.DisplayProperties;
    using LormeNix.EngineeringApp;
    using LormeNix.EntityType.BusinessEntities;
    using LormeNix.EntityType.BusinessManagers;
    using LormeNix.FabricatedItems;
    using LormeNix.Foundation.ResourceManagement;
    using LormeNix.Foundation.Units;
    using LormeNix.Foundation.Utilities;
    using LormeNix.Geometry;
    using LormeNix.Geometry.Objects;
    using LormeNix.Geometry.Utilities;
    using LormeNix.MaterialManagement.BusinessEntities;
    using LormeNix.MaterialManagement.BusinessInterfaces;
    using LormeNix.MaterialManagement.MaterialsAPI;
    using LormeNix.ModeledTruss.Interface;
    using LormeNix.Objects.Analog.Analysis;
    using LormeNix.Objects.Parts;
    using LormeNix.Objects.Settings;
    using LormeNix.Parts;
    using LormeNix.Pieces;
    using LormeNix.Pieces.Objects;
    using LormeNix.Settings;
    using LormeNix.Truss;
    using LormeNix.Truss.Helpers;
    using LormeNix.TrussBase;
    using LormeNix.TrussBase.Interfaces;
    using LormeNix.Utilities.Configuration;
    using LormeNix.Utilities.DeserializeMaterials;
    using LormeNix.Utilities.Units;

    #endregion Using Directives

    public partial class TrussHelper : AlmedexTrussHelpers
    {
        #region Get Functions

        public string get_lumber_text_subsection(ITruss truss, WoodStatus ws, LumberListTypeEnum bLlistType)
        {
            // The result stays empty when the chosen list has no common material, so a caller
            // receives "" for a list that is not in use.
            string strLLsubSectionText = "";
            var trussOB = (Truss)truss;

            // Any enum value outside the four named list types falls back to the top-chord list.
            LumberList lLists = null;

            if (bLlistType == LumberListTypeEnum.TopChord)
            {
                lLists = ws.LlTop;
            }
            else if (bLlistType == LumberListTypeEnum.BottomChord)
            {
                lLists = ws.LlBot;
            }
            else if (bLlistType == LumberListTypeEnum.Web)
            {
                lLists = ws.LlWeb;
            }
            else if (bLlistType == LumberListTypeEnum.Other)
            {
                lLists = ws.LlOther;
            }
            else
            {
                lLists = ws.LlTop;
            }
            // The section is written only when the list carries a common material.
            if (lLists.PCommonMat != null)
            {
                //****** LUMBER LIST TYPE ******
                if (bLlistType == LumberListTypeEnum.TopChord)
                {
                    strLLsubSectionText = GlobalResources.GetString("TopChord");
                }
                else if (bLlistType == LumberListTypeEnum.BottomChord)
                {
                    strLLsubSectionText = GlobalResources.GetString("BottomChord");
                }
                else if (bLlistType == LumberListTypeEnum.Web)
                {
                    strLLsubSectionText = GlobalResources.GetString("Web");
                }
                else if (bLlistType == LumberListTypeEnum.Other)
                {
                    strLLsubSectionText = GlobalResources.GetString("Others");
                }
                else
                {
                    // An unmatched list type returns the empty text here, before any material or
                    // exception text is added.
                    return strLLsubSectionText;
                }

                //****** MATERIAL NAME ******
                if (trussOB.Defaults?.Basics?.DetailBasics?.TrimEnds == null || bLlistType != LumberListTypeEnum.Other)
                {
                    // Flat lists get their name converted, and the swap-flat-dimensions option
                    // decides how that conversion orders the sizes.
                    strLLsubSectionText += "  " + CorrectMaterialName(lLists.BFlat, lLists.PCommonMat.OriginalName, trussOB.Defaults.OptionalDefaults.SwapFlatLumberDimensions);

                    //****** EXCEPTIONS ******
                    if (lLists.MpExceptions.Count() > 0)
                        strLLsubSectionText += " " + GlobalResources.GetString("Except");
                }
                else if (trussOB.Defaults?.Basics?.DetailBasics?.TrimEnds != null)
                {
                    // Only width and depth go into the text; the other outputs of
                    // GetTrimmableEndVal are required by its signature but unused here.
                    float trimmableWidth, trimmableDepth, trimmableHorizontalLength, trimmableVerticalLength;
                    var trimmableEnd = trussOB.Defaults.Basics.DetailBasics.TrimEnds;
                    // A value of 0 means no end was selected, and then no size text is written by
                    // the next block.
                    TrimmableEndEnum bottomOrTOpp = 0;
                    // BothEnds is reported from the top end first; the bottom end is added below
                    // only when its length differs.
                    if (trimmableEnd.TrimmableEnd == TrimmableEndEnum.Top || trimmableEnd.TrimmableEnd == TrimmableEndEnum.BothEnds)
                        bottomOrTOpp = TrimmableEndEnum.Top;
                    else if (trimmableEnd.TrimmableEnd == TrimmableEndEnum.Bottom)
                        bottomOrTOpp = TrimmableEndEnum.Bottom;

                    if (bottomOrTOpp != 0)
                    {
                        GetTrimmableEndVal(trimmableEnd, (int)bottomOrTOpp, out trimmableWidth, out trimmableDepth,
                            out trimmableHorizontalLength, out int materialID, out string description, out trimmableVerticalLength);
                        // Depth is adjusted for output before it is formatted, so the printed size
                        // can differ from the stored value.
                        AdjustTrimmableEndSolidBlockWidthForOutput(truss, trimmableEnd, bottomOrTOpp, ref trimmableDepth);

                        string trimmableMaterial = TrimMatNameFromTrimMatID(GetTrimmableMaterial(trimmableEnd, (int)bottomOrTOpp));
                        string widthString = trimmableWidth.ToString();
                        string depthString = trimmableDepth.ToString();
                        // This assignment replaces the "Others" heading, so the Other section
                        // reads only as width x depth x material, for example a width of 3.5 and a
                        // depth of 1.5 print as "3.5x1.5x" followed by the material name.
                        strLLsubSectionText = widthString + "x" + depthString + "x" + trimmableMaterial;
                    }
                    //Dual Trimmable 
                    if (trimmableEnd.TrimmableEnd == TrimmableEndEnum.BothEnds && !Tolerance.IsNearEqual(GetTrimmableDataLength(trimmableEnd, (int)TrimmableEndEnum.Bottom), GetTrimmableDataLength(trimmableEnd, (int)TrimmableEndEnum.Top)))
                    {
                        GetTrimmableEndVal(trimmableEnd, (int)TrimmableEndEnum.Bottom, out trimmableWidth, out trimmableDepth,
                            out trimmableHorizontalLength, out int materialID, out string description, out trimmableVerticalLength);
                        AdjustTrimmableEndSolidBlockWidthForOutput(truss, trimmableEnd, TrimmableEndEnum.Bottom, ref trimmableDepth);

                        string widthString = trimmableWidth.ToString();
                        string depthString = trimmableDepth.ToString();
                        string trimmableMaterial = TrimMatNameFromTrimMatID(GetTrimmableMaterial(trimmableEnd, (int)TrimmableEndEnum.Bottom));
                        // Uses +=, unlike the top-end line, so both ends appear in the section.
                        strLLsubSectionText += "     " + widthString + "x" + depthString + "x" + trimmableMaterial;
                    }
                }
                //****** EXCEPTIONS TO THE LUMBER ******
                string strLLExc = Get_lumber_exceptions_text(lLists, trussOB.Defaults.OptionalDefaults.SwapFlatLumberDimensions);

                // A null exceptions string adds nothing, while a non-null one is joined with a
                // single space.
                if (strLLExc != null)
                    strLLsubSectionText += " " + strLLExc;
            }
            return strLLsubSectionText;
        }

        #endregion Get Functions

        #region LormeNix.DesignClass methods

        // The material names, when used as LLTop, LLbot or vice versa, gets flipped, but not when sent in
        // for a scab, so we have to check.
        private string CorrectMaterialName(bool isOnFlat, string originalName, bool swapFlatLumberDimensions)
        {
            // Only lists marked flat are rewritten through ConvertFlatMaterialString with the
            // "(Flat)" marker; others keep the original name as given.
            string materialName = originalName;
            if (isOnFlat)
            {
                materialName = ConvertFlatMaterialString(originalName, "(Flat)", swapFlatLumberDimensions);
            }
            return materialName;
        }

        /// <summary>
        /// Returns "METAL WEBS:  " followed by the description of the first posi member's metal web
        /// and "Posi-Struts", or "" when none is found.
        /// </summary>
        public string get_posi_information(ITruss truss)
        {
            // In the viewer application the section is always empty and the truss is not
            // inspected.
            if (ApplicationSettings.IsViewerApplication)
            {
                return string.Empty;
            }

            string strPosiIformation = "";
            Truss trussOb = (Truss)truss;
            if (ArePosiStrutsUsed(trussOb, out IMetalWeb pMetalWeb))
            {
                strPosiIformation = "METAL WEBS:  " + pMetalWeb.Description + " " + "Posi-Struts";
            }

            return strPosiIformation;
        }
        #endregion

        #region non Interface Methods

        /// <summary>
        /// Walks the member list from FirstTrussMember through NextMember and stops at the first
        /// posi member that exists and has a polygon, returning its material as the metal web.
        /// </summary>
        private bool ArePosiStrutsUsed(Truss truss, out IMetalWeb pMetalWeb)
        {
            bool posiStrutsUsed = false;
            // The out value stays null whenever the method returns false.
            pMetalWeb = null;
            Member mp = truss.Pieces.FirstTrussMember;
            while (mp != null)
            {
                if (mp.Exist && mp.Polygon.Count > 0)
                {
                    if (mp.IsPosiMember)
                    {
                        posiStrutsUsed = true;
                        // The cast assumes a posi member's material is a metal web.
                        pMetalWeb = (IMetalWeb)mp.Material;
                        break;
                    }
                }
                mp = mp.NextMember;
            }
            return posiStrutsUsed;
        }
        #endregion

        #region Member Overlaps

        /// <summary>
        /// Returns true for members left out of overlap checks: null or non-existent members,
        /// polygons of three points or fewer, fictitious members, base or non-measured layer
        /// members, and scab, camber, rake, slope line, hazard and plank exception types.
        /// </summary>
        static bool CanSkipForMemberOverlap(Member mp1)
        {
            return mp1 == null || !mp1.Exist || mp1.Polygon.Count <= 3 || TrussHelperMemberUtils.IsMemberFictitious(mp1)
                || mp1.Layer == PieceLayer.BaseLayer || mp1.Layer == PieceLayer.NonMeasuredLayer
                || mp1.MemberType == MemberType.SCAB
                || mp1.MemberType == MemberType.CAMBER || mp1.MemberType == MemberType.RAKE
                || mp1.MemberType == MemberType.SLOPE_LINE
                || mp1.MemberType == MemberType.HAZARD || mp1.MemberType == MemberType.PLANK_EXC;
        }

        /// <summary>
        /// Reports any member overlaps.
        /// </summary>
        /// <param name="truss">The truss object.</param>
        /// <returns>True if any members overlap, false if no members overlap.</returns>
        public bool ReportAnyMemberOverlaps(Truss truss)
        {
            // The list of overlapping pairs is discarded; only the yes/no result is passed on.
            return ReportAllMemberOverlaps(truss, out string memberOverlaps);
        }

        /// <summary>
        /// Reports all member overlaps.
        /// </summary>
        /// <param name="pTrussObj">The truss object.</param>
        /// <param name="memberOverlaps">Reports the list of members that overlap, comma separated, or String.Empty if none are found.</param>
        /// <returns>True, if any members overlap, false if  no members overlap.</returns>
        public bool ReportAllMemberOverlaps(Truss pTrussObj, out string memberOverlaps)
        {
            // Pairs are written as "A-B" and joined by commas, for example "A-B,C-D"; the text
            // stays empty when nothing overlaps.
            memberOverlaps = string.Empty;
            Member pTopPanel = null;
            Member pBottomPanel = null;
            bool anyOverlapped = false;

            // Pull out the top and bottom panel for posi struts.
            bool bPosiStrutTrussFound = ArePosiStrutsUsed(pTrussObj, out IMetalWeb _);
            if (bPosiStrutTrussFound)
            {
                // The search ends once both panels are set; either can stay null, and the
                // perpendicular checks below then receive that null panel.
                for (Member mp = pTrussObj.Pieces.FirstTrussMember;
                    mp != null && (pTopPanel == null || pBottomPanel == null); mp = mp.NextMember)
                {
                    // Vertical panel members are passed over so that a sloped or horizontal panel
                    // serves as the reference.
                    if (mp.MemberType == MemberType.TOP_PANEL && IsMemberVertical(mp) == false)
                    {
                        pTopPanel = mp;
                    }

                    if (mp.MemberType == MemberType.BOTTOM_PANEL && IsMemberVertical(mp) == false)
                    {
                        pBottomPanel = mp;
                    }
                }
            }

            // Perform the overlap calculations.
            for (Member mp1 = pTrussObj.Pieces.FirstTrussMember; mp1 != null; mp1 = mp1.NextMember)
            {
                if (CanSkipForMemberOverlap(mp1))
                {
                    continue;
                }

                // Cannot report overlaps between trimmable ends, 
                // There is a separate routine for that.
                if (mp1 is TrussMember && ((TrussMember)mp1).bTrimmableEnd == true)
                {
                    continue;
                }

                // Starting at mp1's successor checks each unordered pair once, and the label order
                // follows the list order.
                for (Member mp2 = mp1.NextMember; mp2 != null; mp2 = mp2.NextMember)
                {
                    if (CanSkipForMemberOverlap(mp2))
                    {
                        continue;
                    }

                    // Cannot report overlaps between trimmable ends, 
                    // There is a separate routine for that.
                    if (mp2 is TrussMember && ((TrussMember)mp2).bTrimmableEnd == true)
                    {
                        continue;
                    }

                    // Only members with the same PartNo are compared; members with different part
                    // numbers are never reported.
                    if (mp2.PartNo == mp1.PartNo)
                    {
                        // All posi exclusions apply only to trusses that use posi struts; other
                        // trusses go straight to the polygon test.
                        if (bPosiStrutTrussFound)
                        {
                            // If it's a vertical part and this part is a posi-member, simply
                            // continue.
                            if (IsMemberVertical(mp1) && mp2.IsPosiMember)
                            {
                                continue;
                            }
                            if (IsMemberVertical(mp2) && mp1.IsPosiMember)
                            {
                                continue;
                            }

                            // Members perpendicular to the top panel that meet a posi member are
                            // also excluded, in either order.
                            if (TrussHelperMemberUtils.IsMemberAPerpendicularToMemberB(pTrussObj, mp1, pTopPanel) && mp2.IsPosiMember)
                            {
                                continue;
                            }
                            if (TrussHelperMemberUtils.IsMemberAPerpendicularToMemberB(pTrussObj, mp2, pTopPanel) && mp1.IsPosiMember)
                            {
                                continue;
                            }

                            // Check the angle.
                            if (mp2.PosiStyle == PosiStyle.FortyFive && mp1.PosiStyle == PosiStyle.FortyFive &&
                                Lines.GetLineAngle(mp1.MLine[LineLocn.Center].ln) * Lines.GetLineAngle(mp2.MLine[LineLocn.Center].ln) < 0)
                            {
                                continue;
                            }

                            // Check if they're posi-styles overlapping.
                            if ((mp2.PosiStyle == PosiStyle.Vertical && mp1.PosiStyle == PosiStyle.FourtyFiveHalf) ||
                                (mp2.PosiStyle == PosiStyle.FourtyFiveHalf && mp1.PosiStyle == PosiStyle.Vertical))
                            {
                                continue;
                            }

                            // A posi-member against a member that is not one is not reported.
                            if (mp2.IsPosiMember && !mp1.IsPosiMember)
                            {
                                continue;
                            }
                            if (!mp2.IsPosiMember && mp1.IsPosiMember)
                            {
                                continue;
                            }

                            // Then check if they're both metal webs, each overlapping a posi-strut,
                            // with different posi-styles.
                            if (mp1 is MetalWebMember metalNeg)
                            {
                                if ((mp2 is MetalWebMember metalPos) &&
                                    (metalNeg.MemberOverlapsPosi != null) &&
                                    (metalPos.MemberOverlapsPosi != null) &&
                                    mp1.PosiStyle != PosiStyle.FortyFive &&
                                    mp2.PosiStyle != PosiStyle.FortyFive &&
                                    mp1.PosiStyle != mp2.PosiStyle)
                                {
                                    continue;
                                }
                            }

                            // Finally not if the posi-member and this member are perpendicular
                            // to the bottom panel.
                            if (TrussHelperMemberUtils.IsMemberAPerpendicularToMemberB(pTrussObj, mp1, pBottomPanel) && mp2.IsPosiMember)
                            {
                                continue;
                            }
                            if (TrussHelperMemberUtils.IsMemberAPerpendicularToMemberB(pTrussObj, mp2, pBottomPanel) && mp1.IsPosiMember)
                            {
                                continue;
                            }
                        }

                        // Special check of the part polygons, some were pushed outward to help with GFX plots.
                        Polygon2D clipPoly = new Polygon2D();
                        // Turboweb-cut members are clipped using their turboweb polygon instead of
                        // the stored polygon.
                        Polygon2D mpPoly = mp1.IsTurbowebCut ?
                           TrussHelperMemberUtils.GetTurboWebPoly((WoodMember)mp1) :
                           mp1.Polygon;

                        Polygon2D mp2ClipTemp = mp2.IsTurbowebCut ?
                           TrussHelperMemberUtils.GetTurboWebPoly((WoodMember)mp2) :
                           mp2.Polygon;

                        // The returned count is the number of points in the clipped polygon; fewer
                        // than three cannot enclose an area.
                        int num = Polygon2DUtils.iNumPtClipdPoly(mpPoly, mp2ClipTemp, clipPoly);

                        float areaClipPoly = 0;
                        if (num > 2)
                        {
                            Polygon2D clipPolyClean;
                            // If the clipped polygon cannot be made simple, the area stays 0 and
                            // the pair is not reported.
                            if (ConvertToSimplePolygon(clipPoly, out clipPolyClean))
                            {
                                areaClipPoly = Polygon2DUtils.CalcArea(clipPolyClean);
                            }
                        }

                        // Sixteenth Inch * Sixteenth Inch squared, and divided by ... some random number
                        // to ensure it's smaller than what it could be.
                        float minOverlap = Tolerance.SixteenthInch * Tolerance.SixteenthInch * 0.25f;
                        // The threshold is a square one sixteenth-inch on a side, quartered, so
                        // only overlaps larger than that area are listed.
                        if ((num > 2) && (areaClipPoly > minOverlap))
                        {
                            string memberOverlap = mp1.ExternalLabel + "-" + mp2.ExternalLabel;
                            if (anyOverlapped)
                            {
                                // A comma goes in before every pair after the first.
                                memberOverlaps += ",";
                            }
                            memberOverlaps += memberOverlap;
                            anyOverlapped = true;
                        }
                    }
                }
            }

            return anyOverlapped;
        }

        #endregion Member Overlaps

        #region Scab Information Section methods

        /// <summary>
        /// Returns the scab information text.
        /// </summary>
        /// <param name="truss">The truss.</param>
        /// <returns>A formatted string containing the scab information text to be placed in the BlueprintScabInformationSection.</returns>
        private static string GetScabInformationText(ITruss truss)
        {
            // The joint labelling option comes from the engineering output program settings and
            // decides how panel joint numbers are printed.
            JointLabelOptions jointLabelOptions = ((EngineeringOutputCollectionSettings)ProgramSettings.GetProgramSetting(typeof(EngineeringOutputCollectionSettings))).MemberJointLabelingSettings.JointLabelOption;
            Truss pTrussObj = (Truss)truss;

            int iJointA;
            int iJointB;

            // These four lists are parallel: index i holds one scab member, its lower joint ID,
            // its higher joint ID and its count.
            IList<int> pStartPanel = new List<int>();
            IList<int> pEndPanel = new List<int>();
            IList<int> numScabs = new List<int>();
            IList<Member> pMbrs = new List<Member>();
            EngrInfo pEngrInfo = EngineeringApplicationSettings.Instance.EngrInfo;

            // First pass: scabs attached to analysis members, walked chord by chord, then panel by
            // panel, then member by member.
            for (int iChord = 0; iChord < pTrussObj.AnalysisModel.chords.Count; iChord++)
            {
                EngrChord eChord = pTrussObj.AnalysisModel.chords[iChord];
                for (int iPan = 0; iPan < eChord.panels.Count; iPan++)
                {
                    EngrPanel ePan = eChord.panels[iPan];
                    for (int imp = 0; imp < ePan.engrMbrs.Count; imp++)
                    {
                        EngrMember eMbr = ePan.engrMbrs[imp];
                        if (eMbr.pScab != null && eMbr.pScab.mpArray.Count > 0)
                        {
                            int nscbs = eMbr.pScab.mpArray.Count;
                            for (int iscb = 0; iscb < nscbs; iscb++)
                            {
                                bool bfnd = false;
                                Member mp = eMbr.pScab.mpArray[iscb];
                                EngrJoint pBgJoint = null;
                                EngrJoint pEdJoint = null;
                                SolidMember pSolMbr = mp as SolidMember;
                                // The first two entries of pFromToJts are used as the scab's end
                                // joints, and only for solid members with at least two joints.
                                if (pSolMbr != null && pSolMbr.pFromToJts != null && pSolMbr.pFromToJts.Count() > 1)
                                {
                                    pBgJoint = (EngrJoint)pSolMbr.pFromToJts[0];
                                    pEdJoint = (EngrJoint)pSolMbr.pFromToJts[1];
                                }
                                if (pBgJoint != null && pEdJoint != null)
                                {
                                    iJointA = pBgJoint.iID;
                                    iJointB = pEdJoint.iID;
                                    // Joint IDs are stored lowest first so that the same span
                                    // always compares equal in the merge step below.
                                    if (iJointA > iJointB)
                                    {
                                        int iemp1 = iJointA;
                                        iJointA = iJointB;
                                        iJointB = iemp1;
                                    }
                                }
                                else
                                {
                                    // A scab without two joints is recorded as panel 0-0.
                                    iJointA = 0;
                                    iJointB = 0;
                                }

                                // Duplicates are found by reference, so a scab reached through
                                // several analysis members is listed once.
                                for (int i = 0; !bfnd && i < pMbrs.Count; i++)
                                {
                                    if (mp == pMbrs[i])
                                    {
                                        bfnd = true;
                                    }
                                }

                                if (!bfnd)
                                {
                                    pStartPanel.Add(iJointA);
                                    pEndPanel.Add(iJointB);
                                    // Every new scab starts with a count of 1; the merge step may
                                    // change it later.
                                    numScabs.Add(1);
                                    pMbrs.Add(mp);
                                }
                            }
                        }
                    }
                }
            }

            //******************************************************************
            // GET ALL THE SCABS FROM OTHER THINGS...
            //******************************************************************
            // SCAB TYPE 3 - (Short, inserted between panels on top/bottom chords.
            for (Member mp1 = pTrussObj.Pieces.FirstTrussMember; mp1 != null; mp1 = mp1.NextMember)
            {
                // Second pass: scab pieces with more than two polygon points taken straight from
                // the piece list.
                if (mp1.Exist && mp1.Polygon.Count > 2 && mp1.MemberType == MemberType.SCAB)
                {
                    // Find the left most point.
                    float fLeft = 9999.9f;
                    // The starting extremes are replaced by the first vertex, then by any vertex
                    // further left or right.
                    float fRight = -9999.9f;
                    Point2D leftPt = new Point2D(0.0f, 0.0f);
                    Point2D rightPt = new Point2D(0.0f, 0.0f);
                    // Ties on x keep the first vertex found.
                    for (int i = 0; i < mp1.Polygon.Count; i++)
                    {
                        if (fLeft > mp1.Polygon[i].x)
                        {
                            fLeft = mp1.Polygon[i].x;
                            leftPt = mp1.Polygon[i];
                        }

                        if (fRight < mp1.Polygon[i].x)
                        {
                            fRight = mp1.Polygon[i].x;
                            rightPt = mp1.Polygon[i];
                        }
                    }

                    // Measure to the closest panel...
                    Line perpToCl = Lines.CalcLinePerpPoint(mp1.MLine[2].ln, leftPt, 0.0f);
                    // The distance from the perpendicular through the left point to the right
                    // point gives the scab's length along the line at index 2 of MLine.
                    float dist1 = Lines.GetLineDistAbovePoint(perpToCl, rightPt);
                    // Only scabs shorter than the engineering minimum scab length are collected in
                    // this pass; Abs makes the test independent of which side the right point
                    // falls on.
                    if (Math.Abs(dist1) < pEngrInfo.fMinimumScabLength)
                    {
                        // A scab that is not solid, or has fewer than two joints, gets panel 0-0.
                        SolidMember pSld = mp1 as SolidMember;
                        // When the member is not solid or has fewer than two joints, both joints
                        // stay null and the scab gets panel 0-0 below.
                        bool bHasJts = pSld != null && pSld.pFromToJts != null && pSld.pFromToJts.Count() > 1;
                        EngrJoint pBgJoint = !bHasJts ? null : (EngrJoint)pSld.pFromToJts[0];
                        EngrJoint pEdJoint = !bHasJts ? null : (EngrJoint)pSld.pFromToJts[1];
                        if (pBgJoint != null && pEdJoint != null)
                        {
                            iJointA = pBgJoint.iID;
                            iJointB = pEdJoint.iID;
                            if (iJointA > iJointB)
                            {
                                int iemp1 = iJointA;
                                iJointA = iJointB;
                                iJointB = iemp1;
                            }
                        }
                        else
                        {
                            iJointA = 0;
                            iJointB = 0;
                        }

                        bool bfnd = false;
                        // The reference check skips scabs already collected from the analysis
                        // model.
                        for (int i = 0; !bfnd && i < pMbrs.Count; i++)
                        {
                            if (mp1 == pMbrs[i])
                            {
                                bfnd = true;
                            }
                        }

                        if (!bfnd)
                        {
                            pStartPanel.Add(iJointA);
                            pEndPanel.Add(iJointB);
                            numScabs.Add(1);
                            pMbrs.Add(mp1);
                        }
                    }
                }
            }

            // Loop around and eliminate the same wood type with same joints that are in the pMbrs array
            // multiple times. But count them instead.
            if (pMbrs.Count > 1)
            {
                for (int i = 0; i < pMbrs.Count - 1; i++)
                {
                    for (int j = i + 1; j < pMbrs.Count; j++)
                    {
                        // Entries match when they have the same material reference and the same
                        // start and end joints.
                        if (pMbrs[j].Material == pMbrs[i].Material && pStartPanel[j] == pStartPanel[i] && pEndPanel[j] == pEndPanel[i])
                        {
                            // Each entry absorbs at most one match, which stands for a pair on
                            // both sides; for three matching scabs, entry 0 goes to 2 and entry 1
                            // to 0, then entry 1 goes from 0 to 1 and entry 2 to 0, giving one
                            // "both sides" line and one "one side" line.
                            if (numScabs[i] < 2 && numScabs[j] == 1)
                            {
                                numScabs[i] = numScabs[i] + 1;
                                numScabs[j] = 0;
                            }
                        }
                    }
                }
            }

            var scabInformationText = "";

            // Entries with a count of 0 were merged into an earlier entry and are skipped.
            for (int iScb = 0; iScb < pMbrs.Count; iScb++)
            {
                if (numScabs[iScb] != 0)
                {
                    // The panel label puts the joints in ascending order, and a scab with no
                    // joints prints as two joint-0 labels.
                    string strPanelNumber = GetAnalogPanelLabel(pStartPanel[iScb], pEndPanel[iScb], jointLabelOptions);
                    string strWoodSize = GetMemberSize(pMbrs[iScb]);
                    string strWoodGrade = GetMemberGrade(pMbrs[iScb]);
                    string strWoodSpecies = GetMemberSpecies(pMbrs[iScb]);
                    string strWoodCondition = GetMemberCondition(pMbrs[iScb]);
                    string strWoodTreatment = GetMemberTreatment(pMbrs[iScb]);
                    // A treatment is shown with a leading space unless its first character is "-",
                    // in which case it is dropped.
                    strWoodTreatment = (string.Compare(strWoodTreatment, 0, "-", 0, 1, true) != 0 ? ' ' + strWoodTreatment : "");
                    // Each line reads panel, size, species and grade, separated by single spaces,
                    // and then the condition, treatment and side count added below.
                    scabInformationText += strPanelNumber + ' ' + strWoodSize + ' ' + strWoodSpecies + ' ' + strWoodGrade;

                    // A count above 1 comes only from the merge step and is printed as "both
                    // sides"; a count of 1 prints as "one side".
                    if (numScabs[iScb] > 1)
                    {
                        // The condition is printed only when it is not empty and does not start
                        // with "D" in either case.
                        if (strWoodCondition.Count() > 0 && string.Compare(strWoodCondition, 0, "D", 0, 1, true) != 0)
                        {
                            scabInformationText += " " + strWoodCondition + strWoodTreatment + " both sides" + Environment.NewLine;
                        }
                        else
                        {
                            scabInformationText += strWoodTreatment + " both sides" + Environment.NewLine;
                        }
                    }
                    else
                    {
                        if (strWoodCondition.Count() > 0 && string.Compare(strWoodCondition, 0, "D", 0, 1, true) != 0)
                        {
                            scabInformationText += " " + strWoodCondition + strWoodTreatment + " one side" + Environment.NewLine;
                        }
                        else
                        {
                            scabInformationText += strWoodTreatment + " one side" + Environment.NewLine;
                        }
                    }
                }
            }
            return scabInformationText;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Formats one joint ID with the chosen labelling option by passing it to
        /// JointLabelConversionUtils.
        /// </summary>
        public static string GetAnalogJointLabel(int jointID, JointLabelOptions jointLabelOptions)
        {
            return JointLabelConversionUtils.GetJointLabel(jointID, jointLabelOptions);
        }

        /// <summary>
        /// Orders the two joint IDs before formatting, so 7 and 3 print as the label for 3, then
        /// "-", then the label for 7.
        /// </summary>
        public static string GetAnalogPanelLabel(int fromJointID, int toJointID, JointLabelOptions jointLabelOptions)
        {
            OrderJoints(ref fromJointID, ref toJointID);
            return JointLabelConversionUtils.GetJointLabel(fromJointID, jointLabelOptions) + "-" + JointLabelConversionUtils.GetJointLabel(toJointID, jointLabelOptions);
        }

        /// <summary>
        /// Swaps the two values into ascending order and returns true only when a swap was made;
        /// equal values are left alone and return false.
        /// </summary>
        private static Boolean OrderJoints(ref int iFrom, ref int iTo)
        {
            Boolean swappedJoints = false;
            if (iFrom > iTo)
            {
                int iEmp1 = iFrom;
                iFrom = iTo;
                iTo = iEmp1;
                swappedJoints = true;
            }
            return swappedJoints;
        }
        #endregion
    }
}
