/*
 * Builds the default member option lists and default image types for entity types, and implements
 * the lookup part of IEntityTypeManager. CreateDefaultMemberOptions turns a set of included
 * properties into a list of member options: the truss span, rafter and wall panel blocks each add
 * their own fixed members. The public lookups all go through GetDefinedEntityTypes or
 * EntityTypeHelper.IdentifyEntityType to find an EntityType. The ID, name and image wrappers then
 * turn a missing match into Guid.Empty, String.Empty or null instead of throwing. The overload
 * that takes a results object also fills in one 1/0 value for each property and sets the edit
 * permission flag.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.EntityTypes.Structures;
using System;
using System.Collections.Generic;
using System.IO;

using ResourceHelper = LormeNix.EntityTypes.Utility.ResourceHelper;

namespace LormeNix.EntityTypes
{
    public partial class EntityTypeManager : IEntityTypeManager
    {
        /// <summary>
        /// Builds a new collection from the property usages of an entity type. Each of the four
        /// property checks below adds its own fixed list of members. The checks for Rafter and
        /// WallPanel do not depend on the span checks, so a usage set with several of these
        /// properties gets the lists appended in this order: span, rafter, wall panel. If none of
        /// the checked properties is included, the result is an empty collection, not null.
        /// </summary>
        internal static EntityTypeMemberOptionCollection CreateDefaultMemberOptions(EntityTypePropertyUsageCollection propUsages)
        {
            // Created fresh on every call, so callers can change the returned collection without
            // affecting later defaults.
            EntityTypeMemberOptionCollection memberOptions = new EntityTypeMemberOptionCollection();

            // These two locals are shared by every block below as the material compatibility
            // argument. Scab, Ledger, Block, NibBlock and RippedBlock take noPlywood, and the
            // other dependent members take noSteel.
            MaterialCompatibilityCodes noSteel = MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None;
            MaterialCompatibilityCodes noPlywood = MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None;

            // Truss Span
            if (propUsages.IsPropertyIncluded(EntityTypeProperty.TrussSpan) && !propUsages.IsPropertyIncluded(EntityTypeProperty.TrussSpanInclOH))
            {
                // This block runs only when TrussSpan is included and TrussSpanInclOH is not. When
                // both are included, only the Incl OH block below runs, so the two span lists are
                // never both added. TopChord passes EntityTypeMember.None and
                // MaterialCompatibilityCodes.None directly, as the first member of every list
                // does.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, ResourceHelper.GetString("EntityTypeMember_TopChord"), true, EntityTypeMember.TopChord, EntityTypeMember.None, MaterialCompatibilityCodes.None, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
                // Entries whose third argument is true repeat their own member type in the fourth
                // slot, for example BottomChord, BottomChord. Entries with false point the fourth
                // slot at TopChord, Web or BottomChord instead, as HorizontalTopChord does with
                // TopChord two lines below.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomChord, ResourceHelper.GetString("EntityTypeMember_BottomChord"), true, EntityTypeMember.BottomChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("EntityTypeMember_Web"), true, EntityTypeMember.Web, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Web, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.HorizontalTopChord, ResourceHelper.GetString("EntityTypeMember_HorizontalTopChord"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.InteriorChord, ResourceHelper.GetString("EntityTypeMember_InteriorChord"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingTopChord, ResourceHelper.GetString("EntityTypeMember_TailBearingTopChord"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
                // TailBearingBottomChord uses BottomChord in all three related slots, while the
                // other false chord variants in this list use TopChord.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingBottomChord, ResourceHelper.GetString("EntityTypeMember_TailBearingBottomChord"), false, EntityTypeMember.BottomChord, EntityTypeMember.BottomChord, noSteel, MemberTypeImageType.Chord, EntityTypeMember.BottomChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.CantileverStrut, ResourceHelper.GetString("EntityTypeMember_CantileverStrut"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.Web, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.EndVertical, ResourceHelper.GetString("EntityTypeMember_EndVertical"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
                // FillerChord and FillerWeb are true entries. Their fifth argument differs:
                // FillerChord gives TopChord and FillerWeb gives Web.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerChord, ResourceHelper.GetString("EntityTypeMember_FillerChord"), true, EntityTypeMember.FillerChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerWeb, ResourceHelper.GetString("EntityTypeMember_FillerWeb"), true, EntityTypeMember.FillerWeb, EntityTypeMember.Web, noSteel, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.ReinforcingWeb, ResourceHelper.GetString("EntityTypeMember_ReinforcingWeb"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.Web, EntityTypeMember.Web));
                // Scab is one of the entries given noPlywood rather than noSteel. It appears
                // unchanged in the span, Incl OH and rafter lists.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Scab, ResourceHelper.GetString("EntityTypeMember_Scab"), true, EntityTypeMember.Scab, EntityTypeMember.TopChord, noPlywood, MemberTypeImageType.Scab, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TurboWeb, ResourceHelper.GetString("EntityTypeMember_TurboWeb"), true, EntityTypeMember.TurboWeb, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.TurboWeb, EntityTypeMember.Web));
                // MetalWeb, like TopChord, passes EntityTypeMember.None and
                // MaterialCompatibilityCodes.None. The plain span list and the rafter list include
                // it, but the Incl OH list does not.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.MetalWeb, ResourceHelper.GetString("EntityTypeMember_MetalWeb"), true, EntityTypeMember.MetalWeb, EntityTypeMember.None, MaterialCompatibilityCodes.None, MemberTypeImageType.MetalWeb, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.OtherMember, ResourceHelper.GetString("EntityTypeMember_OtherMember"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Web, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftReinforcingMember, ResourceHelper.GetString("EntityTypeMember_LeftReinforcingMember"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.Web, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftWedge, ResourceHelper.GetString("EntityTypeMember_LeftWedge"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.Wedge, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightReinforcingMember, ResourceHelper.GetString("EntityTypeMember_RightReinforcingMember"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.Web, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightWedge, ResourceHelper.GetString("EntityTypeMember_RightWedge"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.Wedge, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.GableStud, ResourceHelper.GetString("EntityTypeMember_GableStud"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
                // Ledger is a true entry with noPlywood. Its last argument is BottomChord, unlike
                // most entries here, which end in TopChord or Web.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Ledger, ResourceHelper.GetString("EntityTypeMember_Ledger"), true, EntityTypeMember.Ledger, EntityTypeMember.TopChord, noPlywood, MemberTypeImageType.Ledger, EntityTypeMember.BottomChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.SpliceBlock, ResourceHelper.GetString("EntityTypeMember_SpliceBlock"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Block, EntityTypeMember.Web));
                // LowerChord and UpperChord appear only in this plain span list. The Incl OH block
                // leaves them out.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.LowerChord, ResourceHelper.GetString("EntityTypeMember_LowerChord"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.UpperChord, ResourceHelper.GetString("EntityTypeMember_UpperChord"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Parapet, ResourceHelper.GetString("EntityTypeMember_Parapet"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Parapet, EntityTypeMember.TopChord));
            }

            // Truss Span Incl OH
            if (propUsages.IsPropertyIncluded(EntityTypeProperty.TrussSpanInclOH))
            {
                // This block runs whenever TrussSpanInclOH is included, whether or not TrussSpan
                // is. It largely repeats the plain span list, with the differences noted on the
                // entries below.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, ResourceHelper.GetString("EntityTypeMember_TopChord"), true, EntityTypeMember.TopChord, EntityTypeMember.None, MaterialCompatibilityCodes.None, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomChord, ResourceHelper.GetString("EntityTypeMember_BottomChord"), true, EntityTypeMember.BottomChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("EntityTypeMember_Web"), true, EntityTypeMember.Web, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Web, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.HorizontalTopChord, ResourceHelper.GetString("EntityTypeMember_HorizontalTopChord"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.InteriorChord, ResourceHelper.GetString("EntityTypeMember_InteriorChord"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingTopChord, ResourceHelper.GetString("EntityTypeMember_TailBearingTopChord"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingBottomChord, ResourceHelper.GetString("EntityTypeMember_TailBearingBottomChord"), false, EntityTypeMember.BottomChord, EntityTypeMember.BottomChord, noSteel, MemberTypeImageType.Chord, EntityTypeMember.BottomChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.CantileverStrut, ResourceHelper.GetString("EntityTypeMember_CantileverStrut"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.Web, EntityTypeMember.Web));
                // EndVertical ends in TopChord here, while the plain span list gives Web in that
                // last slot.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.EndVertical, ResourceHelper.GetString("EntityTypeMember_EndVertical"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.VertWeb, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerChord, ResourceHelper.GetString("EntityTypeMember_FillerChord"), true, EntityTypeMember.FillerChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerWeb, ResourceHelper.GetString("EntityTypeMember_FillerWeb"), true, EntityTypeMember.FillerWeb, EntityTypeMember.Web, noSteel, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.ReinforcingWeb, ResourceHelper.GetString("EntityTypeMember_ReinforcingWeb"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.Web, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Scab, ResourceHelper.GetString("EntityTypeMember_Scab"), true, EntityTypeMember.Scab, EntityTypeMember.TopChord, noPlywood, MemberTypeImageType.Scab, EntityTypeMember.TopChord));
                // CollarTie, WallMember and CeilingChord are added only in the Incl OH list.
                // WallMember is the only true entry among them and points its fifth argument at
                // Web.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.CollarTie, ResourceHelper.GetString("EntityTypeMember_CollarTie"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Chord, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.WallMember, ResourceHelper.GetString("EntityTypeMember_WallMember"), true, EntityTypeMember.WallMember, EntityTypeMember.Web, noSteel, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.CeilingChord, ResourceHelper.GetString("EntityTypeMember_CeilingChord"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
                // TurboWeb is a true entry that points its fifth argument at TopChord and its last
                // argument at Web, the same as in the plain span list.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TurboWeb, ResourceHelper.GetString("EntityTypeMember_TurboWeb"), true, EntityTypeMember.TurboWeb, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.TurboWeb, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.OtherMember, ResourceHelper.GetString("EntityTypeMember_OtherMember"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Web, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftReinforcingMember, ResourceHelper.GetString("EntityTypeMember_LeftReinforcingMember"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.Web, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftWedge, ResourceHelper.GetString("EntityTypeMember_LeftWedge"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.Wedge, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightReinforcingMember, ResourceHelper.GetString("EntityTypeMember_RightReinforcingMember"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.Web, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightWedge, ResourceHelper.GetString("EntityTypeMember_RightWedge"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.Wedge, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.GableStud, ResourceHelper.GetString("EntityTypeMember_GableStud"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Ledger, ResourceHelper.GetString("EntityTypeMember_Ledger"), true, EntityTypeMember.Ledger, EntityTypeMember.TopChord, noPlywood, MemberTypeImageType.Ledger, EntityTypeMember.BottomChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.SpliceBlock, ResourceHelper.GetString("EntityTypeMember_SpliceBlock"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Block, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Parapet, ResourceHelper.GetString("EntityTypeMember_Parapet"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Parapet, EntityTypeMember.TopChord));
            }

            // Rafter
            if (propUsages.IsPropertyIncluded(EntityTypeProperty.Rafter))
            {
                // The rafter block is checked on its own, so its members are appended after any
                // span members added above. It adds many block and trimmable members that the
                // truss lists do not have.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, ResourceHelper.GetString("EntityTypeMember_TopChord"), true, EntityTypeMember.TopChord, EntityTypeMember.None, MaterialCompatibilityCodes.None, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomChord, ResourceHelper.GetString("EntityTypeMember_BottomChord"), true, EntityTypeMember.BottomChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
                // Web here uses the VertWeb image, while both span lists give Web the Web image.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("EntityTypeMember_Web"), true, EntityTypeMember.Web, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.VertWeb, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.MetalWeb, ResourceHelper.GetString("EntityTypeMember_MetalWeb"), true, EntityTypeMember.MetalWeb, EntityTypeMember.None, MaterialCompatibilityCodes.None, MemberTypeImageType.MetalWeb, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Scab, ResourceHelper.GetString("EntityTypeMember_Scab"), true, EntityTypeMember.Scab, EntityTypeMember.TopChord, noPlywood, MemberTypeImageType.Scab, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.RibbonBlock, ResourceHelper.GetString("EntityTypeMember_RibbonBlock"), true, EntityTypeMember.RibbonBlock, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Block, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.EndFireCutVertical, ResourceHelper.GetString("EntityTypeMember_EndFireCutVertical"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.IntermediateVertical, ResourceHelper.GetString("EntityTypeMember_IntermediateVertical"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftChaseVertical, ResourceHelper.GetString("EntityTypeMember_LeftChaseVertical"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightChaseVertical, ResourceHelper.GetString("EntityTypeMember_RightChaseVertical"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.AdditionalTopChord, ResourceHelper.GetString("EntityTypeMember_AdditionalTopChord"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.StrongbackVertical, ResourceHelper.GetString("EntityTypeMember_StrongbackVertical"), false, EntityTypeMember.Web, EntityTypeMember.Web, noSteel, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.BearingBlock, ResourceHelper.GetString("EntityTypeMember_BearingBlock"), true, EntityTypeMember.BearingBlock, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Block, EntityTypeMember.Web));
                // TrimmableWeb and TrimmableEnd share the TrimmableEnd image type but keep
                // separate member types in the first and fourth slots.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TrimmableWeb, ResourceHelper.GetString("EntityTypeMember_TrimmableWeb"), true, EntityTypeMember.TrimmableWeb, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.TrimmableEnd, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.PosiBlock, ResourceHelper.GetString("EntityTypeMember_PosiBlock"), true, EntityTypeMember.PosiBlock, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Block, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TrimmableEnd, ResourceHelper.GetString("EntityTypeMember_TrimmableEnd"), true, EntityTypeMember.TrimmableEnd, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.TrimmableEnd, EntityTypeMember.Web));
                // Block, NibBlock and RippedBlock take noPlywood. The other block members in this
                // list (RibbonBlock, BearingBlock, PosiBlock) take noSteel.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Block, ResourceHelper.GetString("EntityTypeMember_Block"), true, EntityTypeMember.Block, EntityTypeMember.TopChord, noPlywood, MemberTypeImageType.Block, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.NibBlock, ResourceHelper.GetString("EntityTypeMember_NibBlock"), true, EntityTypeMember.NibBlock, EntityTypeMember.TopChord, noPlywood, MemberTypeImageType.Block, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.RippedBlock, ResourceHelper.GetString("EntityTypeMember_RippedBlock"), true, EntityTypeMember.RippedBlock, EntityTypeMember.TopChord, noPlywood, MemberTypeImageType.Block, EntityTypeMember.Web));
                // StrongbackBracing passes EntityTypeMember.None and
                // MaterialCompatibilityCodes.None, the same way TopChord and MetalWeb do.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.StrongbackBracing, ResourceHelper.GetString("EntityTypeMember_StrongbackBracing"), true, EntityTypeMember.StrongbackBracing, EntityTypeMember.None, MaterialCompatibilityCodes.None, MemberTypeImageType.StrongbackBracing, EntityTypeMember.Web));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.OtherMember, ResourceHelper.GetString("EntityTypeMember_OtherMember"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, noSteel, MemberTypeImageType.Web, EntityTypeMember.TopChord));
            }

            // Wall Panel
            if (propUsages.IsPropertyIncluded(EntityTypeProperty.WallPanel))
            {
                // The wall panel list uses TopPlate where the truss lists use TopChord: TopPlate
                // passes None, and the other plates and Stud point back to TopPlate.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopPlate, ResourceHelper.GetString("EntityTypeMember_TopPlate"), true, EntityTypeMember.TopPlate, EntityTypeMember.None, MaterialCompatibilityCodes.None, MemberTypeImageType.WallPlate, EntityTypeMember.TopPlate));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomPlate, ResourceHelper.GetString("EntityTypeMember_BottomPlate"), true, EntityTypeMember.BottomPlate, EntityTypeMember.TopPlate, noSteel, MemberTypeImageType.WallPlate, EntityTypeMember.TopPlate));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.VeryTopPlate, ResourceHelper.GetString("EntityTypeMember_VeryTopPlate"), true, EntityTypeMember.VeryTopPlate, EntityTypeMember.TopPlate, noSteel, MemberTypeImageType.WallPlate, EntityTypeMember.TopPlate));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.VeryBottomPlate, ResourceHelper.GetString("EntityTypeMember_VeryBottomPlate"), true, EntityTypeMember.VeryBottomPlate, EntityTypeMember.TopPlate, noSteel, MemberTypeImageType.WallPlate, EntityTypeMember.TopPlate));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Stud, ResourceHelper.GetString("EntityTypeMember_Stud"), true, EntityTypeMember.Stud, EntityTypeMember.TopPlate, noSteel, MemberTypeImageType.Stud, EntityTypeMember.TopPlate));
                // CriticalStud and Nog still give TopPlate as their fifth argument but end in
                // Stud. All the other wall entries end in TopPlate.
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.CriticalStud, ResourceHelper.GetString("EntityTypeMember_CriticalStud"), true, EntityTypeMember.CriticalStud, EntityTypeMember.TopPlate, noSteel, MemberTypeImageType.CriticalStud, EntityTypeMember.Stud));
                memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Nog, ResourceHelper.GetString("EntityTypeMember_Nog"), true, EntityTypeMember.Nog, EntityTypeMember.TopPlate, noSteel, MemberTypeImageType.Nog, EntityTypeMember.Stud));
            }

            // Returns the members of every matched block in the order they were added. The
            // collection is empty when no checked property was included.
            return memberOptions;
        }

        /// <summary>
        /// Maps a usage category to the image used when no other image is given. Roof and any value
        /// not listed fall back to StandardTruss, so a new category never leaves the image unset.
        /// </summary>
        internal static EntityTypeImageType GetDefaultImageTypeForUsage(EntityTypeUsageCategory usage)
        {
            switch (usage)
            {
                case EntityTypeUsageCategory.Roof:
                    return EntityTypeImageType.StandardTruss;
                case EntityTypeUsageCategory.Floor:
                    return EntityTypeImageType.FloorTruss;
                case EntityTypeUsageCategory.Wall:
                    return EntityTypeImageType.StandardWoodWall;
                // Catches every other value, including out-of-range enum values. They share the
                // Roof image rather than throwing.
                default:
                    return EntityTypeImageType.StandardTruss;
            }
        }

        #region IEntityTypeManager Implementation

        /// <summary>
        /// Searches all defined entity types by ID. What a missing ID returns is up to Find. The
        /// wrappers below treat a null result as no match.
        /// </summary>
        public EntityType GetEntityType(Guid entityTypeId)
        {
            return GetDefinedEntityTypes().Find(entityTypeId);
        }

        /// <summary>
        /// Returns whichever type FindDefaultType picks from the full defined set, without any
        /// input data.
        /// </summary>
        public EntityType GetDefaultEntityType()
        {
            return GetDefinedEntityTypes().FindDefaultType();
        }

        /// <summary>
        /// Both arguments are checked before any lookup, so invalid input throws instead of
        /// returning null. Only types defined for the given usage are searched, so a name that
        /// exists under another category is not matched here.
        /// </summary>
        public EntityType GetEntityType(EntityTypeUsageCategory usage, string name)
        {
            if (!EntityTypePropertyData.IsValidEntityTypeUsageCategory(usage))
                throw new ArgumentOutOfRangeException("usage", usage, "The Usage Category is not valid.");

            // An empty or whitespace-only name also throws ArgumentNullException, not only null,
            // so "  " is rejected the same way as null.
            if (String.IsNullOrWhiteSpace(name))
                throw new ArgumentNullException("name", "The Entity Type Name cannot be null.");

            // The usage is passed twice: once to narrow the defined set and once to Find along
            // with the name.
            return GetDefinedEntityTypes(usage).Find(name, usage);
        }

        /// <summary>
        /// Identifies a type from the data alone. The EntityTypeResults object is made locally and
        /// then dropped, so the caller gets no per-property values or edit flag. Use the ref
        /// overload when those are needed.
        /// </summary>
        public EntityType GetEntityType(IEntityTypeData data)
        {
            if (data == null)
                throw new ArgumentNullException("data", "The Entity Type Data cannot be null.");

            // IdentifyEntityType takes the results by ref, so it needs a real instance even though
            // this overload does not use what is written to it.
            EntityTypeResults entityTypeResults = new EntityTypeResults();

            return EntityTypeHelper.IdentifyEntityType(_context, data, ref entityTypeResults);
        }

        /// <summary>
        /// Same identification as the overload above, plus it records how well each property of the
        /// matched type fits the data. The caller must pass a non-null results object, which this
        /// method adds to.
        /// </summary>
        public EntityType GetEntityType(IEntityTypeData data, ref EntityTypeResults result)
        {
            if (data == null)
                throw new ArgumentNullException("data", "The Entity Type Data cannot be null.");

            if (result == null)
                throw new ArgumentNullException("result", "The Entity Type Results cannot be null.");

            // Identification uses the manager's _context. The property checks below use
            // _entityTypeEditorSettings instead, so both must be set before this is called.
            EntityType entityType = EntityTypeHelper.IdentifyEntityType(_context, data, ref result);

            // When no type matches, the loop and the edit flag are skipped. The caller then keeps
            // only what IdentifyEntityType itself put into result.
            if (entityType != null)
            {
                // Only the properties listed on the matched type are checked, so result gets no
                // values for properties that type does not use.
                foreach (EntityTypePropertyUsage propertyUsage in entityType.Properties)
                {
                    // Each property is compared against the data separately. A result of Unknown
                    // means the comparison could not decide, and that property is left unchanged
                    // in result.
                    Comparer.ComparerResult compareResult = EntityTypeHelper.EvaluateEntityTypeProperty(propertyUsage.PropertyType, data, _entityTypeEditorSettings);

                    if (compareResult != Comparer.ComparerResult.Unknown)
                    {
                        // Every known outcome other than Equal counts as 0. For example, Equal
                        // stores 1, while any other non-Unknown result stores 0 against that
                        // property type.
                        int val = (compareResult == Comparer.ComparerResult.Equal) ? 1 : 0;
                        result.SetValue(propertyUsage.PropertyType, val);
                    }
                }
                // Set only for a matched type, after the property values, through this manager's
                // CanUserEditEntityType.
                result.CanEditEntityType = CanUserEditEntityType(entityType);
            }

            // May be null. The ID, name and image wrappers below check for this.
            return entityType;
        }

        /// <summary>
        /// Checks the two inputs here and then delegates the whole comparison to EntityTypeHelper
        /// together with _context. A null defaultResults throws instead of being treated as empty.
        /// </summary>
        public bool VerifyEntityTypeSupportPropertiesMatch(Guid entityTypeId, EntityTypeResults defaultResults, IEntityTypeData data)
        {
            if (data == null)
                throw new ArgumentNullException("data", "The Entity Type Data cannot be null.");

            if (defaultResults == null)
                throw new ArgumentNullException("defaultResults", "The Entity Type Results cannot be null.");

            return EntityTypeHelper.VerifyEntityTypeSupportPropertiesMatch(_context, entityTypeId, defaultResults, data);
        }

        /// <summary>
        /// Uses the overload without results, so only the matched ID is returned. No match gives
        /// Guid.Empty, so callers should compare against Guid.Empty rather than expect an
        /// exception.
        /// </summary>
        public Guid GetEntityTypeID(IEntityTypeData data)
        {
            EntityType type = GetEntityType(data);

            if (type != null)
                return type.ID;

            // Guid.Empty stands for no match. No real type is expected to use that value as its
            // ID.
            return Guid.Empty;
        }

        /// <summary>
        /// Same as above, but calls the ref overload, so result also gets the per-property values
        /// and the edit flag when a type matches.
        /// </summary>
        public Guid GetEntityTypeID(IEntityTypeData data, ref EntityTypeResults result)
        {
            EntityType type = GetEntityType(data, ref result);

            if (type != null)
                return type.ID;

            return Guid.Empty;
        }

        /// <summary>
        /// Returns String.Empty, not null, when the data matches no type. Callers can use the
        /// result directly but should test for an empty string.
        /// </summary>
        public string GetEntityTypeName(IEntityTypeData data)
        {
            EntityType type = GetEntityType(data);

            if (type != null)
                return type.Name;

            return String.Empty;
        }

        /// <summary>
        /// Looks up by ID through GetEntityType(Guid). An unknown ID gives String.Empty, just like
        /// the data overload.
        /// </summary>
        public string GetEntityTypeName(Guid entityTypeId)
        {
            EntityType type = GetEntityType(entityTypeId);

            if (type != null)
                return type.Name;

            return String.Empty;
        }

        /// <summary>
        /// Shorthand that always asks for the small image by passing false for largeSize.
        /// </summary>
        public MemoryStream GetEntityTypeImage(Guid entityTypeId)
        {
            return GetEntityTypeImage(entityTypeId, false);
        }

        /// <summary>
        /// Resolves the type first and then gets the stream for its ImageType. An unknown ID
        /// returns null, so callers must check for null before reading.
        /// </summary>
        public MemoryStream GetEntityTypeImage(Guid entityTypeId, bool largeSize)
        {
            EntityType type = GetEntityType(entityTypeId);

            // The image depends only on the type's ImageType, so two types with the same image
            // type get the same picture.
            if (type != null)
                return GetEntityTypeImage(type.ImageType, largeSize);

            return null;
        }

        /// <summary>
        /// Finds the type, then the member option for memberType in that type's own MemberOptions,
        /// and then the image for that option's ImageType.
        /// </summary>
        public MemoryStream GetMemberTypeImage(Guid entityTypeId, EntityTypeMember memberType)
        {
            EntityType type = GetEntityType(entityTypeId);
            if (type != null)
            {
                // A member the type does not list (for example a wall Stud on a truss type) is not
                // found here, which leads to the null return below.
                EntityTypeMemberOption memberOption = type.MemberOptions.Find(memberType);

                if(memberOption != null)
                    return GetMemberTypeImage(memberOption.ImageType);
            }

            // Reached when either the type or its member option is missing. Both cases give null
            // rather than a default image.
            return null;
        }

        #endregion
    }
}
