using System.Security.Cryptography.X509Certificates;

namespace LormeNix.ManagementApp.Interfaces.CompanyImport
{
    /// <summary>
    /// Error codes returned from a company import. Error_ codes reject the whole request,
    /// Validation_ codes flag one field or record, and Importing_ codes come from creating or
    /// saving a company.
    /// </summary>
    public enum CompanyImportErrorType
    {
        /// <summary>
        /// Members have no explicit values, so each number follows from its position. Add new
        /// members at the end, as the last two were, so stored or sent numbers keep their meaning.
        /// </summary>
        Error_NoCompaniesSupplied,
        Error_NoConfigurationBlocksSupplied,
        Error_NoPermissionToModifyCompanies,

        Validation_NonExistentConfigurationBlockId,
        Validation_MissingCompanyCompanyID,
        Validation_MissingCompanyCompanyName,
        Validation_MissingContactContactID,
        Validation_MissingContactFirstName,
        Validation_CompanyCompanyIDTooLong,
        Validation_CompanyCompanyNameTooLong,
        Validation_CompanyCompanyAlternateNameTooLong,
        Validation_CompanyInvalidUseCompanyAlternateNameSetting,
        Validation_CompanyPaymentTermsTooLong,
        Validation_CompanyAccountingSystemIDTooLong,
        Validation_CompanyMarkupRateGroupNameTooLong,
        Validation_CompanyDiscountRateGroupNameTooLong,
        Validation_CompanyTaxRateGroupNameTooLong,
        Validation_CompanyTaxIDTooLong,
        Validation_CompanyBusinessEmailAddressTooLong,
        Validation_CompanyBusinessWebsiteAddressTooLong,
        Validation_CompanyNotesTooLong,
        /// <summary>
        /// The named rate group has to exist in every configuration block chosen for the import,
        /// not just in one of them.
        /// </summary>
        Validation_CompanyMarkupRateGroupNotInAllConfigurationBlocks,
        Validation_CompanyDiscountRateGroupNotInAllConfigurationBlocks,
        Validation_CompanyTaxRateGroupNotInAllConfigurationBlocks,
        Validation_AddressStreet1TooLong,
        Validation_AddressStreet2TooLong,
        Validation_AddressCityTooLong,
        Validation_AddressStateTooLong,
        Validation_AddressPostalCodeTooLong,
        Validation_PhoneNumberAreaCodeTooLong,
        Validation_PhoneNumberPhoneNumberTooLong,
        Validation_PhoneNumberExtensionTooLong,
        Validation_ContactContactIDTooLong,
        Validation_ContactTitleTooLong,
        Validation_ContactFirstNameTooLong,
        Validation_ContactMiddleNameTooLong,
        Validation_ContactLastNameTooLong,
        Validation_ContactSuffixTooLong,
        Validation_ContactJobTitleTooLong,
        Validation_ContactNotesTooLong,
        Validation_CompanyCompanyIDAlreadyExists,
        /// <summary>
        /// The same company ID appears more than once in the batch being imported.
        /// </summary>
        Validation_CompanyCompanyIDDuplicatesBeingImported,
        Validation_CompanyCompanyIDInvalidCharacters,
        Validation_CompanyCompanyNameInvalidCharacters,
        Validation_ContactContactIDAlreadyExists,
        Validation_ContactContactIDDuplicatesBeingImported,
        /// <summary>
        /// A company can have at most one contact with IsMainContact set.
        /// </summary>
        Validation_CompanyTooManyMainContacts,

        Importing_ErrorCreatingNewCompany,
        Importing_ErrorSavingNewCompany,

        /// <summary>
        /// A company marked IsTaxExempt must also supply a TaxID.
        /// </summary>
        Validation_CompanyIsTaxExemptWithNoTaxID,
        Validation_ContactBusinessEmailAddressTooLong,
        // The names the company import screen (part 135) reads for the codes above.
        ErrorCreatingNewCompany = Importing_ErrorCreatingNewCompany,
        ErrorSavingNewCompany = Importing_ErrorSavingNewCompany,
        ApiNoCompanies = Error_NoCompaniesSupplied,
        ApiNoConfigurationBlocks = Error_NoConfigurationBlocksSupplied,
        ApiNoPermissions = Error_NoPermissionToModifyCompanies,
        AddressCityTooLong = Validation_AddressCityTooLong,
        AddressPostalCodeTooLong = Validation_AddressPostalCodeTooLong,
        AddressStateTooLong = Validation_AddressStateTooLong,
        AddressStreet1TooLong = Validation_AddressStreet1TooLong,
        AddressStreet2TooLong = Validation_AddressStreet2TooLong,
        CompanyAccountingSystemIDTooLong = Validation_CompanyAccountingSystemIDTooLong,
        CompanyBusinessEmailAddressTooLong = Validation_CompanyBusinessEmailAddressTooLong,
        CompanyBusinessWebsiteAddressTooLong = Validation_CompanyBusinessWebsiteAddressTooLong,
        CompanyCompanyAlternateNameTooLong = Validation_CompanyCompanyAlternateNameTooLong,
        CompanyCompanyIDAlreadyExists = Validation_CompanyCompanyIDAlreadyExists,
        CompanyCompanyIDDuplicatesBeingImported = Validation_CompanyCompanyIDDuplicatesBeingImported,
        CompanyCompanyIDInvalidCharacters = Validation_CompanyCompanyIDInvalidCharacters,
        CompanyCompanyIDTooLong = Validation_CompanyCompanyIDTooLong,
        CompanyCompanyNameInvalidCharacters = Validation_CompanyCompanyNameInvalidCharacters,
        CompanyCompanyNameTooLong = Validation_CompanyCompanyNameTooLong,
        CompanyDiscountRateGroupNameTooLong = Validation_CompanyDiscountRateGroupNameTooLong,
        CompanyDiscountRateGroupNotInAllConfigurationBlocks = Validation_CompanyDiscountRateGroupNotInAllConfigurationBlocks,
        CompanyInvalidUseCompanyAlternateNameSetting = Validation_CompanyInvalidUseCompanyAlternateNameSetting,
        CompanyIsTaxExemptWithNoTaxID = Validation_CompanyIsTaxExemptWithNoTaxID,
        CompanyMarkupRateGroupNameTooLong = Validation_CompanyMarkupRateGroupNameTooLong,
        CompanyMarkupRateGroupNotInAllConfigurationBlocks = Validation_CompanyMarkupRateGroupNotInAllConfigurationBlocks,
        CompanyNotesTooLong = Validation_CompanyNotesTooLong,
        CompanyPaymentTermsTooLong = Validation_CompanyPaymentTermsTooLong,
        CompanyTaxIDTooLong = Validation_CompanyTaxIDTooLong,
        CompanyTaxRateGroupNameTooLong = Validation_CompanyTaxRateGroupNameTooLong,
        CompanyTaxRateGroupNotInAllConfigurationBlocks = Validation_CompanyTaxRateGroupNotInAllConfigurationBlocks,
        CompanyTooManyMainContacts = Validation_CompanyTooManyMainContacts,
        ContactBusinessEmailAddressTooLong = Validation_ContactBusinessEmailAddressTooLong,
        ContactContactIDAlreadyExists = Validation_ContactContactIDAlreadyExists,
        ContactContactIDDuplicatesBeingImported = Validation_ContactContactIDDuplicatesBeingImported,
        ContactContactIDTooLong = Validation_ContactContactIDTooLong,
        ContactFirstNameTooLong = Validation_ContactFirstNameTooLong,
        ContactJobTitleTooLong = Validation_ContactJobTitleTooLong,
        ContactLastNameTooLong = Validation_ContactLastNameTooLong,
        ContactMiddleNameTooLong = Validation_ContactMiddleNameTooLong,
        ContactNotesTooLong = Validation_ContactNotesTooLong,
        ContactSuffixTooLong = Validation_ContactSuffixTooLong,
        ContactTitleTooLong = Validation_ContactTitleTooLong,
        MissingCompanyCompanyID = Validation_MissingCompanyCompanyID,
        MissingCompanyCompanyName = Validation_MissingCompanyCompanyName,
        MissingContactContactID = Validation_MissingContactContactID,
        MissingContactFirstName = Validation_MissingContactFirstName,
        NonExistentConfigurationBlockId = Validation_NonExistentConfigurationBlockId,
        PhoneNumberAreaCodeTooLong = Validation_PhoneNumberAreaCodeTooLong,
        PhoneNumberExtensionTooLong = Validation_PhoneNumberExtensionTooLong,
        PhoneNumberPhoneNumberTooLong = Validation_PhoneNumberPhoneNumberTooLong
    }
}
