/*
 * Builds the default member option lists for seven roof and floor groups: rafter, joist, corner
 * rafter, jack, diagonal hip girder, valley and floor. Each static factory allocates a new
 * EntityTypeMemberOptionCollection, fills it with EntityTypeMemberOption entries through AddMember
 * in a fixed order, and returns it. No state is shared between the factories, and none of them
 * depends on another being called first. Every list opens with a TopChord entry whose fifth
 * argument is EntityTypeMember.None and whose compatibility argument is
 * MaterialCompatibilityCodes.None, and later entries point back to TopChord in that fifth slot.
 * Display text comes from ResourceHelper.GetString at the moment the list is built.
 */
using LormeNix.EntityTypes.Utility;

namespace LormeNix.EntityTypes
{
    public partial class EntityTypeManager : IEntityTypeManager
    {
        /// <summary>
        /// Returns three entries (TopChord, LowerChord, UpperChord), all passed true as the third
        /// argument. The content matches CreateMemberOptionsForDefaultCornerRafterGroup entry for
        /// entry, so a change meant for both groups has to be made in both methods.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultRafterGroup()
        {
            // Child options accept wood or steel. The root option keeps
            // MaterialCompatibilityCodes.None alone, so only members that have a parent get the
            // combined flags.
            MaterialCompatibilityCodes siterCompatibilityOption = MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None;

            // A new collection is made on each call, so callers that change the returned list do
            // not affect the next call's result.
            EntityTypeMemberOptionCollection memberOptions = new EntityTypeMemberOptionCollection();
            // The root entry passes MaterialCompatibilityCodes.None directly rather than
            // siterCompatibilityOption, so editing the local variable above changes only the two
            // entries that follow.
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Rafter"), true, 
                EntityTypeMember.TopChord, EntityTypeMember.None, MaterialCompatibilityCodes.None, 
                MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // LowerChord is its own first and fourth argument and names TopChord both in the fifth
            // slot and as the last argument, tying it to the root entry added just above.
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.LowerChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_LowerRafterChord"), true, 
                EntityTypeMember.LowerChord, EntityTypeMember.TopChord, siterCompatibilityOption, 
                MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // UpperChord has the same shape as LowerChord and differs only in its member value and
            // resource key. Both use the Chord image type.
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.UpperChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_UpperRafterChord"), true, 
                EntityTypeMember.UpperChord, EntityTypeMember.TopChord, siterCompatibilityOption, 
                MemberTypeImageType.Chord, EntityTypeMember.TopChord));

            // The returned order (TopChord, LowerChord, UpperChord) is the order of the AddMember
            // calls. Any code that reads the collection by position depends on this sequence.
            return memberOptions;
        }

        /// <summary>
        /// Returns one entry. The joist group has no child entries, so no siterCompatibilityOption
        /// local is declared here.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultJoistGroup()
        {
            EntityTypeMemberOptionCollection memberTypeOptionsGroup = new EntityTypeMemberOptionCollection();
            // This is the same root shape every group starts with: TopChord, flag true,
            // EntityTypeMember.None in the fifth slot, MaterialCompatibilityCodes.None, Chord
            // image and TopChord as the last argument. Only the resource key
            // "DefinedTrussTypeMemberType_Joist" sets it apart from the rafter root.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Joist"), true, 
                EntityTypeMember.TopChord, EntityTypeMember.None, MaterialCompatibilityCodes.None, 
                MemberTypeImageType.Chord, EntityTypeMember.TopChord));

            // The returned collection holds exactly the one TopChord entry.
            return memberTypeOptionsGroup;
        }

        /// <summary>
        /// The entries match the default rafter group: TopChord, LowerChord and UpperChord, all
        /// flagged true. They are built in a separate collection, so the two groups never share an
        /// instance.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultCornerRafterGroup()
        {
            // This value is passed only to the child entries. The root entry below keeps its own
            // literal MaterialCompatibilityCodes.None.
            MaterialCompatibilityCodes siterCompatibilityOption = MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None;

            EntityTypeMemberOptionCollection memberTypeOptionsGroup = new EntityTypeMemberOptionCollection();
            // The root entry uses the rafter resource key rather than the top chord key that the
            // jack, hip girder, valley and floor groups use.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Rafter"), true, EntityTypeMember.TopChord, 
                EntityTypeMember.None, MaterialCompatibilityCodes.None, 
                MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // The two child entries point their fifth argument at TopChord, so the root has to
            // stay in the list for those references to name an entry that exists.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.LowerChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_LowerRafterChord"), true,
                EntityTypeMember.LowerChord, EntityTypeMember.TopChord, siterCompatibilityOption, 
                MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.UpperChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_UpperRafterChord"), true, 
                EntityTypeMember.UpperChord, EntityTypeMember.TopChord, siterCompatibilityOption, 
                MemberTypeImageType.Chord, EntityTypeMember.TopChord));

            return memberTypeOptionsGroup;
        }

        /// <summary>
        /// This is the longest list in the file. Fourteen entries are passed true as the third
        /// argument, and six entries added after them are passed false. The false entries reuse
        /// existing resource keys and, except Parapet, pass EntityTypeMember.Web as their fourth
        /// argument, so their text and that slot follow other members instead of naming themselves.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultJackGroup()
        {
            // This value is shared by every entry after the root, including the six entries
            // flagged false.
            MaterialCompatibilityCodes siterCompatibilityOption = MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None;

            EntityTypeMemberOptionCollection memberTypeOptionsGroup = new EntityTypeMemberOptionCollection();
            // The root uses the top chord resource key and the Chord image. Its fifth argument is
            // EntityTypeMember.None, unlike every later entry in this list.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), true, EntityTypeMember.TopChord, 
                EntityTypeMember.None, MaterialCompatibilityCodes.None,
                MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // BottomChord keeps TopChord as its last argument, not BottomChord. Only the
            // TailBearingBottomChord entry further down passes BottomChord in that slot.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_BottomChord"), true, 
                EntityTypeMember.BottomChord, EntityTypeMember.TopChord, siterCompatibilityOption, 
                MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // This first Web entry is flagged true and ends with TopChord. A second Web entry near
            // the end is flagged false and ends with Web, so EntityTypeMember.Web is passed to
            // AddMember twice in this method.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), true, EntityTypeMember.Web, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.TopChord));
            // GableStud uses the VertWeb image and Web as its last argument. Block, SpliceBlock,
            // FillerWeb and TurboWeb below also end with Web.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.GableStud, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_GableStud"), true, EntityTypeMember.GableStud, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            // Block and SpliceBlock share the Block image type and differ only in member value and
            // resource key.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.Block, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Block"), true, EntityTypeMember.Block, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Block, EntityTypeMember.Web));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.SpliceBlock, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_SpliceBlock"), true, EntityTypeMember.SpliceBlock,
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Block, EntityTypeMember.Web));
            // FillerChord uses the Chord image and ends with TopChord. The FillerWeb entry next to
            // it uses VertWeb and ends with Web.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerChord,
                ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerChord"), true, EntityTypeMember.FillerChord, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerWeb, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerWeb"), true, EntityTypeMember.FillerWeb, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.TurboWeb, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_TurboWeb"), true, EntityTypeMember.TurboWeb, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.Web));
            // The left and right reinforcing members are looked up under the "LeftSliderEV" and
            // "RightSliderEV" resource keys, so the displayed text comes from those keys and not
            // from the member names.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftReinforcingMember, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftSliderEV"), true, EntityTypeMember.LeftReinforcingMember, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightReinforcingMember, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_RightSliderEV"), true, EntityTypeMember.RightReinforcingMember, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftWedge, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftWedge"), true, EntityTypeMember.LeftWedge, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightWedge, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_RightWedge"), true, EntityTypeMember.RightWedge, 
                EntityTypeMember.TopChord ,siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.TopChord));
            // TailBearingTopChord ends with TopChord. The TailBearingBottomChord entry that
            // follows is the only one in this method to end with BottomChord.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingTopChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingTopChord"), true, 
                EntityTypeMember.TailBearingTopChord, EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // TailBearingBottomChord passes BottomChord as its last argument, which links it to
            // the BottomChord entry added earlier in this list.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingBottomChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingBottomChord"), true, 
                EntityTypeMember.TailBearingBottomChord, EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Chord, EntityTypeMember.BottomChord));
            // HorizontalTopChord is flagged true here and passes itself as the fourth argument.
            // The valley group flags the same member false and passes TopChord in that slot
            // instead.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.HorizontalTopChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_HorizontalTopChord"), true, EntityTypeMember.HorizontalTopChord, 
                EntityTypeMember.TopChord ,siterCompatibilityOption,
                MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // The third argument switches to false from here to the end of the method. This Web
            // entry repeats the member of the earlier true Web entry. Whether both survive depends
            // on how AddMember treats a member it already holds.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.Web));
            // IntermediateVertical has no resource key of its own. It reuses the web text and
            // passes Web as the fourth argument, with the VertWeb image.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.IntermediateVertical, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.StrongbackBracing, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.Web));
            // CantileverStrut ends with TopChord, unlike the IntermediateVertical and
            // StrongbackBracing entries before it, which end with Web.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.CantileverStrut, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.TopChord));
            // Parapet uses its own "EntityTypeMember_Parapet" resource key and passes TopChord as
            // the fourth argument. It is the only false entry here whose fourth argument is not
            // Web.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.Parapet, 
                ResourceHelper.GetString("EntityTypeMember_Parapet"), false, EntityTypeMember.TopChord, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Chord, EntityTypeMember.TopChord));

            // The returned collection keeps every entry in the order added, with the fourteen true
            // entries ahead of the six false ones.
            return memberTypeOptionsGroup;
        }

        /// <summary>
        /// The member list follows the jack group's, except that SpliceBlock is absent. Many
        /// entries that use the Chord or Web image in the jack group use VertWeb here, including
        /// the root TopChord and BottomChord. TurboWeb, FillerChord, the wedges and Parapet keep
        /// their jack-group images.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultDiagonalHipGirderGroup()
        {
            MaterialCompatibilityCodes siterCompatibilityOption = MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None;

            EntityTypeMemberOptionCollection memberTypeOptionsGroup = new EntityTypeMemberOptionCollection();
            // The root passes MemberTypeImageType.VertWeb, while every other group's root passes
            // Chord. It still has EntityTypeMember.None in the fifth slot and
            // MaterialCompatibilityCodes.None.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), true, EntityTypeMember.TopChord, 
                EntityTypeMember.None, MaterialCompatibilityCodes.None, 
                MemberTypeImageType.VertWeb, EntityTypeMember.TopChord));
            // BottomChord uses VertWeb and ends with TopChord. Only the image type differs from
            // the jack group's BottomChord entry.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_BottomChord"), true, EntityTypeMember.BottomChord, 
                EntityTypeMember.TopChord, siterCompatibilityOption, 
                MemberTypeImageType.VertWeb, 
                EntityTypeMember.TopChord));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), true, EntityTypeMember.Web, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, EntityTypeMember.TopChord));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.GableStud, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_GableStud"), true, EntityTypeMember.GableStud, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.Block, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Block"), true, EntityTypeMember.Block, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Block, EntityTypeMember.Web));
            // FillerChord is the one true entry after the root in this list that keeps the Chord
            // image.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerChord,
                ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerChord"), true, 
                EntityTypeMember.FillerChord, EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Chord, 
                EntityTypeMember.TopChord));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerWeb, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerWeb"), true, EntityTypeMember.FillerWeb, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            // TurboWeb keeps the Web image, ending with Web as it does in the jack group.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.TurboWeb, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_TurboWeb"), true, EntityTypeMember.TurboWeb, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.Web));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftReinforcingMember, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftSliderEV"), true, EntityTypeMember.LeftReinforcingMember, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, EntityTypeMember.TopChord));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightReinforcingMember, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_RightSliderEV"), true, EntityTypeMember.RightReinforcingMember, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, EntityTypeMember.TopChord));
            // The left and right wedges keep the Web image and TopChord as their last argument,
            // unlike the reinforcing members just above, which use VertWeb.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftWedge, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftWedge"), true, EntityTypeMember.LeftWedge, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightWedge, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_RightWedge"), true, EntityTypeMember.RightWedge, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingTopChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingTopChord"), true, 
                EntityTypeMember.TailBearingTopChord, EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, 
                EntityTypeMember.TopChord));
            // As in the jack group, TailBearingBottomChord is the only entry here that ends with
            // BottomChord.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingBottomChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingBottomChord"), true, 
                EntityTypeMember.TailBearingBottomChord, EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, 
                EntityTypeMember.BottomChord));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.HorizontalTopChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_HorizontalTopChord"), true, EntityTypeMember.HorizontalTopChord, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, 
                EntityTypeMember.TopChord));
            // The false entries begin here: Web, IntermediateVertical, StrongbackBracing and
            // CantileverStrut all reuse the web resource key and pass Web as the fourth argument,
            // each with the VertWeb image. Web is again passed to AddMember a second time.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.IntermediateVertical, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.StrongbackBracing, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.CantileverStrut, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, EntityTypeMember.TopChord));
            // Parapet keeps the Chord image and TopChord in both the fourth and last slots,
            // matching the Parapet entry in every other group that has one.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.Parapet, 
                ResourceHelper.GetString("EntityTypeMember_Parapet"), false, EntityTypeMember.TopChord, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Chord, EntityTypeMember.TopChord));

            // The returned list has twenty entries: fourteen flagged true and six flagged false.
            return memberTypeOptionsGroup;
        }

        /// <summary>
        /// This group has ten entries flagged true, from TopChord to RightWedge, followed by three
        /// flagged false. It has no FillerChord, FillerWeb or tail-bearing entries, and no false
        /// Web, StrongbackBracing or CantileverStrut entries.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultValleyGroup()
        {
            MaterialCompatibilityCodes siterCompatibilityOption = MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None;

            EntityTypeMemberOptionCollection memberTypeOptionsGroup = new EntityTypeMemberOptionCollection();
            // The root entry matches the jack group's: top chord text, Chord image,
            // EntityTypeMember.None in the fifth slot and MaterialCompatibilityCodes.None.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), true, EntityTypeMember.TopChord, 
                EntityTypeMember.None, MaterialCompatibilityCodes.None, 
                MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_BottomChord"), true, EntityTypeMember.BottomChord, 
                EntityTypeMember.TopChord, siterCompatibilityOption, 
                MemberTypeImageType.Chord, 
                EntityTypeMember.TopChord));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), true, EntityTypeMember.Web, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.GableStud, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_GableStud"), true, EntityTypeMember.GableStud, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            // Block and SpliceBlock both end with Web and use the Block image, as in the jack
            // group.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.Block, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Block"), true, EntityTypeMember.Block, 
                EntityTypeMember.TopChord, siterCompatibilityOption, MemberTypeImageType.Block, 
                EntityTypeMember.Web));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.SpliceBlock, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_SpliceBlock"), true, EntityTypeMember.SpliceBlock, 
                EntityTypeMember.TopChord, siterCompatibilityOption, MemberTypeImageType.Block, 
                EntityTypeMember.Web));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.TurboWeb, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_TurboWeb"), true, EntityTypeMember.TurboWeb, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.Web));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftReinforcingMember, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftSliderEV"), true, EntityTypeMember.LeftReinforcingMember, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightReinforcingMember, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_RightSliderEV"), true, EntityTypeMember.RightReinforcingMember, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftWedge, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftWedge"), true, EntityTypeMember.LeftWedge, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightWedge, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_RightWedge"), true, EntityTypeMember.RightWedge, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.TopChord));
            // HorizontalTopChord is flagged false here and passes TopChord, not itself, as the
            // fourth argument. It is the only false entry in this file that keeps its own resource
            // key instead of borrowing the web or parapet text.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.HorizontalTopChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_HorizontalTopChord"), false, 
                EntityTypeMember.TopChord, EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Chord, 
                EntityTypeMember.TopChord));
            // IntermediateVertical is the valley group's only false entry that borrows the web
            // text and passes Web as the fourth argument.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.IntermediateVertical, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            // Parapet closes the list with the same arguments it has in the jack and hip girder
            // groups.
            memberTypeOptionsGroup.AddMember(new EntityTypeMemberOption(EntityTypeMember.Parapet, 
                ResourceHelper.GetString("EntityTypeMember_Parapet"), false, EntityTypeMember.TopChord, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Chord, EntityTypeMember.TopChord));

            // The returned collection holds thirteen entries in the order they were added.
            return memberTypeOptionsGroup;
        }

        /// <summary>
        /// The floor list has eight entries flagged true, including RippedBlock, which appears in
        /// no other group here. These are followed by ten entries flagged false. Block, EndVertical
        /// and IntermediateVertical are each passed to AddMember more than once, so the final
        /// contents depend on how AddMember handles a member it already holds.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultFloorGroup()
        {
            // This value is shared by every child entry except the StrongbackBracing entry, which
            // passes MaterialCompatibilityCodes.None itself.
            MaterialCompatibilityCodes siterCompatibilityOption = MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None;

            EntityTypeMemberOptionCollection memberOptions = new EntityTypeMemberOptionCollection();
            // The floor root uses the top chord resource key and the Chord image, matching the
            // jack and valley roots.
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), true, EntityTypeMember.TopChord, 
                EntityTypeMember.None, MaterialCompatibilityCodes.None, 
                MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomChord, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_BottomChord"), true, EntityTypeMember.BottomChord, 
                EntityTypeMember.TopChord, siterCompatibilityOption, 
                MemberTypeImageType.Chord, 
                EntityTypeMember.TopChord));
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), true, EntityTypeMember.Web, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.GableStud, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_GableStud"), true, EntityTypeMember.GableStud, 
                EntityTypeMember.TopChord, siterCompatibilityOption, 
                MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Block, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Block"), true, EntityTypeMember.Block, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Block, EntityTypeMember.Web));
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.SpliceBlock, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_SpliceBlock"), true, EntityTypeMember.SpliceBlock, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Block, EntityTypeMember.Web));
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TurboWeb,
                ResourceHelper.GetString("DefinedTrussTypeMemberType_TurboWeb"), true, EntityTypeMember.TurboWeb, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.Web));
            // RippedBlock is the last entry flagged true. It has the Block image and ends with
            // Web, like Block and SpliceBlock above.
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.RippedBlock, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_RippedBlock"), true, 
                EntityTypeMember.RippedBlock, EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Block, EntityTypeMember.Web));
            // StrongbackBracing is the only entry in this file besides the group roots that passes
            // EntityTypeMember.None in the fifth slot and a literal
            // MaterialCompatibilityCodes.None. It also uses the StrongbackBracing image type,
            // which no other entry here uses. Unlike the roof groups, it has its own resource key
            // rather than the web text.
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.StrongbackBracing, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_StrongbackBracing"), false, EntityTypeMember.StrongbackBracing, 
                EntityTypeMember.None, MaterialCompatibilityCodes.None,
                MemberTypeImageType.StrongbackBracing, EntityTypeMember.Web));
            // BearingBlock gets its display text from the "BrgBlock" resource key and otherwise
            // has the same shape as the Block entries.
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.BearingBlock, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_BrgBlock"), false, EntityTypeMember.BearingBlock, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Block, EntityTypeMember.Web));
            // These two false Block entries have identical arguments to each other, and Block was
            // also added earlier with the flag true. That makes three Block entries passed to
            // AddMember in this method.
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Block, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Block"), false, EntityTypeMember.Block, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Block, EntityTypeMember.Web));
            // This entry is an exact repeat of the one above, so any code that counts or indexes
            // entries sees it only if AddMember keeps duplicates.
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Block, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Block"), false, EntityTypeMember.Block, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Block, EntityTypeMember.Web));
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.IntermediateVertical, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Web, EntityTypeMember.Web));
            // EndVertical appears only in the floor group. It borrows the web text, passes Web as
            // the fourth argument and uses the VertWeb image.
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.EndVertical, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            // This is a second EndVertical entry with the same arguments as the one above.
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.EndVertical, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            // This repeats the IntermediateVertical entry added a few lines earlier, with the same
            // arguments.
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.IntermediateVertical, 
                ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, 
                EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            // Parapet again comes last, with the Chord image and TopChord in the fourth, fifth and
            // last slots.
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Parapet, 
                ResourceHelper.GetString("EntityTypeMember_Parapet"), false, 
                EntityTypeMember.TopChord, EntityTypeMember.TopChord, siterCompatibilityOption,
                MemberTypeImageType.Chord, EntityTypeMember.TopChord));

            // The returned floor collection reflects every AddMember call in order. Its final size
            // depends on whether the repeated Block, EndVertical and IntermediateVertical entries
            // are kept.
            return memberOptions;
        }
    }
}
