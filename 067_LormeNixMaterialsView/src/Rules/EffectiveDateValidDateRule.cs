/*
 * Rejects a DateTime earlier than today and shows an error box alongside the failure. Only the
 * date parts are compared, so any time today passes, and any value that is not a DateTime passes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Materials.View.Rules
{
    public class EffectiveDateValidDateRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var returnResult = ValidationResult.ValidResult;

            if (value is DateTime)
            {
                var dt = (DateTime)value;

                if (dt.Date < DateTime.Now.Date)
                {
                    returnResult = new ValidationResult(false, Message);
                    MessageBoxEx.ShowErrorMessage(Message);
                }
            }
            return returnResult;
        }
    }
}
