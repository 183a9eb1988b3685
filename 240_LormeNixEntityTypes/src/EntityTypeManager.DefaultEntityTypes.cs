/*
 * Builds the built-in set of entity types through one private static method that constructs
 * eighteen EntityType objects and returns them in one EntityTypeCollection. Every region follows
 * the same sequence. It fetches a usage collection from a per-category helper and constructs the
 * entity from a resource string, a usage category and an image type. It then sets the display name
 * and any flags, overrides the usage of selected properties with Ignore or Exclude, and replaces
 * the member options with those from a per-group helper before appending the entity. The working
 * variables are shared by all regions, so each region assigns them again before use.
 */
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
            // The result collection that every region appends to. Entries are added in the order
            // the regions appear, so the returned collection holds Common at position zero and
            // Wall Special at position seventeen. A new collection is created on every call, so
            // callers never share one instance between calls.
            EntityTypeCollection ettEntityTypes = new EntityTypeCollection();

            // The working entity is reused by every region. It is reassigned by a constructor call
            // at the start of each region, so the flag, usage and member option calls in a region
            // always act on the entity that region just built, never on the previous one.
            EntityType et = null;
            // Holds the usage collection for the entity being built. It is reassigned from the
            // roof, floor or wall helper at the top of every region before the constructor
            // receives it, so no region reads a collection left over from an earlier one.
            EntityTypePropertyUsageCollection etpuUsages = null;
            // Holds the member option collection handed to the constructor. Each region assigns a
            // new empty collection here, and later assigns the MemberOptions property from a
            // per-group helper.
            EntityTypeMemberOptionCollection etmoMemberOptions = null;
            #endregion

            #region Common Truss
            // The roof helper is called once per roof region rather than reusing the previous
            // region's collection. Each entity type therefore starts from the result of its own
            // call before its overrides are applied.
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // The constructor receives the value of the _OriginalName resource key, the usage
            // category, the image type, the usage collection and the still empty member option
            // collection. The display name is assigned separately from a different resource key on
            // the next line, so the two strings can differ.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Common_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.StandardTruss,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_Common");
            // IsDefaultEntity is set on three entries: Common in the Roof category, Floor in the
            // Floor category and Wall Special in the Wall category. That gives one per usage
            // category used here. No other roof region sets it.
            et.IsDefaultEntity = true;
            // Common overrides five properties, all with Ignore: BottomChordHangerAvailable,
            // Plumbcut, Sheeted, Panels and FinishedEnds. Every other property keeps the setting
            // that the roof helper's collection supplied to the constructor.
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordHangerAvailable, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Sheeted, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Panels, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.FinishedEnds, PropertySetting.Ignore);

            // The member options are replaced after the usage overrides. The helper called here,
            // CreateMemberOptionsForDefaultTrussGroup, is also used by Roof Special, so those two
            // entries receive options from the same helper.
            et.MemberOptions = CreateMemberOptionsForDefaultTrussGroup();
            // Common is appended first, which puts it at index zero of the returned collection.
            ettEntityTypes.Add(et);
            #endregion

            #region Girder
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // Girder uses the GirderStandardTruss image and sets neither IsDefaultEntity nor
            // IsSpecialEntity, so both flags keep whatever the constructor gives them.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Girder_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.GirderStandardTruss,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_Girder");

            // Girder makes eight overrides. They are the same five Ignore settings as Common, plus
            // BevelledWestSide and BevelledEastSide set to Ignore and BevelDepth set to Exclude.
            // That gives seven Ignore and one Exclude in all.
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordHangerAvailable, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Sheeted, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Panels, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledWestSide, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledEastSide, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelDepth, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.FinishedEnds, PropertySetting.Ignore);

            // Girder options come from their own group helper rather than the truss group used by
            // Common.
            et.MemberOptions = CreateMemberOptionsForDefaultGirderGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Diagonal Hip Girder
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // Diagonal Hip Girder is the only entry built with the GirderHalfTruss image type.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_DiagonalHipGirder_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.GirderHalfTruss,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_DiagonalHipGirder");

            // Diagonal Hip Girder makes thirteen overrides: eight Exclude (Angle,
            // WestEndCutLength, Panels, PointToPointWidth, BevelledWestSide, BevelDepth,
            // AnalyzeAsGroup and FillAsIs) and five Ignore. Panels is Excluded here although
            // Common and Girder set it to Ignore.
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordHangerAvailable, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestEndCutLength, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.Sheeted, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Panels, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointWidth, PropertySetting.Exclude);
            // The two bevel sides are treated differently here: BevelledWestSide is Excluded while
            // BevelledEastSide on the next line is Ignored. Girder and Corner Rafter set both
            // sides to Ignore.
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledWestSide, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledEastSide, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelDepth, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.AnalyzeAsGroup, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.FillAsIs, PropertySetting.Exclude);

            // The diagonal hip girder helper supplies the final member options, replacing the
            // empty collection passed to the constructor.
            et.MemberOptions = CreateMemberOptionsForDefaultDiagonalHipGirderGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Valley
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // Valley uses the Valley image type, which California also uses. The image type alone
            // therefore does not single out one entity type.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Valley_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.Valley,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_Valley");

            // Valley makes twenty-two overrides. Only three are Exclude (PanelSplice,
            // BevelAngleWestEnd and FinishedEnds) and the other nineteen are Ignore, including
            // both Angle1 and Angle2.
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle1, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle2, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordHangerAvailable, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordBearing, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordBearing, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Panels, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PanelSplice, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelAngleWestEnd, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.Camber, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.FillAsIs, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.FinishedEnds, PropertySetting.Exclude);
            // The eight purlin properties, PurlinAt174 through PurlinAt612 with PurlinStern among
            // them, are set to Ignore as a block. The same block appears in six regions: Valley,
            // Rafter, Corner Rafter, Joist, Layin Gable and Blocking.
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt174, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt201, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt211, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt262, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinStern, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt524, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt611, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt612, PropertySetting.Ignore);

            // Valley member options come from their own group helper.
            et.MemberOptions = CreateMemberOptionsForDefaultValleyGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Jack
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // Jack is the only entry built with the OpenJack image type.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Jack_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.OpenJack,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_Jack");

            // Jack makes eleven overrides. Four are Exclude (WestEndCutLength, Panels,
            // PointToPointWidth and AnalyzeAsGroup) and seven are Ignore. Unlike most roof
            // regions, Jack also Ignores Repetitive and DesignSpecification.
            et.SetEntityPropertyUsage(EntityTypeProperty.WestEndCutLength, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.Sheeted, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.EndCutLength, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Panels, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointWidth, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.DesignSpecification, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.AnalyzeAsGroup, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.FillAsIs, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Repetitive, PropertySetting.Ignore);

            // Jack member options come from their own group helper, assigned last before the
            // entity is appended.
            et.MemberOptions = CreateMemberOptionsForDefaultJackGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Piggyback
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // Piggyback uses the StandardTruss image, the same as Common and Roof Special, so
            // those three entries share one image type.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Piggyback_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.StandardTruss,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_Piggyback");

            // Piggyback makes seventeen overrides. Only CutAngleEastEnd and Overhang are Exclude,
            // and the other fifteen are Ignore, including PointToPointHeight and both Cutback
            // ends.
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle1, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle2, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordHangerAvailable, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordBearing, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointHeight, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordBearing, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Sheeted, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutAngleEastEnd, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.Panels, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Overhang, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.Camber, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.FillAsIs, PropertySetting.Ignore);

            // Piggyback member options come from their own group helper rather than the truss
            // group used by Common.
            et.MemberOptions = CreateMemberOptionsForDefaultPiggybackGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Rafter
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // Rafter uses the RoofRafter image type, which Corner Rafter shares.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Rafter_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.RoofRafter,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_Rafter");

            // Rafter makes twenty-three overrides. Six are Exclude: WestEndCutLength,
            // EndCutLength, PointToPointWidth, AnalyzeAsGroup, Repetitive and LongestMemberOnly.
            // Seventeen are Ignore: Angle, TopChordSetbackWestEnd, EastEndCutLength,
            // DesignSpecification, FillAsIs, four ceiling properties and the eight purlin
            // properties.
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestEndCutLength, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.EastEndCutLength, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.EndCutLength, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointWidth, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.DesignSpecification, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.AnalyzeAsGroup, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.FillAsIs, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Repetitive, PropertySetting.Exclude);
            // The four ceiling properties, CeilingAngle, CeilingHeight, CeilingWidth and
            // CeilingOverhang, are Ignored together here, in Corner Rafter, and in Joist, where
            // HeelHeightWestEnd and MidHeight sit between them.
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingAngle, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingHeight, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingWidth, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingOverhang, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.LongestMemberOnly, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt174, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt201, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt211, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt262, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinStern, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt524, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt611, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt612, PropertySetting.Ignore);

            et.MemberOptions = CreateMemberOptionsForDefaultRafterGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Corner Rafter
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // Corner Rafter passes the same kinds of arguments in the same order as the other
            // regions, with the category and image type on one line. It shares the RoofRafter
            // image with Rafter.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_CornerRafter_OriginalName"),
            EntityTypeUsageCategory.Roof, EntityTypeImageType.RoofRafter,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_CornerRafter");

            // Corner Rafter makes twenty-seven overrides: nine Exclude and eighteen Ignore.
            // Compared with Rafter it adds Panels and BevelDepth as Exclude and both bevelled
            // sides as Ignore. The remaining entries match Rafter except FillAsIs.
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestEndCutLength, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.EastEndCutLength, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.EndCutLength, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.Panels, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointWidth, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledWestSide, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledEastSide, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelDepth, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.DesignSpecification, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.AnalyzeAsGroup, PropertySetting.Exclude);
            // FillAsIs is Exclude here, while Rafter sets it to Ignore. This is the one property
            // the two rafter regions both set but to different values.
            et.SetEntityPropertyUsage(EntityTypeProperty.FillAsIs, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.Repetitive, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingAngle, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingHeight, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingWidth, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingOverhang, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.LongestMemberOnly, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt174, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt201, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt211, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt262, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinStern, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt524, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt611, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt612, PropertySetting.Ignore);

            // Corner Rafter member options come from a helper separate from Rafter's, even though
            // the two share an image type.
            et.MemberOptions = CreateMemberOptionsForDefaultCornerRafterGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Joist
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // The region is labelled Joist, but its resource keys use CeilingJoist. The entity is
            // created in the Roof category with the CeilingJoist image.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_CeilingJoist_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.CeilingJoist,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_CeilingJoist");

            // Joist makes twenty-three overrides. Four are Exclude (EastEndCutLength,
            // PointToPointWidth, MidHeight and LongestMemberOnly) and nineteen are Ignore.
            // WestEndCutLength is Ignored here, whereas Rafter and Corner Rafter Exclude it.
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestEndCutLength, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointSpan, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.EastEndCutLength, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.EndCutLength, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointWidth, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.DesignSpecification, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Repetitive, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingAngle, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingHeight, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingWidth, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.HeelHeightWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.MidHeight, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingOverhang, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.LongestMemberOnly, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt174, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt201, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt211, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt262, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinStern, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt524, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt611, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt612, PropertySetting.Ignore);

            // Joist member options come from their own group helper.
            et.MemberOptions = CreateMemberOptionsForDefaultJoistGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Floor
            // Floor is the first region to use the floor usage helper instead of the roof one.
            // Floor Special also uses it.
            etpuUsages = CreatePropertyUsagesForDefaultFloorEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Floor_OriginalName"),
                EntityTypeUsageCategory.Floor,
                EntityTypeImageType.FloorTruss,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_Floor");
            // Floor is the default entry for the Floor category. It makes no usage overrides at
            // all, so its usages are exactly what the floor helper produced.
            et.IsDefaultEntity = true;

            // The floor group helper is shared with Floor Special, so both floor entries get their
            // options from the same helper.
            et.MemberOptions = CreateMemberOptionsForDefaultFloorGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Layin Gable
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // Layin Gable is the only entry built with the LayinGable image type.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_LayinGable_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.LayinGable,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_LayinGable");

            // Layin Gable makes twenty overrides, and only BevelAngleEastEnd is Exclude. The other
            // nineteen Ignore entries include LoadingConditions, MidHeight and the eight purlin
            // properties.
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Sheeted, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelAngleEastEnd, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.Camber, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.AnalyzeAsGroup, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.LoadingConditions, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.MidHeight, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingOverhang, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.SecondaryWebEastAxisLine, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.FinishedEnds, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt174, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt201, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt211, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt262, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinStern, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt524, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt611, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt612, PropertySetting.Ignore);

            // Layin Gable member options come from their own group helper.
            et.MemberOptions = CreateMemberOptionsForDefaultLayinGableGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region California
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // California reuses the Valley image type but has its own usage overrides and member
            // option helper.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_California_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.Valley,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_California");

            // California makes eleven overrides. Four are Exclude (Plumbcut,
            // TopChordSetbackEastEnd, BevelDepth and Stubbed) and seven are Ignore. Plumbcut is
            // Excluded here and in Gable, while Common, Girder, Valley, Piggyback, Attic and Layin
            // Gable Ignore it.
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestEndCutLength, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackEastEnd, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.Sheeted, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.EndCutLength, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledWestSide, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledEastSide, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelDepth, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.Stubbed, PropertySetting.Exclude);

            // California member options come from their own group helper.
            et.MemberOptions = CreateMemberOptionsForDefaultCaliforniaGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Attic
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Attic_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.StandardAttic,
                etpuUsages, etmoMemberOptions);
            // Attic is the only region that assigns ID explicitly, taking it from the
            // _preDefinedEntityTypeId_OriginalAttic field. Every other entry keeps whatever ID the
            // constructor gives it.
            et.ID = _preDefinedEntityTypeId_OriginalAttic;
            et.Name = ResourceHelper.GetString("DefinedTrussType_Attic");

            // Attic makes thirteen overrides. Only AdminDesign is Exclude, and the other twelve
            // are Ignore, including both bottom chord cantilever ends, TopChordSplice and Stubbed.
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle1, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle2, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordHangerAvailable, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordBearing, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSplice, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordCantilevEast, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordCantilevWest, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.FillAsIs, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Stubbed, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.AdminDesign, PropertySetting.Exclude);

            // Attic member options come from their own group helper.
            et.MemberOptions = CreateMemberOptionsForDefaultAtticGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Blocking
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // Blocking is the only entry built with the ParallelChordTruss image type.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Blocking_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.ParallelChordTruss,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_Blocking");

            // Blocking makes twenty-four overrides. Only TopChordExtensionEastEnd is Exclude, and
            // the other twenty-three are Ignore, including both heel heights, all three bevel
            // properties and the eight purlin properties.
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestEndCutLength, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointSpan, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordBearing, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PanelSplice, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSplice, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordExtensionEastEnd, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledWestSide, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledEastSide, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelDepth, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.LoadingConditions, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.HeelHeightWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.HeelHeightEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingOverhang, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.SecondaryWebEastAxisLine, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt174, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt201, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt211, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt262, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinStern, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt524, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt611, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PurlinAt612, PropertySetting.Ignore);

            // Blocking member options come from their own group helper.
            et.MemberOptions = CreateMemberOptionsForDefaultBlockingGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Gable
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // Gable is the only entry built with the GableLadder image type.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_Gable_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.GableLadder,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_Gable");

            // Gable makes sixteen overrides. Three are Exclude (Angle, Plumbcut and
            // EastEndCutLength) and thirteen are Ignore, including StudSpacing and LateralBracing,
            // which apart from Gable only the two roof and floor special entries Ignore.
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestEndCutLength, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.EastEndCutLength, PropertySetting.Exclude);
            et.SetEntityPropertyUsage(EntityTypeProperty.EndCutLength, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Panels, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordCantilevEast, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordCantilevWest, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.AnalyzeAsGroup, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.LoadingConditions, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.HeelHeightWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.HeelHeightEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.SecondaryWebEastAxisLine, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.StudSpacing, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.FinishedEnds, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.LateralBracing, PropertySetting.Ignore);

            // Gable member options come from their own group helper.
            et.MemberOptions = CreateMemberOptionsForDefaultGableGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Roof Special
            etpuUsages = CreatePropertyUsagesForDefaultRoofEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            // Roof Special is built in the Roof category with the StandardTruss image, the same
            // image as Common and Piggyback.
            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_RoofSpecial_OriginalName"),
                EntityTypeUsageCategory.Roof,
                EntityTypeImageType.StandardTruss,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_RoofSpecial");
            // IsSpecialEntity is set only on the last three entries: Roof Special, Floor Special
            // and Wall Special.
            et.IsSpecialEntity = true;

            // Roof Special makes fifty-four overrides, every one of them Ignore. That is the
            // longest list in the method and contains no Exclude. Any roof property not listed
            // keeps the roof helper's setting.
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle1, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle2, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordHangerAvailable, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordBearing, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.ActualWallHeightWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointHeight, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordBearing, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Sheeted, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.ActualWallHeightEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutAngleWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutAngleEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PanelSplice, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSplice, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Overhang, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelAngleWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelAngleEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordCantilevEast, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordCantilevWest, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordExtensionWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordExtensionEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointWidth, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plies, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledWestSide, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledEastSide, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelDepth, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.DesignSpecification, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.FillAsIs, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Stubbed, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Skewed, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.HeelHeightWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.HeelHeightEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CeilingOverhang, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.LongestMemberOnly, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordAxisLine, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordAxisLine, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestWebAxisLine, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.EastWebAxisLine, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.SecondaryWebWestAxisLine, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.SecondaryWebEastAxisLine, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.MasterDesign, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.InfillDesign, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.StudSpacing, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.AdminDesign, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.FinishedEnds, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.LateralBracing, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordDropStart, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordDropEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordRaiseStart, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordRaiseEnd, PropertySetting.Ignore);

            // Roof Special takes its member options from the same truss group helper as Common.
            et.MemberOptions = CreateMemberOptionsForDefaultTrussGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Floor Special
            // Floor Special starts from the floor usage helper, like Floor, and then applies its
            // own overrides.
            etpuUsages = CreatePropertyUsagesForDefaultFloorEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_FloorSpecial_OriginalName"),
                EntityTypeUsageCategory.Floor,
                EntityTypeImageType.FloorTruss,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_FloorSpecial");
            // Floor Special is flagged special but not default, leaving Floor as the default entry
            // in the Floor category.
            et.IsSpecialEntity = true;

            // Floor Special makes fifty overrides, all Ignore. Unlike Roof Special it also Ignores
            // Angle, WestEndCutLength, Panels, Strongback, AnalyzeAsGroup and MidHeight. It does
            // not list the bottom chord cantilevers, Plies or CeilingOverhang.
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle1, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Angle2, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordHangerAvailable, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Plumbcut, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestEndCutLength, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSetbackEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointHeight, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Sheeted, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutbackEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutAngleWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.CutAngleEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Panels, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PanelSplice, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordSplice, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Overhang, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelAngleWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelAngleEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordExtensionWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordExtensionEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.PointToPointWidth, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Strongback, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledWestSide, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelledEastSide, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BevelDepth, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.DesignSpecification, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.AnalyzeAsGroup, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.FillAsIs, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Stubbed, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.Skewed, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.HeelHeightWestEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.MidHeight, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.HeelHeightEastEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordAxisLine, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordAxisLine, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.WestWebAxisLine, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.EastWebAxisLine, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.SecondaryWebWestAxisLine, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.SecondaryWebEastAxisLine, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.MasterDesign, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.InfillDesign, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.StudSpacing, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.AdminDesign, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.LateralBracing, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordDropStart, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.TopChordDropEnd, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordRaiseStart, PropertySetting.Ignore);
            et.SetEntityPropertyUsage(EntityTypeProperty.BottomChordRaiseEnd, PropertySetting.Ignore);

            // Floor Special takes its member options from the floor group helper, the same one
            // Floor uses.
            et.MemberOptions = CreateMemberOptionsForDefaultFloorGroup();
            ettEntityTypes.Add(et);
            #endregion

            #region Wall Special
            // Wall Special is the only region that uses the wall usage helper and the Wall
            // category.
            etpuUsages = CreatePropertyUsagesForDefaultWallEntityType();
            etmoMemberOptions = new EntityTypeMemberOptionCollection();

            et = new EntityType(
                ResourceHelper.GetString("DefinedTrussType_WallSpecial_OriginalName"),
                EntityTypeUsageCategory.Wall,
                EntityTypeImageType.StandardWoodWall,
                etpuUsages, etmoMemberOptions);
            et.Name = ResourceHelper.GetString("DefinedTrussType_WallSpecial");
            // Wall Special is the only entry with both flags set, making it the special entry and
            // the default entry of the Wall category. It makes no usage overrides, so its usages
            // come entirely from the wall helper.
            et.IsSpecialEntity = true;
            et.IsDefaultEntity = true;

            // The wall group helper is used only here.
            et.MemberOptions = CreateMemberOptionsForDefaultWallGroup();
            ettEntityTypes.Add(et);
            #endregion

            // Returns the collection holding all eighteen entries in insertion order, from Common
            // through Wall Special. Each entry is built fresh on this call and has its final
            // member options already assigned.
            return ettEntityTypes;
        }
    }
}
