namespace LormeNix.Management.Reporting.Entities.Properties {
    internal partial class Resources {
        
        internal static string DataContextSymbolGroup_Structure {
            get {
                return ResourceManager.GetString("DataContextSymbolGroup_Structure", resourceCulture);
            }
        }
        
        internal static string DeadLoadBotChordDimDescription {
            get {
                return ResourceManager.GetString("DeadLoadBotChordDimDescription", resourceCulture);
            }
        }
        
        internal static string DeadLoadBotChordDimDisplayName {
            get {
                return ResourceManager.GetString("DeadLoadBotChordDimDisplayName", resourceCulture);
            }
        }
        
        internal static string DeadLoadTopChordDimDescription {
            get {
                return ResourceManager.GetString("DeadLoadTopChordDimDescription", resourceCulture);
            }
        }
        
        internal static string DeadLoadTopChordDimDisplayName {
            get {
                return ResourceManager.GetString("DeadLoadTopChordDimDisplayName", resourceCulture);
            }
        }
        
        internal static string DesignFacilityForExternalFilter {
            get {
                return ResourceManager.GetString("DesignFacilityForExternalFilter", resourceCulture);
            }
        }
        
        internal static string DesignStatusFgDescription {
            get {
                return ResourceManager.GetString("DesignStatusFgDescription", resourceCulture);
            }
        }
        
        internal static string DesignStatusFgDisplayName {
            get {
                return ResourceManager.GetString("DesignStatusFgDisplayName", resourceCulture);
            }
        }
        
        internal static string DoubleBevelQtyDescription {
            get {
                return ResourceManager.GetString("DoubleBevelQtyDescription", resourceCulture);
            }
        }
        
        internal static string DoubleBevelQtyDisplayName {
            get {
                return ResourceManager.GetString("DoubleBevelQtyDisplayName", resourceCulture);
            }
        }
        
        internal static string DynamicSettings_EntityTypeListSetting {
            get {
                return ResourceManager.GetString("DynamicSettings_EntityTypeListSetting", resourceCulture);
            }
        }
        
        internal static string DynamicSettings_EntityTypeListSetting_Description {
            get {
                return ResourceManager.GetString("DynamicSettings_EntityTypeListSetting_Description", resourceCulture);
            }
        }
        
        internal static string DynamicSettings_FilePathSetting {
            get {
                return ResourceManager.GetString("DynamicSettings_FilePathSetting", resourceCulture);
            }
        }
        
        internal static string DynamicSettings_ProductionWorkstationListSetting {
            get {
                return ResourceManager.GetString("DynamicSettings_ProductionWorkstationListSetting", resourceCulture);
            }
        }
        
        internal static string DynamicSettings_ProductionWorkstationListSetting_Description {
            get {
                return ResourceManager.GetString("DynamicSettings_ProductionWorkstationListSetting_Description", resourceCulture);
            }
        }
        
        internal static string DynamicSettings_ReportGroupListSetting {
            get {
                return ResourceManager.GetString("DynamicSettings_ReportGroupListSetting", resourceCulture);
            }
        }
        
        internal static string DynamicSettings_ReportGroupListSetting_Description {
            get {
                return ResourceManager.GetString("DynamicSettings_ReportGroupListSetting_Description", resourceCulture);
            }
        }
        
        internal static string DynamicSettings_StandardNoteListDisplayFormat {
            get {
                return ResourceManager.GetString("DynamicSettings_StandardNoteListDisplayFormat", resourceCulture);
            }
        }
        
        internal static string DynamicSettings_StandardNoteListSetting {
            get {
                return ResourceManager.GetString("DynamicSettings_StandardNoteListSetting", resourceCulture);
            }
        }
        
        internal static string DynamicSettings_StandardNoteListSetting_Description {
            get {
                return ResourceManager.GetString("DynamicSettings_StandardNoteListSetting_Description", resourceCulture);
            }
        }
        
        internal static string DynamicSettings_TrackingPointUserListSetting {
            get {
                return ResourceManager.GetString("DynamicSettings_TrackingPointUserListSetting", resourceCulture);
            }
        }
        
        internal static string DynamicSettings_TrackingPointUserListSetting_Description {
            get {
                return ResourceManager.GetString("DynamicSettings_TrackingPointUserListSetting_Description", resourceCulture);
            }
        }
        
        internal static string EmployeeField_EmailFlagDescription {
            get {
                return ResourceManager.GetString("EmployeeField_EmailFlagDescription", resourceCulture);
            }
        }
        
        internal static string EmployeeField_EmailFlagDisplayName {
            get {
                return ResourceManager.GetString("EmployeeField_EmailFlagDisplayName", resourceCulture);
            }
        }
        
        internal static string EmployeeField_EmployeeIdDescription {
            get {
                return ResourceManager.GetString("EmployeeField_EmployeeIdDescription", resourceCulture);
            }
        }
        
        internal static string EmployeeField_EmployeeIdDisplayName {
            get {
                return ResourceManager.GetString("EmployeeField_EmployeeIdDisplayName", resourceCulture);
            }
        }
        
        internal static string EmployeeField_MessageFlagDescription {
            get {
                return ResourceManager.GetString("EmployeeField_MessageFlagDescription", resourceCulture);
            }
        }
        
        internal static string EmployeeField_MessageFlagDisplayName {
            get {
                return ResourceManager.GetString("EmployeeField_MessageFlagDisplayName", resourceCulture);
            }
        }
        
        internal static string EmployeeField_SalesAreaDescription {
            get {
                return ResourceManager.GetString("EmployeeField_SalesAreaDescription", resourceCulture);
            }
        }
        
        internal static string EmployeeField_SalesAreaDisplayName {
            get {
                return ResourceManager.GetString("EmployeeField_SalesAreaDisplayName", resourceCulture);
            }
        }
        
        internal static string EmployeeField_SignatureDescription {
            get {
                return ResourceManager.GetString("EmployeeField_SignatureDescription", resourceCulture);
            }
        }
        
        internal static string EmployeeField_SignatureDisplayName {
            get {
                return ResourceManager.GetString("EmployeeField_SignatureDisplayName", resourceCulture);
            }
        }
        
        internal static string EmployeeField_SkillListDescription {
            get {
                return ResourceManager.GetString("EmployeeField_SkillListDescription", resourceCulture);
            }
        }
        
        internal static string EmployeeField_SkillListDisplayName {
            get {
                return ResourceManager.GetString("EmployeeField_SkillListDisplayName", resourceCulture);
            }
        }
        
        internal static string ExternalFilter_Validation_CantExtractFieldFormat {
            get {
                return ResourceManager.GetString("ExternalFilter_Validation_CantExtractFieldFormat", resourceCulture);
            }
        }
        
        internal static string ExternalFilter_Validation_FieldNotFoundFormat {
            get {
                return ResourceManager.GetString("ExternalFilter_Validation_FieldNotFoundFormat", resourceCulture);
            }
        }
        
        internal static string ExternalFilter_Validation_NotSupportMessage {
            get {
                return ResourceManager.GetString("ExternalFilter_Validation_NotSupportMessage", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_BusinessIdDescription {
            get {
                return ResourceManager.GetString("FacilityResultField_BusinessIdDescription", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_BusinessIdDisplayName {
            get {
                return ResourceManager.GetString("FacilityResultField_BusinessIdDisplayName", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_ExitMessageDescription {
            get {
                return ResourceManager.GetString("FacilityResultField_ExitMessageDescription", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_ExitMessageDisplayName {
            get {
                return ResourceManager.GetString("FacilityResultField_ExitMessageDisplayName", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_FacilityDefaultCountryDescription {
            get {
                return ResourceManager.GetString("FacilityResultField_FacilityDefaultCountryDescription", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_FacilityDefaultCountryDisplayName {
            get {
                return ResourceManager.GetString("FacilityResultField_FacilityDefaultCountryDisplayName", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_FacilityIdDescription {
            get {
                return ResourceManager.GetString("FacilityResultField_FacilityIdDescription", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_FacilityIdDisplayName {
            get {
                return ResourceManager.GetString("FacilityResultField_FacilityIdDisplayName", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_IsActiveDescription {
            get {
                return ResourceManager.GetString("FacilityResultField_IsActiveDescription", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_IsActiveDisplayName {
            get {
                return ResourceManager.GetString("FacilityResultField_IsActiveDisplayName", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_IsDesignDescription {
            get {
                return ResourceManager.GetString("FacilityResultField_IsDesignDescription", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_IsDesignDisplayName {
            get {
                return ResourceManager.GetString("FacilityResultField_IsDesignDisplayName", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_IsManufacturingDescription {
            get {
                return ResourceManager.GetString("FacilityResultField_IsManufacturingDescription", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_IsManufacturingDisplayName {
            get {
                return ResourceManager.GetString("FacilityResultField_IsManufacturingDisplayName", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_IsOwnerDescription {
            get {
                return ResourceManager.GetString("FacilityResultField_IsOwnerDescription", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_IsOwnerDisplayName {
            get {
                return ResourceManager.GetString("FacilityResultField_IsOwnerDisplayName", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_IsShippingDescription {
            get {
                return ResourceManager.GetString("FacilityResultField_IsShippingDescription", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_IsShippingDisplayName {
            get {
                return ResourceManager.GetString("FacilityResultField_IsShippingDisplayName", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_TaxIdDescription {
            get {
                return ResourceManager.GetString("FacilityResultField_TaxIdDescription", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_TaxIdDisplayName {
            get {
                return ResourceManager.GetString("FacilityResultField_TaxIdDisplayName", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_URLDescription {
            get {
                return ResourceManager.GetString("FacilityResultField_URLDescription", resourceCulture);
            }
        }
        
        internal static string FacilityResultField_URLDisplayName {
            get {
                return ResourceManager.GetString("FacilityResultField_URLDisplayName", resourceCulture);
            }
        }
        
        internal static string FillerLengthDimDescription {
            get {
                return ResourceManager.GetString("FillerLengthDimDescription", resourceCulture);
            }
        }
        
        internal static string FillerLengthDimDisplayName {
            get {
                return ResourceManager.GetString("FillerLengthDimDisplayName", resourceCulture);
            }
        }
        
        internal static string FilterHeader_EmployeeSalesArea {
            get {
                return ResourceManager.GetString("FilterHeader_EmployeeSalesArea", resourceCulture);
            }
        }
        
        internal static string FilterHeader_EmployeeSkillList {
            get {
                return ResourceManager.GetString("FilterHeader_EmployeeSkillList", resourceCulture);
            }
        }
        
        internal static string FilterHeader_Item {
            get {
                return ResourceManager.GetString("FilterHeader_Item", resourceCulture);
            }
        }
        
        internal static string FilterHeader_ProductionDetailGroup {
            get {
                return ResourceManager.GetString("FilterHeader_ProductionDetailGroup", resourceCulture);
            }
        }
        
        internal static string FilterHeader_SetTypes {
            get {
                return ResourceManager.GetString("FilterHeader_SetTypes", resourceCulture);
            }
        }
        
        internal static string FilterHeader_TrussSpanType {
            get {
                return ResourceManager.GetString("FilterHeader_TrussSpanType", resourceCulture);
            }
        }
        
        internal static string FilterKeyForTrackingPointID {
            get {
                return ResourceManager.GetString("FilterKeyForTrackingPointID", resourceCulture);
            }
        }
        
        internal static string FilterName_ComponentItemEntityType {
            get {
                return ResourceManager.GetString("FilterName_ComponentItemEntityType", resourceCulture);
            }
        }
        
        internal static string FilterName_EmployeeSalesArea {
            get {
                return ResourceManager.GetString("FilterName_EmployeeSalesArea", resourceCulture);
            }
        }
        
        internal static string FilterName_EmployeeSkillList {
            get {
                return ResourceManager.GetString("FilterName_EmployeeSkillList", resourceCulture);
            }
        }
        
        internal static string FilterName_ItemProductType {
            get {
                return ResourceManager.GetString("FilterName_ItemProductType", resourceCulture);
            }
        }
        
        internal static string FilterName_ProductionDetailsGroupType {
            get {
                return ResourceManager.GetString("FilterName_ProductionDetailsGroupType", resourceCulture);
            }
        }
        
        internal static string FilterName_SetType {
            get {
                return ResourceManager.GetString("FilterName_SetType", resourceCulture);
            }
        }
        
        internal static string FilterName_TrussSpan {
            get {
                return ResourceManager.GetString("FilterName_TrussSpan", resourceCulture);
            }
        }
        
        internal static string FilterWindowTitle_EmployeeSalesArea {
            get {
                return ResourceManager.GetString("FilterWindowTitle_EmployeeSalesArea", resourceCulture);
            }
        }
        
        internal static string FilterWindowTitle_EmployeeSkillList {
            get {
                return ResourceManager.GetString("FilterWindowTitle_EmployeeSkillList", resourceCulture);
            }
        }
        
        internal static string FilterWindowTitle_SetTypes {
            get {
                return ResourceManager.GetString("FilterWindowTitle_SetTypes", resourceCulture);
            }
        }
        
        internal static string FilterWindowTitle_TrussSpanType {
            get {
                return ResourceManager.GetString("FilterWindowTitle_TrussSpanType", resourceCulture);
            }
        }
        
        internal static string FrameLocation_Floor {
            get {
                return ResourceManager.GetString("FrameLocation_Floor", resourceCulture);
            }
        }
        
        internal static string FrameLocation_Frame {
            get {
                return ResourceManager.GetString("FrameLocation_Frame", resourceCulture);
            }
        }
        
        internal static string FrameLocation_Other {
            get {
                return ResourceManager.GetString("FrameLocation_Other", resourceCulture);
            }
        }
        
        internal static string FrameLocation_Roof {
            get {
                return ResourceManager.GetString("FrameLocation_Roof", resourceCulture);
            }
        }
        
        internal static string GableTypeFgDescription {
            get {
                return ResourceManager.GetString("GableTypeFgDescription", resourceCulture);
            }
        }
        
        internal static string GableTypeFgDisplayName {
            get {
                return ResourceManager.GetString("GableTypeFgDisplayName", resourceCulture);
            }
        }
        
        internal static string GroundedFgDescription {
            get {
                return ResourceManager.GetString("GroundedFgDescription", resourceCulture);
            }
        }
        
        internal static string GroundedFgDisplayName {
            get {
                return ResourceManager.GetString("GroundedFgDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupField_CuttingSortFileDescription {
            get {
                return ResourceManager.GetString("GroupField_CuttingSortFileDescription", resourceCulture);
            }
        }
        
        internal static string GroupField_CuttingSortFileDisplayName {
            get {
                return ResourceManager.GetString("GroupField_CuttingSortFileDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupField_DeliveryDetailsGroupTypeDescription {
            get {
                return ResourceManager.GetString("GroupField_DeliveryDetailsGroupTypeDescription", resourceCulture);
            }
        }
        
        internal static string GroupField_DeliveryDetailsGroupTypeDisplayName {
            get {
                return ResourceManager.GetString("GroupField_DeliveryDetailsGroupTypeDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupField_MaximumAlternateShippingHeightDescription {
            get {
                return ResourceManager.GetString("GroupField_MaximumAlternateShippingHeightDescription", resourceCulture);
            }
        }
        
        internal static string GroupField_MaximumAlternateShippingHeightDisplayName {
            get {
                return ResourceManager.GetString("GroupField_MaximumAlternateShippingHeightDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupField_MaximumAlternateShippingLengthDescription {
            get {
                return ResourceManager.GetString("GroupField_MaximumAlternateShippingLengthDescription", resourceCulture);
            }
        }
        
        internal static string GroupField_MaximumAlternateShippingLengthDisplayName {
            get {
                return ResourceManager.GetString("GroupField_MaximumAlternateShippingLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupField_MaximumShippingHeightDescription {
            get {
                return ResourceManager.GetString("GroupField_MaximumShippingHeightDescription", resourceCulture);
            }
        }
        
        internal static string GroupField_MaximumShippingHeightDisplayName {
            get {
                return ResourceManager.GetString("GroupField_MaximumShippingHeightDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupField_MaximumShippingLengthDescription {
            get {
                return ResourceManager.GetString("GroupField_MaximumShippingLengthDescription", resourceCulture);
            }
        }
        
        internal static string GroupField_MaximumShippingLengthDisplayName {
            get {
                return ResourceManager.GetString("GroupField_MaximumShippingLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupField_ProductionDetailsGroupTypeDescription {
            get {
                return ResourceManager.GetString("GroupField_ProductionDetailsGroupTypeDescription", resourceCulture);
            }
        }
        
        internal static string GroupField_ProductionDetailsGroupTypeDisplayName {
            get {
                return ResourceManager.GetString("GroupField_ProductionDetailsGroupTypeDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupField_PurchaseOrderNumberDescription {
            get {
                return ResourceManager.GetString("GroupField_PurchaseOrderNumberDescription", resourceCulture);
            }
        }
        
        internal static string GroupField_PurchaseOrderNumberDisplayName {
            get {
                return ResourceManager.GetString("GroupField_PurchaseOrderNumberDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupField_SortOrderDescription {
            get {
                return ResourceManager.GetString("GroupField_SortOrderDescription", resourceCulture);
            }
        }
        
        internal static string GroupField_SortOrderDisplayName {
            get {
                return ResourceManager.GetString("GroupField_SortOrderDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupField_TotalComponentLumberPiecesDescription {
            get {
                return ResourceManager.GetString("GroupField_TotalComponentLumberPiecesDescription", resourceCulture);
            }
        }
        
        internal static string GroupField_TotalComponentLumberPiecesDisplayName {
            get {
                return ResourceManager.GetString("GroupField_TotalComponentLumberPiecesDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupField_TotalComponentNominalVolumeDescription {
            get {
                return ResourceManager.GetString("GroupField_TotalComponentNominalVolumeDescription", resourceCulture);
            }
        }
        
        internal static string GroupField_TotalComponentNominalVolumeDisplayName {
            get {
                return ResourceManager.GetString("GroupField_TotalComponentNominalVolumeDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupField_TotalComponentPlateWeightDescription {
            get {
                return ResourceManager.GetString("GroupField_TotalComponentPlateWeightDescription", resourceCulture);
            }
        }
        
        internal static string GroupField_TotalComponentPlateWeightDisplayName {
            get {
                return ResourceManager.GetString("GroupField_TotalComponentPlateWeightDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupField_TotalComponentQuantityDescription {
            get {
                return ResourceManager.GetString("GroupField_TotalComponentQuantityDescription", resourceCulture);
            }
        }
        
        internal static string GroupField_TotalComponentQuantityDisplayName {
            get {
                return ResourceManager.GetString("GroupField_TotalComponentQuantityDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupField_TotalSpecialOrderItemQuantityDescription {
            get {
                return ResourceManager.GetString("GroupField_TotalSpecialOrderItemQuantityDescription", resourceCulture);
            }
        }
        
        internal static string GroupField_TotalSpecialOrderItemQuantityDisplayName {
            get {
                return ResourceManager.GetString("GroupField_TotalSpecialOrderItemQuantityDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupField_TotalUniqueDesignsDescription {
            get {
                return ResourceManager.GetString("GroupField_TotalUniqueDesignsDescription", resourceCulture);
            }
        }
        
        internal static string GroupField_TotalUniqueDesignsDisplayName {
            get {
                return ResourceManager.GetString("GroupField_TotalUniqueDesignsDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupField_TotalWeightDescription {
            get {
                return ResourceManager.GetString("GroupField_TotalWeightDescription", resourceCulture);
            }
        }
        
        internal static string GroupField_TotalWeightDisplayName {
            get {
                return ResourceManager.GetString("GroupField_TotalWeightDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupField_TotalWorkUnitsDescription {
            get {
                return ResourceManager.GetString("GroupField_TotalWorkUnitsDescription", resourceCulture);
            }
        }
        
        internal static string GroupField_TotalWorkUnitsDisplayName {
            get {
                return ResourceManager.GetString("GroupField_TotalWorkUnitsDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupField_WorkStationDescription {
            get {
                return ResourceManager.GetString("GroupField_WorkStationDescription", resourceCulture);
            }
        }
        
        internal static string GroupField_WorkStationDisplayName {
            get {
                return ResourceManager.GetString("GroupField_WorkStationDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupItemField_GroupIdDescription {
            get {
                return ResourceManager.GetString("GroupItemField_GroupIdDescription", resourceCulture);
            }
        }
        
        internal static string GroupItemField_GroupIdDisplayName {
            get {
                return ResourceManager.GetString("GroupItemField_GroupIdDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupItemField_GroupReferenceDescription {
            get {
                return ResourceManager.GetString("GroupItemField_GroupReferenceDescription", resourceCulture);
            }
        }
        
        internal static string GroupItemField_GroupReferenceDisplayName {
            get {
                return ResourceManager.GetString("GroupItemField_GroupReferenceDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupItemField_ItemReferenceDescription {
            get {
                return ResourceManager.GetString("GroupItemField_ItemReferenceDescription", resourceCulture);
            }
        }
        
        internal static string GroupItemField_ItemReferenceDisplayName {
            get {
                return ResourceManager.GetString("GroupItemField_ItemReferenceDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupItemField_ItemReferenceSuffixDescription {
            get {
                return ResourceManager.GetString("GroupItemField_ItemReferenceSuffixDescription", resourceCulture);
            }
        }
        
        internal static string GroupItemField_ItemReferenceSuffixDisplayName {
            get {
                return ResourceManager.GetString("GroupItemField_ItemReferenceSuffixDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupItemField_ItemsIdDescription {
            get {
                return ResourceManager.GetString("GroupItemField_ItemsIdDescription", resourceCulture);
            }
        }
        
        internal static string GroupItemField_ItemsIdDisplayName {
            get {
                return ResourceManager.GetString("GroupItemField_ItemsIdDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupItemField_PGroupReferenceDescription {
            get {
                return ResourceManager.GetString("GroupItemField_PGroupReferenceDescription", resourceCulture);
            }
        }
        
        internal static string GroupItemField_PGroupReferenceDisplayName {
            get {
                return ResourceManager.GetString("GroupItemField_PGroupReferenceDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupItemField_PGroupSortOrderDescription {
            get {
                return ResourceManager.GetString("GroupItemField_PGroupSortOrderDescription", resourceCulture);
            }
        }
        
        internal static string GroupItemField_PGroupSortOrderDisplayName {
            get {
                return ResourceManager.GetString("GroupItemField_PGroupSortOrderDisplayName", resourceCulture);
            }
        }
        
        internal static string GroupItemField_ProjectGroupIdDescription {
            get {
                return ResourceManager.GetString("GroupItemField_ProjectGroupIdDescription", resourceCulture);
            }
        }
        
        internal static string GroupItemField_ProjectGroupIdDisplayName {
            get {
                return ResourceManager.GetString("GroupItemField_ProjectGroupIdDisplayName", resourceCulture);
            }
        }
        
        internal static string HeightDimDescription {
            get {
                return ResourceManager.GetString("HeightDimDescription", resourceCulture);
            }
        }
        
        internal static string HeightDimDisplayName {
            get {
                return ResourceManager.GetString("HeightDimDisplayName", resourceCulture);
            }
        }
        
        internal static string InteriorFgDescription {
            get {
                return ResourceManager.GetString("InteriorFgDescription", resourceCulture);
            }
        }
        
        internal static string InteriorFgDisplayName {
            get {
                return ResourceManager.GetString("InteriorFgDisplayName", resourceCulture);
            }
        }
        
        internal static string ItemField_AssemblyWorkstationDescription {
            get {
                return ResourceManager.GetString("ItemField_AssemblyWorkstationDescription", resourceCulture);
            }
        }
        
        internal static string ItemField_AssemblyWorkstationDisplayName {
            get {
                return ResourceManager.GetString("ItemField_AssemblyWorkstationDisplayName", resourceCulture);
            }
        }
        
        internal static string ItemField_BeamLocationDescription {
            get {
                return ResourceManager.GetString("ItemField_BeamLocationDescription", resourceCulture);
            }
        }
        
        internal static string ItemField_BeamLocationDisplayName {
            get {
                return ResourceManager.GetString("ItemField_BeamLocationDisplayName", resourceCulture);
            }
        }
        
        internal static string ItemField_CalculatedQuantityDescription {
            get {
                return ResourceManager.GetString("ItemField_CalculatedQuantityDescription", resourceCulture);
            }
        }
        
        internal static string ItemField_CalculatedQuantityDisplayName {
            get {
                return ResourceManager.GetString("ItemField_CalculatedQuantityDisplayName", resourceCulture);
            }
        }
        
        internal static string ItemField_ChangeOverValueDescription {
            get {
                return ResourceManager.GetString("ItemField_ChangeOverValueDescription", resourceCulture);
            }
        }
        
        internal static string ItemField_ChangeOverValueDisplayName {
            get {
                return ResourceManager.GetString("ItemField_ChangeOverValueDisplayName", resourceCulture);
            }
        }
        
        internal static string ItemField_IsBOMItemDescription {
            get {
                return ResourceManager.GetString("ItemField_IsBOMItemDescription", resourceCulture);
            }
        }
        
        internal static string ItemField_IsBOMItemDisplayName {
            get {
                return ResourceManager.GetString("ItemField_IsBOMItemDisplayName", resourceCulture);
            }
        }
        
        internal static string ItemField_IsPackagedDescription {
            get {
                return ResourceManager.GetString("ItemField_IsPackagedDescription", resourceCulture);
            }
        }
        
        internal static string ItemField_IsPackagedDisplayName {
            get {
                return ResourceManager.GetString("ItemField_IsPackagedDisplayName", resourceCulture);
            }
        }
        
        internal static string ItemField_IsRoundToStockLengthDescription {
            get {
                return ResourceManager.GetString("ItemField_IsRoundToStockLengthDescription", resourceCulture);
            }
        }
        
        internal static string ItemField_IsRoundToStockLengthDisplayName {
            get {
                return ResourceManager.GetString("ItemField_IsRoundToStockLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ItemField_IsSealedDescription {
            get {
                return ResourceManager.GetString("ItemField_IsSealedDescription", resourceCulture);
            }
        }
        
        internal static string ItemField_IsSealedDisplayName {
            get {
                return ResourceManager.GetString("ItemField_IsSealedDisplayName", resourceCulture);
            }
        }
        
        internal static string ItemField_IsSpecialOrderDescription {
            get {
                return ResourceManager.GetString("ItemField_IsSpecialOrderDescription", resourceCulture);
            }
        }
        
        internal static string ItemField_IsSpecialOrderDisplayName {
            get {
                return ResourceManager.GetString("ItemField_IsSpecialOrderDisplayName", resourceCulture);
            }
        }
        
        internal static string ItemField_MarkupCalculationMethodDescription {
            get {
                return ResourceManager.GetString("ItemField_MarkupCalculationMethodDescription", resourceCulture);
            }
        }
        
        internal static string ItemField_MarkupCalculationMethodDisplayName {
            get {
                return ResourceManager.GetString("ItemField_MarkupCalculationMethodDisplayName", resourceCulture);
            }
        }
        
        internal static string ItemField_NominalSizeTimberDescription {
            get {
                return ResourceManager.GetString("ItemField_NominalSizeTimberDescription", resourceCulture);
            }
        }
        
        internal static string ItemField_NominalSizeTimberDisplayName {
            get {
                return ResourceManager.GetString("ItemField_NominalSizeTimberDisplayName", resourceCulture);
            }
        }
        
        internal static string ItemField_ParentBandingPackIdDescription {
            get {
                return ResourceManager.GetString("ItemField_ParentBandingPackIdDescription", resourceCulture);
            }
        }
        
        internal static string ItemField_ParentBandingPackIdDisplayName {
            get {
                return ResourceManager.GetString("ItemField_ParentBandingPackIdDisplayName", resourceCulture);
            }
        }
        
        internal static string ItemField_ParentBandingPackItemOrderDescription {
            get {
                return ResourceManager.GetString("ItemField_ParentBandingPackItemOrderDescription", resourceCulture);
            }
        }
        
        internal static string ItemField_ParentBandingPackItemOrderDisplayName {
            get {
                return ResourceManager.GetString("ItemField_ParentBandingPackItemOrderDisplayName", resourceCulture);
            }
        }
        
        internal static string ItemField_PrintQuantityDescription {
            get {
                return ResourceManager.GetString("ItemField_PrintQuantityDescription", resourceCulture);
            }
        }
        
        internal static string ItemField_PrintQuantityDisplayName {
            get {
                return ResourceManager.GetString("ItemField_PrintQuantityDisplayName", resourceCulture);
            }
        }
        
        internal static string ItemField_ProductDescription {
            get {
                return ResourceManager.GetString("ItemField_ProductDescription", resourceCulture);
            }
        }
        
        internal static string ItemField_ProductDisplayName {
            get {
                return ResourceManager.GetString("ItemField_ProductDisplayName", resourceCulture);
            }
        }
        
        internal static string ItemField_SetupQuantityDescription {
            get {
                return ResourceManager.GetString("ItemField_SetupQuantityDescription", resourceCulture);
            }
        }
        
        internal static string ItemField_SetupQuantityDisplayName {
            get {
                return ResourceManager.GetString("ItemField_SetupQuantityDisplayName", resourceCulture);
            }
        }
        
        internal static string ItemField_ShippingVolumeDescription {
            get {
                return ResourceManager.GetString("ItemField_ShippingVolumeDescription", resourceCulture);
            }
        }
        
        internal static string ItemField_ShippingVolumeDisplayName {
            get {
                return ResourceManager.GetString("ItemField_ShippingVolumeDisplayName", resourceCulture);
            }
        }
        
        internal static string ItemField_ShippingWeightDescription {
            get {
                return ResourceManager.GetString("ItemField_ShippingWeightDescription", resourceCulture);
            }
        }
        
        internal static string ItemField_ShippingWeightDisplayName {
            get {
                return ResourceManager.GetString("ItemField_ShippingWeightDisplayName", resourceCulture);
            }
        }
    }
}
