namespace LormeNix.Common.Resources {
    public partial class Resource {
        
        public static string ItemTotalCost_Item_bo_Description {
            get {
                return ResourceManager.GetString("ItemTotalCost_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string ItemTotalLaborCost_Item_bo {
            get {
                return ResourceManager.GetString("ItemTotalLaborCost_Item_bo", resourceCulture);
            }
        }
        
        public static string ItemTotalLaborCost_Item_bo_Description {
            get {
                return ResourceManager.GetString("ItemTotalLaborCost_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string ItemTotalMaterialCost_Item_bo {
            get {
                return ResourceManager.GetString("ItemTotalMaterialCost_Item_bo", resourceCulture);
            }
        }
        
        public static string ItemTotalMaterialCost_Item_bo_Description {
            get {
                return ResourceManager.GetString("ItemTotalMaterialCost_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string ItemTotalPrice_Item_bo {
            get {
                return ResourceManager.GetString("ItemTotalPrice_Item_bo", resourceCulture);
            }
        }
        
        public static string ItemTotalPrice_Item_bo_Description {
            get {
                return ResourceManager.GetString("ItemTotalPrice_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string ItemUnitContractPrice_Item_bo {
            get {
                return ResourceManager.GetString("ItemUnitContractPrice_Item_bo", resourceCulture);
            }
        }
        
        public static string ItemUnitContractPrice_Item_bo_Description {
            get {
                return ResourceManager.GetString("ItemUnitContractPrice_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string ItemUnitPrice_Item_bo {
            get {
                return ResourceManager.GetString("ItemUnitPrice_Item_bo", resourceCulture);
            }
        }
        
        public static string ItemUnitPrice_Item_bo_Description {
            get {
                return ResourceManager.GetString("ItemUnitPrice_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string Job_Class_Structure_bo {
            get {
                return ResourceManager.GetString("Job_Class_Structure_bo", resourceCulture);
            }
        }
        
        public static string Job_Class_Structure_bo_Description {
            get {
                return ResourceManager.GetString("Job_Class_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string JobName_Structure_bo {
            get {
                return ResourceManager.GetString("JobName_Structure_bo", resourceCulture);
            }
        }
        
        public static string JobName_Structure_bo_Description {
            get {
                return ResourceManager.GetString("JobName_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string JobNumber_Structure_bo {
            get {
                return ResourceManager.GetString("JobNumber_Structure_bo", resourceCulture);
            }
        }
        
        public static string JobNumber_Structure_bo_Description {
            get {
                return ResourceManager.GetString("JobNumber_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string JobTitle_AssignedContacts_bo {
            get {
                return ResourceManager.GetString("JobTitle_AssignedContacts_bo", resourceCulture);
            }
        }
        
        public static string JobTitle_AssignedContacts_bo_Description {
            get {
                return ResourceManager.GetString("JobTitle_AssignedContacts_bo_Description", resourceCulture);
            }
        }
        
        public static string LabelSuffix_Item_bo {
            get {
                return ResourceManager.GetString("LabelSuffix_Item_bo", resourceCulture);
            }
        }
        
        public static string LabelSuffix_Item_bo_Description {
            get {
                return ResourceManager.GetString("LabelSuffix_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string LaborCostCalculation_Formula_ContainsItemProperties {
            get {
                return ResourceManager.GetString("LaborCostCalculation_Formula_ContainsItemProperties", resourceCulture);
            }
        }
        
        public static string LaborCostCategoriesDataTransferProvider_Name {
            get {
                return ResourceManager.GetString("LaborCostCategoriesDataTransferProvider_Name", resourceCulture);
            }
        }
        
        public static string LaborCostSchemesDataTransferProvider_Name {
            get {
                return ResourceManager.GetString("LaborCostSchemesDataTransferProvider_Name", resourceCulture);
            }
        }
        
        public static string LaborWorkTypesDataTransferProvider_Name {
            get {
                return ResourceManager.GetString("LaborWorkTypesDataTransferProvider_Name", resourceCulture);
            }
        }
        
        public static string LeftHeelHeight_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("LeftHeelHeight_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string LeftHeelHeight_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("LeftHeelHeight_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string Length_ComponentItem_bo {
            get {
                return ResourceManager.GetString("Length_ComponentItem_bo", resourceCulture);
            }
        }
        
        public static string Length_ComponentItem_bo_Description {
            get {
                return ResourceManager.GetString("Length_ComponentItem_bo_Description", resourceCulture);
            }
        }
        
        public static string Length_Item_bo {
            get {
                return ResourceManager.GetString("Length_Item_bo", resourceCulture);
            }
        }
        
        public static string Length_Item_bo_Description {
            get {
                return ResourceManager.GetString("Length_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string LengthChangeForChords_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("LengthChangeForChords_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string LengthChangeForChords_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("LengthChangeForChords_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string LengthChangeForWebs_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("LengthChangeForWebs_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string LengthChangeForWebs_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("LengthChangeForWebs_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string Level_ReferenceNumber_bo {
            get {
                return ResourceManager.GetString("Level_ReferenceNumber_bo", resourceCulture);
            }
        }
        
        public static string Level_ReferenceNumber_bo_Description {
            get {
                return ResourceManager.GetString("Level_ReferenceNumber_bo_Description", resourceCulture);
            }
        }
        
        public static string LoadBearing_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("LoadBearing_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string LoadBearing_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("LoadBearing_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string LoadCompanyContacts_Header {
            get {
                return ResourceManager.GetString("LoadCompanyContacts_Header", resourceCulture);
            }
        }
        
        public static string LoadCompanyContacts_Message {
            get {
                return ResourceManager.GetString("LoadCompanyContacts_Message", resourceCulture);
            }
        }
        
        public static string Logo_Facility_bo {
            get {
                return ResourceManager.GetString("Logo_Facility_bo", resourceCulture);
            }
        }
        
        public static string Logo_Facility_bo_Description {
            get {
                return ResourceManager.GetString("Logo_Facility_bo_Description", resourceCulture);
            }
        }
        
        public static string LumberCost_ComponentItem_bo {
            get {
                return ResourceManager.GetString("LumberCost_ComponentItem_bo", resourceCulture);
            }
        }
        
        public static string LumberCost_ComponentItem_bo_Description {
            get {
                return ResourceManager.GetString("LumberCost_ComponentItem_bo_Description", resourceCulture);
            }
        }
        
        public static string LumberPieces_ComponentItem_bo {
            get {
                return ResourceManager.GetString("LumberPieces_ComponentItem_bo", resourceCulture);
            }
        }
        
        public static string LumberPieces_ComponentItem_bo_Description {
            get {
                return ResourceManager.GetString("LumberPieces_ComponentItem_bo_Description", resourceCulture);
            }
        }
        
        public static string ManageStandardNotes_DeleteConfirmation {
            get {
                return ResourceManager.GetString("ManageStandardNotes_DeleteConfirmation", resourceCulture);
            }
        }
        
        public static string ManageStandardNotes_Title {
            get {
                return ResourceManager.GetString("ManageStandardNotes_Title", resourceCulture);
            }
        }
        
        public static string ManualMemberQty_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("ManualMemberQty_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string ManualMemberQty_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("ManualMemberQty_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string ManufacturerName_Manufacturer_bo {
            get {
                return ResourceManager.GetString("ManufacturerName_Manufacturer_bo", resourceCulture);
            }
        }
        
        public static string ManufacturerName_Manufacturer_bo_Description {
            get {
                return ResourceManager.GetString("ManufacturerName_Manufacturer_bo_Description", resourceCulture);
            }
        }
        
        public static string Market_Facility_bo {
            get {
                return ResourceManager.GetString("Market_Facility_bo", resourceCulture);
            }
        }
        
        public static string Market_Facility_bo_Description {
            get {
                return ResourceManager.GetString("Market_Facility_bo_Description", resourceCulture);
            }
        }
        
        public static string MaterialCategoriesID_Item_bo_Description {
            get {
                return ResourceManager.GetString("MaterialCategoriesID_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string MaterialCategoriesID_Item_bo {
            get {
                return ResourceManager.GetString("MaterialCategoriesID_Item_bo", resourceCulture);
            }
        }
        
        public static string MaterialCategoriesID_Piece_bo {
            get {
                return ResourceManager.GetString("MaterialCategoriesID_Piece_bo", resourceCulture);
            }
        }
        
        public static string MaterialCategoriesID_Piece_bo_Description {
            get {
                return ResourceManager.GetString("MaterialCategoriesID_Piece_bo_Description", resourceCulture);
            }
        }
        
        public static string MaterialCategoryName_Item_bo {
            get {
                return ResourceManager.GetString("MaterialCategoryName_Item_bo", resourceCulture);
            }
        }
        
        public static string MaterialCategoryName_Item_bo_Description {
            get {
                return ResourceManager.GetString("MaterialCategoryName_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string MaterialCostCategory_bo {
            get {
                return ResourceManager.GetString("MaterialCostCategory_bo", resourceCulture);
            }
        }
        
        public static string MaterialManufacturerName_Material_bo {
            get {
                return ResourceManager.GetString("MaterialManufacturerName_Material_bo", resourceCulture);
            }
        }
        
        public static string MaterialManufacturerName_Material_bo_Description {
            get {
                return ResourceManager.GetString("MaterialManufacturerName_Material_bo_Description", resourceCulture);
            }
        }
        
        public static string MatricesDataTransferProvider_Name {
            get {
                return ResourceManager.GetString("MatricesDataTransferProvider_Name", resourceCulture);
            }
        }
        
        public static string MaxAlternateHeight_DynamicTripByCalendar_bo {
            get {
                return ResourceManager.GetString("MaxAlternateHeight_DynamicTripByCalendar_bo", resourceCulture);
            }
        }
        
        public static string MaxAlternateHeight_DynamicTripByCalendar_bo_Description {
            get {
                return ResourceManager.GetString("MaxAlternateHeight_DynamicTripByCalendar_bo_Description", resourceCulture);
            }
        }
        
        public static string MaxAlternateHeight_Trip_bo {
            get {
                return ResourceManager.GetString("MaxAlternateHeight_Trip_bo", resourceCulture);
            }
        }
        
        public static string MaxAlternateHeight_Trip_bo_Description {
            get {
                return ResourceManager.GetString("MaxAlternateHeight_Trip_bo_Description", resourceCulture);
            }
        }
        
        public static string MaximumAlternateShippingHeight_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("MaximumAlternateShippingHeight_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        public static string MaximumAlternateShippingHeight_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("MaximumAlternateShippingHeight_DeliveryGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string MaximumAlternateShippingHeight_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("MaximumAlternateShippingHeight_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string MaximumAlternateShippingHeight_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("MaximumAlternateShippingHeight_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string MaximumAlternateShippingHeight_Structure_bo {
            get {
                return ResourceManager.GetString("MaximumAlternateShippingHeight_Structure_bo", resourceCulture);
            }
        }
        
        public static string MaximumAlternateShippingHeight_Structure_bo_Description {
            get {
                return ResourceManager.GetString("MaximumAlternateShippingHeight_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string MaximumAlternateShippingLength_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("MaximumAlternateShippingLength_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        public static string MaximumAlternateShippingLength_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("MaximumAlternateShippingLength_DeliveryGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string MaximumAlternateShippingLength_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("MaximumAlternateShippingLength_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string MaximumAlternateShippingLength_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("MaximumAlternateShippingLength_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string MaximumAlternateShippingLength_Structure_bo {
            get {
                return ResourceManager.GetString("MaximumAlternateShippingLength_Structure_bo", resourceCulture);
            }
        }
        
        public static string MaximumAlternateShippingLength_Structure_bo_Description {
            get {
                return ResourceManager.GetString("MaximumAlternateShippingLength_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string MaximumNumberOfResultsToReturn_AlertMessage {
            get {
                return ResourceManager.GetString("MaximumNumberOfResultsToReturn_AlertMessage", resourceCulture);
            }
        }
        
        public static string MaximumNumberOfResultsToReturn_AlertTitle {
            get {
                return ResourceManager.GetString("MaximumNumberOfResultsToReturn_AlertTitle", resourceCulture);
            }
        }
        
        public static string MaximumShippingHeight_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("MaximumShippingHeight_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        public static string MaximumShippingHeight_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("MaximumShippingHeight_DeliveryGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string MaximumShippingHeight_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("MaximumShippingHeight_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string MaximumShippingHeight_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("MaximumShippingHeight_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string MaximumShippingHeight_Structure_bo {
            get {
                return ResourceManager.GetString("MaximumShippingHeight_Structure_bo", resourceCulture);
            }
        }
        
        public static string MaximumShippingHeight_Structure_bo_Description {
            get {
                return ResourceManager.GetString("MaximumShippingHeight_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string MaximumShippingLength_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("MaximumShippingLength_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        public static string MaximumShippingLength_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("MaximumShippingLength_DeliveryGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string MaximumShippingLength_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("MaximumShippingLength_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string MaximumShippingLength_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("MaximumShippingLength_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string MaximumShippingLength_Structure_bo {
            get {
                return ResourceManager.GetString("MaximumShippingLength_Structure_bo", resourceCulture);
            }
        }
        
        public static string MaximumShippingLength_Structure_bo_Description {
            get {
                return ResourceManager.GetString("MaximumShippingLength_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string MessageBoxCaption_Security {
            get {
                return ResourceManager.GetString("MessageBoxCaption_Security", resourceCulture);
            }
        }
        
        public static string Metadata_SelectedBusinessObject_CannotResolve {
            get {
                return ResourceManager.GetString("Metadata_SelectedBusinessObject_CannotResolve", resourceCulture);
            }
        }
        
        public static string Metadata_SelectedBusinessProperty_CannotResolve {
            get {
                return ResourceManager.GetString("Metadata_SelectedBusinessProperty_CannotResolve", resourceCulture);
            }
        }
        
        public static string MetaDataParser_BadQuery {
            get {
                return ResourceManager.GetString("MetaDataParser_BadQuery", resourceCulture);
            }
        }
        
        public static string Metatdata_GroupByProperty_CannotResolve {
            get {
                return ResourceManager.GetString("Metatdata_GroupByProperty_CannotResolve", resourceCulture);
            }
        }
        
        public static string Metatdata_OrderByDirection_CannotResolve {
            get {
                return ResourceManager.GetString("Metatdata_OrderByDirection_CannotResolve", resourceCulture);
            }
        }
        
        public static string Metatdata_OrderByProperty_CannotResolve {
            get {
                return ResourceManager.GetString("Metatdata_OrderByProperty_CannotResolve", resourceCulture);
            }
        }
        
        public static string Metatdata_Parser_InvalidSyntax {
            get {
                return ResourceManager.GetString("Metatdata_Parser_InvalidSyntax", resourceCulture);
            }
        }
        
        public static string Metatdata_Parser_InvalidSyntax1 {
            get {
                return ResourceManager.GetString("Metatdata_Parser_InvalidSyntax1", resourceCulture);
            }
        }
        
        public static string Metatdata_Parser_MissingKeyWord {
            get {
                return ResourceManager.GetString("Metatdata_Parser_MissingKeyWord", resourceCulture);
            }
        }
        
        public static string Metatdata_Parser_MissingSelectionListValue {
            get {
                return ResourceManager.GetString("Metatdata_Parser_MissingSelectionListValue", resourceCulture);
            }
        }
        
        public static string Method_TypeName {
            get {
                return ResourceManager.GetString("Method_TypeName", resourceCulture);
            }
        }
        
        public static string MethodContext_DeliveryGroup {
            get {
                return ResourceManager.GetString("MethodContext_DeliveryGroup", resourceCulture);
            }
        }
        
        public static string MethodContext_OrderTransaction {
            get {
                return ResourceManager.GetString("MethodContext_OrderTransaction", resourceCulture);
            }
        }
        
        public static string MethodContext_ProductionGroup {
            get {
                return ResourceManager.GetString("MethodContext_ProductionGroup", resourceCulture);
            }
        }
        
        public static string MethodContext_Structure {
            get {
                return ResourceManager.GetString("MethodContext_Structure", resourceCulture);
            }
        }
        
        public static string MethodFunction_Average {
            get {
                return ResourceManager.GetString("MethodFunction_Average", resourceCulture);
            }
        }
        
        public static string MethodFunction_Count {
            get {
                return ResourceManager.GetString("MethodFunction_Count", resourceCulture);
            }
        }
        
        public static string MethodFunction_Majority {
            get {
                return ResourceManager.GetString("MethodFunction_Majority", resourceCulture);
            }
        }
        
        public static string MethodFunction_Maximum {
            get {
                return ResourceManager.GetString("MethodFunction_Maximum", resourceCulture);
            }
        }
        
        public static string MethodFunction_Minimum {
            get {
                return ResourceManager.GetString("MethodFunction_Minimum", resourceCulture);
            }
        }
        
        public static string MethodFunction_Sum {
            get {
                return ResourceManager.GetString("MethodFunction_Sum", resourceCulture);
            }
        }
        
        public static string MethodName_Methods_bo {
            get {
                return ResourceManager.GetString("MethodName_Methods_bo", resourceCulture);
            }
        }
        
        public static string MethodProductCategories_FloorTrusses {
            get {
                return ResourceManager.GetString("MethodProductCategories_FloorTrusses", resourceCulture);
            }
        }
        
        public static string MethodProductCategories_Items {
            get {
                return ResourceManager.GetString("MethodProductCategories_Items", resourceCulture);
            }
        }
        
        public static string MethodProductCategories_RoofTrusses {
            get {
                return ResourceManager.GetString("MethodProductCategories_RoofTrusses", resourceCulture);
            }
        }
        
        public static string MethodProductCategories_WallPanels {
            get {
                return ResourceManager.GetString("MethodProductCategories_WallPanels", resourceCulture);
            }
        }
        
        public static string Methods_bo {
            get {
                return ResourceManager.GetString("Methods_bo", resourceCulture);
            }
        }
        
        public static string LormeNixDatabaseNotFoundException_Message {
            get {
                return ResourceManager.GetString("LormeNixDatabaseNotFoundException_Message", resourceCulture);
            }
        }
        
        public static string MiterCuts_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("MiterCuts_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string MiterCuts_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("MiterCuts_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string ModelID_Structure_bo {
            get {
                return ResourceManager.GetString("ModelID_Structure_bo", resourceCulture);
            }
        }
        
        public static string ModelName_Structure_bo {
            get {
                return ResourceManager.GetString("ModelName_Structure_bo", resourceCulture);
            }
        }
        
        public static string ModelName_Structure_bo_Description {
            get {
                return ResourceManager.GetString("ModelName_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string ModelNumber_Structure_bo {
            get {
                return ResourceManager.GetString("ModelNumber_Structure_bo", resourceCulture);
            }
        }
        
        public static string ModelNumber_Structure_bo_Description {
            get {
                return ResourceManager.GetString("ModelNumber_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string ModelType_IntegratedSapphireEngineering {
            get {
                return ResourceManager.GetString("ModelType_IntegratedSapphireEngineering", resourceCulture);
            }
        }
        
        public static string ModelType_NoModel {
            get {
                return ResourceManager.GetString("ModelType_NoModel", resourceCulture);
            }
        }
        
        public static string ModelType_StandaloneEngineering {
            get {
                return ResourceManager.GetString("ModelType_StandaloneEngineering", resourceCulture);
            }
        }
        
        public static string ModelType_Structure_bo {
            get {
                return ResourceManager.GetString("ModelType_Structure_bo", resourceCulture);
            }
        }
        
        public static string ModelType_Structure_bo_Description {
            get {
                return ResourceManager.GetString("ModelType_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string Modify_Material {
            get {
                return ResourceManager.GetString("Modify_Material", resourceCulture);
            }
        }
        
        public static string MultiContextSelection_NoSearchResults {
            get {
                return ResourceManager.GetString("MultiContextSelection_NoSearchResults", resourceCulture);
            }
        }
        
        public static string MultiContextSelection_NoValidSearchResultsForContext {
            get {
                return ResourceManager.GetString("MultiContextSelection_NoValidSearchResultsForContext", resourceCulture);
            }
        }
        
        public static string MultiContextSelection_UnknownObjectTypeName {
            get {
                return ResourceManager.GetString("MultiContextSelection_UnknownObjectTypeName", resourceCulture);
            }
        }
        
        public static string MultiContextSelectionTitle_SelectKnownFormat {
            get {
                return ResourceManager.GetString("MultiContextSelectionTitle_SelectKnownFormat", resourceCulture);
            }
        }
        
        public static string MultiContextSelectionTitle_SelectUnknownFormat {
            get {
                return ResourceManager.GetString("MultiContextSelectionTitle_SelectUnknownFormat", resourceCulture);
            }
        }
        
        public static string MultiFamilyLevelName_Structure_bo {
            get {
                return ResourceManager.GetString("MultiFamilyLevelName_Structure_bo", resourceCulture);
            }
        }
        
        public static string MultiFamilyLevelName_Structure_bo_Description {
            get {
                return ResourceManager.GetString("MultiFamilyLevelName_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string MultiFamilyPhaseName_Structure_bo {
            get {
                return ResourceManager.GetString("MultiFamilyPhaseName_Structure_bo", resourceCulture);
            }
        }
        
        public static string MultiFamilyPhaseName_Structure_bo_Description {
            get {
                return ResourceManager.GetString("MultiFamilyPhaseName_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string MultiInstance_CheckBox_ToolTip {
            get {
                return ResourceManager.GetString("MultiInstance_CheckBox_ToolTip", resourceCulture);
            }
        }
        
        public static string MultiQuoteName_TransactionMultiQuote_bo {
            get {
                return ResourceManager.GetString("MultiQuoteName_TransactionMultiQuote_bo", resourceCulture);
            }
        }
        
        public static string MultiQuoteName_TransactionMultiQuote_bo_Description {
            get {
                return ResourceManager.GetString("MultiQuoteName_TransactionMultiQuote_bo_Description", resourceCulture);
            }
        }
        
        public static string Name_Facility_bo {
            get {
                return ResourceManager.GetString("Name_Facility_bo", resourceCulture);
            }
        }
        
        public static string Name_Facility_bo_Description {
            get {
                return ResourceManager.GetString("Name_Facility_bo_Description", resourceCulture);
            }
        }
        
        public static string Name_ReferenceNumber_bo {
            get {
                return ResourceManager.GetString("Name_ReferenceNumber_bo", resourceCulture);
            }
        }
        
        public static string Name_ReferenceNumber_bo_Description {
            get {
                return ResourceManager.GetString("Name_ReferenceNumber_bo_Description", resourceCulture);
            }
        }
        
        public static string Name_ServicingPeriod_bo {
            get {
                return ResourceManager.GetString("Name_ServicingPeriod_bo", resourceCulture);
            }
        }
        
        public static string Name_ServicingPeriod_bo_Description {
            get {
                return ResourceManager.GetString("Name_ServicingPeriod_bo_Description", resourceCulture);
            }
        }
        
        public static string NameValue_Differs {
            get {
                return ResourceManager.GetString("NameValue_Differs", resourceCulture);
            }
        }
        
        public static string NominalVolume_Item_bo {
            get {
                return ResourceManager.GetString("NominalVolume_Item_bo", resourceCulture);
            }
        }
        
        public static string NominalVolume_Item_bo_Description {
            get {
                return ResourceManager.GetString("NominalVolume_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string Note_Facility_bo {
            get {
                return ResourceManager.GetString("Note_Facility_bo", resourceCulture);
            }
        }
        
        public static string Note_Facility_bo_Description {
            get {
                return ResourceManager.GetString("Note_Facility_bo_Description", resourceCulture);
            }
        }
        
        public static string Notes_WorkAssignment_bo {
            get {
                return ResourceManager.GetString("Notes_WorkAssignment_bo", resourceCulture);
            }
        }
        
        public static string Notes_WorkAssignment_bo_Description {
            get {
                return ResourceManager.GetString("Notes_WorkAssignment_bo_Description", resourceCulture);
            }
        }
        
        public static string Number_of_Attic_Rooms_Structure_bo {
            get {
                return ResourceManager.GetString("Number_of_Attic_Rooms_Structure_bo", resourceCulture);
            }
        }
        
        public static string Number_of_Attic_Rooms_Structure_bo_Description {
            get {
                return ResourceManager.GetString("Number_of_Attic_Rooms_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string Number_of_Framing_Sets_Structure_bo {
            get {
                return ResourceManager.GetString("Number_of_Framing_Sets_Structure_bo", resourceCulture);
            }
        }
        
        public static string Number_of_Framing_Sets_Structure_bo_Description {
            get {
                return ResourceManager.GetString("Number_of_Framing_Sets_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string Number_of_Hips_Structure_bo {
            get {
                return ResourceManager.GetString("Number_of_Hips_Structure_bo", resourceCulture);
            }
        }
        
        public static string Number_of_Hips_Structure_bo_Description {
            get {
                return ResourceManager.GetString("Number_of_Hips_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string Number_of_Ridge_Lines_Structure_bo {
            get {
                return ResourceManager.GetString("Number_of_Ridge_Lines_Structure_bo", resourceCulture);
            }
        }
        
        public static string Number_of_Ridge_Lines_Structure_bo_Description {
            get {
                return ResourceManager.GetString("Number_of_Ridge_Lines_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string Number_of_Trays_Structure_bo {
            get {
                return ResourceManager.GetString("Number_of_Trays_Structure_bo", resourceCulture);
            }
        }
        
        public static string Number_of_Trays_Structure_bo_Description {
            get {
                return ResourceManager.GetString("Number_of_Trays_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string Number_of_Valleys_Structure_bo {
            get {
                return ResourceManager.GetString("Number_of_Valleys_Structure_bo", resourceCulture);
            }
        }
        
        public static string Number_of_Valleys_Structure_bo_Description {
            get {
                return ResourceManager.GetString("Number_of_Valleys_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string NumberingMethod_Auto {
            get {
                return ResourceManager.GetString("NumberingMethod_Auto", resourceCulture);
            }
        }
        
        public static string NumberingMethod_AutoWithEdit {
            get {
                return ResourceManager.GetString("NumberingMethod_AutoWithEdit", resourceCulture);
            }
        }
        
        public static string NumberingMethod_AutoWithEditPrompt {
            get {
                return ResourceManager.GetString("NumberingMethod_AutoWithEditPrompt", resourceCulture);
            }
        }
        
        public static string NumberingMethod_Manual {
            get {
                return ResourceManager.GetString("NumberingMethod_Manual", resourceCulture);
            }
        }
        
        public static string NumberingScheme_ChangeIDCharOnly {
            get {
                return ResourceManager.GetString("NumberingScheme_ChangeIDCharOnly", resourceCulture);
            }
        }
        
        public static string NumberingScheme_CreateNewReference {
            get {
                return ResourceManager.GetString("NumberingScheme_CreateNewReference", resourceCulture);
            }
        }
        
        public static string NumberingScheme_InheritScheme {
            get {
                return ResourceManager.GetString("NumberingScheme_InheritScheme", resourceCulture);
            }
        }
    }
}
