/*
 * Formats the value of one expression with a .NET format string taken from a second expression,
 * choosing the invariant or current culture from a third, boolean expression. All evaluation goes
 * through EvaluateString, and the other typed methods parse its text back using the invariant
 * culture. Constant folding collapses the whole call to a string constant once all three inputs
 * are constant.
 */
using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Let us format
    /// </summary>
    [Serializable]
    internal class FunctionFormat : IExpr
    {
        /// <summary>
        /// The value to format; when it evaluates to null, the whole result is null whatever the
        /// format is.
        /// </summary>
        IExpr _formatee;
        IExpr _format;
        IExpr _invariant;

        public FunctionFormat(IExpr formatee, IExpr format, IExpr invariant)
        {
            _formatee = formatee;
            _format = format;
            _invariant = invariant;
        }
        public TypeCode GetTypeCode()
        {
            return TypeCode.String;
        }
        public object Evaluate(Report report, Row row)
        {
            return EvaluateString(report, row);
        }
        public bool IsConstant()
        {
            return (_formatee.IsConstant() && _format.IsConstant() && _invariant.IsConstant());
        }
        /// <summary>
        /// The children are folded first, so a call over literal inputs becomes a constant that is
        /// evaluated once with no report or row.
        /// </summary>
        public IExpr ConstantOptimization()
        {
            _formatee = _formatee.ConstantOptimization();
            _format = _format.ConstantOptimization();
            _invariant = _invariant.ConstantOptimization();

            if (_formatee.IsConstant() && _format.IsConstant() && _invariant.IsConstant())
                return new ConstantString(EvaluateString(null, null));
            return this;
        }
        public bool EvaluateBoolean(Report report, Row row)
        {
            return Convert.ToBoolean(EvaluateString(report, row), CultureInfo.InvariantCulture);
        }
        public double EvaluateDouble(Report report, Row row)
        {
            // Parses the formatted text, so "1,234.50" produced by an "N2" format under the
            // invariant culture reads back as 1234.5.
            return Convert.ToDouble(EvaluateString(report, row), CultureInfo.InvariantCulture);
        }
        public decimal EvaluateDecimal(Report report, Row row)
        {
            return Convert.ToDecimal(EvaluateString(report, row), CultureInfo.InvariantCulture);
        }
        public Int32 EvaluateInt32(Report report, Row row)
        {
            return Convert.ToInt32(EvaluateString(report, row), CultureInfo.InvariantCulture);
        }
        public string EvaluateString(Report report, Row row)
        {
            object o = _formatee.Evaluate(report, row);

            // If the actual value is null, we will return null regardless of the format expression.
            if (o == null)
                return (null);

            string format = _format.EvaluateString(report, row);

            // If the format expression is null,return the string value of this object with no formatting.
            if (format == null)
                return (o.ToString());

            string formatted = null;
            // Both the culture choice and the formatting sit inside the try. A failure in either,
            // such as a FormatException from a bad pattern, falls back to the value's plain
            // ToString.
            try
            {
                CultureInfo targetCulture;
                if (_invariant.EvaluateBoolean(report, row))
                    targetCulture = System.Globalization.CultureInfo.InvariantCulture;
                else
                    targetCulture = System.Globalization.CultureInfo.CurrentCulture;

                // The pattern is wrapped as a composite format item, so 3.14159 with the format
                // "N2" under the invariant culture gives "3.14".
                formatted = string.Format(targetCulture, "{0:" + format + "}", o);
            }
            catch
            {
                formatted = o.ToString();
            }

            return (formatted);
        }
        public DateTime EvaluateDateTime(Report report, Row row)
        {
            return Convert.ToDateTime(EvaluateString(report, row), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
