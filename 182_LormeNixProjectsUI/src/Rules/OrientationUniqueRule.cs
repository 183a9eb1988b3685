/*
 * Marks an orientation entry invalid when more than one definition in the
 * ConfigureOrientationsViewModel has a non-empty standard orientation equal, ignoring case, to its
 * own reverse orientation.
 */
using System.Linq;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Projects.UI.Shared;

namespace LormeNix.Projects.UI.Rules
{
    public class OrientationUniqueRule : RuleBase
    {
        public override System.Windows.Controls.ValidationResult DoValidate(
            object value,
            System.Globalization.CultureInfo cultureInfo
        )
        {
            var result = System.Windows.Controls.ValidationResult.ValidResult;

            // The entered value is not read; the whole list is rescanned instead. The data source
            // is dereferenced directly, so this rule expects a ConfigureOrientationsViewModel. For
            // example, two definitions with Up/up and Left/LEFT give a count of 2 and fail.
            if (
                (
                    from x in (Context.DataSource as ConfigureOrientationsViewModel)
                        .OrientationDefinitions
                    where
                        x.StandardOrientation != string.Empty
                        && string.Equals(
                            x.StandardOrientation,
                            x.ReverseOrientation,
                            System.StringComparison.OrdinalIgnoreCase
                        )
                    select x
                ).Count() > 1
            )
            {
                result = new System.Windows.Controls.ValidationResult(false, Message);
            }

            return result;
        }
    }
}
