/*
 * Sorts the members meeting at a truss joint that rests on a top chord bearing into lists, and
 * derives from those lists and from the bearing's geometry a joint detail type plus sizes, gaps,
 * zones and side flags. Each static factory builds a CA or US subclass and then calls
 * InitializeBearingData, finds or keeps the bearing, collects the top chords crossing the bearing
 * centre, sets the reaction joint and prunes members lying beyond the bearing edge. A factory
 * returns null when no bearing or reaction joint is found, or when the reaction joint lies outside
 * the bearing edge on the requested side; one overload checks that edge only when checkSide is
 * set. After construction, every property reads only the stored bearing, lists and flags, so
 * JointDetailType and the properties built on it see the pruned lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.BuildingCode.Interfaces;
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;
using LormeNix.Geometry.Utilities;
using LormeNix.Truss.PluginInterfaces;
using LormeNix.Truss;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    /// <summary>
    /// Instances are only usable after a factory has run its steps in order, because the member
    /// lists stay null until InitializeBearingData creates them and several properties read them
    /// without null checks.
    /// </summary>
    [Serializable]
    public abstract class TopChordBearingJointInfo : ITopChordBearingJointInfo, ICloneable, ISerializable
    {

        #region Members
        // use for locating reactions
        protected LormeNix.Bearings.Bearing _bearing;

        // use for determine how many members interface the top chord
        protected DesignData.PJoint _pJointPlatedJoint;
        /// <summary>
        /// Analysis joint the instance is built around; the constructor sets it, and
        /// InitializeBearingData reads its mpArray and fpt, so it must not be null when that method
        /// runs.
        /// </summary>
        protected Analogs.Analysis.EngrJoint _platedJoint;
        /// <summary>
        /// Stored as passed to the constructor and exposed through TrussHeight; no logic in this
        /// class reads it.
        /// </summary>
        protected float _trussHeight;
        /// <summary>
        /// Joint returned by JntReactions in SetReactionJoint; it stays null until that call, and
        /// each factory treats null here as failure.
        /// </summary>
        protected Analogs.Analysis.EngrJoint _reactionJoint;

        /// <summary>
        /// Top chords through the joint with an angle within 0.01 of zero; together with
        /// nonHorzTopChrdThruJt this decides whether JointDetailType can be anything other than
        /// eNotTBG.
        /// </summary>
        protected List<Pieces.Member> horzTopChordThruJt;
        /// <summary>
        /// Non-vertical top chords through the joint whose angle is not near zero.
        /// </summary>
        protected List<Pieces.Member> nonHorzTopChrdThruJt;
        /// <summary>
        /// Diagonal (non-vertical) webs through the joint; NoDiagWebs, WebMember, IsDoublePosi and
        /// the detail type all start from this list.
        /// </summary>
        protected List<Pieces.Member> nonEndVertWebsThruJt;
        /// <summary>
        /// Webs found at the far end of an end vertical, filled only when the joint has no diagonal
        /// webs of its own.
        /// </summary>
        protected List<Pieces.Member> nonEndVertSupportingWebs;
        /// <summary>
        /// Vertical members through the joint: vertical top chords, and vertical webs whose end
        /// joints touch a bottom chord.
        /// </summary>
        protected List<Pieces.Member> endVertWebsThruJt;
        protected List<Pieces.Member> bottomChordsThruJt;
        /// <summary>
        /// Block members, plus vertical webs with no bottom chord at either end.
        /// </summary>
        protected List<Pieces.Member> blockMemberThruJt;
        /// <summary>
        /// Top chord extensions that FindBearing matched to a bearing snapped to a bottom chord; a
        /// non-empty list makes JointDetailType return eTrimEndMember before any other test.
        /// </summary>
        protected List<Pieces.Member> trimEndMembers;

        /// <summary>
        /// Starts true in InitializeBearingData and becomes false as soon as any classified member
        /// reports IsPosiMember.
        /// </summary>
        protected bool areAllMembersThruJtMadeOfLumber;
        /// <summary>
        /// Starts true and becomes false when any classified member is not on flat; it selects
        /// which of the two detail type branches is used.
        /// </summary>
        protected bool areAllMembersThruJtOnFlat;

        /// <summary>
        /// Side passed to the factory; it picks the direction of pruning, of the bearing search and
        /// of the gap measurement.
        /// </summary>
        protected bool isLeftSide;

        /// <summary>
        /// Excluded from serialization by the attribute; it is reached only through
        /// TCBearingResults and is shared by reference in Copy.
        /// </summary>
        [NonSerialized]
        protected DesignData.TCBResult _tcBearingResults;
        /// <summary>
        /// Top chords whose outline has points on both sides of the bearing centre X; it is filled
        /// before pruning and PruneLeftRightMembers leaves it untouched.
        /// </summary>
        protected List<Pieces.Member> topChordJointsThruBearing;
        #endregion

        #region Abstract Methods
        /// <summary>
        /// Concrete CA and US subclasses supply these checks; IsTopChordBearingJoint is also
        /// consulted by IsInternalTopChordBearingJoint.
        /// </summary>
        public abstract object Clone();
        public abstract bool IsTopChordBearingJoint();
        public abstract bool IsLumberOnFlat { get; }
        public abstract bool IsTiePlateRequired();
        public abstract float[] GetMinimumPlateSize();
        public abstract float[] GetMinimumTiePlateSize();
        public abstract List<ITopChordBearingJointError> GetJointErrors(float actualReaction);
        #endregion

        /// <summary>
        /// Empty constructor for when serialization data is being set
        /// </summary>
        protected TopChordBearingJointInfo()
        {

        }

        #region Constructors
        /// <summary>
        /// Stores the inputs only; the member lists stay null here and are created by
        /// InitializeBearingData, which every factory calls next.
        /// </summary>
        protected TopChordBearingJointInfo(LormeNix.Analogs.Analysis.EngrJoint pJoint, LormeNix.Bearings.Bearing bearing, float trussHeight)
        {
            _bearing = bearing;
            _trussHeight = trussHeight;
            _platedJoint = pJoint;
            // Results and reaction joint start empty; the reaction joint is filled by
            // SetReactionJoint and the results only through the TCBearingResults setter.
            _tcBearingResults = null;
            _reactionJoint = null;
        }
        #endregion
 
        /// <summary>
        /// Factory method for creating top chord bearing joint info items
        /// </summary>
        /// <param name="truss">truss</param>
        /// <param name="pJoint">plated joint defining the joint</param>
        /// <param name="bearing">starting bearing (may be null)</param>
        /// <param name="trussHeight">full height of the truss</param>
        /// <param name="isCanadian">is it canadian or not</param>
        /// <param name="isLeftSide">is it the left side</param>
        public static TopChordBearingJointInfo CreateTopChordBearingJointInfo(Truss.Truss truss, LormeNix.DesignData.PJoint pJoint, Bearings.Bearing bearing, float trussHeight, bool isCanadian, bool isLeftSide)
        {
            // A null design joint yields no info, before pJptr would be dereferenced below.
            if (pJoint == null)
                return null;

            TopChordBearingJointInfo info;
            if (isCanadian)
                info = TopChordBearingJointInfoCA.CreateTopChordBearingJointInfoCA(pJoint.pJptr, bearing, trussHeight);
            else
                info = TopChordBearingJointInfoUS.CreateTopChordBearingJointInfoUS(pJoint.pJptr, bearing, trussHeight);

            // Must run before any later step, because it creates the lists that
            // SetTopChordJointsThroughBearing, PruneLeftRightMembers and the BearingCenter check
            // use; with a null bearing argument it takes the first bearing recorded on the joint's
            // brgInfo.
            info.InitializeBearingData(isLeftSide, pJoint, truss.AnalysisModel);
            if (info.Bearing == null)
                return null;

            // Run before pruning, so the crossing test sees every top chord found at the joint.
            info.SetTopChordJointsThroughBearing();
            info.SetReactionJoint(truss);
            if (info._reactionJoint == null)
                return null;

            // For the left side the reaction joint must not lie left of the bearing's left edge:
            // with bearing centre X 20 and Size 4 the edge is 18, so a reaction joint at X 17
            // returns null while one at 18.5 passes.
            if (isLeftSide)
            {
                if (info._reactionJoint.fpt.X < info.BearingCenter.X - info.Bearing.Size / 2)
                    return null;
            }
            // Mirror of the left test: with centre 20 and Size 4 the right edge is 22, and a
            // reaction joint beyond X 22 returns null.
            if (!isLeftSide)
            {
                if (info._reactionJoint.fpt.X > info.BearingCenter.X + info.Bearing.Size / 2)
                    return null;
            }
            // Pruning is last, so every earlier step, including FindBearing's trim end search,
            // works on the unpruned lists.
            info.PruneLeftRightMembers(isLeftSide);

            return info;
        }

        /// <summary>
        /// Builds from an analysis joint instead of a design joint; the bearing is always searched
        /// for with FindBearing, and the edge test runs only when checkSide is set.
        /// </summary>
        public static TopChordBearingJointInfo CreateTopChordBearingJointInfo(Truss.Truss truss, Analogs.Analysis.EngrJoint joint,  float trussHeight, bool isCanadian, bool isLeftSide, bool checkSide, bool jumpToNearestPhysicalJoint)
        {
            if (joint == null)
                return null;

            // look for physical joint if joint is a fictitious and jumpToNearestPhysicalJoint is true.
            Analogs.Analysis.EngrJoint workingJoint;
            // When jumping, FindPlatedJoint either keeps the joint (if it is physical with a
            // non-vertical top chord) or picks a physical neighbour, and no info is made if
            // neither qualifies.
            if (jumpToNearestPhysicalJoint)
            {
                workingJoint = FindPlatedJoint(truss, joint, isLeftSide);
                if (workingJoint == null)
                    return null;
            }
            else
                workingJoint = joint;

            TopChordBearingJointInfo info;
            // List.Find returns null when no design joint points at workingJoint, so pJoint can be
            // null here; it is only stored by InitializeBearingData.
            LormeNix.DesignData.PJoint pJoint = truss.DesignDataBuilder.pJoint.Find(jnt => jnt.pJptr == workingJoint);
            if (isCanadian)
                info = TopChordBearingJointInfoCA.CreateTopChordBearingJointInfoCA(workingJoint, null, trussHeight);
            else
                info = TopChordBearingJointInfoUS.CreateTopChordBearingJointInfoUS(workingJoint, null, trussHeight);

            info.InitializeBearingData(isLeftSide, pJoint, truss.AnalysisModel);
            // Overwrites whatever bearing InitializeBearingData took from brgInfo, so the searched
            // bearing always wins; InitializeBearingData must come first because FindBearing may
            // add to trimEndMembers.
            info._bearing = info.FindBearing(truss, info._platedJoint, isLeftSide);
            if (info.Bearing == null)
                return null;

            info.SetTopChordJointsThroughBearing();
            info.SetReactionJoint(truss);
            if (info._reactionJoint == null)
                return null;

            if (checkSide)
            {
                if (isLeftSide)
                {
                    if (info._reactionJoint.fpt.X < info.BearingCenter.X - info.Bearing.Size / 2)
                        return null;
                }
                if (!isLeftSide)
                {
                    if (info._reactionJoint.fpt.X > info.BearingCenter.X + info.Bearing.Size / 2)
                        return null;
                }
            }
            info.PruneLeftRightMembers(isLeftSide);

            return info;
        }

        /// <summary>
        /// Same steps as the overload above without the physical joint jump, and the edge test
        /// always runs; the bearing is always found through FindBearing.
        /// </summary>
        public static TopChordBearingJointInfo CreateTopChordBearingJointInfo(Truss.Truss truss, LormeNix.DesignData.PJoint pJoint, float trussHeight, bool isCanadian, bool isLeftSide)
        {
            if (pJoint == null)
                return null;

            TopChordBearingJointInfo info;
            if (isCanadian)
                info = TopChordBearingJointInfoCA.CreateTopChordBearingJointInfoCA(pJoint.pJptr, null, trussHeight);
            else
                info = TopChordBearingJointInfoUS.CreateTopChordBearingJointInfoUS(pJoint.pJptr, null, trussHeight);

            info.InitializeBearingData(isLeftSide, pJoint, truss.AnalysisModel);
            info._bearing = info.FindBearing(truss, info._platedJoint, isLeftSide);
            if (info.Bearing == null)
                return null;

            info.SetTopChordJointsThroughBearing();
            info.SetReactionJoint(truss);
            if (info._reactionJoint == null)
                return null;

            if (isLeftSide)
            {
                if (info._reactionJoint.fpt.X < info.BearingCenter.X - info.Bearing.Size / 2)
                    return null;
            }
            if (!isLeftSide)
            {
                if (info._reactionJoint.fpt.X > info.BearingCenter.X + info.Bearing.Size / 2)
                    return null;
            }
            info.PruneLeftRightMembers(isLeftSide);

            return info;
        }

        /// <summary>
        /// Looks at every panel of every chord in the analysis model and, for each panel that ends
        /// at platedJoint, takes the joint at its other end. That joint is added to
        /// connectedFictJoints when it is fictitious, not yet listed and on the requested side, and
        /// to potentialJoints when it carries bearing info and is on the requested side.
        /// potentialJoints has no duplicate check, so a joint reached twice is listed twice.
        /// </summary>
        private static void FindConnectedJoints(Truss.Truss truss, Analogs.Analysis.EngrJoint platedJoint, List<Analogs.Analysis.EngrJoint> potentialJoints, List<Analogs.Analysis.EngrJoint> connectedFictJoints, bool isLeftSide)
        {
            // The starting joint itself is a candidate first when it carries a bearing, so a
            // bearing on the plated joint is tried before any neighbour's.
            if (platedJoint != null && platedJoint.brgInfo.Count > 0)
                potentialJoints.Add(platedJoint);

            foreach (Analogs.Analysis.EngrChord chordBy in truss.AnalysisModel.chords)
            {
                foreach (Analogs.Analysis.EngrPanel panel in chordBy.panels)
                {
                    Analogs.Analysis.EngrJoint pStart = panel.jpStart;
                    Analogs.Analysis.EngrJoint pEnd = panel.jpEnd;
                    Analogs.Analysis.EngrJoint otherPanelJoint = null;

                    // If a panel starts and ends at the same joint the second test wins, and
                    // panels not touching platedJoint leave otherPanelJoint null and are skipped.
                    if (pStart == platedJoint)
                        otherPanelJoint = pEnd;

                    if (pEnd == platedJoint)
                        otherPanelJoint = pStart;

                    if (otherPanelJoint != null)
                    {
                        if (otherPanelJoint.JointType.IsFictitious && connectedFictJoints != null && !connectedFictJoints.Contains(otherPanelJoint))
                        {
                            // Left side accepts neighbours at or left of the joint, within
                            // Tolerance.Distance to the right; the right side mirrors this.
                            if (isLeftSide)
                            {
                                if (otherPanelJoint.fpt.X < platedJoint.fpt.X + Tolerance.Distance)
                                    connectedFictJoints.Add(otherPanelJoint);
                            }
                            if (!isLeftSide)
                            {
                                if (otherPanelJoint.fpt.X > platedJoint.fpt.X - Tolerance.Distance)
                                    connectedFictJoints.Add(otherPanelJoint);
                            }
                        }
                        if (otherPanelJoint.brgInfo.Count > 0)
                        {
                            if (isLeftSide)
                            {
                                if (otherPanelJoint.fpt.X < platedJoint.fpt.X + Tolerance.Distance)
                                    potentialJoints.Add(otherPanelJoint);
                            }
                            if (!isLeftSide)
                            {
                                if (otherPanelJoint.fpt.X > platedJoint.fpt.X - Tolerance.Distance)
                                    potentialJoints.Add(otherPanelJoint);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects candidate joints carrying a bearing by walking outward from the plated joint
        /// through chains of fictitious joints, then returns the first candidate bearing that
        /// passes the distance test and matches the top chord extension rule. Returns null when
        /// none qualifies.
        /// </summary>
        private LormeNix.Bearings.Bearing FindBearing(Truss.Truss truss, Analogs.Analysis.EngrJoint platedJoint, bool isLeftSide)
        {
            List<Analogs.Analysis.EngrJoint> possibleJoints = new List<Analogs.Analysis.EngrJoint>();
            List<Analogs.Analysis.EngrJoint> connectedFictitiousJoints = new List<Analogs.Analysis.EngrJoint>();

            Pieces.Member topChordForDirection = null;

            FindConnectedJoints(truss, platedJoint, possibleJoints, connectedFictitiousJoints, isLeftSide);
            // The for loop rereads Count each pass, so fictitious joints added by the inner call
            // are walked too, and the search spreads across whole chains of fictitious joints; the
            // Contains check in FindConnectedJoints stops it from repeating one.
            if (connectedFictitiousJoints != null)
            {
                for (int i = 0; i < connectedFictitiousJoints.Count; i++)
                {
                    Analogs.Analysis.EngrJoint analysisJoint = connectedFictitiousJoints[i];
                    FindConnectedJoints(truss, analysisJoint, possibleJoints, connectedFictitiousJoints, isLeftSide);
                }
            }

            foreach (Analogs.Analysis.EngrJoint joint in possibleJoints)
            {
                if (joint.brgInfo.Count != 0)
                {
                    // Only the first bearing entry on each joint is tried.
                    Bearings.Bearing brg = joint.brgInfo[0].Bearing as Bearings.Bearing;

                    // A TopChordGap of exactly -1 skips the distance test; otherwise a bearing too
                    // far away is passed over. With gap 0.5 and Size 3.5 the limit is 0.5 + 7 =
                    // 7.5, so a plated joint 8 away in X from the bearing centre is skipped. A
                    // negative gap other than -1 counts as 0.
                    if (brg.TopChordGap != -1.0f)
                    {
                        if (Math.Max(0.0f, brg.TopChordGap) + 2 * brg.Size < Math.Abs(platedJoint.fpt.X - brg.CenterPt.X))
                            continue; 
                    }

                    // If several unpruned top chord extensions sit at the joint, the last one
                    // found is kept.
                    topChordForDirection = null;
                    foreach (Pieces.Member mp in joint.mpArray)
                    {
                        if (mp.MemberType == FabricatedItems.MemberType.eMemberTypeTopChordExtension && !ShouldPruneMember(mp, isLeftSide, brg))
                            topChordForDirection = mp;
                    }
                    // Without an extension the bearing is taken unless it snaps to a bottom chord;
                    // with an extension it is taken only if it does snap to a bottom chord, and
                    // the extension is then recorded as a trim end member. The other two cases
                    // fall through to the next candidate.
                    if (topChordForDirection == null && ((FabricatedItems.IMember)brg.SnapEdgeMbr).MemberType != FabricatedItems.MemberType.eMemberTypeBottomChord)
                        return brg;

                    if (topChordForDirection != null && ((FabricatedItems.IMember)brg.SnapEdgeMbr).MemberType == FabricatedItems.MemberType.eMemberTypeBottomChord)
                    {
                        trimEndMembers.Add(topChordForDirection);
                        return brg;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the joint itself when it is physical and carries a top chord with angle below
        /// 89, otherwise the first physical panel neighbour on the inward side with such a top
        /// chord, otherwise null.
        /// </summary>
        private static Analogs.Analysis.EngrJoint FindPlatedJoint(Truss.Truss truss, Analogs.Analysis.EngrJoint joint, bool isLeftSide)
        {
            // if the joint has a top chord connected and the joint is physical, it's plated, return
            if (joint.iType.IsPhysical)
            {
                foreach (Pieces.Member memberBeingChecked in joint.Members)
                    if (memberBeingChecked.MemberType == FabricatedItems.MemberType.eMemberTypeTopChord && memberBeingChecked.Angle < 89)
                        return joint;
            }

            // look through truss for top chords going in the right direction, toward their respective side
            List<Analogs.Analysis.EngrJoint> physicalJointsCandidates = new List<Analogs.Analysis.EngrJoint>();
            foreach (Analogs.Analysis.EngrChord chordBy in truss.AnalysisModel.chords)
            {
                foreach (Analogs.Analysis.EngrPanel panel in chordBy.panels)
                {
                    Analogs.Analysis.EngrJoint pStart = panel.jpStart;
                    Analogs.Analysis.EngrJoint pEnd = panel.jpEnd;
                    Analogs.Analysis.EngrJoint physicalJointCandidate = null;

                    if (pStart == joint)
                        physicalJointCandidate = pEnd;

                    if (pEnd == joint)
                        physicalJointCandidate = pStart;

                    if (physicalJointCandidate != null && physicalJointCandidate.iType.IsPhysical)
                    {
                        // The left side keeps neighbours at or to the right of the joint, and the
                        // right side keeps those at or to the left, each within
                        // Tolerance.Distance; this runs opposite to the direction used by
                        // FindConnectedJoints.
                        if (isLeftSide)
                        {
                            if (physicalJointCandidate.fpt.X > joint.fpt.X - Tolerance.Distance)
                                physicalJointsCandidates.Add(physicalJointCandidate);
                        }
                        if (!isLeftSide)
                        {
                            if (physicalJointCandidate.fpt.X < joint.fpt.X + Tolerance.Distance)
                                physicalJointsCandidates.Add(physicalJointCandidate);
                        }
                    }
                }
            }

            // find the first top chord connected to those candidates, do the same as above for this also
            foreach (Analogs.Analysis.EngrJoint physicalJointCandidate in physicalJointsCandidates)
            {
                foreach (Pieces.Member memberBeingChecked in physicalJointCandidate.Members)
                {
                    if (memberBeingChecked.MemberType == FabricatedItems.MemberType.eMemberTypeTopChord && memberBeingChecked.Angle < 89)
                        return physicalJointCandidate;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the analysis joint that carries this bearing and stores the joint JntReactions
        /// returns for it in the Y direction; any early return leaves _reactionJoint null, which
        /// the factories treat as failure.
        /// </summary>
        private void SetReactionJoint(Truss.Truss truss)
        {
            // set reaction joint for the bearing
            if (truss == null)
                return;

            if (truss.AnalogModel == null)
                return;

            if (_bearing == null)
                return;

            Analogs.Analysis.EngrJoint joint = null;
            // A bearing with an ID is matched by ID, trying the plated joint before scanning every
            // analysis joint; a bearing without an ID is matched by its point, within a sixteenth
            // of an inch. In both cases only the first bearing entry of each joint is compared.
            if (_bearing.ID != Guid.Empty)
            {
                if (_platedJoint.brgInfo != null && _platedJoint.brgInfo.Count > 0 && _platedJoint.brgInfo[0].Bearing.ID == _bearing.ID)
                    joint = _platedJoint;
                else
                    joint = truss.AnalysisModel.joints.FirstOrDefault(jnt => jnt.brgInfo != null && jnt.brgInfo.Count > 0 && jnt.brgInfo[0].Bearing.ID == _bearing.ID);
            }
            else
            {
                joint = truss.AnalysisModel.joints.FirstOrDefault(jnt => jnt.brgInfo != null && jnt.brgInfo.Count > 0 && Geometry.Utilities.Point2DUtils.AreSame(jnt.brgInfo[0].Bearing.Point, _bearing.Point, Geometry.Utilities.Tolerance.SixteenthInch));
            }

            // joint can still be null here when no analysis joint matched; the result is passed on
            // as is.
            _reactionJoint = TrussHelper.Instance.JntReactions(truss.AnalysisModel, joint, AnalysisDirection.YDir);
        }

        /// <summary>
        /// Decides whether a member lies wholly beyond the bearing edge on the chosen side, and
        /// prunes everything when there is no bearing.
        /// </summary>
        protected static bool ShouldPruneMember(Pieces.Member mp, bool isLeft, Bearings.Bearing bearing)
        {
            if (bearing == null)
                return true;

            // Picks the edge for the side: centre 10 and Size 4 give 8 for the left and 12 for the
            // right. A left member is pruned when its largest X is below 8 plus SmallDistance, and
            // a right member when its smallest X is above 12 minus SmallDistance.
            float bearingXLeft = bearing.CenterPt.X - (isLeft ? bearing.Size / 2 : -bearing.Size / 2);
            if (isLeft)
            {
                if (mp.Polygon.Max(pt => pt.X) < bearingXLeft + Geometry.Utilities.Tolerance.SmallDistance)
                    return true;
            }
            else
            {
                if (mp.Polygon.Min(pt => pt.X) > bearingXLeft - Geometry.Utilities.Tolerance.SmallDistance)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Removes from every classification list, including trimEndMembers, the members
        /// ShouldPruneMember rejects for the stored bearing; topChordJointsThruBearing is left
        /// alone.
        /// </summary>
        protected void PruneLeftRightMembers(bool isLeft)
        {
            if (_bearing == null)
                return;

            // The lambda captures _bearing, so each removal uses the bearing held when this method
            // runs.
            Predicate<Pieces.Member> pruneChecker = mp => ShouldPruneMember(mp, isLeft, _bearing);


            horzTopChordThruJt.RemoveAll(pruneChecker);
            nonHorzTopChrdThruJt.RemoveAll(pruneChecker);
            nonEndVertWebsThruJt.RemoveAll(pruneChecker);
            nonEndVertSupportingWebs.RemoveAll(pruneChecker);
            endVertWebsThruJt.RemoveAll(pruneChecker);
            bottomChordsThruJt.RemoveAll(pruneChecker);
            blockMemberThruJt.RemoveAll(pruneChecker);
            trimEndMembers.RemoveAll(pruneChecker);
        }
        /// <summary>
        /// Adds to topChordJointsThruBearing each top chord whose outline has at least one point
        /// left of the bearing centre X and at least one point at or right of it, which is the
        /// count IsDoubleTopChord reads.
        /// </summary>
        protected void SetTopChordJointsThroughBearing()
        {
            if (_bearing == null || horzTopChordThruJt == null || nonHorzTopChrdThruJt == null)
                return;

            float rClipCenter = _bearing.CenterPt.X;
            // The two lists are read together, so a horizontal and a sloped chord that both cross
            // the centre count as two.
            foreach (Pieces.Member mp in horzTopChordThruJt.Concat(nonHorzTopChrdThruJt))
            {
                bool trueLeft = false;
                bool trueRight = false;
                foreach (Geometry.Point2D point in mp.Polygon)
                {
                    if (point.X < rClipCenter)
                        trueLeft = true;
                    if (point.X >= rClipCenter)
                        trueRight = true;
                }
                if (trueLeft && trueRight)
                    topChordJointsThruBearing.Add(mp);
            }
        }

        /// <summary>
        /// Rebuilds every list and both flags from scratch, so calling it again drops earlier
        /// results, including trim end members. It reads _platedJoint, so the constructor must have
        /// set it, and it fills _bearing from the joint's first bearing entry only when no bearing
        /// was given.
        /// </summary>
        protected void InitializeBearingData(bool isLeft, DesignData.PJoint platedJoint, Analogs.Analysis.AnalysisModel analysisModel)
        {
            Pieces.MemberCollection mpArray = _platedJoint.mpArray;
            isLeftSide = isLeft;
            _pJointPlatedJoint = platedJoint;

            horzTopChordThruJt = new List<Pieces.Member>();
            nonHorzTopChrdThruJt = new List<Pieces.Member>();
            nonEndVertWebsThruJt = new List<Pieces.Member>();
            nonEndVertSupportingWebs = new List<Pieces.Member>();
            endVertWebsThruJt = new List<Pieces.Member>();
            bottomChordsThruJt = new List<Pieces.Member>();
            blockMemberThruJt = new List<Pieces.Member>();
            topChordJointsThruBearing = new List<Pieces.Member>();
            trimEndMembers = new List<Pieces.Member>();

            areAllMembersThruJtMadeOfLumber = true;
            areAllMembersThruJtOnFlat = true;

            Geometry.Point2D fpt = _platedJoint.fpt;
            if (_bearing == null)
            {
                Analogs.Analysis.EngrJoint analysisJoint = _platedJoint;
                if (analysisJoint != null && analysisJoint.brgInfo.Count > 0)
                    _bearing = analysisJoint.brgInfo[0].Bearing as LormeNix.Bearings.Bearing;       
            }

            // The typed foreach casts each mpArray entry to Parts.SolidMember. Members lacking two
            // non-null end joints are skipped entirely, so they affect neither the lists nor the
            // lumber and flat flags.
            foreach (Parts.SolidMember solidMemberIter in mpArray)
            {
                if (solidMemberIter.pFromToJts == null || solidMemberIter.pFromToJts.Count() < 2)
                    continue;
                if (solidMemberIter.pFromToJts[0] == null || solidMemberIter.pFromToJts[1] == null)
                    continue;

                bool isVert = TrussHelper.Instance.IsMemberVertical(solidMemberIter);

                // Top chords are split by verticality first, then by angle: an angle within 0.01
                // of zero is horizontal; a vertical top chord is treated like an end vertical web.
                if (solidMemberIter.MemberType == FabricatedItems.MemberType.eMemberTypeTopChord && !isVert)
                {
                    if (Geometry.Utilities.Tolerance.IsNearZero((double)solidMemberIter.Angle, .01f))
                        horzTopChordThruJt.Add(solidMemberIter);
                    else
                        nonHorzTopChrdThruJt.Add(solidMemberIter);
                }
                if (solidMemberIter.MemberType == FabricatedItems.MemberType.eMemberTypeTopChord && isVert)
                    endVertWebsThruJt.Add(solidMemberIter);
                if (solidMemberIter.MemberType == FabricatedItems.MemberType.eMemberTypeWeb)
                {
                    if (!isVert)
                        nonEndVertWebsThruJt.Add(solidMemberIter);
                    else
                    {
                        // A vertical web counts as an end vertical when a bottom chord sits at
                        // either of its end joints, and as a block otherwise; the break leaves
                        // only the member loop of the current joint.
                        bool hasBottomChordConnectingToIt = false;
                        foreach (Analogs.IJoint2 joint in solidMemberIter.pFromToJts)
                        {
                            foreach (FabricatedItems.IMember member in joint.Members)
                            {
                                if (member.MemberType == FabricatedItems.MemberType.eMemberTypeBottomChord)
                                {
                                    hasBottomChordConnectingToIt = true;
                                    break;
                                }
                            }
                        }

                        if (hasBottomChordConnectingToIt)
                            endVertWebsThruJt.Add(solidMemberIter);
                        else
                            blockMemberThruJt.Add(solidMemberIter);
                    }
                }
                if (solidMemberIter.MemberType == FabricatedItems.MemberType.eMemberTypeBottomChord)
                    bottomChordsThruJt.Add(solidMemberIter);
                if (solidMemberIter.MemberType == FabricatedItems.MemberType.eMemberTypeBlock)
                    blockMemberThruJt.Add(solidMemberIter);

                // Both flags are lowered by any classified member of any type, not only by chords
                // or webs.
                if (solidMemberIter.IsPosiMember)
                    areAllMembersThruJtMadeOfLumber = false;
                if (!solidMemberIter.IsOnFlat)
                    areAllMembersThruJtOnFlat = false;
            }

            // Only when the joint has no diagonal webs but has verticals, the webs at the far end
            // of each vertical are gathered as supporting webs, so NoDiagWebs and WebMember can
            // still find a diagonal.
            if (nonEndVertWebsThruJt.Count == 0 && endVertWebsThruJt.Count > 0)
            {
                foreach (Parts.SolidMember endVertWeb in endVertWebsThruJt)
                {
                    Analogs.IJoint2 otherEndOfVertWeb = null;
                    if (endVertWeb.pFromToJts != null)
                    {
                        // The far end is whichever of the two end joints has an iID other than the
                        // plated joint's.
                        if (endVertWeb.pFromToJts[0].iID != _platedJoint.iID)
                            otherEndOfVertWeb = endVertWeb.pFromToJts[0];
                        else
                            otherEndOfVertWeb = endVertWeb.pFromToJts[1];
                    }

                    if (otherEndOfVertWeb != null)
                    {
                        foreach (FabricatedItems.IMember member in otherEndOfVertWeb.Members)
                        {
                            if (member.MemberType == FabricatedItems.MemberType.eMemberTypeWeb)
                            {
                                // The Contains checks keep the vertical itself and any web already
                                // gathered out of the list, so a web reached from two verticals is
                                // added once.
                                if (member is Pieces.Member && !endVertWebsThruJt.Contains<FabricatedItems.IMember>(member) && !nonEndVertSupportingWebs.Contains<FabricatedItems.IMember>(member))
                                    nonEndVertSupportingWebs.Add(member as Pieces.Member);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the other instance's bearing, plated joint, results, flags and list references, so
        /// both instances then share the same list objects. Truss height, reaction joint, design
        /// joint, side and the through-bearing list are not taken; non-matching types and self
        /// copies change nothing.
        /// </summary>
        public void Copy(ITopChordBearingJointInfo from)
        {
            if (from == null || this == from)
                return;

            TopChordBearingJointInfo fromInfo = from as TopChordBearingJointInfo;
            if (fromInfo != null)
            {
                _bearing = fromInfo._bearing;
                _platedJoint = fromInfo._platedJoint;
                _tcBearingResults = fromInfo._tcBearingResults;
                areAllMembersThruJtMadeOfLumber = fromInfo.areAllMembersThruJtMadeOfLumber;
                areAllMembersThruJtOnFlat = fromInfo.areAllMembersThruJtOnFlat;
                blockMemberThruJt = fromInfo.blockMemberThruJt;
                bottomChordsThruJt = fromInfo.bottomChordsThruJt;
                endVertWebsThruJt = fromInfo.endVertWebsThruJt;
                horzTopChordThruJt = fromInfo.horzTopChordThruJt;
                nonEndVertWebsThruJt = fromInfo.nonEndVertWebsThruJt;
                nonEndVertSupportingWebs = fromInfo.nonEndVertSupportingWebs;
                nonHorzTopChrdThruJt = fromInfo.nonHorzTopChrdThruJt;
                trimEndMembers = fromInfo.trimEndMembers;
            }
        }
        /// <summary>
        /// Counts horizontal and sloped top chords together.
        /// </summary>
        protected int NoTopChordsThroughJoint { get { return horzTopChordThruJt.Count + nonHorzTopChrdThruJt.Count; } }
        /// <summary>
        /// Counts verticals and diagonal webs together, unlike NoDiagWebs, which counts diagonals
        /// and supporting webs.
        /// </summary>
        protected int NoWebsThroughJoint { get { return endVertWebsThruJt.Count + nonEndVertWebsThruJt.Count; } }

        /// <summary>
        /// Returns true when any diagonal web is a posi member; the web loop is skipped while the
        /// lumber flag is still true, since then no classified member is a posi member.
        /// </summary>
        protected bool PosiDiagonalWebOnly()
        {
            if (!areAllMembersThruJtMadeOfLumber)
            {
                foreach (Pieces.Member mp in nonEndVertWebsThruJt)
                {
                    if (mp.IsPosiMember)
                        return true;
                }
            }
            return false;
        }

        #region Properties

        /// <summary>
        /// With one diagonal and two supporting webs this gives 3; supporting webs exist only when
        /// the joint has no diagonal of its own.
        /// </summary>
        public int NoDiagWebs { get { return nonEndVertWebsThruJt.Count + nonEndVertSupportingWebs.Count; } }
        public float TrussHeight { get { return _trussHeight; } }
        public Bearings.Bearing Bearing { get { return _bearing; } }
        public Analogs.Analysis.EngrJoint PlatedJoint
        {
            get
            {
                if (_platedJoint == null)
                    return null;

                return _platedJoint;
            }
        }
        public DesignData.PJoint PlatedPJoint
        {
            get
            {
                if (_pJointPlatedJoint == null)
                    return null;

                return _pJointPlatedJoint;
            }
        }
        public Analogs.Analysis.EngrJoint ReactionJoint { get { return _reactionJoint; } }
        public bool IsLeftSide { get { return isLeftSide; } }
        /// <summary>
        /// Guid.Empty stands for no bearing here, the same value SetReactionJoint treats as a
        /// bearing without an ID.
        /// </summary>
        public Guid BearingID { get { return _bearing == null ? Guid.Empty : _bearing.ID; } }
        public bool IsTPlatedJoint
        {
            get
            {
                // True only when a plate has been selected and its Kind has every T flag bit set.
                if (_pJointPlatedJoint != null && _pJointPlatedJoint.plateSelected != null && (_pJointPlatedJoint.plateSelected.Kind & DesignData.PlateKind.T) == DesignData.PlateKind.T)
                    return true;

                return false;
            }
        }
        /// <summary>
        /// Prefers the first diagonal web, then the first supporting web, else null.
        /// </summary>
        public Pieces.Member WebMember { get { return nonEndVertWebsThruJt != null && nonEndVertWebsThruJt.Count > 0 ? nonEndVertWebsThruJt.First() : nonEndVertSupportingWebs != null && nonEndVertSupportingWebs.Count > 0 ? nonEndVertSupportingWebs.First() : null; } }
        public Pieces.Member TrimEndMember { get { return (trimEndMembers == null || trimEndMembers.Count < 1) ? null : trimEndMembers.First(); } }
        public bool IsDoublePosi
        {
            get
            {
                // Counts diagonal webs with any PosiStyle other than NO_POSI; two or more make the
                // joint double posi.
                int count = 0;
                foreach (Pieces.Member mp in nonEndVertWebsThruJt)
                {
                    if (mp.PosiStyle != Pieces.PosiStyle.NO_POSI)
                        count++;
                }

                return count > 1;
            }
        }
        public Pieces.Member ChordMember
        {
            get
            {
                // Prefers the first horizontal top chord over the first sloped one.
                if (horzTopChordThruJt != null && horzTopChordThruJt.Count >= 1)
                    return horzTopChordThruJt.First();
                if (nonHorzTopChrdThruJt != null && nonHorzTopChrdThruJt.Count >= 1)
                    return nonHorzTopChrdThruJt.First();
                return null;
            }
        }
        public bool IsInternalTopChordBearingJoint
        {
            get
            {
                if (_bearing == null)
                    return false;

                if (_platedJoint == null)
                    return false;

                // The subclass check runs only after the null checks, and the bearing must also be
                // in the interior zone.
                if (!IsTopChordBearingJoint())
                    return false;

                if (_bearing.TrussZone != BuildingCode.NorthAmerica.NAEngineeringInterfaces.TrussZone.Interior)
                    return false;

                return true;
            }
        }
        public bool IsJointDetailTypeDetermined
        {
            get
            {
                // The type is worked out afresh on each read; the two unbuildable outcomes count
                // as not determined.
                BuildingCode.NorthAmerica.TC_BEARING_DUP detailType = JointDetailType;
                if (detailType == BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable || detailType == BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotTBG)
                    return false;

                return true;
            }
        }
        /// <summary>
        /// Distance in X from the end of the snapped top chord member to the near edge of the
        /// bearing rectangle: for the left end zone the rectangle's left minus the member's
        /// bottom-left X, for the right end zone the member's bottom-right X minus the rectangle's
        /// right. Other zones, a bearing that is not a top chord bearing, or a snap member that is
        /// not a solid member give 0.
        /// </summary>
        protected float TopChordBearingDistanceFromTopChordEndX
        {
            get
            {
                if (_bearing == null)
                    return 0;

                if (_bearing.IsATopChordBearing && _bearing.SnapEdgeMbr is LormeNix.Parts.SolidMember)
                {
                    switch (_bearing.TrussZone)
                    {
                        case LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces.TrussZone.LeftEndZone:
                            return _bearing.BearingRectF(0).Left - ((LormeNix.Parts.SolidMember)_bearing.SnapEdgeMbr).BottomLeftMostPoint.X;
                        case LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces.TrussZone.RightEndZone:
                            return ((LormeNix.Parts.SolidMember)_bearing.SnapEdgeMbr).BottomRightMostPoint.X - _bearing.BearingRectF(0).Right;
                        default:
                            break;
                    }
                }
                return 0;
            }
        }
        /// <summary>
        /// Returns the larger of the snapped member's thickness and depth, so a member 1.5 thick
        /// and 3.5 deep gives 3.5; this value feeds TopChordSizeEnum.
        /// </summary>
        public float TopChordSize
        {
            get
            {
                if (JointDetailType == BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable)
                    return 0;
                // eNotBuildable occurs only with a null bearing, so both guards return 0 for the
                // same case.
                if (JointDetailType != BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable && _bearing == null)
                    return 0;

                // The snap edge member is cast directly to Parts.SolidMember.
                float thickness = ((Parts.SolidMember)_bearing.SnapEdgeMbr).MemberThickness;
                float depth = ((Parts.SolidMember)_bearing.SnapEdgeMbr).MemberDepth;

                if (thickness > depth)
                    return thickness;
                else
                    return depth;
            }
        }
        protected BuildingCode.NorthAmerica.TopChordSize TopChordSizeEnum
        {
            get
            {
                return BuildingCode.NorthAmerica.TopChordReacLimit.GetTopChordSizeEnum(TopChordSize);
            }
        }
        protected System.Drawing.RectangleF TopChordBearingRect
        {
            get
            {
                if (JointDetailType == BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable)
                    return new System.Drawing.RectangleF();
                if (JointDetailType != BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable && _bearing == null)
                    return new System.Drawing.RectangleF();

                return _bearing.BearingRectF(0);
            }
        }
        public bool IsDoubleTopChord
        {
            get
            {
                if (topChordJointsThruBearing == null)
                    return false;

                // True only when two or more top chords cross the bearing centre.
                return topChordJointsThruBearing.Count == 0 ? false : (topChordJointsThruBearing.Count > 1 ? true : false);
            }
        }
        public bool IsLeftTopChordBearingJt
        {
           get
            {
                if (JointDetailType == BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable)
                    return false;
                if (JointDetailType != BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable && _bearing == null)
                    return false;

                return _bearing.TrussZone == BuildingCode.NorthAmerica.NAEngineeringInterfaces.TrussZone.LeftEndZone ? true : false;
            }
        }
        public float EquivalentAcuteBearingWallAngleToTruss
        {
            get
            {
                // With no bearing the wall is taken as square to the truss, 90 degrees converted
                // to internal units.
                if (JointDetailType == BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable)
                    return Foundation.Units.UnitsAPI.ConvertToInternal<Foundation.Units.AngleMeasurementUnit, float>(90, Foundation.Units.AngleMeasurementUnit.Degrees);
                if (JointDetailType != BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable && _bearing == null)
                    return Foundation.Units.UnitsAPI.ConvertToInternal<Foundation.Units.AngleMeasurementUnit, float>(90, Foundation.Units.AngleMeasurementUnit.Degrees);

                return _bearing.EquivalentAcuteBearingWallAngle;
            }
        }
        public BuildingCode.NorthAmerica.WallAngle EquivalentAcuteBearingWallAngleToTrussEnum
        {
            get
            {
                return BuildingCode.NorthAmerica.TopChordReacLimit.GetWallAngleEnum(EquivalentAcuteBearingWallAngleToTruss);
            }
        }
        public bool IsRightTopChordBearingJt
        {
            get
            {
                if (JointDetailType == BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable)
                    return false;
                if (JointDetailType != BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable && _bearing == null)
                    return false;

                return _bearing.TrussZone == BuildingCode.NorthAmerica.NAEngineeringInterfaces.TrussZone.RightEndZone ? true : false;
            }
        }
        public float TopChordBearingLength
        {
            get
            {
                if (JointDetailType == BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable)
                    return 0;
                if (JointDetailType != BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable && _bearing == null)
                    return 0;

                // The bearing rectangle's width.
                return (_bearing.BearingRectF(0).Right - _bearing.BearingRectF(0).Left);
            }
        }
        /// <summary>
        /// Distance from the bearing's left edge to the nearest right end of any listed member, by
        /// absolute value; an empty list returns float.MaxValue.
        /// </summary>
        static float FindGapLeft(List<Pieces.Member> memberList, Bearings.Bearing bearing)
        {
            float minGap = float.MaxValue;
            float bearingLeftX = bearing.CenterPt.X - bearing.Size / 2;

            foreach (Pieces.Member mp in memberList)
            {
                float maxMembX = mp.Polygon.Max(pt => pt.X);
                minGap = Math.Min(minGap, Math.Abs(maxMembX - bearingLeftX));
            }
            return minGap;
        }
        /// <summary>
        /// Mirror of FindGapLeft, measuring from the bearing's right edge, centre plus half Size,
        /// to each member's smallest X.
        /// </summary>
        static float FindGapRight(List<Pieces.Member> memberList, Bearings.Bearing bearing)
        {
            float minGap = float.MaxValue;
            float bearingLeftX = bearing.CenterPt.X + bearing.Size / 2;

            foreach (Pieces.Member mp in memberList)
            {
                float minMembX = mp.Polygon.Min(pt => pt.X);
                minGap = Math.Min(minGap, Math.Abs(minMembX - bearingLeftX));
            }
            return minGap;
        }
        /// <summary>
        /// Gap between the bearing and the nearest end vertical, or the nearest diagonal web when
        /// there are no verticals, else the bearing's own TopChordGap, which may be -1.
        /// </summary>
        public float TopChordBearingGap
        {
            get
            {
                if (_bearing == null)
                    return 0;

                // The left side measures from the bearing's right edge: with centre 10 and Size 4
                // the edge is 12, and members starting at X 12.75 and 13 give 0.75, which counts
                // as a large gap in JointDetailType.
                Func<List<Pieces.Member>, Bearings.Bearing, float> minGapFunc = isLeftSide ? (Func<List<Pieces.Member>, Bearings.Bearing, float>)FindGapRight : FindGapLeft;
                if (endVertWebsThruJt.Count > 0)
                    return minGapFunc(endVertWebsThruJt, _bearing);
                else if(nonEndVertWebsThruJt.Count > 0)
                    return minGapFunc(nonEndVertWebsThruJt, _bearing);

                return _bearing.TopChordGap;
            }
        }
        public Analogs.IJoint2[] SnapEdgeMemberJointFromTo
        {
            get
            {
                // Returns the end joints of the snapped member only when it is a solid member;
                // _bearing is read in the first test.
                if (JointDetailType == BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable || !(_bearing.SnapEdgeMbr is LormeNix.Parts.SolidMember))
                    return null;
                if (JointDetailType != BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable && _bearing == null)
                    return null;

                return ((LormeNix.Parts.SolidMember)_bearing.SnapEdgeMbr).pFromToJts;
            }
        }
        public FabricatedItems.MemberType BearingSnapMember
        {
            get
            {
                if (JointDetailType == BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable)
                    return FabricatedItems.MemberType.eNoMemberType;
                if (JointDetailType != BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable && _bearing == null)
                    return FabricatedItems.MemberType.eNoMemberType;

                // The snap edge member is cast directly to FabricatedItems.IMember.
                return ((FabricatedItems.IMember)_bearing.SnapEdgeMbr).MemberType;
            }
        }
        /// <summary>
        /// The centre of bearing rectangle 0, not the bearing's CenterPt; the factories use its X
        /// for the reaction joint edge test.
        /// </summary>
        public Geometry.Point2D BearingCenter
        {
            get
            {
                if (JointDetailType == BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable)
                    return new Geometry.Point2D(0, 0);
                if (JointDetailType != BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable && _bearing == null)
                    return new Geometry.Point2D(0, 0);

                System.Drawing.RectangleF rect = _bearing.BearingRectF(0);
                return new Geometry.Point2D((rect.Left + rect.Right) / 2, (rect.Top + rect.Bottom) / 2);
            }
        }
        public BuildingCode.NorthAmerica.NAEngineeringInterfaces.TrussZone BearingZone
        {
            get
            {
                if (JointDetailType == BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable)
                    return TrussZone.Interior;
                if (JointDetailType != BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable && _bearing == null)
                    return TrussZone.Interior;

                return _bearing.TrussZone;
            }
        }
        /// <summary>
        /// Chooses the detail type from the pruned lists in a fixed order: no bearing, no top
        /// chord, trim end member, then a branch chosen by the on flat flag. Each branch checks
        /// diagonal webs first, then verticals with blocks, verticals, blocks, and last posi webs
        /// (on flat) or a large gap (not on flat). For example, one diagonal web, no verticals and
        /// one block give eBlockWL on flat and eBlockWeb otherwise.
        /// </summary>
        public virtual BuildingCode.NorthAmerica.TC_BEARING_DUP JointDetailType
        {
            get
            {
                if (_bearing == null)
                    return BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotBuildable;

                if (horzTopChordThruJt.Count == 0 && nonHorzTopChrdThruJt.Count == 0)
                    return BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotTBG;

                if (trimEndMembers.Count > 0)
                    return BuildingCode.NorthAmerica.TC_BEARING_DUP.eTrimEndMember;

                if (areAllMembersThruJtOnFlat)
                {
                    if (nonEndVertWebsThruJt.Count > 0)
                    {
                        if (endVertWebsThruJt.Count > 0 && blockMemberThruJt.Count > 0)
                            return BuildingCode.NorthAmerica.TC_BEARING_DUP.eEndPostBlockWL;
                        if (endVertWebsThruJt.Count > 0)
                            return BuildingCode.NorthAmerica.TC_BEARING_DUP.eEndPostWL;
                        if (blockMemberThruJt.Count > 0)
                            return BuildingCode.NorthAmerica.TC_BEARING_DUP.eBlockWL;
                        if (PosiDiagonalWebOnly())
                            return BuildingCode.NorthAmerica.TC_BEARING_DUP.eWLPosi;

                        return BuildingCode.NorthAmerica.TC_BEARING_DUP.eNormalWL;
                    }
                    else
                    {
                        if (endVertWebsThruJt.Count > 0 && blockMemberThruJt.Count > 0)
                            return BuildingCode.NorthAmerica.TC_BEARING_DUP.eEndBLK;
                        if (endVertWebsThruJt.Count > 0)
                            return BuildingCode.NorthAmerica.TC_BEARING_DUP.eEndWL;
                        // Verticals with blocks but no diagonal web never reach here, because the
                        // first test catches them; blocks alone with no verticals fall through to
                        // eNotTBG.
                        return BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotTBG;
                    }
                }
                else
                {
                    // A gap above 0.5 counts as large; a TopChordGap of -1 from a bearing with no
                    // webs never does, but this value is only used when diagonal webs exist.
                    bool largeGap = (_bearing != null && TopChordBearingGap > 0.5f);

                    if (nonEndVertWebsThruJt.Count > 0)
                    {
                        if (endVertWebsThruJt.Count > 0 && blockMemberThruJt.Count > 0)
                            return BuildingCode.NorthAmerica.TC_BEARING_DUP.eEndPostBlockWL;
                        if (endVertWebsThruJt.Count > 0)
                            return BuildingCode.NorthAmerica.TC_BEARING_DUP.eEndPostWeb;
                        if (blockMemberThruJt.Count > 0)
                            return BuildingCode.NorthAmerica.TC_BEARING_DUP.eBlockWeb;
                        if (largeGap)
                            return BuildingCode.NorthAmerica.TC_BEARING_DUP.eNormalLargeGapWebs;

                        return BuildingCode.NorthAmerica.TC_BEARING_DUP.eNormalWebs;
                    }
                    else
                    {
                        if (endVertWebsThruJt.Count > 0 && blockMemberThruJt.Count > 0)
                            return BuildingCode.NorthAmerica.TC_BEARING_DUP.eEndPostBLK;
                        if (endVertWebsThruJt.Count > 0)
                            return BuildingCode.NorthAmerica.TC_BEARING_DUP.eEndPost;
                        return BuildingCode.NorthAmerica.TC_BEARING_DUP.eNotTBG;
                    }
                }
            }
        }
        /// <summary>
        /// Held only for callers; nothing in this class reads or computes it.
        /// </summary>
        public DesignData.TCBResult TCBearingResults { get { return _tcBearingResults; } set { _tcBearingResults = value; } }

        #endregion properties

        #region serialization routines

        /// <summary>
        /// Hands field writing to SerializationHelper.GetFieldData; subclasses can override it, and
        /// it is the only member here that writes serialization data.
        /// </summary>
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
        {
            LormeNix.Foundation.Utilities.Serialization.SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion serialization routines
    }
}
