/*
 * Validates the numeric and range settings of data-type definitions and returns every problem as a
 * BrokenRule instead of throwing. One method checks precision and scale together, and a second
 * returns the error keys for those same two properties. Range checking picks default bounds from
 * the entity's data-type kind and hands them to one of two private ValidateRange overloads. The
 * decimal overload adds an out-of-range check; the DateTime overload only checks that values parse
 * and are in order. Callers supply all message texts, so the helper holds no state and every
 * method is static.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic
{
    public class DataTypeEntityValidationHelper
    {
        #region Constants
        /// <summary>
        /// Property names used as the BrokenRule target, and for Precision and Scale also as the
        /// suffix of the error keys built below.
        /// </summary>
        private const string MinRange = "MinRange";
        private const string MaxRange = "MaxRange";
        private const string Precision = "Precision";
        private const string Scale = "Scale";
        #endregion

        #region Static Methods
        /// <summary>
        /// Accepts precision only from 3 through 37; null, 2 or 38 each give a Precision rule.
        /// Scale is checked only when precision is present: it must be non-null and no greater than
        /// precision, and scaleMsg is formatted with the precision as its {0} argument. For
        /// precision 10 and scale 12, one Scale rule is returned. For precision 2 and scale 1, only
        /// the Precision rule is returned, so the two rules can appear together or alone.
        /// </summary>
        public static List<BrokenRule> ValidatePrecisionAndScale(BaseEntity entity, byte? precision, byte? scale, string precisionMsg, string scaleMsg)
        {
            List<BrokenRule> rules = new List<BrokenRule>();
            BrokenRule rule = null;

            // Precision issue
            if (precision == null || precision <= 2 || precision >= 38)
            {
                rule = new BrokenRule(entity, Precision, precisionMsg);
                rules.Add(rule);
            }

            // Scale issue
            if (precision != null)
            {
                if (scale == null || scale < 0 || scale > precision)
                {
                    rule = new BrokenRule(entity, Scale, String.Format(scaleMsg, precision));
                    rules.Add(rule);
                }
            }

            return rules;
        }

        /// <summary>
        /// Returns two keys, Precision first and then Scale, each made by
        /// ValidationHelper.CreateErrorKey from the entity Id and the same property name the rules
        /// above use.
        /// </summary>
        public static List<string> GetScalePrecisionErrorKeys(BaseEntity entity)
        {
            List<string> keys = new List<string>();

            string key = ValidationHelper.CreateErrorKey(entity.Id, Precision);
            keys.Add(key);

            key = ValidationHelper.CreateErrorKey(entity.Id, Scale);
            keys.Add(key);

            return keys;
        }

        /// <summary>
        /// Returns an empty list when the entity or its DataType is null, when the type is text,
        /// and for any kind not listed in the switch. Each listed kind supplies the widest allowed
        /// bounds. The chosen ValidateRange overload uses them as defaults for empty settings and
        /// as limits for entered ones.
        /// </summary>
        public static List<BrokenRule> CheckRangeValidation(DataTypeEntity entity,
            string invalidFormatMsg, string outOfRangeFormat, string minMaxError)
        {
            List<BrokenRule> rules = new List<BrokenRule>();
            if (entity == null || entity.DataType == null || entity.DataType.ApplicationSelectionListItemType == ApplicationSelectionListItemType.BOFTextType)
            {
                return rules;
            }

            decimal minValue = 0M;
            decimal maxValue = 0M;

            switch (entity.DataType.ApplicationSelectionListItemType)
            {
                // Integer type
                case ApplicationSelectionListItemType.BOFIntegerType:
                case ApplicationSelectionListItemType.AttributeInteger:
                    minValue = Int32.MinValue;
                    maxValue = Int32.MaxValue;

                    rules.AddRange(ValidateRange(entity, minValue, maxValue, invalidFormatMsg, outOfRangeFormat, minMaxError));
                    break;

                // Depth
                case ApplicationSelectionListItemType.BOFDecimalType:
                    minValue = -99999999999999999.99M;
                    maxValue = 99999999999999999.99M;

                    rules.AddRange(ValidateRange(entity, minValue, maxValue, invalidFormatMsg, outOfRangeFormat, minMaxError));
                    break;

                // Distance
                case ApplicationSelectionListItemType.BOFLengthType:
                    minValue = -9999.9999M;
                    maxValue = 9999.9999M;

                    rules.AddRange(ValidateRange(entity, minValue, maxValue, invalidFormatMsg, outOfRangeFormat, minMaxError));
                    break;

                // Timber
                case ApplicationSelectionListItemType.BOFCurrencyType:
                    minValue = -922337203685477.5808M;
                    maxValue = 922337203685477.5807M;

                    rules.AddRange(ValidateRange(entity, minValue, maxValue, invalidFormatMsg, outOfRangeFormat, minMaxError));
                    break;

                // Byte
                case ApplicationSelectionListItemType.Byte:
                    // The int bounds convert implicitly to decimal, so the decimal overload
                    // handles bytes too; a MinRange of 300 is reported out of range with info 0
                    // and 255.
                    int minValueInt = 0;
                    int maxValueInt = 255;
                    rules.AddRange(ValidateRange(entity, minValueInt, maxValueInt, invalidFormatMsg, outOfRangeFormat, minMaxError));
                    break;

                // DateTime
                case ApplicationSelectionListItemType.BOFDateTimeType:
                case ApplicationSelectionListItemType.BOFDateType:
                    DateTime minValueDateTime = Constants.MinDateTime;
                    DateTime maxValueDateTime = Constants.MaxDateTime;
                    // Dates use the overload without outOfRangeFormat, so they are checked only
                    // for parse success and order.
                    rules.AddRange(ValidateRange(entity, minValueDateTime, maxValueDateTime, invalidFormatMsg, minMaxError));
                    break;
                default:
                    break;
            }

            return rules;
        }

        /// <summary>
        /// An empty setting keeps its default bound; a non-empty one must parse as decimal in the
        /// current culture and lie inside the default bounds. The order check runs only when no
        /// other rule was added, because a failed TryParse leaves the value at zero. Equal values
        /// fail: for an integer type, MinRange 5 and MaxRange 5 put the minMax message on both
        /// properties. An empty MinRange with MaxRange -2147483648 fails the same way, since the
        /// minimum defaults to that value.
        /// </summary>
        private static List<BrokenRule> ValidateRange(DataTypeEntity entity, decimal defaultMinValue, decimal defaultMaxValue,
            string invalidMsg, string outOfRangeMsg, string minMaxErrorMsg)
        {
            List<BrokenRule> rules = new List<BrokenRule>();
            decimal minValue = defaultMinValue;
            decimal maxValue = defaultMaxValue;

            if (!String.IsNullOrEmpty(entity.MinRange))
            {
                if (!Decimal.TryParse(entity.MinRange, out minValue))
                {
                    rules.Add(new BrokenRule(entity, MinRange, invalidMsg));
                }
                else if (minValue < defaultMinValue || minValue > defaultMaxValue)
                {
                    // The default bounds are passed as message arguments, for example -2147483648
                    // and 2147483647 for integers.
                    string[] info = { defaultMinValue.ToString() + "", defaultMaxValue.ToString() + "" };
                    rules.Add(new BrokenRule(entity, MinRange, outOfRangeMsg, info));
                }
            }

            if (!String.IsNullOrEmpty(entity.MaxRange))
            {
                if (!Decimal.TryParse(entity.MaxRange, out maxValue))
                {
                    rules.Add(new BrokenRule(entity, MaxRange, invalidMsg));
                }
                else if (maxValue < defaultMinValue || maxValue > defaultMaxValue)
                {
                    string[] info = { defaultMinValue.ToString() + "", defaultMaxValue.ToString() + "" };
                    rules.Add(new BrokenRule(entity, MaxRange, outOfRangeMsg, info));
                }
            }

            if (rules.Count == 0 && minValue >= maxValue)
            {
                rules.Add(new BrokenRule(entity, MinRange, minMaxErrorMsg));
                rules.Add(new BrokenRule(entity, MaxRange, minMaxErrorMsg));
            }

            return rules;
        }

        /// <summary>
        /// There is no out-of-range check here, and equal dates pass because only a strictly
        /// greater minimum is rejected. Parsing uses the current culture, and a failed parse skips
        /// the order check.
        /// </summary>
        private static List<BrokenRule> ValidateRange(DataTypeEntity entity, DateTime defaultMinValue, DateTime defaultMaxValue,
            string invalidMsg, string minMaxErrorMsg)
        {
            List<BrokenRule> rules = new List<BrokenRule>();
            DateTime minValue = defaultMinValue;
            DateTime maxValue = defaultMaxValue;

            // MinRange
            if (!String.IsNullOrEmpty(entity.MinRange))
            {
                if (!DateTime.TryParse(entity.MinRange, out minValue))
                {
                    rules.Add(new BrokenRule(entity, MinRange, invalidMsg));
                }
            }

            // MaxRange
            if (!String.IsNullOrEmpty(entity.MaxRange))
            {
                if (!DateTime.TryParse(entity.MaxRange, out maxValue))
                {
                    rules.Add(new BrokenRule(entity, MaxRange, invalidMsg));
                }
            }

            if (rules.Count == 0 && minValue > maxValue)
            {
                rules.Add(new BrokenRule(entity, MinRange, minMaxErrorMsg));
                rules.Add(new BrokenRule(entity, MaxRange, minMaxErrorMsg));
            }

            return rules;
        }
        #endregion
    }
}
