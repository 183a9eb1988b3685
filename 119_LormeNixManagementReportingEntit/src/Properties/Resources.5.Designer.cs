#pragma warning disable 1591

namespace LormeNix.Management.Reporting.Entities.Properties {
    using System;
    
    
    internal partial class Resources {
        
        internal static string NotchTypeIndicator_Butterflycut {
            get {
                return ResourceManager.GetString("NotchTypeIndicator_Butterflycut", resourceCulture);
            }
        }
        
        internal static string NotchTypeIndicator_None {
            get {
                return ResourceManager.GetString("NotchTypeIndicator_None", resourceCulture);
            }
        }
        
        internal static string NotchTypeIndicator_Tapercut {
            get {
                return ResourceManager.GetString("NotchTypeIndicator_Tapercut", resourceCulture);
            }
        }
        
        internal static string NoteType_Formatted {
            get {
                return ResourceManager.GetString("NoteType_Formatted", resourceCulture);
            }
        }
        
        internal static string Obsolete {
            get {
                return ResourceManager.GetString("Obsolete", resourceCulture);
            }
        }
        
        internal static string OptionResultField_CodeDescription {
            get {
                return ResourceManager.GetString("OptionResultField_CodeDescription", resourceCulture);
            }
        }
        
        internal static string OptionResultField_CodeDisplayName {
            get {
                return ResourceManager.GetString("OptionResultField_CodeDisplayName", resourceCulture);
            }
        }
        
        internal static string OptionResultField_CreatedDateDescription {
            get {
                return ResourceManager.GetString("OptionResultField_CreatedDateDescription", resourceCulture);
            }
        }
        
        internal static string OptionResultField_CreatedDateDisplayName {
            get {
                return ResourceManager.GetString("OptionResultField_CreatedDateDisplayName", resourceCulture);
            }
        }
        
        internal static string OptionResultField_NameDescription {
            get {
                return ResourceManager.GetString("OptionResultField_NameDescription", resourceCulture);
            }
        }
        
        internal static string OptionResultField_NameDisplayName {
            get {
                return ResourceManager.GetString("OptionResultField_NameDisplayName", resourceCulture);
            }
        }
        
        internal static string OptionResultField_PriceDescription {
            get {
                return ResourceManager.GetString("OptionResultField_PriceDescription", resourceCulture);
            }
        }
        
        internal static string OptionResultField_PriceDisplayName {
            get {
                return ResourceManager.GetString("OptionResultField_PriceDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionIdForStructureExternalFilter {
            get {
                return ResourceManager.GetString("OrderTransactionIdForStructureExternalFilter", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_AttachmentFullPathDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_AttachmentFullPathDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_AttachmentFullPathDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_AttachmentFullPathDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_CategoryDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_CategoryDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_CategoryDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_CategoryDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_CostEffectiveDateDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_CostEffectiveDateDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_CostEffectiveDateDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_CostEffectiveDateDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_CountryDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_CountryDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_CountryDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_CountryDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_CurrencyDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_CurrencyDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_CurrencyDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_CurrencyDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_DaysToExpireDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_DaysToExpireDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_DaysToExpireDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_DaysToExpireDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_DiscountRateGroupNameDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_DiscountRateGroupNameDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_DiscountRateGroupNameDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_DiscountRateGroupNameDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_DistanceToSiteDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_DistanceToSiteDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_DistanceToSiteDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_DistanceToSiteDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_DriveTimeDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_DriveTimeDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_DriveTimeDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_DriveTimeDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_ExchangeRateDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_ExchangeRateDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_ExchangeRateDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_ExchangeRateDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_ExpirationDateDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_ExpirationDateDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_ExpirationDateDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_ExpirationDateDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_IsArchivedDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_IsArchivedDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_IsArchivedDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_IsArchivedDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_IsDeliveryHiddenDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_IsDeliveryHiddenDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_IsDeliveryHiddenDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_IsDeliveryHiddenDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_IsDiscountBuriedDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_IsDiscountBuriedDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_IsDiscountBuriedDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_IsDiscountBuriedDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_IsHistoryDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_IsHistoryDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_IsHistoryDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_IsHistoryDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_IsMasterDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_IsMasterDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_IsMasterDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_IsMasterDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_IsTaxOnDeliveryDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_IsTaxOnDeliveryDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_IsTaxOnDeliveryDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_IsTaxOnDeliveryDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_MarkupRateGroupNameDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_MarkupRateGroupNameDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_MarkupRateGroupNameDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_MarkupRateGroupNameDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_MaterialCostCategoryDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_MaterialCostCategoryDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_MaterialCostCategoryDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_MaterialCostCategoryDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_PaymentMethodDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_PaymentMethodDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_PaymentMethodDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_PaymentMethodDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_PaymentTermDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_PaymentTermDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_PaymentTermDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_PaymentTermDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_PlanNameDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_PlanNameDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_PlanNameDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_PlanNameDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_SalesAreaNameDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_SalesAreaNameDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_SalesAreaNameDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_SalesAreaNameDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_SalesRepDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_SalesRepDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_SalesRepDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_SalesRepDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_SalesRepIdDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_SalesRepIdDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_SalesRepIdDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_SalesRepIdDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_StatusDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_StatusDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_StatusDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_StatusDisplayName", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_TaxRateGroupNameDescription {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_TaxRateGroupNameDescription", resourceCulture);
            }
        }
        
        internal static string OrderTransactionResultField_TaxRateGroupNameDisplayName {
            get {
                return ResourceManager.GetString("OrderTransactionResultField_TaxRateGroupNameDisplayName", resourceCulture);
            }
        }
        
        internal static string OTRefField_OTIdDescription {
            get {
                return ResourceManager.GetString("OTRefField_OTIdDescription", resourceCulture);
            }
        }
        
        internal static string OTRefField_OTIdDisplayName {
            get {
                return ResourceManager.GetString("OTRefField_OTIdDisplayName", resourceCulture);
            }
        }
        
        internal static string OTRefField_ReferenceDescription {
            get {
                return ResourceManager.GetString("OTRefField_ReferenceDescription", resourceCulture);
            }
        }
        
        internal static string OTRefField_ReferenceDisplayName {
            get {
                return ResourceManager.GetString("OTRefField_ReferenceDisplayName", resourceCulture);
            }
        }
        
        internal static string OTRefField_StatusDescription {
            get {
                return ResourceManager.GetString("OTRefField_StatusDescription", resourceCulture);
            }
        }
        
        internal static string OTRefField_StatusDisplayName {
            get {
                return ResourceManager.GetString("OTRefField_StatusDisplayName", resourceCulture);
            }
        }
        
        internal static string OutsideGableStudPlyDescription {
            get {
                return ResourceManager.GetString("OutsideGableStudPlyDescription", resourceCulture);
            }
        }
        
        internal static string OutsideGableStudPlyDisplayName {
            get {
                return ResourceManager.GetString("OutsideGableStudPlyDisplayName", resourceCulture);
            }
        }
        
        internal static string PackageDetails_IncludeFileDescription {
            get {
                return ResourceManager.GetString("PackageDetails_IncludeFileDescription", resourceCulture);
            }
        }
        
        internal static string PackageField_PackageContractPriceDescription {
            get {
                return ResourceManager.GetString("PackageField_PackageContractPriceDescription", resourceCulture);
            }
        }
        
        internal static string PackageField_PackageContractPriceDisplayName {
            get {
                return ResourceManager.GetString("PackageField_PackageContractPriceDisplayName", resourceCulture);
            }
        }
        
        internal static string PackageField_PackageNameDescription {
            get {
                return ResourceManager.GetString("PackageField_PackageNameDescription", resourceCulture);
            }
        }
        
        internal static string PackageField_PackageNameDisplayName {
            get {
                return ResourceManager.GetString("PackageField_PackageNameDisplayName", resourceCulture);
            }
        }
        
        internal static string PackageField_PackageNoteDescription {
            get {
                return ResourceManager.GetString("PackageField_PackageNoteDescription", resourceCulture);
            }
        }
        
        internal static string PackageField_PackageNoteDisplayName {
            get {
                return ResourceManager.GetString("PackageField_PackageNoteDisplayName", resourceCulture);
            }
        }
        
        internal static string PackageField_PackageSellingPriceDescription {
            get {
                return ResourceManager.GetString("PackageField_PackageSellingPriceDescription", resourceCulture);
            }
        }
        
        internal static string PackageField_PackageSellingPriceDisplayName {
            get {
                return ResourceManager.GetString("PackageField_PackageSellingPriceDisplayName", resourceCulture);
            }
        }
        
        internal static string PackageField_PackageTotalCostDescription {
            get {
                return ResourceManager.GetString("PackageField_PackageTotalCostDescription", resourceCulture);
            }
        }
        
        internal static string PackageField_PackageTotalCostDisplayName {
            get {
                return ResourceManager.GetString("PackageField_PackageTotalCostDisplayName", resourceCulture);
            }
        }
        
        internal static string PackageField_PackageTypeDescription {
            get {
                return ResourceManager.GetString("PackageField_PackageTypeDescription", resourceCulture);
            }
        }
        
        internal static string PackageField_PackageTypeDisplayName {
            get {
                return ResourceManager.GetString("PackageField_PackageTypeDisplayName", resourceCulture);
            }
        }
        
        internal static string PanelizedFabricationFgDescription {
            get {
                return ResourceManager.GetString("PanelizedFabricationFgDescription", resourceCulture);
            }
        }
        
        internal static string PanelizedFabricationFgDisplayName {
            get {
                return ResourceManager.GetString("PanelizedFabricationFgDisplayName", resourceCulture);
            }
        }
        
        internal static string PdfInclude_DefaultFolderBrowsePrompt {
            get {
                return ResourceManager.GetString("PdfInclude_DefaultFolderBrowsePrompt", resourceCulture);
            }
        }
        
        internal static string PdfInclude_FilterDefinition {
            get {
                return ResourceManager.GetString("PdfInclude_FilterDefinition", resourceCulture);
            }
        }
        
        internal static string PdfInclude_MissingFileAbortText {
            get {
                return ResourceManager.GetString("PdfInclude_MissingFileAbortText", resourceCulture);
            }
        }
        
        internal static string PdfInclude_MissingFileErrorFormat {
            get {
                return ResourceManager.GetString("PdfInclude_MissingFileErrorFormat", resourceCulture);
            }
        }
        
        internal static string PdfInclude_MissingFileSelectReplacementFormat {
            get {
                return ResourceManager.GetString("PdfInclude_MissingFileSelectReplacementFormat", resourceCulture);
            }
        }
        
        internal static string PdfInclude_SelectDefaultFileTitle {
            get {
                return ResourceManager.GetString("PdfInclude_SelectDefaultFileTitle", resourceCulture);
            }
        }
        
        internal static string PdfInclude_SelectionCancelledAbortText {
            get {
                return ResourceManager.GetString("PdfInclude_SelectionCancelledAbortText", resourceCulture);
            }
        }
        
        internal static string PdfInclude_UnconfiguredFileError {
            get {
                return ResourceManager.GetString("PdfInclude_UnconfiguredFileError", resourceCulture);
            }
        }
        
        internal static string PieceXMLField_BevelEnd1TypeDescription {
            get {
                return ResourceManager.GetString("PieceXMLField_BevelEnd1TypeDescription", resourceCulture);
            }
        }
        
        internal static string PieceXMLField_BevelEnd1TypeDisplayName {
            get {
                return ResourceManager.GetString("PieceXMLField_BevelEnd1TypeDisplayName", resourceCulture);
            }
        }
        
        internal static string PieceXMLField_BevelEnd2TypeDescription {
            get {
                return ResourceManager.GetString("PieceXMLField_BevelEnd2TypeDescription", resourceCulture);
            }
        }
        
        internal static string PieceXMLField_BevelEnd2TypeDisplayName {
            get {
                return ResourceManager.GetString("PieceXMLField_BevelEnd2TypeDisplayName", resourceCulture);
            }
        }
        
        internal static string PieceXMLField_CenterLineLengthDescription {
            get {
                return ResourceManager.GetString("PieceXMLField_CenterLineLengthDescription", resourceCulture);
            }
        }
        
        internal static string PieceXMLField_CenterLineLengthDisplayName {
            get {
                return ResourceManager.GetString("PieceXMLField_CenterLineLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string PieceXMLField_HasReductionsDescription {
            get {
                return ResourceManager.GetString("PieceXMLField_HasReductionsDescription", resourceCulture);
            }
        }
        
        internal static string PieceXMLField_HasReductionsDisplayName {
            get {
                return ResourceManager.GetString("PieceXMLField_HasReductionsDisplayName", resourceCulture);
            }
        }
        
        internal static string PieceXMLField_OverallLengthDescription {
            get {
                return ResourceManager.GetString("PieceXMLField_OverallLengthDescription", resourceCulture);
            }
        }
        
        internal static string PieceXMLField_OverallLengthDisplayName {
            get {
                return ResourceManager.GetString("PieceXMLField_OverallLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string PitchBreakQtyDescription {
            get {
                return ResourceManager.GetString("PitchBreakQtyDescription", resourceCulture);
            }
        }
        
        internal static string PitchBreakQtyDisplayName {
            get {
                return ResourceManager.GetString("PitchBreakQtyDisplayName", resourceCulture);
            }
        }
        
        internal static string PosiStrutTypeDescription {
            get {
                return ResourceManager.GetString("PosiStrutTypeDescription", resourceCulture);
            }
        }
        
        internal static string PosiStrutTypeDisplayName {
            get {
                return ResourceManager.GetString("PosiStrutTypeDisplayName", resourceCulture);
            }
        }
        
        internal static string Pricing_BackChargeAmountDescription {
            get {
                return ResourceManager.GetString("Pricing_BackChargeAmountDescription", resourceCulture);
            }
        }
        
        internal static string Pricing_BackChargeAmountDisplayName {
            get {
                return ResourceManager.GetString("Pricing_BackChargeAmountDisplayName", resourceCulture);
            }
        }
        
        internal static string Pricing_DeliveryCostDescription {
            get {
                return ResourceManager.GetString("Pricing_DeliveryCostDescription", resourceCulture);
            }
        }
        
        internal static string Pricing_DeliveryCostDisplayName {
            get {
                return ResourceManager.GetString("Pricing_DeliveryCostDisplayName", resourceCulture);
            }
        }
        
        internal static string Pricing_DepositAmountDescription {
            get {
                return ResourceManager.GetString("Pricing_DepositAmountDescription", resourceCulture);
            }
        }
        
        internal static string Pricing_DepositAmountDisplayName {
            get {
                return ResourceManager.GetString("Pricing_DepositAmountDisplayName", resourceCulture);
            }
        }
        
        internal static string Pricing_PaymentTermsDescription {
            get {
                return ResourceManager.GetString("Pricing_PaymentTermsDescription", resourceCulture);
            }
        }
        
        internal static string Pricing_PaymentTermsDisplayName {
            get {
                return ResourceManager.GetString("Pricing_PaymentTermsDisplayName", resourceCulture);
            }
        }
        
        internal static string Pricing_TaxAmountDescription {
            get {
                return ResourceManager.GetString("Pricing_TaxAmountDescription", resourceCulture);
            }
        }
        
        internal static string Pricing_TaxAmountDisplayName {
            get {
                return ResourceManager.GetString("Pricing_TaxAmountDisplayName", resourceCulture);
            }
        }
        
        internal static string Pricing_TotalDueAmountDescription {
            get {
                return ResourceManager.GetString("Pricing_TotalDueAmountDescription", resourceCulture);
            }
        }
        
        internal static string Pricing_TotalDueAmountDisplayName {
            get {
                return ResourceManager.GetString("Pricing_TotalDueAmountDisplayName", resourceCulture);
            }
        }
        
        internal static string Pricing_TotalSellingPriceDescription {
            get {
                return ResourceManager.GetString("Pricing_TotalSellingPriceDescription", resourceCulture);
            }
        }
        
        internal static string Pricing_TotalSellingPriceDisplayName {
            get {
                return ResourceManager.GetString("Pricing_TotalSellingPriceDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_BackChargeAmountDescription {
            get {
                return ResourceManager.GetString("PricingResultField_BackChargeAmountDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_BackChargeAmountDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_BackChargeAmountDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_ContractPriceDescription {
            get {
                return ResourceManager.GetString("PricingResultField_ContractPriceDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_ContractPriceDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_ContractPriceDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_CostAmountToBaseMarginOnDescription {
            get {
                return ResourceManager.GetString("PricingResultField_CostAmountToBaseMarginOnDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_CostAmountToBaseMarginOnDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_CostAmountToBaseMarginOnDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_CostAmountToBaseMarkupOnDescription {
            get {
                return ResourceManager.GetString("PricingResultField_CostAmountToBaseMarkupOnDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_CostAmountToBaseMarkupOnDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_CostAmountToBaseMarkupOnDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_DeliveryCostDescription {
            get {
                return ResourceManager.GetString("PricingResultField_DeliveryCostDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_DeliveryCostDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_DeliveryCostDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_DeliveryCostNotDistributedDescription {
            get {
                return ResourceManager.GetString("PricingResultField_DeliveryCostNotDistributedDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_DeliveryCostNotDistributedDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_DeliveryCostNotDistributedDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_DepositAmountDescription {
            get {
                return ResourceManager.GetString("PricingResultField_DepositAmountDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_DepositAmountDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_DepositAmountDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_DiscountAllowanceAmountDescription {
            get {
                return ResourceManager.GetString("PricingResultField_DiscountAllowanceAmountDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_DiscountAllowanceAmountDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_DiscountAllowanceAmountDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_DiscountAllowanceAmountNotDistributedDescription {
            get {
                return ResourceManager.GetString("PricingResultField_DiscountAllowanceAmountNotDistributedDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_DiscountAllowanceAmountNotDistributedDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_DiscountAllowanceAmountNotDistributedDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_DiscountAllowancePercentDescription {
            get {
                return ResourceManager.GetString("PricingResultField_DiscountAllowancePercentDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_DiscountAllowancePercentDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_DiscountAllowancePercentDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_DiscountAmountDescription {
            get {
                return ResourceManager.GetString("PricingResultField_DiscountAmountDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_DiscountAmountDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_DiscountAmountDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_DiscountAmountNotDistributedDescription {
            get {
                return ResourceManager.GetString("PricingResultField_DiscountAmountNotDistributedDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_DiscountAmountNotDistributedDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_DiscountAmountNotDistributedDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_DiscountPercentDescription {
            get {
                return ResourceManager.GetString("PricingResultField_DiscountPercentDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_DiscountPercentDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_DiscountPercentDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_LaborCostDescription {
            get {
                return ResourceManager.GetString("PricingResultField_LaborCostDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_LaborCostDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_LaborCostDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_LockedUnitPriceAdjustmentDescription {
            get {
                return ResourceManager.GetString("PricingResultField_LockedUnitPriceAdjustmentDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_LockedUnitPriceAdjustmentDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_LockedUnitPriceAdjustmentDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_LockedUnitPriceAdjustmentNotDistributedDescription {
            get {
                return ResourceManager.GetString("PricingResultField_LockedUnitPriceAdjustmentNotDistributedDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_LockedUnitPriceAdjustmentNotDistributedDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_LockedUnitPriceAdjustmentNotDistributedDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_LockedUnitSellingPriceDescription {
            get {
                return ResourceManager.GetString("PricingResultField_LockedUnitSellingPriceDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_LockedUnitSellingPriceDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_LockedUnitSellingPriceDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_LockedUnitSellingPriceNotDistributedDescription {
            get {
                return ResourceManager.GetString("PricingResultField_LockedUnitSellingPriceNotDistributedDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_LockedUnitSellingPriceNotDistributedDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_LockedUnitSellingPriceNotDistributedDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_MarginAmountDescription {
            get {
                return ResourceManager.GetString("PricingResultField_MarginAmountDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_MarginAmountDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_MarginAmountDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_MarginAmountNotDistributedDescription {
            get {
                return ResourceManager.GetString("PricingResultField_MarginAmountNotDistributedDescription", resourceCulture);
            }
        }
        
        internal static string PricingResultField_MarginAmountNotDistributedDisplayName {
            get {
                return ResourceManager.GetString("PricingResultField_MarginAmountNotDistributedDisplayName", resourceCulture);
            }
        }
        
        internal static string PricingResultField_MarginPercentDescription {
            get {
                return ResourceManager.GetString("PricingResultField_MarginPercentDescription", resourceCulture);
            }
        }
    }
}
