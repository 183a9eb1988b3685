/*
 * Checks that an employee alias is unique in two stages. First it scans the in-memory employees of
 * the employee's facility. Then it asks UserManagementService about the alias. Either stage
 * failing returns the rule's message.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Admin.UI.Dialogs.Personnel;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Rules
{
    public class CheckEmployeeUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var viewModel = (EmployeeUCViewModel)Context.DataSource;

            // Only employees of the same FacilityId are scanned here. Employees in other
            // facilities are left to the service check below.
            foreach (var employee in Fusion.Model.ApplicationModel.Employees[viewModel.Employee.FacilityId])
            {
                // The edited employee is skipped by identity. The alias match uses Equals on the
                // raw value, which is case-sensitive for strings.
                if (!ManagerBCHelper.HasSameIdentity(employee, viewModel.Employee) && employee.Alias.Equals(value))
                {
                    return new ValidationResult(false, Message);
                }
            }

            // A throwaway Contact carries the alias to the service. Its Id and CompanyProfileId
            // are both Guid.Empty.
            var uniqueAliasTest = new Contact(Guid.Empty) { CompanyProfileId = Guid.Empty };
            // The direct cast requires the value to be a string or null.
            uniqueAliasTest.Alias = (string)value;
            if (!UserManagementService.IsAliasUnique(uniqueAliasTest))
            {
                return new ValidationResult(false, Message);
            }

            return ValidationResult.ValidResult;
        }
    }
}
