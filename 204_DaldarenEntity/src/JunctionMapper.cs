/*
 * Translates legacy junction template names into current junction template selections and
 * per-junction settings for a job. A static dictionary, filled by the static constructor from a
 * fixed table of system names and extendable through the internal mapping methods, pairs each
 * legacy name with a JunctionBuilder. Each builder holds the new template name, a width-adjust
 * flag, a mirror flag and member ply counts. The public Handle methods pull their targets from
 * JunctionCleanup and look each stored name up in that dictionary. They apply the builder's
 * settings, or drop the template when the builder carries the localized unknown-type name.
 * LockJunctions must be set before HandleJunctionsMapping runs for that pass to mark junctions and
 * their outer studs as user modified.
 */
using System.Collections.Generic;
using LormeNix.WoodWall.Member.Calculation;
using Daldaren.Entity;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.JunctionsLibrary;
using Daldaren.Shared.OuterStudsLibrary;
using Daldaren.Utilities.TypeExtensions;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.LocalizedStrings;
using Daldaren.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// All state is static, so mapping edits made through the internal methods persist for every
    /// later Handle call until ClearCurrentMappings and SetUpSystemMappings rebuild the table.
    /// </summary>
    public static class JunctionMapper
    {
        /// <summary>
        /// Keyed by legacy template name. Several keys may share one builder instance; for example,
        /// both SBS block counts point to the same SBS builder, so a change to such a builder would
        /// show under every key that holds it.
        /// </summary>
        private static readonly Dictionary<string, JunctionBuilder> map;
        /// <summary>
        /// Read only by HandleJunctionsMapping. When true, junctions and their outer studs are
        /// marked user modified, parents get a geometry notice instead of an update, and walls are
        /// left out of the returned collection.
        /// </summary>
        private static bool lockJunctions;

        internal static bool LockJunctions
        {
            get { return lockJunctions; }
            set { lockJunctions = value; }
        }

        /// <summary>
        /// Holds the settings to apply for one legacy name: target template name, whether the
        /// junction may width-adjust during fabrication, whether it is mirrored, and member ply
        /// counts by member name.
        /// </summary>
        class JunctionBuilder
        {
            readonly string junctionName;
            readonly bool shouldWidthAdjust;
            /// <summary>
            /// Member name to ply count; only positive counts are stored, see AddMemberProp.
            /// </summary>
            readonly Dictionary<string, int> memberProps;
            /// <summary>
            /// False unless MirrorJunction is called; nothing clears it again.
            /// </summary>
            bool mirror;

            public string JunctionName
            {
                get { return junctionName; }
            }

            public bool ShouldWidthAdjust
            {
                get { return shouldWidthAdjust; }
            }

            public Dictionary<string, int> MemberProps
            {
                get { return memberProps; }
            }

            public bool Mirror
            {
                get { return mirror; }
            }

            /// <summary>
            /// Defaults to width adjusting, so builders made this way keep their location free and
            /// never trigger ForceJunctionLocationToStay.
            /// </summary>
            public JunctionBuilder(string junctionName) : this (junctionName, true)
            {
            }

            public JunctionBuilder(string junctionName, bool widthAdjust)
            {
                this.junctionName = junctionName;
                this.shouldWidthAdjust = widthAdjust;
                memberProps = new Dictionary<string, int>();
            }

            /// <summary>
            /// Stores or replaces a ply count, and a later call for the same member wins; for
            /// example, Stud 3 then Stud 5 leaves 5.
            /// </summary>
            public void AddMemberProp(string memberName, int memberPly)
            {
                // Zero or negative counts are ignored and leave any earlier value in place, so
                // they cannot clear an entry.
                if (memberPly > 0)
                {
                    // Remove before Add avoids the ArgumentException that Dictionary.Add throws
                    // for an existing key.
                    if (memberProps.ContainsKey(memberName))
                    {
                        memberProps.Remove(memberName);
                    }
                    memberProps.Add(memberName, memberPly);
                }
            }

            public void MirrorJunction()
            {
                mirror = true;
            }
        }


        /// <summary>
        /// Runs once, before the first use of any member, so the system table is in place for the
        /// first lookup.
        /// </summary>
        static JunctionMapper()
        {
            map = new Dictionary<string, JunctionBuilder>();
            lockJunctions = false;
            ClearCurrentMappings();
            SetUpSystemMappings();
        }

        internal static void ClearCurrentMappings()
        {
            map.Clear();
        }

        /// <summary>
        /// Uses Dictionary.Add, so calling it again without ClearCurrentMappings first throws
        /// ArgumentException on the first duplicate key.
        /// </summary>
        internal static void SetUpSystemMappings()
        {
            // Under the TherbystMac configuration no entries are added, and every Handle lookup
            // then needs a key supplied through SetCustomMapping.
            if (!ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.TherbystMac))
            {
                // Shared with the backer-stud variant; width adjusting stays on, unlike the other
                // LType entries below.
                JunctionBuilder ltype = new JunctionBuilder("LType");
                map.Add("LType", ltype);
                map.Add("LType with Backer Stud", ltype);

                // Same target template as plain LType, but mirrored and fixed in place rather than
                // width adjusted.
                JunctionBuilder ltypeReversed = new JunctionBuilder("LType", false);
                ltypeReversed.MirrorJunction();
                map.Add("LType (Reversed)", ltypeReversed);

                JunctionBuilder ltype2stud = new JunctionBuilder("2S LType", false);
                map.Add("LType 2S", ltype2stud);

                JunctionBuilder ltype3stud = new JunctionBuilder("3S LType", false);
                map.Add("LType 3S", ltype3stud);

                // A junction mapped from LType 4S gets template LType, Stud ply 4, no mirroring
                // and a fixed location.
                JunctionBuilder ltype4stud = new JunctionBuilder("LType", false);
                ltype4stud.AddMemberProp("Stud", 4);
                map.Add("LType 4S", ltype4stud);

                JunctionBuilder sbs = new JunctionBuilder("SBS");
                map.Add("SBS (3 blocks)", sbs);
                map.Add("SBS (4 blocks)", sbs);

                JunctionBuilder sfbs = new JunctionBuilder("SFBS");
                map.Add("SFBS (3 blocks)", sfbs);
                map.Add("SFBS (4 blocks)", sfbs);

                JunctionBuilder sfss = new JunctionBuilder("SFSS");
                map.Add("SFSS", sfss);

                JunctionBuilder flatStud = new JunctionBuilder("Flat Stud");
                map.Add("FS", flatStud);

                JunctionBuilder stud = new JunctionBuilder("Stud");
                map.Add("MS", stud);

                JunctionBuilder ladder = new JunctionBuilder("Ladder (Odd)");
                map.Add("Odd (Sized) Ladder", ladder);

                JunctionBuilder ladderFlat = new JunctionBuilder("Ladder - Flat (Odd)");
                map.Add("Odd (Sized) Ladder w/Flat Rungs", ladderFlat);

                JunctionBuilder fixedLadder = new JunctionBuilder("Ladder (Fixed)");
                map.Add("Relocate Ladder", fixedLadder);

                JunctionBuilder fixedLadderFlat = new JunctionBuilder("Ladder - Flat (Fixed)");
                map.Add("Relocate Ladder w/Flat Rungs", fixedLadderFlat);

                JunctionBuilder uType = new JunctionBuilder("U Type");
                map.Add("U Type", uType);

                // The numbered stud entries all target the Stud template, fixed in place, and
                // differ only in Stud ply: 2S gives 2, up to 6S giving 6. MS uses the same
                // template but width adjusts and sets no ply.
                JunctionBuilder twoStuds = new JunctionBuilder("Stud", false);
                twoStuds.AddMemberProp("Stud", 2);
                map.Add("2S", twoStuds);

                JunctionBuilder threeStuds = new JunctionBuilder("Stud", false);
                threeStuds.AddMemberProp("Stud", 3);
                map.Add("3S", threeStuds);

                JunctionBuilder fourStuds = new JunctionBuilder("Stud", false);
                fourStuds.AddMemberProp("Stud", 4);
                map.Add("4S", fourStuds);

                JunctionBuilder fiveStuds = new JunctionBuilder("Stud", false);
                fiveStuds.AddMemberProp("Stud", 5);
                map.Add("5S", fiveStuds);

                JunctionBuilder sixStuds = new JunctionBuilder("Stud", false);
                sixStuds.AddMemberProp("Stud", 6);
                map.Add("6S", sixStuds);


                // The generic builder carries the localized unknown-type text as its name. The
                // Handle methods treat that name as a signal to delete or null the template rather
                // than apply one.
                JunctionBuilder generic = new JunctionBuilder(Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE));
                map.Add(Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE), generic);
                // An empty legacy name also maps to the generic builder, so junctions or settings
                // with no stored name take the unknown-type path instead of failing the lookup.
                map.Add(string.Empty, generic);
            }
        }

        /// <summary>
        /// Does nothing when the name is absent.
        /// </summary>
        internal static void RemoveMapping(string originalName)
        {
            if (map.ContainsKey(originalName))
            {
                map.Remove(originalName);
            }
        }

        /// <summary>
        /// The new builder width adjusts, is not mirrored and sets no plies. Add throws
        /// ArgumentException if the name is already mapped, so RemoveMapping must come first to
        /// replace an entry.
        /// </summary>
        internal static void SetCustomMapping(string originalName, string newName)
        {
            map.Add(originalName, new JunctionBuilder(newName));
        }

        internal static bool IsMapped(string nameToCheck)
        {
            return map.ContainsKey(nameToCheck);
        }

        internal static string GetMapping(string nameToGet)
        {
            if (map.ContainsKey(nameToGet))
            {
                return map[nameToGet].JunctionName;
            }
            // Missing names yield the localized unknown-type text, the same value the generic
            // builder holds, so callers cannot tell an unmapped name from one mapped to unknown.
            return Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE);
        }

        /// <summary>
        /// Converts each junction JunctionCleanup selects for the job from its OldTemplateName to a
        /// new template, then notifies its parent. Parent walls are collected only while
        /// LockJunctions is off; with it on, the returned collection stays empty.
        /// </summary>
        public static EntityCollection HandleJunctionsMapping(IJob job)
        {
            EntityCollection wallsToUpdate = new EntityCollection();
            IEntityCollection junctions = JunctionCleanup.GetJunctionsForMappingForJob(job);
            foreach (IJunction junction in junctions)
            {
                // The indexer throws KeyNotFoundException when the old name has no mapping, so
                // every name must be mapped before this runs.
                JunctionBuilder builder = map[junction.Properties.OldTemplateName];

                // The generic builder's name and this comparison both come from the same localized
                // text, so the check stays consistent across languages.
                if (builder.JunctionName == Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE))
                {
                    junction.Properties.DeleteTemplate();
                }
                else
                {
                    // The library collection is created anew for every junction here. The template
                    // name comes from the builder, not from the junction's old name.
                    junction.Properties.SetTemplateSelector(JunctionTemplateSelection.NewInstance(builder.JunctionName), job.CreateFromLibrary(typeof(JunctionSimulatorLibrary)) as JunctionSimulatorTemplateCollection);
                    junction.WidthAdjustDuringFabrication(builder.ShouldWidthAdjust);
                    junction.Properties.IsMirrored = builder.Mirror;

                    // A junction that does not width adjust has its location pinned. The cast
                    // assumes the junction is a concrete Junction and would throw
                    // InvalidCastException otherwise.
                    if (!builder.ShouldWidthAdjust)
                    {
                        ((Junction)junction).ForceJunctionLocationToStay();
                    }

                    // Applies each stored ply, for example Stud 4 for LType 4S. Builders without
                    // plies leave the junction's member plies untouched.
                    foreach (string memberName in builder.MemberProps.Keys)
                    {
                        junction.Properties.SetMemberPly(memberName, builder.MemberProps[memberName]);
                    }
                }

                // Runs for deleted and mapped junctions alike.
                if (lockJunctions)
                {
                    junction.UserModified = true;
                    // if we're locking the junctions down, the outer studs need to lock down as well
                    IEntityCollection ostuds = JunctionCleanup.GetOuterStudsForMappingForJob(job);
                    // The outer stud list is fetched again for every junction, and only studs
                    // whose Subcomponent is this exact junction are marked.
                    foreach (OuterStudAssembly ostud in ostuds)
                    {
                        if (ostud.Subcomponent == junction)
                        {
                            ostud.UserModified = true;
                        }
                    }
                }

                // Cleared for every junction, including those whose template was deleted.
                junction.Properties.UseOldJunctionProperties = false;
                if (junction.Parent != null)
                {
                    // An unlocked junction gets an update notice and its wall is collected for the
                    // caller. A locked one gets only a geometry notice and its wall is not
                    // returned. A junction with no parent gets neither.
                    if (!lockJunctions)
                    {
                        junction.Parent.EntityChanged(junction, EntityChangeType.UPDATE);
                        wallsToUpdate.Add(junction.ParentWall);
                    }
                    else
                    {
                        junction.Parent.EntityChanged(junction, EntityChangeType.Geometry);
                    }
                }
            }
            return wallsToUpdate;
        }

        /// <summary>
        /// Remaps junctions by their cached template name, using one library collection fetched at
        /// the start. Unlike the mapping pass, it ignores LockJunctions, leaves
        /// UseOldJunctionProperties alone and sends no change notices; it only returns each
        /// non-null parent wall.
        /// </summary>
        public static EntityCollection HandleJunctionsSubstitution(IJob job)
        {
            EntityCollection wallsToUpdate = new EntityCollection();
            JunctionSimulatorTemplateCollection collection = job.CreateFromLibrary(typeof(JunctionSimulatorLibrary)) as JunctionSimulatorTemplateCollection;
            IEntityCollection junctions = JunctionCleanup.JunctionsNeedSubstituted;
            foreach (IJunction junction in junctions)
            {
                // The key is the cached template's junction name rather than OldTemplateName; a
                // missing key throws KeyNotFoundException.
                JunctionBuilder builder = map[junction.Properties.CachedJunctionTemplate.JunctionProperties.JunctionName];

                if (builder.JunctionName == Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE))
                {
                    junction.Properties.DeleteTemplate();
                }
                else
                {
                    junction.Properties.SetTemplateSelector(JunctionTemplateSelection.NewInstance(builder.JunctionName), collection);
                    junction.WidthAdjustDuringFabrication(builder.ShouldWidthAdjust);
                    junction.Properties.IsMirrored = builder.Mirror;

                    if (!builder.ShouldWidthAdjust)
                    {
                        ((Junction)junction).ForceJunctionLocationToStay();
                    }

                    foreach (string memberName in builder.MemberProps.Keys)
                    {
                        junction.Properties.SetMemberPly(memberName, builder.MemberProps[memberName]);
                    }
                }

                // Walls are added whether the template was applied or deleted.
                if (junction.ParentWall != null)
                {
                    wallsToUpdate.Add(junction.ParentWall);
                }
            }
            return wallsToUpdate;
        }

        /// <summary>
        /// Rewrites corner, tee and mid-break selections on wall property sets from their stored
        /// old names; an old name mapped to unknown becomes a null selection.
        /// </summary>
        public static List<WoodWallProperties> HandleWallPropertiesMapping(IJob job)
        {
            List<WoodWallProperties> wallProperties = JunctionCleanup.GetWallPropertiesForMappingToReplace(job);

            foreach (WoodWallProperties wallPropSetting in wallProperties)
            {
                JunctionTemplateSelection corner = null;
                JunctionTemplateSelection tee = null;
                JunctionTemplateSelection mid = null;
                // Each old name must be a map key, or the indexer throws. Empty names map to the
                // generic builder and yield null.
                if (map[wallPropSetting.OldCornerTemplate].JunctionName != Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE))
                {
                    corner = JunctionTemplateSelection.NewInstance(map[wallPropSetting.OldCornerTemplate].JunctionName);
                }

                if (map[wallPropSetting.OldTeeTemplate].JunctionName != Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE))
                {
                    tee = JunctionTemplateSelection.NewInstance(map[wallPropSetting.OldTeeTemplate].JunctionName);
                }

                if (map[wallPropSetting.OldMidBreakTemplate].JunctionName != Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE))
                {
                    mid = JunctionTemplateSelection.NewInstance(map[wallPropSetting.OldMidBreakTemplate].JunctionName);
                }

                wallPropSetting.CornerTemplateSelection = corner;
                // Side break has no old name of its own and takes the corner selection, so both
                // hold the same instance.
                wallPropSetting.SideBreakTemplateSelection = corner;
                wallPropSetting.TeeTemplateSelection = tee;
                wallPropSetting.MidBreakTemplateSelection = mid;
                wallPropSetting.UseOldJunctionProperties = false;
            }

            // Returns a fresh query made after the flags were cleared, not the list just
            // processed.
            return JunctionCleanup.GetWallPropertiesForMappingToReplace(job);
        }

        /// <summary>
        /// Follows the wall pattern for outer stud end settings, converting only entries still
        /// flagged UseOldJunctionProperties.
        /// </summary>
        public static List<OuterStudProperties> HandleOuterStudPropertiesMapping(IJob job)
        {
            List<OuterStudProperties> outerStudProperties = JunctionCleanup.GetOuterStudPropertiesForMappingToReplace(job);

            foreach (OuterStudProperties outerStudPropSetting in outerStudProperties)
            {
                if (outerStudPropSetting.UseOldJunctionProperties)
                {
                    JunctionTemplateSelection angle = null;
                    JunctionTemplateSelection free = null;
                    JunctionTemplateSelection square = null;
                    if (map[outerStudPropSetting.OldAngleEnd].JunctionName != Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE))
                    {
                        angle = JunctionTemplateSelection.NewInstance(map[outerStudPropSetting.OldAngleEnd].JunctionName);
                    }

                    if (map[outerStudPropSetting.OldFreeEnd].JunctionName != Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE))
                    {
                        free = JunctionTemplateSelection.NewInstance(map[outerStudPropSetting.OldFreeEnd].JunctionName);
                    }

                    if (map[outerStudPropSetting.OldSquareEnd].JunctionName != Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE))
                    {
                        square = JunctionTemplateSelection.NewInstance(map[outerStudPropSetting.OldSquareEnd].JunctionName);
                    }

                    // Argument order is free, angle, square, which differs from the order the
                    // selections were built in.
                    outerStudPropSetting.ApplyJunctionMapping(free, angle, square);
                }
            }

            // Like the wall version, this returns a fresh query rather than the processed list.
            return JunctionCleanup.GetOuterStudPropertiesForMappingToReplace(job);
        }

        /// <summary>
        /// Re-checks the current selections of walls JunctionCleanup marks for substitution. A
        /// selection is replaced only when its name is non-empty, is not the unknown text, and is
        /// not found in the job's junction library; otherwise the existing selection is kept. Side
        /// break is not touched here.
        /// </summary>
        public static void HandleWallPropertiesSubstitution(IJob job)
        {
            JunctionSimulatorTemplateCollection oldTemplates = job.CreateFromLibrary(typeof(JunctionSimulatorLibrary)) as JunctionSimulatorTemplateCollection;
            List<WoodWallProperties> wallProperties = JunctionCleanup.WallPropertiesNeedSubstituted;

            foreach (WoodWallProperties wallPropSetting in wallProperties)
            {
                JunctionTemplateSelection corner = null;
                JunctionTemplateSelection tee = null;
                JunctionTemplateSelection mid = null;

                // A null selection stays null.
                if (wallPropSetting.TeeTemplateSelection != null)
                {
                    // The && order matters: the library lookup runs only for non-empty, known
                    // names. The map lookup that follows throws KeyNotFoundException for a name
                    // with no mapping.
                    if (wallPropSetting.TeeTemplateSelection.SelectedTemplate != string.Empty && wallPropSetting.TeeTemplateSelection.SelectedTemplate != Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE) && wallPropSetting.TeeTemplateSelection.Template(oldTemplates) == null)
                    {
                        // A name missing from the library but mapped to unknown ends as a null
                        // selection.
                        if (map[wallPropSetting.TeeTemplateSelection.SelectedTemplate].JunctionName != Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE))
                        {
                            tee = JunctionTemplateSelection.NewInstance(map[wallPropSetting.TeeTemplateSelection.SelectedTemplate].JunctionName);
                        }
                    }
                    else
                    {
                        // Empty names, the unknown text and names the library still resolves keep
                        // their current selection object.
                        tee = wallPropSetting.TeeTemplateSelection;
                    }
                }

                if (wallPropSetting.CornerTemplateSelection != null)
                {
                    if (wallPropSetting.CornerTemplateSelection.SelectedTemplate != string.Empty && wallPropSetting.CornerTemplateSelection.SelectedTemplate != Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE) && wallPropSetting.CornerTemplateSelection.Template(oldTemplates) == null)
                    {
                        if (map[wallPropSetting.CornerTemplateSelection.SelectedTemplate].JunctionName != Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE))
                        {
                            corner = JunctionTemplateSelection.NewInstance(map[wallPropSetting.CornerTemplateSelection.SelectedTemplate].JunctionName);
                        }
                    }
                    else
                    {
                        corner = wallPropSetting.CornerTemplateSelection;
                    }
                }

                if (wallPropSetting.MidBreakTemplateSelection != null)
                {
                    if (wallPropSetting.MidBreakTemplateSelection.SelectedTemplate != string.Empty && wallPropSetting.MidBreakTemplateSelection.SelectedTemplate != Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE) && wallPropSetting.MidBreakTemplateSelection.Template(oldTemplates) == null)
                    {
                        if (map[wallPropSetting.MidBreakTemplateSelection.SelectedTemplate].JunctionName != Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE))
                        {
                            mid = JunctionTemplateSelection.NewInstance(map[wallPropSetting.MidBreakTemplateSelection.SelectedTemplate].JunctionName);
                        }
                    }
                    else
                    {
                        mid = wallPropSetting.MidBreakTemplateSelection;
                    }
                }

                // All three are written back even when unchanged, which reassigns the same
                // instances.
                wallPropSetting.CornerTemplateSelection = corner;
                wallPropSetting.TeeTemplateSelection = tee;
                wallPropSetting.MidBreakTemplateSelection = mid;
            }
        }

        /// <summary>
        /// Applies the wall substitution rules to the square, angle and free end selections of
        /// outer stud settings still flagged UseOldJunctionProperties, then hands them to
        /// ApplyJunctionMapping.
        /// </summary>
        public static void HandleOuterStudPropertiesSubstitution(IJob job)
        {
            JunctionSimulatorTemplateCollection oldTemplates = job.CreateFromLibrary(typeof(JunctionSimulatorLibrary)) as JunctionSimulatorTemplateCollection;
            List<OuterStudProperties> outerStudProperties = JunctionCleanup.OuterStudPropertiesNeedSubstituted;

            foreach (OuterStudProperties outerStudPropSetting in outerStudProperties)
            {
                if (outerStudPropSetting.UseOldJunctionProperties)
                {
                    JunctionTemplateSelection angle = null;
                    JunctionTemplateSelection free = null;
                    JunctionTemplateSelection square = null;

                    // Each end follows the wall rule: null stays null, a name the library cannot
                    // resolve is remapped, and anything else is kept.
                    if (outerStudPropSetting.SquareEndSubComponentSelection != null)
                    {
                        if (outerStudPropSetting.SquareEndSubComponentSelection.SelectedTemplate != string.Empty && outerStudPropSetting.SquareEndSubComponentSelection.SelectedTemplate != Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE) && outerStudPropSetting.SquareEndSubComponentSelection.Template(oldTemplates) == null)
                        {
                            if (map[outerStudPropSetting.SquareEndSubComponentSelection.SelectedTemplate].JunctionName != Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE))
                            {
                                square = JunctionTemplateSelection.NewInstance(map[outerStudPropSetting.SquareEndSubComponentSelection.SelectedTemplate].JunctionName);
                            }
                        }
                        else
                        {
                            square = outerStudPropSetting.SquareEndSubComponentSelection;
                        }
                    }

                    if (outerStudPropSetting.AngleEndSubComponentSelection != null)
                    {
                        if (outerStudPropSetting.AngleEndSubComponentSelection.SelectedTemplate != string.Empty && outerStudPropSetting.AngleEndSubComponentSelection.SelectedTemplate != Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE) && outerStudPropSetting.AngleEndSubComponentSelection.Template(oldTemplates) == null)
                        {
                            if (map[outerStudPropSetting.AngleEndSubComponentSelection.SelectedTemplate].JunctionName != Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE))
                            {
                                angle = JunctionTemplateSelection.NewInstance(map[outerStudPropSetting.AngleEndSubComponentSelection.SelectedTemplate].JunctionName);
                            }
                        }
                        else
                        {
                            angle = outerStudPropSetting.AngleEndSubComponentSelection;
                        }
                    }

                    if (outerStudPropSetting.FreeEndSubComponentSelection != null)
                    {
                        if (outerStudPropSetting.FreeEndSubComponentSelection.SelectedTemplate != string.Empty && outerStudPropSetting.FreeEndSubComponentSelection.SelectedTemplate != Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE) && outerStudPropSetting.FreeEndSubComponentSelection.Template(oldTemplates) == null)
                        {
                            if (map[outerStudPropSetting.FreeEndSubComponentSelection.SelectedTemplate].JunctionName != Strings.Text(Strings.ID.JUNCTION_UNKNOWNTYPE))
                            {
                                free = JunctionTemplateSelection.NewInstance(map[outerStudPropSetting.FreeEndSubComponentSelection.SelectedTemplate].JunctionName);
                            }
                        }
                        else
                        {
                            free = outerStudPropSetting.FreeEndSubComponentSelection;
                        }
                    }

                    // Called even when all three ends are null or unchanged, again in free, angle,
                    // square order.
                    outerStudPropSetting.ApplyJunctionMapping(free, angle, square);
                }
            }
        }
    }
}
