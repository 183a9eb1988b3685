/*
 * Accepts a value only when it converts to a number greater than zero. An object array, as from a
 * multi-value binding, is judged by its first element.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Materials.Resources;

namespace LormeNix.Materials.View.Rules
{
    public class GreaterThanZeroValidationRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            try
            {
                var arrValue = value as object[];
                if (Convert.ToDouble(arrValue == null ? value : arrValue[0]) > 0)
                    return ValidationResult.ValidResult;
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, ex.Message);
            }

            return new ValidationResult(false, Message);
        }

        /// <summary>
        /// Resource keys here supply the rule's default plain and formatted messages.
        /// </summary>
        protected override string GetDefaultMessageId()
        {
            return "Validation_ValueMustBeGreaterThanZero";
        }

        protected override string GetDefaultFormattedMessageId()
        {
            return nameof(LormeNix.MaterialManagement.Resources.Resource.Validation_Format_ValueMustBeGreaterThanZero);
        }
    }
}
