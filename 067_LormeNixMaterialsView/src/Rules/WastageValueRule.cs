using System;
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Materials.View.Rules
{
    /// <summary>
    /// Fails a float wastage amount, paired with its WastageType, only when the amount is NaN;
    /// values of any other shape pass. The constructor passes ValidationStep.ConvertedProposedValue
    /// to the base rule.
    /// </summary>
    public class WastageValueRule : RuleBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public WastageValueRule() : base(ValidationStep.ConvertedProposedValue, false)
        {
        }

        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            if (!(value is Tuple<float, WastageType> tuple))
                return ValidationResult.ValidResult;

            // return invalid if the value is NaN
            return float.IsNaN(tuple.Item1) ? new ValidationResult(false, Message) : ValidationResult.ValidResult;
        }
    }
}
