/*
 * Rejects a constant name that matches another constant in the constants list view model, ignoring
 * case under the current culture. The constant being edited is recognised as itself rather than as
 * a duplicate.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Admin.UI.FacilityConfig.Values;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Rules
{
    /// <summary>
    /// Rule for checking the uniqueness of Name of Constant.
    /// </summary>
    public class ConstantUniqueNameRule : RuleBase
    {
        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="cultureInfo">The culture info.</param>
        /// <returns>Return ValidationResult.</returns>
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            ConstantsListViewModel constListVM = Context.DataSource as ConstantsListViewModel;
            string valStr = value as string;
            Constant constant = constListVM.Constant;

            // The check is skipped, and the value passes, when the input is empty, no constant is
            // selected, or there is no list.
            if (!string.IsNullOrEmpty(valStr) && constant != null && constListVM.Constants != null)
            {
                foreach (var constItem in constListVM.Constants)
                {
                    // HasSameIdentity excludes the selected constant's own entry, so renaming
                    // "Rate" to "RATE" is accepted. The value is compared untrimmed.
                    if (valStr.Equals(constItem.Name, System.StringComparison.CurrentCultureIgnoreCase) && !ManagerBCHelper.HasSameIdentity(constant, constItem))
                    {
                        return new ValidationResult(false, Message);
                    }
                }
            }
            return ValidationResult.ValidResult;
        }
    }
}
