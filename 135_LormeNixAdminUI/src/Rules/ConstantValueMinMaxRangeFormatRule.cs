/*
 * Adds a required-value check for input constants ahead of the data-type format and min/max range
 * checks inherited from DataTypeEntityMinMaxRangeFormatRule. The constant comes from the bound
 * item, which may be a Constant or a ConstantValue that refers to one. When no constant is found,
 * validation passes.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.Resources;

namespace LormeNix.Admin.UI.Rules
{
	/// <summary>
	/// Validation Rule for Constants MinimumValue/MaximumValue Format and Range.
	/// </summary>
	public class ConstantValueMinMaxRangeFormatRule : DataTypeEntityMinMaxRangeFormatRule
	{
		/// <summary>
		/// Implementation of the rule.
		/// </summary>
		/// <param name="value">Property Value.</param>
		/// <param name="cultureInfo">culture info.</param>
		/// <returns>The Validation Result.</returns>
		public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
		{
            Constant constant = GetConstant();
			if (constant != null)
			{
				// Boolean inputs skip the required check, and non-input constants go straight to
				// the base checks.
				if (constant.ObjectType == ObjectType.Input && constant.DataType != DataType.Boolean)
				{
					// A value made only of spaces counts as missing, the same as null.
					if (value is null || value.ToString().Trim() == string.Empty)
					{
						// FormattedMessageId is set together with the returned required-field
						// message.
						FormattedMessageId = "Validation_Format_FieldIsRequired";
						return new ValidationResult(false, Resource.Validation_FieldIsRequired);
					}
				}
				return base.DoValidate(value, cultureInfo);
			}
            return ValidationResult.ValidResult;
		}

        /// <summary>
        /// Resolves the constant either from DataItem directly or through a ConstantValue's
        /// Constant property. Any other item yields null.
        /// </summary>
        private Constant GetConstant()
        {
            Constant constant = DataItem as Constant;
            if (constant == null)
            {
                if (DataItem is ConstantValue constantValue)
                {
                    constant = constantValue.Constant;
                }
            }

            return constant;
		}
    }
}
