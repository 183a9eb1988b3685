/*
 * Builds flat employee and user records for the job integration API from the facility, employee
 * and selection-list data. GetActiveEmployeeData first validates the facility id and the optional
 * skill id, and returns an empty list with an error Result when either is unknown. It then picks
 * the facilities to scan: the given one, or every facility of the operating company when the id is
 * Guid.Empty. For each facility it reloads every employee, keeps the active ones (and, if asked,
 * those holding the skill), and copies names, ids, notes and business contact details into
 * EmployeeData. GetUserDetailData projects the users from GetAvailableUsers into UserDetailData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Management.Integration.JobCreation.DataProviders;
using LormeNix.ManagementApp.Interfaces.FacilityData;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.ManagementApp.Interfaces.JobManagement.PrototypeProject.Entities;

namespace LormeNix.Management.Integration.JobCreation
{
    /// <summary>
    /// Implementation of the job integration API.
    /// </summary>
    public sealed partial class ManagementJobIntegrationAPI : BaseManagementAPI, IManagementJobIntegrationAPI
    {
        #region APIs         

        /// <summary>
        /// Gets EmployeeData list based on the facilityId and skillId.
        /// </summary>
        /// <param name="facilityId">The facility identifier.</param>
        /// <param name="skillId">The skill identifier.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public IEnumerable<EmployeeData> GetActiveEmployeeData(Guid facilityId, Guid? skillId, out Result result)
        {
            // The list and the Result are created first so that both failure paths can return this
            // still-empty list with an error Result; callers must read result, since an empty list
            // alone does not mean there were no matching employees.
            var employeesData = new List<EmployeeData>();
            result = new Result();
            // Guid.Empty skips the facility check entirely and later means "all facilities"; only
            // a non-empty id that Get cannot find is rejected.
            if (facilityId != Guid.Empty)
            {
                var facilityManager =
                    ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
                var facility = facilityManager.Get(facilityId);
                if (facility == null)
                {
                    result =
                        ResultHelper.CreateErrorMessage(
                            string.Format(Resource.CreateJobPrototype_Error_InvalidIdValue,
                                "GetActiveEmployeeData", "Facility", facilityId));
                    return employeesData;
                }
            }

            // A null skillId skips this check and also turns off the skill filter below; a skillId
            // missing from the Skills selection list ends the call with an error that names
            // "Skill" and the id.
            var skillsList = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(
                    ApplicationSelectionListCategoryType.Skills, true);
            if (skillId.HasValue
                && skillsList.Any(s => s.Id == skillId) == false)
            {
                result =
                    ResultHelper.CreateErrorMessage(
                        string.Format(Resource.CreateJobPrototype_Error_InvalidIdValue,
                            "GetActiveEmployeeData", "Skill", skillId));
                return employeesData;
            }

            var facilities = new List<Guid>();
            // Here facilities holds either the single validated id or the ids of all facilities
            // returned for the operating company.
            if (facilityId != Guid.Empty)
            {
                facilities.Add(facilityId);
            }
            else
            {
                var facilitiesList = _businessOrganizationConfigurationService.GetFacilities(
                    _operatingCompanyProvider.GetOperatingCompany(), false);
                facilities.AddRange(facilitiesList.Select(f => f.Id));
            }

            // The job titles are loaded once, before the loop, and reused to turn each employee's
            // job title text into a selection-list id.
            var empJobTitlesList =
                _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(
                    ApplicationSelectionListCategoryType.JobTitle, true);
            foreach (Guid faciliyID in facilities)
            {
                var employees = new List<Employee>();
                // Employee ids come from the facility parent, and each employee is then reloaded
                // through GetRefreshedEmployee, so there is one provider call per employee.
                var employeeIds =
                    ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().GetIdsByParent(
                        typeof(Facility), faciliyID, false);

                foreach (Guid id in employeeIds)
                {
                    employees.Add(_employeeDataProvider.GetRefreshedEmployee(id));
                }
                // Inactive employees are dropped after loading, so they still cost a refresh call
                // each.
                if (skillId.HasValue == false)
                {
                    employees = employees.Where(e => e.IsActive == true).ToList();
                }
                else
                {
                    // An employee is kept only if at least one of its skills has an Id equal to
                    // skillId; the FirstOrDefault-not-null test acts as an existence check.
                    employees = employees.Where(e => e.IsActive == true
                    && e.GetEmployeeSkills().FirstOrDefault(s => s.Skill.Id == skillId) != null).ToList();
                }
                foreach (Employee employee in employees)
                {
                    var employeeData = new EmployeeData
                    {
                        Id = employee.Id,
                        EmployeeName = employee.FullName,
                        Alias = employee.Alias,
                        TitleId = employee.Title?.Id,
                        FacilityId = employee.FacilityId,
                        FirstName = employee.FirstName,
                        LastName = employee.LastName,
                        MiddleName = employee.MiddleName,
                        Suffix = employee.Suffix
                    };
                    // The title text must equal a list item's Value exactly; with no match,
                    // JobTitleId stays null rather than failing.
                    if (!string.IsNullOrWhiteSpace(employee.JobTitle))
                    {
                        ApplicationSelectionListItem jobTitle = empJobTitlesList.FirstOrDefault(i => i.Value == employee.JobTitle);
                        employeeData.JobTitleId = jobTitle?.Id;
                    }
                    if (!string.IsNullOrWhiteSpace(employee.Note))
                    {
                        // The note is stored as rich text and is reduced to plain text before it
                        // is returned.
                        employeeData.Notes = FlowDocumentXmlHandler.ParsePlainTextFromRichText(employee.Note);
                    }

                    IEnumerable<EmployeeSkill> employeeSkills = employee.GetEmployeeSkills();
                    // With no skills, SkillIds is left at its default instead of being set to an
                    // empty array.
                    if (employeeSkills.Any())
                    {
                        employeeData.SkillIds = employeeSkills.Select(es => es.Skill.Id).ToArray();
                    }
                    // Address data
                    LormeNix.Common.BusinessEntities.ContactInformation.EmailAddress businessEmailAddress = employee.GetEmailAddresses().FirstOrDefault(e => e.EmailTypeId == PersonEmailAddressType_BusinessId);
                    if (businessEmailAddress != null)
                    {
                        employeeData.BusinessEmailAddress = businessEmailAddress.Email;
                    }
                    // Only the first business postal address is copied, and its Street maps to
                    // Street1.
                    PostalAddress businessAddress = employee.GetPostalAddresses().FirstOrDefault(pa => pa.AddressTypeId == PersonAddressType_BusinessId);
                    if (businessAddress != null)
                    {
                        employeeData.BusinessPostalAddress = new PostalAddressData
                        {
                            City = businessAddress.City,
                            PostalCode = businessAddress.PostalCode,
                            State = businessAddress.State,
                            Street1 = businessAddress.Street,
                            Street2 = businessAddress.Street2,
                        };
                    }

                    // The phone numbers are fetched once and searched twice, first for the mobile
                    // type and then for the office type.
                    var phoneNumbers = employee.GetPhoneNumbers();
                    LormeNix.Common.BusinessEntities.ContactInformation.PhoneNumber mobilePhoneNumber = phoneNumbers.FirstOrDefault(pn => pn.PhoneTypeId == PersonPhoneNumberType_MobileId);
                    if (mobilePhoneNumber != null)
                    {
                        employeeData.MobilePhoneNumber = new PhoneNumberData
                        {
                            AreaCode = mobilePhoneNumber.AreaCode,
                            Extension = mobilePhoneNumber.Extension,
                            PhoneNumber = mobilePhoneNumber.Number,
                        };
                    }
                    // The office number is looked up on its own, so an employee can have a mobile
                    // number, an office number, both or neither.
                    LormeNix.Common.BusinessEntities.ContactInformation.PhoneNumber phoneNumber = phoneNumbers.FirstOrDefault(pn => pn.PhoneTypeId == PersonPhoneNumberType_OfficeId);
                    if (phoneNumber != null)
                    {
                        employeeData.OfficePhoneNumber = new PhoneNumberData
                        {
                            AreaCode = phoneNumber.AreaCode,
                            Extension = phoneNumber.Extension,
                            PhoneNumber = phoneNumber.Number,
                        };
                    }

                    // An employee is added even without any contact data, in which case it carries
                    // only the names and ids.
                    employeesData.Add(employeeData);
                }
            }
            // The results are grouped by facility, in the order of the facilities list, and then
            // by the order of the filtered employees.
            return employeesData;
        }
        /// <summary>
        /// Get the UserDetailData based on FacilityId
        /// </summary>
        /// <param name="facilityId">The facility identifier.</param>
        public IEnumerable<UserDetailData> GetUserDetailData(Guid facilityId)
        {
            // No validation is done here; whatever GetAvailableUsers returns for this facility is
            // projected as is.
            var userDetails = GetAvailableUsers(facilityId);

            var result = new List<UserDetailData>();
            foreach (var userDetail in userDetails)
            {                
                // Only the user id, the names, the facility name and the job title are carried
                // over to UserDetailData.
                var userDetailData = new UserDetailData()
                {
                    UserId = userDetail.UserId,
                    FirstName = userDetail.FirstName,
                    LastName = userDetail.LastName,
                    FacilityName = userDetail.FacilityName,
                    JobTitle = userDetail.JobTitle
                };
                result.Add(userDetailData);
            }

            return result;
        }
        #endregion
    }
}
