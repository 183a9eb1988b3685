/*
 * Checks that a number lies between a lower and an upper bound, each with its own comparison
 * operator. Bounds come from the literal Min and Max strings or, when a property path is set, from
 * that property of DataItem, which takes precedence. Operators are looked up in a static table
 * built once by the static constructor and shared by every instance. Setting a bound while its
 * operator is None picks an inclusive default.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using System;

namespace LormeNix.Foundation.UI.Validation.Rules
{
    [Serializable]
    public class RangeRule : RuleBase
    {

        #region CTOR
        public RangeRule() : base(ValidationStep.ConvertedProposedValue, false)
        {
        }

        /// <summary>
        /// Lets subclasses choose the validation step; TextLengthRule uses it to run on the raw
        /// value.
        /// </summary>
        public RangeRule(ValidationStep step) : base(step, false)
        {
        }
        #endregion

        #region Static Variables

        /// <summary>
        /// Keys are the six operators the static constructor adds; a lookup with any other
        /// OperatorType throws KeyNotFoundException.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        static Dictionary<OperatorType, Func<double, double, bool>> _funcsMap;

        #endregion

        #region Constructor

        /// <summary>
        /// Runs once before first use, so the table is complete before any DoValidate reads it.
        /// </summary>
        static RangeRule()
        {
            _funcsMap = new Dictionary<OperatorType, Func<double, double, bool>>();
            _funcsMap.Add(OperatorType.Equal, new Func<double, double, bool>(IsEqual));
            _funcsMap.Add(OperatorType.GreaterThan, new Func<double, double, bool>(IsGreaterThan));
            _funcsMap.Add(OperatorType.GreaterThanOrEqual, new Func<double, double, bool>(IsGreaterThanOrEqual));
            _funcsMap.Add(OperatorType.LessThan, new Func<double, double, bool>(IsLessThan));
            _funcsMap.Add(OperatorType.LessThanOrEqual, new Func<double, double, bool>(IsLessThanOrEqual));
            // None maps to a check that always passes, which is how an unused bound is switched
            // off.
            _funcsMap.Add(OperatorType.None, new Func<double, double, bool>(IsAlwaysTrue));
        }

        #endregion

        #region Static Functions

        /// <summary>
        /// Each comparison takes the validated value first and the bound second.
        /// </summary>
        static bool IsEqual(double value1, double value2)
        {
            return value1 == value2;
        }

        static bool IsGreaterThan(double value1, double value2)
        {
            return value1 > value2;
        }

        static bool IsGreaterThanOrEqual(double value1, double value2)
        {
            return value1 >= value2;
        }

        static bool IsLessThan(double value1, double value2)
        {
            return value1 < value2;
        }

        static bool IsLessThanOrEqual(double value1, double value2)
        {
            return value1 <= value2;
        }

        static bool IsAlwaysTrue(double value1, double value2)
        {
            return true;
        }
        #endregion

        #region Public properties

        private OperatorType _minOperator;
        private OperatorType _maxOperator;
        private string _min;
        private string _max;
        private string _minPropertyPath;
        private string _maxPropertyPath;

        [System.Xml.Serialization.XmlAttribute]
        public string MinPropertyPath
        {
            get
            {
                return _minPropertyPath;
            }
            set
            {
                _minPropertyPath = value;
                // Only a None operator is replaced, so an operator set earlier is kept and one set
                // later overrides this default. Min, Max and MaxPropertyPath follow the same rule,
                // with the max side defaulting to LessThanOrEqual.
                if ( _minOperator == OperatorType.None )
                {
                    _minOperator = OperatorType.GreaterThanOrEqual;
                }
            }
        }
        [System.Xml.Serialization.XmlAttribute]
        public string MaxPropertyPath
        {
            get
            {
                return _maxPropertyPath;
            }
            set
            {
                _maxPropertyPath = value;
                if ( _maxOperator == OperatorType.None )
                {
                    _maxOperator = OperatorType.LessThanOrEqual;
                }
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Min
        {
            get
            {
                return _min;
            }
            set
            {    
                _min = value;
                if ( _minOperator == OperatorType.None )
                {
                    _minOperator = OperatorType.GreaterThanOrEqual;
                }                
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Max
        {
            get
            {
                return _max;
            }
            set
            { 
                _max = value;
                if ( _maxOperator == OperatorType.None )
                {
                    _maxOperator = OperatorType.LessThanOrEqual;
                }
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public OperatorType MinOperator
        {
            get
            {
                return _minOperator;
            }
            set
            {
                _minOperator = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public OperatorType MaxOperator
        {
            get
            {
                return _maxOperator; 
            }
            set
            {
                _maxOperator = value;
            }
        }

        #endregion

        #region Methods

        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            if ( value == null || value is string )
            {
                value = Foundation.Utilities.StringHelper.ZeroIfEmpty( value as string );
            }
            double convertedValue = ToDouble( value );
            // An empty literal bound becomes double.MinValue or double.MaxValue, the widest
            // possible limit.
            double minValue = string.IsNullOrEmpty( Min ) ? double.MinValue : ToDouble( Min );
            double maxValue = string.IsNullOrEmpty( Max ) ? double.MaxValue : ToDouble( Max );

             // A property path replaces the literal bound when both are set.
             minValue = !string.IsNullOrEmpty( MinPropertyPath ) ? ToDouble( GetPropertyValue(DataItem, MinPropertyPath ) ) : minValue;
             maxValue = !string.IsNullOrEmpty( MaxPropertyPath ) ? ToDouble( GetPropertyValue(DataItem, MaxPropertyPath ) ) : maxValue;

            // A NaN bound skips its check. Example: Min '1' and Max '10' with default operators
            // and value 12: 12 >= 1 passes, 12 <= 10 fails, so the result is invalid.
            if ((!double.IsNaN(minValue) && !_funcsMap[MinOperator]( convertedValue, minValue)) ||
                (!double.IsNaN(maxValue) && !_funcsMap[MaxOperator]( convertedValue, maxValue)))
            {
                return new ValidationResult(false, Message);
            } 

            return ValidationResult.ValidResult;
        }

        /// <summary>
        /// Default ids for the out-of-range message, which TextLengthRule overrides again.
        /// </summary>
        protected override string GetDefaultMessageId()
        {
            return "Validation_OutOfRange";
        }

        protected override string GetDefaultFormattedMessageId()
        {
            return "Validation_Format_OutOfRange";
        }
       
        #endregion
    }
}
