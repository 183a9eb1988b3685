using System.Globalization;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Materials.View.Rules
{
    /// <summary>
    /// Requires a parent application category when the application view model marks its selected
    /// category as a sub category. In that case the value must be an ApplicationCategoryParent, and
    /// any other value, null included, fails. With no such view model or no selected category,
    /// every value passes.
    /// </summary>
    class SubApplicationCategoryRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var rule = value as ApplicationCategoryParent;
            var result = ValidationResult.ValidResult;
            var viewModel = Context.DataSource as ApplicationViewModel;
            if (viewModel?.SelectedApplicationCategory != null)
            {
                // if sub application category, must have a parent application category
                if (viewModel.IsSubApplicationCategory && rule == null)
                {
                    result = new ValidationResult(false, Message);
                }
            }
            return result;
        }
    }
}
