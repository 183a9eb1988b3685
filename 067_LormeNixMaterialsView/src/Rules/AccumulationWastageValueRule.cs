using System;
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Materials.Resources;

namespace LormeNix.Materials.View.Rules
{
    public class AccumulationWastageValueRule : RuleBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AccumulationWastageValueRule() : base(ValidationStep.ConvertedProposedValue, false)
        {

        }

        /// <summary>
        /// A value that is not a (double, WastageType) pair passes. None always passes. Otherwise
        /// the value must be a non-negative number that is not NaN, and for Value it must be a
        /// whole number within 0.0001. For example, 3.00005 passes and 3.2 fails.
        /// </summary>
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            if (!(value is Tuple<double, WastageType> tuple))
                return ValidationResult.ValidResult;

            // return valid if this is none
            if (tuple.Item2 == WastageType.None)
                return ValidationResult.ValidResult;

            // return invalid if this is a value and it is NaN or negative
            if (!double.IsNaN(tuple.Item1) && tuple.Item1 >= 0)
            {
                // if this is a value, make sure it is a whole number
                if (tuple.Item2 != WastageType.Value ||
                    Math.Abs(tuple.Item1 - Math.Round(tuple.Item1)) <= 0.0001)
                    return ValidationResult.ValidResult;
            }

            return new ValidationResult(false, Message);
        }
    }
}
