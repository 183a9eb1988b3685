using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View.Rules
{
    /// <summary>
    /// Custom IMessageAware Validation Rule class for MaterialCosting cost columns.
    /// </summary>
    public class MaterialCostPriceValidationRule : RuleBase
    {

        private const string PercentageText = "Percentage";

        /// <summary>
        /// Performs the derived class specific validation logic and generates the appropriate ValidationResult.
        /// </summary>
        /// <param name="value">Value of the property to be validated.</param>
        /// <param name="cultureInfo">Culture information.</param>
        /// <returns>Instance of ValidationResult.</returns>
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // Null fails, but an empty string or the localized no-change text, in any case, passes
            // before any format check.
            if (value == null)
            {
                return new ValidationResult(false, Message);
            }

            var textValue = value.ToString();
            Debug.WriteLine("MaterialCostPriceValidationRule.DoValidate Value is " +textValue + ",  DataItem is " + 
                (DataItem==null?"null":DataItem.GetType().Name +" ("+DataItem.ToString()+")"));
            //if no value or no change set, pass this rule
            if (value.ToString() == string.Empty || string.Compare(value.ToString(), Resource.MaterialCosting_NoChange, true) == 0)
            {
                return ValidationResult.ValidResult;
            }
            
            // Currency is the default when DataItem is not a ChangeValueFormat, for example when
            // it is null.
            var changeValueFormat =  ChangeCostingAction.ChangeValueFormat.Currency;
            if (DataItem is ChangeCostingAction.ChangeValueFormat)
                changeValueFormat = (ChangeCostingAction.ChangeValueFormat) DataItem;

            Foundation.UI.Validation.Rules.FormatRule.FormatType type;
            switch(changeValueFormat)
            {
                case ChangeCostingAction.ChangeValueFormat.Currency:
                    type = Foundation.UI.Validation.Rules.FormatRule.FormatType.Currency;
                    break;
                case ChangeCostingAction.ChangeValueFormat.Factor:
                    type = Foundation.UI.Validation.Rules.FormatRule.FormatType.Number;
                    break;
                case ChangeCostingAction.ChangeValueFormat.Percentage:
                    type = Foundation.UI.Validation.Rules.FormatRule.FormatType.Percentage;
                    break;
                default:
                    // A value outside the three known formats throws instead of returning an
                    // invalid result.
                    throw new ArgumentOutOfRangeException("DataItem","Unsupported ChangeCostingAction.ChangeValueFormat encountered.");
            }

            //otherwise use the pre-existing Format rule logic
            Foundation.UI.Validation.Rules.FormatRule rule = new Foundation.UI.Validation.Rules.FormatRule() { Type = type };
            return rule.DoValidate(value, cultureInfo);
        }
    }
}
