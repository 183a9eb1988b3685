/*
 * Builds four fixed tables of member options, one each for the layin gable, blocking, piggyback
 * and girder groups of the entity type manager. Each private static method creates a new
 * EntityTypeMemberOptionCollection on every call, fills it through AddMember with
 * EntityTypeMemberOption entries whose display text comes from ResourceHelper.GetString, and
 * returns it, so no state is shared between calls or between groups. All four tables follow one
 * pattern: a TopChord entry first, then entries whose third constructor argument is true, then a
 * tail whose third argument is false. They differ in which members they include and in the image
 * type given to each entry.
 */
using LormeNix.EntityTypes.Utility;
using LormeNix.EntityTypes;
using LormeNix.EntityTypes.BusinessEntities;
using LormeNix.EntityTypes.UI.Interfaces;
using LormeNix.EntityTypes.Resources;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.PluginsAPI.EntryShare;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.EntityTypes
{
	public partial class EntityTypeManager : IEntityTypeManager
	{

        #region Group creation

        /// <summary>
        /// Defines the member options for default layin gable members.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultLayinGableGroup()
        {
            // ORing None with itself leaves None, so compatibilityCodes equals
            // MaterialCompatibilityCodes.None. Every entry below therefore receives the same codes
            // as the TopChord entry, which passes None directly.
            MaterialCompatibilityCodes compatibilityCodes = MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None;
            // A new collection is built on each call, so a caller that changes the returned table
            // does not change what later calls return.
            EntityTypeMemberOptionCollection memberOptionCollection = new EntityTypeMemberOptionCollection();
            // TopChord is the only entry in this table whose fifth argument is OtherMember; every
            // later entry passes TopChord there. It uses the Chord image, where the blocking
            // table's TopChord uses Web and the girder table's uses GirderChord.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), true, EntityTypeMember.TopChord, EntityTypeMember.OtherMember, MaterialCompatibilityCodes.None, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // From here to RightWedge each entry passes the same member as its first and fourth
            // argument and true as its third. BottomChord and Web take the Web image and end with
            // TopChord.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_BottomChord"), true, EntityTypeMember.BottomChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), true, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Web, EntityTypeMember.TopChord));
            // GableStud and Block end with Web rather than TopChord and take the VertWeb and Block
            // images. The same pair appears with identical arguments in all four tables.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.GableStud, ResourceHelper.GetString("DefinedTrussTypeMemberType_GableStud"), true, EntityTypeMember.GableStud, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Block, ResourceHelper.GetString("DefinedTrussTypeMemberType_Block"), true, EntityTypeMember.Block, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Block, EntityTypeMember.Web));
            // TurboWeb uses the GirderChord image in every table, while its last argument is Web.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.TurboWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_TurboWeb"), true, EntityTypeMember.TurboWeb, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.GirderChord, EntityTypeMember.Web));
            // The reinforcing members read their labels from the LeftSliderEV and RightSliderEV
            // resource keys, not from keys built on their own member names.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftReinforcingMember, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftSliderEV"), true, EntityTypeMember.LeftReinforcingMember, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightReinforcingMember, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightSliderEV"), true, EntityTypeMember.RightReinforcingMember, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Web, EntityTypeMember.TopChord));
            // The wedges use the Block image like Block above, but they end with TopChord where
            // Block ends with Web.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftWedge, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftWedge"), true, EntityTypeMember.LeftWedge, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Block, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightWedge, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightWedge"), true, EntityTypeMember.RightWedge, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Block, EntityTypeMember.TopChord));
            // Web is added a second time. This entry differs from the earlier one in its false
            // third argument, its VertWeb image and its Web last argument. It opens the false tail
            // of this table, which follows ten true entries.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            // Parapet is the only entry in this table whose first and fourth arguments differ: it
            // is keyed as Parapet but passes TopChord fourth. Its label comes from the
            // EntityTypeMember_Parapet key rather than a DefinedTrussTypeMemberType_ key.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Parapet, ResourceHelper.GetString("EntityTypeMember_Parapet"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.VertWeb, EntityTypeMember.TopChord));
            // The gable table holds twelve entries: ten with a true third argument and two with
            // false.
            return memberOptionCollection;
        }

        /// <summary>
        /// Defines the member options for default blocking members.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultBlockingGroup()
        {
            MaterialCompatibilityCodes compatibilityCodes = MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None;
            EntityTypeMemberOptionCollection memberOptionCollection = new EntityTypeMemberOptionCollection();
            // The blocking TopChord entry is the only TopChord entry in the four tables that uses
            // the Web image. Like the others, it still passes OtherMember fifth and None directly
            // for the codes.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), true, EntityTypeMember.TopChord, EntityTypeMember.OtherMember, MaterialCompatibilityCodes.None, MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_BottomChord"), true, EntityTypeMember.BottomChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), true, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.GableStud, ResourceHelper.GetString("DefinedTrussTypeMemberType_GableStud"), true, EntityTypeMember.GableStud, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Block, ResourceHelper.GetString("DefinedTrussTypeMemberType_Block"), true, EntityTypeMember.Block, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Block, EntityTypeMember.Web));
            // FillerChord and FillerWeb appear here and in the girder table, but not in the gable
            // or piggyback tables. They follow the same image and last-argument pairing as the
            // chords (Chord and TopChord) and the studs (VertWeb and Web).
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerChord"), true, EntityTypeMember.FillerChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerWeb"), true, EntityTypeMember.FillerWeb, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.TurboWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_TurboWeb"), true, EntityTypeMember.TurboWeb, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.GirderChord, EntityTypeMember.Web));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftReinforcingMember, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftSliderEV"), true, EntityTypeMember.LeftReinforcingMember, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightReinforcingMember, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightSliderEV"), true, EntityTypeMember.RightReinforcingMember, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftWedge, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftWedge"), true, EntityTypeMember.LeftWedge, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Block, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightWedge, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightWedge"), true, EntityTypeMember.RightWedge, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Block, EntityTypeMember.TopChord));
            // In both tail-bearing entries the first and fourth arguments match.
            // TailBearingBottomChord is the only entry in this table whose last argument is
            // BottomChord.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingTopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingTopChord"), true, EntityTypeMember.TailBearingTopChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingBottomChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingBottomChord"), true, EntityTypeMember.TailBearingBottomChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Web, EntityTypeMember.BottomChord));
            // BearingBlock opens the false tail: fourteen true entries come before it, and three
            // false ones run from here to Parapet. Its label is read from the BrgBlock key.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.BearingBlock, ResourceHelper.GetString("DefinedTrussTypeMemberType_BrgBlock"), false, EntityTypeMember.BearingBlock, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Block, EntityTypeMember.Web));
            // This second Web entry matches the gable table's second Web entry argument for
            // argument.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            // This Parapet entry is identical in all four tables.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Parapet, ResourceHelper.GetString("EntityTypeMember_Parapet"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.VertWeb, EntityTypeMember.TopChord));
            // The blocking table holds seventeen entries: fourteen true and three false.
            return memberOptionCollection;
        }

        /// <summary>
        /// Defines the member options for default piggyback members.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultPiggybackGroup()
        {
            MaterialCompatibilityCodes compatibilityCodes = MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None;
            EntityTypeMemberOptionCollection memberOptionCollection = new EntityTypeMemberOptionCollection();
            // The piggyback TopChord entry matches the gable table's TopChord entry exactly,
            // including the Chord image.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), true, EntityTypeMember.TopChord, EntityTypeMember.OtherMember, MaterialCompatibilityCodes.None, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_BottomChord"), true, EntityTypeMember.BottomChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), true, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.GableStud, ResourceHelper.GetString("DefinedTrussTypeMemberType_GableStud"), true, EntityTypeMember.GableStud, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Block, ResourceHelper.GetString("DefinedTrussTypeMemberType_Block"), true, EntityTypeMember.Block, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Block, EntityTypeMember.Web));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.TurboWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_TurboWeb"), true, EntityTypeMember.TurboWeb, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.GirderChord, EntityTypeMember.Web));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftReinforcingMember, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftSliderEV"), true, EntityTypeMember.LeftReinforcingMember, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightReinforcingMember, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightSliderEV"), true, EntityTypeMember.RightReinforcingMember, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Web, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftWedge, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftWedge"), true, EntityTypeMember.LeftWedge, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Block, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightWedge, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightWedge"), true, EntityTypeMember.RightWedge, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Block, EntityTypeMember.TopChord));
            // Both tail-bearing entries match the blocking table's, argument for argument.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingTopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingTopChord"), true, EntityTypeMember.TailBearingTopChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingBottomChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingBottomChord"), true, EntityTypeMember.TailBearingBottomChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Web, EntityTypeMember.BottomChord));
            // Every entry from here on passes false as its third argument. HorizontalTopChord is
            // keyed under its own name but passes TopChord fourth and uses the Web image. The
            // girder table instead passes true and HorizontalTopChord fourth, so the two tables
            // configure this member differently.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.HorizontalTopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_HorizontalTopChord"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Web, EntityTypeMember.TopChord));
            // AdditionalTopChord passes TopChord fourth and reads the same TopChord resource key
            // as the first entry, so both look up the same label text.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.AdditionalTopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // Three Web entries and one IntermediateVertical entry follow. They differ only in
            // image (Web or VertWeb) and in last argument (Web or TopChord): this one uses Web and
            // Web, the next VertWeb and Web, and the last of the three Web and TopChord.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Web, EntityTypeMember.Web));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            // IntermediateVertical passes Web fourth and reads the Web label. Apart from its first
            // argument it matches the Web entry two lines above.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.IntermediateVertical, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Web, EntityTypeMember.Web));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Web, EntityTypeMember.TopChord));
            // BearingBlock sits in the false tail here, with the same arguments as in the blocking
            // table.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.BearingBlock, ResourceHelper.GetString("DefinedTrussTypeMemberType_BrgBlock"), false, EntityTypeMember.BearingBlock, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Block, EntityTypeMember.Web));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Parapet, ResourceHelper.GetString("EntityTypeMember_Parapet"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.VertWeb, EntityTypeMember.TopChord));
            // The piggyback table holds twenty entries: twelve true and eight false.
            return memberOptionCollection;
        }

        /// <summary>
        /// Defines the member options for default girder members.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultGirderGroup()
        {
            MaterialCompatibilityCodes compatibilityCodes = MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None;
            EntityTypeMemberOptionCollection memberOptionCollection = new EntityTypeMemberOptionCollection();
            // Only the girder table gives TopChord the GirderChord image. As in the other tables,
            // its fifth argument is OtherMember.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), true, EntityTypeMember.TopChord, EntityTypeMember.OtherMember, MaterialCompatibilityCodes.None, MemberTypeImageType.GirderChord, EntityTypeMember.TopChord));
            // BottomChord, Web and the two reinforcing members take the Chord image here. The
            // other three tables give those four entries the Web image.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_BottomChord"), true, EntityTypeMember.BottomChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), true, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.GableStud, ResourceHelper.GetString("DefinedTrussTypeMemberType_GableStud"), true, EntityTypeMember.GableStud, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Block, ResourceHelper.GetString("DefinedTrussTypeMemberType_Block"), true, EntityTypeMember.Block, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Block, EntityTypeMember.Web));
            // SpliceBlock appears only in this table. Apart from its member and label key, it
            // takes the same arguments as Block: Block image and Web last.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.SpliceBlock, ResourceHelper.GetString("DefinedTrussTypeMemberType_SpliceBlock"), true, EntityTypeMember.SpliceBlock, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Block, EntityTypeMember.Web));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerChord"), true, EntityTypeMember.FillerChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerWeb"), true, EntityTypeMember.FillerWeb, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.TurboWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_TurboWeb"), true, EntityTypeMember.TurboWeb, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.GirderChord, EntityTypeMember.Web));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftReinforcingMember, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftSliderEV"), true, EntityTypeMember.LeftReinforcingMember, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightReinforcingMember, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightSliderEV"), true, EntityTypeMember.RightReinforcingMember, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftWedge, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftWedge"), true, EntityTypeMember.LeftWedge, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Block, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightWedge, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightWedge"), true, EntityTypeMember.RightWedge, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Block, EntityTypeMember.TopChord));
            // TailBearingTopChord uses GirderChord and TailBearingBottomChord uses Chord here,
            // where the blocking and piggyback tables use Chord and Web. The last arguments,
            // TopChord and BottomChord, are unchanged.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingTopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingTopChord"), true, EntityTypeMember.TailBearingTopChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.GirderChord, EntityTypeMember.TopChord));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingBottomChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingBottomChord"), true, EntityTypeMember.TailBearingBottomChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Chord, EntityTypeMember.BottomChord));
            // HorizontalTopChord is the last true entry in this table. It passes itself fourth
            // with the Chord image, where the piggyback table passes false and TopChord fourth.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.HorizontalTopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_HorizontalTopChord"), true, EntityTypeMember.HorizontalTopChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // AdditionalTopChord opens the false tail. Its GirderChord image matches the first
            // TopChord entry, and it reads the same TopChord label key.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.AdditionalTopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.GirderChord, EntityTypeMember.TopChord));
            // The two Web entries here are identical. Every false Web-type entry in this table,
            // IntermediateVertical included, uses the Chord image, so only the first and last
            // arguments separate them.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Chord, EntityTypeMember.Web));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Chord, EntityTypeMember.Web));
            // IntermediateVertical passes Web fourth, reads the Web label and ends with Web. The
            // final Web entry below differs only in ending with TopChord.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.IntermediateVertical, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Chord, EntityTypeMember.Web));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // BearingBlock keeps the same arguments it has in the blocking and piggyback tables.
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.BearingBlock, ResourceHelper.GetString("DefinedTrussTypeMemberType_BrgBlock"), false, EntityTypeMember.BearingBlock, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.Block, EntityTypeMember.Web));
            memberOptionCollection.AddMember(new EntityTypeMemberOption(EntityTypeMember.Parapet, ResourceHelper.GetString("EntityTypeMember_Parapet"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, compatibilityCodes, MemberTypeImageType.VertWeb, EntityTypeMember.TopChord));
            // The girder table holds twenty-three entries: sixteen true and seven false.
            return memberOptionCollection;
        }

        #endregion
    }
}
