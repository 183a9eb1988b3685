#pragma warning disable 1591

namespace LormeNix.Common.Resources {
    public partial class Resource {
        
        public static string TaxRateGroup_bo {
            get {
                return ResourceManager.GetString("TaxRateGroup_bo", resourceCulture);
            }
        }
        
        public static string TextEntry_TrackingPoint_bo {
            get {
                return ResourceManager.GetString("TextEntry_TrackingPoint_bo", resourceCulture);
            }
        }
        
        public static string TextEntry_TrackingPoint_bo_Description {
            get {
                return ResourceManager.GetString("TextEntry_TrackingPoint_bo_Description", resourceCulture);
            }
        }
        
        public static string ThirdPartyReference_Structure_bo {
            get {
                return ResourceManager.GetString("ThirdPartyReference_Structure_bo", resourceCulture);
            }
        }
        
        public static string ThirdPartyReference_Structure_bo_Description {
            get {
                return ResourceManager.GetString("ThirdPartyReference_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string Time_TrackingPoint_bo {
            get {
                return ResourceManager.GetString("Time_TrackingPoint_bo", resourceCulture);
            }
        }
        
        public static string Time_TrackingPoint_bo_Description {
            get {
                return ResourceManager.GetString("Time_TrackingPoint_bo_Description", resourceCulture);
            }
        }
        
        public static string TopChordMembers_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("TopChordMembers_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string TopChordMembers_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("TopChordMembers_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalAncillaryItemCost_Structure_bo {
            get {
                return ResourceManager.GetString("TotalAncillaryItemCost_Structure_bo", resourceCulture);
            }
        }
        
        public static string TotalAncillaryItemCost_Structure_bo_Description {
            get {
                return ResourceManager.GetString("TotalAncillaryItemCost_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalComponentLaborCost_Structure_bo {
            get {
                return ResourceManager.GetString("TotalComponentLaborCost_Structure_bo", resourceCulture);
            }
        }
        
        public static string TotalComponentLaborCost_Structure_bo_Description {
            get {
                return ResourceManager.GetString("TotalComponentLaborCost_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalComponentLumberCost_Structure_bo {
            get {
                return ResourceManager.GetString("TotalComponentLumberCost_Structure_bo", resourceCulture);
            }
        }
        
        public static string TotalComponentLumberCost_Structure_bo_Description {
            get {
                return ResourceManager.GetString("TotalComponentLumberCost_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalComponentLumberPieces_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("TotalComponentLumberPieces_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string TotalComponentLumberPieces_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("TotalComponentLumberPieces_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalComponentLumberPieces_Structure_bo {
            get {
                return ResourceManager.GetString("TotalComponentLumberPieces_Structure_bo", resourceCulture);
            }
        }
        
        public static string TotalComponentLumberPieces_Structure_bo_Description {
            get {
                return ResourceManager.GetString("TotalComponentLumberPieces_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalComponentNominalVolume_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("TotalComponentNominalVolume_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        public static string TotalComponentNominalVolume_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("TotalComponentNominalVolume_DeliveryGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalComponentNominalVolume_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("TotalComponentNominalVolume_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string TotalComponentNominalVolume_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("TotalComponentNominalVolume_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalComponentPlateCost_Structure_bo {
            get {
                return ResourceManager.GetString("TotalComponentPlateCost_Structure_bo", resourceCulture);
            }
        }
        
        public static string TotalComponentPlateCost_Structure_bo_Description {
            get {
                return ResourceManager.GetString("TotalComponentPlateCost_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalComponentPlateWeight_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("TotalComponentPlateWeight_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string TotalComponentPlateWeight_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("TotalComponentPlateWeight_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalComponentPlateWeight_Structure_bo {
            get {
                return ResourceManager.GetString("TotalComponentPlateWeight_Structure_bo", resourceCulture);
            }
        }
        
        public static string TotalComponentPlateWeight_Structure_bo_Description {
            get {
                return ResourceManager.GetString("TotalComponentPlateWeight_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalComponentQuantity_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("TotalComponentQuantity_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        public static string TotalComponentQuantity_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("TotalComponentQuantity_DeliveryGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalComponentQuantity_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("TotalComponentQuantity_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string TotalComponentQuantity_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("TotalComponentQuantity_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalComponentQuantity_Structure_bo {
            get {
                return ResourceManager.GetString("TotalComponentQuantity_Structure_bo", resourceCulture);
            }
        }
        
        public static string TotalComponentQuantity_Structure_bo_Description {
            get {
                return ResourceManager.GetString("TotalComponentQuantity_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalContractPrice_DynamicTripByCalendar_bo {
            get {
                return ResourceManager.GetString("TotalContractPrice_DynamicTripByCalendar_bo", resourceCulture);
            }
        }
        
        public static string TotalContractPrice_DynamicTripByCalendar_bo_Description {
            get {
                return ResourceManager.GetString("TotalContractPrice_DynamicTripByCalendar_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalContractPrice_Trip_bo {
            get {
                return ResourceManager.GetString("TotalContractPrice_Trip_bo", resourceCulture);
            }
        }
        
        public static string TotalContractPrice_Trip_bo_Description {
            get {
                return ResourceManager.GetString("TotalContractPrice_Trip_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalDailyCapacity_CalendarUnit_bo {
            get {
                return ResourceManager.GetString("TotalDailyCapacity_CalendarUnit_bo", resourceCulture);
            }
        }
        
        public static string TotalDailyCapacity_CalendarUnit_bo_Description {
            get {
                return ResourceManager.GetString("TotalDailyCapacity_CalendarUnit_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalEWPLength_Structure_bo {
            get {
                return ResourceManager.GetString("TotalEWPLength_Structure_bo", resourceCulture);
            }
        }
        
        public static string TotalEWPLength_Structure_bo_Description {
            get {
                return ResourceManager.GetString("TotalEWPLength_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalHours_TransactionService_bo {
            get {
                return ResourceManager.GetString("TotalHours_TransactionService_bo", resourceCulture);
            }
        }
        
        public static string TotalItemWeight_DynamicTripByCalendar_bo {
            get {
                return ResourceManager.GetString("TotalItemWeight_DynamicTripByCalendar_bo", resourceCulture);
            }
        }
        
        public static string TotalItemWeight_DynamicTripByCalendar_bo_Description {
            get {
                return ResourceManager.GetString("TotalItemWeight_DynamicTripByCalendar_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalItemWeight_Trip_bo {
            get {
                return ResourceManager.GetString("TotalItemWeight_Trip_bo", resourceCulture);
            }
        }
        
        public static string TotalItemWeight_Trip_bo_Description {
            get {
                return ResourceManager.GetString("TotalItemWeight_Trip_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalPieces_ComponentItem_bo {
            get {
                return ResourceManager.GetString("TotalPieces_ComponentItem_bo", resourceCulture);
            }
        }
        
        public static string TotalPieces_ComponentItem_bo_Description {
            get {
                return ResourceManager.GetString("TotalPieces_ComponentItem_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalPrice_Structure_bo {
            get {
                return ResourceManager.GetString("TotalPrice_Structure_bo", resourceCulture);
            }
        }
        
        public static string TotalPrice_Structure_bo_Description {
            get {
                return ResourceManager.GetString("TotalPrice_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalSpecialOrderItemQuantity_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("TotalSpecialOrderItemQuantity_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        public static string TotalSpecialOrderItemQuantity_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("TotalSpecialOrderItemQuantity_DeliveryGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalSpecialOrderItemQuantity_Structure_bo {
            get {
                return ResourceManager.GetString("TotalSpecialOrderItemQuantity_Structure_bo", resourceCulture);
            }
        }
        
        public static string TotalSpecialOrderItemQuantity_Structure_bo_Description {
            get {
                return ResourceManager.GetString("TotalSpecialOrderItemQuantity_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalUniqueDesigns_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("TotalUniqueDesigns_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        public static string TotalUniqueDesigns_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("TotalUniqueDesigns_DeliveryGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalUniqueDesigns_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("TotalUniqueDesigns_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string TotalUniqueDesigns_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("TotalUniqueDesigns_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalUniqueDesigns_Structure_bo {
            get {
                return ResourceManager.GetString("TotalUniqueDesigns_Structure_bo", resourceCulture);
            }
        }
        
        public static string TotalUniqueDesigns_Structure_bo_Description {
            get {
                return ResourceManager.GetString("TotalUniqueDesigns_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalWeight_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("TotalWeight_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        public static string TotalWeight_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("TotalWeight_DeliveryGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalWeight_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("TotalWeight_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string TotalWeight_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("TotalWeight_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalWeight_Structure_bo {
            get {
                return ResourceManager.GetString("TotalWeight_Structure_bo", resourceCulture);
            }
        }
        
        public static string TotalWeight_Structure_bo_Description {
            get {
                return ResourceManager.GetString("TotalWeight_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalWorkUnits_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("TotalWorkUnits_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string TotalWorkUnits_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("TotalWorkUnits_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string TotalWorkUnits_Structure_bo {
            get {
                return ResourceManager.GetString("TotalWorkUnits_Structure_bo", resourceCulture);
            }
        }
        
        public static string TotalWorkUnits_Structure_bo_Description {
            get {
                return ResourceManager.GetString("TotalWorkUnits_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string TrackedProducts_Floors {
            get {
                return ResourceManager.GetString("TrackedProducts_Floors", resourceCulture);
            }
        }
        
        public static string TrackedProducts_ManufacturedItems {
            get {
                return ResourceManager.GetString("TrackedProducts_ManufacturedItems", resourceCulture);
            }
        }
        
        public static string TrackedProducts_NonManufacturedItems {
            get {
                return ResourceManager.GetString("TrackedProducts_NonManufacturedItems", resourceCulture);
            }
        }
        
        public static string TrackedProducts_Roofs {
            get {
                return ResourceManager.GetString("TrackedProducts_Roofs", resourceCulture);
            }
        }
        
        public static string TrackedProducts_Walls {
            get {
                return ResourceManager.GetString("TrackedProducts_Walls", resourceCulture);
            }
        }
        
        public static string TrackingPoint_bo {
            get {
                return ResourceManager.GetString("TrackingPoint_bo", resourceCulture);
            }
        }
        
        public static string TradingCurrency_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("TradingCurrency_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string TradingCurrency_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("TradingCurrency_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        public static string Trailer_DynamicTripByCalendar_bo {
            get {
                return ResourceManager.GetString("Trailer_DynamicTripByCalendar_bo", resourceCulture);
            }
        }
        
        public static string Trailer_DynamicTripByCalendar_bo_Description {
            get {
                return ResourceManager.GetString("Trailer_DynamicTripByCalendar_bo_Description", resourceCulture);
            }
        }
        
        public static string Trailer_Trip_bo {
            get {
                return ResourceManager.GetString("Trailer_Trip_bo", resourceCulture);
            }
        }
        
        public static string Trailer_Trip_bo_Description {
            get {
                return ResourceManager.GetString("Trailer_Trip_bo_Description", resourceCulture);
            }
        }
        
        public static string TransactionMultiQuote_bo {
            get {
                return ResourceManager.GetString("TransactionMultiQuote_bo", resourceCulture);
            }
        }
        
        public static string TransactionStatus_ReferenceNumber_bo {
            get {
                return ResourceManager.GetString("TransactionStatus_ReferenceNumber_bo", resourceCulture);
            }
        }
        
        public static string TransactionStatus_ReferenceNumber_bo_Description {
            get {
                return ResourceManager.GetString("TransactionStatus_ReferenceNumber_bo_Description", resourceCulture);
            }
        }
        
        public static string TransactionStatusBlock_bo {
            get {
                return ResourceManager.GetString("TransactionStatusBlock_bo", resourceCulture);
            }
        }
        
        public static string Trip_bo {
            get {
                return ResourceManager.GetString("Trip_bo", resourceCulture);
            }
        }
        
        public static string TriplePlyCriticalStudsQty_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("TriplePlyCriticalStudsQty_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string TriplePlyCriticalStudsQty_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("TriplePlyCriticalStudsQty_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string TriplePlyFillerBottomNailersQty_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("TriplePlyFillerBottomNailersQty_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string TriplePlyFillerBottomNailersQty_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("TriplePlyFillerBottomNailersQty_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string TriplePlyHeadersQty_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("TriplePlyHeadersQty_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string TriplePlyHeadersQty_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("TriplePlyHeadersQty_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string TriplePlyKingStudsQty_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("TriplePlyKingStudsQty_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string TriplePlyKingStudsQty_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("TriplePlyKingStudsQty_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string TriplePlyNailingStudsQty_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("TriplePlyNailingStudsQty_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string TriplePlyNailingStudsQty_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("TriplePlyNailingStudsQty_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string TriplePlyTrimmersQty_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("TriplePlyTrimmersQty_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string TriplePlyTrimmersQty_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("TriplePlyTrimmersQty_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string TriplePlyWindowSillsQty_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("TriplePlyWindowSillsQty_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string TriplePlyWindowSillsQty_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("TriplePlyWindowSillsQty_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string TripScheduledPriority_DynamicTripByCalendar_bo {
            get {
                return ResourceManager.GetString("TripScheduledPriority_DynamicTripByCalendar_bo", resourceCulture);
            }
        }
        
        public static string TripScheduledPriority_DynamicTripByCalendar_bo_Description {
            get {
                return ResourceManager.GetString("TripScheduledPriority_DynamicTripByCalendar_bo_Description", resourceCulture);
            }
        }
        
        public static string TripScheduledPriority_Trip_bo {
            get {
                return ResourceManager.GetString("TripScheduledPriority_Trip_bo", resourceCulture);
            }
        }
        
        public static string TripScheduledPriority_Trip_bo_Description {
            get {
                return ResourceManager.GetString("TripScheduledPriority_Trip_bo_Description", resourceCulture);
            }
        }
        
        public static string Truck_DynamicTripByCalendar_bo {
            get {
                return ResourceManager.GetString("Truck_DynamicTripByCalendar_bo", resourceCulture);
            }
        }
        
        public static string Truck_DynamicTripByCalendar_bo_Description {
            get {
                return ResourceManager.GetString("Truck_DynamicTripByCalendar_bo_Description", resourceCulture);
            }
        }
        
        public static string Truck_Trip_bo {
            get {
                return ResourceManager.GetString("Truck_Trip_bo", resourceCulture);
            }
        }
        
        public static string Truck_Trip_bo_Description {
            get {
                return ResourceManager.GetString("Truck_Trip_bo_Description", resourceCulture);
            }
        }
        
        public static string TrussType_ComponentItem_bo {
            get {
                return ResourceManager.GetString("TrussType_ComponentItem_bo", resourceCulture);
            }
        }
        
        public static string TrussType_ComponentItem_bo_Description {
            get {
                return ResourceManager.GetString("TrussType_ComponentItem_bo_Description", resourceCulture);
            }
        }
        
        public static string TrussType_Item_bo {
            get {
                return ResourceManager.GetString("TrussType_Item_bo", resourceCulture);
            }
        }
        
        public static string TrussType_Item_bo_Description {
            get {
                return ResourceManager.GetString("TrussType_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string Type_ServicingPeriod_bo {
            get {
                return ResourceManager.GetString("Type_ServicingPeriod_bo", resourceCulture);
            }
        }
        
        public static string Type_ServicingPeriod_bo_Description {
            get {
                return ResourceManager.GetString("Type_ServicingPeriod_bo_Description", resourceCulture);
            }
        }
        
        public static string Type_WorkAssignment_bo {
            get {
                return ResourceManager.GetString("Type_WorkAssignment_bo", resourceCulture);
            }
        }
        
        public static string Type_WorkAssignment_bo_Description {
            get {
                return ResourceManager.GetString("Type_WorkAssignment_bo_Description", resourceCulture);
            }
        }
        
        public static string TypeName_ServicingPeriod_bo {
            get {
                return ResourceManager.GetString("TypeName_ServicingPeriod_bo", resourceCulture);
            }
        }
        
        public static string TypeName_ServicingPeriod_bo_Description {
            get {
                return ResourceManager.GetString("TypeName_ServicingPeriod_bo_Description", resourceCulture);
            }
        }
        
        public static string UnitCost_ItemCostBreakdowns_bo {
            get {
                return ResourceManager.GetString("UnitCost_ItemCostBreakdowns_bo", resourceCulture);
            }
        }
        
        public static string UnitCost_ItemCostBreakdowns_bo_Description {
            get {
                return ResourceManager.GetString("UnitCost_ItemCostBreakdowns_bo_Description", resourceCulture);
            }
        }
        
        public static string UnitSize_CalendarUnit_bo {
            get {
                return ResourceManager.GetString("UnitSize_CalendarUnit_bo", resourceCulture);
            }
        }
        
        public static string UnitSize_ServicingPeriod_bo {
            get {
                return ResourceManager.GetString("UnitSize_ServicingPeriod_bo", resourceCulture);
            }
        }
        
        public static string UnitSize_ServicingPeriod_bo_Description {
            get {
                return ResourceManager.GetString("UnitSize_ServicingPeriod_bo_Description", resourceCulture);
            }
        }
        
        public static string URL_Facility_bo {
            get {
                return ResourceManager.GetString("URL_Facility_bo", resourceCulture);
            }
        }
        
        public static string URL_Facility_bo_Description {
            get {
                return ResourceManager.GetString("URL_Facility_bo_Description", resourceCulture);
            }
        }
        
        public static string UseAlternateDesignPath_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("UseAlternateDesignPath_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string UseAlternateDesignPath_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("UseAlternateDesignPath_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        public static string User_TrackingPoint_bo {
            get {
                return ResourceManager.GetString("User_TrackingPoint_bo", resourceCulture);
            }
        }
        
        public static string User_TrackingPoint_bo_Description {
            get {
                return ResourceManager.GetString("User_TrackingPoint_bo_Description", resourceCulture);
            }
        }
        
        public static string UserAccountStatus_Active {
            get {
                return ResourceManager.GetString("UserAccountStatus_Active", resourceCulture);
            }
        }
        
        public static string UserAccountStatus_Inactive {
            get {
                return ResourceManager.GetString("UserAccountStatus_Inactive", resourceCulture);
            }
        }
        
        public static string UserAccountStatus_Locked {
            get {
                return ResourceManager.GetString("UserAccountStatus_Locked", resourceCulture);
            }
        }
        
        public static string UserAccountStatus_PasswordChangeRequired {
            get {
                return ResourceManager.GetString("UserAccountStatus_PasswordChangeRequired", resourceCulture);
            }
        }
        
        public static string UserAccountType_CompanyContact {
            get {
                return ResourceManager.GetString("UserAccountType_CompanyContact", resourceCulture);
            }
        }
        
        public static string UserAccountType_Employee {
            get {
                return ResourceManager.GetString("UserAccountType_Employee", resourceCulture);
            }
        }
        
        public static string UserDefinedField_bo {
            get {
                return ResourceManager.GetString("UserDefinedField_bo", resourceCulture);
            }
        }
        
        public static string UserDefinedFieldsDataTransferProvider_Name {
            get {
                return ResourceManager.GetString("UserDefinedFieldsDataTransferProvider_Name", resourceCulture);
            }
        }
        
        public static string UserDefinedValueGadget_DeletedMessage {
            get {
                return ResourceManager.GetString("UserDefinedValueGadget_DeletedMessage", resourceCulture);
            }
        }
        
        public static string UserDefinedValueGadget_LockMessage {
            get {
                return ResourceManager.GetString("UserDefinedValueGadget_LockMessage", resourceCulture);
            }
        }
        
        public static string UserTypes_ActiveDirectoryUsers {
            get {
                return ResourceManager.GetString("UserTypes_ActiveDirectoryUsers", resourceCulture);
            }
        }
        
        public static string UserTypes_AllUsers {
            get {
                return ResourceManager.GetString("UserTypes_AllUsers", resourceCulture);
            }
        }
        
        public static string UserTypes_RegisteredUsers {
            get {
                return ResourceManager.GetString("UserTypes_RegisteredUsers", resourceCulture);
            }
        }
        
        public static string Value_UserDefinedField_bo {
            get {
                return ResourceManager.GetString("Value_UserDefinedField_bo", resourceCulture);
            }
        }
        
        public static string Value_Variable_bo {
            get {
                return ResourceManager.GetString("Value_Variable_bo", resourceCulture);
            }
        }
        
        public static string Variable_bo {
            get {
                return ResourceManager.GetString("Variable_bo", resourceCulture);
            }
        }
        
        public static string VendorName_AssociatedCompanies_bo {
            get {
                return ResourceManager.GetString("VendorName_AssociatedCompanies_bo", resourceCulture);
            }
        }
        
        public static string VendorName_AssociatedCompanies_bo_Description {
            get {
                return ResourceManager.GetString("VendorName_AssociatedCompanies_bo_Description", resourceCulture);
            }
        }
        
        public static string VendorName_Header {
            get {
                return ResourceManager.GetString("VendorName_Header", resourceCulture);
            }
        }
        
        public static string WallStudSpacing_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("WallStudSpacing_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string WallStudSpacing_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("WallStudSpacing_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string Weight_Item_bo {
            get {
                return ResourceManager.GetString("Weight_Item_bo", resourceCulture);
            }
        }
        
        public static string Weight_Item_bo_Description {
            get {
                return ResourceManager.GetString("Weight_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string WidthChangeForChords_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("WidthChangeForChords_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string WidthChangeForChords_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("WidthChangeForChords_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string WidthChangeForWebs_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("WidthChangeForWebs_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string WidthChangeForWebs_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("WidthChangeForWebs_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string WoodWallComponentType_AccessoryBlocking {
            get {
                return ResourceManager.GetString("WoodWallComponentType_AccessoryBlocking", resourceCulture);
            }
        }
        
        public static string WoodWallComponentType_BeamPocket {
            get {
                return ResourceManager.GetString("WoodWallComponentType_BeamPocket", resourceCulture);
            }
        }
        
        public static string WoodWallComponentType_BottomPlates {
            get {
                return ResourceManager.GetString("WoodWallComponentType_BottomPlates", resourceCulture);
            }
        }
        
        public static string WoodWallComponentType_CommonStuds {
            get {
                return ResourceManager.GetString("WoodWallComponentType_CommonStuds", resourceCulture);
            }
        }
        
        public static string WoodWallComponentType_CriticalStuds {
            get {
                return ResourceManager.GetString("WoodWallComponentType_CriticalStuds", resourceCulture);
            }
        }
        
        public static string WoodWallComponentType_Custom {
            get {
                return ResourceManager.GetString("WoodWallComponentType_Custom", resourceCulture);
            }
        }
        
        public static string WoodWallComponentType_EndStuds {
            get {
                return ResourceManager.GetString("WoodWallComponentType_EndStuds", resourceCulture);
            }
        }
        
        public static string WoodWallComponentType_Header {
            get {
                return ResourceManager.GetString("WoodWallComponentType_Header", resourceCulture);
            }
        }
        
        public static string WoodWallComponentType_Junction {
            get {
                return ResourceManager.GetString("WoodWallComponentType_Junction", resourceCulture);
            }
        }
        
        public static string WoodWallComponentType_Miscellaneous {
            get {
                return ResourceManager.GetString("WoodWallComponentType_Miscellaneous", resourceCulture);
            }
        }
        
        public static string WoodWallComponentType_OpeningAssembly {
            get {
                return ResourceManager.GetString("WoodWallComponentType_OpeningAssembly", resourceCulture);
            }
        }
        
        public static string WoodWallComponentType_PitchBreaks {
            get {
                return ResourceManager.GetString("WoodWallComponentType_PitchBreaks", resourceCulture);
            }
        }
        
        public static string WoodWallComponentType_Portal {
            get {
                return ResourceManager.GetString("WoodWallComponentType_Portal", resourceCulture);
            }
        }
        
        public static string WoodWallComponentType_SeamBlocking {
            get {
                return ResourceManager.GetString("WoodWallComponentType_SeamBlocking", resourceCulture);
            }
        }
        
        public static string WoodWallComponentType_Sheathing {
            get {
                return ResourceManager.GetString("WoodWallComponentType_Sheathing", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
