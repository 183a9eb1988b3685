/*
 * Checks a labor cost category name for uniqueness by passing the view model's Entity to
 * LaborCostCategoryService rather than reading the bound value.
 */
using System.Globalization;
using System.Windows.Controls;

using LormeNix.Admin.UI.Dialogs.Costing;
using LormeNix.Admin.UI.Services;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
    public class LaborCostCategoryNameUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // A new service object is created on every validation call.
            var laborCostCategoryService = new LaborCostCategoryService();
            LaborCostCategoryViewModel viewModel = Context.DataSource as LaborCostCategoryViewModel;

            var category = viewModel.Entity;
            // The bound value is not passed on. The service judges the Entity, so the result
            // follows whatever name the entity holds when the rule runs.
            if (!laborCostCategoryService.IsLaborCostCategoryNameUnique(category))
            {
                return new ValidationResult(false, Message);
            }

            return ValidationResult.ValidResult;
        }
    }
}
