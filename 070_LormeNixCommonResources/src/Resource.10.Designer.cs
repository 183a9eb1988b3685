namespace LormeNix.Common.Resources {
    public partial class Resource {
        
        /// <summary>
        ///   Looks up a localized string similar to Sheer Panel.
        /// </summary>
        public static string WoodWallComponentType_SheerPanel {
            get {
                return ResourceManager.GetString("WoodWallComponentType_SheerPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sill Plates.
        /// </summary>
        public static string WoodWallComponentType_SillPlates {
            get {
                return ResourceManager.GetString("WoodWallComponentType_SillPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strip Bracing.
        /// </summary>
        public static string WoodWallComponentType_StripBracing {
            get {
                return ResourceManager.GetString("WoodWallComponentType_StripBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subassembly.
        /// </summary>
        public static string WoodWallComponentType_Subassembly {
            get {
                return ResourceManager.GetString("WoodWallComponentType_Subassembly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top Plates.
        /// </summary>
        public static string WoodWallComponentType_TopPlates {
            get {
                return ResourceManager.GetString("WoodWallComponentType_TopPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WorkAssignment.
        /// </summary>
        public static string WorkAssignment_bo {
            get {
                return ResourceManager.GetString("WorkAssignment_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Assignment Discussions.
        /// </summary>
        public static string WorkAssignment_DiscussionHeader {
            get {
                return ResourceManager.GetString("WorkAssignment_DiscussionHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Work Assignment Discussion has been deleted.
        /// </summary>
        public static string WorkAssignment_DiscussionItemHasBeenDeleted {
            get {
                return ResourceManager.GetString("WorkAssignment_DiscussionItemHasBeenDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Assignment Discussion locked, a retry will be scheduled.
        /// </summary>
        public static string WorkAssignment_DiscussionItemLockMessage {
            get {
                return ResourceManager.GetString("WorkAssignment_DiscussionItemLockMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Assignment {0} Discussion.
        /// </summary>
        public static string WorkAssignment_DiscussionItemName {
            get {
                return ResourceManager.GetString("WorkAssignment_DiscussionItemName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        public static string WorkAssignment_EditHeader {
            get {
                return ResourceManager.GetString("WorkAssignment_EditHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Work Assignment has been deleted.
        /// </summary>
        public static string WorkAssignment_HasBeenDeleted {
            get {
                return ResourceManager.GetString("WorkAssignment_HasBeenDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Assignment.
        /// </summary>
        public static string WorkAssignment_Header {
            get {
                return ResourceManager.GetString("WorkAssignment_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include.
        /// </summary>
        public static string WorkAssignment_Include {
            get {
                return ResourceManager.GetString("WorkAssignment_Include", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Assignment locked, a retry will be scheduled.
        /// </summary>
        public static string WorkAssignment_LockMessage {
            get {
                return ResourceManager.GetString("WorkAssignment_LockMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string WorkAssignment_NewHeader {
            get {
                return ResourceManager.GetString("WorkAssignment_NewHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dates required in order to allow updates.
        /// </summary>
        public static string WorkAssignment_UpdateDateRequiredMessage {
            get {
                return ResourceManager.GetString("WorkAssignment_UpdateDateRequiredMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Center.
        /// </summary>
        public static string WorkStationCapacity_CalendarUnit_bo {
            get {
                return ResourceManager.GetString("WorkStationCapacity_CalendarUnit_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Center Capacity.
        /// </summary>
        public static string WorkStationCapacity_CalendarUnit_bo_Description {
            get {
                return ResourceManager.GetString("WorkStationCapacity_CalendarUnit_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Center Name.
        /// </summary>
        public static string WorkStationName_CalendarUnit_bo {
            get {
                return ResourceManager.GetString("WorkStationName_CalendarUnit_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Center.
        /// </summary>
        public static string WorkStationName_ComponentItem_bo {
            get {
                return ResourceManager.GetString("WorkStationName_ComponentItem_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Center Production Process.
        /// </summary>
        public static string WorkStationName_ComponentItem_bo_Description {
            get {
                return ResourceManager.GetString("WorkStationName_ComponentItem_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Center.
        /// </summary>
        public static string WorkStationName_Item_bo {
            get {
                return ResourceManager.GetString("WorkStationName_Item_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Center Item.
        /// </summary>
        public static string WorkStationName_Item_bo_Description {
            get {
                return ResourceManager.GetString("WorkStationName_Item_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Center.
        /// </summary>
        public static string WorkStationName_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("WorkStationName_ProductionGroup_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Center Production Process.
        /// </summary>
        public static string WorkStationName_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("WorkStationName_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Center.
        /// </summary>
        public static string WorkStationName_ServicingPeriod_bo {
            get {
                return ResourceManager.GetString("WorkStationName_ServicingPeriod_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ServicingPeriod WC Schedule.
        /// </summary>
        public static string WorkStationName_ServicingPeriod_bo_Description {
            get {
                return ResourceManager.GetString("WorkStationName_ServicingPeriod_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Center Search.
        /// </summary>
        public static string WorkstationsDataTransferProvider_Name {
            get {
                return ResourceManager.GetString("WorkstationsDataTransferProvider_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Unit.
        /// </summary>
        public static string WorkUnit_Item_bo {
            get {
                return ResourceManager.GetString("WorkUnit_Item_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Unit Item.
        /// </summary>
        public static string WorkUnit_Item_bo_Description {
            get {
                return ResourceManager.GetString("WorkUnit_Item_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Estimates.
        /// </summary>
        public static string WorkUnits_ItemCostBreakdowns_bo {
            get {
                return ResourceManager.GetString("WorkUnits_ItemCostBreakdowns_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Estimate.
        /// </summary>
        public static string WorkUnits_ItemCostBreakdowns_bo_Description {
            get {
                return ResourceManager.GetString("WorkUnits_ItemCostBreakdowns_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string Command_Delete_Label {
            get {
                return ResourceManager.GetString("Command_Delete_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string Command_NewLabel {
            get {
                return ResourceManager.GetString("Command_NewLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category.
        /// </summary>
        public static string FormulaCategory_Name {
            get {
                return ResourceManager.GetString("FormulaCategory_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active.
        /// </summary>
        public static string FormulaEditor_Active {
            get {
                return ResourceManager.GetString("FormulaEditor_Active", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category.
        /// </summary>
        public static string FormulaEditor_Category {
            get {
                return ResourceManager.GetString("FormulaEditor_Category", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter.
        /// </summary>
        public static string FormulaEditor_DataProviderFilterPopupCaption {
            get {
                return ResourceManager.GetString("FormulaEditor_DataProviderFilterPopupCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string FormulaEditor_Description {
            get {
                return ResourceManager.GetString("FormulaEditor_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Formula.
        /// </summary>
        public static string FormulaEditor_Formula {
            get {
                return ResourceManager.GetString("FormulaEditor_Formula", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string FormulaEditor_Name {
            get {
                return ResourceManager.GetString("FormulaEditor_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Precision.
        /// </summary>
        public static string FormulaEditor_Precision {
            get {
                return ResourceManager.GetString("FormulaEditor_Precision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The number of decimal places of the result..
        /// </summary>
        public static string FormulaEditor_PrecisionHintMessage {
            get {
                return ResourceManager.GetString("FormulaEditor_PrecisionHintMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The precision is beyond the largest allowed number of decimal places..
        /// </summary>
        public static string FormulaEditor_PrecisionRangeErrorMessage {
            get {
                return ResourceManager.GetString("FormulaEditor_PrecisionRangeErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result.
        /// </summary>
        public static string FormulaEditor_Result {
            get {
                return ResourceManager.GetString("FormulaEditor_Result", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subcategory.
        /// </summary>
        public static string FormulaEditor_Subcategory {
            get {
                return ResourceManager.GetString("FormulaEditor_Subcategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string FormulaEditor_Type {
            get {
                return ResourceManager.GetString("FormulaEditor_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Units in use.
        /// </summary>
        public static string FormulaEditor_UnitsInUse {
            get {
                return ResourceManager.GetString("FormulaEditor_UnitsInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View usage.
        /// </summary>
        public static string FormulaEditor_ViewUsage {
            get {
                return ResourceManager.GetString("FormulaEditor_ViewUsage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Functions.
        /// </summary>
        public static string FormulaPropertiesTab_Functions {
            get {
                return ResourceManager.GetString("FormulaPropertiesTab_Functions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties.
        /// </summary>
        public static string FormulaPropertiesTab_Properties {
            get {
                return ResourceManager.GetString("FormulaPropertiesTab_Properties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subcategory.
        /// </summary>
        public static string FormulaSubCategory_Name {
            get {
                return ResourceManager.GetString("FormulaSubCategory_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select formula.
        /// </summary>
        public static string LaborControls_LableControls_SelectFormula {
            get {
                return ResourceManager.GetString("LaborControls_LableControls_SelectFormula", resourceCulture);
            }
        }
    }
}
