using System;
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Materials.View.Rules
{
    public class AliasUniqueValueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // The alias check passes when the data source is not an InventoryViewModel. Item2 is
            // the Guid passed to DoesAliasExist along with the alias.
            if (!(Context.DataSource is InventoryViewModel viewModel))
                return ValidationResult.ValidResult;

            if (!(value is Tuple<string, Guid> tuple))
                return ValidationResult.ValidResult;

            // if the value is blank or null, just move on
            if (string.IsNullOrEmpty(tuple.Item1))
                return ValidationResult.ValidResult;

            // if the alias already exists, it is invalid
            if (viewModel.DoesAliasExist(tuple.Item2, tuple.Item1))
                return new ValidationResult(false, Message);

            return ValidationResult.ValidResult;
        }
    }
}
