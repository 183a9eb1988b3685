/*
 * Rejects a matrix name that another matrix in the view model's MatricesView already has, skipping
 * SelectedMatrix. The first clash ends the scan.
 */
using System.Globalization;
using System.Windows.Controls;

using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Admin.UI.FacilityConfig.Values;

namespace LormeNix.Admin.UI.Rules
{
    public class MatrixNameUniquenessRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            ValidationResult validationResult = ValidationResult.ValidResult;

            ConfigureMatricesViewModel viewModel = Context.DataSource as ConfigureMatricesViewModel;
            if (viewModel != null)
            {
                // The whole value is compared as given, with no trimming.
                string matrixName = value.ToString();

                foreach (Matrix matrix in viewModel.MatricesView)
                {
                    // == on strings is ordinal and case-sensitive, so 'Rates' clashes with neither
                    // 'rates' nor 'Rates '.
                    if (matrix != viewModel.SelectedMatrix && matrix.Name == matrixName)
                    {
                        validationResult = new ValidationResult(false, Message);
                        break;
                    }
                }
            }

            return validationResult;
        }
    }
}
