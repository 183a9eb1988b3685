/*
 * Gives the maximum length of each importable text field, as read through
 * GetCompanyImportFieldSizeLimits. Callers can check values against these limits before they call
 * ImportCompanies.
 */
namespace LormeNix.ManagementApp.Interfaces.CompanyImport
{
    public interface ICompanyImportFieldSizeLimits
    {
        /// <summary>
        /// Each limit matches, by name, a Validation_…TooLong member of CompanyImportErrorType. For
        /// example, CompanyNotesMaxLength matches Validation_CompanyNotesTooLong.
        /// </summary>
        int CompanyCompanyIDMaxLength { get; }
        int CompanyCompanyNameMaxLength { get; }
        int CompanyCompanyAlternateNameMaxLength { get; }
        int CompanyPaymentTermsMaxLength { get; }
        int CompanyAccountingSystemIDMaxLength { get; }
        int CompanyMarkupRateGroupNameMaxLength { get; }
        int CompanyDiscountRateGroupNameMaxLength { get; }
        int CompanyTaxRateGroupNameMaxLength { get; }
        int CompanyTaxIDMaxLength { get; }
        int CompanyBusinessEmailAddressMaxLength { get; }
        int CompanyBusinessWebsiteAddressMaxLength { get; }
        int CompanyNotesMaxLength { get; }
        
        /// <summary>
        /// The contact limits also cover BusinessEmailAddress, which matches
        /// Validation_ContactBusinessEmailAddressTooLong.
        /// </summary>
        int ContactContactIDMaxLength { get; }
        int ContactTitleMaxLength { get; }
        int ContactFirstNameMaxLength { get; }
        int ContactMiddleNameMaxLength { get; }
        int ContactLastNameMaxLength { get; }
        int ContactSuffixMaxLength { get; }
        int ContactJobTitleMaxLength { get; }
        int ContactNotesMaxLength { get; }
        int ContactBusinessEmailAddressMaxLength { get; }
        
        /// <summary>
        /// The address limits apply to IAddressImportData and the phone limits to
        /// IPhoneNumberImportData, wherever a company or a contact holds one.
        /// </summary>
        int AddressStreet1MaxLength { get; }
        int AddressStreet2MaxLength { get; }
        int AddressCityMaxLength { get; }
        int AddressStateMaxLength { get; }
        int AddressPostalCodeMaxLength { get; }

        int PhoneNumberAreaCodeMaxLength { get; }
        int PhoneNumberPhoneNumberMaxLength { get; }
        int PhoneNumberExtensionMaxLength { get; }
    }
}
