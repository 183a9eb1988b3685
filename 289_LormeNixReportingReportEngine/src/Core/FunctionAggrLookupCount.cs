using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// FunctionAggrLookup class used for LookupCount() with runtime evaluation.
    /// </summary>
    [Serializable]
    internal class FunctionAggrLookupCount : FunctionAggrLookup
    {
        #region Public Methods

        /// <summary>
        /// Constructor to use.
        /// </summary>
        /// <param name="valueExpression">Expression for the first argument.</param>
        /// <param name="filterExpression">Expression for filter to use.</param>
        /// <param name="scope">Scope expression.</param>
        public FunctionAggrLookupCount(IExpr valueExpression, IExpr filterExpression, object scope)
            : base(valueExpression, filterExpression, false, scope)
        { }

        /// <summary>
        /// GetTypeCode returns TypeCode.Int32.
        /// </summary>
        /// <returns>TypeCode.Int32.</returns>
        public override TypeCode GetTypeCode()
        {
            return TypeCode.Int32;
        }

        /// <summary>
        /// Evaluates the aggregates across entire report or margin (such as Sum, Avg, Max, Min, ...).
        /// </summary>
        /// <param name="report">The report to evaluate against.</param>
        /// <param name="row">The row to evaluate from.</param>
        /// <returns>The evaluate Count(Fields!xxx.Value) unless a value of zero is return when the filter is false.</returns>
        public override object Evaluate(Report report, Row row)
        {
            // Returns a boxed Int32, matching GetTypeCode.
            return this.EvaluateInt32(report, row);
        }
        /// <summary>
        /// Counts only entries that FunctionField.IsNullValue does not treat as missing. Duplicates
        /// count each time they appear. A null lookup and a lookup with no present values both give
        /// 0, never a missing marker.
        /// </summary>
        public override int EvaluateInt32(Report report, Row row)
        {
            var values = this.EvaluateLookup(report, row);
            if (values == null)
                return 0;
            int cnt = 0;
            foreach (var value in values)
            {
                if (FunctionField.IsNullValue(value) == false)
                    cnt++;
            }
            return cnt;
        }
        public override double EvaluateDouble(Report report, Row row)
        {
            // Every typed form converts this count, so a change to how values are counted here
            // changes all of them.
            return Convert.ToDouble(this.EvaluateInt32(report, row), CultureInfo.InvariantCulture);
        }
        public override decimal EvaluateDecimal(Report report, Row row)
        {
            return Convert.ToDecimal(this.EvaluateInt32(report, row), CultureInfo.InvariantCulture);
        }
        public override string EvaluateString(Report report, Row row)
        {
            return Convert.ToString(this.EvaluateInt32(report, row), CultureInfo.InvariantCulture);
        }
        public override DateTime EvaluateDateTime(Report report, Row row)
        {
            return Convert.ToDateTime(this.EvaluateInt32(report, row), CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
