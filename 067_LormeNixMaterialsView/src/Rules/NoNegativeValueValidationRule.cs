using System;
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Materials.Resources;

namespace LormeNix.Materials.View.Rules
{
    public class NoNegativeValueValidationRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var returnResult = ValidationResult.ValidResult;
            try
            {
                var arrValue = value as object[];
                if (Convert.ToDouble(arrValue == null ? value : arrValue[0]) < 0)
                    returnResult = new ValidationResult(false, Message);
            }
            catch (Exception ex)
            {
                // A conversion error, such as the text "abc" or an empty array, fails with the
                // exception's own message instead of Message.
                returnResult = new ValidationResult(false, ex.Message);
            }

            return returnResult;
        }

        /// <summary>
        /// Resource keys here supply the rule's default plain and formatted messages.
        /// </summary>
        protected override string GetDefaultMessageId()
        {
            return "Validation_ValueCannotBeNegative";
        }

        protected override string GetDefaultFormattedMessageId()
        {
            return nameof(LormeNix.MaterialManagement.Resources.Resource.Validation_Format_ValueCannotBeNegative);
        }
    }
}
