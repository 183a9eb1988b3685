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
        /// Builds the default property usages for a roof entity type. A new collection is created
        /// on every call, so callers can change the result without affecting later defaults.
        /// </summary>
        private static EntityTypePropertyUsageCollection
            CreatePropertyUsagesForDefaultRoofEntityType()
        {
            // Differences from the floor defaults include: ID is ReadOnly here but Optional for
            // floors, Name is Hidden, and DesignWidth and CantileverLeftHorizontal are ReadOnly.
            // The tag, machine-category and web-nail-spacing entries near the end appear only in
            // this list.
            return new EntityTypePropertyUsageCollection()
                {
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ID, 
                        PropertySetting.ReadOnly),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.SortedOrder, 
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberSortOrder,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Name, 
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ExportName,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Spacing,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Pitch,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Slope,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.TailPitchBreak,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.SymmetryType,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberCount,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectorCount,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.BinaryWeight,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.JobNumber,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ManualNumber,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.TrussNumber,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.UsedInShoeLine,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.SkipShoeLine,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectorBevelCode,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectorBevelType,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.TrussOffset,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.UnitOfMeasure,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Length,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Width,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MaterialTypeName,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Location,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Grade,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberName,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberLength,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberArea,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberAngle,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberBinaryWeight,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberProducibility,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberProducibilityType,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberColor,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberMaterialName,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberGradeName,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberShortWeb,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberPointType,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberCenterlineType,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberConnectable,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberType,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberDeliverability,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberFrameType,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberAveragedTruss,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberVirtual,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberPhysicalLengthOverride,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Hanger,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LumberSourceCode,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LumberSourceLevel,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LumberChordType,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DesignNumberOfSpans,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DesignWidth, 
                        PropertySetting.ReadOnly),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DesignHeight,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.CantileverLeft,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.CantileverLeftHorizontal,
                        PropertySetting.ReadOnly),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.CantileverRight,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.CantileverRightHorizontal,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LateralBracing,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.SupportingSpans,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberDontCap,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberDontFrame,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectionPlates,
                        PropertySetting.ReadOnly),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.RightWoodMemberDontCut, 
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LeftWoodMemberDontCut,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.RightPlateMemberDontCut,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LeftPlateMemberDontCut,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.BevelType, 
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Color, 
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberTagSideLine,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberTagAtCut, 
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.TagPosition,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MachineCategoryName,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MachinePropertyCategoryName,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.CombinedWebNailSpacingInfo,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ExpandedWebNailSpacingInfo,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberSpliceBlockConnectors,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.UserDefinedWebNailSpacingInfo,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectorFastenerQuantities,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.JobNailSpacingTemplateNames, 
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DisplayOnlyBinaryWeight,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DisplayOnlyBinaryWeightWithSplices,
                        PropertySetting.Hidden)
                };
        }
        
        /// <summary>
        /// Builds the default property usages for a floor entity type. A new collection is created
        /// on every call, so the result is independent of the roof and wall defaults.
        /// </summary>
        private static EntityTypePropertyUsageCollection
            CreatePropertyUsagesForDefaultFloorEntityType()
        {
            // Differences from the roof defaults include: SortedOrder, ConnectorCount and
            // CantileverLeft are ReadOnly here, and Slope, MemberAngle, BevelType and Color are
            // Hidden. This list has no MemberTagAtCut, TagPosition, machine-category or
            // web-nail-spacing entries, so changing those in the roof list does not carry over.
            return new EntityTypePropertyUsageCollection()
                {
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ID, 
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.SortedOrder, 
                        PropertySetting.ReadOnly),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberSortOrder,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Name, 
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ExportName,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Spacing,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Pitch,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Slope,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.TailPitchBreak,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.SymmetryType,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberCount,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectorCount,
                        PropertySetting.ReadOnly),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.BinaryWeight,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.JobNumber,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ManualNumber,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.TrussNumber,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.UsedInShoeLine,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.SkipShoeLine,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectorBevelCode,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectorBevelType,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.TrussOffset,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.UnitOfMeasure,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Length,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Width,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MaterialTypeName,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Location,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Grade,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberName,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberLength,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberArea,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberAngle,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberBinaryWeight,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberProducibility,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberProducibilityType,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberColor,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberMaterialName,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberGradeName,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberShortWeb,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberPointType,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberCenterlineType,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberConnectable,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberType,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberDeliverability,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberFrameType,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberAveragedTruss,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberVirtual,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberPhysicalLengthOverride,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Hanger,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LumberSourceCode,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LumberSourceLevel,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LumberChordType,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DesignNumberOfSpans,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DesignWidth, 
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DesignHeight,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.CantileverLeft,
                        PropertySetting.ReadOnly),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.CantileverLeftHorizontal,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.CantileverRight,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.CantileverRightHorizontal,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LateralBracing,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.SupportingSpans,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberDontCap,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberDontFrame,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectionPlates,
                        PropertySetting.ReadOnly),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.RightWoodMemberDontCut, 
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LeftWoodMemberDontCut,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.RightPlateMemberDontCut,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.LeftPlateMemberDontCut,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.BevelType, 
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.Color, 
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberTagSideLine,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ConnectorFastenerQuantities,
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.JobNailSpacingTemplateNames, 
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DisplayOnlyBinaryWeight,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.DisplayOnlyBinaryWeightWithSplices,
                        PropertySetting.Hidden)
                };
        }
        
        /// <summary>
        /// Builds the default property usages for a wall entity type. This list is much shorter
        /// than the roof and floor lists. It covers only sort order plus the cap, floor, subfloor
        /// and plate properties.
        /// </summary>
        private static EntityTypePropertyUsageCollection CreatePropertyUsagesForDefaultWallEntityType()
        {
            // MemberSortOrder is the only ReadOnly entry here. Everything after it is Hidden, and
            // these cap, floor, subfloor and plate properties appear in neither the roof nor the
            // floor list.
            return new EntityTypePropertyUsageCollection()
                {
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.ID, 
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.SortedOrder, 
                        PropertySetting.Optional),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberSortOrder,
                        PropertySetting.ReadOnly),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.MemberCapDistance, 
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.IsDefaultHomeFloor,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.TopOfSubfloorOffset,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.PlateGauge,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.PlateSize,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.PlateOrientation,
                        PropertySetting.Hidden),
                    new EntityTypePropertyUsage(
                        EntityTypeProperty.PlateOffset,
                        PropertySetting.Hidden)
                };
        }
        
        /// <summary>
        /// Builds the member kinds offered for a default truss group. A new collection is built on
        /// every call, so two groups never share option instances.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultTrussGroup()
        {
			// Every entry except the first uses this combined Web, TopChord and BottomChord
			// compatibility. The OR only holds together if these codes are distinct flag values.
			MaterialCompatibilityCodes compatibility = MaterialCompatibilityCodes.Web | MaterialCompatibilityCodes.TopChord | MaterialCompatibilityCodes.BottomChord;

            // Entries are added in a fixed order: the End kinds with true as the third argument
            // come first, then the kinds with false. Keep new End kinds in the first block so the
            // two groups stay parallel.
            EntityTypeMemberOptionCollection memberOptions = new EntityTypeMemberOptionCollection();
            // TopChordEnd is the only entry with None as both the fifth argument and the
            // compatibility. Every other entry points at TopChordEnd in that fifth position.
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChordEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), true, EntityTypeMember.TopChordEnd, EntityTypeMember.None, MaterialCompatibilityCodes.None, MemberTypeImageType.TopChord, EntityTypeMember.TopChordEnd));
            // In the true entries, the fourth argument repeats the member itself. The false
            // entries further down point it at an End kind instead.
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomChordEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_BottomChord"), true, EntityTypeMember.BottomChordEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.BottomChord, EntityTypeMember.TopChordEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.WebEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), true, EntityTypeMember.WebEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.Web, EntityTypeMember.TopChordEnd));
			// GableStudEnd, BlockEnd, SpliceBlockEnd, FillerWebEnd and TurboWebEnd end with
			// WebEnd, while the chord-like kinds end with TopChordEnd.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.GableStudEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_GableStud"), true, EntityTypeMember.GableStudEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.GableStud, EntityTypeMember.WebEnd));
			// BlockEnd and SpliceBlockEnd share the ScabBlock picture, so only their labels tell
			// them apart.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.BlockEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_Block"), true, EntityTypeMember.BlockEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.ScabBlock, EntityTypeMember.WebEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.SpliceBlockEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_SpliceBlock"), true, EntityTypeMember.SpliceBlockEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.ScabBlock, EntityTypeMember.WebEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerChordEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerChord"), true, EntityTypeMember.FillerChordEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.TopChord, EntityTypeMember.TopChordEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerWebEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerWeb"), true, EntityTypeMember.FillerWebEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.GableStud, EntityTypeMember.WebEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TurboWebEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_TurboWeb"), true, EntityTypeMember.TurboWebEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.FilledMember, EntityTypeMember.WebEnd));
			// The left and right slider entries differ only in member and label. Both use the Web
			// picture.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftSliderEVEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftSliderEV"), true, EntityTypeMember.LeftSliderEVEnd,  EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.Web, EntityTypeMember.TopChordEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightSliderEVEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightSliderEV"), true, EntityTypeMember.RightSliderEVEnd,  EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.Web, EntityTypeMember.TopChordEnd));
			// LeftWedgeEnd and RightWedgeEnd both use RightWedgeOnly as their picture.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftWedgeEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftWedge"), true, EntityTypeMember.LeftWedgeEnd,  EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.RightWedgeOnly, EntityTypeMember.TopChordEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightWedgeEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightWedge"), true, EntityTypeMember.RightWedgeEnd,  EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.RightWedgeOnly, EntityTypeMember.TopChordEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingTopChordEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingTopChord"), true, EntityTypeMember.TailBearingTopChordEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.TopChord, EntityTypeMember.TopChordEnd));
			// This is the only entry in the truss list whose last argument is BottomChordEnd.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingBottomChordEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingBottomChord"), true, EntityTypeMember.TailBearingBottomChordEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.BottomChord, EntityTypeMember.BottomChordEnd));
			// Unlike the attic group, HorizontalTopChordEnd passes false here and maps its fourth
			// argument to TopChordEnd rather than to itself. It also uses the BottomChord picture.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.HorizontalTopChordEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_HorizontalTopChord"), false, EntityTypeMember.TopChordEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.BottomChord, EntityTypeMember.TopChordEnd));
			// TopChord reuses the TopChordEnd label, so two options show the same text.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), false, EntityTypeMember.TopChordEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.TopChord, EntityTypeMember.TopChordEnd));
			// Web, DuoWeb, PinnedWeb and LegacyWeb all use the same Web label and map to WebEnd.
			// Labels are therefore not unique across options.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.WebEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.Web, EntityTypeMember.WebEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.DuoWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.WebEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.GableStud, EntityTypeMember.WebEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.PinnedWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.WebEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.Web, EntityTypeMember.WebEnd));
			// LegacyWeb ends with TopChordEnd, while the other web variants end with WebEnd.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.LegacyWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.WebEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.Web, EntityTypeMember.TopChordEnd));
			// BrgBlock is the only false entry whose fourth argument is itself rather than an End
			// kind.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.BrgBlock, ResourceHelper.GetString("DefinedTrussTypeMemberType_BrgBlock"), false, EntityTypeMember.BrgBlock, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.ScabBlock, EntityTypeMember.WebEnd));
            // Parapet takes its label from a different resource key family than the other entries,
            // and it has no picture (MemberTypeImageType.None).
            memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Parapet, ResourceHelper.GetString("EntityTypeMember_Parapet"), false, EntityTypeMember.TopChordEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.None, EntityTypeMember.TopChordEnd));

			// The collection is returned as built. Nothing here removes duplicates or checks the
			// entries.
			return memberOptions;
        }

        /// <summary>
        /// Builds the member kinds offered for a default attic group. It matches the truss group,
        /// plus CollarTieEnd, WallEnd and CeilingChordEnd, and it handles HorizontalTopChordEnd
        /// differently. Changes meant for both groups must be made in both methods.
        /// </summary>
        private static EntityTypeMemberOptionCollection CreateMemberOptionsForDefaultAtticGroup()
        {
			// This is the same combined compatibility as the truss group. It applies to every
			// entry except the first.
			MaterialCompatibilityCodes compatibility = MaterialCompatibilityCodes.Web | MaterialCompatibilityCodes.TopChord | MaterialCompatibilityCodes.BottomChord;

            // The order mirrors the truss group, with the attic-only End kinds inserted after
            // TurboWebEnd.
            EntityTypeMemberOptionCollection memberOptions = new EntityTypeMemberOptionCollection();
			// TopChordEnd again has None for the fifth argument and for compatibility.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChordEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), true, EntityTypeMember.TopChordEnd, EntityTypeMember.None, MaterialCompatibilityCodes.None, MemberTypeImageType.TopChord, EntityTypeMember.TopChordEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.BottomChordEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_BottomChord"), true, EntityTypeMember.BottomChordEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.BottomChord, EntityTypeMember.TopChordEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.WebEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), true, EntityTypeMember.WebEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.Web, EntityTypeMember.TopChordEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.GableStudEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_GableStud"), true, EntityTypeMember.GableStudEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.GableStud, EntityTypeMember.WebEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.BlockEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_Block"), true, EntityTypeMember.BlockEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.ScabBlock, EntityTypeMember.WebEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.SpliceBlockEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_SpliceBlock"), true, EntityTypeMember.SpliceBlockEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.ScabBlock, EntityTypeMember.WebEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerChordEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerChord"), true, EntityTypeMember.FillerChordEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.TopChord, EntityTypeMember.TopChordEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.FillerWebEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_FillerWeb"), true, EntityTypeMember.FillerWebEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.GableStud, EntityTypeMember.WebEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TurboWebEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_TurboWeb"), true, EntityTypeMember.TurboWebEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.FilledMember, EntityTypeMember.WebEnd));
			// CollarTieEnd appears only in the attic group. It uses the TopChord picture but ends
			// with WebEnd.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.CollarTieEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_CollarTie"), true, EntityTypeMember.CollarTieEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.TopChord, EntityTypeMember.WebEnd));
			// WallEnd appears only in the attic group and uses the GableStud picture.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.WallEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_Wall"), true, EntityTypeMember.WallEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.GableStud, EntityTypeMember.WebEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftSliderEVEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftSliderEV"), true, EntityTypeMember.LeftSliderEVEnd,  EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.Web, EntityTypeMember.TopChordEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightSliderEVEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightSliderEV"), true, EntityTypeMember.RightSliderEVEnd,  EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.Web, EntityTypeMember.TopChordEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.LeftWedgeEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_LeftWedge"), true, EntityTypeMember.LeftWedgeEnd,  EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.RightWedgeOnly, EntityTypeMember.TopChordEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.RightWedgeEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_RightWedge"), true, EntityTypeMember.RightWedgeEnd,  EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.RightWedgeOnly, EntityTypeMember.TopChordEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingTopChordEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingTopChord"), true, EntityTypeMember.TailBearingTopChordEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.TopChord, EntityTypeMember.TopChordEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TailBearingBottomChordEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_TailBearingBottomChord"), true, EntityTypeMember.TailBearingBottomChordEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.BottomChord, EntityTypeMember.BottomChordEnd));
			// Here HorizontalTopChordEnd passes true and maps to itself, which is the reverse of
			// the truss group.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.HorizontalTopChordEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_HorizontalTopChord"), true, EntityTypeMember.HorizontalTopChordEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.BottomChord, EntityTypeMember.TopChordEnd));
			// CeilingChordEnd appears only in the attic group. Its fourth argument is
			// CollarTieEnd, so it is tied to the collar tie kind added above.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.CeilingChordEnd, ResourceHelper.GetString("DefinedTrussTypeMemberType_CeilingChord"), false, EntityTypeMember.CollarTieEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.BottomChord, EntityTypeMember.TopChordEnd));
			// As in the truss group, TopChord reuses the TopChordEnd label.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.TopChord, ResourceHelper.GetString("DefinedTrussTypeMemberType_TopChord"), false, EntityTypeMember.TopChordEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.TopChord, EntityTypeMember.TopChordEnd));
			// The four web variants share the Web label and map to WebEnd, matching the truss
			// group.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Web, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.WebEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.Web, EntityTypeMember.WebEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.DuoWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.WebEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.GableStud, EntityTypeMember.WebEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.PinnedWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.WebEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.Web, EntityTypeMember.WebEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.LegacyWeb, ResourceHelper.GetString("DefinedTrussTypeMemberType_Web"), false, EntityTypeMember.WebEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.Web, EntityTypeMember.TopChordEnd));
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.BrgBlock, ResourceHelper.GetString("DefinedTrussTypeMemberType_BrgBlock"), false, EntityTypeMember.BrgBlock, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.ScabBlock, EntityTypeMember.WebEnd));
			// Parapet is again last, with its own resource key and no picture.
			memberOptions.AddMember(new EntityTypeMemberOption(EntityTypeMember.Parapet, ResourceHelper.GetString("EntityTypeMember_Parapet"), false, EntityTypeMember.TopChordEnd, EntityTypeMember.TopChordEnd, compatibility, MemberTypeImageType.None, EntityTypeMember.TopChordEnd));

            // The collection is returned without any check for duplicate members.
            return memberOptions;
        }
    }
}
