/*
 * Creates or updates an employee from an EmployeeData payload, and lists company profile data for
 * an optional facility. CreateOrUpdateEmployee checks several things in turn and stops at the
 * first failure: the employee-list lock, the login, required fields, alias uniqueness, the e-mail
 * address, the facility and the selection-list ids. Only after all of these pass does it build or
 * clone the Employee and attach its address, phones, e-mail and skills. It then hands the employee
 * to the EmployeeManagerBC and turns any broken rules into error results. GetActiveCompanyData
 * resolves the facility's company configuration block and passes that block's id to a
 * JobCreationBC custom function.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.CommonFunctions;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Administration.Resources;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.ContactInformation;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.FacilityData;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.ProjectManagement.BusinessLogic.Integration;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Management.Integration.JobCreation.DataProviders;

namespace LormeNix.Management.Integration.JobCreation
{
    public sealed partial class ManagementJobIntegrationAPI : BaseManagementAPI, IManagementJobIntegrationAPI
    {
        /// <summary>
        /// Returns an empty list on success. Otherwise it returns one or more error Results, and
        /// failed checks return before anything is saved.
        /// </summary>
        public IEnumerable<Result> CreateOrUpdateEmployee(EmployeeData employeeData)
        {
            ResultHelper.WriteSuiteLoggerInfo(employeeData);

            // Initialize list of Result to be returned at the end of function.
            List<Result> resultEnumerable = new List<Result>();

            // The lock check runs before the login and null checks, so a locked employee list is
            // reported to any caller. The message names the login of the user holding the lock.
            EntityLock _lockObject = LockHelper.GetEntityLock(new[] { _employeeListLockingId });

            if (_lockObject != null)
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_EmployeeListLocked, _lockObject.LockOwnerLoginName));
            }

            if (IsLoginSuccessful() == false)
            {
                return ResultHelper.CreateErrorMessageList(Resource.CreateJobPrototype_Error_ValidateUser);
            }

            if (employeeData == null)
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_RequiredField, "CreateOrUpdateEmployee", "EmployeeData"));
            }

            if (string.IsNullOrWhiteSpace(employeeData.FirstName))
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_RequiredField, "CreateOrUpdateEmployee", "FirstName"));
            }

            if (string.IsNullOrWhiteSpace(employeeData.LastName))
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_RequiredField, "CreateOrUpdateEmployee", "LastName"));
            }

            // An empty Id marks a new employee, and any other Id is treated as an update of an
            // existing employee. The alias rules below depend on this flag.
            bool isInsert = employeeData.Id == Guid.Empty;

            // An update must supply its alias. An insert may leave the alias blank, and one is
            // then generated from the first, middle and last names.
            if (isInsert == false && string.IsNullOrWhiteSpace(employeeData.Alias))
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_RequiredField, "CreateOrUpdateEmployee", "Alias"));
            }

            if (isInsert && string.IsNullOrWhiteSpace(employeeData.Alias))
            {
                employeeData.Alias = PersonnelBC.GenerateAlias(employeeData.FirstName, employeeData.MiddleName, employeeData.LastName);
            }
            else
            {
                // A supplied alias, on insert or update, is trimmed and then passed through
                // StringHelper.StandardizeString with 8. The uniqueness checks below use this
                // standardized value.
                employeeData.Alias = StringHelper.StandardizeString(employeeData.Alias.Trim(), 8);
            }

            // This is null on insert and the employee's own Id on update. It is passed as the
            // second argument to CheckEmployeeUnique.
            Guid? employeeId = isInsert ? (Guid?)null : employeeData.Id;

            // A throwaway Contact with empty ids carries only the alias into IsAliasUnique. The
            // check fails when a contact already uses that alias.
            Contact existingContact = new Contact(Guid.Empty)
            {
                CompanyProfileId = Guid.Empty
            };
            existingContact.Alias = employeeData.Alias;

            if (!(bool)TransactionManager.DefaultInstance.ExecuteCustomFunction(ContactBC.CustomFunction.IsAliasUnique, typeof(Contact), existingContact))
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_EmployeeAliasInOtherContact, existingContact.Alias));
            }

            // The error wording depends on the case. On an update the message also includes the
            // employee Id whose alias clashes with another employee.
            if (!(bool)TransactionManager.DefaultInstance.ExecuteCustomFunction(EmployeeBC.CustomFunction.CheckEmployeeUnique, typeof(Employee), employeeData.Alias, employeeId))
            {
                string theResult = string.Format(Resource.CreateJobPrototype_Error_EmployeeAliasUnique, employeeData.Alias);
                if (isInsert == false)
                {
                    theResult = string.Format(Resource.CreateJobPrototype_Error_EmployeeAliasInOtherEmployee, employeeData.Alias, employeeData.Id);
                }

                return ResultHelper.CreateErrorMessageList(theResult);
            }

            employeeData.Alias = employeeData.Alias.Trim();

            // The e-mail address is validated only when one is given. ValidateEmailAddress signals
            // a valid address by returning null, and any non-null Result is returned on its own.
            if (string.IsNullOrWhiteSpace(employeeData.BusinessEmailAddress) == false)
            {
                Result emailAddressResult = ValidateEmailAddress(employeeData.BusinessEmailAddress, "CreateOrUpdateEmployee", "EmployeeData", "BusinessEmailAddress");
                if (emailAddressResult != null)
                {
                    return new List<Result>() { emailAddressResult };
                }
            }

            // A facility is required. It must also be one of the facilities returned for the
            // current operating company.
            if (employeeData.FacilityId == Guid.Empty)
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_RequiredField, "CreateOrUpdateEmployee", "FacilityId"));
            }

            if (_businessOrganizationConfigurationService.GetFacilities(_operatingCompanyProvider.GetOperatingCompany(), false).Any(f => f.Id == employeeData.FacilityId) == false)
            {
                return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_InvalidValue, "CreateOrUpdateEmployee", "EmployeeData", "FacilityId", employeeData.FacilityId));
            }

            // The selection lists are fetched once here. The validation below and the entity
            // mapping further down both reuse them.
            IEnumerable<ApplicationSelectionListItem> titles = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PersonTitle, true);
            IEnumerable<ApplicationSelectionListItem> jobTitles = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PersonTitle, true);
            IEnumerable<ApplicationSelectionListItem> skills = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.Skills, true);

            // TitleId and JobTitleId are optional, and each is checked against its list only when
            // set.
            if (employeeData.TitleId.HasValue && titles.Any(t => t.Id == employeeData.TitleId) == false)
            {
                return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_InvalidValue, "CreateOrUpdateEmployee", "EmployeeData", "TitleId", employeeData.TitleId));
            }

            if (employeeData.JobTitleId.HasValue && jobTitles.Any(j => j.Id == employeeData.JobTitleId) == false)
            {
                return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_InvalidValue, "CreateOrUpdateEmployee", "EmployeeData", "JobTitleId", employeeData.JobTitleId));
            }

            // Every skill id must match an item in the Skills list, and the first unknown id ends
            // the call with an error. An id that appears twice in SkillIds is added twice to
            // listSelectedSkills.
            List<ApplicationSelectionListItem> listSelectedSkills = new List<ApplicationSelectionListItem>();
            if (employeeData.SkillIds != null && employeeData.SkillIds.Length > 0)
            {
                foreach (Guid skillId in employeeData.SkillIds)
                {
                    ApplicationSelectionListItem selectedItem = skills.FirstOrDefault(i => i.Id == skillId);

                    if (selectedItem == null)
                    {
                        return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_InvalidIdValue, "CreateOrUpdateEmployee", "Skill", skillId));
                    }

                    listSelectedSkills.Add(selectedItem);
                }
            }

            IEnumerable<ApplicationSelectionListItem> addressTypes = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PersonAddress, true);
            IEnumerable<ApplicationSelectionListItem> phoneTypes = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PersonPhoneNumber, true);
            IEnumerable<ApplicationSelectionListItem> emailTypes = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PersonEmail, true);

            // This is the first country flagged IsDefault, or null when none is flagged. It is
            // passed to the address and phone helpers.
            Country defaultCountry = ManagerBCMapper.Instance.GetManagerBC<CountryManagerBC, Country>().GetList().Cast<Country>().Where(country => country.IsDefault).FirstOrDefault();

            Employee theEmployee = null;

            // A new Employee supplies its own Id, and that Id is written back into
            // employeeData.Id. The address, phone and e-mail entries below are created against it.
            if (isInsert)
            {
                theEmployee = new Employee();
                employeeData.Id = theEmployee.Id;
            }
            else
            {
                // For an update the stored employee is reloaded. An unknown Id returns an error.
                theEmployee = _employeeDataProvider.GetRefreshedEmployee(employeeData.Id);
                if (theEmployee == null)
                {
                    return ResultHelper.CreateErrorMessageList(String.Format(Resource.CreateJobPrototype_Error_InvalidIdValue, "CreateOrUpdateEmployee", "EmployeeData", employeeData.Id));
                }

                // The edits below are made on a clone rather than on the instance returned by the
                // data provider. The clone is what goes to Update.
                theEmployee = (Employee)theEmployee.Clone();
            }

            theEmployee.TitleId = employeeData.TitleId;

            theEmployee.FirstName = employeeData.FirstName.Trim();
            theEmployee.MiddleName = employeeData.MiddleName != null ? employeeData.MiddleName.Trim() : null;
            theEmployee.LastName = employeeData.LastName.Trim();
            theEmployee.Suffix = employeeData.Suffix != null ? employeeData.Suffix.Trim() : null;
            theEmployee.Alias = employeeData.Alias;
            // Single cannot miss here because the JobTitleId was already found in jobTitles above.
            // Only the item's Value is stored, not its id.
            theEmployee.JobTitle = employeeData.JobTitleId.HasValue ? jobTitles.Single(j => j.Id == employeeData.JobTitleId).Value : null;
            // Notes are stored as flow-document XAML converted from the plain string.
            theEmployee.Note = FlowDocumentXmlHandler.StringToFlowDocumentXaml(employeeData.Notes);
            theEmployee.FacilityId = employeeData.FacilityId;

            // The employee's existing postal addresses, phone numbers and e-mail addresses are
            // read through this interface. They are passed to the CreateOrUpdate helpers alongside
            // the new values.
            IEmployeeCollection employeeCollection = theEmployee;

            EntityCollection<PostalAddress> newPostalAddresses = new EntityCollection<PostalAddress>();

            // The business address is the only postal address built here. When it is null, the
            // collection stays empty, and the empty filtered collection is still passed to
            // SetPostalAddresses.
            if (employeeData.BusinessPostalAddress != null)
            {
                newPostalAddresses.Add(CreateOrUpdatePostalAddress(employeeCollection.GetPostalAddresses(), employeeData.BusinessPostalAddress,
                    theEmployee.Id, PostalAddressType.Business, addressTypes.First(a => a.Id == PersonAddressType_BusinessId), defaultCountry, true));
            }

            LormeNix.Administration.BusinessLogic.UserManagement.EmployeeBC.SetPostalAddresses(theEmployee, PostalAddressBC.GetNonBlankPostalAddresses(newPostalAddresses));

            EntityCollection<PhoneNumber> newPhoneNumbers = new EntityCollection<PhoneNumber>();

            // The office phone is added only when it is given and its phone type exists.
            // FirstOrDefault yields null for a missing type, so that number is skipped. The
            // address and e-mail types use First instead, which throws when the type is absent.
            ApplicationSelectionListItem phoneType = phoneTypes.FirstOrDefault(p => p.Id == PersonPhoneNumberType_OfficeId);
            if (employeeData.OfficePhoneNumber != null && phoneType != null)
            {
                newPhoneNumbers.Add(CreateOrUpdatePhoneNumber(employeeCollection.GetPhoneNumbers(), employeeData.OfficePhoneNumber,
                theEmployee.Id, phoneType, defaultCountry, true));
            }

            phoneType = phoneTypes.FirstOrDefault(p => p.Id == PersonPhoneNumberType_MobileId);
            if (employeeData.MobilePhoneNumber != null && phoneType != null)
            {
                // The last argument is true for the mobile number only if no office number was
                // added. For example, with no office number and a mobile given it is true, and
                // with both given it is false for the mobile.
                newPhoneNumbers.Add(CreateOrUpdatePhoneNumber(employeeCollection.GetPhoneNumbers(), employeeData.MobilePhoneNumber,
                theEmployee.Id, phoneType, defaultCountry, newPhoneNumbers.Any() == false));
            }

            // Only the entries kept by GetNonBlankPhoneNumbers are set on the employee.
            LormeNix.Administration.BusinessLogic.UserManagement.EmployeeBC.SetPhoneNumbers(theEmployee, PhoneNumberBC.GetNonBlankPhoneNumbers(newPhoneNumbers));


            EntityCollection<EmailAddress> newEmailAddresses = new EntityCollection<EmailAddress>();

            if (!string.IsNullOrWhiteSpace(employeeData.BusinessEmailAddress))
            {
                // The business e-mail entry is added with the last argument true. The non-blank
                // entries are then set on the employee.
                newEmailAddresses.Add(CreateOrUpdateEmailAddress(employeeCollection.GetEmailAddresses(), employeeData.BusinessEmailAddress,
                    theEmployee.Id, emailTypes.First(e => e.Id == PersonEmailAddressType_BusinessId), true));
            }

            LormeNix.Administration.BusinessLogic.UserManagement.EmployeeBC.SetEmailAddresses(theEmployee, EmailAddressBC.GetNonBlankEmailAddresses(newEmailAddresses));

            // Skills are attached last, so Insert or Update receives the fully populated employee.
            SetEmployeeSkills(theEmployee, listSelectedSkills);
            EmployeeManagerBC theTransactionManager = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>();
            IList<LormeNix.Foundation.Validation.BrokenRule> theBrokenRules;

            if (isInsert)
            {
                theBrokenRules = theTransactionManager.Insert(theEmployee);
            }
            else
            {
                theBrokenRules = theTransactionManager.Update(theEmployee);
            }
             
            // Each broken rule becomes its own error message, prefixed with the employee's full
            // name and alias. An empty or null rule list leaves resultEnumerable empty, which the
            // caller reads as success.
            if (theBrokenRules != null && theBrokenRules.Any())
            {
                foreach (var theBrokenRule in theBrokenRules)
                {
                    resultEnumerable.Add(ResultHelper.CreateErrorMessage(string.Format("{0} ({1}) - {2}", theEmployee.FullName, theEmployee.Alias, theBrokenRule.ErrorMessage)));
                }
            }
            return resultEnumerable;
        }

        /// <summary>
        /// name and companyId are optional filters. They are forwarded unchanged to
        /// GetCompanyProfileDataByCompanyName.
        /// </summary>
        public IEnumerable<CompanyProfileData> GetActiveCompanyData(Guid facilityId, string name = null, string companyId = null)
        {
            IConfigurationBlock companyConfigurationBlockElement = null;

            // When facilityId is empty, no configuration block is looked up and a null block id is
            // passed on. When the facility id is not found, an empty list is returned.
            if (facilityId != Guid.Empty)
            {
                Facility facility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(facilityId);

                if (facility == null)
                {
                    return new List<CompanyProfileData>();
                }

                // The company configuration block for the facility supplies the id that the custom
                // function receives as its first argument.
                companyConfigurationBlockElement = ConfigurationBlockManagerBC.Instance.GetBlock<CompanyConfigurationBlockElement>(facility);
            }

            return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IEnumerable<CompanyProfileData>, JobCreationBC>(JobCreationBC.CustomFunction.GetCompanyProfileDataByCompanyName, companyConfigurationBlockElement?.Id, companyId, name);
        }
    }
}
