using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Lookup(value, filter, scope): the values of the value expression in the rows of the
    /// scope for which the filter is true. The filter sees the row it is asked from as the
    /// current row (the alias current). LookupFirst gives the first such value, Lookup all of
    /// them as an array; the LookupSum family aggregates them.
    /// </summary>
    [Serializable]
    internal class FunctionAggrLookup : IExpr
    {
        private readonly IExpr _valueExpression;
        private readonly IExpr _filterExpression;
        private readonly bool _firstOnly;
        private readonly object _scope;

        public FunctionAggrLookup(IExpr valueExpression, IExpr filterExpression, bool firstOnly, object scope)
        {
            _valueExpression = valueExpression;
            _filterExpression = filterExpression;
            _firstOnly = firstOnly;
            _scope = scope;
        }

        internal bool LevelCheck { get; set; } = true;

        /// <summary>
        /// The values of the rows the filter keeps, missing ones included; null when the scope
        /// has no rows to look in.
        /// </summary>
        protected IList<object> EvaluateLookup(Report report, Row row)
        {
            List<Row> rows = AggregateScope.GetRows(report, row, _scope is CurrentScopeAccessor ? null : _scope);
            if (rows == null || rows.Count == 0)
                return null;
            List<object> values = new List<object>();
            using (report == null ? null : report.PushCurrentScopeRow(row))
            {
                foreach (Row candidate in rows)
                {
                    if (_filterExpression != null && !_filterExpression.EvaluateBoolean(report, candidate))
                        continue;
                    values.Add(_valueExpression.Evaluate(report, candidate));
                    if (_firstOnly)
                        break;
                }
            }
            return values;
        }

        /// <summary>
        /// The looked up values as doubles, NaN for the missing ones; null as for EvaluateLookup.
        /// </summary>
        protected IList<double> EvaluateLookupDouble(Report report, Row row)
        {
            IList<object> values = EvaluateLookup(report, row);
            if (values == null)
                return null;
            return values.Select(v => FunctionField.IsNullValue(v) ? double.NaN : Convert.ToDouble(v, CultureInfo.InvariantCulture)).ToList();
        }

        /// <summary>
        /// The looked up values as whole numbers, Int32.MinValue for the missing ones.
        /// </summary>
        protected IList<int> EvaluateLookupInt32(Report report, Row row)
        {
            IList<object> values = EvaluateLookup(report, row);
            if (values == null)
                return null;
            return values.Select(v => FunctionField.IsNullValue(v) ? int.MinValue : Convert.ToInt32(v, CultureInfo.InvariantCulture)).ToList();
        }

        /// <summary>
        /// The looked up values as decimals, Decimal.MinValue for the missing ones.
        /// </summary>
        protected IList<decimal> EvaluateLookupDecimal(Report report, Row row)
        {
            IList<object> values = EvaluateLookup(report, row);
            if (values == null)
                return null;
            return values.Select(v => FunctionField.IsNullValue(v) ? decimal.MinValue : Convert.ToDecimal(v, CultureInfo.InvariantCulture)).ToList();
        }

        public virtual TypeCode GetTypeCode()
        {
            return _firstOnly ? _valueExpression.GetTypeCode() : TypeCode.Object;
        }

        public bool IsConstant()
        {
            return false;
        }

        public IExpr ConstantOptimization()
        {
            return this;
        }

        public virtual object Evaluate(Report report, Row row)
        {
            IList<object> values = EvaluateLookup(report, row);
            if (values == null || values.Count == 0)
                return null;
            return _firstOnly ? values[0] : values.ToArray();
        }

        public virtual string EvaluateString(Report report, Row row)
        {
            object value = Evaluate(report, row);
            if (value is object[] array)
                return string.Join(", ", array.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)));
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public virtual double EvaluateDouble(Report report, Row row)
        {
            object value = First(report, row);
            return FunctionField.IsNullValue(value) ? double.NaN : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public virtual decimal EvaluateDecimal(Report report, Row row)
        {
            object value = First(report, row);
            return FunctionField.IsNullValue(value) ? decimal.MinValue : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        public virtual int EvaluateInt32(Report report, Row row)
        {
            object value = First(report, row);
            return FunctionField.IsNullValue(value) ? int.MinValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public virtual DateTime EvaluateDateTime(Report report, Row row)
        {
            object value = First(report, row);
            return FunctionField.IsNullValue(value) ? DateTime.MinValue : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }

        public virtual bool EvaluateBoolean(Report report, Row row)
        {
            object value = First(report, row);
            return !FunctionField.IsNullValue(value) && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        private object First(Report report, Row row)
        {
            IList<object> values = EvaluateLookup(report, row);
            return values == null || values.Count == 0 ? null : values[0];
        }
    }

    /// <summary>
    /// LookupAvg: the mean of the present looked up values, NaN when there are none.
    /// </summary>
    [Serializable]
    internal class FunctionAggrLookupAvg : FunctionAggrLookup
    {
        public FunctionAggrLookupAvg(IExpr valueExpression, IExpr filterExpression, object scope)
            : base(valueExpression, filterExpression, false, scope)
        {
        }

        public override TypeCode GetTypeCode()
        {
            return TypeCode.Double;
        }

        public override object Evaluate(Report report, Row row)
        {
            return EvaluateDouble(report, row);
        }

        public override double EvaluateDouble(Report report, Row row)
        {
            IList<double> values = EvaluateLookupDouble(report, row);
            if (values == null)
                return double.NaN;
            List<double> present = values.Where(v => !double.IsNaN(v)).ToList();
            return present.Count == 0 ? double.NaN : present.Average();
        }

        public override decimal EvaluateDecimal(Report report, Row row)
        {
            double value = EvaluateDouble(report, row);
            return double.IsNaN(value) ? decimal.MinValue : Convert.ToDecimal(value);
        }

        public override int EvaluateInt32(Report report, Row row)
        {
            double value = EvaluateDouble(report, row);
            return double.IsNaN(value) ? int.MinValue : Convert.ToInt32(value);
        }

        public override string EvaluateString(Report report, Row row)
        {
            return EvaluateDouble(report, row).ToString(CultureInfo.InvariantCulture);
        }
    }
}
