/*
 * Applies RangeRule bounds to the sequence length according to the sequence type: 0 to 10 for
 * NonNumeric, 1 to 20 otherwise. Without a NumberingSystemWindowViewModel, any value passes.
 */
using System.Globalization;
using System.Windows.Controls;

using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Admin.UI.Dialogs.Numbering;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
    public class NumberingSystemSequenceLengthRule : RangeRule
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var dataSource = Context.DataSource as NumberingSystemWindowViewModel;
            if (dataSource != null)
            {
                if (dataSource.SequenceNumberOptionsGroupDataContext.NumeringSystemSequenceType == NumberingSystemSequenceType.NonNumeric)
                {
                    // Example: with NonNumeric a length of 0 is inside 0 to 10. With any other
                    // type it is below the Min of 1.
                    Min = "0";
                    Max = "10";
                }
                else
                {
                    Min = "1";
                    Max = "20";
                }
         
                // The bounds are reset on each call just before the base check, so every
                // validation uses the bounds for the current sequence type.
                return base.DoValidate(value, cultureInfo);
            }

            return ValidationResult.ValidResult;
        }
    }
}
