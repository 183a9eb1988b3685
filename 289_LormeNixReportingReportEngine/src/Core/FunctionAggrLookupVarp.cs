using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// FunctionAggrLookupVarp class used LookupVarp() with runtime evaluation.
    /// </summary>
    [Serializable]
    internal class FunctionAggrLookupVarp : FunctionAggrLookup
    {
        #region Public Methods

        /// <summary>
        /// Constructor to use.
        /// </summary>
        /// <param name="valueExpression">Expression for the first argument.</param>
        /// <param name="filterExpression">Expression for filter to use.</param>
        /// <param name="scope">Scope expression.</param>
        public FunctionAggrLookupVarp(IExpr valueExpression, IExpr filterExpression, object scope)
            : base(valueExpression, filterExpression, false, scope)
        { }

        /// <summary>
        /// GetTypeCode returns TypeCode.Double.
        /// </summary>
        /// <returns>TypeCode.Double.</returns>
        public override TypeCode GetTypeCode()
        {
            return TypeCode.Double;
        }

        /// <summary>
        /// Evaluates the aggregates across entire report or margin (such as Sum, Avg, Max, Min, ...).
        /// </summary>
        /// <param name="report">The report to evaluate against.</param>
        /// <param name="row">The row to evaluate from.</param>
        /// <returns>The evaluate LookupVarp(Fields!xxx.Value) unless a value of zero is return when the filter is false.</returns>
        public override object Evaluate(Report report, Row row)
        {
            // NaN from EvaluateDouble means there is no result, and it becomes null.
            var value = this.EvaluateDouble(report, row);
            if (double.IsNaN(value))
                return null;
            return value;
        }
        /// <summary>
        /// Population variance from running sums: (n·Σx² − (Σx)²) / n². NaN entries in the lookup
        /// are missing values and are skipped. Example with 2, 4, 6: n = 3, Σx = 12, Σx² = 56, 24 /
        /// 9 ≈ 2.667.
        /// </summary>
        public override double EvaluateDouble(Report report, Row row)
        {
            var values = this.EvaluateLookupDouble(report, row);
            if (values == null)
                return double.NaN;
            double sum = 0;
            double sum2 = 0;
            int cnt = 0;
            foreach (var value in values)
            {
                if (double.IsNaN(value) == false)
                {
                    sum += value;
                    sum2 += value * value;
                    cnt++;
                }
            }
            // One present value is enough here and gives 0. With no present values the divisor n²
            // would be zero, so NaN is returned as the no-result marker.
            if (cnt > 0)
                return ((cnt * sum2) - (sum * sum)) / ((double)cnt * cnt);
            return double.NaN;
        }
        public override decimal EvaluateDecimal(Report report, Row row)
        {
            // With no result, the decimal and Int32 forms return MinValue. These are the same
            // markers the Int32 and Decimal lookups use for missing entries.
            var value = this.EvaluateDouble(report, row);
            if (double.IsNaN(value))
                return decimal.MinValue;
            return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }
        public override int EvaluateInt32(Report report, Row row)
        {
            var value = this.EvaluateDouble(report, row);
            if (double.IsNaN(value))
                return Int32.MinValue;
            // Convert.ToInt32 rounds to the nearest integer with halves going to even, so 2.667
            // gives 3 and 2.5 gives 2.
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }
        public override string EvaluateString(Report report, Row row)
        {
            var value = this.EvaluateDouble(report, row);
            if (double.IsNaN(value))
                return null;
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        public override DateTime EvaluateDateTime(Report report, Row row)
        {
            return Convert.ToDateTime(this.Evaluate(report, row), CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
