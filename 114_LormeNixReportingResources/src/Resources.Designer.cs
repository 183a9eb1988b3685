namespace LormeNix.Reporting.Resources
{
    namespace Properties
    {
        
        internal partial class Resources
        {
            internal static string ComposerModel_CodeHasClashesMessage
            {
                get
                {
                    return ResourceManager.GetString("ComposerModel_CodeHasClashesMessage", resourceCulture);
                }
            }
            
            internal static string ComposerModel_CodeMergeFailedMessage
            {
                get
                {
                    return ResourceManager.GetString("ComposerModel_CodeMergeFailedMessage", resourceCulture);
                }
            }
            
            internal static string ComposerModel_CompiledReportNameFormat
            {
                get
                {
                    return ResourceManager.GetString("ComposerModel_CompiledReportNameFormat", resourceCulture);
                }
            }
            
            internal static string ComposerModel_ConvertedReportNameFormat
            {
                get
                {
                    return ResourceManager.GetString("ComposerModel_ConvertedReportNameFormat", resourceCulture);
                }
            }
            
            internal static string ComposerModel_CustomPageSize_DisplayName
            {
                get
                {
                    return ResourceManager.GetString("ComposerModel_CustomPageSize_DisplayName", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_AlternateBlockContainer_IsGroupEnd
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_AlternateBlockContainer_IsGroupEnd", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_AlternateBlockContainer_IsGroupStart
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_AlternateBlockContainer_IsGroupStart", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_AlternateBlockContainer_IsStacked
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_AlternateBlockContainer_IsStacked", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_AlternateBlockContainer_StartOnNewPage
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_AlternateBlockContainer_StartOnNewPage", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_AlternateBlockContainer_TopSpacing
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_AlternateBlockContainer_TopSpacing", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_BlockConfigSetting_Format
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_BlockConfigSetting_Format", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ComposedReport_AllowedContextTypes
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ComposedReport_AllowedContextTypes", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ComposedReport_BottomPageMargin
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ComposedReport_BottomPageMargin", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ComposedReport_Categories
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ComposedReport_Categories", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ComposedReport_CustomPageHeight
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ComposedReport_CustomPageHeight", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ComposedReport_CustomPageWidth
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ComposedReport_CustomPageWidth", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ComposedReport_Description
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ComposedReport_Description", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ComposedReport_DynamicMargins
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ComposedReport_DynamicMargins", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ComposedReport_IsSecured
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ComposedReport_IsSecured", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ComposedReport_LeftPageMargin
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ComposedReport_LeftPageMargin", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ComposedReport_Name
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ComposedReport_Name", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ComposedReport_PageSize
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ComposedReport_PageSize", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ComposedReport_PrimaryContextType
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ComposedReport_PrimaryContextType", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ComposedReport_ReportSettings
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ComposedReport_ReportSettings", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ComposedReport_RightPageMargin
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ComposedReport_RightPageMargin", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ComposedReport_SettingAndParameterMode
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ComposedReport_SettingAndParameterMode", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ComposedReport_SharedImage
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ComposedReport_SharedImage", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ComposedReport_TopPageMargin
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ComposedReport_TopPageMargin", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ContextGroup_Filters
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ContextGroup_Filters", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ContextGroup_Sorts
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ContextGroup_Sorts", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_FloatingBlock_FloatingLeft
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_FloatingBlock_FloatingLeft", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_FloatingBlock_FloatingTop
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_FloatingBlock_FloatingTop", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_FloatingBlockContainer_IsGroupEnd
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_FloatingBlockContainer_IsGroupEnd", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_FloatingBlockContainer_IsGroupStart
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_FloatingBlockContainer_IsGroupStart", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_FloatingBlockContainer_StartOnNewPage
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_FloatingBlockContainer_StartOnNewPage", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_FloatingBlockContainer_TopSpacing
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_FloatingBlockContainer_TopSpacing", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ReportBlockInstance_BlockSettings
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ReportBlockInstance_BlockSettings", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ReportBlockInstance_CriSettings
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ReportBlockInstance_CriSettings", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyDesc_ReportBlockInstance_InclusionFilters
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyDesc_ReportBlockInstance_InclusionFilters", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_AlternateBlockContainer_IsGroupEnd
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_AlternateBlockContainer_IsGroupEnd", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_AlternateBlockContainer_IsGroupStart
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_AlternateBlockContainer_IsGroupStart", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_AlternateBlockContainer_IsStacked
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_AlternateBlockContainer_IsStacked", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_AlternateBlockContainer_StartOnNewPage
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_AlternateBlockContainer_StartOnNewPage", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_AlternateBlockContainer_TopSpacing
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_AlternateBlockContainer_TopSpacing", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ComposedReport_AllowedContextTypes
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ComposedReport_AllowedContextTypes", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ComposedReport_BottomPageMargin
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ComposedReport_BottomPageMargin", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ComposedReport_Categories
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ComposedReport_Categories", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ComposedReport_CustomPageHeight
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ComposedReport_CustomPageHeight", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ComposedReport_CustomPageWidth
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ComposedReport_CustomPageWidth", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ComposedReport_Description
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ComposedReport_Description", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ComposedReport_DynamicMargins
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ComposedReport_DynamicMargins", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ComposedReport_IsSecured
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ComposedReport_IsSecured", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ComposedReport_LeftPageMargin
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ComposedReport_LeftPageMargin", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ComposedReport_Name
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ComposedReport_Name", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ComposedReport_PageSize
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ComposedReport_PageSize", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ComposedReport_PrimaryContextType
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ComposedReport_PrimaryContextType", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ComposedReport_ReportSettings
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ComposedReport_ReportSettings", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ComposedReport_RightPageMargin
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ComposedReport_RightPageMargin", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ComposedReport_SettingAndParameterMode
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ComposedReport_SettingAndParameterMode", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ComposedReport_SharedImage
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ComposedReport_SharedImage", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ComposedReport_TopPageMargin
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ComposedReport_TopPageMargin", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ContextGroup_Filters
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ContextGroup_Filters", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ContextGroup_Sorts
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ContextGroup_Sorts", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_FloatingBlock_FloatingLeft
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_FloatingBlock_FloatingLeft", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_FloatingBlock_FloatingTop
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_FloatingBlock_FloatingTop", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_FloatingBlockContainer_IsGroupEnd
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_FloatingBlockContainer_IsGroupEnd", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_FloatingBlockContainer_IsGroupStart
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_FloatingBlockContainer_IsGroupStart", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_FloatingBlockContainer_StartOnNewPage
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_FloatingBlockContainer_StartOnNewPage", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_FloatingBlockContainer_TopSpacing
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_FloatingBlockContainer_TopSpacing", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ReportBlockInstance_BlockSettings
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ReportBlockInstance_BlockSettings", resourceCulture);
                }
            }
            
            internal static string ComposerPropertyName_ReportBlockInstance_InclusionFilters
            {
                get
                {
                    return ResourceManager.GetString("ComposerPropertyName_ReportBlockInstance_InclusionFilters", resourceCulture);
                }
            }
            
            internal static string ComposerReport_InvalidPageHeight
            {
                get
                {
                    return ResourceManager.GetString("ComposerReport_InvalidPageHeight", resourceCulture);
                }
            }
            
            internal static string ComposerReport_InvalidPageSize
            {
                get
                {
                    return ResourceManager.GetString("ComposerReport_InvalidPageSize", resourceCulture);
                }
            }
            
            internal static string ComposerReport_InvalidPageWidth
            {
                get
                {
                    return ResourceManager.GetString("ComposerReport_InvalidPageWidth", resourceCulture);
                }
            }
            
            internal static string ComposerSize_InvalidSize
            {
                get
                {
                    return ResourceManager.GetString("ComposerSize_InvalidSize", resourceCulture);
                }
            }
            
            internal static string ConfigurationDataType_Boolean
            {
                get
                {
                    return ResourceManager.GetString("ConfigurationDataType_Boolean", resourceCulture);
                }
            }
            
            internal static string ConfigurationDataType_Color
            {
                get
                {
                    return ResourceManager.GetString("ConfigurationDataType_Color", resourceCulture);
                }
            }
            
            internal static string ConfigurationDataType_DateTime
            {
                get
                {
                    return ResourceManager.GetString("ConfigurationDataType_DateTime", resourceCulture);
                }
            }
            
            internal static string ConfigurationDataType_Decimal
            {
                get
                {
                    return ResourceManager.GetString("ConfigurationDataType_Decimal", resourceCulture);
                }
            }
            
            internal static string ConfigurationDataType_Double
            {
                get
                {
                    return ResourceManager.GetString("ConfigurationDataType_Double", resourceCulture);
                }
            }
            
            internal static string ConfigurationDataType_Font
            {
                get
                {
                    return ResourceManager.GetString("ConfigurationDataType_Font", resourceCulture);
                }
            }
            
            internal static string ConfigurationDataType_Int32
            {
                get
                {
                    return ResourceManager.GetString("ConfigurationDataType_Int32", resourceCulture);
                }
            }
            
            internal static string ConfigurationDataType_Int64
            {
                get
                {
                    return ResourceManager.GetString("ConfigurationDataType_Int64", resourceCulture);
                }
            }
            
            internal static string ConfigurationDataType_Length
            {
                get
                {
                    return ResourceManager.GetString("ConfigurationDataType_Length", resourceCulture);
                }
            }
            
            internal static string ConfigurationDataType_RSize
            {
                get
                {
                    return ResourceManager.GetString("ConfigurationDataType_RSize", resourceCulture);
                }
            }
            
            internal static string ConfigurationDataType_String
            {
                get
                {
                    return ResourceManager.GetString("ConfigurationDataType_String", resourceCulture);
                }
            }
            
            internal static string ConfigureDeliveryDefinitionWindow_Title_DefaultDeliveryDefinition
            {
                get
                {
                    return ResourceManager.GetString("ConfigureDeliveryDefinitionWindow_Title_DefaultDeliveryDefinition", resourceCulture);
                }
            }
            
            internal static string ConfigureDeliveryDefinitionWindow_Title_ReportDeliveryDefinition
            {
                get
                {
                    return ResourceManager.GetString("ConfigureDeliveryDefinitionWindow_Title_ReportDeliveryDefinition", resourceCulture);
                }
            }
            
            internal static string ConfigureDeliveryDefinitionWindow_Title_ReportDeliveryTarget
            {
                get
                {
                    return ResourceManager.GetString("ConfigureDeliveryDefinitionWindow_Title_ReportDeliveryTarget", resourceCulture);
                }
            }
            
            internal static string ConfigureDeliveryDefinitionWindow_Title_SchemeDeliveryTarget
            {
                get
                {
                    return ResourceManager.GetString("ConfigureDeliveryDefinitionWindow_Title_SchemeDeliveryTarget", resourceCulture);
                }
            }
            
            internal static string ConfigureDimensionStyleOverridesViewModel_ColourErrorFormat
            {
                get
                {
                    return ResourceManager.GetString("ConfigureDimensionStyleOverridesViewModel_ColourErrorFormat", resourceCulture);
                }
            }
            
            internal static string ConfigureDimensionStyleOverridesViewModel_SizeErrorFormat
            {
                get
                {
                    return ResourceManager.GetString("ConfigureDimensionStyleOverridesViewModel_SizeErrorFormat", resourceCulture);
                }
            }
            
            internal static string ConfigureDynamicColumnSettingViewModel_ColumnLimitTextFormat
            {
                get
                {
                    return ResourceManager.GetString("ConfigureDynamicColumnSettingViewModel_ColumnLimitTextFormat", resourceCulture);
                }
            }
            
            internal static string ConfigureDynamicColumnsSettingViewModel_Configure_Title
            {
                get
                {
                    return ResourceManager.GetString("ConfigureDynamicColumnsSettingViewModel_Configure_Title", resourceCulture);
                }
            }
            
            internal static string ConfigureDynamicColumnsSettingViewModel_EditValue_Title
            {
                get
                {
                    return ResourceManager.GetString("ConfigureDynamicColumnsSettingViewModel_EditValue_Title", resourceCulture);
                }
            }
            
            internal static string ConfigureDynamicColumnsSettingViewModel_ValidationErrorsMessage
            {
                get
                {
                    return ResourceManager.GetString("ConfigureDynamicColumnsSettingViewModel_ValidationErrorsMessage", resourceCulture);
                }
            }
            
            internal static string ConfigureHangerDimensionPositionsViewModel_SizeErrorFormat
            {
                get
                {
                    return ResourceManager.GetString("ConfigureHangerDimensionPositionsViewModel_SizeErrorFormat", resourceCulture);
                }
            }
            
            internal static string ConfigurePageSize_Title_AddNew
            {
                get
                {
                    return ResourceManager.GetString("ConfigurePageSize_Title_AddNew", resourceCulture);
                }
            }
            
            internal static string ConfigurePageSize_Title_Edit
            {
                get
                {
                    return ResourceManager.GetString("ConfigurePageSize_Title_Edit", resourceCulture);
                }
            }
            
            internal static string ConfigurePrinterViewModel_EditPrinterPropertiesErrorFormat
            {
                get
                {
                    return ResourceManager.GetString("ConfigurePrinterViewModel_EditPrinterPropertiesErrorFormat", resourceCulture);
                }
            }
            
            internal static string ConfigurePrinterViewModel_InvalidPageRangeError
            {
                get
                {
                    return ResourceManager.GetString("ConfigurePrinterViewModel_InvalidPageRangeError", resourceCulture);
                }
            }
            
            internal static string ConfigureTaskGallery_GalleryFilter_All
            {
                get
                {
                    return ResourceManager.GetString("ConfigureTaskGallery_GalleryFilter_All", resourceCulture);
                }
            }
            
            internal static string ConfigureTaskGallery_GalleryFilter_AllPrivate
            {
                get
                {
                    return ResourceManager.GetString("ConfigureTaskGallery_GalleryFilter_AllPrivate", resourceCulture);
                }
            }
            
            internal static string ConfigureTaskGallery_GalleryFilter_AllPublic
            {
                get
                {
                    return ResourceManager.GetString("ConfigureTaskGallery_GalleryFilter_AllPublic", resourceCulture);
                }
            }
            
            internal static string ConfigureTaskGallery_TaskNameUnique_ErrorFormat
            {
                get
                {
                    return ResourceManager.GetString("ConfigureTaskGallery_TaskNameUnique_ErrorFormat", resourceCulture);
                }
            }
            
            internal static string ConfigureTaskGallery_Validation_NameNotUnique
            {
                get
                {
                    return ResourceManager.GetString("ConfigureTaskGallery_Validation_NameNotUnique", resourceCulture);
                }
            }
            
            internal static string ConfigureTaskGalleryViewModel_CannotApply
            {
                get
                {
                    return ResourceManager.GetString("ConfigureTaskGalleryViewModel_CannotApply", resourceCulture);
                }
            }
            
            internal static string ContextDescriptor_RequestingContextDescription
            {
                get
                {
                    return ResourceManager.GetString("ContextDescriptor_RequestingContextDescription", resourceCulture);
                }
            }
            
            internal static string ContextDescriptor_RequestingContextDisplayName
            {
                get
                {
                    return ResourceManager.GetString("ContextDescriptor_RequestingContextDisplayName", resourceCulture);
                }
            }
            
            internal static string ContextLoop_AnyAllowed
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_AnyAllowed", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Batch
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Batch", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Bundle
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Bundle", resourceCulture);
                }
            }
            
            internal static string ContextLoop_CallOff
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_CallOff", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Contact
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Contact", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Customer
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Customer", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Employee
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Employee", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Facility
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Facility", resourceCulture);
                }
            }
            
            internal static string ContextLoop_FloorContainer
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_FloorContainer", resourceCulture);
                }
            }
            
            internal static string ContextLoop_FloorPanel
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_FloorPanel", resourceCulture);
                }
            }
            
            internal static string ContextLoop_FrameItem
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_FrameItem", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Invoice
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Invoice", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Item
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Item", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Level
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Level", resourceCulture);
                }
            }
            
            internal static string ContextLoop_MaterialCategory
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_MaterialCategory", resourceCulture);
                }
            }
            
            internal static string ContextLoop_MaterialCostCategory
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_MaterialCostCategory", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Member
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Member", resourceCulture);
                }
            }
            
            internal static string ContextLoop_MultiFamilyUnit
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_MultiFamilyUnit", resourceCulture);
                }
            }
            
            internal static string ContextLoop_OperatingCompany
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_OperatingCompany", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Organization
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Organization", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Plane
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Plane", resourceCulture);
                }
            }
            
            internal static string ContextLoop_PlanViewMaterialsList
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_PlanViewMaterialsList", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Project
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Project", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Set
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Set", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Structure
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Structure", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Supplier
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Supplier", resourceCulture);
                }
            }
            
            internal static string ContextLoop_SupplierGroup
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_SupplierGroup", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Transaction
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Transaction", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Trip
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Trip", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Truss
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Truss", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Unexpected
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Unexpected", resourceCulture);
                }
            }
            
            internal static string ContextLoop_Wall
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_Wall", resourceCulture);
                }
            }
            
            internal static string ContextLoop_WoodWall
            {
                get
                {
                    return ResourceManager.GetString("ContextLoop_WoodWall", resourceCulture);
                }
            }
            
            internal static string ContextParameters_SaveErrorsHeading
            {
                get
                {
                    return ResourceManager.GetString("ContextParameters_SaveErrorsHeading", resourceCulture);
                }
            }
            
            internal static string ContextSelectionManager_NoContextManagerForReport
            {
                get
                {
                    return ResourceManager.GetString("ContextSelectionManager_NoContextManagerForReport", resourceCulture);
                }
            }
            
            internal static string ContextSelectionManager_NoContextManagerForScheme
            {
                get
                {
                    return ResourceManager.GetString("ContextSelectionManager_NoContextManagerForScheme", resourceCulture);
                }
            }
            
            internal static string ControllingSettingSetState_False
            {
                get
                {
                    return ResourceManager.GetString("ControllingSettingSetState_False", resourceCulture);
                }
            }
            
            internal static string ControllingSettingSetState_True
            {
                get
                {
                    return ResourceManager.GetString("ControllingSettingSetState_True", resourceCulture);
                }
            }
            
            internal static string CriConfiguration_Save_ErrorFormat
            {
                get
                {
                    return ResourceManager.GetString("CriConfiguration_Save_ErrorFormat", resourceCulture);
                }
            }
            
            internal static string CriDatabaseSaveFailed_HeadingText
            {
                get
                {
                    return ResourceManager.GetString("CriDatabaseSaveFailed_HeadingText", resourceCulture);
                }
            }
            
            internal static string CriSettings_CriInstanceFailed
            {
                get
                {
                    return ResourceManager.GetString("CriSettings_CriInstanceFailed", resourceCulture);
                }
            }
            
            internal static string CriSettings_InvalidInput
            {
                get
                {
                    return ResourceManager.GetString("CriSettings_InvalidInput", resourceCulture);
                }
            }
            
            internal static string CriSettings_ToString_Format
            {
                get
                {
                    return ResourceManager.GetString("CriSettings_ToString_Format", resourceCulture);
                }
            }
            
            internal static string CsvLineEnding_CRLF
            {
                get
                {
                    return ResourceManager.GetString("CsvLineEnding_CRLF", resourceCulture);
                }
            }
            
            internal static string CsvLineEnding_LF
            {
                get
                {
                    return ResourceManager.GetString("CsvLineEnding_LF", resourceCulture);
                }
            }
            
            internal static string CustomReportItem_FailedToLoad
            {
                get
                {
                    return ResourceManager.GetString("CustomReportItem_FailedToLoad", resourceCulture);
                }
            }
            
            internal static string CutMemberType_ApexRef
            {
                get
                {
                    return ResourceManager.GetString("CutMemberType_ApexRef", resourceCulture);
                }
            }
            
            internal static string CutMemberType_Beam
            {
                get
                {
                    return ResourceManager.GetString("CutMemberType_Beam", resourceCulture);
                }
            }
            
            internal static string CutMemberType_Block
            {
                get
                {
                    return ResourceManager.GetString("CutMemberType_Block", resourceCulture);
                }
            }
            
            internal static string CutMemberType_BottomChord
            {
                get
                {
                    return ResourceManager.GetString("CutMemberType_BottomChord", resourceCulture);
                }
            }
            
            internal static string CutMemberType_BottomJack
            {
                get
                {
                    return ResourceManager.GetString("CutMemberType_BottomJack", resourceCulture);
                }
            }
            
            internal static string CutMemberType_BottomPlate
            {
                get
                {
                    return ResourceManager.GetString("CutMemberType_BottomPlate", resourceCulture);
                }
            }
            
            internal static string CutMemberType_Bracing
            {
                get
                {
                    return ResourceManager.GetString("CutMemberType_Bracing", resourceCulture);
                }
            }
            
            internal static string CutMemberType_BRef
            {
                get
                {
                    return ResourceManager.GetString("CutMemberType_BRef", resourceCulture);
                }
            }
            
            internal static string CutMemberType_Ceiling
            {
                get
                {
                    return ResourceManager.GetString("CutMemberType_Ceiling", resourceCulture);
                }
            }
            
            internal static string CutMemberType_Collar
            {
                get
                {
                    return ResourceManager.GetString("CutMemberType_Collar", resourceCulture);
                }
            }
            
            internal static string CutMemberType_Connector
            {
                get
                {
                    return ResourceManager.GetString("CutMemberType_Connector", resourceCulture);
                }
            }
            
            internal static string CutMemberType_CriticalStud
            {
                get
                {
                    return ResourceManager.GetString("CutMemberType_CriticalStud", resourceCulture);
                }
            }
        }
    }
}
