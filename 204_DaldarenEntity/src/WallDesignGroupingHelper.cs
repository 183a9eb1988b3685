/*
 * Groups the framing members of wood walls for a wall design engine and keeps the result in each
 * wall's member problem: DesignGroupings holds the groups to be designed and NonDesignGroupings
 * holds the rest. ProcessWallDesignGroups clears both lists and runs one PopulateWallDesignGroup
 * pass for each enabled member category. In each pass, GetGroupsByMemberType chains qualifying
 * members through their contact areas, and a fallback step may add one neighbour.
 * CalculateGroupsNotRequiringDesign then builds leftover groups the same way. Each pass excludes
 * members claimed by earlier passes, so call order decides ownership. The add and remove methods
 * move groupings between the lists and reset the wall status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Shared;
using Daldaren.Materials;
using Daldaren.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.UI;
using Daldaren.Shared.DisplayProperties;
using LormeNix.BuildingCode;
using LormeNix.Settings;
using LormeNix.Geometry.Utilities;
using Daldaren.Engineering;
using DesignGroupingType = LormeNix.ModeledWall.DesignGroupingType;
using DesignGroupingsTestDetails = LormeNix.ModeledWall.DesignGroupingsTestDetails;

using Lormenix.Design;

namespace Daldaren.Entity
{
    using Configuration = LormeNix.Settings.Configuration;
    /// <summary>
    /// Holds no fields of its own. The state it reads and changes lives in each wall's member
    /// problem, reached from a member through ParentWall, and in the static
    /// DesignGroupingsTestDetails.GroupsToShowInTestWindow list, which every wall shares.
    /// </summary>
    public static class WallDesignGroupingHelper
    {
        /// <summary>
        /// Answers whether a member already belongs to one of its wall's design groupings; a member
        /// found only in NonDesignGroupings gives false.
        /// </summary>
        public static bool WallDesignActiveForMember(LormeNix.ModeledWall.IModeledWallMember member)
        {
            // The member's ParentWall is cast through IExposesMemberProblemWall and
            // IExposesMemberProblem to reach the wall's IMemberProblemWall, the object that holds
            // both grouping lists; every method here that starts from a member uses the same chain
            // of casts.
            IMemberProblemWall memberProblemWall = (IMemberProblemWall)((IExposesMemberProblem)((member as IWoodWallMember).ParentWall as IExposesMemberProblemWall)).MemberProblem;
            bool designGroupingFound = false;
            // A linear scan that stops at the first grouping whose Members contains the member; an
            // empty DesignGroupings list gives false.
            foreach (IWallDesignGroupingWithSolution grouping in memberProblemWall.DesignGroupings)
            {
                if (grouping.Members.Contains(member))
                {
                    designGroupingFound = true;
                    break;
                }
            }
            return designGroupingFound;
        }

        /// <summary>
        /// For each given member, adds the design grouping it belongs to onto the static test
        /// window list. Members in no design grouping add nothing, and a grouping shared by several
        /// of the given members is added only once.
        /// </summary>
        public static void AddDesignGroupsToDesignEngineTestWindow(List<LormeNix.ModeledWall.IModeledWallMember> members)
        {
            foreach (LormeNix.ModeledWall.IModeledWallMember member in members)
            {
                AddDesignGroupToDesignEngineTestWindow(member);
            }
        }

        private static void AddDesignGroupToDesignEngineTestWindow(LormeNix.ModeledWall.IModeledWallMember member)
        {
            LormeNix.ModeledWall.IWallDesignGrouping wallDesignGrouping = null;

            // Takes the first design grouping that contains the member; later groupings that also
            // contain it are ignored.
            foreach (LormeNix.ModeledWall.IWallDesignGrouping grouping in ((IMemberProblemWall)((IExposesMemberProblem)((member as IWoodWallMember).ParentWall as IWoodWall as IExposesMemberProblemWall)).MemberProblem).DesignGroupings)
            {
                if (grouping.Members.Contains(member))
                {
                    wallDesignGrouping = grouping;
                    break;
                }
            }

            if (wallDesignGrouping != null)
            {
                // The Contains check keeps the static list free of duplicates, since several
                // members of one grouping may be passed in a single call. Only
                // ProcessWallDesignGroups clears this list.
                if (!LormeNix.ModeledWall.DesignGroupingsTestDetails.GroupsToShowInTestWindow.Contains(wallDesignGrouping))
                {
                    LormeNix.ModeledWall.DesignGroupingsTestDetails.GroupsToShowInTestWindow.Add(wallDesignGrouping);
                }
            }
        }

        /// <summary>
        /// For each member, moves every design grouping that contains it into NonDesignGroupings
        /// and then resets the wall status. The reset runs once per member, so passing five members
        /// of one wall gives five resets and five Calculate notifications, even when nothing moved.
        /// </summary>
        public static void RemoveFromDesignGroupsIfAllMembersNonStructural(List<LormeNix.ModeledWall.IModeledWallMember> members)
        {
            foreach (LormeNix.ModeledWall.IModeledWallMember member in members)
            {
                // Stays null until the first grouping is visited, so it is null only when the wall
                // has no design groupings at all; in that case the move loop below is skipped.
                List<IWallDesignGroupingWithSolution> groupingsContainingMember = null;
                IExposesMemberProblemWall exposesMemberProblemWall = ((IWoodWallMember)member).ParentWall as IWoodWall as IExposesMemberProblemWall;
                IMemberProblemWall memberProblemWall = (IMemberProblemWall)((IExposesMemberProblem)exposesMemberProblemWall).MemberProblem;
                // Matching groupings are only collected here and are moved in a second loop, so
                // DesignGroupings is not changed while it is being enumerated.
                foreach (IWallDesignGroupingWithSolution grouping in memberProblemWall.DesignGroupings)
                {
                    bool designGroupingContainsMember = true;

                    if (groupingsContainingMember == null)
                    {
                        groupingsContainingMember = new List<IWallDesignGroupingWithSolution>();
                    }

                    if (!grouping.Members.Contains(member))
                    {
                        designGroupingContainsMember = false;
                    }

                    if (designGroupingContainsMember)
                    {
                        groupingsContainingMember.Add(grouping);
                    }
                }

                if (groupingsContainingMember != null)
                {
                    foreach (IWallDesignGroupingWithSolution grouping in groupingsContainingMember)
                    {
                        // Guards the move so that a grouping no longer in DesignGroupings is not
                        // added to NonDesignGroupings a second time.
                        if (memberProblemWall.DesignGroupings.Contains(grouping))
                        {
                            memberProblemWall.DesignGroupings.Remove(grouping);
                            memberProblemWall.NonDesignGroupings.Add(grouping);
                        }
                    }
                }

                // Runs even when no grouping was moved. Compare AddDesignGroup, which resets the
                // status only after a match.
                ResetWallDesignStatus(exposesMemberProblemWall);
            }
        }

        /// <summary>
        /// Moves the design groupings containing the given members to the non-design groupings
        /// </summary>
        /// <param name="members"></param>
        public static void RemoveDesignGroups(List<LormeNix.ModeledWall.IModeledWallMember> members)
        {
            // Each member is handled on its own, so the status reset and parent notification in
            // RemoveDesignGroup happen once per member.
            foreach (LormeNix.ModeledWall.IModeledWallMember member in members)
            {
                RemoveDesignGroup(member);
            }
        }

        /// <summary>
        /// Moves out of DesignGroupings the first non-Junction grouping that contains the member.
        /// It also moves every Junction grouping met before that point whose first member has the
        /// same ParentComponent as the given member.
        /// </summary>
        private static void RemoveDesignGroup(LormeNix.ModeledWall.IModeledWallMember member)
        {
            List<IWallDesignGroupingWithSolution> groupingsContainingMember = null;
            IExposesMemberProblemWall exposesMemberProblemWall = (member as IWoodWallMember).ParentWall as IExposesMemberProblemWall;
            IMemberProblemWall memberProblemWall = (IMemberProblemWall)((IExposesMemberProblem)exposesMemberProblemWall).MemberProblem;
            foreach (IWallDesignGroupingWithSolution grouping in memberProblemWall.DesignGroupings)
            {
                // Members is read as a List. The Junction test below uses its first element, so a
                // Junction grouping is expected to hold at least one member.
                List<LormeNix.ModeledWall.IModeledWallMember> groupMembers = grouping.Members as List<LormeNix.ModeledWall.IModeledWallMember>;
                // Example: with groupings [Junction J1 whose first member is on component C,
                // Header H containing the member, Junction J2 on C], J1 is collected and the scan
                // goes on, then H is collected and the scan stops, so J2 stays in DesignGroupings.
                if (groupMembers.Contains(member) ||
                    (grouping.GroupingType == DesignGroupingType.Junction &&
                    ((groupMembers.First() as IWoodWallMember).ParentComponent == (member as IWoodWallMember).ParentComponent)))
                {
                    if (groupingsContainingMember == null)
                    {
                        groupingsContainingMember = new List<IWallDesignGroupingWithSolution>();
                    }
                    groupingsContainingMember.Add(grouping);

                    // Only Junction matches let the scan continue, since several Junction
                    // groupings can share one parent component; any other match ends the scan.
                    if (grouping.GroupingType != DesignGroupingType.Junction)
                    {
                        break;
                    }
                }
            }

            if (groupingsContainingMember != null)
            {
                foreach (IWallDesignGroupingWithSolution grouping in groupingsContainingMember)
                {
                    if (memberProblemWall.DesignGroupings.Contains(grouping))
                    {
                        memberProblemWall.DesignGroupings.Remove(grouping);
                        memberProblemWall.NonDesignGroupings.Add(grouping);
                    }
                }
            }

            // Always runs, so removing a member that belongs to no grouping still marks the wall
            // for recalculation.
            ResetWallDesignStatus(exposesMemberProblemWall);
        }
        
        /// <summary>
        /// Moves the wall's member problem back to WallDesignEstimateNotRun when its status is at
        /// or beyond WallProblemEstimateNotRun in the status flow; otherwise the status is left as
        /// it is. Either way, the parent entity is then told to recalculate the wall.
        /// </summary>
        public static void ResetWallDesignStatus(IExposesMemberProblemWall exposesMemberProblemWall)
        {
            IMemberProblemWall wallMemberProblem = (IMemberProblemWall)((IExposesMemberProblem)exposesMemberProblemWall).MemberProblem;
            // PositionInFlow maps each status to an order, and only the comparison of positions
            // decides the result. A status earlier in the flow than WallProblemEstimateNotRun is
            // kept unchanged and is never moved forward.
            ProblemStatus newStatus = ProblemStatusUtilities.PositionInFlow(wallMemberProblem.Status) >= ProblemStatusUtilities.PositionInFlow(ProblemStatus.WallProblemEstimateNotRun)
                                  ? ProblemStatus.WallDesignEstimateNotRun : wallMemberProblem.Status;

            // SetStatus is called even when the status is unchanged. The EntityChanged call with
            // Calculate follows it so the parent sees the new status; the wall is cast to IEntity
            // both to find its Parent and to pass it as the changed entity.
            wallMemberProblem.SetStatus(newStatus);
            ((IEntity)exposesMemberProblemWall).Parent.EntityChanged((IEntity)exposesMemberProblemWall, EntityChangeType.Calculate);
        }

        /// <summary>
        /// The reverse of RemoveDesignGroups: for each member, its matching non-design groupings
        /// are moved back into DesignGroupings.
        /// </summary>
        public static void AddDesignGroups(List<LormeNix.ModeledWall.IModeledWallMember> members)
        {
            foreach (LormeNix.ModeledWall.IModeledWallMember member in members)
            {
                AddDesignGroup(member);
            }
        }

        /// <summary>
        /// Uses the same matching rules as RemoveDesignGroup but searches NonDesignGroupings. A
        /// match is either the member's own grouping or a Junction grouping whose first member
        /// shares its ParentComponent, and the scan stops at the first non-Junction match.
        /// </summary>
        private static void AddDesignGroup(LormeNix.ModeledWall.IModeledWallMember member)
        {
            List<IWallDesignGroupingWithSolution> groupingsContainingMember = null;
            IExposesMemberProblemWall exposesMemberProblemWall = (member as IWoodWallMember).ParentWall as IExposesMemberProblemWall;
            IMemberProblemWall memberProblemWall = (IMemberProblemWall)((IExposesMemberProblem)exposesMemberProblemWall).MemberProblem;
            foreach (IWallDesignGroupingWithSolution grouping in memberProblemWall.NonDesignGroupings)
            {
                List<LormeNix.ModeledWall.IModeledWallMember> groupMembers = grouping.Members as List<LormeNix.ModeledWall.IModeledWallMember>;
                if (groupMembers.Contains(member) ||
                    (grouping.GroupingType == DesignGroupingType.Junction &&
                    ((groupMembers.First() as IWoodWallMember).ParentComponent == (member as IWoodWallMember).ParentComponent)))
                {
                    if (groupingsContainingMember == null)
                    {
                        groupingsContainingMember = new List<IWallDesignGroupingWithSolution>();
                    }
                    groupingsContainingMember.Add(grouping);

                    if (grouping.GroupingType != DesignGroupingType.Junction)
                    {
                        break;
                    }
                }
            }

            if (groupingsContainingMember != null)
            {
                foreach (IWallDesignGroupingWithSolution grouping in groupingsContainingMember)
                {
                    // The Contains check keeps DesignGroupings free of duplicates. A grouping that
                    // is already there is not added again and is also not removed from
                    // NonDesignGroupings.
                    if (!memberProblemWall.DesignGroupings.Contains(grouping))
                    {
                        memberProblemWall.DesignGroupings.Add(grouping);
                        memberProblemWall.NonDesignGroupings.Remove(grouping);
                    }
                }

                // Sits inside the null check, so the status is reset only when at least one
                // grouping matched; a member found in no non-design grouping leaves the wall
                // untouched.
                ResetWallDesignStatus(exposesMemberProblemWall);
            }
        }

        /// <summary>
        /// True when the member's type is in the union of the category type lists and its parent
        /// component maps to one of the types in AllValidParentComponentTypes. A member that is not
        /// an IWoodWallMember fails the second test.
        /// </summary>
        public static bool MemberEligibleForWallDesign(LormeNix.ModeledWall.IModeledWallMember member)
        {
            return AllDesignableMemberTypes.Contains(member.EntityMemberType) &&
                VerifyParentComponentType(AllValidParentComponentTypes, member as IWoodWallMember);
        }

        /// <summary>
        /// True when either member of the contact area belongs to a CriticalStuds component flagged
        /// IsNailer; a parent component of any other type counts as not a nailer.
        /// </summary>
        static bool IsNailingStudContactArea(LormeNix.ModeledWall.IMemberContactArea memberContactArea)
        {
            var parentComponent = (memberContactArea.Member1 as IWoodWallMember).ParentComponent as CriticalStuds;
            if (parentComponent != null && parentComponent.IsNailer)
            {
                return true;
            }
            parentComponent = (memberContactArea.Member2 as IWoodWallMember).ParentComponent as CriticalStuds;
            if (parentComponent != null && parentComponent.IsNailer)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a new list, never null. A null input gives an empty list, excludeNailingStud
        /// false copies every area, and true drops every area touching a nailer stud. The critical
        /// stud design pass uses the filtered list, so members of nailer components take no part in
        /// that pass.
        /// </summary>
        static List<LormeNix.ModeledWall.IMemberContactArea> FilterContactAreas(List<LormeNix.ModeledWall.IMemberContactArea> memberContactAreas, bool excludeNailingStud)
        {
            List<LormeNix.ModeledWall.IMemberContactArea> filteredList = new List<LormeNix.ModeledWall.IMemberContactArea>();
            if (memberContactAreas != null)
            {
                foreach (var m in memberContactAreas)
                {
                    if (excludeNailingStud == false || !IsNailingStudContactArea(m))
                    {
                        filteredList.Add(m);
                    }
                }
            }
            return filteredList;
        }

        /// <summary>
        /// The complement of FilterContactAreas with true: keeps only areas touching a nailer stud,
        /// and again returns an empty list for null input.
        /// </summary>
        static List<LormeNix.ModeledWall.IMemberContactArea> GetNailingStudContactAreas(List<LormeNix.ModeledWall.IMemberContactArea> memberContactAreas)
        {
            List<LormeNix.ModeledWall.IMemberContactArea> filteredList = new List<LormeNix.ModeledWall.IMemberContactArea>();
            if (memberContactAreas != null)
            {
                foreach (var m in memberContactAreas)
                {
                    if (IsNailingStudContactArea(m))
                    {
                        filteredList.Add(m);
                    }
                }
            }
            return filteredList;
        }

        /// <summary>
        /// Returns null when wall design is unsupported or no engine exists. Otherwise returns a
        /// new list of candidate groupings built from members outside every design grouping. The
        /// passes run in the same order as in ProcessWallDesignGroups, add extra passes for Post
        /// components, and ignore both the per-category switches and the load-bearing flag.
        /// </summary>
        public static IEnumerable<IWallDesignGroupingWithSolution> CalculateGroupsNotRequiringDesign(IWoodWall woodWall)
        {
            if (ProgramConfiguration.IsWallDesignSupported() && WallDesignEngineUtility.EngineExists)
            {
                List<IWallDesignGroupingWithSolution> retList = new List<IWallDesignGroupingWithSolution>();

                var exposesMemberProblemWall = woodWall as IExposesMemberProblemWall;
                // The as casts give null if the wall or its contact area collection is of another
                // type. The one contact area list is shared by every pass below.
                List<LormeNix.ModeledWall.IMemberContactArea> memberContactAreas = exposesMemberProblemWall.GetMemberContactAreas() as List<LormeNix.ModeledWall.IMemberContactArea>;
                var memberProblemWall = (IMemberProblemWall)((IExposesMemberProblem)exposesMemberProblemWall).MemberProblem;
                // Starts as the members of the current design groupings.
                // PopulateNonDesignWallGroup appends the members of each candidate it keeps, so
                // later passes skip members already used by earlier ones.
                List<LormeNix.ModeledWall.IModeledWallMember> membersAlreadyGrouped = memberProblemWall.GetMembersFromDesignGroupings();

                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.Header,
                                                            LintelGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.OpeningAssembly,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));

                // This critical stud pass gets all contact areas, nailer ones included, unlike the
                // design pass, which filters them.
                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.CriticalStuds,
                                                            CriticalStudsGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.EndStuds,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));
                // 1.20.8 Nailer Studs that are being recognized as non design groupings are being excluded so that they do show up in the critical stud location
                List<LormeNix.ModeledWall.IMemberContactArea> nailingContactAreas = GetNailingStudContactAreas(memberContactAreas);
                // Runs the critical stud pass again on the nailer contact areas only. Members kept
                // by the previous pass are already in membersAlreadyGrouped, so only studs that
                // are still ungrouped can form new candidates here.
                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.CriticalStuds,
                                                            CriticalStudsGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.EndStuds,
                                                            nailingContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));

                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.BeamPocket,
                                                            BeamPocketStudsGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.BeamPocket,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));

                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.OpeningShoulder,
                                                            OpeningStudsGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.OpeningAssembly,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));

                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.TopPlate,
                                                            TopPlateGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.TopPlates,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));

                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.BottomPlate,
                                                            BottomPlateGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.BottomPlates,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));

                // Common studs are grouped under the CriticalStuds grouping type for both
                // CommonStuds and PitchBreakStud components, as in the design pass.
                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.CriticalStuds,
                                                            CommonStudsGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.CommonStuds,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));

                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.CriticalStuds,
                                                            CommonStudsGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.PitchBreakStud,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));

                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.Trimmer,
                                                            LintelTrimmersGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.OpeningAssembly,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));

                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.Sill,
                                                            SillTrimmersGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.OpeningAssembly,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));

                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.UnderOvers,
                                                            UnderOversGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.OpeningAssembly,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));

                // Junction candidates come from studs of Cap components, and GetGroupsByMemberType
                // applies the Cap contact rules from ValidMemberContactForGroup to them.
                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.Junction,
                                                            JunctionsGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.Cap,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));

                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.CriticalStuds,
                                                            EndStudsGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.PitchBreaks,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));

                // The passes from here on repeat earlier categories for members of Post
                // components, which ProcessWallDesignGroups does not group for design.
                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.Header,
                                                            LintelGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.Post,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));

                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.OpeningShoulder,
                                                            OpeningStudsGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.Post,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));

                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.Trimmer,
                                                            LintelTrimmersGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.Post,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));

                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.Sill,
                                                            SillTrimmersGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.Post,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));

                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.UnderOvers,
                                                            UnderOversGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.Post,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));

                retList.AddRange(PopulateNonDesignWallGroup(DesignGroupingType.CriticalStuds,
                                                            CommonStudsGroupMemberTypes,
                                                            LormeNix.Integration.FramingModel.WoodWallComponentType.Post,
                                                            memberContactAreas,
                                                            memberProblemWall,
                                                            membersAlreadyGrouped));
                
                return retList;
            }
            // Returns null rather than an empty list. ProcessWallDesignGroups calls this only
            // under the same feature guard, so it always receives a list there.
            return null;
        }

        /// <summary>
        /// Forms candidate groupings of one category the same way PopulateWallDesignGroup does.
        /// Instead of storing them, it returns only the candidates that match no existing design
        /// grouping.
        /// </summary>
        private static IEnumerable<IWallDesignGroupingWithSolution> PopulateNonDesignWallGroup(LormeNix.ModeledWall.DesignGroupingType designGroupingType,
                                                                                            List<LormeNix.EntityTypes.EntityTypeMember> memberTypes,
                                                                                            LormeNix.Integration.FramingModel.WoodWallComponentType parentComponentType,
                                                                                            List<LormeNix.ModeledWall.IMemberContactArea> memberContactAreas,
                                                                                            IMemberProblemWall memberProblemWall,
                                                                                            List<LormeNix.ModeledWall.IModeledWallMember> membersAlreadyGrouped)
        {
            List<IWallDesignGroupingWithSolution> groupings = new List<IWallDesignGroupingWithSolution>();

            // Keys are the member sets; the contact segments held in the values are not read here.
            Dictionary<List<LormeNix.ModeledWall.IModeledWallMember>, List<LormeNix.Geometry.LineSeg2D>> membersGroupedByMemberType =
                GetGroupsByMemberType(memberTypes, parentComponentType, memberContactAreas, membersAlreadyGrouped);

            foreach (List<LormeNix.ModeledWall.IModeledWallMember> memberGroup in membersGroupedByMemberType.Keys)
            {
                // The fallback step may append a member to memberGroup, so it runs before the
                // grouping is built and before the match test.
                UpdateGroupsWithFallbackMemberType(designGroupingType, memberGroup, memberContactAreas, membersAlreadyGrouped);

                IWallDesignGroupingWithSolution wallDesignGrouping = new WallDesignGrouping(designGroupingType, memberGroup);

                // A candidate that overlaps a design grouping under WallDesignGroupingsMatch is
                // dropped, and its members stay available to later passes.
                if (!WallDesignGroupingRequiresDesign(wallDesignGrouping, memberProblemWall))
                {
                    groupings.Add(wallDesignGrouping);
                    // Appends to the caller's list, which serves as the exclusion list for every
                    // later pass of CalculateGroupsNotRequiringDesign.
                    membersAlreadyGrouped.AddRange(memberGroup);
                }
            }

            return groupings;
        }

        /// <summary>
        /// Determines whether a hypothetical wall design group needs to be designed
        /// by comparing it to the actual wall design groups for the current member problem.
        /// </summary>
        /// <param name="wallDesignGrouping"></param>
        /// <param name="memberProblemWall"></param>
        /// <returns></returns>
        private static bool WallDesignGroupingRequiresDesign(LormeNix.ModeledWall.IWallDesignGrouping wallDesignGrouping, IMemberProblemWall memberProblemWall)
        {
            // Returns true as soon as an existing design grouping matches the candidate; an empty
            // DesignGroupings list gives false.
            bool matchingWallDesignGroupingFound = false;

            foreach (LormeNix.ModeledWall.IWallDesignGrouping wallDesignGroup in memberProblemWall.DesignGroupings)
            {
                if (WallDesignGroupingsMatch(wallDesignGrouping, wallDesignGroup))
                {
                    matchingWallDesignGroupingFound = true;
                    break;
                }
            }

            return matchingWallDesignGroupingFound;
        }

        /// <summary>
        /// Example of the first-member rule: {A, B, C} and {C, D} match, because the second list
        /// starts with C, which is in the first. {A, B} and {C, B} share B yet do not match, since
        /// neither A nor C is in the other list.
        /// </summary>
        private static bool WallDesignGroupingsMatch(LormeNix.ModeledWall.IWallDesignGrouping wallDesignGroupingOne, LormeNix.ModeledWall.IWallDesignGrouping wallDesignGroupingTwo)
        {
            // The as casts expect Members to be a List. The Count checks come before indexing [0],
            // so a grouping with no members never matches.
            List<LormeNix.ModeledWall.IModeledWallMember> wallDesignGroupingOneMembers = wallDesignGroupingOne.Members as List<LormeNix.ModeledWall.IModeledWallMember>;
            List<LormeNix.ModeledWall.IModeledWallMember> wallDesignGroupingTwoMembers = wallDesignGroupingTwo.Members as List<LormeNix.ModeledWall.IModeledWallMember>;

            // They match only if either the first member of Group One is found in Group Two or
            // if the first member of Group Two is found in Group One.
            if (wallDesignGroupingOneMembers.Count == 0 || wallDesignGroupingTwoMembers.Count == 0)
            {
                return false;
            }
            if (wallDesignGroupingOneMembers.Contains(wallDesignGroupingTwoMembers[0]) ||
                wallDesignGroupingTwoMembers.Contains(wallDesignGroupingOneMembers[0]))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The union of ten category lists, built fresh on each read. Duplicates such as KingStud
        /// and BlockingMemberStud are kept and do not affect Contains. The Junction and end stud
        /// lists are not added, but each holds the same four types as the common stud list.
        /// </summary>
        private static List<LormeNix.EntityTypes.EntityTypeMember> AllDesignableMemberTypes
        {
            get
            {
                List<LormeNix.EntityTypes.EntityTypeMember> memberTypes = new List<LormeNix.EntityTypes.EntityTypeMember>();
                memberTypes.AddRange(LintelGroupMemberTypes);
                memberTypes.AddRange(CriticalStudsGroupMemberTypes);
                memberTypes.AddRange(BeamPocketStudsGroupMemberTypes);
                memberTypes.AddRange(OpeningStudsGroupMemberTypes);
                memberTypes.AddRange(TopPlateGroupMemberTypes);
                memberTypes.AddRange(BottomPlateGroupMemberTypes);
                memberTypes.AddRange(CommonStudsGroupMemberTypes);
                memberTypes.AddRange(LintelTrimmersGroupMemberTypes);
                memberTypes.AddRange(SillTrimmersGroupMemberTypes);
                memberTypes.AddRange(UnderOversGroupMemberTypes);
                return memberTypes;
            }
        }

        /// <summary>
        /// Each type list below is a new instance on every read, so a caller that changes a
        /// returned list does not affect other callers.
        /// </summary>
        private static List<LormeNix.EntityTypes.EntityTypeMember> LintelGroupMemberTypes
        {
            get 
            {
                return new List<LormeNix.EntityTypes.EntityTypeMember>()
                {
                    LormeNix.EntityTypes.EntityTypeMember.NotchedLintelBlock,
                    LormeNix.EntityTypes.EntityTypeMember.LintelBlockSpacer,
                    LormeNix.EntityTypes.EntityTypeMember.LintelBlockNail,
                    LormeNix.EntityTypes.EntityTypeMember.LintelBlock,
                    LormeNix.EntityTypes.EntityTypeMember.SpacerSteel,
                    LormeNix.EntityTypes.EntityTypeMember.TieStrap,
                    LormeNix.EntityTypes.EntityTypeMember.PreBowedLintelBlock
                };
            }
        }

        private static List<LormeNix.EntityTypes.EntityTypeMember> CriticalStudsGroupMemberTypes
        {
            get
            {
                return new List<LormeNix.EntityTypes.EntityTypeMember>()
                {
                    LormeNix.EntityTypes.EntityTypeMember.CriticalStud
                };
            }
        }

        private static List<LormeNix.EntityTypes.EntityTypeMember> BeamPocketStudsGroupMemberTypes
        {
            get
            {
                return new List<LormeNix.EntityTypes.EntityTypeMember>()
                {
                    LormeNix.EntityTypes.EntityTypeMember.BlockingMemberStud,
                    LormeNix.EntityTypes.EntityTypeMember.KingStud
                };
            }
        }

        /// <summary>
        /// Holds the same two types as the beam pocket list. The two categories are told apart only
        /// by the parent component type passed with them: BeamPocket for one, and OpeningAssembly
        /// or Post for the other.
        /// </summary>
        private static List<LormeNix.EntityTypes.EntityTypeMember> OpeningStudsGroupMemberTypes
        {
            get
            {
                return new List<LormeNix.EntityTypes.EntityTypeMember>()
                {
                    LormeNix.EntityTypes.EntityTypeMember.BlockingMemberStud,
                    LormeNix.EntityTypes.EntityTypeMember.KingStud
                };
            }
        }

        private static List<LormeNix.EntityTypes.EntityTypeMember> TopPlateGroupMemberTypes
        {
            get
            {
                return new List<LormeNix.EntityTypes.EntityTypeMember>()
                {
                    LormeNix.EntityTypes.EntityTypeMember.TopPlate2x,
                    LormeNix.EntityTypes.EntityTypeMember.TopPlate1x
                };
            }
        }

        private static List<LormeNix.EntityTypes.EntityTypeMember> BottomPlateGroupMemberTypes
        {
            get
            {
                return new List<LormeNix.EntityTypes.EntityTypeMember>()
                {
                    LormeNix.EntityTypes.EntityTypeMember.BottomPlate2x,
                    LormeNix.EntityTypes.EntityTypeMember.BottomPlate1x,
                    LormeNix.EntityTypes.EntityTypeMember.MullionStudBottomPlate1x,
                    LormeNix.EntityTypes.EntityTypeMember.MullionStudBottomPlate2x
                };
            }
        }

        /// <summary>
        /// Holds the same four stud types as the junction and end stud lists. The categories differ
        /// in the parent component passed with them: CommonStuds or PitchBreakStud here, Cap for
        /// junctions and PitchBreaks for end studs.
        /// </summary>
        private static List<LormeNix.EntityTypes.EntityTypeMember> CommonStudsGroupMemberTypes
        {
            get
            {
                return new List<LormeNix.EntityTypes.EntityTypeMember>()
                {
                    LormeNix.EntityTypes.EntityTypeMember.Stud,
                    LormeNix.EntityTypes.EntityTypeMember.OneSidedPeakStud,
                    LormeNix.EntityTypes.EntityTypeMember.CommonStud1x4,
                    LormeNix.EntityTypes.EntityTypeMember.CommonStud2x4
                };
            }
        }

        /// <summary>
        /// LintelBlockSpacer also appears in the lintel list. Within one wall, whichever enabled
        /// pass runs first claims a spacer, since later passes exclude members that are already
        /// grouped.
        /// </summary>
        private static List<LormeNix.EntityTypes.EntityTypeMember> LintelTrimmersGroupMemberTypes
        {
            get
            {
                return new List<LormeNix.EntityTypes.EntityTypeMember>()
                {
                    LormeNix.EntityTypes.EntityTypeMember.LintelBlockSpacer,
                    LormeNix.EntityTypes.EntityTypeMember.LintelTrimmer
                };
            }
        }

        private static List<LormeNix.EntityTypes.EntityTypeMember> SillTrimmersGroupMemberTypes
        {
            get
            {
                return new List<LormeNix.EntityTypes.EntityTypeMember>()
                {
                    LormeNix.EntityTypes.EntityTypeMember.OpeningStud
                };
            }
        }

        private static List<LormeNix.EntityTypes.EntityTypeMember> UnderOversGroupMemberTypes
        {
            get 
            {
                return new List<LormeNix.EntityTypes.EntityTypeMember>()
                {
                    LormeNix.EntityTypes.EntityTypeMember.SillPlate,
                    LormeNix.EntityTypes.EntityTypeMember.LedgerBoard,
                    LormeNix.EntityTypes.EntityTypeMember.TrimmerBlockingBlock
                };
            }
        }

        private static List<LormeNix.EntityTypes.EntityTypeMember> JunctionsGroupMemberTypes
        {
            get
            {
                return new List<LormeNix.EntityTypes.EntityTypeMember>()
                {
                    LormeNix.EntityTypes.EntityTypeMember.Stud,
                    LormeNix.EntityTypes.EntityTypeMember.OneSidedPeakStud,
                    LormeNix.EntityTypes.EntityTypeMember.CommonStud1x4,
                    LormeNix.EntityTypes.EntityTypeMember.CommonStud2x4
                };
            }
        }

        private static List<LormeNix.EntityTypes.EntityTypeMember> EndStudsGroupMemberTypes
        {
            get
            {
                return new List<LormeNix.EntityTypes.EntityTypeMember>()
                {
                    LormeNix.EntityTypes.EntityTypeMember.Stud,
                    LormeNix.EntityTypes.EntityTypeMember.OneSidedPeakStud,
                    LormeNix.EntityTypes.EntityTypeMember.CommonStud1x4,
                    LormeNix.EntityTypes.EntityTypeMember.CommonStud2x4
                };
            }
        }

        /// <summary>
        /// Runs ProcessWallDesignGroups for each wall. The feature check here skips the loop
        /// entirely when wall design is unavailable, and each inner call repeats the same check.
        /// </summary>
        public static void ProcessWallDesignGroups(List<IWoodWall> woodWalls, IJobPortalEx jobPortal)
        {
            if (ProgramConfiguration.IsWallDesignSupported() && WallDesignEngineUtility.EngineExists)
            {
                foreach (IWoodWall woodWall in woodWalls)
                {
                    ProcessWallDesignGroups(woodWall, jobPortal);
                }
            }
        }

        /// <summary>
        /// For each wall, first removes user designable entities of the changed member types, then
        /// rebuilds the wall's groupings. The wall is added to wallsToRefabricate when
        /// UserModifiedDesignableEntitiesExist returns true after the removal.
        /// </summary>
        public static void ProcessWallDesignGroupsByType(List<IWoodWall> woodWalls, IJobPortalEx jobPortal, List<DesignMembersProperties.MemberType> changedTypes, EntityCollection wallsToRefabricate)
        {
            if (ProgramConfiguration.IsWallDesignSupported() && WallDesignEngineUtility.EngineExists)
            {
                foreach (IWoodWall woodWall in woodWalls)
                {
                    woodWall.RemoveUserDesignableEntities(changedTypes);
                    // Read after RemoveUserDesignableEntities and before the groupings are
                    // rebuilt, so the rebuild has no effect on the answer that decides
                    // refabrication.
                    bool userDesignableEntityRemoved = woodWall.UserModifiedDesignableEntitiesExist();
                    ProcessWallDesignGroups(woodWall, jobPortal);
                    if (userDesignableEntityRemoved)
                    {
                        wallsToRefabricate.Add(woodWall);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds both grouping lists of one wall from scratch. Design groupings are created only
        /// for load-bearing walls and only for categories switched on in the job's design member
        /// settings. Non-design groupings are then recomputed for every wall, so a wall that is not
        /// load-bearing ends with non-design groupings only.
        /// </summary>
        public static void ProcessWallDesignGroups(IWoodWall woodWall, IJobPortalEx jobPortal)
        {
            if (ProgramConfiguration.IsWallDesignSupported() && WallDesignEngineUtility.EngineExists)
            {
                // The per-category switches read below come from the job's
                // DisplayDesignMembersProperties, taken through its ContainedProperties.
                DesignMembersProperties designMembersProperties = jobPortal.Job.CreatePropertiesType<DisplayDesignMembersProperties>().ContainedProperties;
                IExposesMemberProblemWall exposesMemberProblemWall = woodWall as IExposesMemberProblemWall;
                List<LormeNix.ModeledWall.IMemberContactArea> memberContactAreas = exposesMemberProblemWall.GetMemberContactAreas() as List<LormeNix.ModeledWall.IMemberContactArea>;
                IMemberProblemWall memberProblemWall = (IMemberProblemWall)((IExposesMemberProblem)exposesMemberProblemWall).MemberProblem;

                // All three lists are cleared before any pass runs, so no grouping from an earlier
                // run survives. The test window list is static, so clearing it also drops entries
                // that other walls added.
                memberProblemWall.DesignGroupings.Clear();
                memberProblemWall.NonDesignGroupings.Clear();
                DesignGroupingsTestDetails.GroupsToShowInTestWindow.Clear();

                // Pass order matters. PopulateWallDesignGroup excludes members that are already in
                // a design grouping, so a member that fits two categories joins the earlier one.
                // For example, the Header pass takes a LintelBlockSpacer before the Trimmer pass
                // sees it.
                if (woodWall.IsLoadBearing)
                {
                    if (designMembersProperties.DesignWallLintels)
                    {
                        PopulateWallDesignGroup(DesignGroupingType.Header,
                                                LintelGroupMemberTypes,
                                                LormeNix.Integration.FramingModel.WoodWallComponentType.OpeningAssembly,
                                                memberContactAreas,
                                                memberProblemWall);
                    }

                    if (designMembersProperties.DesignWallCriticalStuds)
                    {
                        // Contact areas touching nailer studs are dropped for this pass only;
                        // CalculateGroupsNotRequiringDesign later gives those studs their own
                        // critical stud pass.
                        List<LormeNix.ModeledWall.IMemberContactArea> filteredContactAreaList = FilterContactAreas(memberContactAreas, true);
                        PopulateWallDesignGroup(DesignGroupingType.CriticalStuds,
                                                CriticalStudsGroupMemberTypes,
                                                LormeNix.Integration.FramingModel.WoodWallComponentType.EndStuds,
                                                filteredContactAreaList,
                                                memberProblemWall);
                    }

                    if (designMembersProperties.DesignWallBeamPocketStuds)
                    {
                        PopulateWallDesignGroup(DesignGroupingType.BeamPocket,
                                                BeamPocketStudsGroupMemberTypes,
                                                LormeNix.Integration.FramingModel.WoodWallComponentType.BeamPocket,
                                                memberContactAreas,
                                                memberProblemWall);
                    }

                    if (designMembersProperties.DesignWallOpeningStuds)
                    {
                        PopulateWallDesignGroup(DesignGroupingType.OpeningShoulder,
                                                OpeningStudsGroupMemberTypes,
                                                LormeNix.Integration.FramingModel.WoodWallComponentType.OpeningAssembly,
                                                memberContactAreas,
                                                memberProblemWall);
                    }

                    if (designMembersProperties.DesignWallTopPlates)
                    {
                        PopulateWallDesignGroup(DesignGroupingType.TopPlate,
                                                TopPlateGroupMemberTypes,
                                                LormeNix.Integration.FramingModel.WoodWallComponentType.TopPlates,
                                                memberContactAreas,
                                                memberProblemWall);
                    }

                    if (designMembersProperties.DesignWallBottomPlates)
                    {
                        PopulateWallDesignGroup(DesignGroupingType.BottomPlate,
                                                BottomPlateGroupMemberTypes,
                                                LormeNix.Integration.FramingModel.WoodWallComponentType.BottomPlates,
                                                memberContactAreas,
                                                memberProblemWall);
                    }

                    // Both CommonStuds and PitchBreakStud components are grouped as CriticalStuds
                    // under the single common stud switch. PitchBreakStud contacts must also pass
                    // ArePitchBreakStudsInSameGroup.
                    if (designMembersProperties.DesignWallCommonStuds)
                    {
                        PopulateWallDesignGroup(DesignGroupingType.CriticalStuds,
                                                CommonStudsGroupMemberTypes,
                                                LormeNix.Integration.FramingModel.WoodWallComponentType.CommonStuds,
                                                memberContactAreas,
                                                memberProblemWall);

                        PopulateWallDesignGroup(DesignGroupingType.CriticalStuds,
                                                CommonStudsGroupMemberTypes,
                                                LormeNix.Integration.FramingModel.WoodWallComponentType.PitchBreakStud,
                                                memberContactAreas,
                                                memberProblemWall);
                    }

                    if (designMembersProperties.DesignWallLintelTrimmers)
                    {
                        PopulateWallDesignGroup(DesignGroupingType.Trimmer,
                                                LintelTrimmersGroupMemberTypes,
                                                LormeNix.Integration.FramingModel.WoodWallComponentType.OpeningAssembly,
                                                memberContactAreas,
                                                memberProblemWall);
                    }

                    if (designMembersProperties.DesignWallSillTrimmers)
                    {
                        PopulateWallDesignGroup(DesignGroupingType.Sill,
                                                SillTrimmersGroupMemberTypes,
                                                LormeNix.Integration.FramingModel.WoodWallComponentType.OpeningAssembly,
                                                memberContactAreas,
                                                memberProblemWall);
                    }

                    if (designMembersProperties.DesignWallUnderOvers)
                    {
                        PopulateWallDesignGroup(DesignGroupingType.UnderOvers,
                                                UnderOversGroupMemberTypes,
                                                LormeNix.Integration.FramingModel.WoodWallComponentType.OpeningAssembly,
                                                memberContactAreas,
                                                memberProblemWall);
                    }

                    if (designMembersProperties.DesignWallJunctions)
                    {
                        // Junction groupings come from Cap components. RemoveDesignGroup and
                        // AddDesignGroup treat this type specially and move all junction groupings
                        // of one component together.
                        PopulateWallDesignGroup(DesignGroupingType.Junction,
                                                JunctionsGroupMemberTypes,
                                                LormeNix.Integration.FramingModel.WoodWallComponentType.Cap,
                                                memberContactAreas,
                                                memberProblemWall);
                    }

                    if (designMembersProperties.DesignWallEndStuds)
                    {
                        PopulateWallDesignGroup(DesignGroupingType.CriticalStuds,
                                                EndStudsGroupMemberTypes,
                                                LormeNix.Integration.FramingModel.WoodWallComponentType.PitchBreaks,
                                                memberContactAreas,
                                                memberProblemWall);
                    }

                    // Clamps the status: a problem that has moved past WallDesignEstimateNotRun in
                    // the flow is set back to it, and a status at or before that point is left
                    // alone. This runs only for load-bearing walls.
                    if (ProblemStatusUtilities.PositionInFlow(memberProblemWall.Status) > ProblemStatusUtilities.PositionInFlow(ProblemStatus.WallDesignEstimateNotRun))
                    {
                        memberProblemWall.SetStatus(ProblemStatus.WallDesignEstimateNotRun);
                    }
                }

                // Replaces the list object instead of filling the cleared one. The as cast
                // succeeds because CalculateGroupsNotRequiringDesign returns a List, and it cannot
                // return null here since the same feature guard is already true.
                memberProblemWall.NonDesignGroupings = CalculateGroupsNotRequiringDesign(woodWall) as List<IWallDesignGroupingWithSolution>;
                
                // Notifies the parent once with Calculate, after both lists are final.
                woodWall.Parent.EntityChanged(woodWall, EntityChangeType.Calculate);
            }
        }

        /// <summary>
        /// Calls to the methods marked Conditional("DEBUG") are kept only in builds that define
        /// DEBUG, so they cost nothing in other builds.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private static void DebugDesignGroupings(IMemberProblemWall memberProblemWall, string title)
        {
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private static void DebugDesignGroupings(List<LormeNix.ModeledWall.IModeledWallMember> members, string title)
        {
            if (members.Any())
            {
                var memberProblem = ((IExposesMemberProblem)((members.First() as IWoodWallMember).ParentWall as IExposesMemberProblemWall)).MemberProblem;
            }
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private static void DoDebugDesignGroupings(IMemberProblemWall memberProblemWall, string title)
        {
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private static void DebugGroupings(List<IWallDesignGroupingWithSolution> groupings)
        {
            // Builds a line of member labels for each grouping through DebugMember.
            foreach (IWallDesignGroupingWithSolution grouping in groupings)
            {
                string str = "";
                foreach (LormeNix.ModeledWall.IModeledWallMember member in grouping.Members)
                {
                    str += DebugMember(member) + " ";
                }
            }
        }

        /// <summary>
        /// Labels a member with its type and the smallest X of its polygon, rounded to an integer;
        /// for example, a Stud whose left edge is at 12.6 gives "Stud_13". A member with no parent
        /// wall gives its type followed by "_ParentWallIsNull".
        /// </summary>
        private static string DebugMember(LormeNix.ModeledWall.IModeledWallMember member)
        {
            if ((member as IWoodWallMember).ParentWall != null)
            {
                int minX = (int)System.Math.Round(member.Polygon.Min(point => point.X));
                return member.EntityMemberType.ToString() + "_" + minX;
            }
            return member.EntityMemberType.ToString() + "_ParentWallIsNull";
        }

        /// <summary>
        /// Creates the design groupings of one category. Members already in any design grouping are
        /// excluded, and the remaining matching members are joined into connected sets. Each set
        /// may gain one fallback member and then becomes a new grouping in DesignGroupings.
        /// </summary>
        private static void PopulateWallDesignGroup(LormeNix.ModeledWall.DesignGroupingType designGroupingType,
                                                    List<LormeNix.EntityTypes.EntityTypeMember> memberTypes,
                                                    LormeNix.Integration.FramingModel.WoodWallComponentType parentComponentType,
                                                    List<LormeNix.ModeledWall.IMemberContactArea> memberContactAreas,
                                                    IMemberProblemWall memberProblemWall)
        {
            // Read fresh on each call, so groupings added by earlier passes in
            // ProcessWallDesignGroups are excluded. Groupings added later in this same call are
            // not in this list.
            List<LormeNix.ModeledWall.IModeledWallMember> membersAlreadyGrouped = memberProblemWall.GetMembersFromDesignGroupings();

            Dictionary<List<LormeNix.ModeledWall.IModeledWallMember>, List<LormeNix.Geometry.LineSeg2D>> membersGroupedByMemberType =
                GetGroupsByMemberType(memberTypes, parentComponentType, memberContactAreas, membersAlreadyGrouped);

            foreach (List<LormeNix.ModeledWall.IModeledWallMember> memberGroup in membersGroupedByMemberType.Keys)
            {
                UpdateGroupsWithFallbackMemberType(designGroupingType, memberGroup, memberContactAreas, membersAlreadyGrouped);
                AddWallDesignGroup(designGroupingType, memberGroup, memberProblemWall);
            }
        }

        /// <summary>
        /// Builds the grouping and fills its header consider list, and only then adds it to
        /// DesignGroupings.
        /// </summary>
        private static void AddWallDesignGroup(LormeNix.ModeledWall.DesignGroupingType designGroupingType,
                                         List<LormeNix.ModeledWall.IModeledWallMember> memberGroup,
                                         IMemberProblemWall memberProblemWall)
        {
            IWallDesignGroupingWithSolution wallDesignGrouping = new WallDesignGrouping(designGroupingType, memberGroup);

            AddDesignConsiderList(wallDesignGrouping);

            memberProblemWall.DesignGroupings.Add(wallDesignGrouping);
        }

        /// <summary>
        /// Rebuilds the grouping's consider dictionary from scratch. Only NotchedLintelBlock
        /// members add an entry, and there is at most one entry per member type.
        /// </summary>
        private static void AddDesignConsiderList(IWallDesignGroupingWithSolution wallDesignGrouping)
        {            
            wallDesignGrouping.DesignConsiderListDictionary.Clear();
            foreach(LormeNix.ModeledWall.IModeledWallMember member in wallDesignGrouping.Members)
            {
                // Only consider up to 1 of each member type in the dictionary!
                // We are only asking 1 headers to be selected for all the members
                if (!wallDesignGrouping.DesignConsiderListDictionary.ContainsKey(member.EntityMemberType))
                {
                    // Because of the ContainsKey test, the first NotchedLintelBlock whose parent
                    // is an OpeningAssembly supplies the list. If a block's parent is not an
                    // OpeningAssembly, no key is added and the next such block is tried.
                    switch (member.EntityMemberType)
                    {
                        case LormeNix.EntityTypes.EntityTypeMember.NotchedLintelBlock:
                            AddHeaderToDesignConsiderList(wallDesignGrouping, member);
                            break;
                        default:
                            break;
                    }
                }
            }            
        }

        /// <summary>
        /// Builds the header products to consider for a notched lintel block from its
        /// OpeningAssembly's header material and stores them under the member's type. A member with
        /// any other parent component adds nothing.
        /// </summary>
        private static void AddHeaderToDesignConsiderList(IWallDesignGroupingWithSolution wallDesignGrouping, LormeNix.ModeledWall.IModeledWallMember member)
        {
            // Casts to the concrete WoodWallMember class, so a member of another IWoodWallMember
            // implementation gives null here.
            IWoodWallMember woodWallMember = member as WoodWallMember;
            OpeningAssembly openingAssembly = woodWallMember.ParentComponent as OpeningAssembly;
            if (openingAssembly != null)
            {
                var products = new List<Lormenix.Design.IProduct>();
                var headerDesignMaterial = openingAssembly.Properties.HeaderMaterial;

                // By default, the product list is expanded only when the opening's header style is
                // the default Products style.
                bool overrideHeaderMaterial = openingAssembly.Properties.HeaderStyleProps.ID ==
                                              HeaderStyleLibraryAccessor.DefaultHeaderStyleIdentifier(
                                                  DefaultHeaderStyle.Products);
                // In the RoofAndFloor configuration this rule is replaced: the list is expanded
                // only when the library holds exactly one header for the style ID, and not at all
                // when no library accessor is available.
                if (ProgramConfiguration.IsCurrentConfiguration(Configuration.RoofAndFloor))
                {
                    ILibrarySettingsAccessor libAccess =
                        Daldaren.EntityManager.LibraryManager.CreateLibrarySettingsAccessor(woodWallMember.ContainingJob);
                    overrideHeaderMaterial = libAccess != null
                                                 ? (HeaderStyleLibraryAccessor.GetHeaderCount(libAccess,
                                                                                              openingAssembly.Properties.
                                                                                                  HeaderStyleProps.
                                                                                                  ID) == 1)
                                                 : false;
                }
                if (overrideHeaderMaterial)
                {
                    // In the expanded case, one product is made per design material of the spacing
                    // design selection, each carrying that material's ply count. The last argument
                    // to Product.NewInstance is 0 in every call here.
                    foreach (
                        IDesignMaterial designMaterial in headerDesignMaterial.SpacingDesignSelection.GetDesignMaterials
                            ())
                    {
                        Lormenix.Design.IProduct product =
                            Daldaren.Engineering.Product.NewInstance(designMaterial.ContainedMaterial.InventoryMaterial,
                                                                      designMaterial.Plies, 0f);
                        products.Add(product);
                    }
                }
                else
                {
                    // Otherwise, a single one-ply product is made from the selected inventory
                    // material.
                    Lormenix.Design.IProduct product =
                        Daldaren.Engineering.Product.NewInstance(headerDesignMaterial.MaterialSelection.SelectedInventoryMaterial, 1, 0f);
                    products.Add(product);
                }
                // Stored under the member's type, so the ContainsKey check in
                // AddDesignConsiderList stops later members of that type from calling this again.
                wallDesignGrouping.DesignConsiderListDictionary.Add(member.EntityMemberType, products);
            }
        }


        /// <summary>
        /// Adds at most one member to the group. For the first requested type missing from the
        /// group, it searches contact areas touching the group for a neighbour of the mapped
        /// fallback type. The neighbour's parent component must be in fallbackComponentTypes and it
        /// must not be excluded; the first such neighbour is appended and the method returns.
        /// </summary>
        private static void UpdateGroupsWithFallbackMemberType(List<LormeNix.ModeledWall.IModeledWallMember> members, 
                                                               Dictionary<LormeNix.EntityTypes.EntityTypeMember, LormeNix.EntityTypes.EntityTypeMember> fallbackMemberTypes,
                                                               List<LormeNix.Integration.FramingModel.WoodWallComponentType> fallbackComponentTypes,
                                                               List<LormeNix.ModeledWall.IMemberContactArea> memberContactAreas,
                                                               List<LormeNix.ModeledWall.IModeledWallMember> membersToExclude)
        {
            List<LormeNix.ModeledWall.IMemberContactArea> associatedContactAreas = null;

            foreach (LormeNix.EntityTypes.EntityTypeMember requestedType in fallbackMemberTypes.Keys)
            {
                // A requested type that is already present needs no fallback.
                if (members.Any(e => e.EntityMemberType == requestedType))
                {
                    continue;
                }

                LormeNix.EntityTypes.EntityTypeMember fallbackType;
                // TryGetValue always succeeds, because the key comes from the dictionary's own
                // Keys.
                fallbackMemberTypes.TryGetValue(requestedType, out fallbackType);

                // The associated areas are computed once, from the group as it stands before any
                // fallback member is added.
                if (associatedContactAreas == null)
                {
                    associatedContactAreas = GetAssociatedContactAreas(members, memberContactAreas);
                }

                foreach (LormeNix.ModeledWall.IMemberContactArea memberContactArea in associatedContactAreas)
                {
                    LormeNix.ModeledWall.IModeledWallMember fallbackMember = null;
                    // Picks the side of the contact that lies outside the group, checking Member1
                    // first. When both sides are already in the group, there is no candidate.
                    if (!members.Contains(memberContactArea.Member1))
                    {
                        fallbackMember = memberContactArea.Member1;
                    }
                    else if (!members.Contains(memberContactArea.Member2))
                    {
                        fallbackMember = memberContactArea.Member2;
                    }

                    if (fallbackMember != null && fallbackMember.EntityMemberType == fallbackType &&
                        VerifyParentComponentType(fallbackComponentTypes, fallbackMember as IWoodWallMember) &&
                        !membersToExclude.Contains(fallbackMember))
                    {
                        // Returns right after the first addition, so a group gains only one
                        // fallback member even when several requested types are missing.
                        members.Add(fallbackMember);
                        return;
                    }
                }
            }
        }
        
        /// <summary>
        /// Only OpeningShoulder groups get a fallback: a group with no BlockingMemberStud may take
        /// one touching Stud whose parent component is Cap or PitchBreaks. Example: a group
        /// {KingStud K} touching a Cap stud S that no grouping holds becomes {K, S}.
        /// </summary>
        private static void UpdateGroupsWithFallbackMemberType(
            LormeNix.ModeledWall.DesignGroupingType groupType,
            List<LormeNix.ModeledWall.IModeledWallMember> members,
            List<LormeNix.ModeledWall.IMemberContactArea> memberContactAreas,
            List<LormeNix.ModeledWall.IModeledWallMember> membersToExclude)
        {
            switch (groupType)
            {
                case DesignGroupingType.OpeningShoulder:
                    // Runs only when BlockingMemberStud is one of the opening stud types and the
                    // group has no member of that type; a group that already has one is left as
                    // is.
                    if(OpeningStudsGroupMemberTypes.Contains(LormeNix.EntityTypes.EntityTypeMember.BlockingMemberStud) && 
                       !members.Any(e => e.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.BlockingMemberStud))
                    {
                        Dictionary<LormeNix.EntityTypes.EntityTypeMember, LormeNix.EntityTypes.EntityTypeMember> memberAndFallbackTypes = 
                            new Dictionary<LormeNix.EntityTypes.EntityTypeMember, LormeNix.EntityTypes.EntityTypeMember>();
                        memberAndFallbackTypes.Add(LormeNix.EntityTypes.EntityTypeMember.BlockingMemberStud, LormeNix.EntityTypes.EntityTypeMember.Stud);

                        List<LormeNix.Integration.FramingModel.WoodWallComponentType> fallbackComponentTypes =
                            new List<LormeNix.Integration.FramingModel.WoodWallComponentType>();
                        fallbackComponentTypes.Add(LormeNix.Integration.FramingModel.WoodWallComponentType.Cap);
                        fallbackComponentTypes.Add(LormeNix.Integration.FramingModel.WoodWallComponentType.PitchBreaks);

                        UpdateGroupsWithFallbackMemberType(members, memberAndFallbackTypes, fallbackComponentTypes, memberContactAreas, membersToExclude);
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The parent component types any designable member may have; used only by
        /// MemberEligibleForWallDesign.
        /// </summary>
        private static List<LormeNix.Integration.FramingModel.WoodWallComponentType> AllValidParentComponentTypes
        {
            get
            {
                return new List<LormeNix.Integration.FramingModel.WoodWallComponentType>()
                {
                    LormeNix.Integration.FramingModel.WoodWallComponentType.OpeningAssembly,
                    LormeNix.Integration.FramingModel.WoodWallComponentType.EndStuds,
                    LormeNix.Integration.FramingModel.WoodWallComponentType.BeamPocket,
                    LormeNix.Integration.FramingModel.WoodWallComponentType.TopPlates,
                    LormeNix.Integration.FramingModel.WoodWallComponentType.BottomPlates,
                    LormeNix.Integration.FramingModel.WoodWallComponentType.CommonStuds,
                    LormeNix.Integration.FramingModel.WoodWallComponentType.PitchBreakStud,
                    LormeNix.Integration.FramingModel.WoodWallComponentType.Cap,
                    LormeNix.Integration.FramingModel.WoodWallComponentType.PitchBreaks,
                    LormeNix.Integration.FramingModel.WoodWallComponentType.Post
                };
            }
        }

        /// <summary>
        /// True when the member's mapped parent component type equals any entry; an empty list or a
        /// null member gives false.
        /// </summary>
        private static bool VerifyParentComponentType(List<LormeNix.Integration.FramingModel.WoodWallComponentType> parentComponentTypes, IWoodWallMember woodWallMember)
        {
            bool matchingParentComponentTypeFound = false;
            foreach (LormeNix.Integration.FramingModel.WoodWallComponentType parentComponentType in parentComponentTypes)
            {
                if (VerifyParentComponentType(parentComponentType, woodWallMember))
                {
                    matchingParentComponentTypeFound = true;
                    break;
                }
            }
            return matchingParentComponentTypeFound;
        }

        private static bool VerifyParentComponentType(LormeNix.Integration.FramingModel.WoodWallComponentType parentComponentType, IWoodWallMember woodWallMember)
        {
            // ComponentTypeHelper.MapComponentType turns the member's ParentComponent into a
            // WoodWallComponentType, so the comparison is by mapped type rather than by class.
            return woodWallMember != null && ComponentTypeHelper.MapComponentType(woodWallMember.ParentComponent) == parentComponentType;
        }

        /// <summary>
        /// Splits the members of the wanted types and parent component into groups. Contact areas
        /// whose two members both qualify and pass ValidMemberContactForGroup are chained into
        /// connected groups. Qualifying members left over from other areas become one-member
        /// groups. Each value holds the contact segments that joined its group, and is empty for
        /// the one-member groups.
        /// </summary>
        private static Dictionary<List<LormeNix.ModeledWall.IModeledWallMember>, List<LormeNix.Geometry.LineSeg2D>> 
            GetGroupsByMemberType(List<LormeNix.EntityTypes.EntityTypeMember> memberTypes,
                                  LormeNix.Integration.FramingModel.WoodWallComponentType parentComponentType,
                                  List<LormeNix.ModeledWall.IMemberContactArea> memberContactAreas, 
                                  List<LormeNix.ModeledWall.IModeledWallMember> membersToExclude)
        {
            List<LormeNix.ModeledWall.IMemberContactArea> validMemberContactAreas = new List<LormeNix.ModeledWall.IMemberContactArea>();
            List<LormeNix.ModeledWall.IMemberContactArea> validMemberContactAreasWithSingleMember = new List<LormeNix.ModeledWall.IMemberContactArea>();

            foreach(LormeNix.ModeledWall.IMemberContactArea memberContactArea in memberContactAreas)
            {
                LormeNix.ModeledWall.IModeledWallMember member1 = memberContactArea.Member1;
                LormeNix.ModeledWall.IModeledWallMember member2 = memberContactArea.Member2;

                // Excluded members are dropped first, and an area with both sides excluded is
                // ignored entirely.
                bool member1Valid = !membersToExclude.Contains(member1);
                bool member2Valid = !membersToExclude.Contains(member2);

                if (member1Valid || member2Valid)
                {
                    if (member1Valid)
                    {
                        member1Valid = memberTypes.Contains(member1.EntityMemberType) &&
                            VerifyParentComponentType(parentComponentType, member1 as IWoodWallMember);
                    }
                    if (member2Valid)
                    {
                        member2Valid = memberTypes.Contains(member2.EntityMemberType) &&
                            VerifyParentComponentType(parentComponentType, member2 as IWoodWallMember);
                    }

                    // Example: take areas A–B and B–C between qualifying studs, where B–C fails
                    // ValidMemberContactForGroup. A–B goes to the paired list and B–C to the
                    // single list, so A and B end up in one group and C ends up alone.
                    if (member1Valid && member2Valid && ValidMemberContactForGroup(memberContactArea, parentComponentType, memberContactAreas))
                    {
                        validMemberContactAreas.Add(memberContactArea);
                    }
                    else if (member1Valid || member2Valid)
                    {
                        // An area also lands here when both members qualify but the contact rule
                        // fails; both members may then become singles if no paired area takes
                        // them.
                        validMemberContactAreasWithSingleMember.Add(memberContactArea);
                    }
                }
            }

            // The keys are List instances compared by reference, so every new group adds a
            // distinct key.
            Dictionary<List<LormeNix.ModeledWall.IModeledWallMember>, List<LormeNix.Geometry.LineSeg2D>> retValue = new Dictionary<List<LormeNix.ModeledWall.IModeledWallMember>, List<LormeNix.Geometry.LineSeg2D>>();
            List<LormeNix.ModeledWall.IModeledWallMember> membersFound = new List<LormeNix.ModeledWall.IModeledWallMember>();

            if (validMemberContactAreas.Count > 0)
            {
                // Each outer round seeds a group from the first remaining paired area, then
                // absorbs areas that share a member until a full scan finds none. Absorbed areas
                // are removed, so each area is used once and the groups come out disjoint.
                while (validMemberContactAreas.Count > 0)
                {
                    bool tempValueFound = false;
                    List<LormeNix.ModeledWall.IModeledWallMember> newMemberGroup = new List<LormeNix.ModeledWall.IModeledWallMember>();
                    List<LormeNix.Geometry.LineSeg2D> newMemberGroupEdges = new List<LormeNix.Geometry.LineSeg2D>();
                    
                    newMemberGroup.Add(validMemberContactAreas[0].Member1);
                    membersFound.Add(validMemberContactAreas[0].Member1);

                    newMemberGroup.Add(validMemberContactAreas[0].Member2);
                    membersFound.Add(validMemberContactAreas[0].Member2);

                    newMemberGroupEdges.Add(validMemberContactAreas[0].ContactLineSeg);

                    // Removing the seed area keeps the scan below from visiting it again.
                    validMemberContactAreas.Remove(validMemberContactAreas[0]);

                    while (!tempValueFound)
                    {
                        bool bFoundNewMemberInGroup = false;
                        // After each absorbed area, the break restarts the scan from index 0,
                        // since the new member may connect areas already passed. Example: with
                        // group {A, B} and remaining areas C–D then B–C, the first scan skips C–D
                        // and takes B–C, and the restart takes C–D, giving {A, B, C, D}.
                        for (int i = 0; i < validMemberContactAreas.Count; i++)
                        {
                            if (newMemberGroup.Contains(validMemberContactAreas[i].Member1) ||
                                newMemberGroup.Contains(validMemberContactAreas[i].Member2))
                            {
                                if (!newMemberGroup.Contains(validMemberContactAreas[i].Member1))
                                {
                                    newMemberGroup.Add(validMemberContactAreas[i].Member1);
                                    membersFound.Add(validMemberContactAreas[i].Member1);
                                }

                                if (!newMemberGroup.Contains(validMemberContactAreas[i].Member2))
                                {
                                    newMemberGroup.Add(validMemberContactAreas[i].Member2);
                                    membersFound.Add(validMemberContactAreas[i].Member2);
                                }

                                newMemberGroupEdges.Add(validMemberContactAreas[i].ContactLineSeg);

                                validMemberContactAreas.Remove(validMemberContactAreas[i]);
                                bFoundNewMemberInGroup = true;
                                break;
                            }
                        }
                        if (!bFoundNewMemberInGroup)
                        {
                            tempValueFound = true;
                        }
                    }
                    // Each finished chain is stored with one segment per area that built it,
                    // starting with the seed.
                    retValue.Add(newMemberGroup, newMemberGroupEdges);
                }
            }

            // One-member groups are formed only after all paired groups, so membersFound already
            // holds every chained member and no member appears both in a chain and alone.
            if (validMemberContactAreasWithSingleMember.Count > 0)
            {
                List<LormeNix.ModeledWall.IModeledWallMember> newMemberGroup = new List<LormeNix.ModeledWall.IModeledWallMember>();
                foreach (LormeNix.ModeledWall.IMemberContactArea memberContactArea in validMemberContactAreasWithSingleMember)
                {
                    // The checks are repeated for each side because the area was kept when only
                    // one side qualified, and the other side fails here. The newMemberGroup test
                    // stops a member that touches several areas from being added twice.
                    LormeNix.ModeledWall.IModeledWallMember member1 = memberContactArea.Member1;
                    LormeNix.ModeledWall.IModeledWallMember member2 = memberContactArea.Member2;

                    // Member1
                    if (memberTypes.Contains(member1.EntityMemberType) &&
                        !membersFound.Contains(member1) &&
                        !newMemberGroup.Contains(member1) &&
                        !membersToExclude.Contains(member1) &&
                        VerifyParentComponentType(parentComponentType, member1 as IWoodWallMember))
                    {
                        newMemberGroup.Add(member1);
                        membersFound.Add(member1);
                    }

                    // Member2
                    if (memberTypes.Contains(member2.EntityMemberType) &&
                        !membersFound.Contains(member2) &&
                        !newMemberGroup.Contains(member2) &&
                        !membersToExclude.Contains(member2) &&
                        VerifyParentComponentType(parentComponentType, member2 as IWoodWallMember))
                    {
                        newMemberGroup.Add(member2);
                        membersFound.Add(member2);
                    }
                }

                if (newMemberGroup.Count > 0)
                {
                    // Each collected member becomes its own group with an empty segment list;
                    // newMemberGroup only gathers them and is not itself returned.
                    foreach (LormeNix.ModeledWall.IModeledWallMember member in newMemberGroup)
                    {
                        List<LormeNix.ModeledWall.IModeledWallMember> member1List = new List<LormeNix.ModeledWall.IModeledWallMember>();
                        List<LormeNix.Geometry.LineSeg2D> segmentList1 = new List<LormeNix.Geometry.LineSeg2D>();
                        member1List.Add(member);
                        retValue.Add(member1List, segmentList1);
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Compares the longest side of each member's polygon, as chosen by LongSide, for
        /// parallelism within Tolerance.SmallAngle. Top and bottom plates qualify for a group by
        /// this test alone.
        /// </summary>
        private static bool MembersParallel(LormeNix.ModeledWall.IMemberContactArea memberContactArea)
        {
            return LineSeg2DUtils.AreLsegsParallel(
                memberContactArea.Member1.Polygon.Segments[LongSide(memberContactArea.Member1.Polygon)],
                memberContactArea.Member2.Polygon.Segments[LongSide(memberContactArea.Member2.Polygon)],
                Tolerance.SmallAngle);
        }

        /// <summary>
        /// Compares material Id values only.
        /// </summary>
        private static bool MembersHaveDifferentMaterial(LormeNix.ModeledWall.IMemberContactArea memberContactArea)
        {
            return memberContactArea.Member1.Material.Id != memberContactArea.Member2.Material.Id;
        }

        /// <summary>
        /// True when the long sides are parallel and their lengths differ by less than the length
        /// of the next side of the first member's polygon, passed through DistanceToSuite. For a
        /// rectangle that next side is the short side, so two members count as in full contact when
        /// their lengths differ by less than one member's width.
        /// </summary>
        private static bool MembersHaveFullContactAlongLongSide(LormeNix.ModeledWall.IMemberContactArea memberContactArea)
        {
            int longSide1 = LongSide(memberContactArea.Member1.Polygon);
            int longSide2 = LongSide(memberContactArea.Member2.Polygon);
            return LineSeg2DUtils.AreLsegsParallel(
                memberContactArea.Member1.Polygon.Segments[longSide1],
                memberContactArea.Member2.Polygon.Segments[longSide2],
                Tolerance.SmallAngle) &&
                System.Math.Abs(memberContactArea.Member1.Polygon.Segments[longSide1].Length -
                memberContactArea.Member2.Polygon.Segments[longSide2].Length) <
                UnitsFactory.DefaultInstance.DistanceToSuite(memberContactArea.Member1.Polygon.Segments[longSide1 + 1].Length);
        }

        /// <summary>
        /// Returns the index of the longest segment. A later segment replaces the current pick only
        /// when it is longer by more than the tolerance distance, so near-equal sides keep the
        /// earliest index. Example: lengths 92, 1.5, 92, 1.5 give index 0. An empty polygon gives
        /// 0.
        /// </summary>
        private static int LongSide(LormeNix.Geometry.Polygon2D poly)
        {
            float maxSideLength = 0;
            int maxSideIndex = 0;
            for (int i = 0; i < poly.Segments.Count; i++)
            {
                LormeNix.Geometry.LineSeg2D segment = poly.Segments[i];
                if (segment.Length > maxSideLength + UnitsFactory.DefaultInstance.DistanceToSuite(Units.ToleranceDistance))
                {
                    maxSideLength = (float)segment.Length;
                    maxSideIndex = i;
                }
            }
            return maxSideIndex;
        }

        /// <summary>
        /// True when either member lies on flat; the Cap rule rejects such contacts.
        /// </summary>
        private static bool MembersHaveFlatOrientation(LormeNix.ModeledWall.IMemberContactArea memberContactArea)
        {
            return memberContactArea.Member1.IsOnFlat || memberContactArea.Member2.IsOnFlat;
        }

        /// <summary>
        /// Compares the lowest Y of each polygon within the given tolerance. Example: with a
        /// tolerance of 3.125, bottoms at 0 and 2 count as equal, while bottoms at 0 and 4 do not.
        /// </summary>
        static bool MembersHaveSameBottomHeight(LormeNix.ModeledWall.IMemberContactArea memberContactArea, float tolerance)
        {
            float minHeight1 = float.MaxValue;
            float minHeight2 = float.MaxValue;
            foreach (LormeNix.Geometry.Point2D p in memberContactArea.Member1.Polygon)
            {
                minHeight1 = Math.Min(p.y, minHeight1);
            }
            foreach (LormeNix.Geometry.Point2D p in memberContactArea.Member2.Polygon)
            {
                minHeight2 = Math.Min(p.y, minHeight2);
            }
            return minHeight1.IsEqual(minHeight2, tolerance);
        }

        /// <summary>
        /// The extra rule a contact must pass to chain two qualifying members, chosen by parent
        /// component type. Component types without a case accept every contact.
        /// </summary>
        private static bool ValidMemberContactForGroup(LormeNix.ModeledWall.IMemberContactArea memberContactArea,
                                                       LormeNix.Integration.FramingModel.WoodWallComponentType parentComponentType,
                                                       List<LormeNix.ModeledWall.IMemberContactArea> memberContactAreas)
        {
            switch (parentComponentType)
            {
                case LormeNix.Integration.FramingModel.WoodWallComponentType.TopPlates:
                case LormeNix.Integration.FramingModel.WoodWallComponentType.BottomPlates:
                    return MembersParallel(memberContactArea);

                case LormeNix.Integration.FramingModel.WoodWallComponentType.Cap:
                    // Cap contacts are accepted when neither member lies on flat and the members
                    // either share a material or do not run fully alongside each other. Example:
                    // two upright studs of different materials with matching long sides are
                    // rejected, while the same pair with one much shorter stud is accepted.
                    return (!MembersHaveDifferentMaterial(memberContactArea) || !MembersHaveFullContactAlongLongSide(memberContactArea)) &&
                        !MembersHaveFlatOrientation(memberContactArea);

                case LormeNix.Integration.FramingModel.WoodWallComponentType.OpeningAssembly:
                    LormeNix.EntityTypes.EntityTypeMember type1 = memberContactArea.Member1.EntityMemberType;
                    LormeNix.EntityTypes.EntityTypeMember type2 = memberContactArea.Member2.EntityMemberType;
                    // Only contacts where both members are of type KingStud, BlockingMemberStud or
                    // Stud get the bottom-height test below.
                    if (type1 == LormeNix.EntityTypes.EntityTypeMember.KingStud ||
                        type1 == LormeNix.EntityTypes.EntityTypeMember.BlockingMemberStud ||
                        type1 == LormeNix.EntityTypes.EntityTypeMember.Stud)
                    {
                        if (type2 == LormeNix.EntityTypes.EntityTypeMember.KingStud ||
                            type2 == LormeNix.EntityTypes.EntityTypeMember.BlockingMemberStud ||
                            type2 == LormeNix.EntityTypes.EntityTypeMember.Stud)
                        {
                            // If the contact area is KingStud vs BlockingMemberStud, KingStud vs Stud, or BlockingMemberStud vs Stud, 
                            // it should only be a valid contact area if the members have the same bottom height
                            float tolerance = UnitsFactory.DefaultInstance.DistanceToSuite(
                                UnitsFactory.DefaultInstance.DistanceToInternal(100f, Units.LengthUnits.ThirtySecondInch));
                            // The tolerance is 100 thirty-seconds of an inch, that is 3.125
                            // inches, converted to internal and then to suite units before the
                            // bottoms are compared.
                            return MembersHaveSameBottomHeight(memberContactArea, tolerance);
                        }
                    }
                    // Any pair not made only of those three stud types is accepted, for example
                    // two lintel blocks touching each other.
                    return true;

                case LormeNix.Integration.FramingModel.WoodWallComponentType.PitchBreakStud:
                    return ArePitchBreakStudsInSameGroup(memberContactAreas, memberContactArea);

                default:
                    return true;
            }
        }

        /// <summary>
        /// Two pitch break studs stay in one group when both sit on the same BottomPlate1x, found
        /// through a contact in which each stud has the Left position. If either stud has no such
        /// plate, the studs must instead share a bottom height within Units.ToleranceDistance.
        /// </summary>
        private static bool ArePitchBreakStudsInSameGroup(List<LormeNix.ModeledWall.IMemberContactArea> memberContactAreas, LormeNix.ModeledWall.IMemberContactArea memberContactArea)
        {
            LormeNix.ModeledWall.IModeledWallMember bottom1 = FindBottomPlateForMember(memberContactAreas, memberContactArea.Member1, LormeNix.ModeledWall.RelativePosition.Left);
            LormeNix.ModeledWall.IModeledWallMember bottom2 = FindBottomPlateForMember(memberContactAreas, memberContactArea.Member2, LormeNix.ModeledWall.RelativePosition.Left);
            if (bottom1 == null || bottom2 == null)
            {
                return MembersHaveSameBottomHeight(memberContactArea, Units.ToleranceDistance);
            }
            else
            {
                return bottom1 == bottom2;
            }
        }

        /// <summary>
        /// Scans every contact area for one where the member has the given position and its partner
        /// is a BottomPlate1x, and returns the first such partner. Other bottom plate types are not
        /// matched, and no match gives null.
        /// </summary>
        private static LormeNix.ModeledWall.IModeledWallMember FindBottomPlateForMember(List<LormeNix.ModeledWall.IMemberContactArea> memberContactAreas,
            LormeNix.ModeledWall.IModeledWallMember member, LormeNix.ModeledWall.RelativePosition memberRelativePosition)
        {
            foreach (LormeNix.ModeledWall.IMemberContactArea mca in memberContactAreas)
            {
                LormeNix.ModeledWall.IModeledWallMember bottom = null;
                if (member == mca.Member1)
                {
                    // The position tested is the member's own position in the area, read from
                    // whichever side the member is on.
                    bottom = mca.Member1RelativePosition == memberRelativePosition ? mca.Member2 : null;
                }
                else if (member == mca.Member2)
                {
                    bottom = mca.Member2RelativePosition == memberRelativePosition ? mca.Member1 : null;
                }
                if (bottom != null && bottom.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.BottomPlate1x)
                {
                    return bottom;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the contact areas with at least one member in the group, in input order,
        /// including areas that lie entirely inside the group.
        /// </summary>
        private static List<LormeNix.ModeledWall.IMemberContactArea> GetAssociatedContactAreas(List<LormeNix.ModeledWall.IModeledWallMember> members,
                                                                                            List<LormeNix.ModeledWall.IMemberContactArea> memberContactAreas)
        {
            List<LormeNix.ModeledWall.IMemberContactArea> associatedContactAreas = new List<LormeNix.ModeledWall.IMemberContactArea>();

            foreach (LormeNix.ModeledWall.IMemberContactArea memberContactArea in memberContactAreas)
            {
                if (members.Contains(memberContactArea.Member1) || members.Contains(memberContactArea.Member2))
                {
                    associatedContactAreas.Add(memberContactArea);
                }
            }

            return associatedContactAreas;
        }
    }
}
