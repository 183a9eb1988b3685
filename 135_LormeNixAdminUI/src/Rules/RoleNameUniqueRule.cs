/*
 * Checks that the role being edited in the role view model has a unique name, using a new role
 * service instance created on each call.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Admin.UI.Security;
using LormeNix.Admin.UI.Services;

namespace LormeNix.Admin.UI.Rules
{
    public class RoleNameUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            RoleService roleService = new RoleService();
            Role role = (Context.DataSource as RoleViewModel).Entity;

            // The service checks the role entity itself, not the value argument.
            if (!roleService.IsRoleNameUnique(role))
            {
                return new ValidationResult(false, Message);
            }

            return ValidationResult.ValidResult;
        }
    }
}
