namespace LormeNix.Common.Resources {
    public partial class Resource {
        
        public static string InvalidSyntax_CannotResolveBetweenCompareValueInWhere {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveBetweenCompareValueInWhere", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveBOInWhere {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveBOInWhere", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveBPInWhere {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveBPInWhere", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveCompareValueInWhere {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveCompareValueInWhere", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveContainCompareValueInWhere {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveContainCompareValueInWhere", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveCriteriaInJoin {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveCriteriaInJoin", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveCriteriaInWhere {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveCriteriaInWhere", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveFirstBOInJoin {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveFirstBOInJoin", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveFirstBPInJoin {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveFirstBPInJoin", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveFromPhrase {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveFromPhrase", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveGroupPhrase {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveGroupPhrase", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveJoinPhrase {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveJoinPhrase", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveJoinPhrase1 {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveJoinPhrase1", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveLikeCompareValueInWhere {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveLikeCompareValueInWhere", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveSecondBOInJoin {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveSecondBOInJoin", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveSecondBPInJoin {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveSecondBPInJoin", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveSelectPhrase {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveSelectPhrase", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveSelectPhrase1 {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveSelectPhrase1", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveSquareBrackets {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveSquareBrackets", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_CannotResolveWherePhrase {
            get {
                return ResourceManager.GetString("InvalidSyntax_CannotResolveWherePhrase", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_DuplicatedPropertyNames {
            get {
                return ResourceManager.GetString("InvalidSyntax_DuplicatedPropertyNames", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_IncompatibleDataTypeComparison {
            get {
                return ResourceManager.GetString("InvalidSyntax_IncompatibleDataTypeComparison", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_InvalidFilterExpression {
            get {
                return ResourceManager.GetString("InvalidSyntax_InvalidFilterExpression", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_LastFilterConditionCannotHaveOperand {
            get {
                return ResourceManager.GetString("InvalidSyntax_LastFilterConditionCannotHaveOperand", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_MissingOperandInFilterCondition {
            get {
                return ResourceManager.GetString("InvalidSyntax_MissingOperandInFilterCondition", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_NonUniqueBPInWhere {
            get {
                return ResourceManager.GetString("InvalidSyntax_NonUniqueBPInWhere", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_OpenCloseParenthesisNotCorrectInJoin {
            get {
                return ResourceManager.GetString("InvalidSyntax_OpenCloseParenthesisNotCorrectInJoin", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_OpenCloseParenthesisNotCorrectInWhere {
            get {
                return ResourceManager.GetString("InvalidSyntax_OpenCloseParenthesisNotCorrectInWhere", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_QueryCannotBeNull {
            get {
                return ResourceManager.GetString("InvalidSyntax_QueryCannotBeNull", resourceCulture);
            }
        }
        
        public static string InvalidSyntax_SelectionListPropertyCriteria {
            get {
                return ResourceManager.GetString("InvalidSyntax_SelectionListPropertyCriteria", resourceCulture);
            }
        }
        
        public static string InvalidWebsite_Error {
            get {
                return ResourceManager.GetString("InvalidWebsite_Error", resourceCulture);
            }
        }
        
        public static string InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string InvoiceGroupBackChargeAmount_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("InvoiceGroupBackChargeAmount_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string InvoiceGroupBackChargeAmount_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("InvoiceGroupBackChargeAmount_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string InvoiceGroupContractPrice_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("InvoiceGroupContractPrice_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string InvoiceGroupContractPrice_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("InvoiceGroupContractPrice_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string InvoiceGroupDeliveryCost_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("InvoiceGroupDeliveryCost_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string InvoiceGroupDeliveryCost_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("InvoiceGroupDeliveryCost_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string InvoiceGroupDepositAmount_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("InvoiceGroupDepositAmount_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string InvoiceGroupDepositAmount_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("InvoiceGroupDepositAmount_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string InvoiceGroupDescription_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("InvoiceGroupDescription_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string InvoiceGroupDescription_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("InvoiceGroupDescription_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string InvoiceGroupFormattedNotes_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("InvoiceGroupFormattedNotes_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string InvoiceGroupFormattedNotes_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("InvoiceGroupFormattedNotes_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string InvoiceGroupMaterialCost_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("InvoiceGroupMaterialCost_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string InvoiceGroupMaterialCost_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("InvoiceGroupMaterialCost_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string InvoiceGroupNotes_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("InvoiceGroupNotes_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string InvoiceGroupNotes_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("InvoiceGroupNotes_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string InvoiceGroupNotesID_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("InvoiceGroupNotesID_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string InvoiceGroupPaidAmount_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("InvoiceGroupPaidAmount_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string InvoiceGroupPaidAmount_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("InvoiceGroupPaidAmount_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string InvoiceGroupPaymentTerms_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("InvoiceGroupPaymentTerms_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string InvoiceGroupPaymentTerms_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("InvoiceGroupPaymentTerms_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string InvoiceGroupReference_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("InvoiceGroupReference_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string InvoiceGroupReference_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("InvoiceGroupReference_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string InvoiceGroupTaxAmount_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("InvoiceGroupTaxAmount_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string InvoiceGroupTaxAmount_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("InvoiceGroupTaxAmount_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string InvoiceGroupTotalDueAmount_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("InvoiceGroupTotalDueAmount_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string InvoiceGroupTotalDueAmount_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("InvoiceGroupTotalDueAmount_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string IsArchived_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("IsArchived_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string IsArchived_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("IsArchived_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        public static string IsArchived_Structure_bo {
            get {
                return ResourceManager.GetString("IsArchived_Structure_bo", resourceCulture);
            }
        }
        
        public static string IsArchived_Structure_bo_Description {
            get {
                return ResourceManager.GetString("IsArchived_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string IsCompleted_CalendarUnit_bo {
            get {
                return ResourceManager.GetString("IsCompleted_CalendarUnit_bo", resourceCulture);
            }
        }
        
        public static string IsCompleted_DynamicTripByCalendar_bo {
            get {
                return ResourceManager.GetString("IsCompleted_DynamicTripByCalendar_bo", resourceCulture);
            }
        }
        
        public static string IsCompleted_DynamicTripByCalendar_bo_Description {
            get {
                return ResourceManager.GetString("IsCompleted_DynamicTripByCalendar_bo_Description", resourceCulture);
            }
        }
        
        public static string IsCompleted_ServicingPeriod_bo {
            get {
                return ResourceManager.GetString("IsCompleted_ServicingPeriod_bo", resourceCulture);
            }
        }
        
        public static string IsCompleted_ServicingPeriod_bo_Description {
            get {
                return ResourceManager.GetString("IsCompleted_ServicingPeriod_bo_Description", resourceCulture);
            }
        }
        
        public static string IsCompleted_TrackingPoint_bo {
            get {
                return ResourceManager.GetString("IsCompleted_TrackingPoint_bo", resourceCulture);
            }
        }
        
        public static string IsCompleted_TrackingPoint_bo_Description {
            get {
                return ResourceManager.GetString("IsCompleted_TrackingPoint_bo_Description", resourceCulture);
            }
        }
        
        public static string IsCompleted_Trip_bo {
            get {
                return ResourceManager.GetString("IsCompleted_Trip_bo", resourceCulture);
            }
        }
        
        public static string IsCompleted_Trip_bo_Description {
            get {
                return ResourceManager.GetString("IsCompleted_Trip_bo_Description", resourceCulture);
            }
        }
        
        public static string IsHistory_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("IsHistory_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string IsHistory_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("IsHistory_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        public static string IsHistory_Structure_bo {
            get {
                return ResourceManager.GetString("IsHistory_Structure_bo", resourceCulture);
            }
        }
        
        public static string IsHistory_Structure_bo_Description {
            get {
                return ResourceManager.GetString("IsHistory_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string IsMainContact_AssignedContacts_bo {
            get {
                return ResourceManager.GetString("IsMainContact_AssignedContacts_bo", resourceCulture);
            }
        }
        
        public static string IsMainContact_AssignedContacts_bo_Description {
            get {
                return ResourceManager.GetString("IsMainContact_AssignedContacts_bo_Description", resourceCulture);
            }
        }

        public static string IsMainContact_ConsolidatedStructureAssignedContacts_bo {
            get {
                return ResourceManager.GetString("IsMainContact_ConsolidatedStructureAssignedContacts_bo", resourceCulture);
            }
        }
        
        public static string IsMainContact_ConsolidatedStructureAssignedContacts_bo_Description {
            get {
                return ResourceManager.GetString("IsMainContact_ConsolidatedStructureAssignedContacts_bo_Description", resourceCulture);
            }
        }
        
        public static string IsMaster_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("IsMaster_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string IsMaster_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("IsMaster_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        public static string IsMaster_Structure_bo {
            get {
                return ResourceManager.GetString("IsMaster_Structure_bo", resourceCulture);
            }
        }
        
        public static string IsMaster_Structure_bo_Description {
            get {
                return ResourceManager.GetString("IsMaster_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string IsMultiQuote_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("IsMultiQuote_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        public static string IsMultiQuote_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("IsMultiQuote_DeliveryGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string IsMultiQuote_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("IsMultiQuote_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string IsMultiQuote_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("IsMultiQuote_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string IsMultiQuote_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("IsMultiQuote_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string IsMultiQuote_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("IsMultiQuote_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        public static string IsMultiQuote_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("IsMultiQuote_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string IsMultiQuote_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("IsMultiQuote_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string IsMultiQuote_Structure_bo {
            get {
                return ResourceManager.GetString("IsMultiQuote_Structure_bo", resourceCulture);
            }
        }
        
        public static string IsMultiQuote_Structure_bo_Description {
            get {
                return ResourceManager.GetString("IsMultiQuote_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string IsMultiQuote_SupplierGroup_bo {
            get {
                return ResourceManager.GetString("IsMultiQuote_SupplierGroup_bo", resourceCulture);
            }
        }
        
        public static string IsMultiQuote_SupplierGroup_bo_Description {
            get {
                return ResourceManager.GetString("IsMultiQuote_SupplierGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string IsPriceLocked_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("IsPriceLocked_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string IsPriceLocked_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("IsPriceLocked_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        public static string IsPrimary_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("IsPrimary_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        public static string IsPrimary_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("IsPrimary_DeliveryGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string IsPrimary_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("IsPrimary_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string IsPrimary_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("IsPrimary_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string IsPrimary_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("IsPrimary_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string IsPrimary_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("IsPrimary_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string IsPrimary_Structure_bo {
            get {
                return ResourceManager.GetString("IsPrimary_Structure_bo", resourceCulture);
            }
        }
        
        public static string IsPrimary_Structure_bo_Description {
            get {
                return ResourceManager.GetString("IsPrimary_Structure_bo_Description", resourceCulture);
            }
        }

        public static string IsPrimary_SupplierGroup_bo {
            get {
                return ResourceManager.GetString("IsPrimary_SupplierGroup_bo", resourceCulture);
            }
        }
        
        public static string IsPrimary_SupplierGroup_bo_Description {
            get {
                return ResourceManager.GetString("IsPrimary_SupplierGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string IsPrimary_TransactionMultiQuote_bo {
            get {
                return ResourceManager.GetString("IsPrimary_TransactionMultiQuote_bo", resourceCulture);
            }
        }
        
        public static string IsPrimary_TransactionMultiQuote_bo_Description {
            get {
                return ResourceManager.GetString("IsPrimary_TransactionMultiQuote_bo_Description", resourceCulture);
            }
        }
        
        public static string IsPurged_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("IsPurged_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string IsPurged_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("IsPurged_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        public static string IsPurged_Structure_bo {
            get {
                return ResourceManager.GetString("IsPurged_Structure_bo", resourceCulture);
            }
        }
        
        public static string IsPurged_Structure_bo_Description {
            get {
                return ResourceManager.GetString("IsPurged_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string IsReversed_Structure_bo {
            get {
                return ResourceManager.GetString("IsReversed_Structure_bo", resourceCulture);
            }
        }
        
        public static string IsReversed_Structure_bo_Description {
            get {
                return ResourceManager.GetString("IsReversed_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string IsSelected_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("IsSelected_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        public static string IsSelected_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("IsSelected_DeliveryGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string IsSelected_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("IsSelected_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string IsSelected_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("IsSelected_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string IsSelected_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("IsSelected_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string IsSelected_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("IsSelected_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string IsSelected_Structure_bo {
            get {
                return ResourceManager.GetString("IsSelected_Structure_bo", resourceCulture);
            }
        }
        
        public static string IsSelected_Structure_bo_Description {
            get {
                return ResourceManager.GetString("IsSelected_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string IsSelected_SupplierGroup_bo {
            get {
                return ResourceManager.GetString("IsSelected_SupplierGroup_bo", resourceCulture);
            }
        }
        
        public static string IsSelected_SupplierGroup_bo_Description {
            get {
                return ResourceManager.GetString("IsSelected_SupplierGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string IsSelected_TransactionMultiQuote_bo {
            get {
                return ResourceManager.GetString("IsSelected_TransactionMultiQuote_bo", resourceCulture);
            }
        }
        
        public static string IsSelected_TransactionMultiQuote_bo_Description {
            get {
                return ResourceManager.GetString("IsSelected_TransactionMultiQuote_bo_Description", resourceCulture);
            }
        }
        
        public static string IsSpecialOrder_Item_bo {
            get {
                return ResourceManager.GetString("IsSpecialOrder_Item_bo", resourceCulture);
            }
        }
        
        public static string IsSpecialOrder_Item_bo_Description {
            get {
                return ResourceManager.GetString("IsSpecialOrder_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string IsSplit_CalendarUnit_bo {
            get {
                return ResourceManager.GetString("IsSplit_CalendarUnit_bo", resourceCulture);
            }
        }
        
        public static string Item_bo {
            get {
                return ResourceManager.GetString("Item_bo", resourceCulture);
            }
        }
        
        public static string ItemAndPieceType_Aggregate {
            get {
                return ResourceManager.GetString("ItemAndPieceType_Aggregate", resourceCulture);
            }
        }
        
        public static string ItemAndPieceType_Ancillary {
            get {
                return ResourceManager.GetString("ItemAndPieceType_Ancillary", resourceCulture);
            }
        }
        
        public static string ItemAndPieceType_Component {
            get {
                return ResourceManager.GetString("ItemAndPieceType_Component", resourceCulture);
            }
        }
        
        public static string ItemAndPieceType_Composite {
            get {
                return ResourceManager.GetString("ItemAndPieceType_Composite", resourceCulture);
            }
        }
        
        public static string ItemAndPieceType_Individual {
            get {
                return ResourceManager.GetString("ItemAndPieceType_Individual", resourceCulture);
            }
        }
        
        public static string ItemAndPieceType_ItemInComponentItem {
            get {
                return ResourceManager.GetString("ItemAndPieceType_ItemInComponentItem", resourceCulture);
            }
        }
        
        public static string ItemAndPieceType_Manual {
            get {
                return ResourceManager.GetString("ItemAndPieceType_Manual", resourceCulture);
            }
        }
        
        public static string ItemAndPieceType_Manufactured {
            get {
                return ResourceManager.GetString("ItemAndPieceType_Manufactured", resourceCulture);
            }
        }
        
        public static string ItemAndPieceType_ManufacturedComposite {
            get {
                return ResourceManager.GetString("ItemAndPieceType_ManufacturedComposite", resourceCulture);
            }
        }
        
        public static string ItemAndPieceType_ServiceItem {
            get {
                return ResourceManager.GetString("ItemAndPieceType_ServiceItem", resourceCulture);
            }
        }
        
        public static string ItemDelivery_Item_bo {
            get {
                return ResourceManager.GetString("ItemDelivery_Item_bo", resourceCulture);
            }
        }
        
        public static string ItemDelivery_Item_bo_Description {
            get {
                return ResourceManager.GetString("ItemDelivery_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string ItemDescription_Item_bo {
            get {
                return ResourceManager.GetString("ItemDescription_Item_bo", resourceCulture);
            }
        }
        
        public static string ItemDescription_Item_bo_Description {
            get {
                return ResourceManager.GetString("ItemDescription_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string ItemLabel_Item_bo {
            get {
                return ResourceManager.GetString("ItemLabel_Item_bo", resourceCulture);
            }
        }
        
        public static string ItemLabel_Item_bo_Description {
            get {
                return ResourceManager.GetString("ItemLabel_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string ItemManufacturerName_Item_bo {
            get {
                return ResourceManager.GetString("ItemManufacturerName_Item_bo", resourceCulture);
            }
        }
        
        public static string ItemManufacturerName_Item_bo_Description {
            get {
                return ResourceManager.GetString("ItemManufacturerName_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string ItemPartCode_Item_bo_Description {
            get {
                return ResourceManager.GetString("ItemPartCode_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string ItemProductType_Aggregate {
            get {
                return ResourceManager.GetString("ItemProductType_Aggregate", resourceCulture);
            }
        }
        
        public static string ItemProductType_Ancillary {
            get {
                return ResourceManager.GetString("ItemProductType_Ancillary", resourceCulture);
            }
        }
        
        public static string ItemProductType_Composite {
            get {
                return ResourceManager.GetString("ItemProductType_Composite", resourceCulture);
            }
        }
        
        public static string ItemProductType_FloorTrusses {
            get {
                return ResourceManager.GetString("ItemProductType_FloorTrusses", resourceCulture);
            }
        }
        
        public static string ItemProductType_Individual {
            get {
                return ResourceManager.GetString("ItemProductType_Individual", resourceCulture);
            }
        }
        
        public static string ItemProductType_Item_bo {
            get {
                return ResourceManager.GetString("ItemProductType_Item_bo", resourceCulture);
            }
        }
        
        public static string ItemProductType_Item_bo_Description {
            get {
                return ResourceManager.GetString("ItemProductType_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string ItemProductType_Manual {
            get {
                return ResourceManager.GetString("ItemProductType_Manual", resourceCulture);
            }
        }
        
        public static string ItemProductType_Manufactured {
            get {
                return ResourceManager.GetString("ItemProductType_Manufactured", resourceCulture);
            }
        }
        
        public static string ItemProductType_ManufacturedComposite {
            get {
                return ResourceManager.GetString("ItemProductType_ManufacturedComposite", resourceCulture);
            }
        }
        
        public static string ItemProductType_RoofTrusses {
            get {
                return ResourceManager.GetString("ItemProductType_RoofTrusses", resourceCulture);
            }
        }
        
        public static string ItemProductType_ServiceItem {
            get {
                return ResourceManager.GetString("ItemProductType_ServiceItem", resourceCulture);
            }
        }
        
        public static string ItemProductType_WallPanels {
            get {
                return ResourceManager.GetString("ItemProductType_WallPanels", resourceCulture);
            }
        }
        
        public static string ItemQuantity_Item_bo {
            get {
                return ResourceManager.GetString("ItemQuantity_Item_bo", resourceCulture);
            }
        }
        
        public static string ItemQuantity_Item_bo_Description {
            get {
                return ResourceManager.GetString("ItemQuantity_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string ItemSetupQuantity_Item_bo {
            get {
                return ResourceManager.GetString("ItemSetupQuantity_Item_bo", resourceCulture);
            }
        }
        
        public static string ItemSetupQuantity_Item_bo_Description {
            get {
                return ResourceManager.GetString("ItemSetupQuantity_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string ItemTotalContractPrice_Item_bo {
            get {
                return ResourceManager.GetString("ItemTotalContractPrice_Item_bo", resourceCulture);
            }
        }
        
        public static string ItemTotalContractPrice_Item_bo_Description {
            get {
                return ResourceManager.GetString("ItemTotalContractPrice_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string ItemTotalCost_Item_bo {
            get {
                return ResourceManager.GetString("ItemTotalCost_Item_bo", resourceCulture);
            }
        }
    }
}
