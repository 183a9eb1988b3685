namespace LormeNix.Management.Reporting.Entities.Properties {
    internal partial class Resources {
        
        internal static string CommonField_PostalAddressLn1DisplayName {
            get {
                return ResourceManager.GetString("CommonField_PostalAddressLn1DisplayName", resourceCulture);
            }
        }
        
        internal static string CommonField_PostalAddressLn2Description {
            get {
                return ResourceManager.GetString("CommonField_PostalAddressLn2Description", resourceCulture);
            }
        }
        
        internal static string CommonField_PostalAddressLn2DisplayName {
            get {
                return ResourceManager.GetString("CommonField_PostalAddressLn2DisplayName", resourceCulture);
            }
        }
        
        internal static string CommonField_PostalAddressTypeDescription {
            get {
                return ResourceManager.GetString("CommonField_PostalAddressTypeDescription", resourceCulture);
            }
        }
        
        internal static string CommonField_PostalAddressTypeDisplayName {
            get {
                return ResourceManager.GetString("CommonField_PostalAddressTypeDisplayName", resourceCulture);
            }
        }
        
        internal static string CommonField_PostalCityDescription {
            get {
                return ResourceManager.GetString("CommonField_PostalCityDescription", resourceCulture);
            }
        }
        
        internal static string CommonField_PostalCityDisplayName {
            get {
                return ResourceManager.GetString("CommonField_PostalCityDisplayName", resourceCulture);
            }
        }
        
        internal static string CommonField_PostalCodeDescription {
            get {
                return ResourceManager.GetString("CommonField_PostalCodeDescription", resourceCulture);
            }
        }
        
        internal static string CommonField_PostalCodeDisplayName {
            get {
                return ResourceManager.GetString("CommonField_PostalCodeDisplayName", resourceCulture);
            }
        }
        
        internal static string CommonField_PostalCountryDescription {
            get {
                return ResourceManager.GetString("CommonField_PostalCountryDescription", resourceCulture);
            }
        }
        
        internal static string CommonField_PostalCountryDisplayName {
            get {
                return ResourceManager.GetString("CommonField_PostalCountryDisplayName", resourceCulture);
            }
        }
        
        internal static string CommonField_PostalStateDescription {
            get {
                return ResourceManager.GetString("CommonField_PostalStateDescription", resourceCulture);
            }
        }
        
        internal static string CommonField_PostalStateDisplayName {
            get {
                return ResourceManager.GetString("CommonField_PostalStateDisplayName", resourceCulture);
            }
        }
        
        internal static string CommonField_QuantityDescription {
            get {
                return ResourceManager.GetString("CommonField_QuantityDescription", resourceCulture);
            }
        }
        
        internal static string CommonField_QuantityDisplayName {
            get {
                return ResourceManager.GetString("CommonField_QuantityDisplayName", resourceCulture);
            }
        }
        
        internal static string CommonField_SuffixDescription {
            get {
                return ResourceManager.GetString("CommonField_SuffixDescription", resourceCulture);
            }
        }
        
        internal static string CommonField_SuffixDisplayName {
            get {
                return ResourceManager.GetString("CommonField_SuffixDisplayName", resourceCulture);
            }
        }
        
        internal static string CommonField_TitleDescription {
            get {
                return ResourceManager.GetString("CommonField_TitleDescription", resourceCulture);
            }
        }
        
        internal static string CommonField_TitleDisplayName {
            get {
                return ResourceManager.GetString("CommonField_TitleDisplayName", resourceCulture);
            }
        }
        
        internal static string CommonField_TotalSellingPriceDescription {
            get {
                return ResourceManager.GetString("CommonField_TotalSellingPriceDescription", resourceCulture);
            }
        }
        
        internal static string CommonField_TotalSellingPriceDisplayName {
            get {
                return ResourceManager.GetString("CommonField_TotalSellingPriceDisplayName", resourceCulture);
            }
        }
        
        internal static string CommonField_UserIDNumberDescription {
            get {
                return ResourceManager.GetString("CommonField_UserIDNumberDescription", resourceCulture);
            }
        }
        
        internal static string CommonField_UserIDNumberDisplayName {
            get {
                return ResourceManager.GetString("CommonField_UserIDNumberDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_AccountSystemIDDescription {
            get {
                return ResourceManager.GetString("CompanyField_AccountSystemIDDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_AccountSystemIDDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_AccountSystemIDDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_BillingAddressCityDescription {
            get {
                return ResourceManager.GetString("CompanyField_BillingAddressCityDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_BillingAddressCityDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_BillingAddressCityDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_BillingAddressCodeDescription {
            get {
                return ResourceManager.GetString("CompanyField_BillingAddressCodeDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_BillingAddressCodeDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_BillingAddressCodeDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_BillingAddressCountryDescription {
            get {
                return ResourceManager.GetString("CompanyField_BillingAddressCountryDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_BillingAddressCountryDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_BillingAddressCountryDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_BillingAddressLine1Description {
            get {
                return ResourceManager.GetString("CompanyField_BillingAddressLine1Description", resourceCulture);
            }
        }
        
        internal static string CompanyField_BillingAddressLine1DisplayName {
            get {
                return ResourceManager.GetString("CompanyField_BillingAddressLine1DisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_BillingAddressLine2Description {
            get {
                return ResourceManager.GetString("CompanyField_BillingAddressLine2Description", resourceCulture);
            }
        }
        
        internal static string CompanyField_BillingAddressLine2DisplayName {
            get {
                return ResourceManager.GetString("CompanyField_BillingAddressLine2DisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_BillingAddressStateDescription {
            get {
                return ResourceManager.GetString("CompanyField_BillingAddressStateDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_BillingAddressStateDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_BillingAddressStateDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_BillingAddressTypeDescription {
            get {
                return ResourceManager.GetString("CompanyField_BillingAddressTypeDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_BillingAddressTypeDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_BillingAddressTypeDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_BillingCompanyNameDescription {
            get {
                return ResourceManager.GetString("CompanyField_BillingCompanyNameDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_BillingCompanyNameDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_BillingCompanyNameDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_CompanyAlternateNameDescription {
            get {
                return ResourceManager.GetString("CompanyField_CompanyAlternateNameDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_CompanyAlternateNameDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_CompanyAlternateNameDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_CompanyIDDescription {
            get {
                return ResourceManager.GetString("CompanyField_CompanyIDDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_CompanyIDDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_CompanyIDDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_CompanyTypeDescription {
            get {
                return ResourceManager.GetString("CompanyField_CompanyTypeDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_CompanyTypeDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_CompanyTypeDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_CompanyUsageDescription {
            get {
                return ResourceManager.GetString("CompanyField_CompanyUsageDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_CompanyUsageDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_CompanyUsageDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_CreditLimitDescription {
            get {
                return ResourceManager.GetString("CompanyField_CreditLimitDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_CreditLimitDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_CreditLimitDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_CreditRatingDescription {
            get {
                return ResourceManager.GetString("CompanyField_CreditRatingDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_CreditRatingDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_CreditRatingDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_CreditStatusDescription {
            get {
                return ResourceManager.GetString("CompanyField_CreditStatusDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_CreditStatusDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_CreditStatusDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_DiscountRateGroupDescription {
            get {
                return ResourceManager.GetString("CompanyField_DiscountRateGroupDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_DiscountRateGroupDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_DiscountRateGroupDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_IssueMethodDescription {
            get {
                return ResourceManager.GetString("CompanyField_IssueMethodDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_IssueMethodDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_IssueMethodDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_MainContactNameDescription {
            get {
                return ResourceManager.GetString("CompanyField_MainContactNameDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_MainContactNameDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_MainContactNameDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_MainContactPhoneDescription {
            get {
                return ResourceManager.GetString("CompanyField_MainContactPhoneDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_MainContactPhoneDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_MainContactPhoneDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_MarkupRateGroupDescription {
            get {
                return ResourceManager.GetString("CompanyField_MarkupRateGroupDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_MarkupRateGroupDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_MarkupRateGroupDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_PaymentTermDescription {
            get {
                return ResourceManager.GetString("CompanyField_PaymentTermDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_PaymentTermDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_PaymentTermDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_PaymentTypeDescription {
            get {
                return ResourceManager.GetString("CompanyField_PaymentTypeDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_PaymentTypeDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_PaymentTypeDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_RelationshipRatingDescription {
            get {
                return ResourceManager.GetString("CompanyField_RelationshipRatingDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_RelationshipRatingDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_RelationshipRatingDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_SalesPersonDescription {
            get {
                return ResourceManager.GetString("CompanyField_SalesPersonDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_SalesPersonDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_SalesPersonDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_SecondaryTaxIDDescription {
            get {
                return ResourceManager.GetString("CompanyField_SecondaryTaxIDDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_SecondaryTaxIDDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_SecondaryTaxIDDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_TaxExemptDescription {
            get {
                return ResourceManager.GetString("CompanyField_TaxExemptDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_TaxExemptDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_TaxExemptDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_TaxIDDescription {
            get {
                return ResourceManager.GetString("CompanyField_TaxIDDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_TaxIDDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_TaxIDDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_TaxOnDeliveryDescription {
            get {
                return ResourceManager.GetString("CompanyField_TaxOnDeliveryDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_TaxOnDeliveryDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_TaxOnDeliveryDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_TaxRateGroupDescription {
            get {
                return ResourceManager.GetString("CompanyField_TaxRateGroupDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_TaxRateGroupDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_TaxRateGroupDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_TradingCurrencyDescription {
            get {
                return ResourceManager.GetString("CompanyField_TradingCurrencyDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_TradingCurrencyDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_TradingCurrencyDisplayName", resourceCulture);
            }
        }
        
        internal static string CompanyField_WebsiteDescription {
            get {
                return ResourceManager.GetString("CompanyField_WebsiteDescription", resourceCulture);
            }
        }
        
        internal static string CompanyField_WebsiteDisplayName {
            get {
                return ResourceManager.GetString("CompanyField_WebsiteDisplayName", resourceCulture);
            }
        }
        
        internal static string Component_TypeDescription {
            get {
                return ResourceManager.GetString("Component_TypeDescription", resourceCulture);
            }
        }
        
        internal static string Component_TypeDisplayName {
            get {
                return ResourceManager.GetString("Component_TypeDisplayName", resourceCulture);
            }
        }
        
        internal static string ComponentItemsField_AlternateHeightDescription {
            get {
                return ResourceManager.GetString("ComponentItemsField_AlternateHeightDescription", resourceCulture);
            }
        }
        
        internal static string ComponentItemsField_AlternateHeightDisplayName {
            get {
                return ResourceManager.GetString("ComponentItemsField_AlternateHeightDisplayName", resourceCulture);
            }
        }
        
        internal static string ComponentItemsField_AlternateLengthDescription {
            get {
                return ResourceManager.GetString("ComponentItemsField_AlternateLengthDescription", resourceCulture);
            }
        }
        
        internal static string ComponentItemsField_AlternateLengthDisplayName {
            get {
                return ResourceManager.GetString("ComponentItemsField_AlternateLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ComponentItemsField_ImageDescription {
            get {
                return ResourceManager.GetString("ComponentItemsField_ImageDescription", resourceCulture);
            }
        }
        
        internal static string ComponentItemsField_ImageDisplayName {
            get {
                return ResourceManager.GetString("ComponentItemsField_ImageDisplayName", resourceCulture);
            }
        }
        
        internal static string ComponentItemsField_ProductionMethodDescription {
            get {
                return ResourceManager.GetString("ComponentItemsField_ProductionMethodDescription", resourceCulture);
            }
        }
        
        internal static string ComponentItemsField_ProductionMethodDisplayName {
            get {
                return ResourceManager.GetString("ComponentItemsField_ProductionMethodDisplayName", resourceCulture);
            }
        }
        
        internal static string ComponentItemsField_RotationAngleDescription {
            get {
                return ResourceManager.GetString("ComponentItemsField_RotationAngleDescription", resourceCulture);
            }
        }
        
        internal static string ComponentItemsField_RotationAngleDisplayName {
            get {
                return ResourceManager.GetString("ComponentItemsField_RotationAngleDisplayName", resourceCulture);
            }
        }
        
        internal static string ComponentItemsField_ShippingHeightDescription {
            get {
                return ResourceManager.GetString("ComponentItemsField_ShippingHeightDescription", resourceCulture);
            }
        }
        
        internal static string ComponentItemsField_ShippingHeightDisplayName {
            get {
                return ResourceManager.GetString("ComponentItemsField_ShippingHeightDisplayName", resourceCulture);
            }
        }
        
        internal static string ComponentItemsField_ShippingLengthDescription {
            get {
                return ResourceManager.GetString("ComponentItemsField_ShippingLengthDescription", resourceCulture);
            }
        }
        
        internal static string ComponentItemsField_ShippingLengthDisplayName {
            get {
                return ResourceManager.GetString("ComponentItemsField_ShippingLengthDisplayName", resourceCulture);
            }
        }
        
        internal static string ComponentItemsField_TrussFileLocationDescription {
            get {
                return ResourceManager.GetString("ComponentItemsField_TrussFileLocationDescription", resourceCulture);
            }
        }
        
        internal static string ComponentItemsField_TrussFileLocationDisplayName {
            get {
                return ResourceManager.GetString("ComponentItemsField_TrussFileLocationDisplayName", resourceCulture);
            }
        }
        
        internal static string CompositeField_ConfigurationsDescription {
            get {
                return ResourceManager.GetString("CompositeField_ConfigurationsDescription", resourceCulture);
            }
        }
        
        internal static string CompositeField_ConfigurationsDisplayName {
            get {
                return ResourceManager.GetString("CompositeField_ConfigurationsDisplayName", resourceCulture);
            }
        }
        
        internal static string CompositeField_PropertiesDescription {
            get {
                return ResourceManager.GetString("CompositeField_PropertiesDescription", resourceCulture);
            }
        }
        
        internal static string CompositeField_PropertiesDisplayName {
            get {
                return ResourceManager.GetString("CompositeField_PropertiesDisplayName", resourceCulture);
            }
        }
        
        internal static string ConfigurablePdfIncludeFileDescription {
            get {
                return ResourceManager.GetString("ConfigurablePdfIncludeFileDescription", resourceCulture);
            }
        }
        
        internal static string ContactsField_ContactsIdDescription {
            get {
                return ResourceManager.GetString("ContactsField_ContactsIdDescription", resourceCulture);
            }
        }
        
        internal static string ContactsField_ContactsIdDisplayName {
            get {
                return ResourceManager.GetString("ContactsField_ContactsIdDisplayName", resourceCulture);
            }
        }
        
        internal static string ContactsField_MainFlagDescription {
            get {
                return ResourceManager.GetString("ContactsField_MainFlagDescription", resourceCulture);
            }
        }
        
        internal static string ContactsField_MainFlagDisplayName {
            get {
                return ResourceManager.GetString("ContactsField_MainFlagDisplayName", resourceCulture);
            }
        }
        
        internal static string ContactsField_OwnerIdDescription {
            get {
                return ResourceManager.GetString("ContactsField_OwnerIdDescription", resourceCulture);
            }
        }
        
        internal static string ContactsField_OwnerIdDisplayName {
            get {
                return ResourceManager.GetString("ContactsField_OwnerIdDisplayName", resourceCulture);
            }
        }
        
        internal static string ContactsField_OwnerTypeDescription {
            get {
                return ResourceManager.GetString("ContactsField_OwnerTypeDescription", resourceCulture);
            }
        }
        
        internal static string ContactsField_OwnerTypeDisplayName {
            get {
                return ResourceManager.GetString("ContactsField_OwnerTypeDisplayName", resourceCulture);
            }
        }
        
        internal static string ContactsField_RoleDescription {
            get {
                return ResourceManager.GetString("ContactsField_RoleDescription", resourceCulture);
            }
        }
        
        internal static string ContactsField_RoleDisplayName {
            get {
                return ResourceManager.GetString("ContactsField_RoleDisplayName", resourceCulture);
            }
        }
        
        internal static string ContainsStaggeredStudsFgDescription {
            get {
                return ResourceManager.GetString("ContainsStaggeredStudsFgDescription", resourceCulture);
            }
        }
        
        internal static string ContainsStaggeredStudsFgDisplayName {
            get {
                return ResourceManager.GetString("ContainsStaggeredStudsFgDisplayName", resourceCulture);
            }
        }
        
        internal static string Continue_Question {
            get {
                return ResourceManager.GetString("Continue_Question", resourceCulture);
            }
        }
        
        internal static string CutQtyDescription {
            get {
                return ResourceManager.GetString("CutQtyDescription", resourceCulture);
            }
        }
        
        internal static string CutQtyDisplayName {
            get {
                return ResourceManager.GetString("CutQtyDisplayName", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_CompanyId {
            get {
                return ResourceManager.GetString("DataContextSymbol_CompanyId", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_CurrentUser {
            get {
                return ResourceManager.GetString("DataContextSymbol_CurrentUser", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_CustomerAccountSystemId {
            get {
                return ResourceManager.GetString("DataContextSymbol_CustomerAccountSystemId", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_CustomerName {
            get {
                return ResourceManager.GetString("DataContextSymbol_CustomerName", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_DeliveryGroupReference {
            get {
                return ResourceManager.GetString("DataContextSymbol_DeliveryGroupReference", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_EmployeeName {
            get {
                return ResourceManager.GetString("DataContextSymbol_EmployeeName", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_EngineeringJobFileName {
            get {
                return ResourceManager.GetString("DataContextSymbol_EngineeringJobFileName", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_HomeFacilityRootPath {
            get {
                return ResourceManager.GetString("DataContextSymbol_HomeFacilityRootPath", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_InvoiceGroupReference {
            get {
                return ResourceManager.GetString("DataContextSymbol_InvoiceGroupReference", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_ItemReference {
            get {
                return ResourceManager.GetString("DataContextSymbol_ItemReference", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_OrderTransactionAttachmentPath {
            get {
                return ResourceManager.GetString("DataContextSymbol_OrderTransactionAttachmentPath", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_OrderTransactionCategoryName {
            get {
                return ResourceManager.GetString("DataContextSymbol_OrderTransactionCategoryName", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_OrderTransactionCustomerName {
            get {
                return ResourceManager.GetString("DataContextSymbol_OrderTransactionCustomerName", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_OrderTransactionName {
            get {
                return ResourceManager.GetString("DataContextSymbol_OrderTransactionName", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_OrderTransactionReference {
            get {
                return ResourceManager.GetString("DataContextSymbol_OrderTransactionReference", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_OrderTransactionSiteAddressCity {
            get {
                return ResourceManager.GetString("DataContextSymbol_OrderTransactionSiteAddressCity", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_OrderTransactionSiteAddressLine1 {
            get {
                return ResourceManager.GetString("DataContextSymbol_OrderTransactionSiteAddressLine1", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_OrderTransactionSiteAddressLine2 {
            get {
                return ResourceManager.GetString("DataContextSymbol_OrderTransactionSiteAddressLine2", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_OrderTransactionSiteAddressState {
            get {
                return ResourceManager.GetString("DataContextSymbol_OrderTransactionSiteAddressState", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_OrderTransactionSiteLotNumber {
            get {
                return ResourceManager.GetString("DataContextSymbol_OrderTransactionSiteLotNumber", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_OrderTransactionSiteName {
            get {
                return ResourceManager.GetString("DataContextSymbol_OrderTransactionSiteName", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_OrderTransactionSiteSubdivision {
            get {
                return ResourceManager.GetString("DataContextSymbol_OrderTransactionSiteSubdivision", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_ProductionGroupName {
            get {
                return ResourceManager.GetString("DataContextSymbol_ProductionGroupName", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_ProjectAttachmentPath {
            get {
                return ResourceManager.GetString("DataContextSymbol_ProjectAttachmentPath", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_ProjectCategoryName {
            get {
                return ResourceManager.GetString("DataContextSymbol_ProjectCategoryName", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_ProjectName {
            get {
                return ResourceManager.GetString("DataContextSymbol_ProjectName", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_ProjectReference {
            get {
                return ResourceManager.GetString("DataContextSymbol_ProjectReference", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_ProjectSiteAddressCity {
            get {
                return ResourceManager.GetString("DataContextSymbol_ProjectSiteAddressCity", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_ProjectSiteAddressLine1 {
            get {
                return ResourceManager.GetString("DataContextSymbol_ProjectSiteAddressLine1", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_ProjectSiteAddressLine2 {
            get {
                return ResourceManager.GetString("DataContextSymbol_ProjectSiteAddressLine2", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_ProjectSiteAddressState {
            get {
                return ResourceManager.GetString("DataContextSymbol_ProjectSiteAddressState", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_ProjectSiteName {
            get {
                return ResourceManager.GetString("DataContextSymbol_ProjectSiteName", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_ProjectSiteSubdivision {
            get {
                return ResourceManager.GetString("DataContextSymbol_ProjectSiteSubdivision", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_StructureAttachmentPath {
            get {
                return ResourceManager.GetString("DataContextSymbol_StructureAttachmentPath", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_StructureCategoryName {
            get {
                return ResourceManager.GetString("DataContextSymbol_StructureCategoryName", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_StructureExportPath {
            get {
                return ResourceManager.GetString("DataContextSymbol_StructureExportPath", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_StructureJobName {
            get {
                return ResourceManager.GetString("DataContextSymbol_StructureJobName", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_StructureJobNumber {
            get {
                return ResourceManager.GetString("DataContextSymbol_StructureJobNumber", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_StructureModelPath {
            get {
                return ResourceManager.GetString("DataContextSymbol_StructureModelPath", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_StructureName {
            get {
                return ResourceManager.GetString("DataContextSymbol_StructureName", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_StructureReference {
            get {
                return ResourceManager.GetString("DataContextSymbol_StructureReference", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_StructureSiteAddressCity {
            get {
                return ResourceManager.GetString("DataContextSymbol_StructureSiteAddressCity", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_StructureSiteAddressLine1 {
            get {
                return ResourceManager.GetString("DataContextSymbol_StructureSiteAddressLine1", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_StructureSiteAddressLine2 {
            get {
                return ResourceManager.GetString("DataContextSymbol_StructureSiteAddressLine2", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_StructureSiteAddressState {
            get {
                return ResourceManager.GetString("DataContextSymbol_StructureSiteAddressState", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_StructureSiteLotNumber {
            get {
                return ResourceManager.GetString("DataContextSymbol_StructureSiteLotNumber", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_StructureSiteName {
            get {
                return ResourceManager.GetString("DataContextSymbol_StructureSiteName", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_StructureSiteSubdivision {
            get {
                return ResourceManager.GetString("DataContextSymbol_StructureSiteSubdivision", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_SupplierGroupReference {
            get {
                return ResourceManager.GetString("DataContextSymbol_SupplierGroupReference", resourceCulture);
            }
        }
        
        internal static string DataContextSymbol_SupplierGroupSupplierName {
            get {
                return ResourceManager.GetString("DataContextSymbol_SupplierGroupSupplierName", resourceCulture);
            }
        }
        
        internal static string DataContextSymbolGroup_Customer {
            get {
                return ResourceManager.GetString("DataContextSymbolGroup_Customer", resourceCulture);
            }
        }
        
        internal static string DataContextSymbolGroup_OrderTransaction {
            get {
                return ResourceManager.GetString("DataContextSymbolGroup_OrderTransaction", resourceCulture);
            }
        }
        
        internal static string DataContextSymbolGroup_Project {
            get {
                return ResourceManager.GetString("DataContextSymbolGroup_Project", resourceCulture);
            }
        }
    }
}
