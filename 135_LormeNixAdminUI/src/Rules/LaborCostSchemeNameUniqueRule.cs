/*
 * Checks that the selected labor cost scheme's name is unique by calling the static
 * LaborCostSchemeManagerBC.IsLaborCostSchemeNameUnique.
 */
using System.Globalization;
using System.Windows.Controls;

using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Admin.UI.Costing;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;


namespace LormeNix.Admin.UI.Rules
{
    public class LaborCostSchemeNameUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            LaborCostSchemeViewModel viewModel = Context.DataSource as LaborCostSchemeViewModel;

            // The bound value is ignored. The scheme in SelectedLaborCostScheme is judged, so the
            // result follows the name it holds when the rule runs.
            if (!LaborCostSchemeManagerBC.IsLaborCostSchemeNameUnique(viewModel.SelectedLaborCostScheme))
            {
                return new ValidationResult(false, Message);
            }

            return ValidationResult.ValidResult;
        }
    }
}
