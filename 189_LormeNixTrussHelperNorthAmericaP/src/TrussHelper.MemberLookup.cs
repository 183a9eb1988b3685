/*
 * Answers geometry and member questions about a truss: its depth, the default width of a member,
 * which members sit at the far left or right, which joints carry top-chord bearings, which plies a
 * plate joint spans, and how materials group by member role. Many methods are thin pass-throughs
 * to MitreUtils or TrussHelperMemberUtils. The rest walk the truss's members as a linked list,
 * starting at FirstTrussMember and following NextMember, or scan the bearing and joint lists of
 * the design data. Nothing is kept between calls: each method works only from its arguments and
 * writes results to return values, out parameters, or the lists it is given.
 */
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;
using LormeNix.DesignData;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Utilities;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Truss;
using LormeNix.Pieces;
using LormeNix.Parts;
using LormeNix.Bearings;
using LormeNix.Analogs;
using LormeNix.Analogs.Analysis;
using LormeNix.Truss.Helpers;
using LormeNix.Truss.Helper.Interfaces;
using LormeNix.TrussBase;
using LormeNix.EntityTypes;
using LormeNix.Utilities.Units;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Defaults;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    using Bearing = LormeNix.Bearings.Bearing;
    public partial class TrussHelper : AlmedexTrussHelpers
    {
        public float GetTrussDepth(Truss.Truss pTrussObj)
        {
            // Depth is the Y of the highest top-chord point minus the Y of the lowest bottom-chord
            // point. For example, a peak at Y = 96 over a bottom chord at Y = 0 gives 96.
            Point2D? topChordPoint = TrussHelperMemberUtils.GetHighestTopChordPoint(pTrussObj);
            Point2D? bottomChordPoint = TrussHelperMemberUtils.GetLowestBottomChordPoint(pTrussObj);
            // If either chord has no point, for example in a truss without that chord, the depth
            // is reported as 0 rather than failing.
            if(!topChordPoint.HasValue || !bottomChordPoint.HasValue)
            {
                return 0;
            }
            return topChordPoint.Value.Y -  bottomChordPoint.Value.Y;
        }

        public float fGetDefaultWidth(Truss.Truss pTrussObj, EntityTypeMember fabmbr)
        {
            IMemberMaterial mat;

            mat = pTrussObj.Defaults.MaterialOptions.GetDefaultMaterial(fabmbr);
            // The material's default orientation flag picks which dimension counts as the width:
            // when it is false the material's Depth is returned, otherwise its Width.
            if (!pTrussObj.Defaults.MaterialOptions.GetDefaultOrientation(fabmbr))
            {
                return mat.Depth;
            }

            return mat.Width;
        }

        public bool IsMemberMitred(Member mp)
        {
            return MitreUtils.IsMemberMitred(mp);
        }

        public bool IsMitrePresent(Line ln)
        {
            return MitreUtils.IsMitrePresent(ln);
        }

        public bool IsLeftMitrePresent(Member mp, bool leftEnd, Line ln)
        {
            return MitreUtils.IsLeftMitrePresent(mp, leftEnd, ln);
        }

        public bool IsRightMitrePresent(Member mp, bool leftEnd, Line ln)
        {
            return MitreUtils.IsRightMitrePresent(mp, leftEnd, ln);
        }

        public bool IsMemberVertical(Member mp)
        {
            return MitreUtils.IsMemberVertical(mp);
        }

        /// <summary>
        /// Trims tcArray so that it starts at its leftmost point and ends at its rightmost point,
        /// moving the new end points into bcArray. Both lists are changed in place, and tcArray
        /// must not be empty because element 0 seeds the scan. Example: tcArray
        /// (0,10),(0,2),(10,20),(20,2),(20,10) gives nLeftPt = 1 and nRightPt = 3. (0,10) is
        /// dropped and (0,2) is inserted at the front of bcArray. Then (20,10) is dropped and
        /// (20,2) is appended to bcArray, leaving tcArray as (0,2),(10,20),(20,2).
        /// </summary>
        public void AdjustProfilePointsForLayinGables(List<Point2D> tcArray, List<Point2D> bcArray)
        {
            int nLeftPt = 0, nRightPt = 0;
            float fLeftX = tcArray[0].X, fRightX = tcArray[0].X;
            //determine the offset points of the gables
            for (int i = 0; i < tcArray.Count; i++)
            {
                // A point becomes the new left candidate only when it lies more than a sixteenth
                // of an inch further left, so tiny X jitter does not move the candidate.
                if (fLeftX - tcArray[i].X > Tolerance.SixteenthInch)
                {
                    nLeftPt = i;
                    fLeftX = tcArray[i].X;
                }
                else if (Tolerance.IsNearEqual(tcArray[i].X, fLeftX))
                {
                    // At the same X, within tolerance, the point that is more than a sixteenth of
                    // an inch lower replaces the current left candidate.
                    if (tcArray[nLeftPt].Y - tcArray[i].Y > Tolerance.SixteenthInch)
                    {
                        nLeftPt = i;
                        fLeftX = tcArray[i].X;
                    }
                }
                if (tcArray[i].X - fRightX > Tolerance.SixteenthInch)
                {
                    nRightPt = i;
                    fRightX = tcArray[i].X;
                }
                else if (Tolerance.IsNearEqual(tcArray[i].X, fRightX))
                {
                    // Among points at the same X on the right side, the lowest one is kept. This
                    // is the mirror of the left rule, which also keeps the lowest.
                    if (tcArray[nRightPt].Y - tcArray[i].Y > Tolerance.SixteenthInch)
                    {
                        nRightPt = i;
                        fRightX = tcArray[i].X;
                    }
                }
            }
            // remove all points above the leftmost and rightmost points
            while (nLeftPt > 0)
            {
                // After removing the front point, the point now at the front of tcArray, not the
                // removed one, is copied to the start of bcArray, so both outlines share that end
                // point.
                tcArray.RemoveAt(0);
                bcArray.Insert(0, tcArray[0]);
                nLeftPt--;
                // Each front removal shifts every later index down by one, so the right index has
                // to be decremented to keep pointing at the same point.
                nRightPt--;
            }
            while (nRightPt < tcArray.Count - 1)
            {
                tcArray.RemoveAt(tcArray.Count - 1);
                // As at the left end, the new last point of tcArray is appended to bcArray after
                // each trailing removal.
                bcArray.Insert(bcArray.Count, tcArray[tcArray.Count - 1]);
            }
        }

        public TopChordBearingJointInfo GetLeftTopChordBearingJointInfo(Truss.Truss truss)
        {
            // Returns the first joint in pJoint order that is a top-chord bearing and whose info
            // is flagged as the left one, or null when there is none.
            foreach(PJoint joint in truss.DesignDataBuilder.pJoint)
            {
                if(joint.IsTopChordBearing && joint.TopChordBearingJointInfo != null && (joint.TopChordBearingJointInfo as TopChordBearingJointInfo).IsLeftTopChordBearingJt)
                {
                    return joint.TopChordBearingJointInfo as TopChordBearingJointInfo;
                }
            }
            return null;
        }

        public TopChordBearingJointInfo GetRightTopChordBearingJointInfo(Truss.Truss truss)
        {
            foreach (PJoint joint in truss.DesignDataBuilder.pJoint)
            {
                if (joint.IsTopChordBearing && joint.TopChordBearingJointInfo != null)
                {
                    var vTopchordBearingJointInfo = joint.TopChordBearingJointInfo as TopChordBearingJointInfo;
                    if(vTopchordBearingJointInfo != null && vTopchordBearingJointInfo.IsRightTopChordBearingJt)
                    {
                        // Under Canadian engineering, a right top-chord bearing joint is accepted
                        // only if it has a ReactionJoint. Joints without one are skipped and the
                        // scan goes on to later joints.
                        if(!IsCanadianEngineering(truss) || vTopchordBearingJointInfo.ReactionJoint != null)
                        {
                            return vTopchordBearingJointInfo;
                        }  
                    }
                }
            }
            return null;
        }

        public bool HasATCTiePlateOnRightEnd(Truss.Truss truss)
        {
            List<PJoint> joints = truss.DesignDataBuilder.pJoint;
            for(int i=0; i<joints.Count; i++)
            {
                // All four tests must hold on the same joint: it has bearing info, it has the
                // stock tie-plate characteristic, it is the right top-chord bearing joint, and it
                // has the right-end tie-plate characteristic.
                if(joints[i].TopChordBearingJointInfo != null && joints[i].HasCharacteristic(JointCharacteristics.TCBearingPosnStockTiePlate) && (joints[i].TopChordBearingJointInfo as TopChordBearingJointInfo).IsRightTopChordBearingJt && joints[i].HasCharacteristic(JointCharacteristics.TCBearingStockTiePlateOnRightEnd))
                {
                    return true;
                }
            }
            return false;
        }

        public void GetLeftRightTCBrngGap(Truss.Truss truss, out float leftTCBrngGap, out float rightTCBrngGap)
        {
            Bearing pcLeftTCBearing, pcRightTCBearing;
            GetLeftRightTCBrng(truss, out pcLeftTCBearing, out pcRightTCBearing);

            // -1 marks an end with no top-chord bearing, so callers can tell that case apart from
            // a real gap of 0.
            leftTCBrngGap = pcLeftTCBearing != null ? pcLeftTCBearing.TopChordGap : -1.0f;
            rightTCBrngGap = pcRightTCBearing != null ? pcRightTCBearing.TopChordGap : -1.0f;
        }

        public void GetLeftRightTCBrng(Truss.Truss truss, out Bearing leftTCBrng, out Bearing rightTCBrng)
        {
            leftTCBrng = null;
            rightTCBrng = null;
            // The loop never breaks, so if several top-chord bearings share an end zone, the last
            // one in truss.Bearings is the one returned.
            foreach (Bearing bearing in truss.Bearings)
            {
                if (bearing.TrussZone == TrussZone.LeftEndZone && bearing.IsATopChordBearing)
                {
                    leftTCBrng = bearing;
                }

                if (bearing.TrussZone == TrussZone.RightEndZone && bearing.IsATopChordBearing)
                {
                    rightTCBrng = bearing;
                }
            }
        }

        /// <summary>
        /// Picks one member among those passing the filter, using
        /// TrussHelperMemberUtils.CompareMembers. iSide 0 uses compare mode 1, and any other value
        /// uses mode 2. The first matching member is the starting candidate, and a later one
        /// replaces it only when the compare returns 1, so a tie keeps the earlier member. The
        /// result is null when the truss has no member collection or no member passes.
        /// </summary>
        public Member GetLeftRightMember(Truss.Truss truss, Func<Member, bool> FilterThisMember, int iSide)
        {
            if (truss.Pieces.Members == null)
            {
                return null;
            }
            Member mp;
            Member selectedMember = null;
            int compareMode = iSide == 0 ? 1 : 2;
            for (mp = truss.Pieces.Members.FirstTrussMember; mp != null; mp = mp.NextMember)
            {
                if (mp.Exist && FilterThisMember(mp))
                {
                    if (selectedMember != null)
                    {
                        if (TrussHelperMemberUtils.CompareMembers(mp, selectedMember, compareMode) == 1)
                        {
                            selectedMember = mp;
                        }
                    }
                    else
                    {
                        selectedMember = mp;
                    }
                }
            }
            return selectedMember;
        }

        public override LormeNix.FabricatedItems.IMember GetLeftMostTopChordMember(ITruss truss)
        {
            Truss.Truss truss2 = truss as Truss.Truss;
            if (truss2 != null)
            {
                // A truss that is not a Truss.Truss gets null. Side 0 selects with compare mode 1,
                // and side 1 (in the right-most variant) with mode 2.
                return this.GetLeftRightMember(truss2, new Func<Member, bool>(IsTopChordMember), 0);
            }
            return null;
        }

        public override LormeNix.FabricatedItems.IMember GetRightMostTopChordMember(ITruss truss)
        {
            Truss.Truss truss2 = truss as Truss.Truss;
            if (truss2 != null)
            {
                return this.GetLeftRightMember(truss2, new Func<Member, bool>(IsTopChordMember), 1);
            }
            return null;
        }

        private bool IsTopChordMember(Member mp)
        {
            // Only members that exist, have a polygon of more than two points, are of type
            // TOP_CHORD and are not vertical count here. Vertical top-chord pieces are handled
            // with the webs in IsWebOrTopChrdVerticalMember.
            return (mp.Exist && ((mp.Polygon.Count > 2) && ((mp.MemberType == MemberType.TOP_CHORD) && !this.IsMemberVertical(mp))));
        }

        public Member GetLeftMostWebMember(Truss.Truss truss)
        {
            return GetLeftRightWebMember(truss, 0);
        }

        public Member GetRightMostWebMember(Truss.Truss truss)
        {
            return GetLeftRightWebMember(truss, 1);
        }

        /// <summary>
        /// Looks at both top chrd and web members where the top chords have to be vertical for consideration
        /// </summary>
        /// <param name="truss"></param>
        /// <param name="iSide"></param>
        /// <returns></returns>
        private Member GetLeftRightWebMember(Truss.Truss truss, int iSide)
        {
            // Both the left and right helpers above pass 0 or 1 here, which GetLeftRightMember
            // turns into compare mode 1 or 2.
            return GetLeftRightMember(truss, IsWebOrTopChrdVerticalMember, iSide);
        }

        private bool IsWebOrTopChrdVerticalMember(Member mp)
        {
            return (mp.Exist && mp.Polygon.Count > 2 && (
                (mp.MemberType == MemberType.WEB || (mp.MemberType == MemberType.TOP_CHORD && IsMemberVertical(mp)))
            ));
        }

        public Member GetLeftMostDiagWebMember(Truss.Truss truss)
        {
            // The filter accepts only members of type WEB, unlike GetLeftRightWebMember, which
            // also accepts vertical top-chord pieces.
            return GetLeftRightMember(truss, IsWebMember, 0);
        }

        public Member GetRightMostDiagWebMember(Truss.Truss truss)
        {
            return GetLeftRightMember(truss, IsWebMember, 1);
        }

        private bool IsWebMember(Member mp)
        {
            return (mp.Exist && mp.Polygon.Count > 2 && mp.MemberType == MemberType.WEB);
        }

        /// <summary>
        /// Goes through all top chrds, bottom chords and webs and triggers the passed action.
        /// If the condition goes false then it returns false immediately.  If all members 
        /// satisfy the condition then it returns true.
        /// </summary>
        /// <param name="truss"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool DoesAllBottomTopAndWebMemberSatisfyCondn(Truss.Truss truss, Func<Member, bool> condition)
        {
            for (Member mp = truss.Pieces.Members.FirstTrussMember; mp != null; mp = mp.NextMember)
            {
                // Members that do not exist, and member types other than top chord, bottom chord
                // and web, are never given to the condition. A truss with no such members
                // therefore yields true.
                if (mp.Exist && (mp.MemberType == MemberType.TOP_CHORD || mp.MemberType == MemberType.BOTTOM_CHORD || mp.MemberType == MemberType.WEB))
                {
                    if (!(condition(mp)))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public bool IsMemberVerticalEx(Member mp)
        {
            return MitreUtils.IsMemberVerticalEx(mp);
        }

        public bool IsMemberHorizontal(Member mp)
        {
            // A null member is not horizontal. Otherwise the test is whether the A value of the
            // member's top nodal line is zero within tolerance.
            return (mp != null && Tolerance.IsNearEqual(mp.MLine[LineLocn.TOP_NODAL].ln.A, 0.0));
        }

        public int GetMitreYCoord(Member mp, Polygon2D polygon, float x0, float xl, out float[] y, bool clockwise)
        {
            return MitreUtils.GetMitreYCoord(mp, polygon, x0, xl, out y, clockwise);
        }

        public void ClearMitre(Line ln)
        {
            MitreUtils.ClearMitre(ln);
        }

        public void ParseMemberLabel(string memberLabelAndLocation, out string memberLabel, out LineLocn whichLine)
        {
            TrussHelperMemberUtils.ParseMemberLabel(memberLabelAndLocation, out memberLabel, out whichLine);
        }

        public Member GetSplicedMember(Truss.Truss truss, string label)
        {
            return TrussHelperMemberUtils.GetSplicedMember(truss, label);
        }

        public Member GetMember(Truss.Truss truss, string lineLabel)
        {
            return TrussHelperMemberUtils.GetMember(truss, lineLabel, false);
        }

        public Member GetMember(Truss.Truss truss, string lineLabel, bool alsoLookAtExternalLabel)
        {
            return TrussHelperMemberUtils.GetMember(truss, lineLabel, alsoLookAtExternalLabel);
        }

        public Member GetNextToOutmostVerticalMember(Truss.Truss truss, Member excludedMember, string side)
        {
            return TrussHelperMemberUtils.GetNextToOutmostVerticalMember(truss, excludedMember, side);
        }

        public Member GetOutmostVerticalMember(Truss.Truss truss, string side)
        {
            return TrussHelperMemberUtils.GetOutmostVerticalMember(truss, side);
        }

        public MLine GetLine(Truss.Truss truss, string memberLabelAndLocation)
        {
            return TrussHelperMemberUtils.GetLine(truss, memberLabelAndLocation);
        }

        public void GetMinMax(Truss.Truss truss, bool adjustForStubs, ref Point2D fptMin, ref Point2D fptMax)
        {
            // Always passes true as the second argument. Because the helper fills fptMin and
            // fptMax as out parameters, the values the caller passes in are never read, only
            // overwritten.
            TrussHelperMemberUtils.GetMinMax(truss, true, adjustForStubs, out fptMin, out fptMax);
        }

        public float GetMemberLength(Member member)
        {
            return TrussHelperMemberUtils.GetMemberLength(member);
        }

        public float GetMemberDensity(Member member)
        {
            return TrussHelperMemberUtils.GetMemberDensity(member);
        }

        public float GetTrimmableDataLength(TrimmableEnds pcTrimEnds, int iWhichEnd)
        {
            return TrussHelperMemberUtils.GetTrimmableDataLength(pcTrimEnds, iWhichEnd);
        }

        public float GetTrimmableDataWidth(TrimmableEnds pcTrimEnds, int iWhichEnd)
        {
            return TrussHelperMemberUtils.GetTrimmableDataWidth(pcTrimEnds, iWhichEnd);
        }

        public float GetTrimmableDataThickness(TrimmableEnds pcTrimEnds, int iWhichEnd)
        {
            return TrussHelperMemberUtils.GetTrimmableDataThickness(pcTrimEnds, iWhichEnd);
        }

        public bool IsFiller(Member mp)
        {
            return TrussHelperMemberUtils.IsFiller(mp);
        }

        /// <summary>
        /// fix no of plies if there are filler members of capacity less than one 
        /// (thereby total capacity on that position sometimes becomes less than one). consider 
        /// structural members of the joint to do this
        /// </summary>
        public List<int> FindPliesOfPlate(Truss.Truss truss, int iPJointIndex)
        {
            PJoint pJoint;
            Member mp;
            List<int> vPlyList = new List<int>();
            // Whenever the result would be empty, [1] is returned. That covers missing design data
            // and an index at or beyond the joint count.
            TrussDesignData trussDesignInfo = truss.DesignDataBuilder;

            if (trussDesignInfo != null)
            {
                List<PJoint> pJoints = trussDesignInfo.pJoint;
                if (iPJointIndex < pJoints.Count())
                {				// valid Index passed
                    pJoint = pJoints[iPJointIndex];
                    int iNoOfStructuralMbrs = 0;
                    bool fillerFlag = false;
                    bool isAllMembersPlaced = true;
                    int iNoOfPlies = truss.Defaults.Basics.Plies;
                    for (int iMbrCnt = 0; iMbrCnt < pJoint.NumOfMembers; iMbrCnt++)
                    {
                        // Members checked before the first unplaced one have already added any
                        // filler plies, so the ply list can hold both those plies and the joint's
                        // vZOrder entries.
                        if (pJoint.member[iMbrCnt].pJntmem == null)
                        {
                            // not all members are placed at this joint: fall back to the plies of the joint
                            isAllMembersPlaced = false;
                            break;
                        }
                        mp = pJoint.member[iMbrCnt].pJntmem.mtp;
                        bool bGabableStud = false;
                        if (mp.IsWoodMember)
                        {
                            bGabableStud = (mp as WoodMember).GableStud;
                        }
                        if (mp.Exist)
                        {
                            if (mp.IsStructural)
                            {
                                iNoOfStructuralMbrs++;
                            }
                            // Only the first character of the label is compared, so any label
                            // starting with 'F' marks a filler, as does a wood member flagged as a
                            // gable stud.
                            if (string.Compare(mp.Label, 0, "FA", 0, 1) == 0 || bGabableStud)
                            {
                                fillerFlag = true;

                                List<int> FillerPlies = GetMemberPlies(truss, mp);
                                for (int iPly = 0; iPly < FillerPlies.Count; iPly++)
                                {
                                    // Filler plies are kept free of duplicates, but the vZOrder
                                    // entries added below are appended without that check.
                                    if (!vPlyList.Contains(FillerPlies[iPly]))
                                    {
                                        vPlyList.Add(FillerPlies[iPly]);
                                    }
                                }
                            }
                        }
                    }
                    if (!isAllMembersPlaced)
                    {
                        for (int iPly = 0; iPly < pJoint.vZOrder.Count; iPly++)
                        {
                            vPlyList.Add(pJoint.vZOrder[iPly]);
                        }
                    }

                    // The joint gets every ply from 1 to the default ply count in two cases: all
                    // members were placed and there is either no filler or at least two structural
                    // members, or placement stopped early and the joint has no vZOrder. Example
                    // with 3 plies: one structural member plus a filler on ply 2 keeps [2], while
                    // two structural members give [1,2,3].
                    if ((isAllMembersPlaced && (!fillerFlag || iNoOfStructuralMbrs >= 2)) || (!isAllMembersPlaced && (pJoint.vZOrder.Count == 0)))
                    {
                        vPlyList.Clear();
                        for (int count = 1; count <= iNoOfPlies; count++)
                        {
                            vPlyList.Add(count);
                        }
                    }
                }
            }

            if (vPlyList.Count == 0)
            {
                vPlyList.Add(1);
            }
            return vPlyList;
        }

        public void GetCommonMaterialsFlag(LormeNix.TrussBase.ITruss truss, out bool bTopFlat, out bool bBotFlat, out bool bWebFlat, out bool bOtherFlat)
        {
            bTopFlat = false; bBotFlat = false; bWebFlat = false; bOtherFlat = false;
            int
                i,
                j,
                k,
                m,
                iLlTop = 0,
                iLlBot = 0,
                iLlWeb = 0,
                iLlOther = 0;

            Member mpt1, mpt2;
            IList<IMaterial> pcMaterials1 = new List<IMaterial>();
            bool bPassed;

            // A direct cast is used, so a truss that is not a Truss.Truss throws
            // InvalidCastException here.
            var trussPtr = (Truss.Truss)truss;

            // For each distinct material, by reference, among included members that are not scab
            // repairs, this counts the members of each role that use it. For each role, the flag
            // is set from the IsOnFlat of the first member using the material with the highest
            // count.
            for (mpt1 = trussPtr.Pieces.FirstTrussMember; mpt1 != null; mpt1 = (Member)mpt1.NextMember)
            {
                if (IsMemberMaterialIncluded(mpt1, MaterialInclusionFlags.None))
                {
                    WoodMember wm = mpt1 as WoodMember;
                    if (wm != null && wm.IsScabRepair)
                        continue;

                    IMaterial mat = mpt1.Material;
                    bPassed = false;
                    for (i = 0; i < pcMaterials1.Count; i++)
                    {
                        // The == comparison on the IMaterial interface is a reference comparison,
                        // so two equal-valued but separate material objects count as different
                        // materials.
                        if (mat == pcMaterials1[i])
                        {
                            bPassed = true;
                            break;
                        }
                    }
                    if (!bPassed)
                    {
                        pcMaterials1.Add(mpt1.Material);
                        // i is reused here: it was the index of the search loop and now becomes
                        // the counter for other roles. j counts webs and vertical top chords, k
                        // counts sloped top chords, and m counts bottom chords.
                        j = k = m = i = 0;
                        // The count starts at mpt1 itself, so members earlier in the list are not
                        // counted. This inner pass does not apply IsMemberMaterialIncluded or the
                        // scab-repair skip; it filters only by polygon size, Posi members and
                        // material.
                        for (mpt2 = mpt1; mpt2 != null; mpt2 = (Member)mpt2.NextMember)
                        {
                            if (mpt2.Polygon.Count < 4 || mpt2.IsPosiMember || mpt1.Material != mpt2.Material)
                            {
                                continue;
                            }
                            switch (mpt2.MemberType)
                            {
                                case MemberType.BOTTOM_CHORD:
                                    m++;
                                    break;
                                case MemberType.TOP_CHORD:
                                    if (!IsMemberVertical(mpt2))
                                        k++;
                                    else
                                        j++;
                                    break;
                                case MemberType.WEB:
                                    j++;
                                    break;
                                case MemberType.CRIPPLE:
                                case MemberType.SCAB:
                                case MemberType.BLOCKING:
                                case MemberType.SILL:
                                case MemberType.SPLICE:
                                case MemberType.AUXILARY_MEMBER:
                                case MemberType.APPLIED_MEMBER:
                                case MemberType.REDWOOD:
                                case MemberType.PURLIN:
                                case MemberType.RETURN_TRUSS_ADJ_MBR:
                                    // These types do not count toward any role, so they never
                                    // affect the flags.
                                    break;
                                case MemberType.LADDER_BRACE:
                                case MemberType.REDUNDANT_LADDER_BRACE:
                                    if (trussPtr.Defaults.GeneralSettings.TrussApplicationType == TrussApplicationType.Floor)
                                    {
                                        if (mpt2.MemberType == MemberType.LADDER_BRACE || mpt2.MemberType == MemberType.REDUNDANT_LADDER_BRACE)
                                        {
                                            // In a floor truss, a ladder brace whose internal
                                            // label starts with "EL" or "ER" counts as a web.
                                            // Every other ladder brace counts as other.
                                            if (string.Compare(mpt2.InternalLabel, 0, "EL", 0, 2) == 0 ||
                                                string.Compare(mpt2.InternalLabel, 0, "ER", 0, 2) == 0)
                                            {
                                                j++;
                                                break;
                                            }
                                        }
                                    }
                                    i++;
                                    break;
                                default:
                                    i++;//other
                                    break;
                            }
                        }

                        // The comparison is strict, so when two materials have the same top-chord
                        // count, the material met first keeps the flag.
                        if (k > iLlTop)
                        {
                            bTopFlat = mpt1.IsOnFlat;
                            iLlTop = k;
                        }
                        if (m > iLlBot)
                        {
                            bBotFlat = mpt1.IsOnFlat;
                            iLlBot = m;
                        }
                        if (j > iLlWeb)
                        {
                            bWebFlat = mpt1.IsOnFlat;
                            iLlWeb = j;
                        }
                        if (i > iLlOther)
                        {
                            bOtherFlat = mpt1.IsOnFlat;
                            iLlOther = i;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sorts each included member into one of the lumber lists of ws by role, using the same
        /// role rules as GetCommonMaterialsFlag. Members whose material is not that list's common
        /// material are added to its exception list.
        /// </summary>
        public void GetMemberMatExceptions(LormeNix.TrussBase.ITruss truss, WoodStatus ws)
        {
            Member mpt;
            LumberList pLL;
            Truss.Truss trussPtr = (Truss.Truss)truss;

            for (mpt = trussPtr.Pieces.FirstTrussMember; mpt != null; mpt = (Member)mpt.NextMember)
            {
                if (IsMemberMaterialIncluded(mpt, MaterialInclusionFlags.OnZeroLayer))
                {
                    switch (mpt.MemberType)
                    {
                        case MemberType.TOP_CHORD:
                            // This break leaves the whole switch, so a sloped top chord uses
                            // LlTop. A vertical top chord falls through to LlWeb.
                            if (!IsMemberVertical(mpt))
                            {
                                pLL = ws.LlTop;
                                break;
                            }
                            pLL = ws.LlWeb;
                            break;
                        case MemberType.BOTTOM_CHORD:
                            pLL = ws.LlBot;
                            break;
                        case MemberType.WEB:
                            pLL = ws.LlWeb;
                            break;

                        case MemberType.SPLICE:
                        case MemberType.APPLIED_MEMBER:
                        case MemberType.REDWOOD:
                        case MemberType.PURLIN:
                        case MemberType.CANTILEVER:
                            // Members of these types are not checked against any lumber list;
                            // continue moves straight to the next member.
                            continue;

                        case MemberType.LADDER_BRACE:
                        case MemberType.REDUNDANT_LADDER_BRACE:
                            {
                                if (trussPtr.Defaults.GeneralSettings.TrussApplicationType == TrussApplicationType.Floor)
                                {
                                    if (mpt.MemberType == MemberType.LADDER_BRACE || mpt.MemberType == MemberType.REDUNDANT_LADDER_BRACE)
                                    {
                                        if (string.Compare(mpt.InternalLabel, 0, "EL", 0, 2) == 0 ||
                                            string.Compare(mpt.InternalLabel, 0, "ER", 0, 2) == 0)
                                        {
                                            pLL = ws.LlWeb;
                                            break;
                                        }
                                    }
                                }
                                pLL = ws.LlOther;
                                break;
                            }
                        default:
                            pLL = ws.LlOther;
                            break;
                    }

                    // A role without a lumber list is skipped. Nothing checks for duplicates in
                    // MpExceptions, so a member whose material differs from its list's common
                    // material is simply added.
                    if (pLL != null && pLL.PCommonMat != mpt.Material)
                    {
                        pLL.MpExceptions.Add(mpt);
                    }
                }
            }
        }
    }
}
