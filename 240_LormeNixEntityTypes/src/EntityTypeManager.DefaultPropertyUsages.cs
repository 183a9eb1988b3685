/*
 * Builds the default configuration data that EntityTypeManager starts from, as five static factory
 * methods. Three of them return property-usage collections for roof, floor and wall entity types,
 * and every entry in those three pairs a property with PropertySetting.Ignore, so the lists differ
 * only in which properties they name. The other two return member-option collections for a truss
 * group and an attic group, built by repeated AddMember calls that follow one positional pattern.
 * No method touches instance fields, and each one constructs a new collection on every call, so
 * the methods need no call order and share no state.
 */
using LormeNix.EntityType.UI.Interfaces;
using LormeNix;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using System.Drawing;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.EntityType.BusinessEntities.MachineControl;
using LormeNix.Foundation.QuantityTypes;
using LormeNix.Plugins.Interfaces;
using LormeNix.Geometry.Objects;
using LormeNix.Infrastructure.Interface;
using LormeNix.Common.BusinessEntities;
using LormeNix.Geometry.Utilities;
using LormeNix.Services.Interfaces;
using System.Windows.Forms;
using LormeNix.EntityTypes.Utility;

namespace LormeNix.EntityTypes
{
    public partial class EntityTypeManager : IEntityTypeManager
    {
        /// <summary>
        /// Returns the roof default: 82 usages, each set to PropertySetting.Ignore. Its first 70
        /// entries match the floor list entry for entry, in the same order. The last 12 are also
        /// the same except for eight that only the roof list has: MemberTagAtCut, TagPosition,
        /// MachineCategoryName, MachinePropertyCategoryName, CombinedWebNailSpacingInfo,
        /// ExpandedWebNailSpacingInfo, MemberSpliceBlockConnectors and
        /// UserDefinedWebNailSpacingInfo. A property added to both lists has to be typed into each
        /// one; neither list is derived from the other.
        /// </summary>
        private static EntityTypePropertyUsageCollection
            CreatePropertyUsagesForDefaultRoofEntityType()
        {
            // The collection initializer calls the collection's Add once per entry, in the order
            // written, from ID down to DisplayOnlyBinaryWeightWithSplices. Each entry is a newly
            // constructed EntityTypePropertyUsage inside a new collection, so a caller that edits
            // the returned list or its items does not change what the next call returns.
            return new EntityTypePropertyUsageCollection()
                {
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ID, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.SortedOrder, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberSortOrder,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Name, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ExportName,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Spacing,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Pitch,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Slope,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.TailPitchBreak,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.SymmetryType,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberCount,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectorCount,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.BinaryWeight,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.JobNumber,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ManualNumber,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.TrussNumber,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.UsedInShoeLine,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.SkipShoeLine,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectorBevelCode,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectorBevelType,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.TrussOffset,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.UnitOfMeasure,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Length,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Width,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MaterialTypeName,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Location,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Grade,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberName,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberLength,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberArea,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberAngle,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberBinaryWeight,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberProducibility,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberProducibilityType,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberColor,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberMaterialName,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberGradeName,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberShortWeb,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberPointType,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberCenterlineType,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberConnectable,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberType,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberDeliverability,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberFrameType,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberAveragedTruss,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberVirtual,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberPhysicalLengthOverride,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Hanger,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LumberSourceCode,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LumberSourceLevel,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LumberChordType,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DesignNumberOfSpans,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DesignWidth, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DesignHeight,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.CantileverLeft,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.CantileverLeftHorizontal,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.CantileverRight,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.CantileverRightHorizontal,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LateralBracing,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.SupportingSpans,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberDontCap,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberDontFrame,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectionPlates,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.RightWoodMemberDontCut, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LeftWoodMemberDontCut,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.RightPlateMemberDontCut,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LeftPlateMemberDontCut,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.BevelType, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Color, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberTagSideLine,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberTagAtCut, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.TagPosition,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MachineCategoryName,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MachinePropertyCategoryName,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.CombinedWebNailSpacingInfo,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ExpandedWebNailSpacingInfo,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberSpliceBlockConnectors,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.UserDefinedWebNailSpacingInfo,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectorFastenerQuantities,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.JobNailSpacingTemplateNames, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DisplayOnlyBinaryWeight,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DisplayOnlyBinaryWeightWithSplices,
                        PropertySetting.Ignore)
                };
        }
        
        /// <summary>
        /// Returns the floor default: 74 usages, all PropertySetting.Ignore. It is the roof list
        /// without the eight tag, machine-category, web-nail-spacing and splice-block entries that
        /// sit between MemberTagSideLine and ConnectorFastenerQuantities. For example, 82 roof
        /// entries minus those 8 gives the 74 here, and MemberTagSideLine is followed directly by
        /// ConnectorFastenerQuantities.
        /// </summary>
        private static EntityTypePropertyUsageCollection
            CreatePropertyUsagesForDefaultFloorEntityType()
        {
            // The entries are passed to Add in the order written. Every value is freshly
            // constructed, so two calls return independent collections with equal contents.
            return new EntityTypePropertyUsageCollection()
                {
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ID, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.SortedOrder, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberSortOrder,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Name, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ExportName,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Spacing,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Pitch,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Slope,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.TailPitchBreak,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.SymmetryType,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberCount,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectorCount,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.BinaryWeight,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.JobNumber,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ManualNumber,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.TrussNumber,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.UsedInShoeLine,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.SkipShoeLine,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectorBevelCode,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectorBevelType,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.TrussOffset,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.UnitOfMeasure,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Length,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Width,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MaterialTypeName,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Location,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Grade,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberName,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberLength,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberArea,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberAngle,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberBinaryWeight,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberProducibility,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberProducibilityType,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberColor,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberMaterialName,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberGradeName,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberShortWeb,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberPointType,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberCenterlineType,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberConnectable,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberType,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberDeliverability,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberFrameType,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberAveragedTruss,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberVirtual,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberPhysicalLengthOverride,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Hanger,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LumberSourceCode,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LumberSourceLevel,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LumberChordType,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DesignNumberOfSpans,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DesignWidth, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DesignHeight,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.CantileverLeft,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.CantileverLeftHorizontal,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.CantileverRight,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.CantileverRightHorizontal,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LateralBracing,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.SupportingSpans,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberDontCap,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberDontFrame,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectionPlates,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.RightWoodMemberDontCut, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LeftWoodMemberDontCut,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.RightPlateMemberDontCut,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LeftPlateMemberDontCut,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.BevelType, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Color, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberTagSideLine,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectorFastenerQuantities,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.JobNailSpacingTemplateNames, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DisplayOnlyBinaryWeight,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DisplayOnlyBinaryWeightWithSplices,
                        PropertySetting.Ignore)
                };
        }
        
        /// <summary>
        /// Returns the wall default, which is much shorter than the roof and floor lists: ten
        /// usages, each with PropertySetting.Ignore. Only ID, SortedOrder and MemberSortOrder also
        /// appear in the roof and floor lists. The other seven (MemberCapDistance,
        /// IsDefaultHomeFloor, TopOfSubfloorOffset, PlateGauge, PlateSize, PlateOrientation and
        /// PlateOffset) appear in neither of them.
        /// </summary>
        private static EntityTypePropertyUsageCollection CreatePropertyUsagesForDefaultWallEntityType()
        {
            // The initializer adds the ten entries in written order, starting with the three
            // shared ordering and identity properties and then the seven wall-only ones. A new
            // collection is built on each call, as in the roof and floor builders.
            return new EntityTypePropertyUsageCollection()
                {
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ID, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.SortedOrder, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberSortOrder,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberCapDistance, 
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.IsDefaultHomeFloor,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.TopOfSubfloorOffset,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.PlateGauge,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.PlateSize,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.PlateOrientation,
                        PropertySetting.Ignore),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.PlateOffset,
                        PropertySetting.Ignore)
                };
        }
        
        /// <summary>
        /// Returns the truss group's member options as 23 EntityTypeMemberOption entries, appended
        /// one AddMember call at a time. Each call passes, in order: the member, a label fetched
        /// through ResourceHelper.GetString, a boolean, a second EntityTypeMember, a third
        /// EntityTypeMember, a MaterialCompatibilityCodes value, a MemberTypeImageType, and a
        /// fourth EntityTypeMember. The first 15 calls pass true and the last 8 pass false, so all
        /// true entries come before all false ones. The attic builder below repeats this layout
        /// with a few substitutions.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultTrussGroup()
        {
			// OR-ing a flag with itself leaves it unchanged, so compatibility evaluates to
			// MaterialCompatibilityCodes.None. Every entry from BottomChord onward receives this
			// local in its sixth position. Changing it here changes all of those entries at once,
			// but it does not change the first entry.
			MaterialCompatibilityCodes compatibility = MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None;

            // A new collection is created on each call and filled by AddMember, so the order of
            // the calls below is the order in which entries are appended.
            EntityTypeMemberOptionCollection memberOptions = new EntityTypeMemberOptionCollection();
            // The first entry is the only one in this method whose fifth argument is
            // EntityTypeMember.None rather than TopChord. It also passes
            // MaterialCompatibilityCodes.None literally instead of the compatibility local, so it
            // keeps None even if that local is edited.
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), true, EntityTypeMember.TopChord, EntityTypeMember.None, MaterialCompatibilityCodes.None, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
            // From here on the fifth argument is always TopChord and the sixth is the
            // compatibility local. BottomChord's fourth argument is itself and its last argument
            // is TopChord, not BottomChord.
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_BottomChord"), true, EntityTypeMember.BottomChord, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
			// The true Web entry. Its image type is Web and its last argument is TopChord, which
			// differs from the four false Web entries further down, three of which end with Web.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), true, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Web, EntityTypeMember.TopChord));
			// GableStud uses the VertWeb image, and its last argument is Web rather than TopChord.
			// The same pairing appears on FillerWeb below.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.GableStud, ResourceHelper.GetString("DefinedTrussTypeMemberType_GableStud"), true, EntityTypeMember.GableStud, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
			// Block and SpliceBlock both use the Block image and end with Web; they differ only in
			// the member, the label key and the fourth argument.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Block, ResourceHelper.GetString("DefinedTrussTypeMemberType_Block"), true, EntityTypeMember.Block, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Block, EntityTypeMember.Web));
			// Same argument shape as the Block entry above, with SpliceBlock in the first and
			// fourth positions.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.SpliceBlock, ResourceHelper.GetString("DefinedTrussTypeMemberType_SpliceBlock"), true, EntityTypeMember.SpliceBlock, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Block, EntityTypeMember.Web));
			// FillerChord follows the chord pattern: Chord image and TopChord as the last
			// argument, like TopChord and BottomChord.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerChord"), true, EntityTypeMember.FillerChord, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
			// FillerWeb uses VertWeb and ends with Web, the same shape as GableStud.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerWeb"), true, EntityTypeMember.FillerWeb, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
			// TurboWeb is the only entry in this method with the TurboWeb image type; its last
			// argument is Web.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TurboWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_TurboWeb"), true, EntityTypeMember.TurboWeb, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.TurboWeb, EntityTypeMember.Web));
			// The label key for LeftReinforcingMember is DefinedTrussTypeMemberType_LeftSliderEV,
			// so the resource key and the member name do not match. Editing one does not require
			// editing the other, but a search on either name alone will miss the pair.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftReinforcingMember, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftSliderEV"), true, EntityTypeMember.LeftReinforcingMember,  EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Web, EntityTypeMember.TopChord));
			// Mirror of the left entry: RightReinforcingMember with the RightSliderEV label key,
			// the Web image and TopChord last.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightReinforcingMember, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightSliderEV"), true, EntityTypeMember.RightReinforcingMember,  EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Web, EntityTypeMember.TopChord));
			// LeftWedge and RightWedge are the only entries in this method that use the Wedge
			// image type.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftWedge, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftWedge"), true, EntityTypeMember.LeftWedge,  EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Wedge, EntityTypeMember.TopChord));
			// Mirror of LeftWedge, with RightWedge in the first and fourth positions.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightWedge, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightWedge"), true, EntityTypeMember.RightWedge,  EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Wedge, EntityTypeMember.TopChord));
			// TailBearingTopChord follows the chord pattern, with the Chord image and TopChord
			// last.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingTopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingTopChord"), true, EntityTypeMember.TailBearingTopChord, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
			// The only entry in this method whose last argument is BottomChord. Every other entry
			// ends with TopChord or Web, including the BottomChord entry itself. This is the final
			// entry passed true.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingBottomChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingBottomChord"), true, EntityTypeMember.TailBearingBottomChord, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Chord, EntityTypeMember.BottomChord));
			// The first entry passed false. Here HorizontalTopChord has TopChord as its fourth
			// argument, whereas the attic builder passes it as true with HorizontalTopChord in
			// that position.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.HorizontalTopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_HorizontalTopChord"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
			// TopChord is added a second time, now with false. Unlike the first TopChord entry, it
			// also has TopChord in the fifth position and uses the compatibility local.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
			// First of four false Web entries, distinguished only by image type (Web or VertWeb)
			// and last argument (Web or TopChord).
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Web, EntityTypeMember.Web));
			// Second false Web entry, differing from the one above only by the VertWeb image type.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
			// Passes the same arguments as the first false Web entry two lines above. Both calls
			// are made, so removing one changes how many times AddMember is called.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Web, EntityTypeMember.Web));
			// Fourth false Web entry. Its last argument is TopChord, which gives it the same
			// argument shape as the true Web entry apart from the boolean and the fifth argument.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Web, EntityTypeMember.TopChord));
			// The BearingBlock label key is DefinedTrussTypeMemberType_BrgBlock. The entry uses
			// the Block image and ends with Web, like the true Block and SpliceBlock entries.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.BearingBlock, ResourceHelper.GetString("DefinedTrussTypeMemberType_BrgBlock"), false, EntityTypeMember.BearingBlock, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Block, EntityTypeMember.Web));
            // Parapet takes its label from a different resource key family than the other entries,
            // and it has no picture (MemberTypeImageType.Parapet).
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Parapet, ResourceHelper.GetString("EntityTypeMember_Parapet"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Parapet, EntityTypeMember.TopChord));

			// Returns the filled collection after 23 AddMember calls. A new collection is built on
			// each call, and the labels are fetched from ResourceHelper again each time.
			return memberOptions;
        }

        /// <summary>
        /// Returns the attic group's member options: 26 entries in the same positional layout as
        /// the truss builder, with 18 passed true and 8 passed false. Compared with the truss list,
        /// it adds true entries for CollarTie and WallMember. It also turns HorizontalTopChord into
        /// a true entry mapped to itself, and it uses CeilingChord as the first false entry instead
        /// of HorizontalTopChord. The remaining entries match the truss list argument for argument,
        /// so a change meant for both groups has to be made in both methods.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultAtticGroup()
        {
			// Evaluates to MaterialCompatibilityCodes.None, as in the truss builder. It is used
			// for every entry except the first, which passes None literally.
			MaterialCompatibilityCodes compatibility = MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None | MaterialCompatibilityCodes.None;

            // New collection per call. Entries are appended in the order of the AddMember calls
            // below.
            EntityTypeMemberOptionCollection memberOptions = new EntityTypeMemberOptionCollection();
			// Same first entry as the truss builder: EntityTypeMember.None in the fifth position
			// and a literal None compatibility rather than the local.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), true, EntityTypeMember.TopChord, EntityTypeMember.None, MaterialCompatibilityCodes.None, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_BottomChord"), true, EntityTypeMember.BottomChord, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), true, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Web, EntityTypeMember.TopChord));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.GableStud, ResourceHelper.GetString("DefinedTrussTypeMemberType_GableStud"), true, EntityTypeMember.GableStud, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Block, ResourceHelper.GetString("DefinedTrussTypeMemberType_Block"), true, EntityTypeMember.Block, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Block, EntityTypeMember.Web));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.SpliceBlock, ResourceHelper.GetString("DefinedTrussTypeMemberType_SpliceBlock"), true, EntityTypeMember.SpliceBlock, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Block, EntityTypeMember.Web));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerChord"), true, EntityTypeMember.FillerChord, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerWeb"), true, EntityTypeMember.FillerWeb, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TurboWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_TurboWeb"), true, EntityTypeMember.TurboWeb, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.TurboWeb, EntityTypeMember.Web));
			// An attic-only entry that the truss list does not have. CollarTie uses the Chord
			// image but ends with Web, which makes it the only Chord-image entry here whose last
			// argument is not TopChord or BottomChord.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.CollarTie, ResourceHelper.GetString("DefinedTrussTypeMemberType_CollarTie"), true, EntityTypeMember.CollarTie, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Chord, EntityTypeMember.Web));
			// An attic-only entry. WallMember uses the label key DefinedTrussTypeMemberType_Wall,
			// the VertWeb image and Web last, the same shape as GableStud and FillerWeb.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.WallMember, ResourceHelper.GetString("DefinedTrussTypeMemberType_Wall"), true, EntityTypeMember.WallMember, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftReinforcingMember, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftSliderEV"), true, EntityTypeMember.LeftReinforcingMember,  EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Web, EntityTypeMember.TopChord));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightReinforcingMember, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightSliderEV"), true, EntityTypeMember.RightReinforcingMember,  EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Web, EntityTypeMember.TopChord));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftWedge, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftWedge"), true, EntityTypeMember.LeftWedge,  EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Wedge, EntityTypeMember.TopChord));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightWedge, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightWedge"), true, EntityTypeMember.RightWedge,  EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Wedge, EntityTypeMember.TopChord));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingTopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingTopChord"), true, EntityTypeMember.TailBearingTopChord, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
			// As in the truss builder, TailBearingBottomChord is the only entry ending with
			// BottomChord.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingBottomChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingBottomChord"), true, EntityTypeMember.TailBearingBottomChord, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Chord, EntityTypeMember.BottomChord));
			// Unlike in the truss builder, HorizontalTopChord is passed true here and maps to
			// itself in the fourth position. It is the last true entry, which brings the true
			// count to 18.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.HorizontalTopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_HorizontalTopChord"), true, EntityTypeMember.HorizontalTopChord, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
			// The first false entry. CeilingChord has CollarTie as its fourth argument, so it
			// points at the attic-only CollarTie member. It takes the position that the false
			// HorizontalTopChord entry holds in the truss list.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.CeilingChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_CeilingChord"), false, EntityTypeMember.CollarTie, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
			// Second TopChord entry, passed false, identical to its truss counterpart.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Chord, EntityTypeMember.TopChord));
			// The four false Web entries repeat the truss builder's set exactly, including the
			// pair with identical arguments at this line and two lines below.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Web, EntityTypeMember.Web));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.VertWeb, EntityTypeMember.Web));
			// Same arguments as the false Web entry two lines above. Both calls are made.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Web, EntityTypeMember.Web));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.Web, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Web, EntityTypeMember.TopChord));
			// BearingBlock uses the BrgBlock label key, the Block image and Web last, the same as
			// in the truss builder.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.BearingBlock, ResourceHelper.GetString("DefinedTrussTypeMemberType_BrgBlock"), false, EntityTypeMember.BearingBlock, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Block, EntityTypeMember.Web));
			// Parapet reads its label from the EntityTypeMember_Parapet key instead of the
			// DefinedTrussTypeMemberType_ family. It has TopChord as its fourth argument and is
			// the only entry with the Parapet image type, matching the truss builder's final
			// entry.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Parapet, ResourceHelper.GetString("EntityTypeMember_Parapet"), false, EntityTypeMember.TopChord, EntityTypeMember.TopChord, compatibility, MemberTypeImageType.Parapet, EntityTypeMember.TopChord));

            // Returns the filled collection after 26 AddMember calls. Each call to this method
            // builds a fresh collection and fetches the labels again.
            return memberOptions;
        }
    }
}
