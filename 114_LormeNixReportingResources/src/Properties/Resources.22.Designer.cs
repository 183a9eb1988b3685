namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {

        internal static string LineStyle_NoLine {
            get { return ResourceManager.GetString("LineStyle_NoLine", resourceCulture); }
        }

        internal static string LineStyle_SolidLine {
            get { return ResourceManager.GetString("LineStyle_SolidLine", resourceCulture); }
        }

        internal static string LivePreview_MaxPagesReached {
            get { return ResourceManager.GetString("LivePreview_MaxPagesReached", resourceCulture); }
        }

        internal static string LivePreview_PrerequisiteAbortFormat {
            get { return ResourceManager.GetString("LivePreview_PrerequisiteAbortFormat", resourceCulture); }
        }

        internal static string LivePreview_PrerequisiteAbortProcessing {
            get { return ResourceManager.GetString("LivePreview_PrerequisiteAbortProcessing", resourceCulture); }
        }

        internal static string LivePreview_PrerequisiteErrorFormat {
            get { return ResourceManager.GetString("LivePreview_PrerequisiteErrorFormat", resourceCulture); }
        }

        internal static string LoggedInUser_LormeNixUserModeDescription {
            get { return ResourceManager.GetString("LoggedInUser_LormeNixUserModeDescription", resourceCulture); }
        }

        internal static string LoggedInUser_LormeNixUserModeHeader {
            get { return ResourceManager.GetString("LoggedInUser_LormeNixUserModeHeader", resourceCulture); }
        }

        internal static string LogicalPrinter_AddNew_Title {
            get { return ResourceManager.GetString("LogicalPrinter_AddNew_Title", resourceCulture); }
        }

        internal static string LogicalPrinter_Edit_Title {
            get { return ResourceManager.GetString("LogicalPrinter_Edit_Title", resourceCulture); }
        }

        internal static string LogicalPrinter_InUseBySecuredScheme {
            get { return ResourceManager.GetString("LogicalPrinter_InUseBySecuredScheme", resourceCulture); }
        }

        internal static string LogicalPrinter_InUseBySecuredSchemes_Format {
            get { return ResourceManager.GetString("LogicalPrinter_InUseBySecuredSchemes_Format", resourceCulture); }
        }

        internal static string LogicalPrinterMapping_InvalidMappings {
            get { return ResourceManager.GetString("LogicalPrinterMapping_InvalidMappings", resourceCulture); }
        }

        internal static string LogicalPrinterMapping_Title {
            get { return ResourceManager.GetString("LogicalPrinterMapping_Title", resourceCulture); }
        }

        internal static string LogicalPrinterOrProgramInUseWindow_DeleteButton_LogicalPrinter {
            get { return ResourceManager.GetString("LogicalPrinterOrProgramInUseWindow_DeleteButton_LogicalPrinter", resourceCulture); }
        }

        internal static string LogicalPrinterOrProgramInUseWindow_DeleteButton_LogicalProgram {
            get { return ResourceManager.GetString("LogicalPrinterOrProgramInUseWindow_DeleteButton_LogicalProgram", resourceCulture); }
        }

        internal static string LogicalPrinterOrProgramInUseWindow_ListBoxLabel_LogicalPrinter {
            get { return ResourceManager.GetString("LogicalPrinterOrProgramInUseWindow_ListBoxLabel_LogicalPrinter", resourceCulture); }
        }

        internal static string LogicalPrinterOrProgramInUseWindow_ListBoxLabel_LogicalProgram {
            get { return ResourceManager.GetString("LogicalPrinterOrProgramInUseWindow_ListBoxLabel_LogicalProgram", resourceCulture); }
        }

        internal static string LogicalPrinterOrProgramInUseWindow_Title_LogicalPrinter {
            get { return ResourceManager.GetString("LogicalPrinterOrProgramInUseWindow_Title_LogicalPrinter", resourceCulture); }
        }

        internal static string LogicalPrinterOrProgramInUseWindow_Title_LogicalProgram {
            get { return ResourceManager.GetString("LogicalPrinterOrProgramInUseWindow_Title_LogicalProgram", resourceCulture); }
        }

        internal static string LogicalPrinterOrProgramInUseWindow_WarningFirstLine_LogicalPrinter {
            get { return ResourceManager.GetString("LogicalPrinterOrProgramInUseWindow_WarningFirstLine_LogicalPrinter", resourceCulture); }
        }

        internal static string LogicalPrinterOrProgramInUseWindow_WarningFirstLine_LogicalProgram {
            get { return ResourceManager.GetString("LogicalPrinterOrProgramInUseWindow_WarningFirstLine_LogicalProgram", resourceCulture); }
        }

        internal static string LogicalPrinterOrProgramInUseWindow_WarningSecondLine_LogicalPrinter {
            get { return ResourceManager.GetString("LogicalPrinterOrProgramInUseWindow_WarningSecondLine_LogicalPrinter", resourceCulture); }
        }

        internal static string LogicalPrinterOrProgramInUseWindow_WarningSecondLine_LogicalProgram {
            get { return ResourceManager.GetString("LogicalPrinterOrProgramInUseWindow_WarningSecondLine_LogicalProgram", resourceCulture); }
        }

        internal static string LogicalProgram_AddNew_Title {
            get { return ResourceManager.GetString("LogicalProgram_AddNew_Title", resourceCulture); }
        }

        internal static string LogicalProgram_Edit_Title {
            get { return ResourceManager.GetString("LogicalProgram_Edit_Title", resourceCulture); }
        }

        internal static string LogicalProgram_InUseBySecuredScheme {
            get { return ResourceManager.GetString("LogicalProgram_InUseBySecuredScheme", resourceCulture); }
        }

        internal static string LogicalProgram_InUseBySecuredSchemes_Format {
            get { return ResourceManager.GetString("LogicalProgram_InUseBySecuredSchemes_Format", resourceCulture); }
        }

        internal static string LogicalProgramMapping_InvalidMappings {
            get { return ResourceManager.GetString("LogicalProgramMapping_InvalidMappings", resourceCulture); }
        }

        internal static string LogicalProgramMapping_Open_Title {
            get { return ResourceManager.GetString("LogicalProgramMapping_Open_Title", resourceCulture); }
        }

        internal static string LogicalProgramMapping_Title {
            get { return ResourceManager.GetString("LogicalProgramMapping_Title", resourceCulture); }
        }

        internal static string LongBevelTextMode_AppendToLabel {
            get { return ResourceManager.GetString("LongBevelTextMode_AppendToLabel", resourceCulture); }
        }

        internal static string LongBevelTextMode_AtBottom {
            get { return ResourceManager.GetString("LongBevelTextMode_AtBottom", resourceCulture); }
        }

        internal static string LongBevelTextMode_None {
            get { return ResourceManager.GetString("LongBevelTextMode_None", resourceCulture); }
        }

        internal static string Management_Preview_Open {
            get { return ResourceManager.GetString("Management_Preview_Open", resourceCulture); }
        }

        internal static string ManagementShellDisplayName_AdminShell {
            get { return ResourceManager.GetString("ManagementShellDisplayName_AdminShell", resourceCulture); }
        }

        internal static string ManagementShellDisplayName_DashboardShell {
            get { return ResourceManager.GetString("ManagementShellDisplayName_DashboardShell", resourceCulture); }
        }

        internal static string ManagementShellDisplayName_ProjectShell {
            get { return ResourceManager.GetString("ManagementShellDisplayName_ProjectShell", resourceCulture); }
        }

        internal static string ManagementShellDisplayName_SchedulingShell {
            get { return ResourceManager.GetString("ManagementShellDisplayName_SchedulingShell", resourceCulture); }
        }

        internal static string MarkerStyle_Dash {
            get { return ResourceManager.GetString("MarkerStyle_Dash", resourceCulture); }
        }

        internal static string MarkerStyle_Dot {
            get { return ResourceManager.GetString("MarkerStyle_Dot", resourceCulture); }
        }

        internal static string MarkerStyle_None {
            get { return ResourceManager.GetString("MarkerStyle_None", resourceCulture); }
        }

        internal static string MaterialLengthDisplayType_NoMaterialLength {
            get { return ResourceManager.GetString("MaterialLengthDisplayType_NoMaterialLength", resourceCulture); }
        }

        internal static string MaterialLengthDisplayType_PickingLength {
            get { return ResourceManager.GetString("MaterialLengthDisplayType_PickingLength", resourceCulture); }
        }

        internal static string MaterialLengthDisplayType_StockLength {
            get { return ResourceManager.GetString("MaterialLengthDisplayType_StockLength", resourceCulture); }
        }

        internal static string MathHelper_LineEquation2_Invalid {
            get { return ResourceManager.GetString("MathHelper_LineEquation2_Invalid", resourceCulture); }
        }

        internal static string MathHelper_LineSegment2_ParallelLineFailure {
            get { return ResourceManager.GetString("MathHelper_LineSegment2_ParallelLineFailure", resourceCulture); }
        }

        internal static string MathHelper_Matrix2_TooFewValues {
            get { return ResourceManager.GetString("MathHelper_Matrix2_TooFewValues", resourceCulture); }
        }

        internal static string MathHelper_Rectangle_HeightNegative {
            get { return ResourceManager.GetString("MathHelper_Rectangle_HeightNegative", resourceCulture); }
        }

        internal static string MathHelper_Rectangle_WidthNegative {
            get { return ResourceManager.GetString("MathHelper_Rectangle_WidthNegative", resourceCulture); }
        }

        internal static string MathHelper_Size_HeightNegative {
            get { return ResourceManager.GetString("MathHelper_Size_HeightNegative", resourceCulture); }
        }

        internal static string MathHelper_Size_WidthNegative {
            get { return ResourceManager.GetString("MathHelper_Size_WidthNegative", resourceCulture); }
        }

        internal static string MathHelper_Vector2_NormaliseZeroLength {
            get { return ResourceManager.GetString("MathHelper_Vector2_NormaliseZeroLength", resourceCulture); }
        }

        internal static string Matrix_GroupHeader_Label {
            get { return ResourceManager.GetString("Matrix_GroupHeader_Label", resourceCulture); }
        }

        internal static string MatrixCell_ExpressionError_NoAggregateFunction {
            get { return ResourceManager.GetString("MatrixCell_ExpressionError_NoAggregateFunction", resourceCulture); }
        }

        internal static string MediaSizeAdjustmentModeName_AsDefined {
            get { return ResourceManager.GetString("MediaSizeAdjustmentModeName_AsDefined", resourceCulture); }
        }

        internal static string MediaSizeAdjustmentModeName_Automatic {
            get { return ResourceManager.GetString("MediaSizeAdjustmentModeName_Automatic", resourceCulture); }
        }

        internal static string MediaSizeAdjustmentModeName_Rotate {
            get { return ResourceManager.GetString("MediaSizeAdjustmentModeName_Rotate", resourceCulture); }
        }

        internal static string MediaSizeOverrideSettingsPageUCViewModel_SystemOverrideOwner {
            get { return ResourceManager.GetString("MediaSizeOverrideSettingsPageUCViewModel_SystemOverrideOwner", resourceCulture); }
        }

        internal static string MediaSizeOverrideSettingsPageUCViewModel_UserOverrideOwner {
            get { return ResourceManager.GetString("MediaSizeOverrideSettingsPageUCViewModel_UserOverrideOwner", resourceCulture); }
        }

        internal static string MemberDiagramInnerTextMode_EA2020 {
            get { return ResourceManager.GetString("MemberDiagramInnerTextMode_EA2020", resourceCulture); }
        }

        internal static string MemberDiagramInnerTextMode_EABC {
            get { return ResourceManager.GetString("MemberDiagramInnerTextMode_EABC", resourceCulture); }
        }

        internal static string MemberDiagramInnerTextMode_NAEng {
            get { return ResourceManager.GetString("MemberDiagramInnerTextMode_NAEng", resourceCulture); }
        }

        internal static string MemberDiagramReducedCutPosition_Bottom {
            get { return ResourceManager.GetString("MemberDiagramReducedCutPosition_Bottom", resourceCulture); }
        }

        internal static string MemberDiagramReducedCutPosition_First {
            get { return ResourceManager.GetString("MemberDiagramReducedCutPosition_First", resourceCulture); }
        }

        internal static string MemberDiagramReducedCutPosition_Top {
            get { return ResourceManager.GetString("MemberDiagramReducedCutPosition_Top", resourceCulture); }
        }

        internal static string MemberDiagramStyle_AngleMode_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_AngleMode_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_AngleMode_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_AngleMode_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_AngleOutput_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_AngleOutput_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_BevelMarkLineColour_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_BevelMarkLineColour_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_BevelMarkLineColour_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_BevelMarkLineColour_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_BevelPlanType_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_BevelPlanType_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_BevelPlanType_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_BevelPlanType_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_Bevels_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_Bevels_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_CentreRelativeSingleExtensionDims_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_CentreRelativeSingleExtensionDims_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_CentreRelativeSingleExtensionDims_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_CentreRelativeSingleExtensionDims_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_ConvertMemberLabel_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_ConvertMemberLabel_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_ConvertMemberLabel_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_ConvertMemberLabel_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_DimensionDetail_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_DimensionDetail_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_DisplayAngleComplement_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_DisplayAngleComplement_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_DisplayAngleComplement_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_DisplayAngleComplement_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_DisplayBevelAnglesOnMember_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_DisplayBevelAnglesOnMember_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_DisplayBevelAnglesOnMember_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_DisplayBevelAnglesOnMember_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_DisplayBothAngles_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_DisplayBothAngles_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_DisplayBothAngles_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_DisplayBothAngles_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_DisplaySingleCutComplementAngles_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_DisplaySingleCutComplementAngles_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_DisplaySingleCutComplementAngles_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_DisplaySingleCutComplementAngles_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_Drawing_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_Drawing_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_DrawingDetail_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_DrawingDetail_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_EnableBevelMarkOnMembers_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_EnableBevelMarkOnMembers_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_EnableBevelMarkOnMembers_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_EnableBevelMarkOnMembers_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_FixedBevelPlanOffset_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_FixedBevelPlanOffset_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_FixedBevelPlanOffset_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_FixedBevelPlanOffset_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_FixedBevelPlanSize_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_FixedBevelPlanSize_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_FixedBevelPlanSize_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_FixedBevelPlanSize_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_FixedExtensionDimensionSize_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_FixedExtensionDimensionSize_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_FixedExtensionDimensionSize_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_FixedExtensionDimensionSize_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_HorizontalMemberOffset_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_HorizontalMemberOffset_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_HorizontalMemberOffset_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_HorizontalMemberOffset_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_HorizontalMemberSize_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_HorizontalMemberSize_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_HorizontalMemberSize_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_HorizontalMemberSize_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_ImperialLengthFormatHint_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_ImperialLengthFormatHint_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_ImperialLengthFormatHint_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_ImperialLengthFormatHint_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_ImperialSmallLengthFormatHint_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_ImperialSmallLengthFormatHint_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_ImperialSmallLengthFormatHint_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_ImperialSmallLengthFormatHint_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_IncludeBottomInCutLengthsSummary_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_IncludeBottomInCutLengthsSummary_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_IncludeBottomInCutLengthsSummary_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_IncludeBottomInCutLengthsSummary_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_IncludeTopInCutLengthsSummary_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_IncludeTopInCutLengthsSummary_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_IncludeTopInCutLengthsSummary_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_IncludeTopInCutLengthsSummary_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_IncludeTypeInCutLengthsSummary_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_IncludeTypeInCutLengthsSummary_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_IncludeTypeInCutLengthsSummary_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_IncludeTypeInCutLengthsSummary_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_InternalText_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_InternalText_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_IsSquareCutNinety_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_IsSquareCutNinety_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_IsSquareCutNinety_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_IsSquareCutNinety_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_LabelFontSize_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_LabelFontSize_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_LabelFontSize_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_LabelFontSize_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_LeftScrapLength_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_LeftScrapLength_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_LeftScrapLength_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_LeftScrapLength_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_LengthFormat_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_LengthFormat_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_LimitCutAnglesToBetween0And90_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_LimitCutAnglesToBetween0And90_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_LimitCutAnglesToBetween0And90_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_LimitCutAnglesToBetween0And90_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_LongBevelTextMode_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_LongBevelTextMode_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_LongBevelTextMode_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_LongBevelTextMode_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_MeasureBevelAnglesFromVertical_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_MeasureBevelAnglesFromVertical_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_MeasureBevelAnglesFromVertical_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_MeasureBevelAnglesFromVertical_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_MemberDiagramInnerTextMode_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_MemberDiagramInnerTextMode_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_MemberDiagramInnerTextMode_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_MemberDiagramInnerTextMode_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_MemberFillColour_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_MemberFillColour_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_MemberFillColour_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_MemberFillColour_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_MemberLabelWithPartLabel_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_MemberLabelWithPartLabel_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_MemberLabelWithPartLabel_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_MemberLabelWithPartLabel_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_MemberOrientation_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_MemberOrientation_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_MetricLengthFormatHint_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_MetricLengthFormatHint_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_MetricLengthFormatHint_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_MetricLengthFormatHint_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_MetricSmallLengthFormatHint_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_MetricSmallLengthFormatHint_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_MetricSmallLengthFormatHint_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_MetricSmallLengthFormatHint_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_MinimumMemberHeight_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_MinimumMemberHeight_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_MinimumMemberHeight_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_MinimumMemberHeight_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_Name_CannotBeBlank {
            get { return ResourceManager.GetString("MemberDiagramStyle_Name_CannotBeBlank", resourceCulture); }
        }

        internal static string MemberDiagramStyle_Name_NotUnique {
            get { return ResourceManager.GetString("MemberDiagramStyle_Name_NotUnique", resourceCulture); }
        }

        internal static string MemberDiagramStyle_NegativeAngle_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_NegativeAngle_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_NegativeAngle_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_NegativeAngle_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_PenThicknessForDims_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_PenThicknessForDims_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_PenThicknessForDims_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_PenThicknessForDims_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_PenThicknessForMembers_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_PenThicknessForMembers_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_PenThicknessForMembers_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_PenThicknessForMembers_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_PlaceLongestCutOnLeft_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_PlaceLongestCutOnLeft_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_PlaceLongestCutOnLeft_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_PlaceLongestCutOnLeft_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_PlaceLongSideBottom_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_PlaceLongSideBottom_Description", resourceCulture); }
        }

        internal static string MemberDiagramStyle_PlaceLongSideBottom_DisplayName {
            get { return ResourceManager.GetString("MemberDiagramStyle_PlaceLongSideBottom_DisplayName", resourceCulture); }
        }

        internal static string MemberDiagramStyle_PlaceMoreCutsOnRight_Description {
            get { return ResourceManager.GetString("MemberDiagramStyle_PlaceMoreCutsOnRight_Description", resourceCulture); }
        }
    }
}
