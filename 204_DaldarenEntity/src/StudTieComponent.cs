/*
 * Generates, prunes and maintains the stud ties (top, bottom and lintel connectors) held by one
 * wood wall's stud tie component. CreateStudTies drives generation. GetStudGroups gathers the
 * wall's eligible members, ordered from the wall's start end. Ties then go on kings, trimmers,
 * headers and a subset of studs chosen by the wall's automatic placement location, and
 * RemoveOverlappingStudTies finally reduces duplicates to one tie per position. Each member's ties
 * come from AddStudTiesToMember, which calls GetStudTiesForMember or GetStudTiesForHeader to pick
 * material, x position and elevation reference, then builds members through StudTieFactory. The
 * remaining overrides handle fabrication refresh, copying, mirroring, transforms, shifting and
 * handing ties to a new wall when the wall is broken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// Holds the stud tie members of a single wall. Its SystemGenerated flag, together with
    /// UserModified from the base class, decides whether the ties are rebuilt automatically or kept
    /// and moved as they stand.
    /// </summary>
    [Serializable]
    class StudTieComponent : WoodWallComponentEntity, IStudTieComponent, IDistributableOnWoodWallBreak
    {
        /// <summary>
        /// Set only by the constructors and copied by the copy constructor. When it is true and the
        /// component is not UserModified, Fabricate clears the ties and CreateStudTies regenerates
        /// them. Otherwise the existing ties are kept, and DistributeOnWoodWallBreak moves them to
        /// the new wall.
        /// </summary>
        private bool systemGenerated;

        /// <summary>
        /// A component built this way is not system generated, so CreateStudTies does nothing for
        /// it.
        /// </summary>
        public StudTieComponent()
        {
            this.systemGenerated = false;
        }

        /// <summary>
        /// Pass true for a component whose ties are to be created and recreated by CreateStudTies.
        /// </summary>
        public StudTieComponent(bool isSystemGenerated)
        {
            this.systemGenerated = isSystemGenerated;
        }

        /// <summary>
        /// Used by CreateCopy. The base constructor copies the inherited state, and only the
        /// system-generated flag is taken over here.
        /// </summary>
        protected StudTieComponent(StudTieComponent source)
            : base(source)
        {
            this.systemGenerated = source.SystemGenerated;
        }

        /// <summary>
        /// Read-only; the flag can only be chosen when the component is constructed.
        /// </summary>
        public bool SystemGenerated
        {
            get { return this.systemGenerated; }
        }

        /// <summary>
        /// Returns one entry per strip bracing component anywhere under the parent wall (searched
        /// recursively) that contains at least one stud tie member. Each entry holds the bracing
        /// and its minimum and maximum x from Extents. Bracings without stud ties are left out, so
        /// a wall without bracings gives an empty list.
        /// </summary>
        private List<Tuple<IEntity, float, float>> GetStripBracingAssemblyRegions()
        {
            List<Tuple<IEntity, float, float>> result = new List<Tuple<IEntity,float,float>>();
            foreach (IStripBracingComponent stripBracing in ((IEntityParent)this.ParentWall).GetAllEntitiesOfType(typeof(IStripBracingComponent), true))
            {
                if (((IEntityParent)stripBracing).Entities.Contains(typeof(IStudTieMember), true))
                {
                    // Both extents start at zero and are overwritten by the out call below.
                    float minX = 0;
                    float maxX = 0;
                    stripBracing.Extents(out minX, out maxX);
                    Tuple<IEntity, float, float> tuple = new Tuple<IEntity, float, float>(stripBracing, minX, maxX);
                    result.Add(tuple);
                }
            }
            return result;
        }

        /// <summary>
        /// Decides whether a member may carry stud ties and reports which plates it reaches. In the
        /// AsiaPacific configuration any header or vertical member qualifies; otherwise only
        /// common, random, exterior-wall, king, trimmer, header and jack types do. A header always
        /// returns true, with only its top flag set from the plate test. Every other allowed type
        /// except a jack must touch both plates, or both flags are cleared. The result is true when
        /// at least one flag remains.
        /// </summary>
        private static bool CanMemberHaveStudTies(IWoodWallMember member, StudTieAutomaticPlacementProperties autoStudTieProps, out bool touchesTopPlate, out bool touchesBottomPlate)
        {
            // FB 48456
            touchesTopPlate = false;
            // Both out flags are assigned before any branch so every return path, including a null
            // member, leaves them false by default.
            touchesBottomPlate = false;

            // A null member skips everything and returns false.
            if (member != null)
            {
                bool member_is_allowed = false;
                // FB 51802
                if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific))
                {
                    if (member.Type == MemberType.Header)
                        member_is_allowed = true;
                    else if (member.IsVertical)
                        member_is_allowed = true;
                }
                else if ((member.Type == MemberType.CommonStud)
                    || (member.Type == MemberType.RandomStud)
                    || (member.Type == MemberType.ExteriorWall)
                    || (member.Type == MemberType.King)
                    || (member.Type == MemberType.Trim)
                    || (member.Type == MemberType.Header)
                    || (member.Type == MemberType.Jack))
                {
                    member_is_allowed = true;
                }

                if (member_is_allowed)
                {
                    IWoodWallMember detectedPlate = null;
                    // Headers are tested only against the top plate and return true even when they
                    // do not reach it. GetStudGroups relies on this to put every header into its
                    // header list, whatever its plates.
                    if (member.Type == MemberType.Header)
                    {
                        touchesTopPlate = member.HorizontalMemberTouchesPlate(true, ref detectedPlate);
                        touchesBottomPlate = false;
                        return true;
                    }

                    // detectedPlate is shared by both calls, so after the second call it holds
                    // whatever the bottom-plate test left in it; the value is not used afterwards
                    // here.
                    touchesTopPlate = member.VerticalMemberTouchesPlate(true, ref detectedPlate);
                    touchesBottomPlate = member.VerticalMemberTouchesPlate(false, ref detectedPlate);

                    // EC4- shouldn't get studties or digiframe
                    if (member.Type != MemberType.Jack) // all members except jack studs must touch both the top and bottom plate, otherwise they are not full height
                    {
                        // Example: a common stud under a window touches only the bottom plate, so
                        // both flags are cleared and the method returns false, dropping it from
                        // the stud lists. A jack in the same position keeps touchesBottomPlate
                        // true and qualifies.
                        if (!touchesTopPlate || !touchesBottomPlate)
                        {
                            touchesTopPlate = false;
                            touchesBottomPlate = false;
                        }
                    }
                }
            }

            // For a member that is not allowed, both flags are still false, so the result is
            // false.
            return touchesTopPlate || touchesBottomPlate;
        }

        /// <summary>
        /// Tells whether endSeg, an end of one member, overlaps either long side (left or right
        /// segment) of touchingMember. GetStudTiesForMember uses it to find headers whose side
        /// meets the upper or lower end of a vertical member, which triggers lintel ties.
        /// </summary>
        private static bool CheckOverlap(LineSeg endSeg, WoodWallMember touchingMember)
        {
            // Extra overlap tolerance passed to LineSeg.Overlap along with
            // Units.ToleranceDistance; the overlapping segment produced by the call is discarded,
            // only the boolean matters.
            const float overlapTolerance = .0025f;

            LineSeg left = touchingMember.LeftSegment;
            LineSeg right = touchingMember.RightSegment;

            LineSeg overlappedSeg;

            // The left side is tested first; once either side overlaps, true is returned without
            // testing the other.
            if (left.Overlap(endSeg, Units.ToleranceDistance, out overlappedSeg, overlapTolerance))
            {
                return true;
            }
            
            if (right.Overlap(endSeg, Units.ToleranceDistance, out overlappedSeg, overlapTolerance))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sorts the parent wall's eligible members into the groups the placement methods need. It
        /// first selects members through CanMemberHaveStudTies and orders them by offset from the
        /// wall's start end. The first and last full-height entries become startStud and endStud.
        /// Kings and trimmers go to their lists only when their placement flags are set, and
        /// headers go only to headerMembers. All other accepted studs go to allStuds, and those
        /// within the start–end range also go to the between list and the top and bottom plate
        /// lists.
        /// </summary>
        private void GetStudGroups(out EntityCollection allStuds, out EntityCollection studsBetweenStartAndEnd, out EntityCollection topPlateStuds, out EntityCollection bottomPlateStuds, out EntityCollection kingStuds, out EntityCollection trimmerStuds,  out EntityCollection headerMembers,
            out IWoodWallMember startStud, out IWoodWallMember endStud)
        {
            // Every out collection is created new, so the caller always receives empty collections
            // rather than null even when the wall has no eligible members.
            allStuds = new EntityCollection();
            studsBetweenStartAndEnd = new EntityCollection();
            topPlateStuds = new EntityCollection();
            bottomPlateStuds = new EntityCollection();
            kingStuds = new EntityCollection();
            trimmerStuds = new EntityCollection();
            headerMembers = new EntityCollection();
            startStud = null;
            endStud = null;

            // ParentWall must be an IWoodWall; CreateStudTies checks this before calling.
            StudTieAutomaticPlacementProperties autoStudTieProps = (ParentWall as IWoodWall).Properties.AutoStudTieProps;

            // Locate all full height studs, kings, jacks, trimmers
            List<Tuple<IWoodWallMember, float, bool, bool>> orderedList = new List<Tuple<IWoodWallMember, float, bool, bool>>();
            // Searches the whole wall tree, so members nested inside openings and beam pockets are
            // included.
            foreach (IWoodWallMember member in ((IEntityParent)ParentWall).GetAllEntitiesOfType(typeof(IWoodWallMember), true))
            {
                bool canHaveStudTiesTop = false;
                bool canHaveStudTiesBottom = false;
                if (CanMemberHaveStudTies(member, autoStudTieProps, out canHaveStudTiesTop, out canHaveStudTiesBottom))
                {
                    // The offset from the wall's left end is the sort key and also the position
                    // used later to decide whether a member lies between the start and end studs.
                    float offsetFromEnd = member.GetOffsetFromEnd(WallInputEnd.Left);
                    orderedList.Add(new Tuple<IWoodWallMember, float, bool, bool>(member, offsetFromEnd, canHaveStudTiesTop, canHaveStudTiesBottom));
                }
            }
            
            // Walls that start at the right end are sorted by descending offset, so in both cases
            // the list runs from the wall's start end to its far end.
            if (((IElevationViewCommonWall)(ParentWall as IWoodWall)).StartsAtRightEnd)
            {
                orderedList = orderedList.OrderByDescending(item => item.Item2).ToList();
            }
            else
            {
                orderedList = orderedList.OrderBy(item => item.Item2).ToList();
            }

            // This logic works for both the FIRST and LAST outside full height members
            var startStudTuple = orderedList.FirstOrDefault(item => item.Item3 && item.Item4);
            // Both the first and the last entry must touch the top plate (Item3) and the
            // bottom plate (Item4), so the start and end studs are full height.
            var endStudTuple = orderedList.LastOrDefault(item => item.Item3 && item.Item4);
            // startStud is the first entry touching both plates and endStud the last. Both stay
            // null when no member is full height, and they are the same member when only one is.
            if (startStudTuple != null)
                startStud = startStudTuple.Item1;
            if (endStudTuple != null)
                endStud = endStudTuple.Item1;

            // Members are visited in start-to-end order, so every collection below is filled in
            // that order.
            foreach (Tuple<IWoodWallMember, float, bool, bool> tuple in orderedList)
            {
                IWoodWallMember member = tuple.Item1;
                float offsetFromEnd = tuple.Item2;
                bool touchesTopPlate = tuple.Item3;
                bool touchesBottomPlate = tuple.Item4;

                bool addStud = false;
                // Types not named in this switch leave addStud false. Such members can still reach
                // the lists only through the AsiaPacific rule below.
                switch (member.Type)
                {
                    case MemberType.King:
                        // A king inside a beam pocket is governed by PlaceOnBeamPockets and any
                        // other king by PlaceOnKingStuds. Either way the king still counts as an
                        // ordinary stud below.
                        if (member.Parent is BeamPocket)
                        {
                            if (autoStudTieProps.PlaceOnBeamPockets)
                            {
                                kingStuds.Add(member);
                            }
                        }
                        else if (autoStudTieProps.PlaceOnKingStuds)
                        {
                            kingStuds.Add(member);
                        }
                        // Kings join the stud lists regardless of the king placement flags.
                        addStud = true;
                        break;
                    case MemberType.Trim:
                        // I need the list for when AT_EVERY_JACK_OR_TRIM is set.
                        if (autoStudTieProps.PlaceOnTrimmers)
                        {
                            trimmerStuds.Add(member);
                        }
                        addStud = true;
                        break;
                    case MemberType.Jack:
                        // Jacks are treated as studs only when IncludeTopJackStuds is on.
                        addStud = autoStudTieProps.IncludeTopJackStuds;
                        break;
                    case MemberType.RandomStud:
                    case MemberType.CommonStud:
                    case MemberType.ExteriorWall:
                        addStud = true;
                        break;
                    case MemberType.Header:
                        headerMembers.Add(member);
                        // continue skips the stud lists entirely, so headers only ever appear in
                        // headerMembers.
                        continue;
                }

                // Will need Trimmers/Jacks below the level of the openings.
                if (!addStud && ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific))
                {
                    // In AsiaPacific every accepted member that is not a header is treated as a
                    // stud, which brings in jacks even when IncludeTopJackStuds is off.
                    addStud = true;
                }

                if (addStud)
                {
                    // rightMinusLeft is +1 when the member's offset lies between the start and end
                    // offsets, inclusive within tolerance, and -1 otherwise. It stays 0 when there
                    // is no full-height pair. Example: start at 1.5 and end at 118.5; a jack at
                    // 120 gets -1 and goes only into allStuds.
                    float rightMinusLeft = 0.0f;
                    if (startStudTuple != null && endStudTuple != null)
                        rightMinusLeft = global::FloatingPointExtensions.IsBetweenOrEqual(offsetFromEnd, startStudTuple.Item2, endStudTuple.Item2, Units.ToleranceDistance) ? +1.0f : -1.0f;
                    // The start and end tuples are always accepted. With no full-height members,
                    // startStudTuple is null, no tuple equals it and rightMinusLeft is 0, so only
                    // allStuds is filled.
                    if (tuple == startStudTuple || tuple == endStudTuple || rightMinusLeft == +1.0f)
                    {
                        if (touchesTopPlate)
                        {
                            // The plate lists are limited to the start–end range. The AsiaPacific
                            // every-other and every-third paths and the even spacing path walk
                            // them instead of the between list.
                            topPlateStuds.Add(member);
                        }

                        if (touchesBottomPlate)
                        {
                            bottomPlateStuds.Add(member);
                        }
                        // The between list includes the start and end studs themselves and is the
                        // main input to the placement methods.
                        studsBetweenStartAndEnd.Add(member);
                    }
                    // allStuds also holds studs outside the start–end range; it is used only by
                    // the EveryJack placement.
                    allStuds.Add(member);
                }
            }
        }

        /// <summary>
        /// Builds the ties for one member and adds each to the component. When the component or
        /// member is null, no ties are made. isManuallyAdded is passed through unchanged so that
        /// later pruning can tell manual ties from automatic ones.
        /// </summary>
        public static void AddStudTiesToMember(StudTieComponent component, IWoodWallMember member, StudTieInputProperties inputProperties, bool addTopTie, bool addBottomTie, bool isManuallyAdded=false)
        {
            if (component != null && member != null)
            {
                List<IStudTieMember> newStudTies = GetStudTiesForMember(member, inputProperties, addTopTie, addBottomTie, isManuallyAdded);
                foreach (IStudTieMember newStudTie in newStudTies)
                {
                    // Each tie is added to the component before its elevation polygon is updated.
                    component.AddEntity(newStudTie);
                    // This should not be needed unless they are added after the wall has been fabricated.
                    newStudTie.UpdateElevationPolygon(true);

                 }
            }
        }

        /// <summary>
        /// Places top ties along a header by walking a stud-spacing grid that continues from the
        /// common studs to its left. A tie goes at each grid point inside the header span, thinned
        /// to every other or every third point when those placement locations are set. Points near
        /// either end are clamped half a stud width inside it. Non-headers and headers without a
        /// parent wall get an empty list, and bottom ties are never produced here.
        /// </summary>
        private static List<IStudTieMember> GetStudTiesForHeader(IWoodWallMember member, StudTieInputProperties inputProperties,
                                    bool topTies, bool isManuallyAdded=false)
        {
            List<IStudTieMember> studTies = new List<IStudTieMember>();

            // FB 48456 - if it is a wall, make sure the wall is full height on both ends with the top and bottom plates and only add the stud ties
            // after leaving specified distance between the end of the members.
            if (member.Type != MemberType.Header || member.ParentWall == null)
            {
                return studTies;
            }

            IWoodWall wall = (IWoodWall)member.ParentWall;
            // The grid starts from the first common stud location, moved by half a cripple stud
            // width at the next step so that x is a stud centre.
            float x = wall.Properties.CommonStudProps.FirstStudLocation;
            float studWidth = wall.Properties.MaterialProperties.CrippleMaterialPicker.SelectedInstanceMaterial.ActualWidth;
            StudTieAutomaticPlacementProperties autoStudTieProps = wall.Properties.AutoStudTieProps;
            // SpacingAlongWall uses its own spacing; every other placement location uses the
            // common stud spacing.
            float studSpacing = (autoStudTieProps.PlacementLocation == StudTieAutomaticPlacementProperties.Location.SpacingAlongWall) ? autoStudTieProps.Spacing : wall.Properties.CommonStudProps.StudSpacing;
            x += studWidth / 2;
            float min = member.Start.X;
            float max = member.End.X;
            // i counts grid steps for the every-other and every-third patterns. It also counts
            // steps taken before the header starts, so the pattern phase depends on where the grid
            // first enters the header.
            int i = 0;
            // Only direct children of the wall are filtered, first CommonStuds groups and then
            // their direct members.
            foreach (CommonStuds studs in EntityEnumerableUtilities.Filter<CommonStuds>(((IEntityParent)wall).Entities, false))
            {
                foreach (IWoodWallMember stud in EntityEnumerableUtilities.Filter<IWoodWallMember>(studs.Entities, false))
                {
                    // x moves forward to the centre of a vertical common stud that starts beyond
                    // the current x and ends before the header starts. This makes the grid
                    // continue from common studs left of the header rather than from the first
                    // stud location.
                    if (stud.IsVertical && (stud.Start.X > x) && (stud.End.X < min))
                    {
                        x = ((stud.LeftSegment.StartPoint.X + stud.RightSegment.StartPoint.X) / 2);
                    }
                }
            }
            // The loop ends when x reaches the header end, or earlier through the break when a
            // grid point falls within tolerance of the end.
            while (x < max)
            {
                i++;
                // FB 55039 - ensure top of every header has a StudTie
                float tmpX = x;
                if (tmpX < min + Units.ToleranceDistance)
                {
                    // Grid points before the header start just advance; i was still incremented
                    // above.
                    x += studSpacing;
                }
                else if (tmpX > max - Units.ToleranceDistance)
                {
                    break;
                }
                else
                {
                    // Trace of the patterns for grid points inside the header. With
                    // EveryOtherSpace, i goes 1, 2 (reset to 0), 1, and so on, which gives place,
                    // skip, place. With EveryThirdSpace, i goes 1, 2, 3 (reset to 0), and so on,
                    // which gives place, skip, skip.
                    if (autoStudTieProps.PlacementLocation == StudTieAutomaticPlacementProperties.Location.EveryOtherSpace && i == 2)
                    {
                        i = 0;
                        x += studSpacing;
                    }
                    else if (autoStudTieProps.PlacementLocation == StudTieAutomaticPlacementProperties.Location.EveryThirdSpace && i > 1)
                    {
                        if (i == 3)
                        {
                            i = 0;
                        }
                        x += studSpacing;
                    }
                    else
                    {
                        // FB 55345 -- ensure stud is not centered under last opening in which case the stud would be outside the wall.
                        //              Also if first stud in wall CommonStudProperties->FirstStudLocation is < studWidth
                        if (tmpX < min + studWidth)
                        {
                            // Only the tie position tmpX is clamped; x keeps the grid value.
                            // Example: min = 10, studWidth = 1.5, tmpX = 10.8 gives 10.75, half a
                            // stud inside the header start.
                            tmpX = min + (studWidth / 2);
                        }
                        else if (tmpX > max - studWidth)
                        {
                            tmpX = max - (studWidth / 2);
                        }
                        // The plate test runs on every grid point, so a header that does not reach
                        // the top plate yields no ties even though the grid is walked.
                        // detectedPlate receives the plate that was found.
                        IWoodWallMember detectedPlate = null;
                        // top studties
                        if (topTies && member.HorizontalMemberTouchesPlate(true, ref detectedPlate) && !(inputProperties.TopStudTieMaterialNone))
                        {
                            // create top studtie on member
                            StudTieProperties prop = new StudTieProperties();
                            prop.Attachment = inputProperties.TopAttachment;
                            prop.ElevationLocation = StudTieProperties.ZLocationReference.Top;
                            // The tie starts with the user's material choice; the auto branch
                            // below may replace it with a copy that has a specific material
                            // selected.
                            prop.StudTieMaterialSelector = inputProperties.TopStudTieMaterialSelector;

                            // FB 43374 - in modified streposition may be detected and we will make stud ties based on the modified values
                            if (inputProperties.TopStudTieMaterialAuto && (detectedPlate != null))
                            {
                                bool foundMatch = false;
                                // Automatic matching looks for a licensed strap whose Depth2
                                // equals the detected plate's width within tolerance. If there is
                                // none, the first licensed connector that is not a strap is taken.
                                // If the inventory has neither, the input selector is kept.
                                float depth = detectedPlate.Width;

                                // look at any vendor specific strap
                                foreach (IMaterial material in prop.StudTieMaterialSelector.SelectedInventoryConsiderList.LicensedMaterials)
                                {
                                    if (material is IAngleAndStrap strap)
                                    {
                                        if (strap.ConnectorGroup == AngleAndStrapGroup.Strap)
                                        {
                                            if (Math.Abs(strap.Depth2 - depth) < Units.ToleranceDistance)
                                            {
                                                prop.StudTieMaterialSelector = (NonDesignMaterialSelection)inputProperties.TopStudTieMaterialSelector.Copy_SetSelectedMaterial(material);
                                                foundMatch = true;
                                                break;
                                            }
                                        }
                                    }
                                }

                                // no matching straps, look for angle
                                if (!foundMatch)
                                {
                                    foreach (IMaterial material in prop.StudTieMaterialSelector.SelectedInventoryConsiderList.LicensedMaterials)
                                    {
                                        if (material is IAngleAndStrap strap)
                                        {
                                            if (strap.ConnectorGroup != AngleAndStrapGroup.Strap)
                                            {
                                                prop.StudTieMaterialSelector = (NonDesignMaterialSelection)inputProperties.TopStudTieMaterialSelector.Copy_SetSelectedMaterial(material);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // This overload also receives the header's bottom-plate view centre Y.
                            // GetStudTiesCurrentlyOnMember compares each tie's
                            // MemberBottomPlateViewCenterLoc with that same member value when
                            // attributing ties to headers.
                            IStudTieMember newStudTie = StudTieFactory.NewMember(tmpX, prop, member.BottomPlateViewPolygon.Centre().Y, isManuallyAdded);
                            studTies.Add(newStudTie);
                        }
                        // A placed tie advances the grid by one spacing, just as a skipped point
                        // does.
                        x += studSpacing;
                    }
                }
            }
            return studTies;
        }

        /// <summary>
        /// Returns new, unparented tie members for one member. Headers are handed to
        /// GetStudTiesForHeader when GenerateStudTiesWhenLintelIsUp is set. Other members get a top
        /// tie where they reach the top plate, plus lintel ties for headers whose sides meet the
        /// member's ends. They also get a bottom tie where they reach the bottom plate. A None
        /// material setting suppresses the matching tie, and DigiFrame members get nothing.
        /// </summary>
        public static List<IStudTieMember> GetStudTiesForMember(IWoodWallMember member, StudTieInputProperties inputProperties,
                                                                    bool topTies, bool bottomTies, bool isManuallyAdded=false)
        {
            List<IStudTieMember> studTies = new List<IStudTieMember>();

            if (member.Type == MemberType.Header && inputProperties.GenerateStudTiesWhenLintelIsUp)
            {
                return GetStudTiesForHeader(member, inputProperties, topTies, isManuallyAdded);
            }

            // Members whose material member type is DigiFrame get no ties even when they touch
            // both plates.
            if (member != null &&
                member.Properties.MaterialMemberType != MemberType.DigiFrame) // FB 44194 - member touching ends of wall but is digi-friendly design member so no stud tie should be added
            {
                // On walls not on the primary side, every twist direction below is swapped,
                // mirroring which edge of the member the tie hugs.
                bool isWallInSecondary = ((IBelongInWall)member).ParentWall.PrimarySide != WallPrimarySide.Primary;

                // The default position is the member's centre, for example SmallestX = 10 and
                // GreatestX = 11.5 give 10.75. xPos is shared by all ties made in this call, so a
                // later tie with a Center twist keeps whatever an earlier tie set.
                float xPos = 0.5f * (member.SmallestX + member.GreatestX);

                // Filled by the top-plate test below and then reused by the bottom-plate test.
                IWoodWallMember detectedPlate = null;

                // top studties
                if (topTies && member.VerticalMemberTouchesPlate(true, ref detectedPlate) && !inputProperties.TopStudTieMaterialNone)
                {
                    // create top studtie on member
                    StudTieProperties prop = new StudTieProperties();
                    prop.Attachment = inputProperties.TopAttachment;
                    prop.ElevationLocation = StudTieProperties.ZLocationReference.Top;
                    // Same selection scheme as for header ties: the input selector first,
                    // optionally replaced by an automatically matched copy.
                    prop.StudTieMaterialSelector = inputProperties.TopStudTieMaterialSelector;

                    // FB 43374 - in modified stud reposition may be detected and we will make stud ties based on the modified values
                    if (inputProperties.TopStudTieMaterialAuto && (detectedPlate != null))
                    {
                        bool foundMatch = false;
                        // The plate width is the depth a matching strap must have; the search
                        // order is the same as in GetStudTiesForHeader.
                        float depth = detectedPlate.Width;

                        // look at any vendor specific strap
                        foreach (IMaterial material in prop.StudTieMaterialSelector.SelectedInventoryConsiderList.LicensedMaterials)
                        {
                            if (material is IAngleAndStrap strap)
                            {
                                if (strap.ConnectorGroup == AngleAndStrapGroup.Strap)
                                {
                                    if (Math.Abs(strap.Depth2 - depth) < Units.ToleranceDistance)
                                    {
                                        prop.StudTieMaterialSelector = (NonDesignMaterialSelection)inputProperties.TopStudTieMaterialSelector.Copy_SetSelectedMaterial(material);
                                        foundMatch = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // no matching straps, look for angle
                        if (!foundMatch)
                        {
                            foreach (IMaterial material in prop.StudTieMaterialSelector.SelectedInventoryConsiderList.LicensedMaterials)
                            {
                                if (material is IAngleAndStrap strap)
                                {
                                    if (strap.ConnectorGroup != AngleAndStrapGroup.Strap)
                                    {
                                        prop.StudTieMaterialSelector = (NonDesignMaterialSelection)inputProperties.TopStudTieMaterialSelector.Copy_SetSelectedMaterial(material);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // A non-center twist moves the tie to a member edge, offset by half the tie's
                    // width. FromLeft goes to the left edge and FromRight to the right edge, after
                    // the swap for the secondary side. Example: SmallestX = 10 and a 1.25 wide tie
                    // give 10.625.
                    StudTieProperties.TwistDirection twistType = prop.TwistType;
                    if (twistType != StudTieProperties.TwistDirection.Center)
                    {
                        if (isWallInSecondary) // FB 49419 if wall is in secondary, then start studties on the top right of the header
                        {
                            twistType = (twistType == StudTieProperties.TwistDirection.FromLeft) ? StudTieProperties.TwistDirection.FromRight : StudTieProperties.TwistDirection.FromLeft;
                        }

                        if (twistType == StudTieProperties.TwistDirection.FromLeft)
                        {
                            xPos = member.SmallestX + 0.5f * prop.StudTieMaterialSelector.SelectedInstanceMaterial.ActualWidth;
                        }
                        else
                        {
                            xPos = member.GreatestX - 0.5f * prop.StudTieMaterialSelector.SelectedInstanceMaterial.ActualWidth;
                        }
                    }

                    // The top tie is created without the member, unlike the lintel ties below.
                    IStudTieMember newStudTie = StudTieFactory.NewMember(xPos, prop, isManuallyAdded);
                    studTies.Add(newStudTie);

                    // EC 15959 - lintel studties shifted to line up with Header
                    if (!inputProperties.LintelStudTieMaterialNone)
                    {
                        prop = new StudTieProperties();
                        prop.Attachment = inputProperties.LintelAttachment;
                        prop.ElevationLocation = StudTieProperties.ZLocationReference.Lintel;
                        prop.StudTieMaterialSelector = inputProperties.LintelStudTieMaterialSelector;

                        // used to grab the wall so could place lintel ties on exposed headers
                        IEntityParent parentWall = (IEntityParent)((IBelongInWall)member.ParentComponent).ParentWall;
                        // Every WoodWallMember in the wall tree is scanned, not only those near
                        // this member; the check below keeps headers other than the member itself.
                        foreach (WoodWallMember entity in EntityEnumerableUtilities.Filter(parentWall.Entities, true, typeof(WoodWallMember)))
                        {
                            // only grab headers
                            if ((WoodWallMember)entity != member && ((WoodWallMember)entity).Type == MemberType.Header)
                            {
                                // The member's two end segments are taken. After the swap below,
                                // memberStartLine is the end whose start point has the greater Y
                                // and memberEndLine the other one.
                                LineSeg memberStartLine = (member as WoodWallMember).StartSegment;
                                LineSeg memberEndLine = (member as WoodWallMember).EndSegment;

                                // flipped line segment endpoints to deal with detecting bottom segment if flange face was upward
                                if (memberEndLine.StartPoint.Y > memberStartLine.StartPoint.Y)
                                {
                                    memberStartLine = (member as WoodWallMember).EndSegment;
                                    memberEndLine = (member as WoodWallMember).StartSegment;
                                }

                                // A header side meeting the first end produces a Top-referenced
                                // tie and one meeting the other end a Lintel-referenced tie; both
                                // can be produced for the same header.
                                bool isOverlapping =  CheckOverlap(memberStartLine, (WoodWallMember)entity);
                                bool isEndOverlapping = CheckOverlap(memberEndLine, (WoodWallMember)entity);

                                if (isOverlapping || isEndOverlapping)
                                {
                                    // lintel studties
                                    if (inputProperties.LintelStudTieMaterialAuto)
                                    {
                                        bool foundMatch = false;
                                        float depth = entity.Width;

                                        // look at any vendor specific strap
                                        foreach (IMaterial material in inputProperties.LintelStudTieMaterialSelector.SelectedInventoryConsiderList.LicensedMaterials)
                                        {
                                            if (material is IAngleAndStrap strap)
                                            {
                                                if (strap.ConnectorGroup == AngleAndStrapGroup.Strap)
                                                {
                                                    if (Math.Abs(strap.Depth2 - depth) < Units.ToleranceDistance)
                                                    {
                                                        prop.StudTieMaterialSelector = (NonDesignMaterialSelection)inputProperties.LintelStudTieMaterialSelector.Copy_SetSelectedMaterial(material);
                                                        foundMatch = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }

                                        // no matching straps, look for angle
                                        if (!foundMatch)
                                        {
                                            foreach (IMaterial material in inputProperties.LintelStudTieMaterialSelector.SelectedInventoryConsiderList.LicensedMaterials)
                                            {
                                                if (material is IAngleAndStrap strap)
                                                {
                                                    if (strap.ConnectorGroup != AngleAndStrapGroup.Strap)
                                                    {
                                                        prop.StudTieMaterialSelector = (NonDesignMaterialSelection)inputProperties.LintelStudTieMaterialSelector.Copy_SetSelectedMaterial(material);
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (isOverlapping)
                                    {
                                        // At the first end, FromLeft puts the tie at the member's
                                        // left edge and FromRight at its right edge, after the
                                        // secondary-side swap.
                                        twistType = prop.TwistType;
                                        if (twistType != StudTieProperties.TwistDirection.Center)
                                        {
                                            if (isWallInSecondary) // FB 49419 if wall is in secondary, then start studties on the top right of the header
                                            {
                                                twistType = (twistType == StudTieProperties.TwistDirection.FromLeft) ? StudTieProperties.TwistDirection.FromRight : StudTieProperties.TwistDirection.FromLeft;
                                            }

                                            if (twistType == StudTieProperties.TwistDirection.FromLeft)
                                            {
                                                xPos = member.SmallestX + 0.5f * prop.StudTieMaterialSelector.SelectedInstanceMaterial.ActualWidth;
                                            }
                                            else
                                            {
                                                xPos = member.GreatestX - 0.5f * prop.StudTieMaterialSelector.SelectedInstanceMaterial.ActualWidth;
                                            }
                                        }

                                        // The lintel properties are reused, but this tie is given
                                        // the Top reference so that it sits at the upper end.
                                        prop.ElevationLocation = StudTieProperties.ZLocationReference.Top;
                                        // This overload also receives the member, unlike the top
                                        // and bottom ties.
                                        newStudTie = StudTieFactory.NewMember(xPos, prop, member, isManuallyAdded);
                                        studTies.Add(newStudTie);
                                    }

                                    if (isEndOverlapping)
                                    {
                                        // At the other end the mapping is reversed: FromLeft puts
                                        // the tie at the right edge and FromRight at the left
                                        // edge.
                                        twistType = prop.TwistType;
                                        if (twistType != StudTieProperties.TwistDirection.Center)
                                        {
                                            if (isWallInSecondary) // FB 49419 if wall is in secondary, then start studties on the bottom left of the header
                                            {
                                                twistType = (twistType == StudTieProperties.TwistDirection.FromLeft) ? StudTieProperties.TwistDirection.FromRight : StudTieProperties.TwistDirection.FromLeft;
                                            }

                                            if (twistType == StudTieProperties.TwistDirection.FromLeft)
                                            {
                                                xPos = member.GreatestX - 0.5f * prop.StudTieMaterialSelector.SelectedInstanceMaterial.ActualWidth;
                                            }
                                            else
                                            {
                                                xPos = member.SmallestX + 0.5f * prop.StudTieMaterialSelector.SelectedInstanceMaterial.ActualWidth;
                                            }
                                        }

                                        // The same properties object is switched back to Lintel
                                        // for the lower-end tie. Both ties came from the factory
                                        // before this change.
                                        prop.ElevationLocation = StudTieProperties.ZLocationReference.Lintel;
                                        newStudTie = StudTieFactory.NewMember(xPos, prop, member, isManuallyAdded);
                                        studTies.Add(newStudTie);
                                    }
                                }
                            }
                        }
                    }
                }

                // bottom studties
                if (bottomTies && member.VerticalMemberTouchesPlate(false, ref detectedPlate) && !inputProperties.BottomStudTieMaterialNone)
                {
                    // create bottom studtie on member
                    StudTieProperties prop = new StudTieProperties();
                    // Bottom ties use the Lintel elevation reference. GetStudTiesCurrentlyOnMember
                    // sorts that reference into its bottom list, which RemoveOverlappingStudTies
                    // then reduces to one tie.
                    prop.Attachment = inputProperties.BottomAttachment;
                    prop.ElevationLocation = StudTieProperties.ZLocationReference.Lintel;
                    prop.StudTieMaterialSelector = inputProperties.BottomStudTieMaterialSelector;

                    // FB 43374 - in modified stud reposition may be detected and we will make stud ties based on the modified values
                    if (inputProperties.BottomStudTieMaterialAuto && (detectedPlate != null))
                    {
                        bool foundMatch = false;
                        // The detected bottom plate's width is the depth a matching strap must
                        // have.
                        float depth = detectedPlate.Width;

                        // look at any vendor specific strap
                        foreach (IMaterial material in prop.StudTieMaterialSelector.SelectedInventoryConsiderList.LicensedMaterials)
                        {
                            if (material is IAngleAndStrap strap)
                            {
                                if (strap.ConnectorGroup == AngleAndStrapGroup.Strap)
                                {
                                    if (Math.Abs(strap.Depth2 - depth) < Units.ToleranceDistance)
                                    {
                                        prop.StudTieMaterialSelector = (NonDesignMaterialSelection)inputProperties.BottomStudTieMaterialSelector.Copy_SetSelectedMaterial(material);
                                        foundMatch = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // no matching straps, look for angle
                        if (!foundMatch)
                        {
                            foreach (IMaterial material in prop.StudTieMaterialSelector.SelectedInventoryConsiderList.LicensedMaterials)
                            {
                                if (material is IAngleAndStrap strap)
                                {
                                    if (strap.ConnectorGroup != AngleAndStrapGroup.Strap)
                                    {
                                        prop.StudTieMaterialSelector = (NonDesignMaterialSelection)inputProperties.BottomStudTieMaterialSelector.Copy_SetSelectedMaterial(material);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // As at the lower header end, FromLeft here places the tie at the right edge
                    // of the member and FromRight at the left edge.
                    StudTieProperties.TwistDirection twistType = prop.TwistType;
                    if (twistType != StudTieProperties.TwistDirection.Center)
                    {
                        if (isWallInSecondary) // FB 49419 if wall is in secondary, then start studties on the bottom left of the stud
                        {
                            twistType = (twistType == StudTieProperties.TwistDirection.FromLeft) ? StudTieProperties.TwistDirection.FromRight : StudTieProperties.TwistDirection.FromLeft;
                        }

                        if (twistType == StudTieProperties.TwistDirection.FromLeft)
                        {
                            xPos = member.GreatestX - 0.5f * prop.StudTieMaterialSelector.SelectedInstanceMaterial.ActualWidth;
                        }
                        else
                        {
                            xPos = member.SmallestX + 0.5f * prop.StudTieMaterialSelector.SelectedInstanceMaterial.ActualWidth;
                        }
                    }

                    IStudTieMember newStudTie = StudTieFactory.NewMember(xPos, prop, isManuallyAdded);
                    studTies.Add(newStudTie);
                }
            }
            // The list can be empty, for example when the member touches neither plate or all
            // materials are set to None.
            return studTies;
        }

        /// <summary>
        /// Chooses which studs get ties from the wall's placement location. EveryJack ties every
        /// stud in allStuds, including those outside the start–end range. The spacing-based
        /// locations work on the between list through their own methods. None, and any value not
        /// handled here, adds nothing.
        /// </summary>
        private void AddStudTiesToStudGroups(EntityCollection allStuds, EntityCollection studsBetweenStartAndEnd,
            EntityCollection topPlateStuds, EntityCollection bottomPlateStuds, IWoodWallMember startStud, IWoodWallMember endStud)
        {
            var autoStudTieProps = (ParentWall as IWoodWall).Properties.AutoStudTieProps;
            var inputProp = new StudTieInputProperties(autoStudTieProps);
            if (autoStudTieProps.PlacementLocation == StudTieAutomaticPlacementProperties.Location.EveryJack)
            {
                foreach (IWoodWallMember stud in allStuds)
                {
                    // Each stud asks for both ties, but a tie is only produced where the stud
                    // touches the corresponding plate.
                    AddStudTiesToMember(this, stud, inputProp, true, true);
                }
            }
            else
            {
                switch (autoStudTieProps.PlacementLocation)
                {
                    case StudTieAutomaticPlacementProperties.Location.EveryOtherSpace:
                        Every2ndStud(studsBetweenStartAndEnd, topPlateStuds, bottomPlateStuds, startStud, endStud);
                        break;
                    case StudTieAutomaticPlacementProperties.Location.EveryThirdSpace:
                        Every3rdStud(studsBetweenStartAndEnd, topPlateStuds, bottomPlateStuds, startStud, endStud);
                        break;
                    case StudTieAutomaticPlacementProperties.Location.SpacingAlongWall:
                        AddStudTiesToStudsAtSpacing(studsBetweenStartAndEnd);
                        break;
                    case StudTieAutomaticPlacementProperties.Location.BestLocation:
                        AddStudTiesToStudsEvenly(studsBetweenStartAndEnd, topPlateStuds, bottomPlateStuds, startStud, endStud);
                        break;
                }
            }
        }

        /// <summary>
        /// Ties every third stud starting with the first. In non-AsiaPacific configurations it
        /// walks the between list at indices 0, 3, 6 and so on. In AsiaPacific it walks the
        /// top-plate list, and a stud that misses the bottom plate hands its bottom tie to the
        /// bottom-plate stud nearest its centre.
        /// </summary>
        private void Every3rdStud(EntityCollection allStuds, EntityCollection topPlateStuds, EntityCollection bottomPlateStuds, IWoodWallMember startStud, IWoodWallMember endStud)
        {
            var inputProp = new StudTieInputProperties((ParentWall as IWoodWall).Properties.AutoStudTieProps);
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific))
            {
                float minX, maxX;
                IWoodWallMember detectedPlate = null;
                for (int i = 0; i < topPlateStuds.Count; i += 3)
                {
                    IWoodWallMember member = topPlateStuds[i] as IWoodWallMember;

                    // A false result means the stud stops short of the bottom plate, for example a
                    // jack above an opening.
                    bool success = member.VerticalMemberTouchesPlate(false, ref detectedPlate);

                    if (!success)
                    {
                        member.XExtents(out minX, out maxX);
                        float offset = (maxX + minX) * 0.5f;
                        // The bottom tie goes to the bottom-plate stud whose centre is nearest
                        // this stud's centre. No tie is made when that list is empty.
                        IWoodWallMember closestStud = FindClosestStudToLocation(bottomPlateStuds, offset);
                        if (closestStud != null)
                            AddStudTiesToMember(this, closestStud, inputProp, false, true);
                    }

                    // The stud's own bottom tie is requested only when it touches the bottom
                    // plate, so no bottom tie is duplicated at the substitute stud.
                    AddStudTiesToMember(this, member, inputProp, true, success);
                }
            }
            else
            {
                for (int i = 0; i < allStuds.Count; i += 3)
                {
                    IWoodWallMember member = allStuds[i] as IWoodWallMember;
                    AddStudTiesToMember(this, member, inputProp, true, true);
                }
            }
        }

        /// <summary>
        /// Same scheme as Every3rdStud but with a step of two, so it ties indices 0, 2, 4 and so on
        /// of the chosen list.
        /// </summary>
        private void Every2ndStud(EntityCollection allStuds, EntityCollection topPlateStuds, EntityCollection bottomPlateStuds, IWoodWallMember startStud, IWoodWallMember endStud)
        {
            var inputProp = new StudTieInputProperties((ParentWall as IWoodWall).Properties.AutoStudTieProps);
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific))
            {
                float minX, maxX;
                IWoodWallMember detectedPlate = null;
                for (int i = 0; i < topPlateStuds.Count; i += 2)
                {
                    IWoodWallMember member = topPlateStuds[i] as IWoodWallMember;

                    bool success = member.VerticalMemberTouchesPlate(false, ref detectedPlate);

                    if (!success)
                    {
                        member.XExtents(out minX, out maxX);
                        float offset = (maxX + minX) * 0.5f;
                        IWoodWallMember closestStud = FindClosestStudToLocation(bottomPlateStuds, offset);
                        if (closestStud != null)
                            AddStudTiesToMember(this, closestStud, inputProp, false, true);
                    }

                    AddStudTiesToMember(this, member, inputProp, true, success);
                }
            }
            else
            {
                // Non-AsiaPacific path: alternate entries of the between list, each asking for top
                // and bottom ties.
                for (int i = 0; i < allStuds.Count; i += 2)
                {
                    IWoodWallMember member = allStuds[i] as IWoodWallMember;
                    AddStudTiesToMember(this, member, inputProp, true, true);
                }
            }
        }

        /// <summary>
        /// Returns the stud whose centre is nearest to location, provided that distance is less
        /// than spacingTolerance and the stud touches both plates; otherwise returns null. Example:
        /// location 48, tolerance 4, centres at 45.75 and 50 give distances 2.25 and 2, so the stud
        /// at 50 wins if it is full height.
        /// </summary>
        private IWoodWallMember FindClosestFullHeightStudToLocation(EntityCollection studs, float location, float spacingTolerance)
        {
            IWoodWallMember cStud = null;
            float minX, maxX;
            float min = float.MaxValue;

            IWoodWallMember detectedPlate = null;
            foreach (IWoodWallMember member in studs)
            {
                member.XExtents(out minX, out maxX);
                float offset = (maxX + minX) * 0.5f;
                float check = Math.Abs(location - offset);

                // The full-height test runs only for a candidate that beats the current best. A
                // closer stud that is not full height is skipped without changing min.
                if (check.IsLessThan(spacingTolerance, Units.ToleranceDistance) &&
                    check.IsLessThan(min, Units.ToleranceDistance))
                {
                    // make sure it is full height
                    if (member.VerticalMemberTouchesPlate(true, ref detectedPlate) && 
                        member.VerticalMemberTouchesPlate(false, ref detectedPlate))
                    {
                        min = check;
                        cStud = member;
                    }
                }
            }

            return cStud;
        }

        /// <summary>
        /// Returns the stud whose centre is nearest to location, with no distance limit. The result
        /// is null only for an empty collection, and a later stud replaces the current choice only
        /// when IsLessThan reports it closer.
        /// </summary>
        private IWoodWallMember FindClosestStudToLocation(EntityCollection studs, float location)
        {
            IWoodWallMember cStud = null;
            float minX, maxX;
            float min = float.MaxValue;

            for (int j = 0; j < studs.Count; j++)
            {
                (studs[j] as IWoodWallMember).XExtents(out minX, out maxX);
                float offset = (maxX + minX) * 0.5f;
                float check = Math.Abs(location - offset);

                if (check.IsLessThan(min, Units.ToleranceDistance))
                {
                    min = check;
                    cStud = studs[j] as IWoodWallMember;
                }
            }

            return cStud;
        }

        /// <summary>
        /// Places ties for the BestLocation setting. The wall length is split into common stud
        /// spacings, and for each interior target the closest top-plate stud is chosen, the lower
        /// one winning equal distances. A chosen stud that misses the bottom plate is replaced by a
        /// nearby full-height stud or, failing that, hands its bottom tie to the nearest
        /// bottom-plate stud.
        /// </summary>
        private void AddStudTiesToStudsEvenly(EntityCollection allStuds, EntityCollection topPlateStuds, EntityCollection bottomPlateStuds, IWoodWallMember startStud, IWoodWallMember endStud)
        {
            var autoStudTieProps = (ParentWall as IWoodWall).Properties.AutoStudTieProps;
            var inputProp = new StudTieInputProperties(autoStudTieProps);
            float minX = (ParentWall as IWoodWall).StartMostX;
            float maxX = (ParentWall as IWoodWall).EndMostX;

            float spacing = (ParentWall as IWoodWall).Properties.CommonStudProps.StudSpacing;
            // Example: StartMostX 0, EndMostX 240 and spacing 16 give count 15. The loop then
            // targets 16, 32, ... 224, leaving out both wall ends, which CreateStudTies ties
            // through startStud and endStud.
            int count = (int)Math.Round((Math.Abs(maxX - minX) / spacing));

            float start, end;
            float checkOffset = minX + spacing;

            List<IWoodWallMember> newTopStudList = new List<IWoodWallMember>();
            // The inner loop starts at index 1, so the first top-plate stud is never picked here.
            for (int i = 1; i < count; i++)
            {
                // The sentinels make a missing side lose the comparison below. With no stud before
                // the target, underDiff is huge and the stud after it wins.
                float closestUnder = float.MinValue;
                float closestOver = float.MaxValue;
                IWoodWallMember closeStudUnder = null;
                IWoodWallMember closeStudOver = null;

                for (int j = 1; j < topPlateStuds.Count; j++)
                {
                    (topPlateStuds[j] as IWoodWallMember).XExtents(out start, out end);

                    float offset = (end + start) * 0.5f;

                    // A stud within tolerance of the target becomes both candidates, so both
                    // differences are zero and it is chosen unless a later stud overrides it.
                    if (offset.IsEqual (checkOffset, Units.ToleranceDistance))
                    {
                        closestUnder = closestOver = offset;
                        closeStudUnder = closeStudOver = topPlateStuds[j] as IWoodWallMember;
                        continue;
                    }

                    if (offset.IsLessThan(checkOffset, Units.ToleranceDistance))
                    {
                        if (offset.IsGreaterThan(closestUnder, Units.ToleranceDistance))
                        {
                            closestUnder = offset;
                            closeStudUnder = topPlateStuds[j] as IWoodWallMember;
                        }
                    }
                    else
                    {
                        if (offset.IsLessThan(closestOver, Units.ToleranceDistance))
                        {
                            closestOver = offset;
                            closeStudOver = topPlateStuds[j] as IWoodWallMember;
                        }
                    }
                }

                float underDiff = Math.Abs(checkOffset - closestUnder);
                float overDiff = Math.Abs(closestOver - checkOffset);

                IWoodWallMember closeStudToAdd = closeStudUnder;
                if (overDiff.IsLessThan(underDiff, Units.ToleranceDistance))
                    closeStudToAdd = closeStudOver;

                // A stud nearest to two targets is listed once, and a target with no candidates
                // adds nothing.
                if (closeStudToAdd != null &&
                    !newTopStudList.Contains(closeStudToAdd))
                {
                    newTopStudList.Add(closeStudToAdd);
                }

                checkOffset += spacing;
            }

            // Second pass: each chosen stud either gets its ties directly or hands them to a
            // better stud.
            IWoodWallMember detectedPlate2 = null;
            // check each of the top plate studs and add any bottom plate studs that are not full height
            foreach (var stud in newTopStudList)
            {
                bool hasBottomPlate = stud.VerticalMemberTouchesPlate(false, ref detectedPlate2);

                // if the stud does not touch a bottom plate, then find next closest full height stud
                // this leaves studties in place if a tie has been auto added or if the user has manually
                // modified a member to be not full height
                if (!hasBottomPlate)
                {
                    stud.XExtents(out start, out end);
                    float offset = (end + start) * 0.5f;
                    // The search for a full-height substitute is limited by SpacingTolerance and
                    // uses the between list, so a substitute never lies outside the start–end
                    // range.
                    var fullHeightStud = FindClosestFullHeightStudToLocation(allStuds, offset, autoStudTieProps.SpacingTolerance);
                    if (fullHeightStud != null)
                    {
                        // don't add top tie to an unwanted top ie.. if it is already an auto placed top studtie than let the
                        // user get rid of it and possibly add lintel tie
                        if (newTopStudList.Contains(fullHeightStud))
                        {
                            // The substitute was itself chosen for another target and gets its
                            // ties in its own iteration, so nothing is added for this stud.
                            continue;
                        }

                        // The ties go on fullHeightStud, with a bottom tie requested, since stud
                        // misses the bottom plate.
                        AddStudTiesToMember(this, fullHeightStud, inputProp, true, true);
                        // The substitute takes both ties, and the original stud gets none.
                        continue;
                    }
                    else
                    {
                        // place a bottom plate tie on the closest bottom tie stud
                        IWoodWallMember closestStud = FindClosestStudToLocation(bottomPlateStuds, offset);
                        // Without a full-height substitute, only the bottom tie moves to the
                        // nearest bottom-plate stud. The original stud then gets its top tie alone
                        // after this block.
                        if (closestStud != null)
                            AddStudTiesToMember(this, closestStud, inputProp, false, true);
                    }
                }

                // add bottom plate if there was one otherwise do not add bottom plate
                AddStudTiesToMember(this, stud, inputProp, true, hasBottomPlate);
            }
        }

        /// <summary>
        /// Ties studs for the SpacingAlongWall setting. It ties the first stud and then moves along
        /// the list, keeping the last stud whose centre lies within one Spacing of the previous
        /// tied stud. When a stud passes that distance, the kept stud is tied and becomes the new
        /// origin. The list must not be empty; CreateStudTies only calls this with a non-empty
        /// between list.
        /// </summary>
        private void AddStudTiesToStudsAtSpacing(EntityCollection studs)
        {
            IWoodWall wall = this.ParentWall as IWoodWall;
            var autoStudTieProps = wall.Properties.AutoStudTieProps;
            var inputProp = new StudTieInputProperties(autoStudTieProps);
            // place stud ties on the first stud to start
            AddStudTiesToMember(this, studs[0] as IWoodWallMember, inputProp, true, true);

            float start, end;
            (studs[0] as IWoodWallMember).XExtents(out start, out end);
            float offset = (end + start) * 0.5f;

            // figure out which direction the stud will be added to the bottom
            float direction = (wall.LocalEndX - wall.LocalStartX < 0) ? -1f : 1f;

            // The direction is -1 when the wall's local end lies before its start, otherwise +1.
            // distance is the centre position one Spacing beyond the current origin.
            float distance = offset + (autoStudTieProps.Spacing * direction);

            IWoodWallMember topTieStud = studs[0] as IWoodWallMember;
            float startOffset = offset;

            // loop through the studs finding the closest stud to each space.
            for (int i = 1; i < studs.Count; i++)
            {
                IWoodWallMember member = studs[i] as IWoodWallMember;
                member.XExtents(out start, out end);
                float memberOffset = (end + start) * 0.5f;

                // member is within spacing check if it is the closest stud to distance.
                if (memberOffset.IsLessThanOrEqual(distance, Units.ToleranceDistance))
                {
                    // A member sharing the current candidate's centre, such as a second trimmer at
                    // an opening, replaces it only if it can take a top tie.
                    if (memberOffset.IsEqual(startOffset, Units.ToleranceDistance))
                    {
                        if (CanMemberHaveStudTies(member, autoStudTieProps, out bool canHaveStudTiesTop, out bool canHaveStudTiesBottom))
                        {
                            // place extra studties on trimmers for the opening
                            if (canHaveStudTiesTop)
                            {
                                topTieStud = member;
                                startOffset = memberOffset;
                            }
                        }
                    }
                    else
                    {
                        // Any member further along but still within reach becomes the new
                        // candidate.
                        topTieStud = member;
                        startOffset = memberOffset;
                    }
                }
                else
                {
                    // check and see if the last stud in the main grid belongs to an opening if so no need to add extra studs
                    if (Math.Abs(startOffset - offset) > Units.ToleranceDistance)
                    {
                        // A candidate beyond the origin exists, so it becomes the origin and is
                        // tied. The current member is re-examined against the new distance on the
                        // next pass.
                        offset = startOffset;
                        // decrement the counter as we need to check all of the trimmers at this location
                        i--;
                    }
                    else
                    {
                        // ensure the values are set to the same
                        topTieStud = member;
                        // No stud fell inside the span, so the first stud past it is tied and
                        // becomes the origin. Example: Spacing 48 with the first centre at 0.75
                        // and the next stud at 60 ties the stud at 60.
                        offset = startOffset = memberOffset;
                    }

                    // place the ties on the studs
                    AddStudTiesToMember(this, topTieStud, inputProp, true, true);

                    // The next target is measured from the stud just tied. A candidate still
                    // pending when the list ends is not tied here; CreateStudTies ties endStud
                    // afterwards.
                    distance = offset + (autoStudTieProps.Spacing * direction);
                }
            }
        }

        /// <summary>
        /// For a system-generated, unmodified component on a wood wall, this calls
        /// ClearMembers(true); the ties are rebuilt only by CreateStudTies. Any other component
        /// keeps its ties and only asks each one to refresh its elevation polygon.
        /// </summary>
        public override void Fabricate()
        {
            if (SystemGenerated && ParentWall != null && !UserModified && ParentWall is IWoodWall)
            {
                // always clear re-create studties
                ClearMembers(true);
            }
            else
            { 
                // Mark all Studtie's to update their polygons
                foreach (IStudTieMember student in InternalEntities)
                {
                    student.UpdateElevationPolygon(false);
                }
            }
        }

        /// <summary>
        /// Regenerates the ties of a system-generated, unmodified component on a wood wall. Kings
        /// and trimmers are tied whenever their flags are set. Headers, the placement-location
        /// studs, and the start and end studs are tied only when a placement location is chosen and
        /// the between list is not empty. Several steps can tie the same member twice, so
        /// RemoveOverlappingStudTies runs last to reduce duplicates.
        /// </summary>
        internal void CreateStudTies()
        {
            if (SystemGenerated && ParentWall is IWoodWall && !UserModified)
            {
                StudTieAutomaticPlacementProperties autoStudTieProps = ((ParentWall as IWoodWall).Properties.AutoStudTieProps);
                StudTieInputProperties inputProp = new StudTieInputProperties(autoStudTieProps);

                // The strip bracing regions are gathered before the stud groups are built; nothing
                // further in this method reads them.
                List<Tuple<IEntity, float, float>> sbAssemblyRegions = this.GetStripBracingAssemblyRegions();

                GetStudGroups(out EntityCollection allStuds, out EntityCollection studsBetweenStartAndEnd,
                                            out EntityCollection topPlateStuds, out EntityCollection bottomPlateStuds,
                                            out EntityCollection kingStuds, out EntityCollection trimmerStuds, out EntityCollection headerMembers,
                                            out IWoodWallMember startStud, out IWoodWallMember endStud);

                // place stud ties on all kings and trimmers if selected
                if (autoStudTieProps.PlaceOnKingStuds || autoStudTieProps.PlaceOnBeamPockets) // PW-1980 added Beam Pockets for 7xp
                {
                    // kingStuds already holds only the kings allowed by PlaceOnKingStuds or
                    // PlaceOnBeamPockets, as filtered in GetStudGroups.
                    foreach (IWoodWallMember member in kingStuds)
                    {
                        AddStudTiesToMember(this, member, inputProp, addTopTie: true, addBottomTie: true);
                    }
                }

                if (autoStudTieProps.PlaceOnTrimmers)
                {
                    // Trimmers are tied in full here, whatever the placement location.
                    foreach (IWoodWallMember member in trimmerStuds)
                    {
                        AddStudTiesToMember(this, member, inputProp, addTopTie: true, addBottomTie: true);
                    }
                }

                // EC_9393 groupby for spacing along wall apparently screw up the order of this collection
                if ((autoStudTieProps.PlacementLocation != StudTieAutomaticPlacementProperties.Location.None) && 
                        studsBetweenStartAndEnd.Count > 0)
                {
                    // Headers get top ties only. With GenerateStudTiesWhenLintelIsUp, these come
                    // from the spacing grid in GetStudTiesForHeader.
                    foreach (IWoodWallMember member in headerMembers)
                    {
                        AddStudTiesToMember(this, member, inputProp, addTopTie: true, addBottomTie: false);
                    }
                    // GetStudGroups listed these collections from the start end, which is
                    // descending x for right-start walls. They are re-sorted here by ascending
                    // left-side x. The top- and bottom-plate lists keep their start-end order.
                    if (((IElevationViewCommonWall)ParentWall).StartsAtRightEnd)
                    {
                        allStuds.Sort(
                            delegate (IEntity a, IEntity b)
                            {
                                return ((a as IWoodWallMember).LeftSegment.StartPoint.X).CompareTo((b as IWoodWallMember).LeftSegment.StartPoint.X);
                            }
                        );
                        studsBetweenStartAndEnd.Sort(
                            delegate (IEntity a, IEntity b)
                            {
                                return ((a as IWoodWallMember).LeftSegment.StartPoint.X).CompareTo((b as IWoodWallMember).LeftSegment.StartPoint.X);
                            }
                        );
                    }

                    // Must run after the sort, because the every-other, every-third and spacing
                    // walks depend on list order.
                    AddStudTiesToStudGroups(allStuds, studsBetweenStartAndEnd, topPlateStuds, bottomPlateStuds, startStud, endStud);

                    // EC_15685 It was determined that the top and bottom plates need stud ties as well
                    if (startStud != null)
                    {
                        // The start and end studs are always tied here. A tie they already
                        // received from the group placement is removed as a duplicate afterwards.
                        AddStudTiesToMember(this, startStud, inputProp, addTopTie: true, addBottomTie: true);
                    }
                    if (endStud != null)
                    {
                        AddStudTiesToMember(this, endStud, inputProp, addTopTie: true, addBottomTie: true);
                    }
                }

                // If multilple stud ties, remove them - FB2046
                RemoveOverlappingStudTies();
            }
        }

        /// <summary>
        /// For each member that can carry ties, collects the ties over its x span. A stud, king,
        /// trimmer or jack keeps one top and one bottom tie. Header top ties are pooled across
        /// every header and then reduced by position, because ties over adjoining headers can fall
        /// within each other's spans.
        /// </summary>
        private void RemoveOverlappingStudTies()
        {
            StudTieAutomaticPlacementProperties autoStudTieProps = ((ParentWall as IWoodWall).Properties.AutoStudTieProps);
            List<IStudTieMember> headerStudTies = new List<IStudTieMember>();

            // Locate all full height studs, kings, jacks, trimmers
            foreach (IWoodWallMember member in ((IEntityParent)ParentWall).GetAllEntitiesOfType(typeof(IWoodWallMember), true))
            {
                // Only the eligibility result matters here; the plate flags are discarded.
                if (CanMemberHaveStudTies(member, autoStudTieProps, out _, out _))
                {
                    var topStudTies = new List<IStudTieMember>();
                    var bottomStudTies = new List<IStudTieMember>();
                    // Both lists are cleared and refilled for every member.
                    GetStudTiesCurrentlyOnMember(member, ref topStudTies, ref bottomStudTies);
                    // MWP-1250 - Header Studties are not currently correctly detected
                    if (member.Type == MemberType.Header)  // Headers, collected and checked together
                    {
                        headerStudTies.AddRange(topStudTies);
                    }
                    else // RemoveUwantedStudTies keeps a single stud tie per list
                    {
                        RemoveUwantedStudTies(topStudTies);

                        RemoveUwantedStudTies(bottomStudTies);
                    }
                }
            }

            // Runs once, after every member has been visited, over the pooled header ties.
            RemoveUnWantedHeaderStudTies(ref headerStudTies);
        }

        /// <summary>
        /// Deletes header ties that sit at the same spot. It compares elevation polygon centres by
        /// squared distance against Units.ToleranceDistance, and entities with the same ID are
        /// skipped. Successive duplicates alternate which tie of the pair is deleted. In
        /// AsiaPacific, manually added ties are dropped from the list first, so they are never
        /// deleted here.
        /// </summary>
        private void RemoveUnWantedHeaderStudTies(ref List<IStudTieMember> studTies)
        {
            bool removeLater = true;
            if (Daldaren.Woodwall.Utilities.WoodWallUtilities.IsAsiaPacific)
            {
                // The list is passed by ref so the filtered list replaces the caller's.
                studTies = studTies.Where(p => !p.IsManuallyAdded).ToList();
            }

            // remove stud ties that sit at the same location, alternating which one of the pair goes
            for (int i = studTies.Count - 1; i > -1; i--)
            {
                // Each tie is compared with every tie before it in the list.
                for (int j = i - 1; j > -1; j--)
                {
                    if (studTies[i].ElevationViewPolygon.Centre().DistanceSq(studTies[j].ElevationViewPolygon.Centre()) < Units.ToleranceDistance &&
                        ((IEntityID)studTies[i]).ID != ((IEntityID)studTies[j]).ID)
                    {
                        if (removeLater)
                        {
                            (studTies[i] as ISimpleModify).Delete();
                            // Deleting the later entry keeps i valid for the next outer step.
                            studTies.Remove(studTies[i]);
                        }
                        else
                        {
                            (studTies[j] as ISimpleModify).Delete();
                            studTies.Remove(studTies[j]);
                            // After deleting the earlier entry, the scan restarts from the end of
                            // the shortened list; the loop's decrement turns Count into Count - 1.
                            i = studTies.Count;
                        }
                        removeLater = !removeLater;
                        // Only one duplicate is handled per pass of the inner loop.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps one tie out of a member's top or bottom list and deletes the rest. The kept tie is
        /// the first one inside a strip bracing component, or else the first in the list. A null or
        /// empty list returns immediately.
        /// </summary>
        private void RemoveUwantedStudTies(List<IStudTieMember> studTies)
        {
            if (studTies == null || studTies.Count == 0)
            {
                return;
            }

            // Streposition will detect and relocate strip bracings in Fabrication, the stud tie within a strip bracing is kept.
            Daldaren.ServiceInterfaces.IEntity originalStudTie = studTies[0];
            foreach(IStudTieMember studTie in studTies)
            {
                if (studTie.FindParent<IStripBracingComponent>() != null)
                {
                    originalStudTie = studTie;
                    break;
                }
            }
            // The wall's stud tie component is fetched with GetStudTieComponent(true), and its
            // UserModified value is saved. Restoring it after the deletes undoes any effect they
            // have on that flag, so automatic pruning does not stop later regeneration.
            StudTieComponent tempStudTie = (parentWall is WoodWall) ? (parentWall as WoodWall).GetStudTieComponent(true) : null;
            bool stEnUserModHold = (tempStudTie != null) ? tempStudTie.UserModified : false;

            // EC_12194
            if (Daldaren.Woodwall.Utilities.WoodWallUtilities.IsAsiaPacific)
            {
                // In AsiaPacific, manually added ties are not deleted. If the kept tie is itself
                // manual, every automatic tie in the list is deleted.
                studTies = studTies.Where(p => !p.IsManuallyAdded).ToList();
            }

            foreach (IStudTieMember studTie in studTies)
            {
                // Reference comparison: only the single kept instance survives.
                if (studTie != originalStudTie)
                {
                    (studTie as ISimpleModify).Delete();
                }
            }
            if (tempStudTie != null)
            {
                // Restored whether or not any tie was deleted.
                tempStudTie.UserModified = stEnUserModHold;
            }
        }

        /// <summary>
        /// Fills the two lists with ties from anywhere in the member's wall that overlap the
        /// member's x span. A tie matches when one of its edges lies strictly inside the span, or
        /// when its edges match the span ends within tolerance. A header also requires a matching
        /// bottom-plate centre. Top-referenced ties go to the first list, Lintel-referenced ties to
        /// the second, and others are ignored.
        /// </summary>
        private static void GetStudTiesCurrentlyOnMember(IWoodWallMember member, ref List<IStudTieMember> topStudTies, ref List<IStudTieMember> bottomStudTies)
        {
            topStudTies.Clear();
            bottomStudTies.Clear();
            member.XExtents(out float minX, out float maxX);
            // Only header ties are checked against this value, because ties from
            // GetStudTiesForHeader were created with the header's bottom-plate centre.
            float bottomPlateY = member.BottomPlateViewPolygon.Centre().Y;
            if (member.ParentWall != null)
            {
                foreach (IStudTieMember studTie in ((IEntityParent)member.ParentWall).GetAllEntitiesOfType(typeof(IStudTieMember), true))
                {
                    PolygonN poly = studTie.ElevationViewPolygon;
                    float left = poly.Left();
                    float right = poly.Right();

                    // Example: member span 10–11.5 and tie 10.2–11.4 match through the left edge.
                    // A tie whose edges both lie outside the span is not matched, even if it
                    // covers the member.
                    if ((left.IsGreaterThan(minX, Units.ToleranceDistance) && left.IsLessThan(maxX, Units.ToleranceDistance)) ||
                        (right.IsGreaterThan(minX, Units.ToleranceDistance) && right.IsLessThan(maxX, Units.ToleranceDistance)) ||
                        ((left.IsEqual(minX, Units.ToleranceDistance)) && right.IsEqual(maxX, Units.ToleranceDistance)) ||
                        ((right.IsEqual(minX, Units.ToleranceDistance)) && left.IsEqual(maxX, Units.ToleranceDistance)))
                    {
                        // A header tie must also sit at the header's own bottom-plate centre
                        // within tolerance. This stops ties of vertically separated headers with
                        // overlapping spans being treated as one group.
                        if (member.Type != MemberType.Header || Math.Abs(studTie.MemberBottomPlateViewCenterLoc - bottomPlateY) <= Units.ToleranceDistance)
                        {

                            if (studTie.Properties.ElevationLocation == StudTieProperties.ZLocationReference.Top)
                            {
                                topStudTies.Add(studTie);
                            }
                            else if (studTie.Properties.ElevationLocation == StudTieProperties.ZLocationReference.Lintel)
                            {
                                bottomStudTies.Add(studTie);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// All view types use the same cached stud tie switch mask.
        /// </summary>
        public override Mask GetSwitchMask(ViewType viewType)
        {
            return DrawingMaskCache.StudTieSwitch;
        }

        /// <summary>
        /// The entity name is the localized type name.
        /// </summary>
        public override string EntityName
        {
            get
            {
                return EntityTypeName;
            }
        }

        public override string EntityTypeName
        {
            get
            {
                return Strings.Text(Strings.ID.StrStudTieComponent);
            }
        }

        /// <summary>
        /// Deserialization constructor: SerializeHelper.DataIn restores the fields from the stream.
        /// </summary>
        private StudTieComponent(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public override WoodWallComponent ComponentTypeName
        {
            get { return WoodWallComponent.StudTie; }
        }

        /// <summary>
        /// Fixed sort key for this component type, used by the base class to order components.
        /// </summary>
        public override int SortValue
        {
            get { return 3100; }
        }

        /// <summary>
        /// The component reports itself as not breakable, both manually and automatically. Handing
        /// ties over on a wall break is done by DistributeOnWoodWallBreak.
        /// </summary>
        public override bool CanBeBroken
        {
            get
            {
                return false;
            }
        }

        public override bool CanBeAutoBroken
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Mirrors the component about the centre of its x extents. The midpoint goes through the
        /// wall's plan view transformer and is applied as a manual transform. It also sets
        /// UserModified, so Fabricate and CreateStudTies stop regenerating the mirrored ties.
        /// </summary>
        public override void Mirror()
        {
            this.Extents(out float minX, out float maxX);
            this.UserModified = true;
            FPoint transformFPoint = (FPoint)((IElevationViewCommonWall)parentWall).PlanViewTransformer.Move(new FPoint((minX + maxX) / 2, 0));
            this.ApplyManualTransform(transformFPoint);
        }

        /// <summary>
        /// Material replacement is ignored for this component; the ties keep their own material
        /// selections.
        /// </summary>
        public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
        {
        }

        /// <summary>
        /// Uses the protected copy constructor, so the copy keeps the system-generated flag.
        /// </summary>
        public override IEntity CreateCopy()
        {
            return new StudTieComponent(this);
        }

        /// <summary>
        /// Returns the result of removing this component from its parent container.
        /// </summary>
        public bool Delete()
        {
            return this.RemoveFromParentContainer();
        }

        /// <summary>
        /// Applies the transform only to children created in the elevation view. A child that
        /// implements IModify is transformed directly; otherwise a label child's label is
        /// transformed. Other children are left alone, and the method always reports success.
        /// </summary>
        public override bool GeometricTransform(ITransform transform)
        {
            foreach (IEntity entity in this.InternalEntities)
            {
                if (entity.ViewTypeCreatedIn == ViewType.Elevation)
                {
                    IModify entityModifiable = entity as IModify;
                    if (entityModifiable != null)
                    {
                        entityModifiable.GeometricTransform(transform);
                    }
                    else
                    {
                        IEntityLabel label = entity as IEntityLabel;
                        if (label != null)
                        {
                            (label.Label as IModify).GeometricTransform(transform);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returning false leaves stud ties out of wall merges.
        /// </summary>
        public override bool DistributeOnWoodWallMerge(IWoodWall destination, IWoodWall source, WallMergeData mergeData, bool reversed)
        {
            return false;
        }

        /// <summary>
        /// Created empty on first access and cached in the field; this method never adds regions to
        /// it.
        /// </summary>
        public override Region2DCollection InterferenceDetectionRegions
        {
            get
            {
                if (interferenceDetectionRegions == null)
                {
                    interferenceDetectionRegions = new Region2DCollection();
                }
                return interferenceDetectionRegions;
            }
        }

        /// <summary>
        /// Built fresh on every access from the stud ties held directly by this component, not from
        /// nested children.
        /// </summary>
        public override Region2DCollection MaterialRegions
        {
            get
            {
                Region2DCollection regionHolder = new Region2DCollection();
                // collect the regions of the stud ties held directly by this component
                foreach (IStudTieMember studTie in ((IEntityParent)this).GetAllEntitiesOfType(typeof(IStudTieMember), false))
                {
                    regionHolder.Add(studTie.Regions);
                }
                return regionHolder;
            }
        }

        /// <summary>
        /// User-modified regions are the same set as the material regions.
        /// </summary>
        public override Region2DCollection UserModifiedRegions
        {
            get
            {
                // studTies are not user modified.
                return MaterialRegions;
            }
        }

        public override Region2DCollection Regions
        {
            get
            {
                return MaterialRegions;
            }
        }

        /// <summary>
        /// Shifts every direct child that supports shifting within the given wall bounds; always
        /// returns true.
        /// </summary>
        public override bool Shift(float distance, float wallStart, float wallEnd)
        {
            var shiftableEntities = EntityEnumerableUtilities.Filter(this.Entities, false, typeof(IShiftInWall));
            foreach (IShiftInWall shiftMember in shiftableEntities)
            {
                shiftMember.Shift(distance, wallStart, wallEnd);
            }

            return true;
        }

        /// <summary>
        /// Moves ties to the destination wall when a wall is broken, but only for manual or
        /// user-modified components; system-generated ones are rebuilt instead. A tie is moved when
        /// both its edges lie past the source's reference segment length. Moved ties are removed
        /// here, shifted by the break offset and added to the destination's stud tie component,
        /// which inherits UserModified. The method always returns true.
        /// </summary>
        public bool DistributeOnWoodWallBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData)
        {
            if (!SystemGenerated || UserModified)
            {
                if (InternalEntities != null && ((IWall)source).RefSegment != null)
                {
                    // The reference segment length is taken as the source's right end. Example:
                    // with length 120, a tie spanning 121–122.5 moves, while one spanning
                    // 119–120.5 stays.
                    var oldWallEnd = ((IWall)source).RefSegment.Length();
                    var studTieMembers = InternalEntities.GetAllEntitiesOfType(typeof(IStudTieMember), false);
                    var identifiedStudTies = IdentifyStudTiesOutsideRightEndOfWall(oldWallEnd, studTieMembers);
                    if (identifiedStudTies.Any())
                    {
                        // GetStudTieComponent receives this component's SystemGenerated value, so
                        // the destination's stud tie component carries the same flag.
                        var destinationComponent = (destination as WoodWall).GetStudTieComponent(SystemGenerated);
                        destinationComponent.UserModified = UserModified;

                        foreach (var identifiedStudTie in identifiedStudTies)
                        {
                            this.RemoveEntity(identifiedStudTie);
                            var shiftInWallEntity = (identifiedStudTie as IShiftInWall);
                            // The tie is shifted after leaving this component and before joining
                            // the destination, using the destination's wall bounds.
                            shiftInWallEntity.Shift(breakData.offsetAdjustment, destination.WallRegions.StartMostX, destination.WallRegions.EndMostX);
                            destinationComponent.AddEntity(identifiedStudTie);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the ties whose left and right polygon edges are both strictly greater than
        /// rightEndOfWall. A tie straddling the end is kept in place.
        /// </summary>
        private List<IStudTieMember> IdentifyStudTiesOutsideRightEndOfWall(float rightEndOfWall, EntityCollection studTieMembers)
        {
            List<IStudTieMember> identifiedStudTies = new List<IStudTieMember>();
            foreach (IStudTieMember studTieMember in studTieMembers)
            {
                var studTieRightX = studTieMember.ElevationViewPolygon.Right();
                var studTieLeftX = studTieMember.ElevationViewPolygon.Left();
                if (studTieRightX > rightEndOfWall && studTieLeftX > rightEndOfWall)
                    identifiedStudTies.Add(studTieMember);
            }

            return identifiedStudTies;
        }
    }
}
