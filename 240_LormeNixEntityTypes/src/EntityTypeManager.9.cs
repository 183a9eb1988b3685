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
        /// Builds the default member options for the California group. A new collection is created
        /// on every call, so callers may change the result without affecting later calls. The first
        /// twelve rows pass true; the tail bearing rows follow, and from the grouped webs on the
        /// rows pass false.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultCaliforniaGroup()
        {
            // This is a bitwise combination of three flags, so MaterialCompatibilityCodes is used
            // as a flags value. Each row after the root gets all three codes at once.
            MaterialCompatibilityCodes tIndependantAndDirectCallBearingAndConnection = (MaterialCompatibilityCodes.Independant | MaterialCompatibilityCodes.DirectCallBearing | MaterialCompatibilityCodes.Connection);
            EntityTypeMemberOptionCollection cResult = new EntityTypeMemberOptionCollection();

            // Only this first row passes NoneMember and NoneSpecified. Every later row points at
            // Chord1 and uses the combined compatibility flags, so Chord1 is the root the other
            // options refer to. Keep it first and keep it with no reference of its own.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Chord1, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), true, EntityTypeMember.Chord1, EntityTypeMember.NoneMember, MaterialCompatibilityCodes.NoneSpecified, MemberTypeImageType.TopChord, EntityTypeMember.Chord1));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Chord2, ResourceHelper.GetString("DefinedTrussTypeMemberType_BottomChord"), true, EntityTypeMember.Chord2, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TopChord2, EntityTypeMember.Chord1));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), true, EntityTypeMember.Web, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TopChord3, EntityTypeMember.Chord1));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.GableStud, ResourceHelper.GetString("DefinedTrussTypeMemberType_GableStud"), true, EntityTypeMember.GableStud, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.GableStud, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Block, ResourceHelper.GetString("DefinedTrussTypeMemberType_Block"), true, EntityTypeMember.Block, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Block, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerChord"), true, EntityTypeMember.FillerChord, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.FillerChord, EntityTypeMember.Chord1));
            // The filler web reuses the GableStud picture. Pictures are not unique per option, so
            // do not identify an option by its image.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerWeb"), true, EntityTypeMember.FillerWeb, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.GableStud, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.TurboWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_TurboWeb"), true, EntityTypeMember.TurboWeb, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TurboWeb, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.JigSlideLeft, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftSliderEV"), true, EntityTypeMember.JigSlideLeft, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TopChord3, EntityTypeMember.Chord1));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.JigSlideRight, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightSliderEV"), true, EntityTypeMember.JigSlideRight, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TopChord3, EntityTypeMember.Chord1));
            // Both wedges, left and right, use RightWedge2 as their picture.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.JigWedgeLeft, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftWedge"), true, EntityTypeMember.JigWedgeLeft, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.RightWedge2, EntityTypeMember.Chord1));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.JigWedgeRight, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightWedge"), true, EntityTypeMember.JigWedgeRight, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.RightWedge2, EntityTypeMember.Chord1));

            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Truss_Chord1TailBearing, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingTopChord"), true, EntityTypeMember.Truss_Chord1TailBearing, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TopChord, EntityTypeMember.Chord1));
            // The last argument is Chord2 here, while every other row in this group ends with
            // Chord1 or Web. Change it together with the matching row in the gable group.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Truss_Chord2TailBearing, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingBottomChord"), true, EntityTypeMember.Truss_Chord2TailBearing, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TopChord2, EntityTypeMember.Chord2));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Truss_Chord1Horisontal, ResourceHelper.GetString("DefinedTrussTypeMemberType_HorizontalTopChord"), true, EntityTypeMember.Truss_Chord1Horisontal, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TopChord2, EntityTypeMember.Chord1));
            // These rows are hidden variants of the web. They reuse the plain Web text, pass false
            // where the top block passes true, and put Web (not their own member) in the fourth
            // argument, so in a list built from the display text they read as Web. Do not look an
            // option up by its text in this group, because several options share it.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.CaliforniaGroupedWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TopChord3, EntityTypeMember.Web));
            // Only this grouped web uses Truss_TopChord5 in the California group. In the gable
            // group the same member shows the GableStud picture.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.DodgeGroupedWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Truss_TopChord5, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.TrianguleWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TopChord3, EntityTypeMember.Web));
            // JigSlideWeb ends with Chord1, while the other grouped webs end with Web.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.JigSlideWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TopChord3, EntityTypeMember.Chord1));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Brg_block, ResourceHelper.GetString("DefinedTrussTypeMemberType_BrgBlock"), false, EntityTypeMember.Brg_block, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Block, EntityTypeMember.Web));
            // Parapet has its own member and picture but passes Chord1 in the fourth argument, and
            // it takes its text from an EntityTypeMember resource key rather than a
            // DefinedTrussTypeMemberType key.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Parapet, ResourceHelper.GetString("EntityTypeMember_Parapet"), false, EntityTypeMember.Chord1, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Parapet, EntityTypeMember.Chord1));

            // The collection returned always holds twenty options, in the order added.
            return cResult;
        }


        /// <summary>
        /// Builds the default member options for gable types. The rows mirror the California group
        /// in order and arguments, but use different pictures, and TopChord is added as an extra
        /// false row.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultGableGroup()
        {
            // This is the same combination as in the California group. Keep the two groups in step
            // if a code is added or removed.
            MaterialCompatibilityCodes tIndependantAndDirectCallBearingAndConnection = (MaterialCompatibilityCodes.Independant | MaterialCompatibilityCodes.DirectCallBearing | MaterialCompatibilityCodes.Connection);
            EntityTypeMemberOptionCollection cResult = new EntityTypeMemberOptionCollection();

            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Chord1, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), true, EntityTypeMember.Chord1, EntityTypeMember.NoneMember, MaterialCompatibilityCodes.NoneSpecified, MemberTypeImageType.FillerChord, EntityTypeMember.Chord1));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Chord2, ResourceHelper.GetString("DefinedTrussTypeMemberType_BottomChord"), true, EntityTypeMember.Chord2, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.FillerChord, EntityTypeMember.Chord1));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), true, EntityTypeMember.Web, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TopChord4, EntityTypeMember.Chord1));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.GableStud, ResourceHelper.GetString("DefinedTrussTypeMemberType_GableStud"), true, EntityTypeMember.GableStud, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.GableStud, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Block, ResourceHelper.GetString("DefinedTrussTypeMemberType_Block"), true, EntityTypeMember.Block, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Block, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.TurboWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_TurboWeb"), true, EntityTypeMember.TurboWeb, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TurboWeb, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.JigSlideLeft, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftSliderEV"), true, EntityTypeMember.JigSlideLeft, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TopChord4, EntityTypeMember.Chord1));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.JigSlideRight, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightSliderEV"), true, EntityTypeMember.JigSlideRight, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TopChord4, EntityTypeMember.Chord1));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.JigWedgeLeft, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftWedge"), true, EntityTypeMember.JigWedgeLeft, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.RightWedge2, EntityTypeMember.Chord1));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.JigWedgeRight, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightWedge"), true, EntityTypeMember.JigWedgeRight, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.RightWedge2, EntityTypeMember.Chord1));

            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Truss_Chord1TailBearing, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingTopChord"), true, EntityTypeMember.Truss_Chord1TailBearing, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.FillerChord, EntityTypeMember.Chord1));
            // The last argument is Chord2, the same as the California tail bearing bottom chord
            // row.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Truss_Chord2TailBearing, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingBottomChord"), true, EntityTypeMember.Truss_Chord2TailBearing, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.FillerWeb, EntityTypeMember.Chord2));

            // Unlike the California group, the horizontal top chord here is added with false and
            // Chord1 in the fourth argument instead of true and its own member. Keep this
            // difference in mind when copying rows between the two groups.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Truss_Chord1Horisontal, ResourceHelper.GetString("DefinedTrussTypeMemberType_HorizontalTopChord"), false, EntityTypeMember.Chord1, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.FillerWeb, EntityTypeMember.Chord1));
            // TopChord is separate from Chord1 but shows the same TopChord resource text and uses
            // Chord1 in the fourth argument. In this group two options therefore share one
            // caption.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), false, EntityTypeMember.Chord1, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.FillerChord, EntityTypeMember.Chord1));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.CaliforniaGroupedWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TopChord4, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.DodgeGroupedWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.GableStud, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.TrianguleWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TopChord4, EntityTypeMember.Web));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.JigSlideWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.TopChord4, EntityTypeMember.Chord1));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Brg_block, ResourceHelper.GetString("DefinedTrussTypeMemberType_BrgBlock"), false, EntityTypeMember.Brg_block, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Block, EntityTypeMember.Web));
            // Same as the California parapet row: the fourth argument is Chord1, and the text
            // comes from the EntityTypeMember resource key.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Parapet, ResourceHelper.GetString("EntityTypeMember_Parapet"), false, EntityTypeMember.Chord1, EntityTypeMember.Chord1, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Parapet, EntityTypeMember.Chord1));

            // The collection returned always holds twenty-two options, in the order added.
            return cResult;
        }

        /// <summary>
        /// Builds the default member options for wall frames: four plates, two studs and the nog.
        /// All rows pass true.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultWallGroup()
        {
            // Wall rows use the same three compatibility codes as the roof groups.
            MaterialCompatibilityCodes tIndependantAndDirectCallBearingAndConnection = (MaterialCompatibilityCodes.Independant | MaterialCompatibilityCodes.DirectCallBearing | MaterialCompatibilityCodes.Connection);
            EntityTypeMemberOptionCollection cResult = new EntityTypeMemberOptionCollection();

            // TopPlate plays the root role in walls that Chord1 plays in the roof groups. It is
            // the only row with NoneMember and NoneSpecified, and every other wall row refers back
            // to it in the fifth argument.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopPlate, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopPlate"), true, EntityTypeMember.TopPlate, EntityTypeMember.NoneMember, MaterialCompatibilityCodes.NoneSpecified, MemberTypeImageType.Wall_TopPlate, EntityTypeMember.TopPlate));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomPlate, ResourceHelper.GetString("DefinedTrussTypeMemberType_BottomPlate"), true, EntityTypeMember.BottomPlate, EntityTypeMember.TopPlate, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Wall_TopPlate, EntityTypeMember.TopPlate));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.VeryTopPlate, ResourceHelper.GetString("DefinedTrussTypeMemberType_VeryTopPlate"), true, EntityTypeMember.VeryTopPlate, EntityTypeMember.TopPlate, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Wall_TopPlate, EntityTypeMember.TopPlate));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.VeryBottomPlate, ResourceHelper.GetString("DefinedTrussTypeMemberType_VeryBottomPlate"), true, EntityTypeMember.VeryBottomPlate, EntityTypeMember.TopPlate, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Wall_TopPlate, EntityTypeMember.TopPlate));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Stud, ResourceHelper.GetString("DefinedTrussTypeMemberType_Stud"), true, EntityTypeMember.Stud, EntityTypeMember.TopPlate, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Wall_Stud, EntityTypeMember.TopPlate));
            // CriticalStud and Nog end with Stud while the plates and Stud end with TopPlate. The
            // last argument therefore differs between plates and in-frame members.
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.CriticalStud, ResourceHelper.GetString("DefinedTrussTypeMemberType_CriticalStud"), true, EntityTypeMember.CriticalStud, EntityTypeMember.TopPlate, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Wall_CriticalStud, EntityTypeMember.Stud));
            cResult.AddMember(new EntityTypeMemberOption(EntityTypeMember.Nog, ResourceHelper.GetString("DefinedTrussTypeMemberType_Nog"), true, EntityTypeMember.Nog, EntityTypeMember.TopPlate, tIndependantAndDirectCallBearingAndConnection, MemberTypeImageType.Wall_Nog, EntityTypeMember.Stud));

            // The collection returned always holds seven options, in the order added.
            return cResult;
        }
        #endregion
    }
}
