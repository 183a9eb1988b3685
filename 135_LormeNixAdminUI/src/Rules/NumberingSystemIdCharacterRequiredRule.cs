/*
 * Requires an ID character when all of these hold: the numbering system's scheme is not
 * ChangeIDCharOnly, a reference items view exists, and IsIdCharacterInReferenceItems reports the
 * ID character among the reference items. An empty value then fails.
 */
using System.Globalization;
using System.Windows.Controls;

using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Admin.UI.Dialogs.Numbering;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
    public class NumberingSystemIdCharacterRequiredRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var result = ValidationResult.ValidResult;
            var detailVM = Context.DataSource as NumberingSystemWindowViewModel;

            if (detailVM != null && detailVM.NumberingSystem.SchemeType != NumberingScheme.ChangeIDCharOnly)
            {
                // Only an empty string fails; whitespace-only text passes.
                if (detailVM.SelectedReferenceItemsView != null && (detailVM.IsIdCharacterInReferenceItems(detailVM.NumberingSystem) && string.IsNullOrEmpty(value.ToString())))
                {
                    result = new ValidationResult(false, Message);
                }
            }

            return result;
        }
    }
}
