using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;


namespace LormeNix.Reporting.Controls.Converters
{
    /// <summary>
    /// Double Expression Converter
    /// </summary>
    public class DoubleExpConverter : IValueConverter
    {
        /// <summary>
        /// NaN means no bound. Both start unbounded.
        /// </summary>
        private double _minValue;
        private double _maxValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleExpConverter"/> class.
        /// </summary>
        public DoubleExpConverter()
            : this(double.NaN, double.NaN)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleExpConverter"/> class.
        /// </summary>
        public DoubleExpConverter(double minValue, double maxValue)
        {
            this._minValue = minValue;
            this._maxValue = maxValue;
        }


        /// <summary>
        /// Gets or sets the minimum value that should be returned.
        /// </summary>
        /// <value>
        /// 	<para>
        /// The MinValue, the default value is NaN.
        /// </para>
        /// </value>
        public double MinValue
        {
            get        { return _minValue; }
            set
            {
                // Validation is shared with the multi-value converter. A value that breaks min <
                // max is silently ignored, not thrown.
                if (DoubleExpMultiConverter.IsValidMinValue(value, _maxValue))
                {
                    _minValue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum value that should be returned.
        /// </summary>
        /// <value>
        /// 	<para>
        /// The MaxValue, the default value is NaN.
        /// </para>
        /// </value>
        public double MaxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                if (DoubleExpMultiConverter.IsValidMaxValue(value, _minValue))
                {
                    _maxValue = value;
                }
            }
        }

        /// <summary>
        /// Convert source type to targete type
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object retValue = Binding.DoNothing;
            // A null parameter evaluates as an empty expression, which yields 0.
            string expression = (parameter == null) ? string.Empty : parameter.ToString();

            // The single bound value is $0. An unconvertible value counts as 0. For example, the
            // value "abc" with "$0 + 5" gives 5.
            double[] inputValues = { 0 };
            if (!DoubleExpMultiConverter.TryConvertToDouble(value, out inputValues[0])) inputValues[0] = 0;

            double result;
            if (DoubleExpMultiConverter.TryEvaluateExpr(expression, inputValues, out result))
            {
                result = DoubleExpMultiConverter.ConstrainResult(result, this._minValue, this._maxValue);
                retValue = DoubleExpMultiConverter.FormatResult(result, targetType);

                // A null result means the target type is not one of double, GridLength,
                // CornerRadius or DataGridLength. The error is traced and null is returned.
                if (retValue == null)
                {
                    Trace.WriteLine("Double Binding expression: " + expression + " does not return a compatible data type");
                }
            }

            return retValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
