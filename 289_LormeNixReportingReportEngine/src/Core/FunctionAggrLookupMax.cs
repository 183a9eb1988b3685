using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// FunctionAggrLookupMax class used LookupMax() with runtime evaluation.
    /// </summary>
    [Serializable]
    internal class FunctionAggrLookupMax : FunctionAggrLookup
    {
        private TypeCode _typeCode;

        #region Public Methods

        /// <summary>
        /// Constructor to use.
        /// </summary>
        /// <param name="valueExpression">Expression for the first argument.</param>
        /// <param name="filterExpression">Expression for filter to use.</param>
        /// <param name="scope">Scope expression.</param>
        public FunctionAggrLookupMax(IExpr valueExpression, IExpr filterExpression, object scope)
            : base(valueExpression, filterExpression, false, scope)
        {
            // The comparison type comes from the value expression once, at construction. It is
            // also the declared result type, and it is not re-read for each value.
            _typeCode = valueExpression.GetTypeCode();
        }

        /// <summary>
        /// GetTypeCode returns _typeCode.
        /// </summary>
        /// <returns>_typeCode.</returns>
        public override TypeCode GetTypeCode()
        {
            return _typeCode;
        }

        /// <summary>
        /// Evaluates the aggregates across entire report or margin (such as Sum, Avg, Max, Min, ...).
        /// </summary>
        /// <param name="report">The report to evaluate against.</param>
        /// <param name="row">The row to evaluate from.</param>
        /// <returns>The evaluate LookupMax(Fields!xxx.Value) unless a value of zero is return when the filter is false.</returns>
        public override object Evaluate(Report report, Row row)
        {
            var values = this.EvaluateLookup(report, row);
            if (values == null)
                return null;
            object value = null;
            // The first present value seeds the running maximum. After that, a value replaces it
            // only when ApplyCompare reports the current one as smaller, so on ties the earliest
            // value is kept. A null lookup, or one with no present values, returns null.
            foreach (var value1 in values)
            {
                if (FunctionField.IsNullValue(value1) == false)
                    if (value == null || Filter.ApplyCompare(this._typeCode, value, value1) < 0)
                        value = value1;
            }
            return value;
        }
        /// <summary>
        /// Convert maps a null result to 0 here and to DateTime.MinValue for dates, so an empty
        /// lookup reads as 0 in the numeric forms. Only Evaluate keeps the null.
        /// </summary>
        public override double EvaluateDouble(Report report, Row row)
        {
            return Convert.ToDouble(this.Evaluate(report, row), CultureInfo.InvariantCulture);
        }
        public override decimal EvaluateDecimal(Report report, Row row)
        {
            return Convert.ToDecimal(this.Evaluate(report, row), CultureInfo.InvariantCulture);
        }
        public override int EvaluateInt32(Report report, Row row)
        {
            return Convert.ToInt32(this.Evaluate(report, row), CultureInfo.InvariantCulture);
        }
        public override string EvaluateString(Report report, Row row)
        {
            return Convert.ToString(this.Evaluate(report, row), CultureInfo.InvariantCulture);
        }
        public override DateTime EvaluateDateTime(Report report, Row row)
        {
            return Convert.ToDateTime(this.Evaluate(report, row), CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
