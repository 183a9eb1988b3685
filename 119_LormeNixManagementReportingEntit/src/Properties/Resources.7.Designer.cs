namespace LormeNix.Management.Reporting.Entities.Properties {
    internal partial class Resources {
        
        internal static string ProductionSortedMemberField_Cut1LengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut1LengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut1LengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut1LengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut2AngleDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut2AngleDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut2AngleDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut2AngleDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut2LengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut2LengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut2LengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut2LengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut3AngleDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut3AngleDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut3AngleDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut3AngleDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut3LengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut3LengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut3LengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut3LengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut4AngleDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut4AngleDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut4AngleDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut4AngleDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut4LengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut4LengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut4LengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut4LengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut5AngleDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut5AngleDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut5AngleDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut5AngleDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut5LengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut5LengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut5LengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut5LengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut6AngleDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut6AngleDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut6AngleDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut6AngleDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut6LengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut6LengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_Cut6LengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_Cut6LengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_CutFromLengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_CutFromLengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_CutFromLengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_CutFromLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_CutPolygonDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_CutPolygonDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_CutPolygonDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_CutPolygonDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_DrawCutMemberDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_DrawCutMemberDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_DrawCutMemberDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_DrawCutMemberDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ExtensionLeftDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ExtensionLeftDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ExtensionLeftDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ExtensionLeftDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ExtensionRightDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ExtensionRightDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ExtensionRightDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ExtensionRightDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ExternalLabelDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ExternalLabelDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ExternalLabelDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ExternalLabelDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_HolddownPositionLeftDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_HolddownPositionLeftDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_HolddownPositionLeftDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_HolddownPositionLeftDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_HolddownPositionRightDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_HolddownPositionRightDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_HolddownPositionRightDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_HolddownPositionRightDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_InfeedPositionLeftDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_InfeedPositionLeftDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_InfeedPositionLeftDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_InfeedPositionLeftDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_InfeedPositionRightDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_InfeedPositionRightDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_InfeedPositionRightDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_InfeedPositionRightDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_IsBlade1InCutDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_IsBlade1InCutDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_IsBlade1InCutDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_IsBlade1InCutDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_IsBlade2InCutDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_IsBlade2InCutDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_IsBlade2InCutDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_IsBlade2InCutDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_IsBlade3InCutDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_IsBlade3InCutDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_IsBlade3InCutDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_IsBlade3InCutDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_IsBlade4InCutDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_IsBlade4InCutDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_IsBlade4InCutDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_IsBlade4InCutDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_IsBlade5InCutDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_IsBlade5InCutDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_IsBlade5InCutDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_IsBlade5InCutDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_IsBlade6InCutDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_IsBlade6InCutDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_IsBlade6InCutDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_IsBlade6InCutDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_IsRoundedLeftDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_IsRoundedLeftDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_IsRoundedLeftDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_IsRoundedLeftDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_IsRoundedRightDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_IsRoundedRightDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_IsRoundedRightDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_IsRoundedRightDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_JigLocationMaxXDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_JigLocationMaxXDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_JigLocationMaxXDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_JigLocationMaxXDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_JigLocationMinXDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_JigLocationMinXDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_JigLocationMinXDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_JigLocationMinXDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_JobAndParentReferenceDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_JobAndParentReferenceDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_JobAndParentReferenceDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_JobAndParentReferenceDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_L2LengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_L2LengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_L2LengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_L2LengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_LeftEndLocationDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_LeftEndLocationDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_LeftEndLocationDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_LeftEndLocationDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_LengthAutoSawDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_LengthAutoSawDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_LengthAutoSawDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_LengthAutoSawDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_LintelJambLocationDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_LintelJambLocationDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_LintelJambLocationDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_LintelJambLocationDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_LongsideLengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_LongsideLengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_LongsideLengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_LongsideLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_LumberStopDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_LumberStopDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_LumberStopDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_LumberStopDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MaterialDepthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MaterialDepthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MaterialDepthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MaterialDepthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MaterialDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MaterialDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MaterialDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MaterialDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MaterialGradeDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MaterialGradeDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MaterialGradeDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MaterialGradeDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MaterialSizeDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MaterialSizeDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MaterialSizeDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MaterialSizeDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MaterialSpeciesDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MaterialSpeciesDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MaterialSpeciesDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MaterialSpeciesDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MaterialTreatmentDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MaterialTreatmentDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MaterialTreatmentDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MaterialTreatmentDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MaterialWidthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MaterialWidthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MaterialWidthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MaterialWidthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MemberLocationInTrussDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MemberLocationInTrussDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MemberLocationInTrussDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MemberLocationInTrussDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MemberSlopeDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MemberSlopeDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MemberSlopeDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MemberSlopeDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MemberTypeDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MemberTypeDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MemberTypeDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MemberTypeDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MemberTypeNameDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MemberTypeNameDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MemberTypeNameDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MemberTypeNameDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MetracutAngleLeftDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MetracutAngleLeftDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MetracutAngleLeftDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MetracutAngleLeftDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MetracutAngleRightDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MetracutAngleRightDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MetracutAngleRightDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MetracutAngleRightDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MetracutBevelTypeLeftDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MetracutBevelTypeLeftDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MetracutBevelTypeLeftDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MetracutBevelTypeLeftDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MetracutBevelTypeRightDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MetracutBevelTypeRightDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MetracutBevelTypeRightDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MetracutBevelTypeRightDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MetracutTiltLeftDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MetracutTiltLeftDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MetracutTiltLeftDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MetracutTiltLeftDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MetracutTiltRightDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MetracutTiltRightDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MetracutTiltRightDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MetracutTiltRightDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MultiNailTypeLengthLengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MultiNailTypeLengthLengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MultiNailTypeLengthLengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MultiNailTypeLengthLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MultiNailTypeLengthTypeDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MultiNailTypeLengthTypeDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MultiNailTypeLengthTypeDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MultiNailTypeLengthTypeDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MultiSchemeNameDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MultiSchemeNameDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_MultiSchemeNameDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_MultiSchemeNameDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_NominalMemberVolumeDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_NominalMemberVolumeDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_NominalMemberVolumeDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_NominalMemberVolumeDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_NotchPolygonsDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_NotchPolygonsDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_NotchPolygonsDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_NotchPolygonsDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_NotchQuantityDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_NotchQuantityDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_NotchQuantityDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_NotchQuantityDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_NumberOfCutsDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_NumberOfCutsDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_NumberOfCutsDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_NumberOfCutsDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_NumberOfLeftCutsDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_NumberOfLeftCutsDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_NumberOfLeftCutsDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_NumberOfLeftCutsDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_NumberOfRightCutsDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_NumberOfRightCutsDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_NumberOfRightCutsDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_NumberOfRightCutsDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_OverallLengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_OverallLengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_OverallLengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_OverallLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_PanelOpeningNameDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_PanelOpeningNameDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_PanelOpeningNameDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_PanelOpeningNameDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ParentBaseSpanDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ParentBaseSpanDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ParentBaseSpanDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ParentBaseSpanDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ParentEntityTypeDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ParentEntityTypeDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ParentEntityTypeDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ParentEntityTypeDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ParentIdDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ParentIdDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ParentIdDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ParentIdDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ParentLabelDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ParentLabelDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ParentLabelDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ParentLabelDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ParentMaxSpanDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ParentMaxSpanDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ParentMaxSpanDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ParentMaxSpanDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ParentSpanDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ParentSpanDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ParentSpanDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ParentSpanDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_PickingLengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_PickingLengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_PickingLengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_PickingLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_PickingListThisSortDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_PickingListThisSortDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_PickingListThisSortDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_PickingListThisSortDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_PickingListTrussByTrussDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_PickingListTrussByTrussDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_PickingListTrussByTrussDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_PickingListTrussByTrussDisplayName", resourceCulture);
            }
        }
    }
}
