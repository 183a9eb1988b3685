/*
 * Validates the employees named on an order. VerifySalesPersonData resolves and checks the sales
 * person through the skilled-employee service and hands the resolved employee back through its ref
 * parameter. IsEmployeeValid decides whether an employee has at least one of a set of skills. Both
 * stop at the first failing condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.ManagementApp.Interfaces;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    public class EmployeeDataVerificationService : IEmployeeDataVerificationService
    {
        #region Attributes

        /// <summary>
        /// Source of the sales persons for a facility and delivery area; only VerifySalesPersonData
        /// uses it.
        /// </summary>
        private readonly ISkilledEmployeeService _skilledEmployeeService;

        #endregion

        #region Constructor

        public EmployeeDataVerificationService(ISkilledEmployeeService skilledEmployeeService)
        {
            this._skilledEmployeeService = skilledEmployeeService;
        }

        #endregion

        #region ValidateData

        /// <summary>
        /// A caller-supplied salesPerson is kept only when no alias is given or companyDetails is
        /// null; otherwise it is replaced by the looked-up employee, which may be null.
        /// </summary>
        public Result VerifySalesPersonData(ManagementApp.Interfaces.JobCreation.OrderTransactionData orderTransactionData, Facility projectFacility, ref Employee salesPerson, CompanyProfileBlockDetails companyDetails)
        {
            if (salesPerson == null && string.IsNullOrWhiteSpace(orderTransactionData.SalesPerson.Alias))
            {
                return ResultHelper.CreateErrorMessage(string.Format(Administration.Resources.Resource.CreateJobPrototype_Error_RequiredField, "CreateJob", "Alias"));
            }
            if (companyDetails != null && !string.IsNullOrWhiteSpace(orderTransactionData.SalesPerson.Alias))
            {
                // The alias match uses string equality, so it is case-sensitive; with no match
                // salesPerson becomes null and the alias error below is returned.
                salesPerson = this._skilledEmployeeService.GetSalesPersonsByFacility(projectFacility, companyDetails.DeliveryArea).FirstOrDefault(e => e.Alias == orderTransactionData.SalesPerson.Alias);
            }
            
            if (salesPerson == null)
            {
                return ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_EmployeeAlias,
                                                orderTransactionData.SalesPerson.Alias));
            }
            return new Result();
        }

        public bool IsEmployeeValid(Employee employee, IEnumerable<ApplicationSelectionListItem> skills)
        {
            bool validEmployee = false;
            if (employee != null)
            {
                // An empty skill list places no restriction, so any non-null employee is valid.
                if (!skills.Any())
                {
                    validEmployee = true;
                }

                else
                {
                    var employeeSkills = employee.GetEmployeeSkills();
                    if (employeeSkills.Any())
                    {
                        // Stops at the first shared skill: required skills S1 and S2 with an
                        // employee holding S2 gives true, and an employee with no skills at all
                        // gives false.
                        foreach (var item in skills)
                        {
                            if (employeeSkills.Any(s => s.SkillId == item.Id))
                            {
                                validEmployee = true;
                                break;
                            }
                        }
                    }
                }
            }

            return validEmployee;
        }
        #endregion
    }
}
