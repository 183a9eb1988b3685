/*
 * Checks a text entry against the data type and the optional MinRange/MaxRange strings of the
 * bound IDataTypeEntity (DataItem). DoValidate chooses one DoValidate* helper by DataType. Each
 * helper parses the entry and any non-blank bound in that type, keeps a type-wide default for a
 * blank bound, and returns null when the entry is in range. Parse failures set MessageId. Range
 * failures set FormattedMessageId and FormattedMessageParameters on the rule, so the same key and
 * arguments sit beside the returned ValidationResult. DoValidate turns a null outcome into
 * ValidResult.
 */
using System.Globalization;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.Resources.LabelResources.aeBSE;
using LormeNix.Administration.Resources.LabelResources.afSYS;
using LormeNix.Administration.Resources.LabelResources.ancSYS;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.Resources;
using System;
using System.Diagnostics.CodeAnalysis;
using LormeNix.Foundation.Units.UI;
using LormeNix.TransferCenter.SharedTypes;
using System.Windows.Controls;

namespace LormeNix.Admin.UI.Rules
{
    public class DataTypeEntityMinMaxRangeFormatRule : RuleBase
    {
		/// <summary>
		/// Only one outcome is kept: either the required-field failure for a blank entry or the
		/// result of the type-specific helper, because a blank entry never reaches the helpers.
		/// </summary>
		public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            ValidationResult result = null;

			// When DataItem is not an IDataTypeEntity, nothing is checked and the entry passes.
			var entity = DataItem as IDataTypeEntity;
			string strValue = value == null ? null : value.ToString();
			if (entity != null)
			{
				// Don't validate MinMax when the field is empty.
			    if (entity.DataType != DataType.ListOfValues && string.IsNullOrWhiteSpace(strValue))
			    {
					// A blank entry fails only when at least one bound is configured. ListOfValues
					// is excluded, so a blank list value always passes. With both bounds null,
					// result stays null and the entry is valid.
					if (entity.MinRange != null || entity.MaxRange != null)
					{
						FormattedMessageId = "Validation_Format_FieldIsRequired";
						result = new ValidationResult(false, Resource.Validation_FieldIsRequired);
					}
				}
                // Any DataType not tested below leaves result null, so such entries pass whatever
                // they contain.
                if (!string.IsNullOrWhiteSpace(strValue))
                {
                    if (entity.DataType == DataType.Decimal)
                    {
                        result = DoValidateDecimal(strValue, entity);
                    }
                    else if (entity.DataType == DataType.Length)
                    {
                        result = DoValidateLength(strValue, entity);
                    }
                    else if (entity.DataType == DataType.Currency)
                    {
                        result = DoValidateCurrency(strValue, entity);
                    }
                    else if (entity.DataType == DataType.DateTime)
                    {
                        result = DoValidateDateTime(strValue, entity);
                    }
                    else if (entity.DataType == DataType.Time)
                    {
                        result = DoValidateTime(strValue, entity);
                    }
                    else if (entity.DataType == DataType.ListOfValues)
                    {
                        // ListOfValues entries are checked only for text length against the common
                        // constants. The entity's MinRange and MaxRange are not read for this
                        // type.
                        result = DoValidateText(strValue);
                    }
                    else if (entity.DataType == DataType.Percentage)
                    {
                        result = DoValidatePercentage(strValue, entity);
                    }
                }
			}

			// A null from a helper means the entry was in range.
			if (result == null)
			    result = ValidationResult.ValidResult;

			return result;
		}

        /// <summary>
        /// Works in doubles. The message shows the entry and both bounds multiplied by 100, so a
        /// stored fraction is displayed as a percent figure.
        /// </summary>
        private ValidationResult DoValidatePercentage(string strValue, IDataTypeEntity entity)
        {
            double value = 0.0; 
            // These common-constant defaults stay in force for any side whose range string is null
            // or blank, because the TryParse below is skipped by short-circuit.
            double minimumRangeValue = (double)LormeNix.Common.Constants.MinPercent;
            double maximumRangeValue = (double)LormeNix.Common.Constants.MaxPercent;

            // An entry that does not parse as a number under the current culture reports the same
            // out-of-range message as a bad bound, through MessageId rather than
            // FormattedMessageId.
            if (!double.TryParse(strValue, out value))
            {
                MessageId = "Validation_Format_OutOfRange";
                return new ValidationResult(false, Resource.Validation_Format_OutOfRange);
            }

            // A non-blank MinRange that cannot be parsed fails the entry itself, whatever the
            // entry holds.
            if (entity.MinRange != null && entity.MinRange.Trim().Length > 0 && !double.TryParse(entity.MinRange, out minimumRangeValue))
            {
                MessageId = "Validation_Format_OutOfRange";
                return new ValidationResult(false, Resource.Validation_Format_OutOfRange);
            }
            if (entity.MaxRange != null && entity.MaxRange.Trim().Length > 0 && !double.TryParse(entity.MaxRange, out maximumRangeValue))
            {
                MessageId = "Validation_Format_OutOfRange";
                return new ValidationResult(false, Resource.Validation_Format_OutOfRange);
            }

            // Both bounds are inclusive. For example, entry "0.5" with MaxRange "0.25" fails, and
            // the parameters read "50", the minimum times 100, and "25".
            if (value < minimumRangeValue || value > maximumRangeValue)
            {
                FormattedMessageId = "System_OutOfGreaterThanOrEqualMinimumAndLessThanOrEqualMaximumRange";
                FormattedMessageParameters = new string[] { (value *100).ToString(), (minimumRangeValue *100).ToString(), (maximumRangeValue*100).ToString() };
                return new ValidationResult(false,
                                            string.Format(Resource.System_OutOfGreaterThanOrEqualMinimumAndLessThanOrEqualMaximumRange,
                                                          FormattedMessageParameters));
            }

            return null;
        }

		/// <summary>
		/// Length-only check using the common minimum and maximum text lengths.
		/// </summary>
		private ValidationResult DoValidateText(string strValue)
		{
			string text = strValue;
			int minimumTextValue = LormeNix.Common.Constants.MinTextLength;
			int maximumTextValue = LormeNix.Common.Constants.MaxTextLength;

			// Both limits are inclusive. The first parameter is the actual length, followed by the
			// two limits.
			if (text.Length < minimumTextValue || text.Length > maximumTextValue)
			{
				FormattedMessageId = "System_OutOfGreaterThanOrEqualMinimumAndLessThanOrEqualMaximumRange";
				FormattedMessageParameters = new string[] {text.Length.ToString(), minimumTextValue.ToString(), maximumTextValue.ToString() };
				return new ValidationResult(false,
											string.Format(Resource.System_OutOfGreaterThanOrEqualMinimumAndLessThanOrEqualMaximumRange,
														  FormattedMessageParameters));
			}

			return null;
		}
    	private ValidationResult DoValidateDateTime(string strValue, IDataTypeEntity entity)
        {
            DateTime value;
            // These fixed dates are the bounds whenever the matching range string is blank.
            DateTime minimumRangeValue = new DateTime(1753, 1, 1);
            DateTime maximumRangeValue = new DateTime(9999, 12, 31);

            // The entry and both bounds are parsed with the current culture, so a range string
            // saved under another culture's date order may fail to parse here.
            if (!DateTime.TryParse(strValue, out value))
            {
                MessageId = "Validation_Format_OutOfRange";
                return new ValidationResult(false, Resource.Validation_Format_OutOfRange);
            }
            if (!string.IsNullOrWhiteSpace(entity.MinRange) && !DateTime.TryParse(entity.MinRange, out minimumRangeValue))
            {
                MessageId = "Validation_Format_OutOfRange";
                return new ValidationResult(false, Resource.Validation_Format_OutOfRange);
            }
            if (!string.IsNullOrWhiteSpace(entity.MaxRange) && !DateTime.TryParse(entity.MaxRange, out maximumRangeValue))
            {
                MessageId = "Validation_Format_OutOfRange";
                return new ValidationResult(false, Resource.Validation_Format_OutOfRange);
            }

            if (value < minimumRangeValue || value > maximumRangeValue)
            {
                FormattedMessageId = "System_OutOfGreaterThanOrEqualMinimumAndLessThanOrEqualMaximumRange";
                // Values are shown as short dates, so two values on the same day but at different
                // times look identical in the message.
                FormattedMessageParameters = new string[] { value.ToShortDateString(), minimumRangeValue.ToShortDateString(), maximumRangeValue.ToShortDateString() };
                return new ValidationResult(false,
                                            string.Format(Resource.System_OutOfGreaterThanOrEqualMinimumAndLessThanOrEqualMaximumRange,
                                                          FormattedMessageParameters));
            }
            
            return null;
        }
		
        /// <summary>
        /// Compares times of day. The defaults run from midnight to 23:59 on the year-one date.
        /// </summary>
        private ValidationResult DoValidateTime(string strValue, IDataTypeEntity entity)
        {
            DateTime value;
            DateTime minimumRangeValue = new DateTime(1, 1, 1, 0, 0, 0);
            DateTime maximumRangeValue = new DateTime(1, 1, 1, 23, 59, 0);

            // NoCurrentDateDefault puts a time-only string on the year-one date instead of today,
            // so it compares against the bounds above. For example, "23:59:30" becomes 0001-01-01
            // 23:59:30, which exceeds the default maximum and fails.
            if (!DateTime.TryParse(strValue, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out value))
            {
                MessageId = "Validation_Format_OutOfRange";
                return new ValidationResult(false, Resource.Validation_Format_OutOfRange);
            }

            // Bounds use the same culture and style as the entry, so a time-only bound also lands
            // on the year-one date.
            if (!string.IsNullOrWhiteSpace(entity.MinRange) && !DateTime.TryParse(entity.MinRange, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out minimumRangeValue))
            {
                MessageId = "Validation_Format_OutOfRange";
                return new ValidationResult(false, Resource.Validation_Format_OutOfRange);
            }

            if (!string.IsNullOrWhiteSpace(entity.MaxRange) && !DateTime.TryParse(entity.MaxRange, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out maximumRangeValue))
            {
                MessageId = "Validation_Format_OutOfRange";
                return new ValidationResult(false, Resource.Validation_Format_OutOfRange);
            }

            if (value < minimumRangeValue || value > maximumRangeValue)
            {
                FormattedMessageId = "System_OutOfGreaterThanOrEqualMinimumAndLessThanOrEqualMaximumRange";
                // The "t" short-time pattern of the current culture formats all three values in
                // the message.
                FormattedMessageParameters = new string[] { value.ToString("t"), minimumRangeValue.ToString("t"),maximumRangeValue.ToString("t") };
                return new ValidationResult(false,
                                            string.Format(Resource.System_OutOfGreaterThanOrEqualMinimumAndLessThanOrEqualMaximumRange,
                                                          FormattedMessageParameters));
            }
            return null;
        }

        /// <summary>
        /// Currency is parsed and compared as double under the current culture.
        /// </summary>
        private ValidationResult DoValidateCurrency(string strValue, IDataTypeEntity entity)
		{
			double value;
			
			// Fixed defaults that apply only to a side whose range string is blank.
			double minimumRangeValue = -922337203685477.6;
			double maximumRangeValue = 922337203685477.6;

			if (!double.TryParse(strValue, out value))
			{
				MessageId = "Validation_Format_OutOfRange";
				return new ValidationResult(false, Resource.Validation_Format_OutOfRange);
			}

            if (entity.MinRange != null && entity.MinRange.Trim().Length > 0 && !double.TryParse(entity.MinRange, out minimumRangeValue))
			{
				MessageId = "Validation_Format_OutOfRange";
				return new ValidationResult(false, Resource.Validation_Format_OutOfRange);
			}
			if (entity.MaxRange != null && entity.MaxRange.Trim().Length > 0 && !double.TryParse(entity.MaxRange, out maximumRangeValue))
			{
				MessageId = "Validation_Format_OutOfRange";
				return new ValidationResult(false, Resource.Validation_Format_OutOfRange);
			}

			if (value < minimumRangeValue || value > maximumRangeValue)
			{
				FormattedMessageId = "System_OutOfGreaterThanOrEqualMinimumAndLessThanOrEqualMaximumRange";
				// Parameters use default double formatting, not a currency format.
				FormattedMessageParameters = new string[] { value.ToString(), minimumRangeValue.ToString(), maximumRangeValue.ToString() };
				return new ValidationResult(false,
											string.Format(Resource.System_OutOfGreaterThanOrEqualMinimumAndLessThanOrEqualMaximumRange,
														  FormattedMessageParameters));
			}
			return null;
		}

        /// <summary>
        /// Default bounds are the common constants' smallest and largest decimals; the value and bounds are
        /// parsed as decimal so comparisons are exact.
        /// </summary>
        private ValidationResult DoValidateLength(string strValue, IDataTypeEntity entity)
        {
            // The entry is parsed as decimal under the current culture before any bound is read.
            decimal value = 0.0m;

			decimal minimumRangeValue = LormeNix.Common.Constants.MinDecimal;
            decimal maximumRangeValue = LormeNix.Common.Constants.MaxDecimal;
			if (!decimal.TryParse(strValue, out value))
            {
                MessageId = "Validation_Format_OutOfRange";
                return new ValidationResult(false, Resource.Validation_Format_OutOfRange);
            }

			// As with the other types, a blank bound keeps its constant default and a non-blank
			// bound that does not parse fails the entry.
			if (entity.MinRange != null && entity.MinRange.Trim().Length > 0 && !decimal.TryParse(entity.MinRange, out minimumRangeValue))
            {
                MessageId = "Validation_Format_OutOfRange";
                return new ValidationResult(false, Resource.Validation_Format_OutOfRange);
            }
            if (entity.MaxRange != null && entity.MaxRange.Trim().Length > 0 && !decimal.TryParse(entity.MaxRange, out maximumRangeValue))
            {
                MessageId = "Validation_Format_OutOfRange";
                return new ValidationResult(false, Resource.Validation_Format_OutOfRange);
            }
	    
            // Both bounds are inclusive. For example, "10.5" with MaxRange "10" fails, while "10"
            // passes.
            if (value < minimumRangeValue || value > maximumRangeValue)
            {
                FormattedMessageId = "System_OutOfGreaterThanOrEqualMinimumAndLessThanOrEqualMaximumRange";
                // The message shows the raw range strings and the entry passed through
                // StringLengthConverter for display, not the parsed decimals or the defaults.
                var converter = new StringLengthConverter(); 
                var minString = converter.Convert( entity.MinRange, null, null, CultureInfo.CurrentCulture);
                var maxString = converter.Convert( entity.MaxRange, null, null, CultureInfo.CurrentCulture);
                var valueString = converter.Convert(value.ToString(), null, null, CultureInfo.CurrentCulture);
                
                // When the converter returns null, the raw text is used instead, so a side with no
                // configured bound can appear empty in the message.
                FormattedMessageParameters = new string[] { 
                    valueString != null ? valueString.ToString() : value.ToString(), 
                    minString != null ? minString.ToString() : entity.MinRange, 
                    maxString != null ? maxString.ToString() : entity.MaxRange
                    
                };
                return new ValidationResult(false,
                                            string.Format(Resource.System_OutOfGreaterThanOrEqualMinimumAndLessThanOrEqualMaximumRange,
                                                          FormattedMessageParameters));
            }
            return null;
        }

        /// <summary>
        /// Plain decimal check whose display parameters use default decimal formatting.
        /// </summary>
        private ValidationResult DoValidateDecimal(string strValue, IDataTypeEntity entity)
        {
            decimal value = 0.0m;

            // A blank bound keeps decimal.MinValue or decimal.MaxValue, so that side can never
            // reject.
            decimal minimumRangeValue = decimal.MinValue;
            decimal maximumRangeValue = decimal.MaxValue;
            if (!decimal.TryParse(strValue, out value))
            {
                MessageId = "Validation_Format_OutOfRange";
                return new ValidationResult(false, Resource.Validation_Format_OutOfRange);
            }

            if (entity.MinRange != null && entity.MinRange.Trim().Length > 0 && !decimal.TryParse(entity.MinRange, out minimumRangeValue))
            {
                MessageId = "Validation_Format_OutOfRange";
                return new ValidationResult(false, Resource.Validation_Format_OutOfRange);
            }
            if (entity.MaxRange != null && entity.MaxRange.Trim().Length > 0 && !decimal.TryParse(entity.MaxRange, out maximumRangeValue))
            {
                MessageId = "Validation_Format_OutOfRange";
                return new ValidationResult(false, Resource.Validation_Format_OutOfRange);
            }

            // For example, MinRange "10" with a blank MaxRange rejects "9.5", and the parameters
            // are "9.5", "10" and decimal.MaxValue as text.
            if (value < minimumRangeValue || value > maximumRangeValue)
            {
                FormattedMessageId = "System_OutOfGreaterThanOrEqualMinimumAndLessThanOrEqualMaximumRange";
                FormattedMessageParameters = new string[] { value.ToString(), minimumRangeValue.ToString(), maximumRangeValue.ToString() };
                return new ValidationResult(false,
                                            string.Format(Resource.System_OutOfGreaterThanOrEqualMinimumAndLessThanOrEqualMaximumRange,
                                                          FormattedMessageParameters));
            }

            return null;
        }

    }
}
