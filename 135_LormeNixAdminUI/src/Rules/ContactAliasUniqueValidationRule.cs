/*
 * Validates a contact alias in three stages and stops at the first failure. It fails if more than
 * one contact in the company profile has exactly this alias, if the user management service
 * reports any contact's alias as not unique, or if the employee uniqueness custom function returns
 * false. Every failure returns the rule's Message.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Admin.UI.Dialogs.Companies;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Rules
{
    public class ContactAliasUniqueValidationRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            ContactViewModel contactViewModel = Context.DataSource as ContactViewModel;
            // One match is allowed. Counting stops as soon as a second match is found, since that
            // already fails.
            int validCount = 0;
            foreach (Contact item in contactViewModel.CompanyProfile.Contacts)
            {
                // Alias.Equals(value) is a case-sensitive string comparison, and a non-string
                // value never matches.
                if (item != null && item.Alias != null && item.Alias.Equals(value))
                {
                    validCount++;
                    if (validCount > 1)
                    {
                        break;
                    }
                }
            }
            if (validCount > 1)
            {
                return new ValidationResult(false, Message);
            }
            // Every contact in the profile is checked, not only the edited one, so a clash on any
            // contact fails this field.
            foreach (Contact contactItem in contactViewModel.CompanyProfile.Contacts)
            {
                if (!UserManagementService.IsAliasUnique(contactItem))
                {
                    return new ValidationResult(false, Message);
                }
            }
            // The custom function's result is cast to bool, with the value and null passed as its
            // two arguments.
            if (!(bool)TransactionManager.DefaultInstance.ExecuteCustomFunction(EmployeeBC.CustomFunction.CheckEmployeeUnique, typeof(Employee), new object[] { value, null }))
            {
                return new ValidationResult(false, Message);
            }
            return ValidationResult.ValidResult;
        }
        /// <inheritdoc />
        public override bool HasSameValue(object value1, object value2)
        {
            // Returning false for every pair means no two values are ever reported as the same.
            return false;
        }
    }
}
