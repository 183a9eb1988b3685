/*
 * Imports company profiles, with their contacts, addresses, phone numbers, email addresses and
 * per-configuration-block settings, into the system. A caller first calls GetConfigurationBlocks,
 * which caches the hierarchy's blocks in _allConfigurationBlocks. ImportCompanies later checks the
 * supplied block ids against that cache and walks it again when saving, so skipping that call
 * leaves the cache empty and every supplied id fails validation. Callers build input with
 * CreateCompanyImportDataObject and CreateContactImportDataObject. ImportCompanies then runs
 * preliminary checks, a multi-pass validation that drops bad companies, and ImportCompanyData,
 * which loads selection lists into fields that the creation helpers read. Errors collect in one
 * shared list instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using LormeNix.ManagementApp.Interfaces.CompanyImport;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.Invoices;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessEntities.SecurityLogic;
using LormeNix.Administration.BusinessLogic.CommonFunctions;
using LormeNix.Administration.BusinessEntities.Invoices;
using LormeNix.Administration.BusinessLogic.Invoices;
using LormeNix.Administration.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessLogic.ContactInformation;
using LormeNix.Common.BusinessManagers.ContactInformation;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.SecurityLogic;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;

namespace LormeNix.Management.Integration.CompanyImport
{
    /// <summary>
    /// Class for accessing API to import company information.
    /// </summary>
    public sealed class ManagementCompanyImportAPI : BaseManagementAPI, IManagementCompanyImportAPI
    {
        #region Private Fields

        /// <summary>
        /// The maximum allowed string lengths for various fields in Company and Contact property.
        /// </summary>
        private CompanyImportFieldSizeLimits _companyImportFieldSizeLimits = new CompanyImportFieldSizeLimits();

        /// <summary>
        /// A list of all of the configuration blocks available
        /// </summary>
        private List<ConfigurationBlock> _allConfigurationBlocks = new List<ConfigurationBlock>();

        /// <summary>
        /// All company types with Contact type.
        /// </summary>
        private IEnumerable<ApplicationSelectionListItem> _companyTypes;

        /// <summary>
        /// All company address types.
        /// </summary>
        private IEnumerable<ApplicationSelectionListItem> _companyAddressTypes;

        /// <summary>
        /// All company phone number types.
        /// </summary>
        private IEnumerable<ApplicationSelectionListItem> _companyPhoneTypes;

        /// <summary>
        /// All company email address types.
        /// </summary>
        private IEnumerable<ApplicationSelectionListItem> _companyEmailTypes;

        /// <summary>
        /// All credit statuses for companies.
        /// </summary>
        private IEnumerable<ApplicationSelectionListItem> _creditStatuses;

        /// <summary>
        /// All contact phone number types.
        /// </summary>
        private IEnumerable<ApplicationSelectionListItem> _contactPhoneTypes;

        /// <summary>
        /// All contact address types.
        /// </summary>
        private IEnumerable<ApplicationSelectionListItem> _contactAddressTypes;

        /// <summary>
        /// All contact email address types.
        /// </summary>
        private IEnumerable<ApplicationSelectionListItem> _contactEmailTypes;

        /// <summary>
        /// All person titles.
        /// </summary>
        private IEnumerable<ApplicationSelectionListItem> _personTitles;

        /// <summary>
        /// Company address type to use for Business address with guid of Business.
        /// </summary>
        private static Guid CompanyAddressType_BusinessId = new Guid("6D38D63E-F9B8-4E0B-B993-B7A96AAFBA8E");

        /// <summary>
        /// Company address type to use for Billing address with guid of Billing.
        /// </summary>
        private static Guid CompanyAddressType_BillingId = new Guid("3A42BB3D-363E-4382-87DF-AD2B8BC044A6");

        /// <summary>
        /// Company phone number type to use for business phone number with guid of Business.
        /// </summary>
        private static Guid CompanyPhoneNumberType_BusinessId = new Guid("BB644FA1-A4C6-47BC-B15C-7545488C5CCC");

        /// <summary>
        /// Company phone number type to use for businesscontact fax phone number with guid of Business Fax.
        /// </summary>
        private static Guid CompanyPhoneNumberType_BusinessFaxId = new Guid("66E07B0A-E17B-43FC-8A96-DCDE718FFEF9");

        /// <summary>
        /// Company phone number type to use for other phone number with guid of Other.
        /// </summary>
        private static Guid CompanyPhoneNumberType_OtherId = new Guid("9A4D992E-FEF4-4460-9D07-E69EF2B84A71");

        /// <summary>
        /// Company email address number type to use for business email address with guid of Business.
        /// </summary>
        private static Guid CompanyEmailAddressType_BusinessId = new Guid("DFF4C65A-F4F6-4DCD-989F-09A6B873A651");

        /// <summary>
        /// Contact phone number type to use for business phone number with guid of Business.
        /// </summary>
        private static Guid ContactPhoneNumberType_BusinessId = new Guid("FB87F9EE-BB30-482F-9FD9-E3EC1BCBAFEA");

        /// <summary>
        /// Contact phone number type to use for business Fax phone number with guid of Business Fax.
        /// </summary>
        private static Guid ContactPhoneNumberType_BusinessFaxId = new Guid("9B476F02-B0FD-464E-9EAB-1D8D743BA340");

        /// <summary>
        /// Contact phone number type to use for other phone number with guid of Other.
        /// </summary>
        private static Guid ContactPhoneNumberType_OtherId = new Guid("21B94120-ACCF-4D97-AAC2-EDC8E832ABFC");

        /// <summary>
        /// Contact address type to use for business address with guid of Business.
        /// </summary>
        private static Guid ContactAddressType_BusinessId = new Guid("B08A11B3-BBC2-4956-95B4-A7CBFAE811D5");

        /// <summary>
        /// Contact email address type to use for business email address with guid of Business.
        /// </summary>
        private static Guid ContactEmailAddressType_BusinessId = new Guid("E6D6C5F9-F826-44E1-A55D-9CDF7419AD5F");

        /// <summary>
        /// The default country to use for addresses.
        /// </summary>
        private Country _defaultCountry;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementCompanyImportAPI"/> class.
        /// </summary>
        public ManagementCompanyImportAPI()
            : base(false)
        {

        }

        #endregion

        #region IManagementCompanyImportAPI Members

        /// <summary>
        /// Get the list of configuration blocks available.
        /// </summary>
        /// <returns>List of tuples of guid and string representing configuration block Ids and Names.</returns>
        public IEnumerable<Tuple<Guid, string>> GetConfigurationBlocks()
        {
            // Get organization hierarchy
            _allConfigurationBlocks = ConfigurationBlockManagerBC.Instance.GetListOfConfigurationBlocksInHierarchy<Administration.ConfigurationBlocks.Elements.CompanyConfigurationBlockElement>
                (ApplicationModel.OperatingCompany);

            // The fetched blocks are kept in _allConfigurationBlocks as well as being returned.
            // ValidateImportData rejects any id not in this cached list, and
            // CreateNewCompanyProfile iterates it when saving, so this method must run on the same
            // instance before ImportCompanies. Each call replaces the cache with a fresh fetch for
            // the current operating company.
            List<Tuple<Guid, string>> returnConfigurationBlocks = new List<Tuple<Guid, string>>();

            foreach (ConfigurationBlock configurationBlock in _allConfigurationBlocks)
            {
                // Each tuple pairs the block's Id, which callers later pass back in
                // configurationBlockIds, with the name of the block's organization for display.
                // The order is the order of the cached list.
                returnConfigurationBlocks.Add(new Tuple<Guid, string>(configurationBlock.Id, configurationBlock.Organization.Name));
            }

            return returnConfigurationBlocks;
        }

        /// <summary>
        /// Gets the company import field size limits
        /// </summary>
        /// <returns>The company import field size limits</returns>
        public ICompanyImportFieldSizeLimits GetCompanyImportFieldSizeLimits()
        {
            // Returns the single instance created with this object. Callers therefore see the same
            // limits that CreateCompanyImportDataObject, CreateContactImportDataObject and the
            // field-size validation enforce.
            return _companyImportFieldSizeLimits;
        }

        /// <summary>
        /// Creates a new empty instance of <see cref="ICompanyImportData"/> to be completed and passed to ImportCompanies.
        /// </summary>
        /// <param name="companyID">The company ID to use.</param>
        /// <param name="companyName">The company name to use.</param>
        /// <returns>A new empty instance of <see cref="ICompanyImportData"/> to be completed and passed to ImportCompanies.</returns>
        /// <exception cref="System.ArgumentNullException">Occurs if <paramref name="companyID"/> or <paramref name="companyName"/> are null.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">Occurs if <paramref name="companyID"/> or <paramref name="companyName"/> are larger than allowed by <see cref="CompanyImportFieldSizeLimits"/>.</exception>
        public ICompanyImportData CreateCompanyImportDataObject(string companyID, string companyName)
        {
            // Null is tested before the range checks. A null argument yields
            // ArgumentNullException, while an empty or whitespace-only one yields
            // ArgumentOutOfRangeException.
            if (companyID == null)
            {
                throw new ArgumentNullException("companyID");
            }

            if (companyName == null)
            {
                throw new ArgumentNullException("companyName");
            }

            // Trim whitespace first
            if (string.IsNullOrWhiteSpace(companyID) || companyID.Trim().Length > _companyImportFieldSizeLimits.CompanyCompanyIDMaxLength)
            {
                // Only the trimmed length is measured, so surrounding spaces never count against
                // the limit. For example, with a limit of 10, the value "  ABC123  " has a trimmed
                // length of 6 and passes. An all-space value is rejected as out of range.
                throw new ArgumentOutOfRangeException("companyID");
            }

            // The same rule is applied to the name against CompanyCompanyNameMaxLength. companyID
            // is checked first, so when both values are bad only the companyID exception is
            // raised.
            if (string.IsNullOrWhiteSpace(companyName) || companyName.Trim().Length > _companyImportFieldSizeLimits.CompanyCompanyNameMaxLength)
            {
                throw new ArgumentOutOfRangeException("companyName");
            }

            // The address and phone sub-objects are created empty so callers can set their members
            // without null checks. The arguments are passed as given, not trimmed, and the size
            // validation trims again when it measures them. No contacts are created here; the
            // validators and CreateNewCompanyProfile treat a null Contacts collection as having no
            // contacts.
            return new CompanyImportData(companyID, companyName) { BusinessAddress = new AddressImportData(), BillingAddress = new AddressImportData(), BusinessPhoneNumber = new PhoneNumberImportData(), BusinessFaxNumber = new PhoneNumberImportData() };
        }

        /// <summary>
        /// Creates a new empty instance of <see cref="IContactImportData"/> to be completed and passed to ImportCompanies.
        /// </summary>
        /// <param name="contactID">The contact ID to use.</param>
        /// <param name="firstName">The first name to use.</param>
        /// <returns>A new empty instance of <see cref="IContactImportData"/> to be completed and passed to ImportCompanies.</returns>
        /// <exception cref="System.ArgumentNullException">Occurs if <paramref name="contactID"/> or <paramref name="firstName"/> are null.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">Occurs if <paramref name="contactID"/> or <paramref name="firstName"/> are larger than allowed by <see cref="CompanyImportFieldSizeLimits"/>.</exception>
        public IContactImportData CreateContactImportDataObject(string contactID, string firstName)
        {
            // Follows the same order as CreateCompanyImportDataObject: nulls first, then
            // whitespace-only or over-limit trimmed values, here measured against the contact ID
            // and first-name limits.
            if (contactID == null)
            {
                throw new ArgumentNullException("contactID");
            }

            if (firstName == null)
            {
                throw new ArgumentNullException("firstName");
            }

            // Trim whitespace first
            if (string.IsNullOrWhiteSpace(contactID) || contactID.Trim().Length > _companyImportFieldSizeLimits.ContactContactIDMaxLength)
            {
                throw new ArgumentOutOfRangeException("contactID");
            }

            if (string.IsNullOrWhiteSpace(firstName) || firstName.Trim().Length > _companyImportFieldSizeLimits.ContactFirstNameMaxLength)
            {
                throw new ArgumentOutOfRangeException("firstName");
            }

            // The phone, fax, other-phone and business-address sub-objects start empty.
            // CreateNewContact later converts each one and passes the collections through the
            // PhoneNumberBC and PostalAddressBC non-blank helpers before setting them on the
            // contact.
            return new ContactImportData(contactID, firstName) { PhoneNumber = new PhoneNumberImportData(), FaxNumber = new PhoneNumberImportData(), BusinessAddress = new AddressImportData(), OtherPhoneNumber = new PhoneNumberImportData() };
        }

        /// <summary>
        /// Attempts to import the specified companies into the system.
        /// </summary>
        /// <param name="companiesToImport">The companies that will be imported.</param>
        /// <param name="configurationBlockIds">The ids of which configuration blocks to import data for.</param>
        /// <param name="importErrors">Will be set to a list of the errors that occurred during the import process.</param>
        /// <param name="usePartialImport">if set to <c>true</c>, it will import valid company data and skip anything invalid.</param>
        /// <returns>True if the company import completes successfully.  False otherwise.</returns>
        /// <remarks>If <paramref name="usePartialImport"/> is false, then the import will abort without importing anything if there are any errors during data validation.</remarks>
        /// <exception cref="System.ArgumentNullException">Occurs if <paramref name="companiesToImport"/> or <paramref name="configurationBlockIds"/> is null.</exception>
        public bool ImportCompanies(IEnumerable<ICompanyImportData> companiesToImport, IEnumerable<Guid> configurationBlockIds, out IEnumerable<ICompanyImportError> importErrors, bool usePartialImport = false)
        {
            // Only null arguments throw. Empty sequences, missing permission and every data
            // problem are reported through importErrors instead, and in those cases the method
            // returns false.
            if (companiesToImport == null)
            {
                throw new ArgumentNullException("companiesToImport");
            }

            if (configurationBlockIds == null)
            {
                throw new ArgumentNullException("configurationBlockIds");
            }

            List<ICompanyImportError> errors = new List<ICompanyImportError>();

            // All three preliminary checks run before anything is decided. One call can therefore
            // report an empty company list, an empty block list and missing permission together.
            if (!companiesToImport.Any())
            {
                errors.Add(new CompanyImportError(CompanyImportErrorType.Error_NoCompaniesSupplied, null, string.Empty));
            }

            if (!configurationBlockIds.Any())
            {
                errors.Add(new CompanyImportError(CompanyImportErrorType.Error_NoConfigurationBlocksSupplied, null, string.Empty));
            }

            Privilege privilege = SecurityLogicAPI.GetCurrentUserPrivilege(AdministrationPermission.CompanyProfile);
            // The privilege value may combine several flags; only the Create bit is tested. Its
            // absence adds Error_NoPermissionToModifyCompanies and prevents validation from
            // running at all.
            if(!privilege.HasFlag(Privilege.Create))
            {
                errors.Add(new CompanyImportError(CompanyImportErrorType.Error_NoPermissionToModifyCompanies, null, string.Empty));
            }

            // The result stays false unless the import phase actually runs. A preliminary error, a
            // validation failure without partial import, or an empty set of valid companies all
            // return false.
            bool success = false;

            // Validate data in companies
            if (!errors.Any())
            {
                // ValidateImportData appends its own errors to the same list. It returns only the
                // companies that were never removed by any of its passes.
                IEnumerable<ICompanyImportData> validCompanies = ValidateImportData(companiesToImport, configurationBlockIds, errors);

                // Importing proceeds when validation found nothing, or when partial import is on
                // and at least one company survived. Example: three companies where one has an
                // overlong name record one error. With usePartialImport false, nothing is saved;
                // with true, the other two are imported.
                if ((!errors.Any() || usePartialImport) && validCompanies.Any())
                {
                    // Success measures only the import phase: the error count before saving is
                    // compared with the count afterwards. With partial import, a run that produced
                    // two validation errors but saved the remaining companies cleanly still
                    // returns true. The caller must inspect importErrors to see which companies
                    // were skipped.
                    int initialErrorCount = errors.Count;
                    ImportCompanyData(validCompanies, configurationBlockIds, errors);
                    success = (errors.Count == initialErrorCount);
                }
            }

            // The out parameter is always assigned the full list, including when nothing was
            // validated or imported.
            importErrors = errors;

            return success;
        }
        #endregion

        #region Private Import Methods

        #region Validation

        /// <summary>
        /// Validates the company data to be imported.
        /// </summary>
        /// <param name="companiesToImport">The unvalidated company data to be imported.</param>
        /// <param name="configurationBlockIds">The configuration block ids to import data for.</param>
        /// <param name="errors">The list of errors that occurred during validation.</param>
        /// <returns>The validated list of company data for import.</returns>
        /// <remarks>Certain errors can cause a company to be invalid, but won't cause a general abort.  Companies returned as valid
        /// can still produce error messages.</remarks>
        private IEnumerable<ICompanyImportData> ValidateImportData(IEnumerable<ICompanyImportData> companiesToImport, IEnumerable<Guid> configurationBlockIds, List<ICompanyImportError> errors)
        {
            // Companies are dropped from this list as each pass fails them. Every pass below still
            // walks all input companies, not just the survivors, so a company failing several
            // passes contributes errors from each of them.
            List<ICompanyImportData> validCompanies = new List<ICompanyImportData>();

            // Verify Guids for configuration blocks
            foreach (Guid configBlockId in configurationBlockIds)
            {
                // Each supplied id must appear in the list cached by GetConfigurationBlocks; a
                // miss records the id as text in the error. If that method was never called on
                // this instance, the cache is empty and every id fails here.
                if (!_allConfigurationBlocks.Any(cb => cb.Id == configBlockId))
                {
                    errors.Add(new CompanyImportError(CompanyImportErrorType.Validation_NonExistentConfigurationBlockId, null, configBlockId.ToString()));
                }
            }

            // Any unknown block id returns an empty list. ImportCompanies then skips importing,
            // even when usePartialImport is true, because no valid companies remain.
            if(errors.Any())
            {
                // Abort immediately
                return validCompanies;
            }

            // All companies start as valid, and the later passes remove failures. Removal matches
            // items from a fresh enumeration of companiesToImport against the items copied here,
            // so the sequence must yield the same objects each time it is enumerated.
            validCompanies.AddRange(companiesToImport);

            // Validate contents of companies
            foreach (ICompanyImportData company in companiesToImport)
            {
                // Required-field pass: a missing company ID or name, or any contact lacking an ID
                // or first name, removes the company.
                if (!ValidateCompanyRequiredFields(company, errors))
                {
                    validCompanies.Remove(company);
                }
            }

            // Validate contents of companies
            foreach (ICompanyImportData company in companiesToImport)
            {
                // The size pass runs even for companies already removed. One entry can therefore
                // be reported both as missing a value and as too long in another field.
                if (!ValidateCompanyFieldSizes(company, errors))
                {
                    validCompanies.Remove(company);
                }
            }

            // Duplicate checks within the batch and against stored data run before the content
            // rules. This method removes failing companies from validCompanies itself instead of
            // returning a flag.
            ValidateCompanyAndContactFieldUniqueness(companiesToImport, validCompanies, errors);

            // Content pass: disallowed characters in the company ID or name, and tax exemption
            // without a tax ID.
            foreach (ICompanyImportData company in companiesToImport)
            {
                if (!ValidateCompanyFieldContents(configurationBlockIds, company, errors))
                {
                    validCompanies.Remove(company);
                }
            }

            return validCompanies;
        }

        /// <summary>
        /// Validates the required fields on the company and contacts in the specified company data to be imported.
        /// </summary>
        /// <param name="company">The company data to be imported.</param>
        /// <param name="errors">The list of errors that occurred during validation.</param>
        /// <returns>
        /// True if the company and contacts are valid for the import.  False otherwise.
        /// </returns>
        private static bool ValidateCompanyRequiredFields(ICompanyImportData company, List<ICompanyImportError> errors)
        {
            // Each check records its own error and keeps going, so one company can add several
            // errors. The error detail uses the other identifying field; for example, a missing ID
            // is reported with the company name.
            bool isValid = true;

            if(string.IsNullOrWhiteSpace(company.CompanyID))
            {
                errors.Add(new CompanyImportError(CompanyImportErrorType.Validation_MissingCompanyCompanyID, null, company.CompanyName));
                isValid = false;
            }

            if(string.IsNullOrWhiteSpace(company.CompanyName))
            {
                errors.Add(new CompanyImportError(CompanyImportErrorType.Validation_MissingCompanyCompanyName, null, company.CompanyID));
                isValid = false;
            }

            // A null Contacts collection means the company has no contacts and is not an error.
            // Every contact is checked even after an earlier one fails, so all missing fields are
            // reported.
            if (company.Contacts != null)
            {
                foreach (IContactImportData contact in company.Contacts)
                {
                    if(!ValidateContactRequiredFields(company, contact, errors))
                    {
                        isValid = false;
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Validates the required fields on the specified contact in the specified company data to be imported.
        /// </summary>
        /// <param name="company">The company data to be imported.</param>
        /// <param name="contact">The contacts data to be imported.</param>
        /// <param name="errors">The list of errors that occurred during validation.</param>
        /// <returns>
        /// True if the company and contacts are valid for the import.  False otherwise.
        /// </returns>
        private static bool ValidateContactRequiredFields(ICompanyImportData company, IContactImportData contact, List<ICompanyImportError> errors)
        {
            bool isValid = true;

            // Verify Contact required fields
            if (string.IsNullOrWhiteSpace(contact.ContactID))
            {
                // The contact ID is the missing part, so the detail combines the company name with
                // the contact's first name. Company "Alpha" gives "Alpha - " followed by that
                // first name.
                errors.Add(new CompanyImportError(CompanyImportErrorType.Validation_MissingContactContactID, null, company.CompanyName + " - " + contact.FirstName));
                isValid = false;
            }

            if (string.IsNullOrWhiteSpace(contact.FirstName))
            {
                // The first name is the missing part here, so the contact ID is used for the
                // detail instead.
                errors.Add(new CompanyImportError(CompanyImportErrorType.Validation_MissingContactFirstName, null, company.CompanyName + " - " + contact.ContactID));
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Validates the string field sizes.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="maxFieldLength">Maximum length of the field.</param>
        /// <param name="fieldIdentifier">The field identifier.</param>
        /// <param name="errorTypeToUse">The error type to use.</param>
        /// <param name="errors">The errors.</param>
        /// <returns></returns>
        private bool ValidateStringFieldSize(string field, int maxFieldLength, string fieldIdentifier, CompanyImportErrorType errorTypeToUse, List<ICompanyImportError> errors)
        {
            bool isValid = true;

            // A null field counts as valid because required values are checked in a separate pass;
            // only the trimmed length is compared. Example: with maxFieldLength 5, "abcdef" adds
            // the given error type with fieldIdentifier as the detail and returns false. "  abc  "
            // has a trimmed length of 3 and passes.
            if (field != null && field.Trim().Length > maxFieldLength)
            {
                errors.Add(new CompanyImportError(errorTypeToUse, null, fieldIdentifier));
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Validates the address field sizes.
        /// </summary>
        /// <param name="company">The company.</param>
        /// <param name="contact">The contact.</param>
        /// <param name="address">The address.</param>
        /// <param name="errors">The errors.</param>
        /// <returns>True if all pass</returns>
        private bool ValidateAddressFieldSizes(ICompanyImportData company, IContactImportData contact, IAddressImportData address, List<ICompanyImportError> errors)
        {
            bool isValid = true;

            // A null address object is accepted without errors. All five members are checked even
            // after one fails, so every overlong part is reported in one run.
            if (address != null)
            {
                // Company-level addresses are checked with contact passed as null and are
                // identified by the company name alone. Contact addresses add the contact ID, for
                // example "Alpha" versus "Alpha - C001".
                string fieldIdentifier = contact == null ? company.CompanyName : company.CompanyName + " - " + contact.ContactID;
                if (!ValidateStringFieldSize(address.Street1, _companyImportFieldSizeLimits.AddressStreet1MaxLength, fieldIdentifier,
                    CompanyImportErrorType.Validation_AddressStreet1TooLong, errors))
                {
                    isValid = false;
                }
                if (!ValidateStringFieldSize(address.Street2, _companyImportFieldSizeLimits.AddressStreet2MaxLength, fieldIdentifier,
                    CompanyImportErrorType.Validation_AddressStreet2TooLong, errors))
                {
                    isValid = false;
                }
                if (!ValidateStringFieldSize(address.City, _companyImportFieldSizeLimits.AddressCityMaxLength, fieldIdentifier,
                    CompanyImportErrorType.Validation_AddressCityTooLong, errors))
                {
                    isValid = false;
                }
                if (!ValidateStringFieldSize(address.State, _companyImportFieldSizeLimits.AddressStateMaxLength, fieldIdentifier,
                    CompanyImportErrorType.Validation_AddressStateTooLong, errors))
                {
                    isValid = false;
                }
                if (!ValidateStringFieldSize(address.PostalCode, _companyImportFieldSizeLimits.AddressPostalCodeMaxLength, fieldIdentifier,
                    CompanyImportErrorType.Validation_AddressPostalCodeTooLong, errors))
                {
                    isValid = false;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Validates the phone number field sizes.
        /// </summary>
        /// <param name="company">The company.</param>
        /// <param name="contact">The contact.</param>
        /// <param name="phoneNumber">The phone number.</param>
        /// <param name="errors">The errors.</param>
        /// <returns></returns>
        private bool ValidatePhoneNumberFieldSizes(ICompanyImportData company, IContactImportData contact, IPhoneNumberImportData phoneNumber, List<ICompanyImportError> errors)
        {
            bool isValid = true;

            // Null phone objects pass. Area code, number and extension are each checked against
            // their own limit, and all three always run.
            if (phoneNumber != null)
            {
                // Uses the same identifier scheme as the address check: the company name, or the
                // company name plus the contact ID.
                string fieldIdentifier = contact == null ? company.CompanyName : company.CompanyName + " - " + contact.ContactID;
                if (!ValidateStringFieldSize(phoneNumber.AreaCode, _companyImportFieldSizeLimits.PhoneNumberAreaCodeMaxLength, fieldIdentifier,
                    CompanyImportErrorType.Validation_PhoneNumberAreaCodeTooLong, errors))
                {
                    isValid = false;
                }
                if (!ValidateStringFieldSize(phoneNumber.PhoneNumber, _companyImportFieldSizeLimits.PhoneNumberPhoneNumberMaxLength, fieldIdentifier,
                    CompanyImportErrorType.Validation_PhoneNumberPhoneNumberTooLong, errors))
                {
                    isValid = false;
                }
                if (!ValidateStringFieldSize(phoneNumber.Extension, _companyImportFieldSizeLimits.PhoneNumberExtensionMaxLength, fieldIdentifier,
                    CompanyImportErrorType.Validation_PhoneNumberExtensionTooLong, errors))
                {
                    isValid = false;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Validates the contact field sizes.
        /// </summary>
        /// <param name="company">The company.</param>
        /// <param name="contact">The contact.</param>
        /// <param name="errors">The errors.</param>
        /// <returns></returns>
        private bool ValidateContactFieldSizes(ICompanyImportData company, IContactImportData contact, List<ICompanyImportError> errors)
        {
            bool isValid = true;

            // One identifier is built for all of this contact's own fields. The nested phone and
            // address checks build the same company-and-contact form, so every error for this
            // contact reads alike.
            string fieldIdentifier = company.CompanyName + " - " + contact.ContactID;
            if (!ValidateStringFieldSize(contact.ContactID, _companyImportFieldSizeLimits.ContactContactIDMaxLength, fieldIdentifier,
                CompanyImportErrorType.Validation_ContactContactIDTooLong, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(contact.Title, _companyImportFieldSizeLimits.ContactTitleMaxLength, fieldIdentifier,
                CompanyImportErrorType.Validation_ContactTitleTooLong, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(contact.FirstName, _companyImportFieldSizeLimits.ContactFirstNameMaxLength, fieldIdentifier,
                CompanyImportErrorType.Validation_ContactFirstNameTooLong, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(contact.MiddleName, _companyImportFieldSizeLimits.ContactMiddleNameMaxLength, fieldIdentifier,
                CompanyImportErrorType.Validation_ContactMiddleNameTooLong, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(contact.LastName, _companyImportFieldSizeLimits.ContactLastNameMaxLength, fieldIdentifier,
                CompanyImportErrorType.Validation_ContactLastNameTooLong, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(contact.Suffix, _companyImportFieldSizeLimits.ContactSuffixMaxLength, fieldIdentifier,
                CompanyImportErrorType.Validation_ContactSuffixTooLong, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(contact.JobTitle, _companyImportFieldSizeLimits.ContactJobTitleMaxLength, fieldIdentifier,
                CompanyImportErrorType.Validation_ContactJobTitleTooLong, errors))
            {
                isValid = false;
            }
            // The three phone objects and the business address go through the nested helpers.
            // Those helpers accept null and otherwise add one error for each overlong member.
            if (!ValidatePhoneNumberFieldSizes(company, contact, contact.PhoneNumber, errors))
            {
                isValid = false;
            }
            if (!ValidatePhoneNumberFieldSizes(company, contact, contact.OtherPhoneNumber, errors))
            {
                isValid = false;
            }
            if (!ValidatePhoneNumberFieldSizes(company, contact, contact.FaxNumber, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(contact.Notes, _companyImportFieldSizeLimits.ContactNotesMaxLength, fieldIdentifier,
                CompanyImportErrorType.Validation_ContactNotesTooLong, errors))
            {
                isValid = false;
            }
            if (!ValidateAddressFieldSizes(company, contact, contact.BusinessAddress, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(contact.BusinessEmailAddress, _companyImportFieldSizeLimits.ContactBusinessEmailAddressMaxLength, fieldIdentifier,
                CompanyImportErrorType.Validation_ContactBusinessEmailAddressTooLong, errors))
            {
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Validates the company field sizes.
        /// </summary>
        /// <param name="company">The company to validate.</param>
        /// <param name="errors">The errors that occurred during validation.</param>
        /// <returns></returns>
        private bool ValidateCompanyFieldSizes(ICompanyImportData company, List<ICompanyImportError> errors)
        {
            bool isValid = true;

            // Every company-level error uses the company name as its identifier, including the
            // error for an overlong company ID.
            if (!ValidateStringFieldSize(company.CompanyID, _companyImportFieldSizeLimits.CompanyCompanyIDMaxLength, company.CompanyName,
                CompanyImportErrorType.Validation_CompanyCompanyIDTooLong, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(company.CompanyName, _companyImportFieldSizeLimits.CompanyCompanyNameMaxLength, company.CompanyName,
                CompanyImportErrorType.Validation_CompanyCompanyNameTooLong, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(company.CompanyAlternateName, _companyImportFieldSizeLimits.CompanyCompanyAlternateNameMaxLength, company.CompanyName,
                CompanyImportErrorType.Validation_CompanyCompanyAlternateNameTooLong, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(company.PaymentTerms, _companyImportFieldSizeLimits.CompanyPaymentTermsMaxLength, company.CompanyName,
                CompanyImportErrorType.Validation_CompanyPaymentTermsTooLong, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(company.AccountingSystemID, _companyImportFieldSizeLimits.CompanyAccountingSystemIDMaxLength, company.CompanyName,
                CompanyImportErrorType.Validation_CompanyAccountingSystemIDTooLong, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(company.MarkupRateGroupName, _companyImportFieldSizeLimits.CompanyMarkupRateGroupNameMaxLength, company.CompanyName,
                CompanyImportErrorType.Validation_CompanyMarkupRateGroupNameTooLong, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(company.DiscountRateGroupName, _companyImportFieldSizeLimits.CompanyDiscountRateGroupNameMaxLength, company.CompanyName,
                CompanyImportErrorType.Validation_CompanyDiscountRateGroupNameTooLong, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(company.TaxRateGroupName, _companyImportFieldSizeLimits.CompanyTaxRateGroupNameMaxLength, company.CompanyName,
                CompanyImportErrorType.Validation_CompanyTaxRateGroupNameTooLong, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(company.TaxID, _companyImportFieldSizeLimits.CompanyTaxIDMaxLength, company.CompanyName,
                CompanyImportErrorType.Validation_CompanyTaxIDTooLong, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(company.BusinessEmailAddress, _companyImportFieldSizeLimits.CompanyBusinessEmailAddressMaxLength, company.CompanyName,
                CompanyImportErrorType.Validation_CompanyBusinessEmailAddressTooLong, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(company.BusinessWebsiteAddress, _companyImportFieldSizeLimits.CompanyBusinessWebsiteAddressMaxLength, company.CompanyName,
                CompanyImportErrorType.Validation_CompanyBusinessWebsiteAddressTooLong, errors))
            {
                isValid = false;
            }
            if (!ValidateStringFieldSize(company.Notes, _companyImportFieldSizeLimits.CompanyNotesMaxLength, company.CompanyName,
                CompanyImportErrorType.Validation_CompanyNotesTooLong, errors))
            {
                isValid = false;
            }

            // Passing null for the contact makes the nested helpers identify errors by company
            // name only.
            if (!ValidateAddressFieldSizes(company, null, company.BusinessAddress, errors))
            {
                isValid = false;
            }

            if (!ValidateAddressFieldSizes(company, null, company.BillingAddress, errors))
            {
                isValid = false;
            }

            if (!ValidatePhoneNumberFieldSizes(company, null, company.BusinessPhoneNumber, errors))
            {
                isValid = false;
            }

            if (!ValidatePhoneNumberFieldSizes(company, null, company.BusinessFaxNumber, errors))
            {
                isValid = false;
            }

            // This rejects a combination rather than a length. UseCompanyAlternateName is set
            // while the alternate name is present but empty after trimming. A null alternate name
            // does not trigger this error.
            if (company.CompanyAlternateName != null && company.CompanyAlternateName.Trim().Length == 0 && company.UseCompanyAlternateName)
            {
                errors.Add(new CompanyImportError(CompanyImportErrorType.Validation_CompanyInvalidUseCompanyAlternateNameSetting, null, company.CompanyName));
                isValid = false;
            }

            // Each contact's fields are size-checked in turn; any failure marks the whole company
            // invalid.
            if (company.Contacts != null)
            {
                foreach (IContactImportData contact in company.Contacts)
                {
                    if(!ValidateContactFieldSizes(company, contact, errors))
                    {
                        isValid = false;
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Validates the company and contact field uniqueness.
        /// </summary>
        /// <param name="companiesToImport">The companies to import.</param>
        /// <param name="validCompanies">The valid companies.</param>
        /// <param name="errors">The errors.</param>
        private void ValidateCompanyAndContactFieldUniqueness(IEnumerable<ICompanyImportData> companiesToImport, List<ICompanyImportData> validCompanies, List<ICompanyImportError> errors)
        {
            // IDs are grouped by their trimmed value, so "A1" and " A1 " count as duplicates.
            // Blank IDs are skipped because the required-field pass already reports them. Every
            // member of a duplicate group is removed, not only the later ones.
            var groupedCompanies = companiesToImport.Where(c => !string.IsNullOrWhiteSpace(c.CompanyID)).GroupBy(c => c.CompanyID.Trim()).Where(x => x.Count() > 1);
            foreach (var companyGroup in groupedCompanies)
            {
                // The detail lists the shared key followed by every company name in the group, for
                // example "A1 - Alpha, Alpha Ltd".
                errors.Add(new CompanyImportError(CompanyImportErrorType.Validation_CompanyCompanyIDDuplicatesBeingImported, null, companyGroup.Key + " - " + string.Join(", ", companyGroup.Select(c => c.CompanyName))));

                foreach (ICompanyImportData badCompany in companyGroup)
                {
                    validCompanies.Remove(badCompany);
                }
            }

            // The tuples hold the company ID, company name, contact ID and first name. Flattening
            // them lets contact IDs be compared across all companies in the batch, not only within
            // one company.
            List<Tuple<string, string, string, string>> allCompanyAndContactIds = new List<Tuple<string, string, string, string>>();
            foreach (ICompanyImportData company in companiesToImport)
            {
                if (company.Contacts != null)
                {
                    foreach (IContactImportData contact in company.Contacts)
                    {
                        allCompanyAndContactIds.Add(new Tuple<string, string, string, string>(company.CompanyID, company.CompanyName, contact.ContactID, contact.FirstName));
                    }
                }
            }

            // Contact IDs (Item3) are grouped by the same trimmed rule, with blanks skipped.
            var groupedContacts = allCompanyAndContactIds.Where(c => !string.IsNullOrWhiteSpace(c.Item3)).GroupBy(c => c.Item3.Trim()).Where(x => x.Count() > 1);
            foreach (var contactGroup in groupedContacts)
            {
                List<string> duplicateContacts = new List<string>();

                foreach (Tuple<string, string, string, string> companyContactInfo in contactGroup)
                {
                    // Each entry reads as "first name at company name (company ID)", so the single
                    // error names every holder of the duplicate.
                    duplicateContacts.Add(string.Format("{0} at {1} ({2})", companyContactInfo.Item4, companyContactInfo.Item2, companyContactInfo.Item1));

                    // Every company whose untrimmed ID equals the owning company's ID is removed.
                    // A duplicated contact ID therefore invalidates every company containing it,
                    // including a company that holds both copies. Example: contact C1 under
                    // companies A1 and B2 removes both.
                    foreach (ICompanyImportData badCompany in companiesToImport.Where(c => c.CompanyID == companyContactInfo.Item1))
                    {
                        validCompanies.Remove(badCompany);
                    }
                }

                // One error is added per duplicate contact ID, after all of its holders have been
                // collected.
                errors.Add(new CompanyImportError(CompanyImportErrorType.Validation_ContactContactIDDuplicatesBeingImported, null, contactGroup.Key + " - " + string.Join(", ", duplicateContacts)));
            }

            foreach (ICompanyImportData company in companiesToImport)
            {
                if (company.Contacts != null)
                {
                    // More than one contact flagged IsMainContact invalidates the company, and the
                    // error lists those contact IDs; zero or one is accepted. This gives
                    // CreateNewCompanyProfile at most one main contact per company.
                    if (company.Contacts.Count(c => c.IsMainContact) > 1)
                    {
                        errors.Add(new CompanyImportError(CompanyImportErrorType.Validation_CompanyTooManyMainContacts, null, company.CompanyName + " - " +
                            string.Join(", ", company.Contacts.Where(c => c.IsMainContact).Select(c => c.ContactID))));
                        validCompanies.Remove(company);
                    }
                }
            }

            // The stored-data checks run for every input company, including ones already removed.
            // That means one lookup for each non-blank company ID and each non-blank contact ID.
            foreach (ICompanyImportData company in companiesToImport)
            {
                if(!ValidateCompanyFieldUniqueness(company, errors))
                {
                    // remove from valid companies
                    validCompanies.Remove(company);
                }
            }
        }

        /// <summary>
        /// Validates the uniqueness of the company fields against the database.
        /// </summary>
        /// <param name="company">The company.</param>
        /// <param name="errors">The errors.</param>
        /// <returns></returns>
        private bool ValidateCompanyFieldUniqueness(ICompanyImportData company, List<ICompanyImportError> errors)
        {
            bool isValid = true;

            if(!string.IsNullOrWhiteSpace(company.CompanyID))
            {
                // A probe entity with an empty Guid carries only the trimmed company ID. The
                // custom function's result is cast to bool, and false records
                // Validation_CompanyCompanyIDAlreadyExists and marks the company invalid.
                CompanyProfile profileToCheckExistance = new CompanyProfile(Guid.Empty);
                profileToCheckExistance.CompanyId = company.CompanyID.Trim();
                if (!(bool)TransactionManager.DefaultInstance.ExecuteCustomFunction(CompanyProfileBC.CustomFunction.CheckCompanyProfileUnique, typeof(CompanyProfile), profileToCheckExistance))
                {
                    errors.Add(new CompanyImportError(CompanyImportErrorType.Validation_CompanyCompanyIDAlreadyExists, null, company.CompanyID + " - " + company.CompanyName));
                    isValid = false;
                }
            }

            // Contact IDs are checked against stored data too. A clash on any contact invalidates
            // the whole company.
            if (company.Contacts != null)
            {
                foreach (IContactImportData contact in company.Contacts)
                {
                    if(!ValidateContactFieldUniqueness(company, contact, errors))
                    {
                        isValid = false;
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Validates the uniqueness of the contact fields against the database.
        /// </summary>
        /// <param name="company">The company.</param>
        /// <param name="contact">The contact.</param>
        /// <param name="errors">The errors.</param>
        /// <returns></returns>
        private bool ValidateContactFieldUniqueness(ICompanyImportData company, IContactImportData contact, List<ICompanyImportError> errors)
        {
            bool isValid = true;

            if (!string.IsNullOrWhiteSpace(contact.ContactID))
            {
                Contact profileToCheckExistance = new Contact(Guid.Empty);
                // The probe has an empty CompanyProfileId and uses the trimmed contact ID as its
                // Alias. A false result from IsAliasUnique records
                // Validation_ContactContactIDAlreadyExists with the company name, contact ID and
                // first name.
                profileToCheckExistance.CompanyProfileId = Guid.Empty;
                profileToCheckExistance.Alias = contact.ContactID.Trim();
                if (!(bool)TransactionManager.DefaultInstance.ExecuteCustomFunction(ContactBC.CustomFunction.IsAliasUnique, typeof(Contact), profileToCheckExistance))
                {
                    errors.Add(new CompanyImportError(CompanyImportErrorType.Validation_ContactContactIDAlreadyExists, null, company.CompanyName + " - " + contact.ContactID + " - " + contact.FirstName));
                    isValid = false;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Validates the company field contents.
        /// </summary>
        /// <param name="configurationBlockIds">The configuration block ids.</param>
        /// <param name="company">The company.</param>
        /// <param name="errors">The errors.</param>
        /// <returns></returns>
        private bool ValidateCompanyFieldContents(IEnumerable<Guid> configurationBlockIds, ICompanyImportData company, List<ICompanyImportError> errors)
        {
            bool isValid = true;

            if(!string.IsNullOrWhiteSpace(company.CompanyID))
            {
                // Caret and backslash are refused in the company ID. The check runs on the raw
                // value, and the error detail shows the ID as supplied.
                if (company.CompanyID.Contains('^') || company.CompanyID.Contains('\\'))
                {
                    errors.Add(new CompanyImportError(CompanyImportErrorType.Validation_CompanyCompanyIDInvalidCharacters, null, company.CompanyID));
                    isValid = false;
                }
            }

            if (!string.IsNullOrWhiteSpace(company.CompanyName))
            {
                // The same two characters are refused in the company name.
                if (company.CompanyName.Contains('^') || company.CompanyName.Contains('\\'))
                {
                    errors.Add(new CompanyImportError(CompanyImportErrorType.Validation_CompanyCompanyNameInvalidCharacters, null, company.CompanyName));
                    isValid = false;
                }
            }

            // A tax-exempt company must have a tax ID, and a whitespace-only value counts as
            // missing. A company that is not exempt may leave the tax ID blank.
            if (string.IsNullOrWhiteSpace(company.TaxID) && company.IsTaxExempt)
            {
                errors.Add(new CompanyImportError(CompanyImportErrorType.Validation_CompanyIsTaxExemptWithNoTaxID, null, company.CompanyName));
                isValid = false;
            }

            if (company.Contacts != null)
            {
                foreach (IContactImportData contact in company.Contacts)
                {
                    if (!ValidateContactFieldContents(company, contact, errors))
                    {
                        isValid = false;
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Validates the contact field contents.
        /// </summary>
        /// <param name="company">The company.</param>
        /// <param name="contact">The contact.</param>
        /// <param name="errors">The errors.</param>
        /// <returns></returns>
        private bool ValidateContactFieldContents(ICompanyImportData company, IContactImportData contact, List<ICompanyImportError> errors)
        {
            bool isValid = true;

            return isValid;
        }
        #endregion

        #region Import

        /// <summary>
        /// Imports the company data.
        /// </summary>
        /// <param name="companiesToImport">The companies to import.</param>
        /// <param name="configurationBlockIds">The configuration block ids.</param>
        /// <param name="errors">The errors.</param>
        private void ImportCompanyData(IEnumerable<ICompanyImportData> companiesToImport, IEnumerable<Guid> configurationBlockIds, List<ICompanyImportError> errors)
        {
            // Holds the identifier of the company being saved, as "name (ID)", so the catch block
            // can name it. It is set before the save call, so an exception is reported against the
            // correct company.
            string importingCompanyIdentifier = string.Empty;

            // The nine selection lists are loaded once per import into fields.
            // CreateNewCompanyProfile, CreateNewContact and their lookups read those fields, so
            // the lists must be loaded before the first company is created.
            _companyTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.CompanyType, false);
            _companyAddressTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.CompanyAddress, false);
            _companyPhoneTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.CompanyPhoneNumber, false);
            _companyEmailTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.CompanyEmail, false);
            _creditStatuses = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.CreditStatus, false);
            _contactPhoneTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PersonPhoneNumber, false);
            _contactAddressTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PersonAddress, false);
            _contactEmailTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PersonEmail, false);
            _personTitles = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PersonTitle, false);

            // The default country is the first country flagged IsDefault. If none is flagged, it
            // is null, and every new address and phone number then gets a null Country.
            _defaultCountry = ManagerBCMapper.Instance.GetManagerBC<CountryManagerBC, Country>().GetList().Cast<Country>().Where(country => country.IsDefault).FirstOrDefault();

            // Each company is saved on its own. An exception from one is recorded as
            // Importing_ErrorSavingNewCompany with the exception attached, and the loop moves on
            // to the next company.
            foreach (ICompanyImportData companyToImport in companiesToImport)
            {
                try
                {
                    importingCompanyIdentifier = string.Format("{0} ({1})", companyToImport.CompanyName, companyToImport.CompanyID);

                    CreateNewCompanyProfile(companyToImport, configurationBlockIds, errors);
                }
                catch (Exception ex)
                {
                    errors.Add(new CompanyImportError(CompanyImportErrorType.Importing_ErrorSavingNewCompany, ex, importingCompanyIdentifier));
                }
            }
        }

        /// <summary>
        /// Creates a new company profile.
        /// </summary>
        /// <param name="companyToImport">The company to import.</param>
        /// <param name="configurationBlockIds">The configuration block ids.</param>
        /// <param name="errors">The errors.</param>
        private void CreateNewCompanyProfile(ICompanyImportData companyToImport, IEnumerable<Guid> configurationBlockIds, List<ICompanyImportError> errors)
        {
            // Main company data
            CompanyProfile newCompany = CompanyProfileManagerBC.CreateEntity();

            // Values are copied as given, without trimming, even though validation measured
            // trimmed lengths.
            newCompany.Name = companyToImport.CompanyName;
            newCompany.AlternateName = companyToImport.CompanyAlternateName;
            newCompany.UseAlternativeName = companyToImport.UseCompanyAlternateName;
            newCompany.CompanyId = companyToImport.CompanyID;
            newCompany.IsActive = companyToImport.IsActive;
            // Every imported company gets the Customer company type. First throws if that item is
            // missing from _companyTypes, and ImportCompanyData then records the exception for
            // this company.
            newCompany.Types.Add(_companyTypes.First(ct => ct.Id == SystemSelectionListItemIds.Customer));

            // Notes
            CompanyProfileNote defaultNote = newCompany.AddDefaultNote();
            // Plain-text notes are converted to flow-document XAML before they are stored. The
            // note type is set to the OrderNoteTypeSummary item from the system ids.
            defaultNote.Note = FlowDocumentXmlHandler.StringToFlowDocumentXaml(companyToImport.Notes);
            defaultNote.AddNoteToJob = companyToImport.AddNotesToJob;
            newCompany.NoteTypeId = SystemSelectionListItemIds.OrderNoteTypeSummary;

            // Website
            newCompany.URL = companyToImport.BusinessWebsiteAddress;

            // Addresses
            EntityCollection<PostalAddress> addresses = new EntityCollection<PostalAddress>();
            // The business address type is matched by id, then by name, then by substring. If none
            // of those match, the first company address type is used. This address is the default.
            if (companyToImport.BusinessAddress != null)
            {
                ApplicationSelectionListItem addressType = FindSelectionListItem(_companyAddressTypes, CompanyAddressType_BusinessId,
                    Administration.Resources.Resource.CompanyAddressType_Business) ?? _companyAddressTypes.FirstOrDefault();
                if (addressType != null)
                {
                    addresses.Add(CreateNewPostalAddress(companyToImport.BusinessAddress, newCompany.Id, PostalAddressType.CompanyProfile,
                        addressType, true));
                }
            }
            if (companyToImport.BillingAddress != null)
            {
                // The billing lookup has no first-item fallback. When no billing type matches, the
                // billing address is skipped without an error. It is never the default address.
                ApplicationSelectionListItem addressType = FindSelectionListItem(_companyAddressTypes, CompanyAddressType_BillingId,
                    Administration.Resources.Resource.CompanyAddressType_Billing);
                if (addressType != null)
                {
                    addresses.Add(CreateNewPostalAddress(companyToImport.BillingAddress, newCompany.Id, PostalAddressType.CompanyProfile,
                        addressType, false));
                }
            }
            // Both addresses are collected first and then set in one call, after passing through
            // PostalAddressBC.GetNonBlankPostalAddresses.
            CompanyProfileBC.SetPostalAddresses(newCompany, PostalAddressBC.GetNonBlankPostalAddresses(addresses));

            // Phone numbers
            EntityCollection<PhoneNumber> phoneNumbers = new EntityCollection<PhoneNumber>();
            if (companyToImport.BusinessPhoneNumber != null)
            {
                // The business phone tries the Business type, then Other, then the first company
                // phone type. It is marked as default.
                ApplicationSelectionListItem phoneType = FindSelectionListItem(_companyPhoneTypes, CompanyPhoneNumberType_BusinessId,
                    Administration.Resources.Resource.CompanyPhoneNumberType_Business) ??
                    FindSelectionListItem(_companyPhoneTypes, CompanyPhoneNumberType_OtherId, Administration.Resources.Resource.CompanyPhoneNumberType_Other) ??
                    _companyPhoneTypes.FirstOrDefault();
                if (phoneType != null)
                {
                    phoneNumbers.Add(CreateNewPhoneNumber(companyToImport.BusinessPhoneNumber, newCompany.Id, phoneType, true));
                }
            }
            if (companyToImport.BusinessFaxNumber != null)
            {
                // The fax lookup tries the business-fax name and then the fax name, with no
                // first-item fallback. If neither matches, the fax number is dropped.
                ApplicationSelectionListItem phoneType = FindSelectionListItem(_companyPhoneTypes, CompanyPhoneNumberType_BusinessFaxId,
                    Administration.Resources.Resource.CompanyPhoneNumberType_BusinessFax) ??
                    FindSelectionListItem(_companyPhoneTypes, CompanyPhoneNumberType_BusinessFaxId, Administration.Resources.Resource.CompanyPhoneNumberType_Fax);
                if (phoneType != null)
                {
                    // The fax becomes the default only when the non-blank helper finds no number
                    // collected before it. Example: a filled business phone gives the fax
                    // isDefault false; a null or blank business phone gives it isDefault true.
                    phoneNumbers.Add(CreateNewPhoneNumber(companyToImport.BusinessFaxNumber, newCompany.Id, phoneType,
                        !PhoneNumberBC.GetNonBlankPhoneNumbers(phoneNumbers).Any()));
                }
            }
            // Only the numbers returned by the non-blank helper are set on the company.
            CompanyProfileBC.SetPhoneNumbers(newCompany, PhoneNumberBC.GetNonBlankPhoneNumbers(phoneNumbers));

            // Email addresses
            EntityCollection<EmailAddress> emailAddresses = new EntityCollection<EmailAddress>();
            // An email entry is created only for a non-blank address. Its type falls back to the
            // first company email type, and it is the default.
            if (!string.IsNullOrWhiteSpace(companyToImport.BusinessEmailAddress))
            {
                ApplicationSelectionListItem emailType = FindSelectionListItem(_companyEmailTypes, CompanyEmailAddressType_BusinessId,
                    Administration.Resources.Resource.CompanyEmailAddressType_Business) ?? _companyEmailTypes.FirstOrDefault();

                if (emailType != null)
                {
                    emailAddresses.Add(CreateNewEmailAddress(companyToImport.BusinessEmailAddress, newCompany.Id, emailType, true));
                }
            }
            CompanyProfileBC.SetEmailAddresses(newCompany, EmailAddressBC.GetNonBlankEmailAddresses(emailAddresses));

            // Contacts
            Guid? mainContactId = null;
            // Each contact is built by CreateNewContact and attached with
            // AddContactToCompanyProfile. The id of the contact flagged as main is remembered and
            // written into every selected block below.
            if (companyToImport.Contacts != null)
            {
                ContactManagerBC contactManager = ContactManagerBC.Instance;

                foreach (IContactImportData contactToImport in companyToImport.Contacts)
                {
                    Contact newContact = CreateNewContact(newCompany, contactToImport);
                    if (contactToImport.IsMainContact)
                    {
                        mainContactId = newContact.Id;
                    }

                    contactManager.AddContactToCompanyProfile(newCompany, newContact);
                }
            }

            // Set up company profile configuration block relations
            CompanyProfileBlockRelationManagerBC companyProfileBlockRelationManager = CompanyProfileBlockRelationManagerBC.Instance;
            // These managers are fetched once before the block loop and reused for each selected
            // block.
            TaxRateGroupManagerBC taxRateGroupManager = TaxRateGroupManagerBC.Instance;
            RateGroupManagerBC rateGroupManager = RateGroupManagerBC.Instance;
            PaymentTermManagerBC paymentTermManager = PaymentTermManagerBC.Instance;

            // The loop walks the cached blocks, not configurationBlockIds, so blocks are processed
            // in cache order. Validation has already ensured that every supplied id appears in the
            // cache.
            foreach (IConfigurationBlock configurationBlock in _allConfigurationBlocks)
            {
                if (configurationBlockIds.Contains(configurationBlock.Id))
                {
                    IConfigurationBlock companyProfileConfigurationBlock = null;

                    // The relation list is built for the new company and the block's organization.
                    // The ref argument starts as null and receives the block whose relation is
                    // edited below.
                    List<CompanyProfileBlockRelation> companyProfileConfigurationBlockRelations =
                        companyProfileBlockRelationManager.PopulateCompanyProfileBlockRelations(newCompany, configurationBlock.Organization, true,
                        ApplicationModel.SyncManager, ref companyProfileConfigurationBlock);

                    // Set proper configuration block as active
                    foreach (CompanyProfileBlockRelation companyProfileConfigurationBlockRelation in companyProfileConfigurationBlockRelations)
                    {
                        // Each relation in the list is marked active exactly when its block id is
                        // among the selected ids, so blocks the caller did not choose stay
                        // inactive.
                        companyProfileConfigurationBlockRelation.IsActive = configurationBlockIds.Contains(companyProfileConfigurationBlockRelation.ConfigurationBlockId);
                    }

                    // First throws if no relation matches the block returned through the ref
                    // argument. That exception ends this company's save and is recorded by
                    // ImportCompanyData.
                    CompanyProfileBlockRelation relation = companyProfileConfigurationBlockRelations.First(cpbr => cpbr.ConfigurationBlockId == companyProfileConfigurationBlock.Id);
                    CompanyProfileBlockDetails configurationBlockDetails = relation.CompanyProfileBlockDetails;

                    // Markup, discount and tax groups and payment terms are looked up for each
                    // block's organization, so the same name can resolve to a different item in
                    // each block.
                    ICollectionView markupGroups = rateGroupManager.GetActiveMarkupGroupsWithBlankItem(relation.ConfigurationBlock.Organization);
                    ICollectionView discountGroups = rateGroupManager.GetActiveDiscountGroupsWithBlankItem(relation.ConfigurationBlock.Organization);
                    ICollectionView taxRateGroups = taxRateGroupManager.GetActiveTaxRateGroupsWithBlankItem(relation.ConfigurationBlock.Organization);
                    IEnumerable<PaymentTerm> paymentTerms = paymentTermManager.GetActivePaymentTermsByBlock(relation.ConfigurationBlock as ConfigurationBlock);

                    // Rate groups
                    foreach (RateGroup markupGroup in markupGroups)
                    {
                        // Names are compared case-insensitively and the first match wins. If
                        // nothing matches, the detail keeps the group it already had. Discount and
                        // tax groups follow the same rule.
                        if (string.Compare(markupGroup.Name, companyToImport.MarkupRateGroupName, true) == 0)
                        {
                            configurationBlockDetails.MarkupGroup = markupGroup;
                            break;
                        }
                    }

                    foreach (RateGroup discountGroup in discountGroups)
                    {
                        if (string.Compare(discountGroup.Name, companyToImport.DiscountRateGroupName, true) == 0)
                        {
                            configurationBlockDetails.DiscountGroup = discountGroup;
                            break;
                        }
                    }

                    foreach (TaxRateGroup taxRateGroup in taxRateGroups)
                    {
                        if (string.Compare(taxRateGroup.Name, companyToImport.TaxRateGroupName, true) == 0)
                        {
                            configurationBlockDetails.TaxGroup = taxRateGroup;
                            break;
                        }
                    }

                    // Tax ID
                    configurationBlockDetails.TaxId = companyToImport.TaxID;

                    // Tax exempt
                    configurationBlockDetails.TaxExempt = companyToImport.IsTaxExempt;

                    // Tax on delivery
                    configurationBlockDetails.HasTaxOnDelivery = companyToImport.TaxOnDelivery;

                    // AccountingSystemId
                    configurationBlockDetails.AccountingSystemId = companyToImport.AccountingSystemID;

                    // CreditStatus
                    switch (companyToImport.CreditStatus)
                    {
                        // Only the three listed statuses assign a value; any other enum value
                        // leaves CreditStatus unchanged. FirstOrDefault yields null if the
                        // matching system status item is absent from _creditStatuses.
                        case CompanyImportCompanyCreditStatus.Good:
                            configurationBlockDetails.CreditStatus = _creditStatuses.FirstOrDefault(cs => cs.Id == SystemSelectionListItemIds.CreditStatusGood);
                            break;
                        case CompanyImportCompanyCreditStatus.Restricted:
                            configurationBlockDetails.CreditStatus = _creditStatuses.FirstOrDefault(cs => cs.Id == SystemSelectionListItemIds.CreditStatusRestricted);
                            break;
                        case CompanyImportCompanyCreditStatus.Stopped:
                            configurationBlockDetails.CreditStatus = _creditStatuses.FirstOrDefault(cs => cs.Id == SystemSelectionListItemIds.CreditStatusStopped);
                            break;
                    }

                    // CreditLimit
                    configurationBlockDetails.CreditLimit = companyToImport.CreditLimit;

                    // PaymentTermsText & PaymentTermId
                    PaymentTerm paymentTermToSet = paymentTerms.FirstOrDefault(pt => string.Compare(pt.Description, companyToImport.PaymentTerms, true) == 0);
                    // Payment terms are first matched by description, ignoring case. When that
                    // fails and text was supplied, a second attempt matches by number of days.
                    if (paymentTermToSet == null && companyToImport.PaymentTerms != null)
                    {
                        // Special check for days to pay
                        int numberOfDays;
                        // Example: "30 Days" lowercases to "30 days". Removing "days" and trimming
                        // leaves "30", which parses to 30 and selects the first term whose
                        // DaysForPayment is 30. "Net 30 days" leaves "net 30", which does not
                        // parse, so no term is found.
                        if (companyToImport.PaymentTerms.ToLower().Contains("days") &&
                            int.TryParse(companyToImport.PaymentTerms.ToLower().Replace("days", "").Trim(), out numberOfDays))
                        {
                            paymentTermToSet = paymentTerms.FirstOrDefault(pt => pt.DaysForPayment != null && pt.DaysForPayment == numberOfDays);
                        }
                    }

                    // A matched term stores both its id and its own description, replacing the
                    // imported text.
                    if (paymentTermToSet != null)
                    {
                        configurationBlockDetails.PaymentTermId = paymentTermToSet.Id;
                        configurationBlockDetails.PaymentTermText = paymentTermToSet.Description;
                    }
                    else if (!ApplicationModel.SystemSetting.IsTermsOfPaymentList)
                    {
                        // With no match and IsTermsOfPaymentList false, the imported text is
                        // stored as free text with no id. When that setting is true, neither value
                        // is assigned and the unmatched text is not stored.
                        configurationBlockDetails.PaymentTermId = null;
                        configurationBlockDetails.PaymentTermText = companyToImport.PaymentTerms;
                    }

                    // Main contact
                    configurationBlockDetails.MainContactId = mainContactId;

                    // Commit changes
                    IList<BrokenRule> rulesBroken = companyProfileBlockRelationManager.UpdateCompanyProfileChanges(newCompany,
                        companyProfileConfigurationBlockRelations, relation);
                    // Any non-null result, even an empty list, ends the block loop for this
                    // company. Each broken rule becomes an Importing_ErrorCreatingNewCompany error
                    // with the company name, ID and rule message. ImportCompanies then sees the
                    // raised error count and returns false.
                    if (rulesBroken != null)
                    {
                        // Add errors
                        foreach (BrokenRule rule in rulesBroken)
                        {
                            errors.Add(new CompanyImportError(CompanyImportErrorType.Importing_ErrorCreatingNewCompany, rule.Exception,
                                string.Format("{0} ({1}) - {2}", newCompany.Name, newCompany.CompanyId, rule.ErrorMessage)));
                        }

                        // Don't bother trying other configuration blocks.  The main rules are broken and the entity hasn't been updated in the session.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Finds a selection list item in a list based on a guid or name to check.
        /// </summary>
        /// <param name="selectionListItems">The selection list items.</param>
        /// <param name="itemIdToFind">The item id to find.</param>
        /// <param name="itemNameToFind">The item name to find.</param>
        /// <returns></returns>
        private ApplicationSelectionListItem FindSelectionListItem(IEnumerable<ApplicationSelectionListItem> selectionListItems,
            Guid itemIdToFind, string itemNameToFind)
        {
            // Try Guid first
            ApplicationSelectionListItem typeToReturn = selectionListItems.FirstOrDefault(a => a.Id == itemIdToFind);

            // The lookup has three steps, in order of strictness: exact Id, then whole Value text
            // ignoring case, then substring. Each step runs only if the previous one found
            // nothing.
            if (typeToReturn == null)
            {
                // Then try exact value text comparison
                typeToReturn = selectionListItems.FirstOrDefault(a => string.Compare(a.Value, itemNameToFind, StringComparison.InvariantCultureIgnoreCase) == 0);
            }

            // The first item containing the text wins. Example: searching "Business" in a list
            // holding only "Main Business" fails the first two steps and matches here. If
            // "Business Fax" came earlier in the list, it would match first.
            if (typeToReturn == null)
            {
                // Then look for the item name in the value text (to allow for facility names)
                typeToReturn = selectionListItems.FirstOrDefault(a => a.Value.IndexOf(itemNameToFind, StringComparison.InvariantCultureIgnoreCase) >= 0);
            }

            return typeToReturn;
        }

        /// <summary>
        /// Creates the new postal address.
        /// </summary>
        /// <param name="postalAddress">The postal address.</param>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="ownerType">Type of the owner.</param>
        /// <param name="addressType">Type of the address.</param>
        /// <param name="isDefault">if set to <c>true</c> [is default].</param>
        /// <returns></returns>
        private PostalAddress CreateNewPostalAddress(IAddressImportData postalAddress, Guid ownerId, PostalAddressType ownerType,
            ApplicationSelectionListItem addressType, bool isDefault)
        {
            // The five address parts are copied as given, with the default country, owner and
            // default flag. PostalAddressHelper then builds the display text from these members,
            // so it has to run after all of them are set.
            PostalAddress newPostalAddress = new PostalAddress()
            {
                AddressType = addressType,
                Street = postalAddress.Street1,
                Street2 = postalAddress.Street2,
                City = postalAddress.City,
                State = postalAddress.State,
                PostalCode = postalAddress.PostalCode,
                Country = _defaultCountry,
                OwnerId = ownerId,
                OwnerType = ownerType,
                IsDefault = isDefault,
            };

            PostalAddressHelper.FormatPostalAddressDisplay(newPostalAddress);

            return newPostalAddress;
        }

        /// <summary>
        /// Creates the new phone number.
        /// </summary>
        /// <param name="phoneNumber">The phone number.</param>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="phoneType">Type of the phone.</param>
        /// <param name="isDefault">if set to <c>true</c> [is default].</param>
        /// <returns></returns>
        private PhoneNumber CreateNewPhoneNumber(IPhoneNumberImportData phoneNumber, Guid ownerId,
            ApplicationSelectionListItem phoneType, bool isDefault)
        {
            // IsDisplayed is always true. The number comes from the import's PhoneNumber member,
            // and the display text is formatted once all members are set.
            PhoneNumber newPhoneNumber = new PhoneNumber()
            {
                PhoneType = phoneType,
                AreaCode = phoneNumber.AreaCode,
                Number = phoneNumber.PhoneNumber,
                Extension = phoneNumber.Extension,
                Country = _defaultCountry,
                OwnerId = ownerId,
                IsDisplayed = true,
                IsDefault = isDefault,
            };

            PhoneNumberHelper.FormatPhoneNumberDisplay(newPhoneNumber);

            return newPhoneNumber;
        }

        /// <summary>
        /// Creates the new email address.
        /// </summary>
        /// <param name="emailAddress">The email address.</param>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="emailType">Type of the email.</param>
        /// <param name="isDefault">if set to <c>true</c> [is default].</param>
        /// <returns></returns>
        private EmailAddress CreateNewEmailAddress(string emailAddress, Guid ownerId,
            ApplicationSelectionListItem emailType, bool isDefault)
        {
            // Description is always empty, and the email text is stored as given, without
            // trimming.
            return new EmailAddress()
            {
                EmailType = emailType,
                Description = string.Empty,
                Email = emailAddress,
                OwnerId = ownerId,
                IsDefault = isDefault
            };
        }

        /// <summary>
        /// Creates the new contact.
        /// </summary>
        /// <param name="newCompany">The new company.</param>
        /// <param name="contactToImport">The contact to import.</param>
        /// <returns></returns>
        private Contact CreateNewContact(CompanyProfile newCompany, IContactImportData contactToImport)
        {
            // The contact is created from the new company. Its Id becomes the owner of the phone
            // numbers, addresses and email created below.
            Contact primaryContact = ContactBC.CreateContactWithCompanyProfile(newCompany);

            // Title
            if (!string.IsNullOrWhiteSpace(contactToImport.Title))
            {
                // The title is matched case-insensitively on the trimmed text. If both match
                // attempts fail, Title ends up null, and the contact is still created.
                string titleToCheck = contactToImport.Title.Trim();
                ApplicationSelectionListItem titleToUse = _personTitles.FirstOrDefault(pt => string.Compare(pt.Value, titleToCheck, true) == 0);
                if (titleToUse == null)
                {
                    // 2nd step, removed all punctuation
                    string charsToExclude = @"[\.,\-_/\(\)']";
                    // The second attempt strips periods, commas, hyphens, underscores, slashes,
                    // parentheses and apostrophes from both sides before comparing. Example: "Dr"
                    // fails the exact match against a stored "Dr.", but both become "Dr" here and
                    // match.
                    titleToCheck = Regex.Replace(titleToCheck, charsToExclude, string.Empty);
                    titleToUse = _personTitles.FirstOrDefault(pt => string.Compare(Regex.Replace(pt.Value, charsToExclude, string.Empty), titleToCheck, true) == 0);
                }

                primaryContact.Title = titleToUse;
            }

            // First name
            primaryContact.FirstName = contactToImport.FirstName;

            // Middle name
            primaryContact.MiddleName = contactToImport.MiddleName;

            // Last name
            primaryContact.LastName = contactToImport.LastName;

            // Suffix
            primaryContact.Suffix = contactToImport.Suffix;

            // ContactId is Alias in database
            primaryContact.Alias = contactToImport.ContactID;

            // Job title
            primaryContact.JobTitle = contactToImport.JobTitle;

            // Active
            primaryContact.IsActive = contactToImport.IsActive;

            // Notes
            primaryContact.Note = FlowDocumentXmlHandler.StringToFlowDocumentXaml(contactToImport.Notes);
            // Contact notes are converted to flow-document XAML in the same way as company notes.
            primaryContact.AddNotesToJob = contactToImport.AddNotesToJob;

            // Phone numbers
            EntityCollection<PhoneNumber> phoneNumbers = new EntityCollection<PhoneNumber>();
            if (contactToImport.PhoneNumber != null)
            {
                // The business phone falls back to the first contact phone type and is always the
                // default.
                ApplicationSelectionListItem phoneType = FindSelectionListItem(_contactPhoneTypes, ContactPhoneNumberType_BusinessId,
                    Administration.Resources.Resource.ContactPhoneNumberType_Business) ?? _contactPhoneTypes.FirstOrDefault();
                if (phoneType != null)
                {
                    phoneNumbers.Add(CreateNewPhoneNumber(contactToImport.PhoneNumber, primaryContact.Id, phoneType, true));
                }
            }
            if (contactToImport.FaxNumber != null)
            {
                ApplicationSelectionListItem phoneType = FindSelectionListItem(_contactPhoneTypes, ContactPhoneNumberType_BusinessFaxId,
                    Administration.Resources.Resource.ContactPhoneNumberType_BusinessFax) ??
                    FindSelectionListItem(_contactPhoneTypes, ContactPhoneNumberType_BusinessFaxId, Administration.Resources.Resource.ContactPhoneNumberType_Fax);
                if (phoneType != null)
                {
                    // The fax is the default only when the non-blank helper finds no number
                    // collected before it, as for company fax numbers.
                    phoneNumbers.Add(CreateNewPhoneNumber(contactToImport.FaxNumber, primaryContact.Id, phoneType,
                        !PhoneNumberBC.GetNonBlankPhoneNumbers(phoneNumbers).Any()));
                }
            }
            if (contactToImport.OtherPhoneNumber != null)
            {
                // The other phone has no first-item fallback. It becomes the default only when
                // neither the business phone nor the fax was collected as non-blank.
                ApplicationSelectionListItem phoneType = FindSelectionListItem(_contactPhoneTypes, ContactPhoneNumberType_OtherId,
                    Administration.Resources.Resource.ContactPhoneNumberType_Other);
                if (phoneType != null)
                {
                    phoneNumbers.Add(CreateNewPhoneNumber(contactToImport.OtherPhoneNumber, primaryContact.Id, phoneType,
                        !PhoneNumberBC.GetNonBlankPhoneNumbers(phoneNumbers).Any()));
                }
            }
            // Only the numbers returned by the non-blank helper are set on the contact.
            ContactBC.SetPhoneNumbers(primaryContact, PhoneNumberBC.GetNonBlankPhoneNumbers(phoneNumbers));

            // Addresses
            EntityCollection<PostalAddress> addresses = new EntityCollection<PostalAddress>();
            if (contactToImport.BusinessAddress != null)
            {
                // The contact address type falls back to the first contact address type, and the
                // address is the default.
                ApplicationSelectionListItem addressType = FindSelectionListItem(_contactAddressTypes, ContactAddressType_BusinessId,
                    Administration.Resources.Resource.ContactAddressType_Business) ?? _contactAddressTypes.FirstOrDefault();
                if (addressType != null)
                {
                    addresses.Add(CreateNewPostalAddress(contactToImport.BusinessAddress, primaryContact.Id, PostalAddressType.Contact,
                        addressType, true));
                }
            }
            ContactBC.SetPostalAddresses(primaryContact, PostalAddressBC.GetNonBlankPostalAddresses(addresses));

            // Email addresses
            EntityCollection<EmailAddress> emailAddresses = new EntityCollection<EmailAddress>();
            if (!string.IsNullOrWhiteSpace(contactToImport.BusinessEmailAddress))
            {
                // An email entry is created only for a non-blank address. Its type falls back to
                // the first contact email type.
                ApplicationSelectionListItem emailType = FindSelectionListItem(_contactEmailTypes, ContactEmailAddressType_BusinessId,
                    Administration.Resources.Resource.ContactEmailAddressType_Business) ?? _contactEmailTypes.FirstOrDefault();

                if (emailType != null)
                {
                    emailAddresses.Add(CreateNewEmailAddress(contactToImport.BusinessEmailAddress, primaryContact.Id, emailType, true));
                }
            }
            ContactBC.SetEmailAddresses(primaryContact, EmailAddressBC.GetNonBlankEmailAddresses(emailAddresses));

            // The caller records this contact's Id when it is flagged as main, then attaches the
            // contact to the company.
            return primaryContact;
        }

        #endregion

        #endregion
    }
}
