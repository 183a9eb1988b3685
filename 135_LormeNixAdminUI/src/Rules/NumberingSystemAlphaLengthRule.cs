/*
 * Limits the alpha length field to RangeRule bounds of 1 to 10 when the sequence type is
 * NonNumeric. For other sequence types, or without a NumberingSystemWindowViewModel, any value
 * passes.
 */
using System.Globalization;
using System.Windows.Controls;

using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Admin.UI.Dialogs.Numbering;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
    public class NumberingSystemAlphaLengthRule : RangeRule
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var dataSource = Context.DataSource as NumberingSystemWindowViewModel;
            if (dataSource != null && dataSource.SequenceNumberOptionsGroupDataContext.NumeringSystemSequenceType == NumberingSystemSequenceType.NonNumeric)
            {
                // The bounds are written as strings into the inherited Min and Max just before
                // base.DoValidate runs, and they remain on the rule instance after the call.
                Min = "1";
                Max = "10";

                return base.DoValidate(value, cultureInfo);
            }

            return ValidationResult.ValidResult;
        }
    }
}
