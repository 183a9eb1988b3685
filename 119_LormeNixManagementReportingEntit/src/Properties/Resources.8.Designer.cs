namespace LormeNix.Management.Reporting.Entities.Properties {
    internal partial class Resources {
        
        internal static string ProductionSortedMemberField_PickingListWholeJobDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_PickingListWholeJobDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_PickingListWholeJobDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_PickingListWholeJobDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_PlumbLengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_PlumbLengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_PlumbLengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_PlumbLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ProductionSortOrderDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ProductionSortOrderDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ProductionSortOrderDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ProductionSortOrderDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_QuantityDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_QuantityDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_QuantityDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_QuantityDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_RazerLengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_RazerLengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_RazerLengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_RazerLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ScarfLengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ScarfLengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ScarfLengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ScarfLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SchemeNameDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SchemeNameDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SchemeNameDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SchemeNameDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SeatLengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SeatLengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SeatLengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SeatLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SecondOffsetLeftDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SecondOffsetLeftDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SecondOffsetLeftDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SecondOffsetLeftDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SecondOffsetRightDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SecondOffsetRightDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SecondOffsetRightDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SecondOffsetRightDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ShowDividerLinesDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ShowDividerLinesDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ShowDividerLinesDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ShowDividerLinesDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ShowOnCatcherListDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ShowOnCatcherListDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ShowOnCatcherListDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ShowOnCatcherListDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ShowOnCuttingListDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ShowOnCuttingListDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ShowOnCuttingListDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ShowOnCuttingListDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ShowOnPickingListDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ShowOnPickingListDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ShowOnPickingListDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ShowOnPickingListDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ShowRecordNumbersAtDefaultSpacingDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ShowRecordNumbersAtDefaultSpacingDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ShowRecordNumbersAtDefaultSpacingDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ShowRecordNumbersAtDefaultSpacingDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ShowRecordNumbersEveryTenthRecordDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ShowRecordNumbersEveryTenthRecordDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ShowRecordNumbersEveryTenthRecordDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ShowRecordNumbersEveryTenthRecordDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ShowTForOverallLengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ShowTForOverallLengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ShowTForOverallLengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ShowTForOverallLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ShowZForStockLengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ShowZForStockLengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ShowZForStockLengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ShowZForStockLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SMIJigCodeDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SMIJigCodeDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SMIJigCodeDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SMIJigCodeDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SMITrussGroupDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SMITrussGroupDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SMITrussGroupDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SMITrussGroupDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SMITrussSequenceDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SMITrussSequenceDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SMITrussSequenceDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SMITrussSequenceDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SortNameDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SortNameDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SortNameDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SortNameDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SortOrderInSchemeDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SortOrderInSchemeDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SortOrderInSchemeDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SortOrderInSchemeDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_StructureReferenceDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_StructureReferenceDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_StructureReferenceDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_StructureReferenceDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SuppressRepeatedTrussMarksDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SuppressRepeatedTrussMarksDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_SuppressRepeatedTrussMarksDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_SuppressRepeatedTrussMarksDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_TopOffsetLeftDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_TopOffsetLeftDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_TopOffsetLeftDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_TopOffsetLeftDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_TopOffsetRightDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_TopOffsetRightDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_TopOffsetRightDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_TopOffsetRightDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_TopSideLengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_TopSideLengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_TopSideLengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_TopSideLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_TurboWebOverallLengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_TurboWebOverallLengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_TurboWebOverallLengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_TurboWebOverallLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_UseDittoMarksOnCuttingDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_UseDittoMarksOnCuttingDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_UseDittoMarksOnCuttingDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_UseDittoMarksOnCuttingDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_UserCamberRadiusDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_UserCamberRadiusDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_UserCamberRadiusDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_UserCamberRadiusDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_UserIsCamberedDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_UserIsCamberedDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_UserIsCamberedDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_UserIsCamberedDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_UserTreatmentCodeDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_UserTreatmentCodeDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_UserTreatmentCodeDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_UserTreatmentCodeDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_UserTreatmentTypeDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_UserTreatmentTypeDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_UserTreatmentTypeDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_UserTreatmentTypeDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_UsesTurboWebCuttingDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_UsesTurboWebCuttingDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_UsesTurboWebCuttingDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_UsesTurboWebCuttingDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_UsesTurboWebStockCuttingDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_UsesTurboWebStockCuttingDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_UsesTurboWebStockCuttingDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_UsesTurboWebStockCuttingDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_WorkstationDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_WorkstationDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_WorkstationDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_WorkstationDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_WorkstationTypeDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_WorkstationTypeDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_WorkstationTypeDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_WorkstationTypeDisplayName", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ZLengthDescription {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ZLengthDescription", resourceCulture);
            }
        }
        
        internal static string ProductionSortedMemberField_ZLengthDisplayName {
            get {
                return ResourceManager.GetString("ProductionSortedMemberField_ZLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ProjectResultField_AttachmentFullPathDescription {
            get {
                return ResourceManager.GetString("ProjectResultField_AttachmentFullPathDescription", resourceCulture);
            }
        }
        
        internal static string ProjectResultField_AttachmentFullPathDisplayName {
            get {
                return ResourceManager.GetString("ProjectResultField_AttachmentFullPathDisplayName", resourceCulture);
            }
        }
        
        internal static string ProjectResultField_SubdivisionDescription {
            get {
                return ResourceManager.GetString("ProjectResultField_SubdivisionDescription", resourceCulture);
            }
        }
        
        internal static string ProjectResultField_SubdivisionDisplayName {
            get {
                return ResourceManager.GetString("ProjectResultField_SubdivisionDisplayName", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderNumberResultField_DescriptionDescription {
            get {
                return ResourceManager.GetString("PurchaseOrderNumberResultField_DescriptionDescription", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderNumberResultField_DescriptionDisplayName {
            get {
                return ResourceManager.GetString("PurchaseOrderNumberResultField_DescriptionDisplayName", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderNumberResultField_IdDescription {
            get {
                return ResourceManager.GetString("PurchaseOrderNumberResultField_IdDescription", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderNumberResultField_IdDisplayName {
            get {
                return ResourceManager.GetString("PurchaseOrderNumberResultField_IdDisplayName", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderNumberResultField_LevelDescription {
            get {
                return ResourceManager.GetString("PurchaseOrderNumberResultField_LevelDescription", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderNumberResultField_LevelDisplayName {
            get {
                return ResourceManager.GetString("PurchaseOrderNumberResultField_LevelDisplayName", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderNumberResultField_OwnerIdDescription {
            get {
                return ResourceManager.GetString("PurchaseOrderNumberResultField_OwnerIdDescription", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderNumberResultField_OwnerIdDisplayName {
            get {
                return ResourceManager.GetString("PurchaseOrderNumberResultField_OwnerIdDisplayName", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderNumberResultField_ReferenceDescription {
            get {
                return ResourceManager.GetString("PurchaseOrderNumberResultField_ReferenceDescription", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderNumberResultField_ReferenceDisplayName {
            get {
                return ResourceManager.GetString("PurchaseOrderNumberResultField_ReferenceDisplayName", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_AdditionalBillingAddresses {
            get {
                return ResourceManager.GetString("QueryParameter_Description_AdditionalBillingAddresses", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_AdditionalEmailAddresses {
            get {
                return ResourceManager.GetString("QueryParameter_Description_AdditionalEmailAddresses", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_AdditionalNotes {
            get {
                return ResourceManager.GetString("QueryParameter_Description_AdditionalNotes", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_AdditionalPhoneNumbers {
            get {
                return ResourceManager.GetString("QueryParameter_Description_AdditionalPhoneNumbers", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_AdditionalPostalAddresses {
            get {
                return ResourceManager.GetString("QueryParameter_Description_AdditionalPostalAddresses", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_AggregateGhosts {
            get {
                return ResourceManager.GetString("QueryParameter_Description_AggregateGhosts", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_AssignedEntitiesByCalendarName {
            get {
                return ResourceManager.GetString("QueryParameter_Description_AssignedEntitiesByCalendarName", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_ComponentDetails {
            get {
                return ResourceManager.GetString("QueryParameter_Description_ComponentDetails", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_ComponentPieceGeometryDetails {
            get {
                return ResourceManager.GetString("QueryParameter_Description_ComponentPieceGeometryDetails", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_ConsolidatePackage {
            get {
                return ResourceManager.GetString("QueryParameter_Description_ConsolidatePackage", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_ConsolidationFields {
            get {
                return ResourceManager.GetString("QueryParameter_Description_ConsolidationFields", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_DesignProperties {
            get {
                return ResourceManager.GetString("QueryParameter_Description_DesignProperties", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_ItemConfigurationsAndProperties {
            get {
                return ResourceManager.GetString("QueryParameter_Description_ItemConfigurationsAndProperties", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_LaborWorkTypes {
            get {
                return ResourceManager.GetString("QueryParameter_Description_LaborWorkTypes", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_ModelEntityProperties {
            get {
                return ResourceManager.GetString("QueryParameter_Description_ModelEntityProperties", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_OTHistory {
            get {
                return ResourceManager.GetString("QueryParameter_Description_OTHistory", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_ParameterAllEmployees {
            get {
                return ResourceManager.GetString("QueryParameter_Description_ParameterAllEmployees", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_ParameterCalendarName {
            get {
                return ResourceManager.GetString("QueryParameter_Description_ParameterCalendarName", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_ParameterCompanyTypes {
            get {
                return ResourceManager.GetString("QueryParameter_Description_ParameterCompanyTypes", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_ParameterEmployeeSkills {
            get {
                return ResourceManager.GetString("QueryParameter_Description_ParameterEmployeeSkills", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_ParameterEndDate {
            get {
                return ResourceManager.GetString("QueryParameter_Description_ParameterEndDate", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_ParameterFacilityName {
            get {
                return ResourceManager.GetString("QueryParameter_Description_ParameterFacilityName", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_ParameterOTCustomer {
            get {
                return ResourceManager.GetString("QueryParameter_Description_ParameterOTCustomer", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_ParameterOTSalesPerson {
            get {
                return ResourceManager.GetString("QueryParameter_Description_ParameterOTSalesPerson", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_ParameterOTStatus {
            get {
                return ResourceManager.GetString("QueryParameter_Description_ParameterOTStatus", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_ParameterProductionPackReference {
            get {
                return ResourceManager.GetString("QueryParameter_Description_ParameterProductionPackReference", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_ParameterStartDate {
            get {
                return ResourceManager.GetString("QueryParameter_Description_ParameterStartDate", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_ParameterWorkStationName {
            get {
                return ResourceManager.GetString("QueryParameter_Description_ParameterWorkStationName", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_PartCode {
            get {
                return ResourceManager.GetString("QueryParameter_Description_PartCode", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_PartCode_SpecialOrder {
            get {
                return ResourceManager.GetString("QueryParameter_Description_PartCode_SpecialOrder", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_PieceDetails {
            get {
                return ResourceManager.GetString("QueryParameter_Description_PieceDetails", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_Pricing {
            get {
                return ResourceManager.GetString("QueryParameter_Description_Pricing", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_StructureHistory {
            get {
                return ResourceManager.GetString("QueryParameter_Description_StructureHistory", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_StructureModelProperties {
            get {
                return ResourceManager.GetString("QueryParameter_Description_StructureModelProperties", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_TrackingPoints {
            get {
                return ResourceManager.GetString("QueryParameter_Description_TrackingPoints", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_UserDefinedFields {
            get {
                return ResourceManager.GetString("QueryParameter_Description_UserDefinedFields", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Description_WoodWallComponentTypes {
            get {
                return ResourceManager.GetString("QueryParameter_Description_WoodWallComponentTypes", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_AdditionalBillingAddresses {
            get {
                return ResourceManager.GetString("QueryParameter_Name_AdditionalBillingAddresses", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_AdditionalEmailAddresses {
            get {
                return ResourceManager.GetString("QueryParameter_Name_AdditionalEmailAddresses", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_AdditionalNotes {
            get {
                return ResourceManager.GetString("QueryParameter_Name_AdditionalNotes", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_AdditionalPhoneNumbers {
            get {
                return ResourceManager.GetString("QueryParameter_Name_AdditionalPhoneNumbers", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_AdditionalPostalAddresses {
            get {
                return ResourceManager.GetString("QueryParameter_Name_AdditionalPostalAddresses", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_AggregateGhosts {
            get {
                return ResourceManager.GetString("QueryParameter_Name_AggregateGhosts", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_AssignedEntitiesByCalendarName {
            get {
                return ResourceManager.GetString("QueryParameter_Name_AssignedEntitiesByCalendarName", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_ComponentDetails {
            get {
                return ResourceManager.GetString("QueryParameter_Name_ComponentDetails", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_ComponentPieceGeometryDetails {
            get {
                return ResourceManager.GetString("QueryParameter_Name_ComponentPieceGeometryDetails", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_ConsolidatePackage {
            get {
                return ResourceManager.GetString("QueryParameter_Name_ConsolidatePackage", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_ConsolidationFields {
            get {
                return ResourceManager.GetString("QueryParameter_Name_ConsolidationFields", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_DesignProperties {
            get {
                return ResourceManager.GetString("QueryParameter_Name_DesignProperties", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_ItemConfigurationsAndProperties {
            get {
                return ResourceManager.GetString("QueryParameter_Name_ItemConfigurationsAndProperties", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_LaborWorkTypes {
            get {
                return ResourceManager.GetString("QueryParameter_Name_LaborWorkTypes", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_ModelEntityProperties {
            get {
                return ResourceManager.GetString("QueryParameter_Name_ModelEntityProperties", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_OTHistory {
            get {
                return ResourceManager.GetString("QueryParameter_Name_OTHistory", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_ParameterAllEmployees {
            get {
                return ResourceManager.GetString("QueryParameter_Name_ParameterAllEmployees", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_ParameterCalendarName {
            get {
                return ResourceManager.GetString("QueryParameter_Name_ParameterCalendarName", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_ParameterCompanyTypes {
            get {
                return ResourceManager.GetString("QueryParameter_Name_ParameterCompanyTypes", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_ParameterEmployeeSkills {
            get {
                return ResourceManager.GetString("QueryParameter_Name_ParameterEmployeeSkills", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_ParameterEndDate {
            get {
                return ResourceManager.GetString("QueryParameter_Name_ParameterEndDate", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_ParameterFacilityName {
            get {
                return ResourceManager.GetString("QueryParameter_Name_ParameterFacilityName", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_ParameterOTCustomer {
            get {
                return ResourceManager.GetString("QueryParameter_Name_ParameterOTCustomer", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_ParameterOTSalesPerson {
            get {
                return ResourceManager.GetString("QueryParameter_Name_ParameterOTSalesPerson", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_ParameterOTStatus {
            get {
                return ResourceManager.GetString("QueryParameter_Name_ParameterOTStatus", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_ParameterProductionPackReference {
            get {
                return ResourceManager.GetString("QueryParameter_Name_ParameterProductionPackReference", resourceCulture);
            }
        }
    }
}
