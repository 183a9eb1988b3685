using System;
using System.Globalization;
using System.Collections;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// FunctionAggrLookup class used for LookupCountDistinct() with runtime evaluation.
    /// </summary>
    [Serializable]
    internal class FunctionAggrLookupCountDistinct : FunctionAggrLookup
    {
        #region Public Methods

        /// <summary>
        /// Constructor to use.
        /// </summary>
        /// <param name="valueExpression">Expression for the first argument.</param>
        /// <param name="filterExpression">Expression for filter to use.</param>
        /// <param name="scope">Scope expression.</param>
        public FunctionAggrLookupCountDistinct(IExpr valueExpression, IExpr filterExpression, object scope)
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
            return this.EvaluateInt32(report, row);
        }
        public override int EvaluateInt32(Report report, Row row)
        {
            // Counts distinct present values, and a null lookup gives 0. The table below is sized
            // to the lookup's length, the most distinct keys it can hold, with a floor of 2.
            var values = this.EvaluateLookup(report, row);
            if (values == null)
                return 0;
            // NOTE: distinct values
            Hashtable hash = new Hashtable(Math.Max(2, values.Count));
            foreach (var value in values)
            {
                // Distinctness uses each value's own Equals and GetHashCode, so boxed values of
                // different types stay apart: an Int32 1 and a Double 1.0 count as 2. Missing
                // values are rejected before the key test, so they never add to the count.
                if (FunctionField.IsNullValue(value) == false && hash.ContainsKey(value) == false)
                    hash.Add(value, value);   // distinct
            }
            // Each stored key is one distinct value. For example, 3, 3, missing, 5 gives 2.
            return hash.Count;
        }
        public override double EvaluateDouble(Report report, Row row)
        {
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
