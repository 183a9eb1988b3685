using System;
using System.Collections.Generic;
using Common=LormeNix.Objects.Common;
using Parts=LormeNix.Objects.Parts;
using Bearings=LormeNix.Bearings.Objects;
using LormeNix.Objects;
using LormeNix.Truss;
using Pieces=LormeNix.Pieces;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using TrussHelpers=LormeNix.Truss.Helpers;
using LormeNix.Materials;
using MaterialManagement=LormeNix.MaterialManagement;
using LormeNix.MaterialManagement.BusinessEntities.AlmedexMaterials;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System.Linq;
using System.Drawing;
using LormeNix.Defaults;
using LormeNix.Objects.Defaults;
using LormeNix.Analogs.Objects;
using LormeNix.Analogs.Analysis;
using LormeNix.Geometry.Objects;
using LormeNix.DisplayProperties;
using LormeNix.Defaults.Interfaces;
using LormeNix.Loading;
using LormeNix.Defaults.Objects;
using LormeNix.Analogs;
using LormeNix.Objects.Loads;
using LormeNix.Analogs.Interfaces;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Objects;
using LormeNix.BuildingCode;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.Truss.Base.Plugin.Interface;
using Point = System.Drawing.Point;
using LormeNix.Foundation.Units;
using LormeNix.Bearings.Interfaces;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.TrussHelpers.Interface.ROB;
using LormeNix.JobToCut;
using LormeNix.Bearings.Objects.WallEndCutInfo;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    /// <summary>
    /// Summary description for TrussHelper.
    /// this derives from the common TrussHelper and is only for MBCSharp
    /// </summary>
    public partial class TrussHelper : AlmedexTrussHelpers
    {
        private static bool IsFloridaBuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            // Both Florida roof framing codes and the listed IBC envelope codes count as Florida
            // codes for the Exposure C check.
            return   buildingCode == LormeNix.Defaults.BuildingCode.FlRoofFramingIFRC2002 ||
                     buildingCode == LormeNix.Defaults.BuildingCode.FlRoofFramingIFRC2010 ||
                     buildingCode == LormeNix.Defaults.BuildingCode.IbcEnv2Apa040 ||
                     buildingCode == LormeNix.Defaults.BuildingCode.IbcEnv3Apa040 ||
                     buildingCode == LormeNix.Defaults.BuildingCode.IbcEnv2Apa077 ||
                     buildingCode == LormeNix.Defaults.BuildingCode.IbcEnv3Apa077 || 
                     buildingCode == LormeNix.Defaults.BuildingCode.IbcEnv2Apa093 || 
                     buildingCode == LormeNix.Defaults.BuildingCode.IbcEnv3Apa093;
        }

        /// <summary>
        /// Check if truss with Florida Exposure C
        /// </summary>
        /// <param name="pTrussObj"></param>
        /// <returns></returns>
        public bool IsFloridaExposureCZone(LormeNix.Truss.Truss pTrussObj)
        {
            // Both must hold: a Florida building code and the Florida Exposure C zone option
            // together with ASCE Exposure C.
            return
        IsFloridaBuildingCode(pTrussObj.Defaults.BuildingCodeSettings.BuildingCode)
        && IsFloridaExpCZone(pTrussObj.Defaults.BuildingCodeSettings);
        }

        /// <summary>
        /// Check is exposure category of a Florida truss
        /// </summary>
        /// <param name="pBCS"></param>
        /// <returns></returns>
        private bool IsFloridaExpCZone(INABuildingCodeSettings pBCS)
        {
            bool isExposureC = false;
            // This is a direct cast, so a loading standard of another type throws instead of
            // giving null. Null only leaves the exposure as not C.
            ASCELoadingStandardSettings ASCELoadingStdSettings = (ASCELoadingStandardSettings)pBCS.LoadingStandard;
            if (ASCELoadingStdSettings != null)
            {
                isExposureC = ASCELoadingStdSettings.ExposureCategory == LormeNix.Defaults.ExposureCategory.ScatteredObstructions;
            }
            bool isFloridaExpCZone = false;
            // Only IBC settings carry the FloridaExpCZone option; any other settings type is never
            // treated as the zone.
            if (pBCS is IBCBuildingCodeSettings)
            {
                isFloridaExpCZone = ((IBCBuildingCodeSettings)pBCS).LoadingOptions.FloridaExpCZone;
            }
            return isFloridaExpCZone && isExposureC;
        }

        ///<summary>
        ///get reaction information for one joint for updating reactions for multiple ply trusses
        ///expose to JobMan, 470578 for updating reactions for manual piggy back
        ///</summary>
        private void GetBearingReactionInfo(LormeNix.Truss.Truss pTrussObj, EngrJoint jntBear, EngrJoint jntReac, int iCurrentLC, List<BearingReactionInfo> bearingReactionInfoList)
        {
            BearingReactionInfo brinfo = new BearingReactionInfo();
            IList<IJntForces> jointForces = ((IEngrJoint)jntReac).JntForcesOP;
            // Assumes the bearing joint has at least one entry in brgInfo and that the first entry
            // is a BearingInfo.
            BearingInfo bearingInfo = (BearingInfo)(jntBear.brgInfo[0]);

            brinfo.bearingJntNumber = jntBear.iID;
            brinfo.reactionJntNumber = jntReac.iID;

            brinfo.bearing = (Bearings.Bearing)(bearingInfo.bp);

            LoadCase lCase = pTrussObj.LoadCases[iCurrentLC];

            // Only proceeds when the forces list holds an entry for this load case and the wind
            // standard supports it as a design case; otherwise the list is left unchanged.
            if (jointForces != null && jointForces.Count > iCurrentLC && (IJntForces)jointForces[iCurrentLC] != null &&
            SupportDsnLoadCase(pTrussObj.Defaults.BuildingCodeSettings.LoadingStandard.WindLoadingStandardType, lCase))
            {
                // Find each ReactionSubLoadCase of this LC
                if (lCase.ReactionSubLoadCases.Count > 0 && jointForces[iCurrentLC].Forces.Count > 0)
                {
                    // Get the reaction from the DesignLoadCase and save information to the BearingReactionInfo
                    float fReaction = jointForces[iCurrentLC].Forces[0].ReactionY;

                    float expCFactor = 1f;
                    if (IsFloridaExposureCZone(pTrussObj))
                    {
                        // In a Florida Exposure C zone, uplift (negative) reactions are scaled by
                        // 1.2, so -100 becomes -120. Downward reactions keep their value.
                        expCFactor = 1.2f;
                    }

                    // The factor applies only to uplift, so a reaction of 80 stays 80 while -80
                    // becomes -96.
                    if (fReaction < 0f)
                    {
                        fReaction *= expCFactor;
                    }

                    // Both bounds start at the factored design reaction, so the sub-case loop can
                    // only widen the range around it.
                    brinfo.maxVerticalReaction = fReaction;
                    brinfo.minVerticalReaction = fReaction;

                    // Loop through all the ReactionSubLoadCases and remove the impact of the loadTypeFactor
                    for (int ii = 0; ii < lCase.ReactionSubLoadCases.Count; ii++)
                    {
                        //save the uprating reaction
                        ReactionSubLoadCase rslc = lCase.ReactionSubLoadCases[ii];
                        if (rslc != null)
                        {
                            // SubLCID is used as an index into the forces of this load case.
                            // Sub-cases whose index is past the end are skipped.
                            int jjLast = rslc.SubLCID;

                            if (jointForces[iCurrentLC].Forces.Count > jjLast)
                            {
                                LormeNix.Analogs.Analysis.IJntForce aForce = jointForces[iCurrentLC].Forces[jjLast];
                                // Dividing by the absolute load type factor removes that factor
                                // from the sub-case reaction. A ReactionY of 150 with a factor of
                                // 1.5 gives 100. A factor of zero makes the quotient infinite or
                                // NaN, and NaN fails both comparisons below.
                                float fLTF = Math.Abs(rslc.LoadTypeFactor);
                                // Sub-case reactions are not multiplied by the Exposure C factor;
                                // only the design reaction was.
                                fReaction = aForce.ReactionY / fLTF;
                                if (brinfo.maxVerticalReaction < fReaction)
                                {
                                    brinfo.maxVerticalReaction = fReaction;
                                }
                                if (brinfo.minVerticalReaction > fReaction)
                                {
                                    brinfo.minVerticalReaction = fReaction;
                                }
                            }
                        }
                    }

                    // Do we already have information for a bearing that supports this RDR
                    // Combine if this is uplift
                    bool bBrgFound = false;
                    // Entries are matched on bearing joint number. When one already exists, only
                    // its minimum (the largest uplift) is lowered. Its maximum stays as it was and
                    // the new entry is not added.
                    for (int ii = 0; ii < bearingReactionInfoList.Count; ii++)
                    {
                        BearingReactionInfo aBrInfo = bearingReactionInfoList[ii];

                        // If we found another bearing that this RDR supports then
                        // combine the uplifts
                        if (aBrInfo.bearingJntNumber == brinfo.bearingJntNumber)
                        {
                            if (brinfo.minVerticalReaction < aBrInfo.minVerticalReaction)
                            {
                                aBrInfo.minVerticalReaction = brinfo.minVerticalReaction;
                            }
                            bBrgFound = true;
                        }
                    }
                    if (!bBrgFound)
                    {
                        // Only the first reaction seen for a bearing joint is added; later
                        // reactions for that joint only merge their minimum.
                        bearingReactionInfoList.Add(brinfo);
                    }
                }
            }

            return;
        }

        ///<summary>
        ///Get reaction joint of a bearing joint
        ///</summary>
        ///<param name="analysisModel">A reference to the analysis model object</param>
        ///<param name="pJnt">A joint where start the search</param>
        ///<param name="iDir">Reaction's direction: X, or Y, or Z</param>
        public EngrJoint JntReactions(AnalysisModel analysisModel, EngrJoint pJnt, AnalysisDirection iDir)
        {
            // Default to pJnt
            EngrJoint foundReactionJoint = pJnt;

            // 470821: If we don't find a reaction we need to return something, as calling code
            // isn't expecting this function to return NULL.
            // We will default to returning the joint we were passed.

            if (analysisModel != null)
            {
                // When several joints qualify, the last one in the joints list wins.
                for (int ii = 0; ii < analysisModel.joints.Count; ii++)
                {
                    EngrJoint jnt = analysisModel.joints[ii];
                    // Only joints that name pJnt as their analog lead joint are candidates, and
                    // pJnt itself is excluded.
                    if (jnt.jpAnalogLeadJt == pJnt)
                    {
                        if (jnt != pJnt)
                        {
                            if (jnt.JntForcesOP != null)
                            {
                                switch (iDir)
                                {
                                    case AnalysisDirection.XDir:
                                        // A joint counts as a reaction joint when it, or its
                                        // master joint, is fixed in the requested direction.
                                        if (jnt.isFixedX || (jnt.jpMaster != null && jnt.jpMaster.isFixedX))
                                        {
                                            foundReactionJoint = jnt;
                                        }
                                        break;
                                    case AnalysisDirection.YDir:
                                        if (jnt.isFixedY || (jnt.jpMaster != null && jnt.jpMaster.isFixedY))
                                        {
                                            foundReactionJoint = jnt;
                                        }
                                        break;
                                    case AnalysisDirection.ZDir:
                                        if (jnt.isFixedZ || (jnt.jpMaster != null && jnt.jpMaster.isFixedZ))
                                        {
                                            foundReactionJoint = jnt;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }

            // Returns pJnt when nothing matches or the model is null, so callers always get a
            // joint back.
            return foundReactionJoint;
        }

        /// <summary>
        /// Convert bearing symbolType to string, corresponding number of spec. Don't use TrimRoofSymbol!!
        /// </summary>
        /// <returns></returns>
        private string SymbolyTypeToString(LormeNix.Bearings.BearingSymbol symbolType)
        {
            switch(symbolType)
            {
                case LormeNix.Bearings.BearingSymbol.ConcreteWall:
                    return "Concrete Wall";
                case LormeNix.Bearings.BearingSymbol.FasciaSide:
                    return "Fascia Side";
                case LormeNix.Bearings.BearingSymbol.HangerAndWall:
                    return "Hanger & Wall";
                case LormeNix.Bearings.BearingSymbol.HangerSide:
                    return "Hanger Side";
                case LormeNix.Bearings.BearingSymbol.PlateHorizontalSegment:
                    return "Plate Horizontal Segment";
                case LormeNix.Bearings.BearingSymbol.SupportingFascia:
                    return "Supporting Fascia";
                case LormeNix.Bearings.BearingSymbol.SupportingFasciaSide:
                    return "Supporting Fascia Side";
                case LormeNix.Bearings.BearingSymbol.SupportingWorkLine:
                    return "supporting Work Line";
                case LormeNix.Bearings.BearingSymbol.ToeNail:
                    return "Toe Nail";
                case LormeNix.Bearings.BearingSymbol.UserWebHoldDown:
                    return "Use Web Hold Down";
                case LormeNix.Bearings.BearingSymbol.VerticalWebHoldDown:
                    return "Vertical Web Hold Down";
                case LormeNix.Bearings.BearingSymbol.WalingPlate:
                    return "Wall Plate";
                case LormeNix.Bearings.BearingSymbol.Solid:
                    return "Double Plate";
                default:
                    // Symbols with no mapped text fall back to the enum name.
                    return symbolType.ToString();
            }
        }

        /// <summary>
        /// Check if end block truss
        /// End block truss can be trimmed at the end
        /// </summary>
        /// <returns></returns>
        public bool IsTrimmableEndBlockTruss(LormeNix.Truss.Truss truss, out bool bLeftEndBlock, out bool bRightEndBlock)
        {
            bLeftEndBlock = false;
            bRightEndBlock = false;
            // With no basics or detail basics both out flags stay false.
            if (truss.Defaults.Basics == null ||
                truss.Defaults.Basics.DetailBasics == null)
                return false;

            // RT truss specific
            TrimmableEnds trimEnds = truss.Defaults.Basics.DetailBasics.TrimEnds;
            if (trimEnds != null)
            {
                // An end counts only when its brand is a 2x block, its trimmable member exists and
                // its member length is positive.
                if (trimEnds.LeftEnd != null && IsTrimEndBrand2xBlock(trimEnds.LeftEnd.TrimmableEndBrand) &&
                    truss.Pieces.LeftTrimmableMember != null && this.GetMemberLength(truss.Pieces.LeftTrimmableMember) > 0)
                {
                    bLeftEndBlock = true;
                }
                if (trimEnds.RightEnd != null && IsTrimEndBrand2xBlock(trimEnds.RightEnd.TrimmableEndBrand) &&
                    truss.Pieces.RightTrimmableMember != null && this.GetMemberLength(truss.Pieces.RightTrimmableMember) > 0)
                {
                    bRightEndBlock = true;
                }
            }
            return (bLeftEndBlock || bRightEndBlock);
        }

        /// <summary>
        /// Check if bearings at ends of truss are undersize bearings from lumber fusion (1.5")
        /// rule determined only by "undersize" truss of Lumber Fusion
        /// this is the place to excluded wall bearings from connected wood
        /// </summary>
        /// <returns></returns>
        public void GetTrimmableEndBlockUndersizedBearing(LormeNix.Truss.Truss truss, out LormeNix.Bearings.Bearing pLeftUndersizedBearing, out LormeNix.Bearings.Bearing pRightUndersizedBearing)
        {
            pLeftUndersizedBearing = null;
            pRightUndersizedBearing = null;
            LormeNix.Bearings.Bearing pLeftMostBrg = null;
            LormeNix.Bearings.Bearing pRightMostBrg = null;

            bool bLeftEndBlock, bRightEndBlock;
            if (this.IsTrimmableEndBlockTruss(truss, out bLeftEndBlock, out bRightEndBlock))
            {
                // Bearings are scanned once for the smallest and largest X. With a single bearing
                // it is both leftmost and rightmost.
                foreach (LormeNix.Bearings.Bearing aBrg in truss.Bearings)
                {
                    // 465187 check undersize for left-most and right-most bearings separately
                    if (pLeftMostBrg == null)
                    {
                        pLeftMostBrg = aBrg;
                    }
                    else if (aBrg.Point.X < pLeftMostBrg.Point.X)
                    {
                        pLeftMostBrg = aBrg;
                    }
                    if (pRightMostBrg == null)
                    {
                        pRightMostBrg = aBrg;
                    }
                    else if (aBrg.Point.X > pRightMostBrg.Point.X)
                    {
                        pRightMostBrg = aBrg;
                    }
                }

                // A bearing under 1.75 is treated as undersized. Each end is checked only when
                // that end is an end block.
                if (bLeftEndBlock && pLeftMostBrg != null && pLeftMostBrg.Size < 1.75)
                {
                    pLeftUndersizedBearing = pLeftMostBrg;
                }
                if (bRightEndBlock && pRightMostBrg != null && pRightMostBrg.Size < 1.75)
                {
                    pRightUndersizedBearing = pRightMostBrg;
                }
            }
        }

        /// <summary>
        /// Get trimmable END block end diagonal, 470542,
        /// Extend diagonals would ignore extended parts and show warning on all extended diagonals
        /// </summary>
        /// <param name="truss"></param>
        /// <param name="pLeftEndDiagonal"></param>
        /// <param name="pRightEndDiagonal"></param>
        public void GetTrimmableEndBlockEndDiagonalWebs(LormeNix.Truss.Truss truss, out LormeNix.Pieces.Member pLeftEndDiagonal, out LormeNix.Pieces.Member pRightEndDiagonal)
        {
            pLeftEndDiagonal = null;
            pRightEndDiagonal = null;

            // RT truss specific
            bool trimLeft = false;
            bool trimRight = false;
            // Unlike IsTrimmableEndBlockTruss, this does not require a positive member length.
            if (truss.Defaults.Basics == null ||
                truss.Defaults.Basics.DetailBasics == null)
                return;
            TrimmableEnds trimEnds = truss.Defaults.Basics.DetailBasics.TrimEnds;
            if (trimEnds != null)
            {
                if (trimEnds.LeftEnd != null && IsTrimEndBrand2xBlock(trimEnds.LeftEnd.TrimmableEndBrand) &&
                    truss.Pieces.LeftTrimmableMember != null)
                {
                    trimLeft = true;
                }
                if (trimEnds.RightEnd != null && IsTrimEndBrand2xBlock(trimEnds.RightEnd.TrimmableEndBrand) &&
                    truss.Pieces.RightTrimmableMember != null)
                {
                    trimRight = true;
                }
            }

            if (trimLeft || trimRight)
            {
                // loop and try to find leftmost and rightmost diagonals
                for (LormeNix.Pieces.Member aMember = truss.Pieces.FirstTrussMember; aMember != null; aMember = aMember.NextMember)
                {
                    if (aMember.Exist && aMember.MemberType == MemberType.CutWebMember)
                    {
                        // it might be marginal but put in to be safe
                        if (Math.Abs(aMember.Angle - Math.PI / 2) > 0.001)
                        {
                            // 470542: for this warning, only look for web memebers without `type diag` info
                            // spec painted in "solid", diag member don't have many type
                            if (pLeftEndDiagonal == null && trimLeft)
                            {
                                pLeftEndDiagonal = aMember;
                            }
                            else if (trimLeft)
                            {
                                // Leftmost and rightmost are compared by the first polygon vertex,
                                // not by the true extent of the member.
                                if (aMember.Polygon[0].X < pLeftEndDiagonal.Polygon[0].X)
                                {
                                    pLeftEndDiagonal = aMember;
                                }
                            }

                            if (pRightEndDiagonal == null && trimRight)
                            {
                                pRightEndDiagonal = aMember;
                            }
                            else if (trimRight)
                            {
                                if (aMember.Polygon[0].X > pRightEndDiagonal.Polygon[0].X)
                                {
                                    pRightEndDiagonal = aMember;
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// answer the question - for an uber chord bearing, is this bearing's center physically over the chord (result: false) or 
        /// off of the chord (result: true)
        /// </summary>
        /// <param name="truss"></param>
        /// <returns></returns>
        public bool CheckHeelBearingChordDepth(LormeNix.Truss.Truss truss)
        {
            bool bIncorrect = false;
            // Assumes at least one bearing exists; with none, both results are null and the
            // property access below throws.
            Bearings.Bearing pLeftMostBrg = GetLeftmostBearing(truss);
            Bearings.Bearing pRightMostBrg = GetRightmostBearing(truss);

            // ! we don't actually need to check the bearings for top chord bearing
            if (!pLeftMostBrg.IsATopChordBearing)
            {
                // The test line is vertical at X plus the bearing size and runs from -999 to 999
                // in Y so it crosses any chord.
                float fBrgLeftEdge = pLeftMostBrg.Point.X + pLeftMostBrg.Size;
                LineSeg2D pBrgLeftEdgeLseg = new LineSeg2D(new Point2D(fBrgLeftEdge, -999f), new Point2D(fBrgLeftEdge, 999f));
                // 470330: bottom chord can be null for box truss
                Pieces.Member pLeftMostBottomChord = GetLeftMostBottomChord(truss);

                // The bearing is flagged when the line cuts through less than 0.75 of the chord
                // width. A missing chord, as in a box truss, is never flagged.
                if (pLeftMostBottomChord != null && LengthClippedByMember(pLeftMostBottomChord, pBrgLeftEdgeLseg) < (GetMemberWidth(pLeftMostBottomChord) * 0.75))
                {
                    bIncorrect = true;
                }
            }

            if (!pRightMostBrg.IsATopChordBearing)
            {
                // For the right end the line sits at X minus the bearing size.
                float fBrgRightEdge = pRightMostBrg.Point.X - pRightMostBrg.Size;
                LineSeg2D pBrgRightEdgeLseg = new LineSeg2D(new Point2D(fBrgRightEdge, -999f), new Point2D(fBrgRightEdge, 999f));
                // 470330: bottom chord can be null for box truss
                Pieces.Member pRightMostBottomChord = GetRightMostBottomChord(truss);

                if (pRightMostBottomChord != null && LengthClippedByMember(pRightMostBottomChord, pBrgRightEdgeLseg) < (GetMemberWidth(pRightMostBottomChord) * 0.75))
                {
                    bIncorrect = true;
                }
            }
            return bIncorrect;
        }

        /// <summary>
        /// Method to see if the LineSeg2D will intersect the member in two places (when clipped to the longer of the two
        /// 			IntersectionPoints left by the DoesLineSegIntersect2Dz method) and then return the portion of the input 
        /// 			seg that runs along the member (lengthOfMemberUnderLine)
        /// </summary>
        /// <param name="member"></param>
        /// <param name="seg"></param>
        /// <returns></returns>
        public float LengthClippedByMember(Pieces.Member member, LineSeg2D seg)
        {
            // MaxValue is returned when fewer than two crossings are found, so callers comparing
            // with "less than" do not flag that case.
            float fRetVal = float.MaxValue;
            List<Point2D> intersectionPoints = new List<Point2D>();

            for (int i = 0; i < member.Polygon.Count; i++)
            {
                int j;
                // The wrap back to vertex 0 closes the polygon.
                if (i < member.Polygon.Count - 1) j = i + 1; else j = 0;

                Point2D point = new Point2D();

                if (LineSeg2DUtils.DoesLsegIntersectLseg(out point,
                    new LineSeg2D(member.Polygon[i], member.Polygon[j]),
                    seg, Tolerance.SixteenthInch, false))
                {
                    intersectionPoints.Add(point);
                }
            }

            if (intersectionPoints.Count > 1)
            {
                for (int ii = 1; ii < intersectionPoints.Count; ii++)
                {
                    // The length is a Y difference measured from the first crossing. The last one
                    // that exceeds twice a sixteenth inch is kept, not the largest.
                    float tmp = Math.Abs(intersectionPoints[0].Y - intersectionPoints[ii].Y);
                    if (tmp > (Tolerance.SixteenthInch * 2))
                    {
                        fRetVal = tmp;
                    }
                }
            }

            return fRetVal;
        }


        /// <summary>
        /// Find the bottom chord that has the point (if any) with the smallest x value
        /// </summary>
        /// <returns></returns>
        public Pieces.Member GetLeftMostBottomChord(LormeNix.Truss.Truss truss)
        {
            Pieces.Member retval = null;
            float leftMostY = float.MaxValue;

            // Find the bottom chord that has the point (if any) with the smallest x value
            for (Pieces.Member aMember = truss.Pieces.FirstTrussMember; aMember != null; aMember = aMember.NextMember)
            {
                if (aMember.Exist && aMember.MemberType == MemberType.BottomChordMember)
                {
                    for (int jj = 0; jj < aMember.Polygon.Count(); jj++)
                    {
                        // The comparison is strict, so on equal X values the first chord in member
                        // order is kept.
                        if (aMember.Polygon[jj].x < leftMostY)
                        {
                            leftMostY = aMember.Polygon[jj].x;
                            retval = aMember;
                        }
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Find the bottom chord that has the point (if any) with the largest x value
        /// </summary>
        /// <returns></returns>
        public Pieces.Member GetRightMostBottomChord(LormeNix.Truss.Truss truss)
        {
            Pieces.Member retval = null;
            float rightMostY = float.MinValue;

            // Find the bottom chord that has the point (if any) with the largest x value
            for (Pieces.Member aMember = truss.Pieces.FirstTrussMember; aMember != null; aMember = aMember.NextMember)
            {
                if (aMember.Exist && aMember.MemberType == MemberType.BottomChordMember)
                {
                    for (int jj = 0; jj < aMember.Polygon.Count(); jj++)
                    {
                        // The comparison is strict, so on equal X values the first chord in member
                        // order is kept.
                        if (aMember.Polygon[jj].x > rightMostY)
                        {
                            rightMostY = aMember.Polygon[jj].x;
                            retval = aMember;
                        }
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Find the Bearing with the smallest x value
        /// </summary>
        /// <returns></returns>
        public static LormeNix.Bearings.Bearing GetLeftmostBearing(LormeNix.Truss.Truss truss)
        {
            LormeNix.Bearings.Bearing retval = null;

            // Ties on X keep the earlier bearing. An empty bearing list returns null.
            foreach (LormeNix.Bearings.Bearing aBrg in truss.Bearings)
            {
                if (retval == null)
                {
                    retval = aBrg;
                }
                else if (retval != null)
                {
                    if (aBrg.Point.X < retval.Point.X)
                    {
                        retval = aBrg;
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Find the Bearing with the largest x value
        /// </summary>
        /// <returns></returns>
        public static LormeNix.Bearings.Bearing GetRightmostBearing(LormeNix.Truss.Truss truss)
        {
            LormeNix.Bearings.Bearing retval = null;

            // Ties on X keep the earlier bearing. An empty bearing list returns null.
            foreach (LormeNix.Bearings.Bearing aBrg in truss.Bearings)
            {
                if (retval == null)
                {
                    retval = aBrg;
                }
                else if (retval != null)
                {
                    if (aBrg.Point.X > retval.Point.X)
                    {
                        retval = aBrg;
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Returns true if an existing structural member of the truss uses wood material whose condition starts with 'G' (green lumber)
        /// </summary>
        /// <returns></returns>
        public bool TrussHasGreenLumber(LormeNix.Truss.Truss truss)
        {
            bool bFoundGreen = false;

            for (Pieces.Member member = truss.Pieces.FirstTrussMember; member != null; member = member.NextMember)
            {
                // Polygons with fewer than three points are skipped, as are members that do not
                // exist or are not structural.
                if (member != null && member.Polygon.Count > 2 && member.Exist && member.IsStructural)
                {
                    IWoodMaterial aWoodMaterial = member.Material as IWoodMaterial;

                    // Only a condition that starts with 'G' counts, and the check is
                    // case-sensitive. A null Condition would throw here.
                    if (aWoodMaterial != null && aWoodMaterial.Condition.IndexOf('G') == 0)
                    {
                        bFoundGreen = true;
                        // Stops at the first green member found.
                        break;
                    }
                }
            }
            return bFoundGreen;
        }//end TrussHasGreenLumber
    } // end of class
} // end of namespace
