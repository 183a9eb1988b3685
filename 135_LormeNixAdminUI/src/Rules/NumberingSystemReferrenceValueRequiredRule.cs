/*
 * Requires a reference value for every scheme other than ChangeIDCharOnly. With no
 * NumberingSystemWindowViewModel, or with that scheme, anything passes.
 */
using System.Globalization;
using System.Windows.Controls;

using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Admin.UI.Dialogs.Numbering;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
    public class NumberingSystemReferrenceValueRequiredRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var result = ValidationResult.ValidResult;
            var detailVM = Context.DataSource as NumberingSystemWindowViewModel;

            if (detailVM != null && detailVM.NumberingSystem.SchemeType != NumberingScheme.ChangeIDCharOnly)
            {
                // The test runs on value.ToString(), so a single space counts as present.
                if (string.IsNullOrEmpty(value.ToString()))
                {
                    result = new ValidationResult(false, Message);
                }
            }
            
            return result;
        }
    }
}
