using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// FunctionAggrLookupSum class used LookupSum() with runtime evaluation.
    /// </summary>
    [Serializable]
    internal class FunctionAggrLookupSum : FunctionAggrLookup
    {
        private TypeCode _typeCode;

        #region Public Methods

        /// <summary>
        /// Constructor to use.
        /// </summary>
        /// <param name="valueExpression">Expression for the first argument.</param>
        /// <param name="filterExpression">Expression for filter to use.</param>
        /// <param name="scope">Scope expression.</param>
        public FunctionAggrLookupSum(IExpr valueExpression, IExpr filterExpression, object scope)
            : base(valueExpression, filterExpression, false, scope)
        {
            // Only Int32 and Decimal keep their own type. Every other input type, including other
            // integer kinds, is summed as Double, so Evaluate's switch only ever sees these three
            // codes.
            _typeCode = valueExpression.GetTypeCode();
            if (_typeCode != TypeCode.Decimal && _typeCode != TypeCode.Int32)
                _typeCode = TypeCode.Double;
        }

        /// <summary>
        /// GetTypeCode returns _typeCode.
        /// </summary>
        /// <returns>_typeCode.</returns>
        public override TypeCode GetTypeCode()
        {
            return _typeCode;
        }
        public override object Evaluate(Report report, Row row)
        {
            // The sum is boxed in the declared type, so EvaluateString and EvaluateDateTime
            // convert from that type as well.
            switch (_typeCode)
            {
                case TypeCode.Int32:
                    return this.EvaluateInt32(report, row);
                case TypeCode.Decimal:
                    return this.EvaluateDecimal(report, row);
                default:
                case TypeCode.Double:
                    return this.EvaluateDouble(report, row);
            }
        }
        /// <summary>
        /// Evaluates the aggregates across entire report or margin (such as Sum, Avg, Max, Min, ...).
        /// </summary>
        /// <param name="report">The report to evaluate against.</param>
        /// <param name="row">The row to evaluate from.</param>
        /// <returns>The evaluate LookupSum(Fields!xxx.Value) unless a value of zero is return when the filter is false.</returns>
        public override double EvaluateDouble(Report report, Row row)
        {
            // A null lookup gives NaN, but a lookup with no present values gives 0 because the sum
            // starts at zero. NaN entries are missing values and are skipped.
            var values = this.EvaluateLookupDouble(report, row);
            if (values == null)
                return double.NaN;
            double sum = 0;
            foreach (var value in values)
            {
                if (double.IsNaN(value) == false)
                {
                    sum += value;
                }
            }
            return sum;
        }
        public override int EvaluateInt32(Report report, Row row)
        {
            // Int32.MinValue marks both a missing entry and a missing result. It is skipped when
            // summing and returned for a null lookup, so callers must treat it as "no value", not
            // as a number.
            var values = this.EvaluateLookupInt32(report, row);
            if (values == null)
                return Int32.MinValue;
            int sum = 0;
            foreach (var value in values)
            {
                if (value != Int32.MinValue)
                {
                    sum += value;
                }
            }
            return sum;
        }
        public override decimal EvaluateDecimal(Report report, Row row)
        {
            // decimal.MinValue plays the same missing-value role on the decimal path, both for
            // entries and for a null lookup.
            var values = this.EvaluateLookupDecimal(report, row);
            if (values == null)
                return decimal.MinValue;
            decimal sum = 0;
            foreach (var value in values)
            {
                if (value != decimal.MinValue)
                {
                    sum += value;
                }
            }
            return sum;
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
