/*
 * Compares the validated value with another property of the data item, read through PropertyPath.
 * Depending on Type, DoValidate either builds a RangeRule or TextLengthRule that uses the other
 * property as a lower bound with the configured operator, or checks digit counts against a limit
 * read from that property. Rules configured as DependencySide never fail here.
 * DependencyPropertyRule uses RulesPathOfDependencyProperty to revalidate the other side after
 * this value passes.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;


namespace LormeNix.Foundation.UI.Validation.Rules
{
    [Serializable]
    public class PropertyValueComparisonRule : RuleBase
    {
        public PropertyValueComparisonRule() : base(ValidationStep.ConvertedProposedValue, false)
        {
        }

        /// <summary>
        /// Number and Percentage compare values, Length compares text length, and Precision and
        /// Scale compare digit counts.
        /// </summary>
        public enum DependencyType
        {
            Number,
            Length,
            Precision,
            Scale,
            Percentage,
        }

        private DependencyType _type;
        private OperatorType _operator;
        private string _propertyPath;
        private string _rulesPathOfDependencyProperty;
        /// <summary>
        /// BothSides by default, so the comparison runs on this side unless it is configured as
        /// DependencySide.
        /// </summary>
        private DependencyValidationType _dependencyValidationType = DependencyValidationType.BothSides;

        [System.Xml.Serialization.XmlAttribute]
        public DependencyValidationType DependencyValidationType
        {
            get
            {
                return _dependencyValidationType;
            }
            set
            {
                _dependencyValidationType = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public DependencyType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public OperatorType Operator
        {
            get
            {
                return _operator;
            }
            set
            {
                _operator = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string PropertyPath
        {
            get
            {
                return _propertyPath;
            }
            set
            {
                _propertyPath = value;
            }
        }

        /// <summary>
        /// Falls back to PropertyPath when unset or empty, so the revalidation target is normally
        /// the compared property itself.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string RulesPathOfDependencyProperty
        {
            get
            {
                if (!string.IsNullOrEmpty(_rulesPathOfDependencyProperty))
                {
                    return _rulesPathOfDependencyProperty;
                }

                return _propertyPath;
            }
            set
            {
                _rulesPathOfDependencyProperty = value;
            }
        }

        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var result = ValidationResult.ValidResult;  
            RangeRule validator = null;
            decimal percentPropertyValue = 0;

            // DependencySide rules skip the comparison on this side and report valid.
            if (DependencyValidationType == DependencyValidationType.DependencySide)
                return result;

            if (Type == DependencyType.Number)
            {
                validator = new RangeRule();
            }
            else if (Type == DependencyType.Length)
            {
                validator = new TextLengthRule();
            }
            else if (Type == DependencyType.Precision)
            {
                result = DoValidatePrecision(value, cultureInfo, result);
            }
            else if (Type == DependencyType.Scale)
            {
                result = DoValidateScale(value, cultureInfo, result);
            }
            else if (Type == DependencyType.Percentage)
            {
                // decimal.Parse throws on empty or malformed text; any exception here becomes a
                // failed result instead of propagating.
                try
                {
                    percentPropertyValue = PreparePercentageValue(value);
                    validator = new RangeRule();
                }
                catch (Exception)
                {
                    return new System.Windows.Controls.ValidationResult(false, Message);
                }
            }

            if (validator != null)
            {
                // The helper rule works on the same data item, context and group, and reports with
                // this rule's message id.
                validator.Context = this.Context;
                validator.DataItem = this.DataItem;
                validator.Group = this.Group;
                validator.MessageId = this.MessageId;

                // MinOperator is assigned after MinPropertyPath, whose setter would switch a None
                // operator to GreaterThanOrEqual, so the configured Operator wins. MaxOperator
                // None removes the upper bound, including the one set by TextLengthRule's
                // constructor. Example: Operator GreaterThan, other property 10 and value 12 give
                // 12 > 10, which passes.
                validator.MinPropertyPath = this.PropertyPath;
                validator.MinOperator = Operator;
                validator.MaxOperator = OperatorType.None;

                if (Type == DependencyType.Percentage)
                {
                    // Percentage compares the prepared decimal instead of the raw value.
                    result = validator.DoValidate(percentPropertyValue, cultureInfo);
                }
                else
                {                   
                    result = validator.DoValidate(value, cultureInfo);
                }
            }

            return result;
        }

        /// <summary>
        /// Non-string values yield 0. For a raw proposed value the text is a percentage, e.g.
        /// '12.5' is rounded to 8 places and becomes 0.125; for a converted value the text is
        /// already the fraction and is parsed as it is. Parsing uses the current culture.
        /// </summary>
        private decimal PreparePercentageValue(object value)
        {
            decimal percentPropertyValue = 0;

            if (value is string)
            {
                if (this.ValidationStep == ValidationStep.RawProposedValue)
                {
                    // For % string
                    percentPropertyValue = Math.Round(decimal.Parse(value as string), 8) / 100;
                }
                else if (this.ValidationStep == ValidationStep.ConvertedProposedValue)
                {
                    // For % decimal
                    percentPropertyValue = decimal.Parse(value as string);
                }
            }

            return percentPropertyValue;
        }

        private ValidationResult DoValidateScale(object value, CultureInfo cultureInfo, ValidationResult result)
        {
            // Convert.ToInt32 turns a null property value into 0, so any fractional digits then
            // fail. Example: scale 2 and '1.234' split on the currency decimal separator into '1'
            // and '234', three digits, which fails. Empty or non-string values pass.
            var scale = Convert.ToInt32(GetPropertyValue(this.DataItem, this.PropertyPath));
            var sValue = value as string;

            if (!string.IsNullOrEmpty(sValue))
            {
                string[] pair = sValue.Trim().Split(new string[] { cultureInfo.NumberFormat.CurrencyDecimalSeparator }, StringSplitOptions.None);
                if (pair.Length > 1 && pair[1].Length > scale)
                {
                    result = new ValidationResult(false, Message);
                }
            }

            return result;
        }

        /// <summary>
        /// Counts the digits once the currency decimal and group separators and the negative sign
        /// are removed. With a limit of 4, "12.345" becomes "12345", which is 5 digits, so it fails.
        /// </summary>
        private ValidationResult DoValidatePrecision(object value, CultureInfo cultureInfo, ValidationResult result)
        {
            // The limit comes from the property at PropertyPath; empty or non-string values pass
            // without counting.
            var length = Convert.ToInt32(GetPropertyValue(this.DataItem, this.PropertyPath));
            var stringValue = value as string;

            if (!string.IsNullOrEmpty(stringValue))
            {
                stringValue = stringValue.Trim().Replace(cultureInfo.NumberFormat.CurrencyDecimalSeparator, string.Empty);
                stringValue = stringValue.Replace(cultureInfo.NumberFormat.CurrencyGroupSeparator, string.Empty).Replace(cultureInfo.NumberFormat.NegativeSign, string.Empty);

                if (stringValue.Length > length)
                {
                    result = new ValidationResult(false, Message);
                }
            }

            return result;
        }
    }
}
