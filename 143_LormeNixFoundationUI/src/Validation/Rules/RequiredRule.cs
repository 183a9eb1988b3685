/*
 * Fails a value that is null or whose ToString is empty or only white space, returning the base
 * message. Anything else passes, including the number 0 or false, since their text is not blank.
 */
using System;
using System.Windows.Controls;
using System.Globalization;

namespace LormeNix.Foundation.UI.Validation.Rules
{
    [Serializable]
    public class RequiredRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            if ( value == null || string.IsNullOrEmpty( value.ToString() ) || value.ToString().Trim().Length == 0 )
            {
                return new ValidationResult( false, Message );
            }
            else
            {
                return ValidationResult.ValidResult;
            }
        }

        protected override string GetDefaultMessageId()
        {
            return "Validation_FieldIsRequired";
        }

        protected override string GetDefaultFormattedMessageId()
        {
            return "Validation_Format_FieldIsRequired";
        }
    }
}
