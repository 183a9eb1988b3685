namespace LormeNix.Common.Resources {
    public partial class Resource {
        
        /// <summary>
        ///   Looks up a localized string similar to Keep sequence number only.
        /// </summary>
        public static string NumberingScheme_KeepSequenceNumberOnly {
            get {
                return ResourceManager.GetString("NumberingScheme_KeepSequenceNumberOnly", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Order Transaction Statuses.
        /// </summary>
        public static string NumberingSchemes_OrderTransactionStatuses {
            get {
                return ResourceManager.GetString("NumberingSchemes_OrderTransactionStatuses", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to A.
        /// </summary>
        public static string NumberingSystemNonNumericPattern_A {
            get {
                return ResourceManager.GetString("NumberingSystemNonNumericPattern_A", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to A0.
        /// </summary>
        public static string NumberingSystemNonNumericPattern_A0 {
            get {
                return ResourceManager.GetString("NumberingSystemNonNumericPattern_A0", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to A00.
        /// </summary>
        public static string NumberingSystemNonNumericPattern_A00 {
            get {
                return ResourceManager.GetString("NumberingSystemNonNumericPattern_A00", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to AA.
        /// </summary>
        public static string NumberingSystemNonNumericPattern_AA {
            get {
                return ResourceManager.GetString("NumberingSystemNonNumericPattern_AA", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to AA0.
        /// </summary>
        public static string NumberingSystemNonNumericPattern_AA0 {
            get {
                return ResourceManager.GetString("NumberingSystemNonNumericPattern_AA0", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to AA00.
        /// </summary>
        public static string NumberingSystemNonNumericPattern_AA00 {
            get {
                return ResourceManager.GetString("NumberingSystemNonNumericPattern_AA00", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to AAA.
        /// </summary>
        public static string NumberingSystemNonNumericPattern_AAA {
            get {
                return ResourceManager.GetString("NumberingSystemNonNumericPattern_AAA", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to AAA0.
        /// </summary>
        public static string NumberingSystemNonNumericPattern_AAA0 {
            get {
                return ResourceManager.GetString("NumberingSystemNonNumericPattern_AAA0", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to AAA00.
        /// </summary>
        public static string NumberingSystemNonNumericPattern_AAA00 {
            get {
                return ResourceManager.GetString("NumberingSystemNonNumericPattern_AAA00", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Non-Numeric.
        /// </summary>
        public static string NumberingSystemSequenceType_NonNumeric {
            get {
                return ResourceManager.GetString("NumberingSystemSequenceType_NonNumeric", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Numeric.
        /// </summary>
        public static string NumberingSystemSequenceType_Numeric {
            get {
                return ResourceManager.GetString("NumberingSystemSequenceType_Numeric", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Non-Numeric.
        /// </summary>
        public static string NumberingSystemType_NonNumeric {
            get {
                return ResourceManager.GetString("NumberingSystemType_NonNumeric", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Numeric.
        /// </summary>
        public static string NumberingSystemType_Numeric {
            get {
                return ResourceManager.GetString("NumberingSystemType_Numeric", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Calendar.
        /// </summary>
        public static string NumberingSystemYearlyCycle_Calendar {
            get {
                return ResourceManager.GetString("NumberingSystemYearlyCycle_Calendar", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Fiscal.
        /// </summary>
        public static string NumberingSystemYearlyCycle_Fiscal {
            get {
                return ResourceManager.GetString("NumberingSystemYearlyCycle_Fiscal", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Number Of Level.
        /// </summary>
        public static string NumberOfLevel_Structure_bo {
            get {
                return ResourceManager.GetString("NumberOfLevel_Structure_bo", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Number of levels for multi level or multi ply trusses.
        /// </summary>
        public static string NumberOfLevel_Structure_bo_Description {
            get {
                return ResourceManager.GetString("NumberOfLevel_Structure_bo_Description", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Delivery Group.
        /// </summary>
        public static string OpenToBusinessObjectType_DeliveryGroup {
            get {
                return ResourceManager.GetString("OpenToBusinessObjectType_DeliveryGroup", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Invoice Group.
        /// </summary>
        public static string OpenToBusinessObjectType_InvoiceGroup {
            get {
                return ResourceManager.GetString("OpenToBusinessObjectType_InvoiceGroup", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Item.
        /// </summary>
        public static string OpenToBusinessObjectType_Item {
            get {
                return ResourceManager.GetString("OpenToBusinessObjectType_Item", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Order Transaction.
        /// </summary>
        public static string OpenToBusinessObjectType_OrderTransaction {
            get {
                return ResourceManager.GetString("OpenToBusinessObjectType_OrderTransaction", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Production Group.
        /// </summary>
        public static string OpenToBusinessObjectType_ProductionGroup {
            get {
                return ResourceManager.GetString("OpenToBusinessObjectType_ProductionGroup", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Project.
        /// </summary>
        public static string OpenToBusinessObjectType_Project {
            get {
                return ResourceManager.GetString("OpenToBusinessObjectType_Project", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Structure.
        /// </summary>
        public static string OpenToBusinessObjectType_Structure {
            get {
                return ResourceManager.GetString("OpenToBusinessObjectType_Structure", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Supplier Group.
        /// </summary>
        public static string OpenToBusinessObjectType_SupplierGroup {
            get {
                return ResourceManager.GetString("OpenToBusinessObjectType_SupplierGroup", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to There was a problem opening.
        /// </summary>
        public static string OpenWebsite_Error {
            get {
                return ResourceManager.GetString("OpenWebsite_Error", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to And.
        /// </summary>
        public static string OperandType_And {
            get {
                return ResourceManager.GetString("OperandType_And", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string OperandType_None {
            get {
                return ResourceManager.GetString("OperandType_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Or.
        /// </summary>
        public static string OperandType_Or {
            get {
                return ResourceManager.GetString("OperandType_Or", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order Transaction.
        /// </summary>
        public static string OrderTransaction {
            get {
                return ResourceManager.GetString("OrderTransaction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order Transaction.
        /// </summary>
        public static string OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string OrderTransactionGadget_LockMessage {
            get {
                return ResourceManager.GetString("OrderTransactionGadget_LockMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Orientation.
        /// </summary>
        public static string Orientation_Structure_bo {
            get {
                return ResourceManager.GetString("Orientation_Structure_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify whether structures created in Tekla are oriented in the direction of x-axis (Landscape) or z-axis (Portrait).
        /// </summary>
        public static string Orientation_Structure_bo_Description {
            get {
                return ResourceManager.GetString("Orientation_Structure_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjustments.
        /// </summary>
        public static string OTAdjustments_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTAdjustments_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is computed as the difference between the Final Amount and the Subtotal after taxes and delivery are added.
        ///It can be used to equal the Final Amount by modifying other fields in the pricing group.
        ///
        ///WARNING - Use this with caution because this field is computed and depends on other fields in the pricing group.
        ///Modifying this field limits the ability of the system to automatically compute certain totals..
        /// </summary>
        public static string OTAdjustments_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTAdjustments_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back Charges.
        /// </summary>
        public static string OTBackCharges_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTBackCharges_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is a pass-through kind of amount, which does not factor into just about any of the computations and carried, with no adjustments, from the Subtotal to the Final Status Amount.
        ///This is carried over from one Order Transaction to another non-voided Order Transaction when converted.
        ///It is used for comparing Subtotals between Order Transactions..
        /// </summary>
        public static string OTBackCharges_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTBackCharges_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Building Permit Number.
        /// </summary>
        public static string OTBuildingPermitNumber_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTBuildingPermitNumber_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Building Permit Number.
        /// </summary>
        public static string OTBuildingPermitNumber_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTBuildingPermitNumber_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category.
        /// </summary>
        public static string OTCategory_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTCategory_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category.
        /// </summary>
        public static string OTCategory_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTCategory_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contract Price.
        /// </summary>
        public static string OTContractPrice_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTContractPrice_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contract Price.
        /// </summary>
        public static string OTContractPrice_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTContractPrice_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer City.
        /// </summary>
        public static string OTCustomerCity_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTCustomerCity_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer City.
        /// </summary>
        public static string OTCustomerCity_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTCustomerCity_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer Postal Code.
        /// </summary>
        public static string OTCustomerPostalCode_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTCustomerPostalCode_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer Postal Code.
        /// </summary>
        public static string OTCustomerPostalCode_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTCustomerPostalCode_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer State.
        /// </summary>
        public static string OTCustomerState_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTCustomerState_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer State.
        /// </summary>
        public static string OTCustomerState_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTCustomerState_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer Street.
        /// </summary>
        public static string OTCustomerStreet_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTCustomerStreet_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer Street.
        /// </summary>
        public static string OTCustomerStreet_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTCustomerStreet_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer Street 2.
        /// </summary>
        public static string OTCustomerStreet2_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTCustomerStreet2_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer Street 2.
        /// </summary>
        public static string OTCustomerStreet2_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTCustomerStreet2_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Days To Expiry.
        /// </summary>
        public static string OTDaysToExpiry_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTDaysToExpiry_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of days until the expiration date.
        ///This can be updated by editing the Expiration Date.
        /// </summary>
        public static string OTDaysToExpiry_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTDaysToExpiry_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery Area.
        /// </summary>
        public static string OTDeliveryArea_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTDeliveryArea_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery Area.
        /// </summary>
        public static string OTDeliveryArea_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTDeliveryArea_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery Costing Method.
        /// </summary>
        public static string OTDeliveryCostingMethod_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTDeliveryCostingMethod_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery Costing Method.
        /// </summary>
        public static string OTDeliveryCostingMethod_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTDeliveryCostingMethod_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery Notes.
        /// </summary>
        public static string OTDeliveryNotes_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTDeliveryNotes_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery Notes.
        /// </summary>
        public static string OTDeliveryNotes_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTDeliveryNotes_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery Price.
        /// </summary>
        public static string OTDeliveryPrice_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTDeliveryPrice_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery Price.
        /// </summary>
        public static string OTDeliveryPrice_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTDeliveryPrice_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deposit Amount.
        /// </summary>
        public static string OTDepositAmount_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTDepositAmount_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deposit Amount.
        /// </summary>
        public static string OTDepositAmount_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTDepositAmount_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Designer.
        /// </summary>
        public static string OTDesigner_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTDesigner_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Designer.
        /// </summary>
        public static string OTDesigner_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTDesigner_OrderTransaction_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Design Facility.
        /// </summary>
        public static string OTDesignFacility_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTDesignFacility_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string OTDesignFacility_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTDesignFacility_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discount%.
        /// </summary>
        public static string OTDiscountPercent_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTDiscountPercent_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discount Percentage.
        /// </summary>
        public static string OTDiscountPercent_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTDiscountPercent_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discount Rate Group.
        /// </summary>
        public static string OTDiscountRateGroupName_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTDiscountRateGroupName_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discount Rate Group.
        /// </summary>
        public static string OTDiscountRateGroupName_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTDiscountRateGroupName_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distance To Site.
        /// </summary>
        public static string OTDistanceToSite_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTDistanceToSite_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distance To Site.
        /// </summary>
        public static string OTDistanceToSite_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTDistanceToSite_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drive Time.
        /// </summary>
        public static string OTDriveTime_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTDriveTime_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drive Time.
        /// </summary>
        public static string OTDriveTime_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTDriveTime_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Estimator.
        /// </summary>
        public static string OTEstimator_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTEstimator_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Estimator.
        /// </summary>
        public static string OTEstimator_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTEstimator_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expiration Date.
        /// </summary>
        public static string OTExpirationDate_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTExpirationDate_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expiration Date.
        /// </summary>
        public static string OTExpirationDate_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTExpirationDate_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Labor Cost.
        /// </summary>
        public static string OTLaborCost_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTLaborCost_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Labor Cost.
        /// </summary>
        public static string OTLaborCost_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTLaborCost_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lot Number.
        /// </summary>
        public static string OTLotNumber_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTLotNumber_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string OTLotNumber_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTLotNumber_OrderTransaction_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Manufacturing Facility.
        /// </summary>
        public static string OTManufacturingFacility_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTManufacturingFacility_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string OTManufacturingFacility_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTManufacturingFacility_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Margin%.
        /// </summary>
        public static string OTMarginPercent_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTMarginPercent_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Margin Percentage.
        /// </summary>
        public static string OTMarginPercent_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTMarginPercent_OrderTransaction_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Markup%.
        /// </summary>
        public static string OTMarkupPercent_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTMarkupPercent_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Markup Percentage.
        /// </summary>
        public static string OTMarkupPercent_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTMarkupPercent_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Markup Rate Group.
        /// </summary>
        public static string OTMarkupRateGroupName_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTMarkupRateGroupName_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Markup Rate Group.
        /// </summary>
        public static string OTMarkupRateGroupName_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTMarkupRateGroupName_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        public static string OTMaterialCost_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTMaterialCost_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string OTMaterialCost_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTMaterialCost_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Material Margin%.
        /// </summary>
        public static string OTMaterialMarginPercent_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTMaterialMarginPercent_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string OTName_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTName_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string OTName_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTName_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subtotal.
        /// </summary>
        public static string OTNetDue_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTNetDue_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subtotal.
        /// </summary>
        public static string OTNetDue_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTNetDue_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Net Margin%.
        /// </summary>
        public static string OTNetMarginPercent_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTNetMarginPercent_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overhead.
        /// </summary>
        public static string OTOverhead_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTOverhead_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paid Amount.
        /// </summary>
        public static string OTPaidAmount_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTPaidAmount_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paid Amount.
        /// </summary>
        public static string OTPaidAmount_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTPaidAmount_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Purchase Order.
        /// </summary>
        public static string OTPurchaseOrder_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTPurchaseOrder_OrderTransaction_bo", resourceCulture);
            }
        }

        public static string OTPurchaseOrderNumber_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTPurchaseOrderNumber_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Purchase Order Number.
        /// </summary>
        public static string OTPurchaseOrderNumber_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTPurchaseOrderNumber_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference.
        /// </summary>
        public static string OTReference_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTReference_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference.
        /// </summary>
        public static string OTReference_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTReference_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference History.
        /// </summary>
        public static string OTReferenceHistory_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTReferenceHistory_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tracks the references of previous Order Transactions when converted.
        ///
        ///These are &apos;.&apos; (dot) separated codes followed by a timestamp of the status transition change..
        /// </summary>
        public static string OTReferenceHistory_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTReferenceHistory_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selling Price.
        /// </summary>
        public static string OTSellingPrice_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTSellingPrice_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selling Price.
        /// </summary>
        public static string OTSellingPrice_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTSellingPrice_OrderTransaction_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shipping Facility (Plt/Shp/Drv).
        /// </summary>
        public static string OTShippingFacility_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTShippingFacility_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The default designation for the plant where the structures will be manufactured.
        ///
        ///This is by default assigned the Facility Number which is the INT value of DirType field of the Backup/backDS.DAT file.
        ///
        ///Also, if this is empty upon saving then the field value is set to 1..
        /// </summary>
        public static string OTShippingFacility_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTShippingFacility_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Address 1.
        /// </summary>
        public static string OTSiteAddress1_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTSiteAddress1_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Address 1.
        /// </summary>
        public static string OTSiteAddress1_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTSiteAddress1_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Address 2.
        /// </summary>
        public static string OTSiteAddress2_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTSiteAddress2_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Address 2.
        /// </summary>
        public static string OTSiteAddress2_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTSiteAddress2_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site City.
        /// </summary>
        public static string OTSiteCity_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTSiteCity_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site City.
        /// </summary>
        public static string OTSiteCity_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTSiteCity_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Address.
        /// </summary>
        public static string OTSiteFullAddress_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTSiteFullAddress_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Address.
        /// </summary>
        public static string OTSiteFullAddress_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTSiteFullAddress_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Latitude.
        /// </summary>
        public static string OTSiteLatitude_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTSiteLatitude_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Latitude.
        /// </summary>
        public static string OTSiteLatitude_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTSiteLatitude_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Longitude.
        /// </summary>
        public static string OTSiteLongitude_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTSiteLongitude_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Longitude.
        /// </summary>
        public static string OTSiteLongitude_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTSiteLongitude_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Name.
        /// </summary>
        public static string OTSiteName_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTSiteName_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Name.
        /// </summary>
        public static string OTSiteName_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTSiteName_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Postal Code.
        /// </summary>
        public static string OTSitePostalCode_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTSitePostalCode_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Postal Code.
        /// </summary>
        public static string OTSitePostalCode_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTSitePostalCode_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site State.
        /// </summary>
        public static string OTState_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTState_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site State.
        /// </summary>
        public static string OTState_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTState_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status.
        /// </summary>
        public static string OTStatus_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTStatus_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current Order Transaction status.
        ///This is a pointer to a Status that is part of the Order Transaction Statuses Integer Reference.
        ///Choose your status based off of what your saving the Order Transaction for and also so that you can see this reflected in the ComboBox when you reopen the Order Transaction grid..
        /// </summary>
        public static string OTStatus_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTStatus_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status History.
        /// </summary>
        public static string OTStatusHistory_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTStatusHistory_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status History list.
        ///
        ///Keeps track of the historical status code along with the timestamp the change was performed..
        /// </summary>
        public static string OTStatusHistory_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTStatusHistory_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Structures Lost.
        /// </summary>
        public static string OTStructuresLost_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTStructuresLost_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Structures Lost.
        /// </summary>
        public static string OTStructuresLost_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTStructuresLost_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Structures Won.
        /// </summary>
        public static string OTStructuresWon_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTStructuresWon_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Structures Won.
        /// </summary>
        public static string OTStructuresWon_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTStructuresWon_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subdivision.
        /// </summary>
        public static string OTSubdivision_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTSubdivision_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subdivision.
        /// </summary>
        public static string OTSubdivision_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTSubdivision_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subtotal.
        /// </summary>
        public static string OTSubtotal_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTSubtotal_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subtotal.
        /// </summary>
        public static string OTSubtotal_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTSubtotal_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary Notes.
        /// </summary>
        public static string OTSummaryNotes_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTSummaryNotes_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notes written by the user about the Order Transaction..
        /// </summary>
        public static string OTSummaryNotes_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTSummaryNotes_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tax Amount.
        /// </summary>
        public static string OTTaxAmount_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTTaxAmount_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tax Amount.
        /// </summary>
        public static string OTTaxAmount_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTTaxAmount_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tax Rate Group.
        /// </summary>
        public static string OTTaxRateGroupName_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTTaxRateGroupName_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tax Rate Group.
        /// </summary>
        public static string OTTaxRateGroupName_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTTaxRateGroupName_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Final Amount.
        /// </summary>
        public static string OTTotalDue_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTTotalDue_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is the Subtotal after taxes and delivery are added.
        ///This is not a real value or transactional pricing function by itself, but is the basis of all Adjustments to create the Final Status Amount.
        ///Although, this is not a real pricing value, this is usually the numbers that is given to customers for pricing approach..
        /// </summary>
        public static string OTTotalDue_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTTotalDue_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Structures.
        /// </summary>
        public static string OTTotalStructures_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTTotalStructures_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Structures.
        /// </summary>
        public static string OTTotalStructures_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTTotalStructures_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid Delivery Days.
        /// </summary>
        public static string OTValidDeliveryDays_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("OTValidDeliveryDays_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid Delivery Days.
        /// </summary>
        public static string OTValidDeliveryDays_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("OTValidDeliveryDays_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Out Side Gable Stud Ply.
        /// </summary>
        public static string OutsideGableStudPly_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("OutsideGableStudPly_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Out Side Gable Stud Ply.
        /// </summary>
        public static string OutsideGableStudPly_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("OutsideGableStudPly_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overall Height.
        /// </summary>
        public static string OverallHeight_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("OverallHeight_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overall Height.
        /// </summary>
        public static string OverallHeight_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("OverallHeight_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parent Structure Reference.
        /// </summary>
        public static string ParentStructureReference_Structure_bo {
            get {
                return ResourceManager.GetString("ParentStructureReference_Structure_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parent Structure Reference.
        /// </summary>
        public static string ParentStructureReference_Structure_bo_Description {
            get {
                return ResourceManager.GetString("ParentStructureReference_Structure_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parent Structures DbID.
        /// </summary>
        public static string ParentStructuresDbID_Structure_bo {
            get {
                return ResourceManager.GetString("ParentStructuresDbID_Structure_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parent Structures DbID.
        /// </summary>
        public static string ParentStructuresDbID_Structure_bo_Description {
            get {
                return ResourceManager.GetString("ParentStructuresDbID_Structure_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parent Transaction Reference.
        /// </summary>
        public static string ParentTransactionReference_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("ParentTransactionReference_OrderTransaction_bo", resourceCulture);
            }
        }
    }
}
