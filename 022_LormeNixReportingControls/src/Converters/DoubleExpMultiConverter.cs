/*
 * Evaluates a short arithmetic expression, given as the converter parameter, over several bound
 * values and returns the result in the binding's target type. Convert turns each bound value into
 * a double. TryEvaluateExpr then pulls tokens from GetNextToken, which calls ParseDouble for
 * numbers and substitutes $n references, and folds them strictly left to right. ConstrainResult
 * clamps the result to the optional MinValue and MaxValue, and FormatResult builds the target
 * value. The internal static helpers are also called by the single-value DoubleExpConverter, which
 * passes one input, so there only $0 resolves. A failed evaluation yields Binding.DoNothing, and
 * an unsupported target type yields null after a trace line.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;


namespace LormeNix.Reporting.Controls.Converters
{
    /// <summary>
    /// Provides for multiple data type conversion
    /// </summary>
    public class DoubleExpMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// In TryEvaluateExpr, Eof does two jobs: it marks the end of the text, and as
        /// lastTokenType it means that no operator is pending. Error ends the evaluation with
        /// failure.
        /// </summary>
        private enum TokenType
        {
            Error,
            Eof,
            Value,
            Plus,
            Minus,
            Multiply,
            Divide
        }

        /// <summary>
        /// A NaN bound means that side is unbounded, and both bounds default to NaN.
        /// </summary>
        private double _minValue;
        private double _maxValue;

         /// <summary>
         /// Initializes a new instance of the <see cref="DoubleExpMultiConverter"/> class.
         /// </summary>
        public DoubleExpMultiConverter()
            : this(double.NaN, double.NaN)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleExpMultiConverter"/> class.
        /// </summary>
        public DoubleExpMultiConverter(double minValue, double maxValue)
        {
            // The constructor stores the bounds without the IsValidMinValue and IsValidMaxValue
            // checks, so it accepts pairs that the setters would refuse.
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
                // A rejected value is dropped silently, so the order of assignment matters: with
                // MaxValue 5 already set, MinValue = 10 is ignored. Equal bounds are never
                // accepted.
                if (IsValidMinValue(value, _maxValue))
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
                // This mirrors the MinValue check: with MinValue 0 set, MaxValue = 0 or -1 is
                // ignored and the old value stays.
                if (IsValidMaxValue(value, _minValue))
                {
                    _maxValue = value;
                }
            }
        }

        #region IMultiValueConverter Interface Functions

        /// <summary>
        /// Convert from source type to target type
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding.DoNothing leaves the target property unchanged when the expression cannot be
            // evaluated.
            object retValue = Binding.DoNothing;
            string expression = (parameter == null) ? string.Empty : parameter.ToString();

            // Slots for values that fail conversion keep the array default of 0, so a null binding
            // value acts as 0 in the expression.
            double[] inputValues = new double[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                double doubleValue = 0;
                object boundValue = values[i];
                if (TryConvertToDouble(boundValue, out doubleValue))
                {
                    inputValues[i] = doubleValue;
                }
            }

            double result;
            if (TryEvaluateExpr(expression, inputValues, out result))
            {
                // Clamping runs before formatting, so FormatResult sees the clamped value. For
                // example, with MinValue 0 a result of -4 becomes 0 and gives a zero GridLength
                // rather than UnsetValue.
                result = ConstrainResult(result, this._minValue, this._maxValue);
                retValue = FormatResult(result, targetType);

                // FormatResult returns null only for a target type it does not handle, and that
                // null is still returned to the binding after the trace line.
                if (retValue == null)
                {
                    Trace.WriteLine("Double Binding expression: " + expression + " does not return a compatible data type");
                }
            }

            return retValue;
        }

        /// <summary>
        /// Convert back from target type
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion

        #region Static Internal Methods - Shared with DoubleExpConverter

        /// <summary>
        /// Applies no operator precedence: each value is combined with the running result using the
        /// pending operator. For "2 + $0 * 3" with $0 = 4 the steps are 2, then 6, then 18, not 14.
        /// It returns false with result 0 on any Error token or on two values with no operator
        /// between them. A trailing operator is ignored, so "5 *" gives 5.
        /// </summary>
        internal static bool TryEvaluateExpr(string expression, double[] inputValues, out double result)
        {
            // isFirst is true only for the first token. A leading operator therefore works on the
            // initial 0, so "+ $0" gives 0 + $0 and "- $0" gives 0 - $0.
            bool isFirst = true;
            int offset = 0;
            double retValue = 0;
            double tempValue = 0;
            TokenType lastTokenType = TokenType.Eof;

            TokenType thisTokenType = GetNextToken(expression, ref offset, inputValues, out tempValue);
            while (thisTokenType != TokenType.Error && thisTokenType != TokenType.Eof)
            {

                // If a minus sign follows an operator token, negate the value token that comes after it.
                // For example: 1 - - 3 = 1 - (-3)
                if (lastTokenType != TokenType.Eof && thisTokenType == TokenType.Minus)
                {
                    // Only a minus that follows a pending operator is taken as a sign, and a value
                    // must come next: "2 * - $0" multiplies by -$0.
                    thisTokenType = GetNextToken(expression, ref offset, inputValues, out tempValue);
                    if (thisTokenType == TokenType.Value)
                    {
                        tempValue = -tempValue;
                    }
                    else
                    {
                        // A sign followed by an operator, by the end of the text or by an Error
                        // makes the whole evaluation fail.
                        thisTokenType = TokenType.Error;
                    }
                }

                if (thisTokenType == TokenType.Value)
                {
                    // A value with no pending operator is accepted only as the first token. A
                    // later one, as in "1 2", falls to the Error branch below.
                    if (isFirst && lastTokenType == TokenType.Eof)                  //Set first Value
                    {
                        retValue = tempValue;
                    }
                    else if (lastTokenType == TokenType.Plus)     // Add
                    {
                        retValue = retValue + tempValue;
                    }
                    else if (lastTokenType == TokenType.Minus)    //Subtract
                    {
                        retValue = retValue - tempValue;
                    }
                    else if (lastTokenType == TokenType.Multiply) //Multiply
                    {
                        retValue = retValue * tempValue;
                    }
                    else if (lastTokenType == TokenType.Divide)   //Divide
                    {
                        // Division follows IEEE rules, so dividing by zero gives an infinity or
                        // NaN rather than an exception. FormatResult turns those into UnsetValue
                        // for GridLength and DataGridLength.
                        retValue = retValue / tempValue;
                    }
                    else
                    {
                        thisTokenType = TokenType.Error;
                        break;
                    }

                    // Resetting to Eof marks the operator as used, so the next value needs a new
                    // operator.
                    lastTokenType = TokenType.Eof;
                }
                else if (thisTokenType != TokenType.Eof && thisTokenType != TokenType.Error)
                {
                    // A second operator with no value between replaces the pending one, unless it
                    // is a minus, which is handled as a sign above. For example, "6 + * 2"
                    // evaluates as 6 * 2 = 12.
                    lastTokenType = thisTokenType;
                }

                isFirst = false;
                if (thisTokenType != TokenType.Error)
                {
                    thisTokenType = GetNextToken(expression, ref offset, inputValues, out tempValue);
                }
            }

            if (thisTokenType != TokenType.Error)
            {
                result = retValue;
                return true;
            }

            result = 0;
            return false;
        }


        /// <summary>
        /// Converts double, float, int, bool (true is 1, false is 0), short, long and string values
        /// directly. Any other type goes through its invariant-culture string form, so a decimal
        /// 2.5 becomes "2.5" and then 2.5. Parsing uses NumberStyles.Float with the invariant
        /// culture, so "1.5" and "1e3" parse but "1,5" does not. Null returns false with 0.
        /// </summary>
        internal static bool TryConvertToDouble(object boundValue, out double realValue)
        {
            if (boundValue != null)
            {
                Type boundType = boundValue.GetType();
                if (boundType == typeof(double))
                {
                    realValue = (double)boundValue;
                }
                else if (boundType == typeof(float))
                {
                    realValue = (float)boundValue;
                }
                else if (boundType == typeof(Int32))
                {
                    realValue = (Int32)boundValue;
                }
                else if (boundType == typeof(bool))
                {
                    realValue = (bool)boundValue ? 1 : 0;
                }
                else if (boundType == typeof(string))
                {
                    double numValue;
                    // A string that does not parse still reports success, with 0. The fallback
                    // branch below reports failure instead.
                    if (double.TryParse((boundValue as string), System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out numValue))
                    {
                        realValue = numValue;
                    }
                    else
                    {
                        realValue = 0;
                    }
                    
                }
                else if (boundType == typeof(Int16))
                {
                    realValue = (Int16)boundValue;
                }
                else if (boundType == typeof(Int64))
                {
                    realValue = (Int64)boundValue;
                }
                else
                {
                    if (!double.TryParse(System.Convert.ToString(boundValue, CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out realValue))
                    {
                        realValue = 0;
                        return false;
                    }
                }
                return true;
            }
            else
            {
                realValue = 0;
                return false;
            }
        }


        /// <summary>
        /// A new minimum is accepted when either value is NaN or it is strictly below the maximum.
        /// With maxValue 10, 9.5 passes and 10 fails.
        /// </summary>
        internal static bool IsValidMinValue(double newMinValue, double maxValue)
        {
            return double.IsNaN(maxValue) || double.IsNaN(newMinValue) || maxValue > newMinValue;
        }

        /// <summary>
        /// A new maximum is accepted when either value is NaN or it is strictly above the minimum.
        /// With minValue 0, 0.1 passes and 0 fails.
        /// </summary>
        internal static bool IsValidMaxValue(double newMaxValue, double minValue)
        {
            return double.IsNaN(minValue) || double.IsNaN(newMaxValue) || minValue < newMaxValue;
        }

        /// <summary>
        /// The placeholders are filled out of argument order. For a MaxValue error {0} is the
        /// maximum and {1} the minimum; otherwise it is the reverse. For example, (true, 5, 3, "X")
        /// gives "The MaxValue '3' of X must be greater than the MinValue '5'."
        /// </summary>
        internal static string BuildErrorMessage(bool isMaxValueError, double minValue, double maxValue, string typeName)
        {
            if (isMaxValueError)
            {
                return string.Format("The MaxValue '{0}' of {2} must be greater than the MinValue '{1}'.", maxValue, minValue, typeName);
            }

            return string.Format("The MinValue '{0}' of {2} must be less than the MaxValue '{1}'.", minValue, maxValue, typeName);
        }

        /// <summary>
        /// Clamps only against the bounds that are set. A NaN value passes through, because
        /// comparisons with NaN are false. The minimum is tested first. With bounds 0 and 100, -5
        /// gives 0, 150 gives 100 and 42 stays 42.
        /// </summary>
        internal static double ConstrainResult(double value, double minValue, double maxValue)
        {
            bool hasMinBoundry = !double.IsNaN(minValue);
            bool hasMaxBoundry = !double.IsNaN(maxValue);

            if (!hasMinBoundry && !hasMaxBoundry)
            {
                return value;
            }

            if (hasMinBoundry && value < minValue)
            {
                return minValue;
            }
            if (hasMaxBoundry && value > maxValue)
            {
                return maxValue;
            }

            return value;
        }

        /// <summary>
        /// Matches the exact target type, so any other type, including object, string or a nullable
        /// double, gives null.
        /// </summary>
        internal static object FormatResult(double result, Type targetType)
        {
            if (targetType == typeof(double))
            {
                return result;
            }
            if (targetType == typeof(GridLength))
            {
                // A GridLength result is in pixels. Negative, NaN or infinite results give UnsetValue.
                if (double.IsNaN(result) || double.IsInfinity(result) || result < 0)
                {
                    return DependencyProperty.UnsetValue;
                }
                return new GridLength(result);
            }
            if (targetType == typeof(CornerRadius))
            {
                // CornerRadius uses the one value for all four corners, and no range check is made
                // here.
                return new CornerRadius(result);
            }

            if (targetType == typeof(DataGridLength))
            {
                // A DataGridLength takes no NaN or infinite value either.
                if (double.IsNaN(result) || double.IsInfinity(result))
                {
                    return DependencyProperty.UnsetValue;
                }
                return new DataGridLength(result);
            }

            return null;
        }

        /// <summary>
        /// Reads the next token of an arithmetic expression such as "12 - $0 * $1", substituting "$" binding value references.
        /// Operators are applied from left to right without precedence.
        /// Notes: 
        /// 1. Binding values are referenced by $0, $1, $2, etc...
        /// 2. Whitespace characters are ignored unless they are found in the middle of a number.
        /// </summary>
        /// <param name="expression">Arithmetic expression</param>
        /// <param name="offset">Current position in the expression; advanced past the token read.</param>
        /// <param name="variables">Binding values that are referenced in the expression (e.g. $0, $1, $2, etc..)</param>
        /// <param name="value">The value of a value token; otherwise 0.</param>
        /// <returns>The type of the token read.</returns>
        private static TokenType GetNextToken(String expression, ref int offset, double[] variables, out double value)
        {
            // Returns Eof once the text is used up, which for an empty expression happens at once.
            // The offset is left just past the token read, so each call continues where the last
            // one stopped.
            value = 0;
            int textLength = expression.Length;
            int textLengthMinusOne = textLength - 1;
            TokenType retValue = TokenType.Eof;

            // Skip whitespace
            while (offset < textLength && char.IsWhiteSpace(expression[offset]))
            {
                offset++;
            }

            if (offset < textLength)
            {
                char firstChar = expression[offset];

                if (firstChar == '+')
                {
                    retValue = TokenType.Plus;
                    offset++;
                }
                else if (firstChar == '-')
                {
                    // A '-' directly followed by a digit is read as part of a negative number. So
                    // "5 - 3" subtracts, while "5-3" reads as the values 5 and -3 in a row, which
                    // TryEvaluateExpr rejects.
                    if (offset < textLengthMinusOne && char.IsDigit(expression[offset + 1]))
                    {
                        retValue = ParseDouble(expression, ref offset, out value);
                    }
                    else
                    {
                        retValue = TokenType.Minus;
                        offset++;
                    }
                }
                else if (firstChar == '*')
                {
                    retValue = TokenType.Multiply;
                    offset++;
                }
                else if (firstChar == '/')
                {
                    retValue = TokenType.Divide;
                    offset++;
                }
                else if (firstChar == '$')
                {
                    // Get the variable index - The binding value is represented as $0, $1, $2, etc...
                    offset++;
                    // Only the digits right after '$' form the index. "$" alone, an index not
                    // below the number of bound values, or digits too long for an int give Error.
                    // With two bound values, "$1" reads the second and "$2" fails.
                    StringBuilder strInt = new StringBuilder();
                    while (offset < textLength && char.IsDigit(expression[offset]))
                    {
                        strInt.Append(expression[offset]);
                        offset++;
                    }

                    int indexVar = 0;
                    if (strInt.Length > 0 && int.TryParse(strInt.ToString(), out indexVar) && indexVar < variables.Length)
                    {
                        retValue = TokenType.Value;
                        value = variables[indexVar];
                    }
                    else
                    {
                        retValue = TokenType.Error;
                    }
                }

                else if (char.IsDigit(firstChar))
                {
                    retValue = ParseDouble(expression, ref offset, out value);
                }
                else
                {
                    // Any other character, such as '(', '.', or a letter, gives Error, so
                    // parentheses and a number starting with a point are not accepted.
                    retValue = TokenType.Error;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Collects an optional leading '-', then digits, then at most one '.' with further digits,
        /// and parses that text with the invariant culture. No exponent is read: in "1e3" only "1"
        /// is taken, and the 'e' then fails as the next token. In "1.2.3", "1.2" is taken and the
        /// second '.' fails.
        /// </summary>
        private static TokenType ParseDouble(String text, ref int offset, out double value)
        {
            value = 0;
            int textLength = text.Length;
            StringBuilder strValue = new StringBuilder();

            if (offset < textLength)
            {
                char firstChar = text[offset];
                if (firstChar == '-' || char.IsDigit(firstChar))
                {
                    strValue.Append(firstChar);
                    offset++;
                }
                else
                {
                    return TokenType.Error;
                }

                while (offset < textLength && char.IsDigit(text[offset]))
                {
                    strValue.Append(text[offset]);
                    offset++;
                }

                if (offset < textLength && text[offset] == '.')
                {
                    strValue.Append('.');
                    offset++;

                    while (offset < textLength && char.IsDigit(text[offset]))
                    {
                        strValue.Append(text[offset]);
                        offset++;
                    }
                }

                if (double.TryParse(strValue.ToString(), System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    return TokenType.Value;
                }

            }

            return TokenType.Error;
        }
        #endregion
    }
}
