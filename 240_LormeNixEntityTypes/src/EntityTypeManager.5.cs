using LormeNix.Foundation;
using LormeNix.EntityTypes.Utility;
using LormeNix.Entity;

namespace LormeNix.EntityTypes
{
    public partial class EntityTypeManager : IEntityTypeManager
    {
        /// <summary>
        /// Create the array of entity types that are standard.
        /// Also create usages for each entity type and then
        /// set the usage for each standard entity type.
        /// </summary>
        private static EntityTypeCollection CreateDefaultEntityTypes()
        {
            #region General Values
            // Types are added in the order of the regions below, so the returned collection lists
            // them in that order: roof types first, then Floor, Layin Gable to Gable, and the
            // three special types last.
            EntityTypeCollection ettEntityTypes = new EntityTypeCollection();

            // A single variable is reused for every type. Each block creates a new EntityType and
            // adds it before the next block reassigns et, so every entry in the collection is a
            // separate object.
            EntityType et = null;
            EntityTypePropertyUsageCollection etpuUsages = null;
            EntityTypeMemberOptionCollection etmoMemberOptions = null;
            #endregion

            #region Common Truss
            // The usage set is requested again for each type instead of reusing the previous
            // block's set. The SetEntityPropertyUsage calls below change this type's usages, and
            // each type is meant to start from the plain roof defaults.
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            // This empty collection only serves the constructor. It is replaced by the
            // MemberOptions assignment at the end of the block.
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // The OriginalName resource key goes to the constructor and the display Name is set
            // just after from a separate key. The same pattern repeats in every block below, so a
            // type keeps both strings.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Common_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.CommonTruss,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_Common");
            // Common is the only roof type flagged as default. Floor and Wall Special carry the
            // flag for their own categories, so each usage category has exactly one default type.
            et.IsDefaultEntity = true;
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordHangerAvailable, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Sheeted, PropertySetting.Default);
            // Panels is hidden here, while Diagonal Hip Girder, Jack and Corner Rafter only
            // disable it. Changing Hidden to Disabled would make the property visible again.
            et.SetEntityPropertyUsage(EntityTypeProperty.Panels, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.FinishedEnds, PropertySetting.Default);

            // This assignment replaces the empty collection given to the constructor. Roof Special
            // reuses this same truss group factory.
            et.MemberOptions = CreateMemberOptionsForDefaultTrussGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Girder
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Girder_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.Girder,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_Girder");

            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordHangerAvailable, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Sheeted, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Panels, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledWestSide, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledEastSide, PropertySetting.Default);
            // Bevel depth stays disabled while both bevelled sides are offered. Blocking and the
            // special types are the ones that enable it.
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelDepth, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.FinishedEnds, PropertySetting.Default);

            et.MemberOptions = CreateMemberOptionsForDefaultGirderGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Diagonal Hip Girder
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_DiagonalHipGirder_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.DiagonalHipGirder,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_DiagonalHipGirder");

            // Of the roof types, only this one and Gable disable Angle outright. Rafter, Corner
            // Rafter, Joist, Layin Gable and Blocking hide it instead.
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordHangerAvailable, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestEndCutLength, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.Sheeted, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Panels, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointWidth, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledWestSide, PropertySetting.Disabled);
            // Only the east side may be bevelled on this type. The west side is disabled two lines
            // above.
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledEastSide, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelDepth, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.AnalyzeAsGroup, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.FillAsIs, PropertySetting.Disabled);

            et.MemberOptions = CreateMemberOptionsForDefaultDiagonalHipGirderGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Valley
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Valley_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.Valley,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_Valley");

            // Valley, Piggyback, Attic and the special types switch on the pair Angle1/Angle2
            // instead of the single Angle property.
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle1, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle2, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordHangerAvailable, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordBearing, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordBearing, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Panels, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PanelSplice, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelAngleWestEnd, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.Camber, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.FillAsIs, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.FinishedEnds, PropertySetting.Disabled);
            // The eight Purlin properties are hidden as a set. The same set is repeated in Rafter,
            // Corner Rafter, Joist, Layin Gable and Blocking, so a new purlin property has to be
            // added to every one of these blocks to stay hidden.
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt174, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt201, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt211, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt262, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinStern, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt524, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt611, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt612, PropertySetting.Hidden);

            et.MemberOptions = CreateMemberOptionsForDefaultValleyGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Jack
            // Jack starts again from the roof defaults. None of the Valley settings above carry
            // over.
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Jack_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.Jack,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_Jack");

            et.SetEntityPropertyUsage(EntityTypeProperty.WestEndCutLength, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.Sheeted, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.EndCutLength, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.Panels, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointWidth, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.DesignSpecification, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.AnalyzeAsGroup, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.FillAsIs, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Repetitive, PropertySetting.Hidden);

            et.MemberOptions = CreateMemberOptionsForDefaultJackGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Piggyback
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // Piggyback has no image of its own and reuses the common truss image, as Roof Special
            // does.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Piggyback_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.CommonTruss,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_Piggyback");

            et.SetEntityPropertyUsage(EntityTypeProperty.Angle1, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle2, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordHangerAvailable, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordBearing, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointHeight, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordBearing, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Sheeted, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutAngleEastEnd, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.Panels, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.Overhang, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.Camber, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.FillAsIs, PropertySetting.Default);

            // Piggyback gets its own member option group even though it shares the common truss
            // image.
            et.MemberOptions = CreateMemberOptionsForDefaultPiggybackGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Rafter
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Rafter_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.Rafter,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_Rafter");

            // Rafter and Corner Rafter hide the single Angle property and the east end cut length.
            // The west and overall end cut lengths stay visible but disabled.
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestEndCutLength, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.EastEndCutLength, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.EndCutLength, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointWidth, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.DesignSpecification, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.AnalyzeAsGroup, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.FillAsIs, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Repetitive, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingAngle, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingHeight, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingWidth, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingOverhang, PropertySetting.Hidden);
            // Longest-member-only is disabled for Rafter, Corner Rafter and Joist, and is enabled
            // only on Roof Special.
            et.SetEntityPropertyUsage(EntityTypeProperty.LongestMemberOnly, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt174, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt201, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt211, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt262, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinStern, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt524, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt611, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt612, PropertySetting.Hidden);

            et.MemberOptions = CreateMemberOptionsForDefaultRafterGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Corner Rafter
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // Corner Rafter repeats the Rafter overrides. It adds disabled Panels, bevel sides and
            // a disabled bevel depth, and it disables Fill-as-is where Rafter has it as Default.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_CornerRafter_OriginalName"),
            EntityTypeUsageCategory.Roof, EntityTypeImageType.CornerRafter,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_CornerRafter");

            et.SetEntityPropertyUsage(EntityTypeProperty.Angle, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestEndCutLength, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.EastEndCutLength, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.EndCutLength, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.Panels, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointWidth, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledWestSide, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledEastSide, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelDepth, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.DesignSpecification, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.AnalyzeAsGroup, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.FillAsIs, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.Repetitive, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingAngle, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingHeight, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingWidth, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingOverhang, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.LongestMemberOnly, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt174, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt201, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt211, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt262, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinStern, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt524, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt611, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt612, PropertySetting.Hidden);

            et.MemberOptions = CreateMemberOptionsForDefaultCornerRafterGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Joist
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // The joist is listed under the Roof category and built from the roof usage set, not
            // the floor one, although its resource key names it a ceiling joist.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_CeilingJoist_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.Joist,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_CeilingJoist");

            et.SetEntityPropertyUsage(EntityTypeProperty.Angle, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestEndCutLength, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointSpan, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.EastEndCutLength, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.EndCutLength, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointWidth, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.DesignSpecification, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Repetitive, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingAngle, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingHeight, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingWidth, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.HeelHeightWestEnd, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.MidHeight, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingOverhang, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.LongestMemberOnly, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt174, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt201, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt211, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt262, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinStern, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt524, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt611, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt612, PropertySetting.Hidden);

            et.MemberOptions = CreateMemberOptionsForDefaultJoistGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Floor
            // Floor types start from the floor usage set, so the roof overrides used above do not
            // apply here.
            etpuUsages = CreatePropertyUsagesForDefaultFloorEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Floor_OriginalName"),
                EntityTypeUsageCategory.Floor,
                EntityTypeImageType.Floor,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_Floor");
            // Floor gets no property overrides. Every property keeps the value given by the floor
            // usage set.
            et.IsDefaultEntity = true;

            et.MemberOptions = CreateMemberOptionsForDefaultFloorGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Layin Gable
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // Layin Gable is drawn with the Block image, not the Gable image used by the Gable
            // type.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_LayinGable_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.Block,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_LayinGable");

            et.SetEntityPropertyUsage(EntityTypeProperty.Angle, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Sheeted, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelAngleEastEnd, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.Camber, PropertySetting.Hidden);
            // Analyze-as-group and loading conditions are hidden both here and on Gable.
            et.SetEntityPropertyUsage(EntityTypeProperty.AnalyzeAsGroup, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.LoadingConditions, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.MidHeight, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingOverhang, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.SecondaryWebEastAxisLine, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.FinishedEnds, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt174, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt201, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt211, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt262, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinStern, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt524, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt611, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt612, PropertySetting.Hidden);

            et.MemberOptions = CreateMemberOptionsForDefaultLayinGableGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region California
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_California_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.California,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_California");

            // California disables Plumbcut, while most other roof types set it to Default.
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestEndCutLength, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackEastEnd, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.Sheeted, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.EndCutLength, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledWestSide, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledEastSide, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelDepth, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.Stubbed, PropertySetting.Disabled);

            et.MemberOptions = CreateMemberOptionsForDefaultCaliforniaGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Attic
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Attic_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.Attic,
                etpuUsages, etmoMemberOptions);
            // Attic is the only type given a fixed ID before being added. Lookups of the attic
            // type by ID depend on this constant, while the other types keep whatever ID the
            // constructor assigns.
            et.ID = _preDefinedEntityTypeId_OriginalAttic;
            et.Name = ResourceHelper.GetString("DefinedTrussType_Attic");

            et.SetEntityPropertyUsage(EntityTypeProperty.Angle1, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle2, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordHangerAvailable, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordBearing, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSplice, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordCantilevEast, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordCantilevWest, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.FillAsIs, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Stubbed, PropertySetting.Default);
            // Admin design is disabled for Attic. Only the special types set it to Default.
            et.SetEntityPropertyUsage(EntityTypeProperty.AdminDesign, PropertySetting.Disabled);

            et.MemberOptions = CreateMemberOptionsForDefaultAtticGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Blocking
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Blocking_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.Blocking,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_Blocking");

            et.SetEntityPropertyUsage(EntityTypeProperty.Angle, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestEndCutLength, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointSpan, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordBearing, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.PanelSplice, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSplice, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordExtensionEastEnd, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledWestSide, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledEastSide, PropertySetting.Default);
            // Blocking is the only non-special type that sets bevel depth to Default. The others
            // that offer bevelled sides disable it.
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelDepth, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.LoadingConditions, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.HeelHeightWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.HeelHeightEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingOverhang, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.SecondaryWebEastAxisLine, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt174, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt201, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt211, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt262, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinStern, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt524, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt611, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt612, PropertySetting.Hidden);

            et.MemberOptions = CreateMemberOptionsForDefaultBlockingGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Gable
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Gable_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.Gable,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_Gable");

            // Gable disables both Angle and Plumbcut. It is the only roof type apart from Diagonal
            // Hip Girder that disables Angle.
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestEndCutLength, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.EastEndCutLength, PropertySetting.Disabled);
            et.SetEntityPropertyUsage(EntityTypeProperty.EndCutLength, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.Panels, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordCantilevEast, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordCantilevWest, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.AnalyzeAsGroup, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.LoadingConditions, PropertySetting.Hidden);
            et.SetEntityPropertyUsage(EntityTypeProperty.HeelHeightWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.HeelHeightEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.SecondaryWebEastAxisLine, PropertySetting.Default);
            // Stud spacing and lateral bracing are offered only on Gable and the special types.
            et.SetEntityPropertyUsage(EntityTypeProperty.StudSpacing, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.FinishedEnds, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.LateralBracing, PropertySetting.Default);

            et.MemberOptions = CreateMemberOptionsForDefaultGableGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Roof Special
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_RoofSpecial_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.CommonTruss,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_RoofSpecial");
            // The special flag marks the open-ended variant of a category. Roof Special sets
            // nearly every property to Default on top of the roof usage set.
            et.IsSpecialEntity = true;

            et.SetEntityPropertyUsage(EntityTypeProperty.Angle1, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle2, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordHangerAvailable, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordBearing, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.ActualWallHeightWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointHeight, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordBearing, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Sheeted, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.ActualWallHeightEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutAngleWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutAngleEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.PanelSplice, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSplice, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Overhang, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelAngleWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelAngleEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordCantilevEast, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordCantilevWest, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordExtensionWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordExtensionEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointWidth, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plies, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledWestSide, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledEastSide, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelDepth, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.DesignSpecification, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.FillAsIs, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Stubbed, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Skewed, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.HeelHeightWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.HeelHeightEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingOverhang, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.LongestMemberOnly, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordAxisLine, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordAxisLine, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestWebAxisLine, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.EastWebAxisLine, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.SecondaryWebWestAxisLine, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.SecondaryWebEastAxisLine, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.MasterDesign, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.InfillDesign, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.StudSpacing, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.AdminDesign, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.FinishedEnds, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.LateralBracing, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordDropStart, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordDropEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordRaiseStart, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordRaiseEnd, PropertySetting.Default);

            // Roof Special shares the common truss member option group rather than having its own.
            et.MemberOptions = CreateMemberOptionsForDefaultTrussGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Floor Special
            // Floor Special starts from the floor usage set like Floor, but enables almost every
            // property, including Angle and Panels, which roof types hide or disable.
            etpuUsages = CreatePropertyUsagesForDefaultFloorEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_FloorSpecial_OriginalName"),
                EntityTypeUsageCategory.Floor,
                EntityTypeImageType.Floor,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_FloorSpecial");
            et.IsSpecialEntity = true;

            et.SetEntityPropertyUsage(EntityTypeProperty.Angle, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle1, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle2, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordHangerAvailable, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestEndCutLength, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointHeight, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Sheeted, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutAngleWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutAngleEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Panels, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.PanelSplice, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSplice, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Overhang, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelAngleWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelAngleEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordExtensionWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordExtensionEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointWidth, PropertySetting.Default);
            // Strongback is set only on Floor Special. No other type here changes its usage.
            et.SetEntityPropertyUsage(EntityTypeProperty.Strongback, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledWestSide, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledEastSide, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelDepth, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.DesignSpecification, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.AnalyzeAsGroup, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.FillAsIs, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Stubbed, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.Skewed, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.HeelHeightWestEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.MidHeight, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.HeelHeightEastEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordAxisLine, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordAxisLine, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestWebAxisLine, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.EastWebAxisLine, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.SecondaryWebWestAxisLine, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.SecondaryWebEastAxisLine, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.MasterDesign, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.InfillDesign, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.StudSpacing, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.AdminDesign, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.LateralBracing, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordDropStart, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordDropEnd, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordRaiseStart, PropertySetting.Default);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordRaiseEnd, PropertySetting.Default);

            // Floor Special reuses the plain Floor member option group.
            et.MemberOptions = CreateMemberOptionsForDefaultFloorGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Wall Special
            // Wall Special is the only Wall category type. It comes from the wall usage set and
            // gets no overrides.
            etpuUsages = CreatePropertyUsagesForDefaultWallEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_WallSpecial_OriginalName"),
                EntityTypeUsageCategory.Wall,
                EntityTypeImageType.Wall,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_WallSpecial");
            et.IsSpecialEntity = true;
            // Wall Special is both special and default, since it is the sole type in its category.
            et.IsDefaultEntity = true;

            et.MemberOptions = CreateMemberOptionsForDefaultWallGroup();
            ettEntityTypes.Add(et);
            #endregion

            // The result is a new collection on each call. Nothing here caches it, so callers get
            // separate EntityType objects every time.
            return ettEntityTypes;
        }
    }
}
