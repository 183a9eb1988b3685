/*
 * Checks a raw string against a user-defined field's data type and its optional MinRange and
 * MaxRange. A blank value for a non-text field fails only when the field has a bound. Non-blank
 * values go to a per-type validator. Each numeric or date validator parses the value and any
 * bounds, uses default bounds when none are set, fails on an unparseable bound, and compares
 * inclusively. Data types without a case, and blank values that pass the first check, are treated
 * as valid.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{    
    public class UserDefinedValueVerificationHelper : IUserDefinedValueVerificationHelper
    {
        public UserDefinedValueVerificationHelper()
        {

        }

        public bool VerifyUserDefinedValue(LormeNix.Common.BusinessEntities.UserDefinedFields.UserDefinedField udf, string udvValue)
        {
            bool valid = true;
            // Example: a Decimal field with MinRange "0" and value "" fails, while the same field
            // with no bounds accepts "".
            if (udf.DataType != LormeNix.Common.BusinessEntities.DataType.Text && string.IsNullOrWhiteSpace(udvValue))
            {
                if (!string.IsNullOrWhiteSpace(udf.MinRange) || !string.IsNullOrWhiteSpace(udf.MaxRange))
                {
                    return valid = false;
                }
            }
            // The switch has no default branch, so any data type not listed here is accepted
            // unchecked.
            if (!string.IsNullOrWhiteSpace(udvValue))
            {
                switch (udf.DataType)
                {
                    case LormeNix.Common.BusinessEntities.DataType.Boolean:
                        bool isout;
                        // Accepts "true" or "false" in any letter case but not "1" or "yes";
                        // bounds are ignored for booleans.
                        valid = Boolean.TryParse(udvValue, out isout);
                        break;
                    case LormeNix.Common.BusinessEntities.DataType.Text:
                        // Text ignores the field's bounds and checks only length; a 256-character
                        // value fails, and 255 passes.
                        valid = DoValidateText(udvValue);
                        break;
                    case LormeNix.Common.BusinessEntities.DataType.Date:
                        valid = DoValidateDateTime(udvValue, udf);
                        break;
                    case LormeNix.Common.BusinessEntities.DataType.Decimal:
                        valid = DoValidateDecimal(udvValue, udf);
                        break;
                    case LormeNix.Common.BusinessEntities.DataType.Length:
                        valid = DoValidateLength(udvValue, udf);
                        break;
                    case LormeNix.Common.BusinessEntities.DataType.Currency:
                        valid = DoValidateCurrency(udvValue, udf);
                        break;
                    case LormeNix.Common.BusinessEntities.DataType.Percentage:
                        valid = DoValidatePercentage(udvValue, udf);
                        break;
                }
            }
            return valid;
        }

        private bool DoValidatePercentage(string strValue, LormeNix.Common.BusinessEntities.IDataTypeEntity entity)
        {
            // Default bounds used when the field sets none; a bound given by the field replaces
            // the default entirely, so "12000" fails without bounds but passes with MaxRange
            // "20000".
            const double cNegativeNumber = -9999.9999;
            const double cPositiveNumber = 9999.9999;

            double doubleValue;
            // Double.TryParse uses the current culture, so the value and both bounds must be
            // written in that culture's number format.
            if (!Double.TryParse(strValue, out doubleValue))
                return false;
            double minRange = cNegativeNumber;
            // A bound that is present but unparseable fails the value even when the value itself
            // is well formed.
            if (entity.MinRange != null && entity.MinRange.Trim().Length > 0)
                if (!Double.TryParse(entity.MinRange, out minRange))
                    return false;
            double maxRange = cPositiveNumber;
            if (entity.MaxRange != null && entity.MaxRange.Trim().Length > 0)
                if (!Double.TryParse(entity.MaxRange, out maxRange))
                    return false;
            // Both ends are inclusive: a value equal to MinRange or MaxRange passes.
            if (doubleValue < minRange || doubleValue > maxRange)
                return false;
            return true;
        }

        private bool DoValidateText(string strValue)
        {
            string valueStr = string.IsNullOrWhiteSpace(strValue) ? string.Empty : strValue;
            int minTextLength = 0;
            int maxTextLength = 255;
            if (valueStr.Length < minTextLength || valueStr.Length > maxTextLength)
                return false;
            return true;
        }

        private bool DoValidateDateTime(string strValue, LormeNix.Common.BusinessEntities.IDataTypeEntity entity)
        {
            DateTime dtMin = new DateTime(1753, 1, 1);   //SQL minimum date
            DateTime dtMax = new DateTime(9999, 12, 31);  //SQL maximum date

            DateTime dtValue;
            // The value must match yyyy-MM-dd exactly, but the bounds below use DateTime.TryParse
            // with the current culture, so bounds may be written in other formats.
            if (!DateTime.TryParseExact(strValue, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtValue))
                return false;

            if (!string.IsNullOrWhiteSpace(entity.MinRange))
            {
                if (!DateTime.TryParse(entity.MinRange, out dtMin))
                    return false;
            }
            if (!string.IsNullOrWhiteSpace(entity.MaxRange))
            {
                if (!DateTime.TryParse(entity.MaxRange, out dtMax))
                    return false;
            }
            // The parsed value has no time part, so it is compared as midnight of that day against
            // the bounds.
            if (dtValue < dtMin || dtValue > dtMax)
                return false;
            return true;
        }

        private bool DoValidateCurrency(string strValue, LormeNix.Common.BusinessEntities.IDataTypeEntity entity)
        {
            // Currency is parsed as a double, like Percentage, but with much wider default bounds.
            const double cNegativeNumber = -922337203685477.5808;
            const double cPositiveNumber = +922337203685477.5807;

            double doubleValue;
            if (!Double.TryParse(strValue, out doubleValue))
                return false;
            double minRange = cNegativeNumber;
            if (entity.MinRange != null && entity.MinRange.Trim().Length > 0)
                if (!Double.TryParse(entity.MinRange, out minRange))
                    return false;
            double maxRange = cPositiveNumber;
            if (entity.MaxRange != null && entity.MaxRange.Trim().Length > 0)
                if (!Double.TryParse(entity.MaxRange, out maxRange))
                    return false;
            if (doubleValue < minRange || doubleValue > maxRange)
                return false;
            return true;
        }

        private bool DoValidateLength(string strValue, LormeNix.Common.BusinessEntities.IDataTypeEntity entity)
        {
            // Length is parsed as a decimal, which keeps all five fractional digits of the default
            // bounds exactly.
            const decimal cNegativeNumber = -999999999999.99999M;
            const decimal cPositiveNumber = +999999999999.99999M;
            decimal decimalValue;
            if (!Decimal.TryParse(strValue, out decimalValue))
                return false;
            decimal minRange = cNegativeNumber;
            if (entity.MinRange != null && entity.MinRange.Trim().Length > 0)
                if (!Decimal.TryParse(entity.MinRange, out minRange))
                    return false;
            decimal maxRange = cPositiveNumber;
            if (entity.MaxRange != null && entity.MaxRange.Trim().Length > 0)
                if (!Decimal.TryParse(entity.MaxRange, out maxRange))
                    return false;
            if (decimalValue < minRange || decimalValue > maxRange)
                return false;
            return true;
        }

        private bool DoValidateDecimal(string strValue, LormeNix.Common.BusinessEntities.IDataTypeEntity entity)
        {
            // With no bounds, any string that parses as a decimal passes; numbers beyond the
            // decimal range already fail in TryParse.
            const decimal NEGATIVEMAX = decimal.MinValue;
            const decimal POSITIVEMAX = decimal.MaxValue;

            decimal decimalValue;
            if (!Decimal.TryParse(strValue, out decimalValue))
                return false;
            decimal minRange = NEGATIVEMAX;
            if (entity.MinRange != null && entity.MinRange.Trim().Length > 0)
                if (!Decimal.TryParse(entity.MinRange, out minRange))
                    return false;
            decimal maxRange = POSITIVEMAX;
            if (entity.MaxRange != null && entity.MaxRange.Trim().Length > 0)
                if (!Decimal.TryParse(entity.MaxRange, out maxRange))
                    return false;
            if (decimalValue < minRange || decimalValue > maxRange)
                return false;
            return true;
        }
    }
}
