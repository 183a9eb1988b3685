/*
 * Applies RangeRule bounds to the length of the value's text instead of the value itself, on the
 * raw proposed value; null counts as length 0. Example: Max '5' and 'abcdef' give 6 <= 5, which
 * fails.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace LormeNix.Foundation.UI.Validation.Rules
{
    [Serializable]
    public class TextLengthRule : RangeRule
    {
        public TextLengthRule() : base(ValidationStep.RawProposedValue)
        {
            MinOperator = OperatorType.GreaterThanOrEqual;
            MaxOperator = OperatorType.LessThanOrEqual;
        }

        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            int length = value == null ? 0 : value.ToString().Length;
            return base.DoValidate(length, cultureInfo);
        }

        protected override string GetDefaultMessageId()
        {
            return "Validation_OutOfLength";
        }

        protected override string GetDefaultFormattedMessageId()
        {
            return "Validation_Format_OutOfLength";
        }
    }
}
