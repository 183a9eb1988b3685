/*
 * Builds the default member option tables for three entity type groups: a California group, a
 * gable group and a wall group. Each static method creates a new EntityTypeMemberOptionCollection,
 * adds a fixed sequence of EntityTypeMemberOption entries through AddMember and returns it, so no
 * state is shared between calls or between the three groups. Every entry's display text comes from
 * ResourceHelper.GetString with a resource key, so labels follow the loaded resources rather than
 * literals in this code. The chord-based groups use TopChord as the reference member for their
 * later entries, while the wall group uses TopPlate.
 */
using LormeNix.EntityTypes.Utility;
using LormeNix.EntityTypes.Utility.Lumber;
using LormeNix.Geometry.Utilities;
using LormeNix.EntityTypes.BusinessEntities.ConnectorIds;
using System.Text;
using System.Windows.Forms;

namespace LormeNix.EntityTypes
{
    public partial class EntityTypeManager : IEntityTypeManager
    {
        #region static methods

        /// <summary>
        /// Returns a new collection for the California group. It begins with sixteen entries whose
        /// third constructor argument is true, then adds six entries with false. Unlike the gable
        /// group, it includes FillerChord and FillerWeb, and its HorizontalTopChord entry is
        /// flagged true with its own member kind in the fourth slot.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultCaliforniaGroup()
        {
            // ORing a value with itself gives that same value, so this local always equals
            // MaterialCompatibilityCodes.None. Every entry after the first receives this value,
            // which makes all of them carry the same compatibility code as the TopChord entry.
            MaterialCompatibilityCodes tIndependantAndDirectCallBearingAndConnection = (MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None);
            // Each call allocates its own collection, so the entries are never shared with a
            // collection returned by an earlier call.
            EntityTypeMemberOptionCollection cResult = new EntityTypeMemberOptionCollection();

            // TopChord is the only entry in this group with EntityTypeMember.None in the fifth
            // slot. Every later entry passes TopChord there, which makes TopChord the anchor the
            // rest of the group points to.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), true, EntityTypeMember.TopChord, EntityTypeMember.None, MaterialCompatibilityCodes.None, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // BottomChord shows the common pattern for the true entries: the first and fourth
            // arguments name the same member, the fifth is TopChord and the eighth is TopChord.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_BottomChord"), true, EntityTypeMember.BottomChord, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // Web uses the Chord image type here. Later Web entries differ in the third argument
            // and in the last two arguments.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), true, EntityTypeMember.Web, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // GableStud and Block take Web in the eighth slot rather than TopChord, and each has
            // its own image type, VertWeb or Block.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.GableStud, ResourceHelper.GetString("DefinedTrussTypeMemberType_GableStud"), true, EntityTypeMember.GableStud, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Block, ResourceHelper.GetString("DefinedTrussTypeMemberType_Block"), true, EntityTypeMember.Block, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Block, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerChord"), true, EntityTypeMember.FillerChord, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerWeb"), true, EntityTypeMember.FillerWeb, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.TurboWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_TurboWeb"), true, EntityTypeMember.TurboWeb, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TurboWeb, EntityTypeMember.Web));
            // The left and right reinforcing members are labeled from the "LeftSliderEV" and
            // "RightSliderEV" resource keys, so the shown text does not match the enum name.
            // Renaming either side requires changing both the member and the key.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftReinforcingMember, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftSliderEV"), true, EntityTypeMember.LeftReinforcingMember, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightReinforcingMember, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightSliderEV"), true, EntityTypeMember.RightReinforcingMember, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftWedge, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftWedge"), true, EntityTypeMember.LeftWedge, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Wedge, EntityTypeMember.TopChord));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightWedge, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightWedge"), true, EntityTypeMember.RightWedge, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Wedge, EntityTypeMember.TopChord));

            // The tail bearing entries also pass TopChord in the fifth slot.
            // TailBearingBottomChord, on the next line, is the only entry in this group that puts
            // BottomChord in the eighth slot.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingTopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingTopChord"), true, EntityTypeMember.TailBearingTopChord, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingBottomChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingBottomChord"), true, EntityTypeMember.TailBearingBottomChord, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.BottomChord));
            // HorizontalTopChord is the last entry flagged true in this group. In the gable group
            // the same member is flagged false, with TopChord in the fourth slot and the Web
            // image.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.HorizontalTopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_HorizontalTopChord"), true, EntityTypeMember.HorizontalTopChord, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // Four Web entries flagged false follow. They share the same label key and constructor
            // arguments, except that the last one has TopChord in the eighth slot instead of Web.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // The bearing block label uses the abbreviated "BrgBlock" resource key. The entry
            // takes the Block image and puts Web in the eighth slot.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.BearingBlock, ResourceHelper.GetString("DefinedTrussTypeMemberType_BrgBlock"), false, EntityTypeMember.BearingBlock, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Block, EntityTypeMember.Web));
            // The Parapet entry takes its label from an "EntityTypeMember_" key rather than a
            // "DefinedTrussTypeMemberType_" key. It passes TopChord, not Parapet, in the fourth
            // slot, so the first and fourth arguments differ here.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Parapet, ResourceHelper.GetString("EntityTypeMember_Parapet"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Parapet, EntityTypeMember.TopChord));

            // The collection is returned as built, in insertion order, with no sorting or
            // deduplication done in this method.
            return cResult;
        }


        /// <summary>
        /// Returns a new collection for the gable group. It has twelve entries flagged true,
        /// followed by eight flagged false. It contains the same core chord, web, stud, block,
        /// wedge and tail bearing members as the California group, but has no filler members, and
        /// it differs in a few image types and flags.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultGableGroup()
        {
            // As in the California group, this OR of identical values equals
            // MaterialCompatibilityCodes.None.
            MaterialCompatibilityCodes tIndependantAndDirectCallBearingAndConnection = (MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None);
            EntityTypeMemberOptionCollection cResult = new EntityTypeMemberOptionCollection();

            // TopChord again is the only entry with EntityTypeMember.None in the fifth slot. Every
            // other entry in this group references TopChord there.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), true, EntityTypeMember.TopChord, EntityTypeMember.None, MaterialCompatibilityCodes.None, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_BottomChord"), true, EntityTypeMember.BottomChord, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), true, EntityTypeMember.Web, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.GableStud, ResourceHelper.GetString("DefinedTrussTypeMemberType_GableStud"), true, EntityTypeMember.GableStud, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Block, ResourceHelper.GetString("DefinedTrussTypeMemberType_Block"), true, EntityTypeMember.Block, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Block, EntityTypeMember.Web));
            // The gable group goes from Block straight to TurboWeb, without the FillerChord and
            // FillerWeb entries that the California group places between them.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.TurboWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_TurboWeb"), true, EntityTypeMember.TurboWeb, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TurboWeb, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftReinforcingMember, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftSliderEV"), true, EntityTypeMember.LeftReinforcingMember, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightReinforcingMember, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightSliderEV"), true, EntityTypeMember.RightReinforcingMember, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftWedge, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftWedge"), true, EntityTypeMember.LeftWedge, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Wedge, EntityTypeMember.TopChord));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightWedge, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightWedge"), true, EntityTypeMember.RightWedge, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Wedge, EntityTypeMember.TopChord));

            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingTopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingTopChord"), true, EntityTypeMember.TailBearingTopChord, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // TailBearingBottomChord uses the Web image type here, whereas the California group
            // uses Chord for the same member. The eighth slot is BottomChord in both groups.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingBottomChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingBottomChord"), true, EntityTypeMember.TailBearingBottomChord, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Web, EntityTypeMember.BottomChord));

            // HorizontalTopChord is flagged false in this group and passes TopChord in the fourth
            // slot with the Web image. A change to how this member is treated has to account for
            // both groups.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.HorizontalTopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_HorizontalTopChord"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Web, EntityTypeMember.TopChord));
            // A second TopChord entry, flagged false, appears only in the gable group. It differs
            // from the first TopChord entry in the third argument and in having TopChord rather
            // than None in the fifth slot.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.Web));
            // Of the four false Web entries, this one alone uses the VertWeb image. The last of
            // the four puts TopChord in the eighth slot.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // The BearingBlock and Parapet entries match their counterparts in the California
            // group argument for argument.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.BearingBlock, ResourceHelper.GetString("DefinedTrussTypeMemberType_BrgBlock"), false, EntityTypeMember.BearingBlock, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Block, EntityTypeMember.Web));
            // As in the California group, Parapet passes TopChord in the fourth slot and takes its
            // label from the "EntityTypeMember_Parapet" key.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Parapet, ResourceHelper.GetString("EntityTypeMember_Parapet"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Parapet, EntityTypeMember.TopChord));

            return cResult;
        }

        /// <summary>
        /// Returns a new collection for the wall group. It has seven entries, all flagged true,
        /// built from plate, stud and nog members instead of chords. TopPlate plays the anchor role
        /// that TopChord plays in the other two groups.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultWallGroup()
        {
            // This local also reduces to MaterialCompatibilityCodes.None, so every wall entry
            // carries the same compatibility code as the first.
            MaterialCompatibilityCodes tIndependantAndDirectCallBearingAndConnection = (MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None);
            EntityTypeMemberOptionCollection cResult = new EntityTypeMemberOptionCollection();

            // TopPlate is the only wall entry with EntityTypeMember.None in the fifth slot. It and
            // the other three plate entries use the WallPlate image type.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopPlate, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopPlate"), true, EntityTypeMember.TopPlate, EntityTypeMember.None, MaterialCompatibilityCodes.None, MemberTypeImageType.WallPlate, EntityTypeMember.TopPlate));
            // The bottom, very top and very bottom plates all name TopPlate in both the fifth and
            // eighth slots, the same as in the anchor entry.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomPlate, ResourceHelper.GetString("DefinedTrussTypeMemberType_BottomPlate"), true, EntityTypeMember.BottomPlate, EntityTypeMember.TopPlate, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.WallPlate, EntityTypeMember.TopPlate));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.VeryTopPlate, ResourceHelper.GetString("DefinedTrussTypeMemberType_VeryTopPlate"), true, EntityTypeMember.VeryTopPlate, EntityTypeMember.TopPlate, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.WallPlate, EntityTypeMember.TopPlate));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.VeryBottomPlate, ResourceHelper.GetString("DefinedTrussTypeMemberType_VeryBottomPlate"), true, EntityTypeMember.VeryBottomPlate, EntityTypeMember.TopPlate, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.WallPlate, EntityTypeMember.TopPlate));
            // Stud keeps TopPlate in the eighth slot. The two entries that follow use Stud there
            // instead.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Stud, ResourceHelper.GetString("DefinedTrussTypeMemberType_Stud"), true, EntityTypeMember.Stud, EntityTypeMember.TopPlate, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Stud, EntityTypeMember.TopPlate));
            // CriticalStud has its own image type but points its eighth slot at Stud rather than
            // TopPlate.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.CriticalStud, ResourceHelper.GetString("DefinedTrussTypeMemberType_CriticalStud"), true, EntityTypeMember.CriticalStud, EntityTypeMember.TopPlate, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.CriticalStud, EntityTypeMember.Stud));
            // Nog, like CriticalStud, uses Stud in the eighth slot. It is the last entry in the
            // wall group.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Nog, ResourceHelper.GetString("DefinedTrussTypeMemberType_Nog"), true, EntityTypeMember.Nog, EntityTypeMember.TopPlate, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Nog, EntityTypeMember.Stud));

            // The wall collection is returned with its seven entries in the order they were added.
            return cResult;
        }
        #endregion
    }
}
