/*
 * Validation rule that leaves the decision to the context's data source when that source
 * implements ILocalValidatable.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Materials.View
{
    public class LocalValidationRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var result = ValidationResult.ValidResult;
            if (this.Context != null)
            {
                // Valid when Context is null or the source lacks the interface; a false result
                // fails with this.Message.
                if (this.Context.DataSource is ILocalValidatable dataSource && (!dataSource.DoLocalValidate(value, this)))
                {
                    result = new ValidationResult(false, this.Message);
                }
            }

            return result;
        }
    }
}
