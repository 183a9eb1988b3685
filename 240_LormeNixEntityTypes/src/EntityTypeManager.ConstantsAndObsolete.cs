/*
 * Supplies the fixed storage keys and the built-in default data for obsolete entity types used by
 * EntityTypeManager. Constants holds five Guid keys, and each one names a single large-text
 * element stored in the EntityTypeData_RP table. CreateDefaultObsoleteEntityTypes builds one
 * special roof entity type from a hand-written list of property usages and member options.
 * CreateDefaultObsoleteEntityTypeIDMap builds an IDTracker that holds that same type's ID. Both
 * methods read _preDefinedEntityTypeId_OriginalAtticSpecial, so the type in the collection and the
 * entry in the map are tied by that one shared value. Each call constructs new objects, so every
 * caller gets its own copies to change.
 */
using System;
namespace LormeNix.EntityTypes
{
	public partial class EntityTypeManager : IEntityTypeManager
	{
    /// <summary>
    /// Holds the keys under which each data element is read from and written to the
    /// EntityTypeData_RP table. They are static readonly rather than const because a Guid cannot be
    /// a compile-time constant in C#. Changing any value would stop the code from finding elements
    /// already stored under the old key.
    /// </summary>
    public static class Constants
    {
      /// <summary>
      /// The ID used in the EntityTypeData_RP table
      /// to identify the character large data element used for 
      /// storing EntityTypes.
      /// </summary>
      public static readonly Guid EntityTypes_DBID = new Guid( "{090A2513-764B-42fd-A7E8-4C59BF6AA720}" );

      /// <summary>
      /// The ID used in the EntityTypeData_RP table
      /// to identify the character large data element used for 
      /// storing EntityTypeGroups.
      /// </summary>
      public static readonly Guid EntityTypeGroups_DBID = new Guid( "{43E65F70-FB7E-45aa-97E7-2C6BA15D2225}" );

      /// <summary>
      /// The ID used in the EntityTypeData_RP table
      /// to identify the character large data element used for 
      /// storing Obsolete EntityTypes.
      /// </summary>
      public static readonly Guid ObsoleteEntityTypes_DBID = new Guid( "{DFEA33B8-D695-4255-94E2-5E0D1F4F00DB}" );

      /// <summary>
      /// The ID used in the EntityTypeData_RP table
      /// to identify the character large data element used for 
      /// storing Obsolete EntityType ID Relationships.
      /// </summary>
      public static readonly Guid ObsoleteEntityTypeIDMap_DBID = new Guid( "{61F5AE4B-E8E1-4cd7-B36E-0D7A8CB5C56F}" );

      /// <summary>
      /// The ID used in the EntityTypeData_RP table
      /// to identify the character large data element used for 
      /// storing Entity Type Editor Settings.
      /// </summary>
      public static readonly Guid EntityTypeEditorSettings_DBID = new Guid( "{9EB0DA62-EA28-4724-BEA0-E7EF04ED161E}" );
    }

    /// <summary>
    /// Builds the default set of obsolete entity types in three stages: property usages, then
    /// member options, then the EntityType itself, which is returned inside a new collection. The
    /// two collections must be filled before the EntityType is created, because its constructor
    /// takes them as arguments.
    /// </summary>
    private static EntityTypeCollection CreateDefaultObsoleteEntityTypes()
    {
      // Result collection; only the one type added near the end goes into it, so callers receive
      // exactly one entry.
      EntityTypeCollection coll = new EntityTypeCollection();

      // The three locals start as null and are each assigned once further down before any use.
      EntityType newObsoleteAtticSpecialType = null;
      EntityTypePropertyUsageCollection newType_PropertyUsages = null;
      EntityTypeMemberOptionCollection newType_MemberOptions = null;

      // Each Add below pairs one EntityTypeProperty with Include or Exclude. This list, including
      // which properties appear at all, is fixed here and travels into the EntityType constructor
      // unchanged.
      newType_PropertyUsages = new EntityTypePropertyUsageCollection();

      // The gable-end type and both CSI end replacement settings are included.
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.GableEndType, PropertySetting.Include ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.CSIEndGableReplacement, PropertySetting.Include ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.CSIEndBearingReplacement, PropertySetting.Include ) );

      // The block, copy, dry-in and flip flags are all excluded for this type.
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.IsBlock, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.IsCopy, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.IsDryIn, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.IsFlipped, PropertySetting.Exclude ) );

      // Both seats are included, while the four offset overrides that follow are excluded; the
      // four matching offset rules further down are included.
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.LeftSeat, PropertySetting.Include ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.RightSeat, PropertySetting.Include ) );

      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.LeftOffsetOverride, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.RightOffsetOverride, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.TopOffsetOverride, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.BottomOffsetOverride, PropertySetting.Exclude ) );

      // Truss-parallel is the only include in this group; spacing and both stubs are excluded.
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.AllowTrussParallel, PropertySetting.Include ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.Spacing, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.RightStub, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.LeftStub, PropertySetting.Exclude ) );

      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.LeftOffsetRule, PropertySetting.Include ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.RightOffsetRule, PropertySetting.Include ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.TopOffsetRule, PropertySetting.Include ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.BottomOffsetRule, PropertySetting.Include ) );

      // User treatment is excluded, while the master group type ID and the heel attachment plate
      // material override are included.
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.UserTreatment, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.MasterEntityGroupTypeId, PropertySetting.Include ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.HeelAttachmentPlateMaterialOverride, PropertySetting.Include ) );

      // For the left and right ends the cut type is excluded but the cut angle is included.
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.LeftCutType, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.LeftCutAngle, PropertySetting.Include ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.RightCutType, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.RightCutAngle, PropertySetting.Include ) );

      // Heel cut lengths are included only for the left and right sides; top and bottom are
      // excluded.
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.LeftHeelCutLength, PropertySetting.Include ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.RightHeelCutLength, PropertySetting.Include ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.TopHeelCutLength, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.BottomHeelCutLength, PropertySetting.Exclude ) );

      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.NonSymmetricalWebsAreIndependant, PropertySetting.Exclude ) );

      // All three settings in this group are included.
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.ForcePositionOverrideForMD4AndOlder, PropertySetting.Include ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.CSIJointLayOutOption, PropertySetting.Include ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.CSISheathingInterval, PropertySetting.Include ) );

      // Left and right cutoff angles are excluded, while the top and bottom cut types, the cut
      // angles and the top cutoff angle are included. The bottom cutoff angle is included
      // separately, after the back-cut group.
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.LeftCutoffAngle, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.RightCutoffAngle, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.TopCutType, PropertySetting.Include ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.TopCutAngle, PropertySetting.Include ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.BottomCutType, PropertySetting.Include ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.BottomCutAngle, PropertySetting.Include ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.TopCutoffAngle, PropertySetting.Include ) );

      // All four back-cut lengths are excluded.
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.LeftBackCutLength, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.RightBackCutLength, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.TopBackCutLength, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.BottomBackCutLength, PropertySetting.Exclude ) );

      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.BottomCutoffAngle, PropertySetting.Include ) );

      // The envelope, splice, low-point and block-display flags and the CSI sheathing ply are all
      // excluded.
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.IsStartEnvelope, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.IsSplavice, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.IsEnvelope, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.IsLowPoint, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.ContinuousBlock, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.IsBlockCosmeticToTrussCenter, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.IsCopyCosmeticToTrussCenter, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.ShowBlockSupports, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.CSISheathingPly, PropertySetting.Exclude ) );

      // All three hash-mark flags are excluded, and so is the hanger position below them.
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.IsTopChordHashMarksEnabled, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.IsBottomChordHashMarksEnabled, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.IsWebBackCutHashMarksEnabled, PropertySetting.Exclude ) );

      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.HanggerPosition, PropertySetting.Exclude ) );

      // The girder, cantilever, both overhang and valley flags are excluded.
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.IsGirder, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.IsCantilever, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.IsLeftOverhangEnabled, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.IsRightOverhangEnabled, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.IsValleySet, PropertySetting.Exclude ) );

      // Of the four clone settings, only CloneTypeCode is included.
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.CloneTreatmentCode, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.CloneTypeCode, PropertySetting.Include ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.CloneWarpOption, PropertySetting.Exclude ) );
      newType_PropertyUsages.Add( new EntityTypePropertyUsage( EntityTypeProperty.CloneSheathingOption, PropertySetting.Exclude ) );

      // Member options are added in two runs. The first run passes true as the third constructor
      // argument; from CeilingChord onward every option passes false. TopChord, Web and WallMember
      // appear in both runs with different arguments.
      newType_MemberOptions = new EntityTypeMemberOptionCollection();

      // A bitwise OR of None with itself yields None, so this variable equals
      // MaterialCompatibilityCodes.None. Every option that uses it therefore gets the same
      // compatibility value as the first TopChord option, which passes None directly.
      MaterialCompatibilityCodes webCommonCompatibility = MaterialCompatibilityCodes.None   |
                                                          MaterialCompatibilityCodes.None | 
                                                          MaterialCompatibilityCodes.None;

      // Arguments in order: the member, its display text looked up by resource key, a flag, a
      // second member, a third member, compatibility codes, the image type and a final member.
      // This first TopChord is the only option whose third member argument is None; every other
      // option passes TopChord there.
      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.TopChord,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_TopChord" ),
                                    true,
                                    EntityTypeMember.TopChord,
                                    EntityTypeMember.None,
                                    MaterialCompatibilityCodes.None,
                                    MemberTypeImageType.HorizChord,
                                    EntityTypeMember.TopChord ) );

      // The bottom chord uses the Chord image type rather than HorizChord, and its final argument
      // is TopChord.
      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.BottomChord,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_BottomChord" ),
                                    true,
                                    EntityTypeMember.BottomChord,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.Chord,
                                    EntityTypeMember.TopChord ) );

      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.Web,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_Web" ),
                                    true,
                                    EntityTypeMember.Web,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.Web,
                                    EntityTypeMember.TopChord ) );

      // GableStud, Block, SpliceBlock, FillerWeb, TurboWeb, CollarTie and WallMember pass Web as
      // the final argument. FillerChord, the reinforcing members, the wedges and the top-chord
      // variants pass TopChord instead.
      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.GableStud,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_GableStud" ),
                                    true,
                                    EntityTypeMember.GableStud,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.VertWeb,
                                    EntityTypeMember.Web ) );

      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.Block,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_Block" ),
                                    true,
                                    EntityTypeMember.Block,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.Block,
                                    EntityTypeMember.Web ) );

      // SpliceBlock shares the Block image type with the plain block above.
      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.SpliceBlock,
                                                  Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_SpliceBlock" ),
                                                  true,
                                                  EntityTypeMember.SpliceBlock,
                                                  EntityTypeMember.TopChord,
                                                  webCommonCompatibility,
                                                  MemberTypeImageType.Block,
                                                  EntityTypeMember.Web ) );

      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.FillerChord,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_FillerChord" ),
                                    true,
                                    EntityTypeMember.FillerChord,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.HorizChord,
                                    EntityTypeMember.TopChord ) );

      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.FillerWeb,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_FillerWeb" ),
                                    true,
                                    EntityTypeMember.FillerWeb,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.VertWeb,
                                    EntityTypeMember.Web ) );

      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.TurboWeb,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_TurboWeb" ),
                                    true,
                                    EntityTypeMember.TurboWeb,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.TurboWeb,
                                    EntityTypeMember.Web ) );

      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.CollarTie,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_CollarTie" ),
                                    true,
                                    EntityTypeMember.CollarTie,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.HorizChord,
                                    EntityTypeMember.Web ) );

      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.WallMember,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_Wall" ),
                                    true,
                                    EntityTypeMember.WallMember,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.VertWeb,
                                    EntityTypeMember.Web ) );

      // The left and right reinforcing members take their text from the LeftSliderEV and
      // RightSliderEV keys, so the label shown comes from those resources and not from the member
      // name.
      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.LeftReinforcingMember,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_LeftSliderEV" ),
                                    true,
                                    EntityTypeMember.LeftReinforcingMember,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.Web,
                                    EntityTypeMember.TopChord ) );

      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.RightReinforcingMember,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_RightSliderEV" ),
                                    true,
                                    EntityTypeMember.RightReinforcingMember,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.Web,
                                    EntityTypeMember.TopChord ) );

      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.LeftWedge,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_LeftWedge" ),
                                    true,
                                    EntityTypeMember.LeftWedge,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.Web,
                                    EntityTypeMember.TopChord ) );

      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.RightWedge,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_RightWedge" ),
                                    true,
                                    EntityTypeMember.RightWedge,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.Web,
                                    EntityTypeMember.TopChord ) );

      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.TailBearingTopChord,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_TailBearingTopChord" ),
                                    true,
                                    EntityTypeMember.TailBearingTopChord,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.HorizChord,
                                    EntityTypeMember.TopChord ) );

      // TailBearingBottomChord is the only option whose final argument is BottomChord.
      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.TailBearingBottomChord,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_TailBearingBottomChord" ),
                                    true,
                                    EntityTypeMember.TailBearingBottomChord,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.Chord,
                                    EntityTypeMember.BottomChord ) );

      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.HorizontalTopChord,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_HorizontalTopChord" ),
                                    true,
                                    EntityTypeMember.HorizontalTopChord,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.Chord,
                                    EntityTypeMember.TopChord ) );

      // CeilingChord opens the false run. It passes CollarTie as its second member argument,
      // unlike every option in the true run, where the first two member arguments match.
      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.CeilingChord,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_CeilingChord" ),
                                    false,
                                    EntityTypeMember.CollarTie,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.Chord,
                                    EntityTypeMember.TopChord ) );

      // TopChord is added a second time, with false, with TopChord instead of None as the third
      // member argument, and with the same resource key as the first TopChord. How AddMember
      // treats a member already present is decided inside EntityTypeMemberOptionCollection.
      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.TopChord,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_TopChord" ),
                                    false,
                                    EntityTypeMember.TopChord,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.HorizChord,
                                    EntityTypeMember.TopChord ) );

      // Web appears again with false; unlike the first Web option, its final argument is Web
      // rather than TopChord.
      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.Web,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_Web" ),
                                    false,
                                    EntityTypeMember.Web,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.Web,
                                    EntityTypeMember.Web ) );

      // WallMember, CantileverStrut and StrongbackBracing all read the Web resource key and pass
      // Web as the second member argument, so they carry the Web label rather than names of their
      // own. WallMember also appeared earlier with true and the Wall key.
      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.WallMember,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_Web" ),
                                    false,
                                    EntityTypeMember.Web,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.VertWeb,
                                    EntityTypeMember.Web ) );

      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.CantileverStrut,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_Web" ),
                                    false,
                                    EntityTypeMember.Web,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.Web,
                                    EntityTypeMember.Web ) );

      // StrongbackBracing differs from the two options before it by passing TopChord, not Web, as
      // the final argument.
      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.StrongbackBracing,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_Web" ),
                                    false,
                                    EntityTypeMember.Web,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.Web,
                                    EntityTypeMember.TopChord ) );

      // BearingBlock reads its text from the BrgBlock key and uses the Block image type.
      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.BearingBlock,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_BrgBlock" ),
                                    false,
                                    EntityTypeMember.BearingBlock,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.Block,
                                    EntityTypeMember.Web ) );

      // Parapet passes TopChord for both member arguments and is the only option that uses the
      // Parapet image type.
      newType_MemberOptions.AddMember( new EntityTypeMemberOption( EntityTypeMember.Parapet,
                                    Utility.ResourceHelper.GetString( "DefinedTrussTypeMemberType_Parapet" ),
                                    false,
                                    EntityTypeMember.TopChord,
                                    EntityTypeMember.TopChord,
                                    webCommonCompatibility,
                                    MemberTypeImageType.Parapet,
                                    EntityTypeMember.TopChord ) );

      // The type is built with the OriginalName resource text as its name, the Roof usage
      // category, the StandardAttic image and the two collections filled above.
      newObsoleteAtticSpecialType = new EntityType( Utility.ResourceHelper.GetString( "DefinedTrussType_AtticSpecial_OriginalName" ),
                                                    EntityTypeUsageCategory.Roof,
                                                    EntityTypeImageType.StandardAttic,
                                                    newType_PropertyUsages,
                                                    newType_MemberOptions );

      // The ID is set after construction from the shared static field, so it matches the entry in
      // the ID map built by CreateDefaultObsoleteEntityTypeIDMap. The next line replaces the
      // constructor's name with text from a different resource key, and the type is then flagged
      // as special.
      newObsoleteAtticSpecialType.ID = EntityTypeManager._preDefinedEntityTypeId_OriginalAtticSpecial;
      newObsoleteAtticSpecialType.Name = Utility.ResourceHelper.GetString( "DefinedTrussType_AtticSpecial" );
      newObsoleteAtticSpecialType.IsSpecialEntity = true;

      coll.Add( newObsoleteAtticSpecialType );

      return coll;
    }

    /// <summary>
    /// Builds a tracker holding one link, from the same predefined attic ID that
    /// CreateDefaultObsoleteEntityTypes assigns to Guid.Empty; how that link is later resolved is
    /// up to IDTracker. A new tracker is created on each call, so adding to it does not affect the
    /// defaults returned by later calls.
    /// </summary>
    private static Utility.IDTracker CreateDefaultObsoleteEntityTypeIDMap()
    {
      Utility.IDTracker idMap = new Utility.IDTracker();

      idMap.AddLinkedID( EntityTypeManager._preDefinedEntityTypeId_OriginalAtticSpecial, Guid.Empty );

      return idMap;
    }
	}
}
