/*
 * Lists the reasons a company import can fail; ImportCompanies returns them as the ErrorType of
 * each ICompanyImportError. Error_ names a problem with the request as a whole, Validation_ a
 * broken field rule, and Importing_ a failure while creating or saving. No member sets a number,
 * so each takes its position counting from 0. New members go at the end, as the last two do, so
 * earlier members keep their numbers.
 */
using System.Security.Cryptography.X509Certificates;

namespace LormeNix.ManagementApp.Interfaces.CompanyImport
{
    public enum CompanyImportErrorType
    {
        /// <summary>
        /// Error_NoCompaniesSupplied is 0, the value of default(CompanyImportErrorType), so an
        /// error whose type was never set reads as this member.
        /// </summary>
        Error_NoCompaniesSupplied,
        Error_NoConfigurationBlocksSupplied,
        Error_NoPermissionToModifyCompanies,

        Validation_NonExistentConfigurationBlockId,
        Validation_MissingCompanyCompanyID,
        Validation_MissingCompanyCompanyName,
        Validation_MissingContactContactID,
        Validation_MissingContactFirstName,
        /// <summary>
        /// Each TooLong member matches, by name, a limit in ICompanyImportFieldSizeLimits; for
        /// example, CompanyCompanyIDTooLong matches CompanyCompanyIDMaxLength.
        /// </summary>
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
        Validation_CompanyCompanyIDDuplicatesBeingImported,
        Validation_CompanyCompanyIDInvalidCharacters,
        Validation_CompanyCompanyNameInvalidCharacters,
        Validation_ContactContactIDAlreadyExists,
        Validation_ContactContactIDDuplicatesBeingImported,
        Validation_CompanyTooManyMainContacts,

        Importing_ErrorCreatingNewCompany,
        Importing_ErrorSavingNewCompany,

        /// <summary>
        /// These two come after the Importing_ members, so their numbers (53 and 54) sit outside
        /// the run of the other Validation_ values; a prefix cannot be tested by numeric range.
        /// </summary>
        Validation_CompanyIsTaxExemptWithNoTaxID,
        Validation_ContactBusinessEmailAddressTooLong,
    }
}
