/*
 * Validates an incoming company profile record and then creates or updates the stored profile, its
 * contacts, business address, phone, fax, email, types and configuration-block details. Control
 * runs through a long chain of checks: login, required ids, existence, lock, configuration block,
 * name, email, company id uniqueness, types and contacts. Each failed check returns an error list
 * at once, before anything is saved. After that it loads or creates the profile, removes contacts
 * the input no longer lists, copies the fields over, and saves through
 * UpdateCompanyProfileChanges, turning broken rules into errors. The input object is changed along
 * the way: contact ids are cleared for new profiles, aliases are filled in, and Id and CompanyId
 * are written back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.CommonFunctions;
using LormeNix.Administration.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Administration.Resources;
using LormeNix.Admin.UI.Rules;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.ContactInformation;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Files;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.FacilityData;
using LormeNix.ManagementApp.Interfaces.JobCreation;

namespace LormeNix.Management.Integration.JobCreation
{
    public sealed partial class ManagementJobIntegrationAPI
    {
        /// <summary>
        /// Returns an empty list on success. Every validation failure returns early with its own
        /// error list; the final `results` list holds only the broken rules reported by the last
        /// save.
        /// </summary>
        public IEnumerable<Result> CreateOrUpdateCompanyProfile(CompanyProfileData companyData)
        {
            // Logs the raw input before any check runs, so a null or invalid request is logged
            // too.
            ResultHelper.WriteSuiteLoggerInfo(companyData);

            // Nothing is added to this list until the broken-rule loop at the end.
            var results = new List<Result>();

            //Check that the User is logged in to the database first
            if (!IsLoginSuccessful())
            {
                // Runs before any input check, so an unauthenticated call gets this error even
                // when the input is null.
                return ResultHelper.CreateErrorMessageList(Resource.CreateJobPrototype_Error_ValidateUser);
            }

            //Validations
            if (companyData == null)
            {
                return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_RequiredField, "CreateOrUpdateCompanyProfile", "CompanyProfileData"));
            }
            if (companyData.CompanyConfigurationBlock == null)
            {
                return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_RequiredField, "CreateOrUpdateCompanyProfile", "CompanyConfigurationBlock"));
            }
            if (companyData.CompanyConfigurationBlock.Id == Guid.Empty)
            {
                return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_RequiredIdField, "CreateOrUpdateCompanyProfile", "CompanyConfigurationBlock"));
            }
            // A non-empty Id means "update" and must resolve to a stored profile. Guid.Empty means
            // "create" and skips this lookup.
            if (companyData.Id != Guid.Empty && ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>().Get(companyData.Id) == null)
            {
                return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_InvalidIdValue, "CreateOrUpdateCompanyProfile", "CompanyProfileData", companyData.Id));
            }

            //Check that the company profile is not locked
            if (companyData.Id != Guid.Empty)
            {
                // Only existing profiles can be locked. The error names the stored CompanyId from
                // the input and the login that owns the lock.
                var entityLock = LockHelper.GetEntityLock(new[] { companyData.Id });
                if (entityLock != null)
                {
                    return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_CompanyLocked, companyData.CompanyId, entityLock.LockOwnerLoginName));
                }
            }

            //Validate Company profile configuration block
            var configBlock = ConfigurationBlockManagerBC.Instance.GetListOfConfigurationBlocksInHierarchy<CompanyConfigurationBlockElement>(_operatingCompanyProvider.GetOperatingCompany()).FirstOrDefault(b => b.Id == companyData.CompanyConfigurationBlock.Id);
            // The block must be one of the blocks in the operating company's hierarchy, not just
            // any block with this Id. Its Organization is used later to build the block relations.
            if (configBlock == null)
            {
                return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_InvalidIdValue, "CreateOrUpdateCompanyProfile", "CompanyConfigurationBlock", companyData.CompanyConfigurationBlock.Id));
            }

            // One rule instance is shared by the Name and CompanyId checks.
            var excludedCharacterValidationRule = new ExcludedCharactersRule();

            //Required field - Name
            if (String.IsNullOrWhiteSpace(companyData.Name))
            {
                return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_RequiredField, "CreateOrUpdateCompanyProfile", "Name", companyData.Name));
            }

            //Validate excluded characters
            if (!excludedCharacterValidationRule.DoValidate(companyData.Name, CultureInfo.InvariantCulture).IsValid)
            {
                // Checked with the invariant culture, so the outcome does not depend on the
                // server's culture settings.
                return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_InvalidValue, "CreateOrUpdateCompanyProfile", "CompanyProfileData", "Name", companyData.Name));
            }

            //Validate business email address if it exists
            if (!String.IsNullOrWhiteSpace(companyData.BusinessEmailAddress))
            {
                // ValidateEmailAddress returns null when the address is valid. Otherwise its
                // single Result is returned alone.
                var result = ValidateEmailAddress(companyData.BusinessEmailAddress, "CreateOrUpdateCompanyProfile", "CompanyProfileData", "BusinessEmailAddress");
                if (result != null)
                {
                    return new List<Result> { result };
                }
            }

            // A Guid.Empty Id is the only marker of a new profile used by the rest of the method.
            bool isNewCompanyProfile = companyData.Id == Guid.Empty;
            if (!isNewCompanyProfile)
            {
                //Required field - Do not generate company Id on edit.
                if (String.IsNullOrWhiteSpace(companyData.CompanyId))
                {
                    // On edit the caller must send the CompanyId. The generation branch below runs
                    // only for new profiles.
                    return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_RequiredField, "CreateOrUpdateCompanyProfile", "CompanyId"));
                }

                //Validate excluded characters
                if (!excludedCharacterValidationRule.DoValidate(companyData.CompanyId, CultureInfo.InvariantCulture).IsValid)
                {
                    return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_InvalidValue, "CreateOrUpdateCompanyProfile", "CompanyProfileData", "CompanyId", companyData.CompanyId));
                }
            }

            // This object carries only the profile Id and the chosen CompanyId. It is the argument
            // to the uniqueness check and the source of the final CompanyId, and is not saved
            // itself.
            var companyId = new CompanyProfile(companyData.Id);

            if (isNewCompanyProfile)
            {
                if (String.IsNullOrWhiteSpace(companyData.CompanyId))
                {
                    // generate default company id
                    var companyIdNumberExtension = TransactionManager.DefaultInstance.ExecuteCustomFunction<int, CompanyProfile>(CompanyProfileBC.CustomFunction.GenerateNewCompanyId, null);
                    // For example, if the name is "Acme" and GenerateNewCompanyId returns 17, the
                    // id becomes "Acme17". Characters that are not valid in file names are
                    // replaced by '-' first.
                    var companyIdName = FileHelper.ReplaceInvalidFileNameChars(companyData.Name, '-');

                    companyId.CompanyId = companyIdName + companyIdNumberExtension.ToString();
                }
                else
                {
                    // A supplied id is trimmed and passed through StandardizeString(50); the edit
                    // branch below does the same.
                    companyId.CompanyId = companyData.CompanyId.Trim().StandardizeString(50);
                }

                // Important: Ignore IDs of all contacts in contact list for new company profiles! Deliberately say all IDs are Guid.Empty!
                if (companyData.Contacts != null)
                {
                    foreach (var contactData in companyData.Contacts)
                    {
                        if (contactData != null)
                        {
                            // Clearing the ids makes every contact of a new profile be handled as
                            // a new contact. It then skips the existence check, may get a
                            // generated alias, and is created rather than matched.
                            contactData.Id = Guid.Empty;
                        }
                    }
                }
            }
            else
            {
                companyId.CompanyId = companyData.CompanyId.Trim().StandardizeString(50);
            }

            // On failure, a new profile's message uses the CompanyId from the input. An edited
            // profile's message uses the standardized id and the profile Id.
            if (!(bool)TransactionManager.DefaultInstance.ExecuteCustomFunction(CompanyProfileBC.CustomFunction.CheckCompanyProfileUnique, typeof(CompanyProfile), companyId))
            {
                var errorMessage = string.Format(Resource.CreateJobPrototype_Error_CompanyIdUnique, companyData.CompanyId);
                if (!isNewCompanyProfile)
                {
                    errorMessage = string.Format(Resource.CreateJobPrototype_Error_CompanyIdInOtherCompany, companyId.CompanyId, companyId.Id);
                }

                return ResultHelper.CreateErrorMessageList(errorMessage);
            }

            // Loaded even when no types are supplied, because this list also provides the Customer
            // type for new profiles and the replacement types later.
            var companyProfileTypes = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.CompanyType);
            if (companyData.CompanyProfileTypes != null && companyData.CompanyProfileTypes.Any())
            {
                foreach (var type in companyData.CompanyProfileTypes)
                {
                    // Each supplied type needs a non-empty Id that exists in the CompanyType list.
                    // The first bad one ends the call.
                    if (type.Id == Guid.Empty || !companyProfileTypes.Any(t => t.Id == type.Id))
                    {
                        return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_InvalidIdValue, "CreateOrUpdateCompanyProfile", "CompanyType", type.Id));
                    }
                }
            }

            // Validate contact entities
            var existingContactAliases = new List<string>();
            if (companyData.Contacts != null)
            {
                // Title items are loaded only when there are contacts to check.
                var companyContactTitleTypes = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PersonTitle);
                foreach (var contactData in companyData.Contacts)
                {
                    // Null entries are skipped when ids are cleared above, but here any null
                    // contact is an error.
                    if (contactData == null)
                    {
                        return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_RequiredField, "CreateOrUpdateCompanyProfile", "ContactData"));
                    }

                    //Required fields - FirstName
                    if (String.IsNullOrWhiteSpace(contactData.FirstName))
                    {
                        return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_RequiredField, "CreateOrUpdateCompanyProfile", "FirstName"));
                    }

                    //Validate business email address if it exists
                    if (!string.IsNullOrWhiteSpace(contactData.BusinessEmailAddress))
                    {
                        var result = ValidateEmailAddress(contactData.BusinessEmailAddress, "CreateOrUpdateCompanyProfile", "ContactData", "BusinessEmailAddress");
                        if (result != null)
                        {
                            return new List<Result> { result };
                        }
                    }

                    // Runs only on edit. On a new profile every contact Id is already Guid.Empty.
                    if (!isNewCompanyProfile && contactData.Id != Guid.Empty)
                    {
                        //Validate that contact does exist and is associated with that company profile
                        var contact = ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC, Contact>().Get(contactData.Id);
                        if (contact == null || contact.CompanyProfileId != companyData.Id)
                        {
                            return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_InvalidIdValue, "CreateOrUpdateCompanyProfile", "ContactData", contactData.Id));
                        }

                        // If no alias has been provided then set it to the existing one, otherwise user aliases will be removed.
                        if (String.IsNullOrWhiteSpace(contactData.Alias))
                        {
                            contactData.Alias = contact.Alias;
                        }
                    }

                    // TitleId is optional, but a value that is set must be in the PersonTitle
                    // list.
                    if (contactData.TitleId.HasValue && !companyContactTitleTypes.Any(t => t.Id == contactData.TitleId))
                    {
                        return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_InvalidValue, "CreateOrUpdateCompanyProfile", "ContactData", "TitleId", contactData.TitleId));
                    }

                    // A throwaway entity used only for the alias checks. A new contact with a
                    // blank alias gets GenerateAlias, with the same list passed on every
                    // iteration. Otherwise the supplied or kept alias is trimmed and passed
                    // through StandardizeString(8).
                    var contact2 = new Contact(contactData.Id)
                    {
                        CompanyProfileId = Guid.Empty,
                        Alias = contactData.Id == Guid.Empty && string.IsNullOrWhiteSpace(contactData.Alias) ? GenerateAlias(existingContactAliases, contactData) : contactData.Alias.Trim().StandardizeString(8),
                    };

                    // The alias must not already belong to an employee, and must not belong to
                    // another contact (the next check).
                    if (!(bool)TransactionManager.DefaultInstance.ExecuteCustomFunction(EmployeeBC.CustomFunction.CheckEmployeeUnique, typeof(Employee), contact2.Alias, null))
                    {
                        return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_ContactAliasInOtherEmployee, contact2.Alias));
                    }

                    if (!(bool)TransactionManager.DefaultInstance.ExecuteCustomFunction(ContactBC.CustomFunction.IsAliasUnique, typeof(Contact), contact2))
                    {
                        var errorMessage = string.Format(Resource.CreateJobPrototype_Error_ContactAliasUnique, contact2.Alias);
                        if (contactData.Id != Guid.Empty)
                        {
                            errorMessage = string.Format(Resource.CreateJobPrototype_Error_ContactAliasInOtherContact, contact2.Alias, contactData.Id);
                        }

                        return ResultHelper.CreateErrorMessageList(errorMessage);
                    }

                    // Writes the final alias back so CreateOrUpdateContact later stores the
                    // checked value.
                    contactData.Alias = contact2.Alias;
                }
            }

            var companyAddressTypes = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.CompanyAddress);
            var companyPhoneNumberTypes = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.CompanyPhoneNumber);
            var companyEmailAddressTypes = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.CompanyEmail);
            // Holds the first Country flagged as default, or null when there is none. It is passed
            // to the address and phone builders.
            var countryListItems = ManagerBCMapper.Instance.GetManagerBC<CountryManagerBC, Country>().GetList().Cast<Country>().Where(country => country.IsDefault).FirstOrDefault();
            var contactManagerBC = ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC, Contact>();

            var originalCompanyProfile = (CompanyProfile)null;

            if (isNewCompanyProfile)
            {
                // A new profile starts with the Customer type and the summary note type. First
                // requires Customer to be present among the CompanyType items.
                originalCompanyProfile = CompanyProfileManagerBC.CreateEntity();
                originalCompanyProfile.Types.Add(companyProfileTypes.First(ct => ct.Id == SystemSelectionListItemIds.Customer));
                originalCompanyProfile.NoteTypeId = SystemSelectionListItemIds.OrderNoteTypeSummary;

                // Written back so the caller and the later contact updates see the new profile's
                // Id.
                companyData.Id = originalCompanyProfile.Id;
            }
            else
            {
                originalCompanyProfile = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>().GetFullyRealizedCompanyProfile(companyData.Id);
                if (originalCompanyProfile == null)
                {
                    return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_InvalidIdValue, "CreateOrUpdateCompanyProfile", "CompanyProfileData", companyData.Id));
                }

                // The edit path works on a clone of the fully realized profile rather than the
                // instance the manager returned.
                originalCompanyProfile = (CompanyProfile)originalCompanyProfile.Clone();
            }

            var companyProfileBlockRelationManagerBC = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileBlockRelationManagerBC, CompanyProfileBlockRelation>();
            var companyProfileConfigurationBlock = (IConfigurationBlock)null;
            // Fills the block relations for this profile and organization, and sets
            // companyProfileConfigurationBlock through the ref argument. The next line picks the
            // relation for that block and requires one to exist.
            var companyProfileBlockRelations = companyProfileBlockRelationManagerBC.PopulateCompanyProfileBlockRelations(originalCompanyProfile, configBlock.Organization, isNewCompanyProfile, _syncManager,
                ref companyProfileConfigurationBlock);
            var cpbr = companyProfileBlockRelations.First(cpbr1 => cpbr1.ConfigurationBlockId == companyProfileConfigurationBlock.Id);

            var companyProfile = originalCompanyProfile;

            if (!isNewCompanyProfile)
            {
                // Refreshed against the chosen relation before its contacts are read, and
                // refreshed again after removals are saved.
                RefreshCompanyProfile(originalCompanyProfile, cpbr);

                var contactsToRemove = new List<Contact>();
                var contacts = companyProfile.GetContacts();
                // A null contact list on edit removes every existing contact. An empty list has
                // the same effect through the loop below.
                if (companyData.Contacts == null)
                {
                    contactsToRemove.AddRange(contacts);
                }
                else
                {
                    foreach (var contactData in companyData.Contacts)
                    {
                        // Contact ids must also belong to the profile's current contact list, not
                        // just to any stored contact of this profile.
                        if (contactData.Id != Guid.Empty && !contacts.Any(c => c.Id == contactData.Id))
                        {
                            return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_InvalidIdValue, "CreateOrUpdateCompanyProfile", "ContactData", contactData.Id));
                        }
                    }

                    foreach (var contact in contacts)
                    {
                        // Any existing contact whose Id is not in the input is marked for removal.
                        if (!companyData.Contacts.Any(c => c.Id == contact.Id))
                        {
                            contactsToRemove.Add(contact);
                        }
                    }
                }

                if (contactsToRemove.Any())
                {
                    foreach (var contact in contactsToRemove)
                    {
                        // Each removal is validated first. The first failing contact ends the call
                        // with its name, alias and first error.
                        var validationResult = contactManagerBC.ValidateDeletionOfContact(contact);
                        if (validationResult.Any())
                        {
                            return ResultHelper.CreateErrorMessageList(string.Format("{0} ({1}) - {2}", contact.FullName, contact.Alias, validationResult.First().ErrorMessage));
                        }

                        contactManagerBC.RemoveContactFromCompanyProfile(originalCompanyProfile, contact);
                    }

                    // Removals are saved through the block relations before any field is changed,
                    // then the profile is refreshed from the relation.
                    companyProfileBlockRelationManagerBC.UpdateCompanyProfileChanges(originalCompanyProfile, companyProfileBlockRelations, cpbr);
                    RefreshCompanyProfile(originalCompanyProfile, cpbr);
                }
            }

            // Name is trimmed. A null AlternateName stays null instead of failing on Trim.
            companyProfile.Name = companyData.Name.Trim();
            companyProfile.AlternateName = companyData.AlternateName == null ? null : companyData.AlternateName.Trim();
            companyProfile.CompanyId = companyId.CompanyId;

            var defaultNote = companyProfile.AddDefaultNote();
            defaultNote.Note = FlowDocumentXmlHandler.StringToFlowDocumentXaml(companyData.Notes);
            companyProfile.URL = companyData.BusinessWebsiteAddress;
            // Writes the final CompanyId back, including a generated one, so the caller can see
            // it.
            companyData.CompanyId = companyProfile.CompanyId;

            // Business postal address
            var postalAddresses = new EntityCollection<PostalAddress>();
            if (companyData.BusinessPostalAddress != null)
            {
                // Only the business address is built. The profile's current addresses are passed
                // in so CreateOrUpdatePostalAddress can work from them.
                postalAddresses.Add(CreateOrUpdatePostalAddress(companyProfile.GetPostalAddresses(), companyData.BusinessPostalAddress, companyProfile.Id, PostalAddressType.Business, companyAddressTypes.First(a => a.Id == CompanyAddressType_BusinessId), countryListItems, true));
            }

            // Blank addresses are filtered out before the profile's addresses are set from this
            // collection.
            CompanyProfileBC.SetPostalAddresses(companyProfile, PostalAddressBC.GetNonBlankPostalAddresses(postalAddresses));

            // Business phone number and fax number
            var phoneNumbers = new EntityCollection<PhoneNumber>();
            // FirstOrDefault means a missing phone type skips that number instead of throwing,
            // unlike the address and email type lookups, which use First.
            var businessAddressType = companyPhoneNumberTypes.FirstOrDefault(a => a.Id == CompanyPhoneNumberType_BusinessId);
            var phoneNumbers1 = companyProfile.GetPhoneNumbers();

            if (companyData.BusinessPhoneNumber != null && businessAddressType != null)
            {
                phoneNumbers.Add(CreateOrUpdatePhoneNumber(phoneNumbers1, companyData.BusinessPhoneNumber, companyProfile.Id, businessAddressType, countryListItems, true));
            }

            businessAddressType = companyPhoneNumberTypes.FirstOrDefault(a => a.Id == CompanyPhoneNumberType_BusinessFaxId);

            if (companyData.BusinessFaxNumber != null && businessAddressType != null)
            {
                // The last argument is true only when no business phone was added. A fax alone
                // gets true; a fax sent with a phone gets false.
                phoneNumbers.Add(CreateOrUpdatePhoneNumber(phoneNumbers1, companyData.BusinessFaxNumber, companyProfile.Id, businessAddressType, countryListItems, !phoneNumbers.Any()));
            }

            CompanyProfileBC.SetPhoneNumbers(companyProfile, PhoneNumberBC.GetNonBlankPhoneNumbers(phoneNumbers));

            // Business email address
            var emailAddresses = new EntityCollection<EmailAddress>();
            // An email is built only when the input has a non-blank one; otherwise only the
            // filtered empty collection is set.
            if (!string.IsNullOrWhiteSpace(companyData.BusinessEmailAddress))
            {
                emailAddresses.Add(CreateOrUpdateEmailAddress(companyProfile.GetEmailAddresses(), companyData.BusinessEmailAddress, companyProfile.Id, companyEmailAddressTypes.First(e => e.Id == CompanyEmailAddressType_BusinessId), true));
            }

            CompanyProfileBC.SetEmailAddresses(companyProfile, EmailAddressBC.GetNonBlankEmailAddresses(emailAddresses));

            // Update Contacts
            Guid? mainContactId = null;
            if (companyData.Contacts != null)
            {
                foreach (var contactData in companyData.Contacts)
                {
                    var isNewContact = false;
                    // CreateOrUpdateContact reports through isNewContact whether the contact still
                    // has to be attached to the profile.
                    var contact = CreateOrUpdateContact(companyProfile, contactData, out isNewContact);

                    // If several contacts are flagged, the last one wins. If none is flagged,
                    // MainContactId is set to null below, which clears any earlier main contact.
                    if (contactData.IsMainContact)
                    {
                        mainContactId = contact.Id;
                    }

                    if (isNewContact)
                    {
                        contactManagerBC.AddContactToCompanyProfile(companyProfile, contact);
                    }
                }
            }

            // Types are replaced only when some are supplied. Otherwise the existing types, or the
            // Customer default for a new profile, stay.
            if (companyData.CompanyProfileTypes != null && companyData.CompanyProfileTypes.Any())
            {
                companyProfile.Types.Clear();
                companyProfile.Types.AddRange(GetCompanyProfileTypes(companyData.CompanyProfileTypes, companyProfileTypes));
            }

            // Update company profile configuration block.
            cpbr.CompanyProfileBlockDetails.MainContactId = mainContactId;
            // AccountingSystemId is kept only when at least one type is a supplier. Otherwise it
            // is cleared.
            if (companyProfile.Types.Any(t => t.ApplicationSelectionListItemType == ApplicationSelectionListItemType.Supplier))
            {
                cpbr.CompanyProfileBlockDetails.AccountingSystemId = companyData.AccountingSystemId;
            }
            else
            {
                cpbr.CompanyProfileBlockDetails.AccountingSystemId = null;
            }

            // Saves the profile through its block relations. Each broken rule becomes an error
            // prefixed with the profile name and CompanyId; a null result adds nothing.
            var validationRules = companyProfileBlockRelationManagerBC.UpdateCompanyProfileChanges(companyProfile, companyProfileBlockRelations, cpbr);
            if (validationRules != null)
            {
                foreach (var brokenRule in validationRules)
                {
                    results.Add(ResultHelper.CreateErrorMessage(String.Format("{0} ({1}) - {2}", companyProfile.Name, companyProfile.CompanyId, brokenRule.ErrorMessage)));
                }
            }

            return results;
        }
    }
}
