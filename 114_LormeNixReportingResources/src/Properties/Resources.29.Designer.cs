namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {

        internal static string ShapeStyle_MaterialLengthToDisplay_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_MaterialLengthToDisplay_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_Orientation_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_Orientation_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_PreferredOrientation_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_PreferredOrientation_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_PreferredOrientation_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_PreferredOrientation_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowAngle_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowAngle_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowAngle_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowAngle_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowAngleColourCode_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowAngleColourCode_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowAngleColourCode_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowAngleColourCode_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowBlowUpExtraText_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowBlowUpExtraText_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowBlowUpExtraText_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowBlowUpExtraText_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowBlowUpOpenEnded_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowBlowUpOpenEnded_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowBlowUpOpenEnded_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowBlowUpOpenEnded_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowBlowUpScarf_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowBlowUpScarf_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowBlowUpScarf_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowBlowUpScarf_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowCentreFacetDims_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowCentreFacetDims_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowCentreFacetDims_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowCentreFacetDims_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowCentreLine_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowCentreLine_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowCentreLine_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowCentreLine_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowCompensation_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowCompensation_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowCompensation_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowCompensation_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowCutFrom_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowCutFrom_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowCutFrom_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowCutFrom_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowCutLength_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowCutLength_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowCutLength_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowCutLength_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowDimensionLabels_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowDimensionLabels_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowDimensionLabels_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowDimensionLabels_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowExtension_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowExtension_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowExtension_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowExtension_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowGrade_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowGrade_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowGrade_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowGrade_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowLongSide_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowLongSide_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowLongSide_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowLongSide_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowLower_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowLower_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowLower_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowLower_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowMemberLabel_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowMemberLabel_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowMemberLabel_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowMemberLabel_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowOrientation_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowOrientation_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowOrientation_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowOrientation_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowOverall_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowOverall_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowOverall_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowOverall_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowPlumb_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowPlumb_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowPlumb_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowPlumb_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowQuantity_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowQuantity_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowQuantity_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowQuantity_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowRealAxis_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowRealAxis_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowRealAxis_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowRealAxis_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowScarf_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowScarf_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowScarf_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowScarf_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowSeat_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowSeat_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowSeat_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowSeat_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowSize_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowSize_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowSize_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowSize_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowSpecies_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowSpecies_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowSpecies_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowSpecies_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowStockLength_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowStockLength_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowStockLength_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowStockLength_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowTreatment_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowTreatment_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowTreatment_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowTreatment_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowTrussRef_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowTrussRef_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowTrussRef_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowTrussRef_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowUpper_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowUpper_Description", resourceCulture);
            }
        }

        internal static string ShapeStyle_ShowUpper_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_ShowUpper_DisplayName", resourceCulture);
            }
        }

        internal static string ShapeStyle_Text_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_Text_DisplayName", resourceCulture);
            }
        }

        internal static string SharedImage_AbsolutePathHelp {
            get {
                return ResourceManager.GetString("SharedImage_AbsolutePathHelp", resourceCulture);
            }
        }

        internal static string SharedImage_AddNew_Title {
            get {
                return ResourceManager.GetString("SharedImage_AddNew_Title", resourceCulture);
            }
        }

        internal static string SharedImage_CommonFilesFilter {
            get {
                return ResourceManager.GetString("SharedImage_CommonFilesFilter", resourceCulture);
            }
        }

        internal static string SharedImage_Delete_Confirm {
            get {
                return ResourceManager.GetString("SharedImage_Delete_Confirm", resourceCulture);
            }
        }

        internal static string SharedImage_Delete_Errors {
            get {
                return ResourceManager.GetString("SharedImage_Delete_Errors", resourceCulture);
            }
        }

        internal static string SharedImage_Edit_Title {
            get {
                return ResourceManager.GetString("SharedImage_Edit_Title", resourceCulture);
            }
        }

        internal static string SharedImage_EmbeddedHelp {
            get {
                return ResourceManager.GetString("SharedImage_EmbeddedHelp", resourceCulture);
            }
        }

        internal static string SharedImage_File_CouldNotBeLoaded {
            get {
                return ResourceManager.GetString("SharedImage_File_CouldNotBeLoaded", resourceCulture);
            }
        }

        internal static string SharedImage_ImageFileNotFound {
            get {
                return ResourceManager.GetString("SharedImage_ImageFileNotFound", resourceCulture);
            }
        }

        internal static string SharedImage_InvalidFormat {
            get {
                return ResourceManager.GetString("SharedImage_InvalidFormat", resourceCulture);
            }
        }

        internal static string SharedImage_Name_Empty {
            get {
                return ResourceManager.GetString("SharedImage_Name_Empty", resourceCulture);
            }
        }

        internal static string SharedImage_Name_NotUnique {
            get {
                return ResourceManager.GetString("SharedImage_Name_NotUnique", resourceCulture);
            }
        }

        internal static string SharedImage_Name_OverMaxLength {
            get {
                return ResourceManager.GetString("SharedImage_Name_OverMaxLength", resourceCulture);
            }
        }

        internal static string SharedImage_Name_RequiredField {
            get {
                return ResourceManager.GetString("SharedImage_Name_RequiredField", resourceCulture);
            }
        }

        internal static string SharedImage_RelativePathHelp {
            get {
                return ResourceManager.GetString("SharedImage_RelativePathHelp", resourceCulture);
            }
        }

        internal static string SharedImageCategory_AddNew_Title {
            get {
                return ResourceManager.GetString("SharedImageCategory_AddNew_Title", resourceCulture);
            }
        }

        internal static string SharedImageCategory_CannotBeDeleted_ContainChildrenCategory {
            get {
                return ResourceManager.GetString("SharedImageCategory_CannotBeDeleted_ContainChildrenCategory", resourceCulture);
            }
        }

        internal static string SharedImageCategory_CannotBeDeletedContain_Images {
            get {
                return ResourceManager.GetString("SharedImageCategory_CannotBeDeletedContain_Images", resourceCulture);
            }
        }

        internal static string SharedImageCategory_Delete_Confirm {
            get {
                return ResourceManager.GetString("SharedImageCategory_Delete_Confirm", resourceCulture);
            }
        }

        internal static string SharedImageCategory_Description_OverMaxLength {
            get {
                return ResourceManager.GetString("SharedImageCategory_Description_OverMaxLength", resourceCulture);
            }
        }

        internal static string SharedImageCategory_Edit_Title {
            get {
                return ResourceManager.GetString("SharedImageCategory_Edit_Title", resourceCulture);
            }
        }

        internal static string SharedImageCategory_Name_Empty {
            get {
                return ResourceManager.GetString("SharedImageCategory_Name_Empty", resourceCulture);
            }
        }

        internal static string SharedImageCategory_Name_NotUnique {
            get {
                return ResourceManager.GetString("SharedImageCategory_Name_NotUnique", resourceCulture);
            }
        }

        internal static string SharedImageCategory_Name_OverMaxLength {
            get {
                return ResourceManager.GetString("SharedImageCategory_Name_OverMaxLength", resourceCulture);
            }
        }

        internal static string SharedImageCategory_Name_RequiredField {
            get {
                return ResourceManager.GetString("SharedImageCategory_Name_RequiredField", resourceCulture);
            }
        }

        internal static string SheathingOutputStyle_DiagonalAuto {
            get {
                return ResourceManager.GetString("SheathingOutputStyle_DiagonalAuto", resourceCulture);
            }
        }

        internal static string SheathingOutputStyle_DiagonalSingle {
            get {
                return ResourceManager.GetString("SheathingOutputStyle_DiagonalSingle", resourceCulture);
            }
        }

        internal static string SheathingOutputStyle_Hatched {
            get {
                return ResourceManager.GetString("SheathingOutputStyle_Hatched", resourceCulture);
            }
        }

        internal static string SheathingOutputStyle_Outline {
            get {
                return ResourceManager.GetString("SheathingOutputStyle_Outline", resourceCulture);
            }
        }

        internal static string ShowMemberFilter_Hide {
            get {
                return ResourceManager.GetString("ShowMemberFilter_Hide", resourceCulture);
            }
        }

        internal static string ShowMemberFilter_Show {
            get {
                return ResourceManager.GetString("ShowMemberFilter_Show", resourceCulture);
            }
        }

        internal static string ShowMemberFilter_ShowAllButHandlingBlocks {
            get {
                return ResourceManager.GetString("ShowMemberFilter_ShowAllButHandlingBlocks", resourceCulture);
            }
        }

        internal static string ShowMemberFilter_ShowAllButHandlingBlocksAndWebs {
            get {
                return ResourceManager.GetString("ShowMemberFilter_ShowAllButHandlingBlocksAndWebs", resourceCulture);
            }
        }

        internal static string ShowMemberFilter_ShowAllButNonStructual {
            get {
                return ResourceManager.GetString("ShowMemberFilter_ShowAllButNonStructual", resourceCulture);
            }
        }

        internal static string ShowMemberFilter_ShowAllButNonStructualAndWebs {
            get {
                return ResourceManager.GetString("ShowMemberFilter_ShowAllButNonStructualAndWebs", resourceCulture);
            }
        }

        internal static string ShowMemberFilter_ShowAllButWebs {
            get {
                return ResourceManager.GetString("ShowMemberFilter_ShowAllButWebs", resourceCulture);
            }
        }

        internal static string ShowMemberFilter_ShowAllButWedges {
            get {
                return ResourceManager.GetString("ShowMemberFilter_ShowAllButWedges", resourceCulture);
            }
        }

        internal static string ShowMemberFilter_ShowAllButWedgesAndWebs {
            get {
                return ResourceManager.GetString("ShowMemberFilter_ShowAllButWedgesAndWebs", resourceCulture);
            }
        }

        internal static string SIDatabaseConfiguration_DatabaseConnectionFailedQuery {
            get {
                return ResourceManager.GetString("SIDatabaseConfiguration_DatabaseConnectionFailedQuery", resourceCulture);
            }
        }

        internal static string SIDatabaseConfiguration_NoConfigurationFoundQuery {
            get {
                return ResourceManager.GetString("SIDatabaseConfiguration_NoConfigurationFoundQuery", resourceCulture);
            }
        }

        internal static string SIDatabaseConfigurationViewModel_DatabaseCreationErrorFormat {
            get {
                return ResourceManager.GetString("SIDatabaseConfigurationViewModel_DatabaseCreationErrorFormat", resourceCulture);
            }
        }

        internal static string SIDatabaseConfigurationViewModel_DatabaseRetrievalErrorFormat {
            get {
                return ResourceManager.GetString("SIDatabaseConfigurationViewModel_DatabaseRetrievalErrorFormat", resourceCulture);
            }
        }

        internal static string SIDatabaseConfigurationViewModel_MergePackagesErrorFormat {
            get {
                return ResourceManager.GetString("SIDatabaseConfigurationViewModel_MergePackagesErrorFormat", resourceCulture);
            }
        }

        internal static string SIDatabaseConfigurationViewModel_OverwriteDatabaseQuery {
            get {
                return ResourceManager.GetString("SIDatabaseConfigurationViewModel_OverwriteDatabaseQuery", resourceCulture);
            }
        }

        internal static string SIDatabaseConfigurationViewModel_ServerConnectionErrorFormat {
            get {
                return ResourceManager.GetString("SIDatabaseConfigurationViewModel_ServerConnectionErrorFormat", resourceCulture);
            }
        }

        internal static string SIDatabaseConfigurationViewModel_ServerRetrievalErrorFormat {
            get {
                return ResourceManager.GetString("SIDatabaseConfigurationViewModel_ServerRetrievalErrorFormat", resourceCulture);
            }
        }

        internal static string SideFilter_BothSides {
            get {
                return ResourceManager.GetString("SideFilter_BothSides", resourceCulture);
            }
        }

        internal static string SideFilter_LeftOfApex {
            get {
                return ResourceManager.GetString("SideFilter_LeftOfApex", resourceCulture);
            }
        }

        internal static string SideFilter_RightOfApex {
            get {
                return ResourceManager.GetString("SideFilter_RightOfApex", resourceCulture);
            }
        }

        internal static string SortDirection_Ascending {
            get {
                return ResourceManager.GetString("SortDirection_Ascending", resourceCulture);
            }
        }

        internal static string SortDirection_Descending {
            get {
                return ResourceManager.GetString("SortDirection_Descending", resourceCulture);
            }
        }

        internal static string SortExpressions_FieldRequired {
            get {
                return ResourceManager.GetString("SortExpressions_FieldRequired", resourceCulture);
            }
        }

        internal static string StagingArea_AttachmentFileErrorFormat {
            get {
                return ResourceManager.GetString("StagingArea_AttachmentFileErrorFormat", resourceCulture);
            }
        }

        internal static string StagingArea_ClientDisconnectedErrorFormat {
            get {
                return ResourceManager.GetString("StagingArea_ClientDisconnectedErrorFormat", resourceCulture);
            }
        }

        internal static string StagingArea_CopyExistingFileErrorFormat {
            get {
                return ResourceManager.GetString("StagingArea_CopyExistingFileErrorFormat", resourceCulture);
            }
        }

        internal static string StagingArea_FileDeliveryErrorFormat {
            get {
                return ResourceManager.GetString("StagingArea_FileDeliveryErrorFormat", resourceCulture);
            }
        }

        internal static string StagingArea_HTMLImageErrorFormat {
            get {
                return ResourceManager.GetString("StagingArea_HTMLImageErrorFormat", resourceCulture);
            }
        }

        internal static string StagingArea_IncludeFileErrorFormat {
            get {
                return ResourceManager.GetString("StagingArea_IncludeFileErrorFormat", resourceCulture);
            }
        }

        internal static string StagingArea_NoPathSpecifiedError {
            get {
                return ResourceManager.GetString("StagingArea_NoPathSpecifiedError", resourceCulture);
            }
        }

        internal static string StagingArea_StagingPathErrorFormat {
            get {
                return ResourceManager.GetString("StagingArea_StagingPathErrorFormat", resourceCulture);
            }
        }

        internal static string StagingAreaFolderBrowserPrompt {
            get {
                return ResourceManager.GetString("StagingAreaFolderBrowserPrompt", resourceCulture);
            }
        }

        internal static string StandardPage_Delete_Confirmation {
            get {
                return ResourceManager.GetString("StandardPage_Delete_Confirmation", resourceCulture);
            }
        }

        internal static string StatusBar_AbortProcessingScheme {
            get {
                return ResourceManager.GetString("StatusBar_AbortProcessingScheme", resourceCulture);
            }
        }

        internal static string StatusBar_Job_Failed {
            get {
                return ResourceManager.GetString("StatusBar_Job_Failed", resourceCulture);
            }
        }

        internal static string StatusBar_Job_Finished {
            get {
                return ResourceManager.GetString("StatusBar_Job_Finished", resourceCulture);
            }
        }

        internal static string StatusBar_Job_Started {
            get {
                return ResourceManager.GetString("StatusBar_Job_Started", resourceCulture);
            }
        }

        internal static string StatusBar_NoPages {
            get {
                return ResourceManager.GetString("StatusBar_NoPages", resourceCulture);
            }
        }

        internal static string StatusBar_PageYofBlank {
            get {
                return ResourceManager.GetString("StatusBar_PageYofBlank", resourceCulture);
            }
        }

        internal static string StatusBar_PageYofN {
            get {
                return ResourceManager.GetString("StatusBar_PageYofN", resourceCulture);
            }
        }

        internal static string StatusBar_SchemeXofM {
            get {
                return ResourceManager.GetString("StatusBar_SchemeXofM", resourceCulture);
            }
        }

        internal static string StatusBar_Submit_Report {
            get {
                return ResourceManager.GetString("StatusBar_Submit_Report", resourceCulture);
            }
        }

        internal static string StatusBar_Submit_Scheme {
            get {
                return ResourceManager.GetString("StatusBar_Submit_Scheme", resourceCulture);
            }
        }

        internal static string StyleSheet_GlobalDescription {
            get {
                return ResourceManager.GetString("StyleSheet_GlobalDescription", resourceCulture);
            }
        }

        internal static string StyleSheet_GlobalName {
            get {
                return ResourceManager.GetString("StyleSheet_GlobalName", resourceCulture);
            }
        }

        internal static string StyleSheet_UserGlobalDescription {
            get {
                return ResourceManager.GetString("StyleSheet_UserGlobalDescription", resourceCulture);
            }
        }

        internal static string StyleSheet_UserGlobalName {
            get {
                return ResourceManager.GetString("StyleSheet_UserGlobalName", resourceCulture);
            }
        }

        internal static string SuiteUnits_CA_Imperial {
            get {
                return ResourceManager.GetString("SuiteUnits_CA_Imperial", resourceCulture);
            }
        }

        internal static string SuiteUnits_CA_Imperial_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_CA_Imperial_Description", resourceCulture);
            }
        }

        internal static string SuiteUnits_CA_Metric {
            get {
                return ResourceManager.GetString("SuiteUnits_CA_Metric", resourceCulture);
            }
        }

        internal static string SuiteUnits_CA_Metric_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_CA_Metric_Description", resourceCulture);
            }
        }

        internal static string SuiteUnits_kgs {
            get {
                return ResourceManager.GetString("SuiteUnits_kgs", resourceCulture);
            }
        }

        internal static string SuiteUnits_kgs_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_kgs_Description", resourceCulture);
            }
        }

        internal static string SuiteUnits_kncm {
            get {
                return ResourceManager.GetString("SuiteUnits_kncm", resourceCulture);
            }
        }

        internal static string SuiteUnits_kncm_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_kncm_Description", resourceCulture);
            }
        }

        internal static string SuiteUnits_knm {
            get {
                return ResourceManager.GetString("SuiteUnits_knm", resourceCulture);
            }
        }

        internal static string SuiteUnits_knm_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_knm_Description", resourceCulture);
            }
        }

        internal static string SuiteUnits_knmbcf {
            get {
                return ResourceManager.GetString("SuiteUnits_knmbcf", resourceCulture);
            }
        }

        internal static string SuiteUnits_knmbcf_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_knmbcf_Description", resourceCulture);
            }
        }

        internal static string SuiteUnits_knmm {
            get {
                return ResourceManager.GetString("SuiteUnits_knmm", resourceCulture);
            }
        }

        internal static string SuiteUnits_knmm_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_knmm_Description", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbffiiss_d {
            get {
                return ResourceManager.GetString("SuiteUnits_lbffiiss_d", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbffiiss_d_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_lbffiiss_d_Description", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbFID {
            get {
                return ResourceManager.GetString("SuiteUnits_lbFID", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbFID_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_lbFID_Description", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbfif {
            get {
                return ResourceManager.GetString("SuiteUnits_lbfif", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbfif_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_lbfif_Description", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbfif_t {
            get {
                return ResourceManager.GetString("SuiteUnits_lbfif_t", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbfif_t_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_lbfif_t_Description", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbfifs_d {
            get {
                return ResourceManager.GetString("SuiteUnits_lbfifs_d", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbfifs_d_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_lbfifs_d_Description", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbfifs_t {
            get {
                return ResourceManager.GetString("SuiteUnits_lbfifs_t", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbfifs_t_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_lbfifs_t_Description", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbfiiss_d {
            get {
                return ResourceManager.GetString("SuiteUnits_lbfiiss_d", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbfiiss_d_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_lbfiiss_d_Description", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbfis {
            get {
                return ResourceManager.GetString("SuiteUnits_lbfis", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbfis_d {
            get {
                return ResourceManager.GetString("SuiteUnits_lbfis_d", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbfis_d_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_lbfis_d_Description", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbfis_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_lbfis_Description", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbfis_t {
            get {
                return ResourceManager.GetString("SuiteUnits_lbfis_t", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbfis_t_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_lbfis_t_Description", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbFT {
            get {
                return ResourceManager.GetString("SuiteUnits_lbFT", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbFT_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_lbFT_Description", resourceCulture);
            }
        }

        internal static string SuiteUnits_lbis {
            get {
                return ResourceManager.GetString("SuiteUnits_lbis", resourceCulture);
            }
        }
    }
}
