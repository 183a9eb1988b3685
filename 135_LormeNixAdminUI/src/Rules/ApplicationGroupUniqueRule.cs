/*
 * Fails when another application group in the user-group view model already has the name of the
 * group being edited. It passes whenever the data source is some other type.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
    public class ApplicationGroupUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var validationResult = ValidationResult.ValidResult;
            if (Context.DataSource is UserGroupViewModel viewModel)
            {
                // The name comes from viewModel.AppGroup, not from the value argument. Any entry
                // with the same Id is skipped, so the edited group's own entry is never counted as
                // a duplicate.
                if (viewModel.AppGroups.Any(gp => gp.Name == viewModel.AppGroup.Name && gp.Id != viewModel.AppGroup.Id))
                {
                    validationResult = new ValidationResult(false, Message);
                }
            }

            return validationResult;
        }
    }
}
