namespace LormeNix.Management.Reporting.Entities.Properties {
    internal partial class Resources {
        
        internal static string QueryParameter_Name_ParameterStartDate {
            get {
                return ResourceManager.GetString("QueryParameter_Name_ParameterStartDate", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_ParameterWorkStationName {
            get {
                return ResourceManager.GetString("QueryParameter_Name_ParameterWorkStationName", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_PartCode {
            get {
                return ResourceManager.GetString("QueryParameter_Name_PartCode", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_PartCode_SpecialOrder {
            get {
                return ResourceManager.GetString("QueryParameter_Name_PartCode_SpecialOrder", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_PieceDetails {
            get {
                return ResourceManager.GetString("QueryParameter_Name_PieceDetails", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_Pricing {
            get {
                return ResourceManager.GetString("QueryParameter_Name_Pricing", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_StructureHistory {
            get {
                return ResourceManager.GetString("QueryParameter_Name_StructureHistory", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_StructureModelProperties {
            get {
                return ResourceManager.GetString("QueryParameter_Name_StructureModelProperties", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_TrackingPoints {
            get {
                return ResourceManager.GetString("QueryParameter_Name_TrackingPoints", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_UserDefinedFields {
            get {
                return ResourceManager.GetString("QueryParameter_Name_UserDefinedFields", resourceCulture);
            }
        }
        
        internal static string QueryParameter_Name_WoodWallComponentTypes {
            get {
                return ResourceManager.GetString("QueryParameter_Name_WoodWallComponentTypes", resourceCulture);
            }
        }
        
        internal static string RakedFgDescription {
            get {
                return ResourceManager.GetString("RakedFgDescription", resourceCulture);
            }
        }
        
        internal static string RakedFgDisplayName {
            get {
                return ResourceManager.GetString("RakedFgDisplayName", resourceCulture);
            }
        }
        
        internal static string RakeDimDescription {
            get {
                return ResourceManager.GetString("RakeDimDescription", resourceCulture);
            }
        }
        
        internal static string RakeDimDisplayName {
            get {
                return ResourceManager.GetString("RakeDimDisplayName", resourceCulture);
            }
        }
        
        internal static string ReportGroupsField_GroupCompositionDescription {
            get {
                return ResourceManager.GetString("ReportGroupsField_GroupCompositionDescription", resourceCulture);
            }
        }
        
        internal static string ReportGroupsField_GroupCompositionDisplayName {
            get {
                return ResourceManager.GetString("ReportGroupsField_GroupCompositionDisplayName", resourceCulture);
            }
        }
        
        internal static string ReportGroupsField_GroupOrderDescription {
            get {
                return ResourceManager.GetString("ReportGroupsField_GroupOrderDescription", resourceCulture);
            }
        }
        
        internal static string ReportGroupsField_GroupOrderDisplayName {
            get {
                return ResourceManager.GetString("ReportGroupsField_GroupOrderDisplayName", resourceCulture);
            }
        }
        
        internal static string ReportGroupsField_ItemSettingsDescription {
            get {
                return ResourceManager.GetString("ReportGroupsField_ItemSettingsDescription", resourceCulture);
            }
        }
        
        internal static string ReportGroupsField_ItemSettingsDisplayName {
            get {
                return ResourceManager.GetString("ReportGroupsField_ItemSettingsDisplayName", resourceCulture);
            }
        }
        
        internal static string ReportGroupsField_OptionalFgDescription {
            get {
                return ResourceManager.GetString("ReportGroupsField_OptionalFgDescription", resourceCulture);
            }
        }
        
        internal static string ReportGroupsField_OptionalFgDisplayName {
            get {
                return ResourceManager.GetString("ReportGroupsField_OptionalFgDisplayName", resourceCulture);
            }
        }
        
        internal static string ReportGroupsField_OrganizingRuleDescription {
            get {
                return ResourceManager.GetString("ReportGroupsField_OrganizingRuleDescription", resourceCulture);
            }
        }
        
        internal static string ReportGroupsField_OrganizingRuleDisplayName {
            get {
                return ResourceManager.GetString("ReportGroupsField_OrganizingRuleDisplayName", resourceCulture);
            }
        }
        
        internal static string ReportGroupsField_ReportGroupDescription {
            get {
                return ResourceManager.GetString("ReportGroupsField_ReportGroupDescription", resourceCulture);
            }
        }
        
        internal static string ReportGroupsField_ReportGroupDisplayName {
            get {
                return ResourceManager.GetString("ReportGroupsField_ReportGroupDisplayName", resourceCulture);
            }
        }
        
        internal static string ReportGroupsField_ReportHeaderDescription {
            get {
                return ResourceManager.GetString("ReportGroupsField_ReportHeaderDescription", resourceCulture);
            }
        }
        
        internal static string ReportGroupsField_ReportHeaderDisplayName {
            get {
                return ResourceManager.GetString("ReportGroupsField_ReportHeaderDisplayName", resourceCulture);
            }
        }
        
        internal static string RequestedProductsField_IncludeFgDescription {
            get {
                return ResourceManager.GetString("RequestedProductsField_IncludeFgDescription", resourceCulture);
            }
        }
        
        internal static string RequestedProductsField_IncludeFgDisplayName {
            get {
                return ResourceManager.GetString("RequestedProductsField_IncludeFgDisplayName", resourceCulture);
            }
        }
        
        internal static string RequestedProductsField_OTIdDescription {
            get {
                return ResourceManager.GetString("RequestedProductsField_OTIdDescription", resourceCulture);
            }
        }
        
        internal static string RequestedProductsField_OTIdDisplayName {
            get {
                return ResourceManager.GetString("RequestedProductsField_OTIdDisplayName", resourceCulture);
            }
        }
        
        internal static string RequestedProductsField_ParentDescription {
            get {
                return ResourceManager.GetString("RequestedProductsField_ParentDescription", resourceCulture);
            }
        }
        
        internal static string RequestedProductsField_ParentDisplayName {
            get {
                return ResourceManager.GetString("RequestedProductsField_ParentDisplayName", resourceCulture);
            }
        }
        
        internal static string RequestedProductsField_PatternNameDescription {
            get {
                return ResourceManager.GetString("RequestedProductsField_PatternNameDescription", resourceCulture);
            }
        }
        
        internal static string RequestedProductsField_PatternNameDisplayName {
            get {
                return ResourceManager.GetString("RequestedProductsField_PatternNameDisplayName", resourceCulture);
            }
        }
        
        internal static string RequestedProductsField_ProductNameDescription {
            get {
                return ResourceManager.GetString("RequestedProductsField_ProductNameDescription", resourceCulture);
            }
        }
        
        internal static string RequestedProductsField_ProductNameDisplayName {
            get {
                return ResourceManager.GetString("RequestedProductsField_ProductNameDisplayName", resourceCulture);
            }
        }
        
        internal static string RequestedProductsField_SortOrderDescription {
            get {
                return ResourceManager.GetString("RequestedProductsField_SortOrderDescription", resourceCulture);
            }
        }
        
        internal static string RequestedProductsField_SortOrderDisplayName {
            get {
                return ResourceManager.GetString("RequestedProductsField_SortOrderDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ActualVolumeDescription {
            get {
                return ResourceManager.GetString("ResultField_ActualVolumeDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ActualVolumeDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ActualVolumeDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ApplicationCategoriesIdDescription {
            get {
                return ResourceManager.GetString("ResultField_ApplicationCategoriesIdDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ApplicationCategoriesIdDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ApplicationCategoriesIdDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ApplicationCategoryDescription {
            get {
                return ResourceManager.GetString("ResultField_ApplicationCategoryDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ApplicationCategoryDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ApplicationCategoryDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_AssociatedOwnerIdDescription {
            get {
                return ResourceManager.GetString("ResultField_AssociatedOwnerIdDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_AssociatedOwnerIdDisplayName {
            get {
                return ResourceManager.GetString("ResultField_AssociatedOwnerIdDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_AssociatedOwnerTypeDescription {
            get {
                return ResourceManager.GetString("ResultField_AssociatedOwnerTypeDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_AssociatedOwnerTypeDisplayName {
            get {
                return ResourceManager.GetString("ResultField_AssociatedOwnerTypeDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_BoardFeetDescription {
            get {
                return ResourceManager.GetString("ResultField_BoardFeetDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_BoardFeetDisplayName {
            get {
                return ResourceManager.GetString("ResultField_BoardFeetDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_CategoryDescription {
            get {
                return ResourceManager.GetString("ResultField_CategoryDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_CategoryDisplayName {
            get {
                return ResourceManager.GetString("ResultField_CategoryDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ComponentQuantityDescription {
            get {
                return ResourceManager.GetString("ResultField_ComponentQuantityDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ComponentQuantityDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ComponentQuantityDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ConvertedNominalVolumeDescription {
            get {
                return ResourceManager.GetString("ResultField_ConvertedNominalVolumeDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ConvertedNominalVolumeDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ConvertedNominalVolumeDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_Customer {
            get {
                return ResourceManager.GetString("ResultField_Customer", resourceCulture);
            }
        }
        
        internal static string ResultField_CustomerAddressDescription {
            get {
                return ResourceManager.GetString("ResultField_CustomerAddressDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_CustomerAddressDisplayName {
            get {
                return ResourceManager.GetString("ResultField_CustomerAddressDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_CustomerIdDescription {
            get {
                return ResourceManager.GetString("ResultField_CustomerIdDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_CustomerIdDisplayName {
            get {
                return ResourceManager.GetString("ResultField_CustomerIdDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_CustomerNameDescription {
            get {
                return ResourceManager.GetString("ResultField_CustomerNameDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_CustomerNameDisplayName {
            get {
                return ResourceManager.GetString("ResultField_CustomerNameDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_CustomerNumberDescription {
            get {
                return ResourceManager.GetString("ResultField_CustomerNumberDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_CustomerNumberDisplayName {
            get {
                return ResourceManager.GetString("ResultField_CustomerNumberDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_DeliveryAreaDescription {
            get {
                return ResourceManager.GetString("ResultField_DeliveryAreaDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_DeliveryAreaDisplayName {
            get {
                return ResourceManager.GetString("ResultField_DeliveryAreaDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_DescriptionDescription {
            get {
                return ResourceManager.GetString("ResultField_DescriptionDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_DescriptionDisplayName {
            get {
                return ResourceManager.GetString("ResultField_DescriptionDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_DesignFacilityDescription {
            get {
                return ResourceManager.GetString("ResultField_DesignFacilityDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_DesignFacilityDisplayName {
            get {
                return ResourceManager.GetString("ResultField_DesignFacilityDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_FacilityNameDescription {
            get {
                return ResourceManager.GetString("ResultField_FacilityNameDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_FacilityNameDisplayName {
            get {
                return ResourceManager.GetString("ResultField_FacilityNameDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_IdDescription {
            get {
                return ResourceManager.GetString("ResultField_IdDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_IdDisplayName {
            get {
                return ResourceManager.GetString("ResultField_IdDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ItemtypeDescription {
            get {
                return ResourceManager.GetString("ResultField_ItemtypeDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ItemtypeDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ItemtypeDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_JobNumber {
            get {
                return ResourceManager.GetString("ResultField_JobNumber", resourceCulture);
            }
        }
        
        internal static string ResultField_LatitudeDisplayName {
            get {
                return ResourceManager.GetString("ResultField_LatitudeDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_LinealFeetFloorTrussesDescription {
            get {
                return ResourceManager.GetString("ResultField_LinealFeetFloorTrussesDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_LinealFeetFloorTrussesDisplayName {
            get {
                return ResourceManager.GetString("ResultField_LinealFeetFloorTrussesDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_LinealFeetPanelsDescription {
            get {
                return ResourceManager.GetString("ResultField_LinealFeetPanelsDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_LinealFeetPanelsDisplayName {
            get {
                return ResourceManager.GetString("ResultField_LinealFeetPanelsDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_LinealFeetRoofTrussesDescription {
            get {
                return ResourceManager.GetString("ResultField_LinealFeetRoofTrussesDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_LinealFeetRoofTrussesDisplayName {
            get {
                return ResourceManager.GetString("ResultField_LinealFeetRoofTrussesDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_LongitudeDisplayName {
            get {
                return ResourceManager.GetString("ResultField_LongitudeDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_LotNumberDescription {
            get {
                return ResourceManager.GetString("ResultField_LotNumberDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_LotNumberDisplayName {
            get {
                return ResourceManager.GetString("ResultField_LotNumberDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_LumberCostDescription {
            get {
                return ResourceManager.GetString("ResultField_LumberCostDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_LumberCostDisplayName {
            get {
                return ResourceManager.GetString("ResultField_LumberCostDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ManufacturingFacilityDescription {
            get {
                return ResourceManager.GetString("ResultField_ManufacturingFacilityDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ManufacturingFacilityDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ManufacturingFacilityDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_MaterialCategoryDescription {
            get {
                return ResourceManager.GetString("ResultField_MaterialCategoryDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_MaterialCategoryDisplayName {
            get {
                return ResourceManager.GetString("ResultField_MaterialCategoryDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ModelEntityIdDescription {
            get {
                return ResourceManager.GetString("ResultField_ModelEntityIdDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ModelEntityIdDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ModelEntityIdDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ModelEntityLengthDescription {
            get {
                return ResourceManager.GetString("ResultField_ModelEntityLengthDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ModelEntityLengthDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ModelEntityLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ModelEntityLevelNameDescription {
            get {
                return ResourceManager.GetString("ResultField_ModelEntityLevelNameDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ModelEntityLevelNameDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ModelEntityLevelNameDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ModelEntityPliesDescription {
            get {
                return ResourceManager.GetString("ResultField_ModelEntityPliesDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ModelEntityPliesDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ModelEntityPliesDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ModelEntityQuantityDescription {
            get {
                return ResourceManager.GetString("ResultField_ModelEntityQuantityDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ModelEntityQuantityDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ModelEntityQuantityDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_NameDescription {
            get {
                return ResourceManager.GetString("ResultField_NameDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_NameDisplayName {
            get {
                return ResourceManager.GetString("ResultField_NameDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_OTHistoryParentOTIdDescription {
            get {
                return ResourceManager.GetString("ResultField_OTHistoryParentOTIdDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_OTHistoryParentOTIdDisplayName {
            get {
                return ResourceManager.GetString("ResultField_OTHistoryParentOTIdDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ParentFacilityIdDescription {
            get {
                return ResourceManager.GetString("ResultField_ParentFacilityIdDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ParentFacilityIdDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ParentFacilityIdDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ParentOrderTransactionIdDescription {
            get {
                return ResourceManager.GetString("ResultField_ParentOrderTransactionIdDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ParentOrderTransactionIdDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ParentOrderTransactionIdDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ParentProjectIdDescription {
            get {
                return ResourceManager.GetString("ResultField_ParentProjectIdDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ParentProjectIdDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ParentProjectIdDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ParentSetIdDescription {
            get {
                return ResourceManager.GetString("ResultField_ParentSetIdDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ParentSetIdDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ParentSetIdDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ParentStructureDeliveryGroupIdDescription {
            get {
                return ResourceManager.GetString("ResultField_ParentStructureDeliveryGroupIdDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ParentStructureDeliveryGroupIdDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ParentStructureDeliveryGroupIdDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ParentStructureIdDescription {
            get {
                return ResourceManager.GetString("ResultField_ParentStructureIdDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ParentStructureIdDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ParentStructureIdDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_PartCodeDescription {
            get {
                return ResourceManager.GetString("ResultField_PartCodeDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_PartCodeDisplayName {
            get {
                return ResourceManager.GetString("ResultField_PartCodeDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_PlateCostDescription {
            get {
                return ResourceManager.GetString("ResultField_PlateCostDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_PlateCostDisplayName {
            get {
                return ResourceManager.GetString("ResultField_PlateCostDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_PlyDescription {
            get {
                return ResourceManager.GetString("ResultField_PlyDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_PlyDisplayName {
            get {
                return ResourceManager.GetString("ResultField_PlyDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_PosiStrutCostDescription {
            get {
                return ResourceManager.GetString("ResultField_PosiStrutCostDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_PosiStrutCostDisplayName {
            get {
                return ResourceManager.GetString("ResultField_PosiStrutCostDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_PosiStrutQtyDescription {
            get {
                return ResourceManager.GetString("ResultField_PosiStrutQtyDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_PosiStrutQtyDisplayName {
            get {
                return ResourceManager.GetString("ResultField_PosiStrutQtyDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_PostalAddressDescription {
            get {
                return ResourceManager.GetString("ResultField_PostalAddressDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_PostalAddressDisplayName {
            get {
                return ResourceManager.GetString("ResultField_PostalAddressDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_PurchaseOrderNumberDescription {
            get {
                return ResourceManager.GetString("ResultField_PurchaseOrderNumberDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_PurchaseOrderNumberDisplayName {
            get {
                return ResourceManager.GetString("ResultField_PurchaseOrderNumberDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ReferenceDescription {
            get {
                return ResourceManager.GetString("ResultField_ReferenceDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ReferenceDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ReferenceDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ReferenceSuffixDescription {
            get {
                return ResourceManager.GetString("ResultField_ReferenceSuffixDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ReferenceSuffixDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ReferenceSuffixDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ShippingFacilityDescription {
            get {
                return ResourceManager.GetString("ResultField_ShippingFacilityDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ShippingFacilityDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ShippingFacilityDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ShipToDescription {
            get {
                return ResourceManager.GetString("ResultField_ShipToDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ShipToDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ShipToDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_SiteNameDescription {
            get {
                return ResourceManager.GetString("ResultField_SiteNameDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_SiteNameDisplayName {
            get {
                return ResourceManager.GetString("ResultField_SiteNameDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_StockLengthDescription {
            get {
                return ResourceManager.GetString("ResultField_StockLengthDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_StockLengthDisplayName {
            get {
                return ResourceManager.GetString("ResultField_StockLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_StructureHistoryParentOTIdDescription {
            get {
                return ResourceManager.GetString("ResultField_StructureHistoryParentOTIdDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_StructureHistoryParentOTIdDisplayName {
            get {
                return ResourceManager.GetString("ResultField_StructureHistoryParentOTIdDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_StructureHistoryParentStructureIdDescription {
            get {
                return ResourceManager.GetString("ResultField_StructureHistoryParentStructureIdDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_StructureHistoryParentStructureIdDisplayName {
            get {
                return ResourceManager.GetString("ResultField_StructureHistoryParentStructureIdDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_SubdivisionDisplayName {
            get {
                return ResourceManager.GetString("ResultField_SubdivisionDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_TotalCostDescription {
            get {
                return ResourceManager.GetString("ResultField_TotalCostDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_TotalCostDisplayName {
            get {
                return ResourceManager.GetString("ResultField_TotalCostDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_UnitCostDescription {
            get {
                return ResourceManager.GetString("ResultField_UnitCostDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_UnitCostDisplayName {
            get {
                return ResourceManager.GetString("ResultField_UnitCostDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_ValidDeliveryDaysDescription {
            get {
                return ResourceManager.GetString("ResultField_ValidDeliveryDaysDescription", resourceCulture);
            }
        }
        
        internal static string ResultField_ValidDeliveryDaysDisplayName {
            get {
                return ResourceManager.GetString("ResultField_ValidDeliveryDaysDisplayName", resourceCulture);
            }
        }
        
        internal static string ResultField_Vendor {
            get {
                return ResourceManager.GetString("ResultField_Vendor", resourceCulture);
            }
        }
        
        internal static string RightBottomPitchDimDescription {
            get {
                return ResourceManager.GetString("RightBottomPitchDimDescription", resourceCulture);
            }
        }
        
        internal static string RightBottomPitchDimDisplayName {
            get {
                return ResourceManager.GetString("RightBottomPitchDimDisplayName", resourceCulture);
            }
        }
        
        internal static string RightCantileverDimDescription {
            get {
                return ResourceManager.GetString("RightCantileverDimDescription", resourceCulture);
            }
        }
        
        internal static string RightCantileverDimDisplayName {
            get {
                return ResourceManager.GetString("RightCantileverDimDisplayName", resourceCulture);
            }
        }
        
        internal static string RightEndConditionFgDescription {
            get {
                return ResourceManager.GetString("RightEndConditionFgDescription", resourceCulture);
            }
        }
        
        internal static string RightEndConditionFgDisplayName {
            get {
                return ResourceManager.GetString("RightEndConditionFgDisplayName", resourceCulture);
            }
        }
        
        internal static string RightHandHeelHeightDimDescription {
            get {
                return ResourceManager.GetString("RightHandHeelHeightDimDescription", resourceCulture);
            }
        }
        
        internal static string RightHandHeelHeightDimDisplayName {
            get {
                return ResourceManager.GetString("RightHandHeelHeightDimDisplayName", resourceCulture);
            }
        }
        
        internal static string RightHeelBearingSizeDimDescription {
            get {
                return ResourceManager.GetString("RightHeelBearingSizeDimDescription", resourceCulture);
            }
        }
        
        internal static string RightHeelBearingSizeDimDisplayName {
            get {
                return ResourceManager.GetString("RightHeelBearingSizeDimDisplayName", resourceCulture);
            }
        }
        
        internal static string RightHeelButtCutDimDescription {
            get {
                return ResourceManager.GetString("RightHeelButtCutDimDescription", resourceCulture);
            }
        }
        
        internal static string RightHeelButtCutDimDisplayName {
            get {
                return ResourceManager.GetString("RightHeelButtCutDimDisplayName", resourceCulture);
            }
        }
        
        internal static string RightStubDimDescription {
            get {
                return ResourceManager.GetString("RightStubDimDescription", resourceCulture);
            }
        }
        
        internal static string RightStubDimDisplayName {
            get {
                return ResourceManager.GetString("RightStubDimDisplayName", resourceCulture);
            }
        }
        
        internal static string RightTopChordOverhangDimDescription {
            get {
                return ResourceManager.GetString("RightTopChordOverhangDimDescription", resourceCulture);
            }
        }
        
        internal static string RightTopChordOverhangDimDisplayName {
            get {
                return ResourceManager.GetString("RightTopChordOverhangDimDisplayName", resourceCulture);
            }
        }
        
        internal static string RightTopPitchDimDescription {
            get {
                return ResourceManager.GetString("RightTopPitchDimDescription", resourceCulture);
            }
        }
        
        internal static string RightTopPitchDimDisplayName {
            get {
                return ResourceManager.GetString("RightTopPitchDimDisplayName", resourceCulture);
            }
        }
        
        internal static string RippedBevelQtyDescription {
            get {
                return ResourceManager.GetString("RippedBevelQtyDescription", resourceCulture);
            }
        }
        
        internal static string RippedBevelQtyDisplayName {
            get {
                return ResourceManager.GetString("RippedBevelQtyDisplayName", resourceCulture);
            }
        }
        
        internal static string SchedulingResultField_CalendarNameDescription {
            get {
                return ResourceManager.GetString("SchedulingResultField_CalendarNameDescription", resourceCulture);
            }
        }
    }
}
