using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Base of the aggregate functions: the expression they aggregate, the scope whose rows they
    /// work over (a group, data region or data set), and a value kept per scope instance until
    /// the data changes.
    /// </summary>
    [Serializable]
    internal abstract class FunctionAggr : IExpr, ICacheData
    {
        private const string CacheName = "aggregatevalues";
        protected readonly IExpr _expr;
        protected readonly object _scope;

        protected FunctionAggr(List<ICacheData> dataCache, IExpr expr, object scope)
        {
            _expr = expr;
            _scope = scope;
            dataCache?.Add(this);
        }

        /// <summary>
        /// False when the scope was given with Recursive: the aggregate then takes the rows of the
        /// instance and every instance below it, which are the same rows here.
        /// </summary>
        internal bool LevelCheck { get; set; } = true;

        protected List<Row> GetScopeRows(Report report, Row row)
        {
            return AggregateScope.GetRows(report, row, _scope);
        }

        /// <summary>
        /// The present values of the expression over the scope's rows.
        /// </summary>
        protected IEnumerable<object> Values(Report report, IEnumerable<Row> rows)
        {
            foreach (Row r in rows)
            {
                object value = _expr == null ? null : _expr.Evaluate(report, r);
                if (!FunctionField.IsNullValue(value))
                    yield return value;
            }
        }

        /// <summary>
        /// The aggregate for the scope instance of the row, worked out once per instance.
        /// </summary>
        protected object Cached(Report report, Row row, Func<List<Row>, object> calculate)
        {
            object key = report == null ? null : AggregateScope.GetInstanceKey(report, row, _scope);
            Dictionary<object, object> cache = null;
            if (key != null)
            {
                cache = report.Cache.Get(this, CacheName) as Dictionary<object, object>;
                if (cache == null)
                {
                    cache = new Dictionary<object, object>();
                    report.Cache.Add(this, CacheName, cache);
                }
                if (cache.TryGetValue(key, out object value))
                    return value;
            }
            object result = calculate(GetScopeRows(report, row));
            if (cache != null)
                cache[key] = result;
            return result;
        }

        public void ClearCache(Report report)
        {
            report.Cache.Remove(this, CacheName);
        }

        public virtual TypeCode GetTypeCode()
        {
            return _expr == null ? TypeCode.Object : _expr.GetTypeCode();
        }

        public bool IsConstant()
        {
            return false;
        }

        public IExpr ConstantOptimization()
        {
            return this;
        }

        public abstract object Evaluate(Report report, Row row);

        public virtual string EvaluateString(Report report, Row row)
        {
            return Convert.ToString(Evaluate(report, row), CultureInfo.InvariantCulture);
        }

        public virtual double EvaluateDouble(Report report, Row row)
        {
            object value = Evaluate(report, row);
            return FunctionField.IsNullValue(value) ? double.NaN : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public virtual decimal EvaluateDecimal(Report report, Row row)
        {
            object value = Evaluate(report, row);
            return FunctionField.IsNullValue(value) ? decimal.MinValue : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        public virtual int EvaluateInt32(Report report, Row row)
        {
            object value = Evaluate(report, row);
            return FunctionField.IsNullValue(value) ? int.MinValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public virtual DateTime EvaluateDateTime(Report report, Row row)
        {
            object value = Evaluate(report, row);
            return FunctionField.IsNullValue(value) ? DateTime.MinValue : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }

        public virtual bool EvaluateBoolean(Report report, Row row)
        {
            object value = Evaluate(report, row);
            return !FunctionField.IsNullValue(value) && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        #region Shared calculations
        /// <summary>
        /// The type a sum or mean of the expression is given in: decimal and whole numbers keep
        /// their type, the rest are doubles.
        /// </summary>
        protected static TypeCode NumericType(IExpr expr)
        {
            TypeCode type = expr == null ? TypeCode.Double : expr.GetTypeCode();
            return type == TypeCode.Decimal || type == TypeCode.Int32 ? type : TypeCode.Double;
        }

        protected static object Sum(IEnumerable<object> values, TypeCode type)
        {
            switch (type)
            {
                case TypeCode.Decimal:
                    return values.Aggregate(0m, (total, v) => total + Convert.ToDecimal(v, CultureInfo.InvariantCulture));
                case TypeCode.Int32:
                    long sum = values.Aggregate(0L, (total, v) => total + Convert.ToInt64(v, CultureInfo.InvariantCulture));
                    return sum >= int.MinValue && sum <= int.MaxValue ? (object)(int)sum : (double)sum;
                default:
                    return values.Aggregate(0d, (total, v) => total + Convert.ToDouble(v, CultureInfo.InvariantCulture));
            }
        }

        protected static object Average(List<object> values, TypeCode type)
        {
            if (values.Count == 0)
                return null;
            if (type == TypeCode.Decimal)
                return (decimal)Sum(values, TypeCode.Decimal) / values.Count;
            return values.Sum(v => Convert.ToDouble(v, CultureInfo.InvariantCulture)) / values.Count;
        }

        protected static object Extreme(IEnumerable<object> values, TypeCode type, bool maximum)
        {
            object result = null;
            foreach (object value in values)
            {
                if (result == null)
                {
                    result = value;
                    continue;
                }
                int compare = Filter.ApplyCompare(type == TypeCode.Object ? Type.GetTypeCode(value.GetType()) : type, value, result);
                if (maximum ? compare > 0 : compare < 0)
                    result = value;
            }
            return result;
        }

        /// <summary>
        /// The variance of the values; sample true divides by n − 1, else by n. NaN when there
        /// are too few values.
        /// </summary>
        protected static double Variance(List<object> values, bool sample)
        {
            int count = values.Count;
            if (count == 0 || (sample && count < 2))
                return double.NaN;
            double sum = 0;
            double sum2 = 0;
            foreach (object value in values)
            {
                double x = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                sum += x;
                sum2 += x * x;
            }
            return ((count * sum2) - (sum * sum)) / (sample ? count * (count - 1d) : (double)count * count);
        }
        #endregion
    }

    [Serializable]
    internal class FunctionAggrSum : FunctionAggr
    {
        public FunctionAggrSum(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override TypeCode GetTypeCode() { return NumericType(_expr); }
        public override object Evaluate(Report report, Row row)
        {
            return Cached(report, row, rows => Sum(Values(report, rows), GetTypeCode()));
        }
    }

    [Serializable]
    internal class FunctionAggrAvg : FunctionAggr
    {
        public FunctionAggrAvg(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override TypeCode GetTypeCode() { return NumericType(_expr) == TypeCode.Decimal ? TypeCode.Decimal : TypeCode.Double; }
        public override object Evaluate(Report report, Row row)
        {
            return Cached(report, row, rows => Average(Values(report, rows).ToList(), GetTypeCode()));
        }
    }

    [Serializable]
    internal class FunctionAggrMin : FunctionAggr
    {
        public FunctionAggrMin(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override object Evaluate(Report report, Row row)
        {
            return Cached(report, row, rows => Extreme(Values(report, rows), GetTypeCode(), false));
        }
    }

    [Serializable]
    internal class FunctionAggrMax : FunctionAggr
    {
        public FunctionAggrMax(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override object Evaluate(Report report, Row row)
        {
            return Cached(report, row, rows => Extreme(Values(report, rows), GetTypeCode(), true));
        }
    }

    /// <summary>
    /// The value that comes most often; among values that come equally often, the tie-break
    /// (Min or Max) picks the smallest or largest, else the one seen first.
    /// </summary>
    [Serializable]
    internal class FunctionAggrMode : FunctionAggr
    {
        private readonly object _tieBreak;

        public FunctionAggrMode(List<ICacheData> dataCache, IExpr expr, object tieBreak, object scope) : base(dataCache, expr, scope)
        {
            _tieBreak = tieBreak;
        }

        public override object Evaluate(Report report, Row row)
        {
            return Cached(report, row, rows =>
            {
                var counts = new List<KeyValuePair<object, int>>();
                foreach (object value in Values(report, rows))
                {
                    int index = counts.FindIndex(c => Equals(c.Key, value));
                    if (index < 0)
                        counts.Add(new KeyValuePair<object, int>(value, 1));
                    else
                        counts[index] = new KeyValuePair<object, int>(value, counts[index].Value + 1);
                }
                if (counts.Count == 0)
                    return null;
                int most = counts.Max(c => c.Value);
                List<object> tied = counts.Where(c => c.Value == most).Select(c => c.Key).ToList();
                string rule = Convert.ToString(_tieBreak, CultureInfo.InvariantCulture);
                if (string.Equals(rule, "Max", StringComparison.OrdinalIgnoreCase))
                    return Extreme(tied, GetTypeCode(), true);
                if (string.Equals(rule, "Min", StringComparison.OrdinalIgnoreCase))
                    return Extreme(tied, GetTypeCode(), false);
                return tied[0];
            });
        }
    }

    [Serializable]
    internal class FunctionAggrCount : FunctionAggr
    {
        public FunctionAggrCount(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override TypeCode GetTypeCode() { return TypeCode.Int32; }
        public override object Evaluate(Report report, Row row)
        {
            return Cached(report, row, rows => Values(report, rows).Count());
        }
    }

    [Serializable]
    internal class FunctionAggrCountDistinct : FunctionAggr
    {
        public FunctionAggrCountDistinct(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override TypeCode GetTypeCode() { return TypeCode.Int32; }
        public override object Evaluate(Report report, Row row)
        {
            return Cached(report, row, rows => Values(report, rows).Distinct().Count());
        }
    }

    /// <summary>
    /// The number of rows of the scope, whatever their values.
    /// </summary>
    [Serializable]
    internal class FunctionAggrCountRows : FunctionAggr
    {
        public FunctionAggrCountRows(object scope) : base(null, null, scope) { }
        public override TypeCode GetTypeCode() { return TypeCode.Int32; }
        public override object Evaluate(Report report, Row row)
        {
            return GetScopeRows(report, row).Count;
        }
    }

    [Serializable]
    internal class FunctionAggrFirst : FunctionAggr
    {
        public FunctionAggrFirst(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override object Evaluate(Report report, Row row)
        {
            List<Row> rows = GetScopeRows(report, row);
            return rows.Count == 0 ? null : _expr.Evaluate(report, rows[0]);
        }
    }

    [Serializable]
    internal class FunctionAggrLast : FunctionAggr
    {
        public FunctionAggrLast(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override object Evaluate(Report report, Row row)
        {
            List<Row> rows = GetScopeRows(report, row);
            return rows.Count == 0 ? null : _expr.Evaluate(report, rows[rows.Count - 1]);
        }
    }

    /// <summary>
    /// The value in the row after the current one in the scope, or null for the last row.
    /// </summary>
    [Serializable]
    internal class FunctionAggrNext : FunctionAggr
    {
        public FunctionAggrNext(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override object Evaluate(Report report, Row row)
        {
            List<Row> rows = GetScopeRows(report, row);
            int index = rows.IndexOf(row);
            return index < 0 || index + 1 >= rows.Count ? null : _expr.Evaluate(report, rows[index + 1]);
        }
    }

    /// <summary>
    /// The value in the row before the current one in the scope, or null for the first row.
    /// </summary>
    [Serializable]
    internal class FunctionAggrPrevious : FunctionAggr
    {
        public FunctionAggrPrevious(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override object Evaluate(Report report, Row row)
        {
            List<Row> rows = GetScopeRows(report, row);
            int index = rows.IndexOf(row);
            return index <= 0 ? null : _expr.Evaluate(report, rows[index - 1]);
        }
    }

    /// <summary>
    /// The level of the row in a recursive hierarchy; groups here are not recursive, so every
    /// row is at level 0.
    /// </summary>
    [Serializable]
    internal class FunctionAggrLevel : FunctionAggr
    {
        public FunctionAggrLevel(object scope) : base(null, null, scope) { }
        public override TypeCode GetTypeCode() { return TypeCode.Int32; }
        public override object Evaluate(Report report, Row row)
        {
            return 0;
        }
    }

    /// <summary>
    /// Aggregate(): the values of the scope as an array.
    /// </summary>
    [Serializable]
    internal class FunctionAggrArray : FunctionAggr
    {
        public FunctionAggrArray(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override TypeCode GetTypeCode() { return TypeCode.Object; }
        public override object Evaluate(Report report, Row row)
        {
            return Cached(report, row, rows => Values(report, rows).ToArray());
        }
    }

    /// <summary>
    /// RowNumber(): the place of the current row in the scope, counted from 1.
    /// </summary>
    [Serializable]
    internal class FunctionAggrRowNumber : FunctionAggr
    {
        public FunctionAggrRowNumber(List<ICacheData> dataCache, object scope) : base(dataCache, null, scope) { }
        public override TypeCode GetTypeCode() { return TypeCode.Int32; }
        public override object Evaluate(Report report, Row row)
        {
            return GetScopeRows(report, row).IndexOf(row) + 1;
        }
    }

    /// <summary>
    /// RowRepeat(): which repetition of the current row a repeating list is showing, counted
    /// from 1.
    /// </summary>
    [Serializable]
    internal class FunctionAggrRowRepeat : FunctionAggr
    {
        internal const string RepeatCacheName = "rowrepeat";

        public FunctionAggrRowRepeat(List<ICacheData> dataCache, object scope) : base(dataCache, null, scope) { }
        public override TypeCode GetTypeCode() { return TypeCode.Int32; }
        public override object Evaluate(Report report, Row row)
        {
            object repeat = report == null || row == null ? null : report.Cache.Get(row, RepeatCacheName);
            return repeat == null ? 1 : (int)repeat;
        }
    }

    [Serializable]
    internal class FunctionAggrStdev : FunctionAggr
    {
        public FunctionAggrStdev(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override TypeCode GetTypeCode() { return TypeCode.Double; }
        public override object Evaluate(Report report, Row row)
        {
            return Cached(report, row, rows => Math.Sqrt(Variance(Values(report, rows).ToList(), true)));
        }
    }

    [Serializable]
    internal class FunctionAggrStdevp : FunctionAggr
    {
        public FunctionAggrStdevp(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override TypeCode GetTypeCode() { return TypeCode.Double; }
        public override object Evaluate(Report report, Row row)
        {
            return Cached(report, row, rows => Math.Sqrt(Variance(Values(report, rows).ToList(), false)));
        }
    }

    [Serializable]
    internal class FunctionAggrVar : FunctionAggr
    {
        public FunctionAggrVar(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override TypeCode GetTypeCode() { return TypeCode.Double; }
        public override object Evaluate(Report report, Row row)
        {
            return Cached(report, row, rows => Variance(Values(report, rows).ToList(), true));
        }
    }

    [Serializable]
    internal class FunctionAggrVarp : FunctionAggr
    {
        public FunctionAggrVarp(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override TypeCode GetTypeCode() { return TypeCode.Double; }
        public override object Evaluate(Report report, Row row)
        {
            return Cached(report, row, rows => Variance(Values(report, rows).ToList(), false));
        }
    }

    /// <summary>
    /// Base of RunningValue: the aggregate over the rows of the scope from its first row up to
    /// and including the current one.
    /// </summary>
    [Serializable]
    internal abstract class FunctionAggrRunning : FunctionAggr
    {
        protected FunctionAggrRunning(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }

        protected List<object> RunningValues(Report report, Row row)
        {
            List<Row> rows = GetScopeRows(report, row);
            int index = rows.IndexOf(row);
            return Values(report, index < 0 ? rows : rows.Take(index + 1)).ToList();
        }
    }

    [Serializable]
    internal class FunctionAggrRvSum : FunctionAggrRunning
    {
        public FunctionAggrRvSum(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override TypeCode GetTypeCode() { return NumericType(_expr); }
        public override object Evaluate(Report report, Row row) { return Sum(RunningValues(report, row), GetTypeCode()); }
    }

    [Serializable]
    internal class FunctionAggrRvAvg : FunctionAggrRunning
    {
        public FunctionAggrRvAvg(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override TypeCode GetTypeCode() { return NumericType(_expr) == TypeCode.Decimal ? TypeCode.Decimal : TypeCode.Double; }
        public override object Evaluate(Report report, Row row) { return Average(RunningValues(report, row), GetTypeCode()); }
    }

    [Serializable]
    internal class FunctionAggrRvCount : FunctionAggrRunning
    {
        public FunctionAggrRvCount(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override TypeCode GetTypeCode() { return TypeCode.Int32; }
        public override object Evaluate(Report report, Row row) { return RunningValues(report, row).Count; }
    }

    [Serializable]
    internal class FunctionAggrRvMax : FunctionAggrRunning
    {
        public FunctionAggrRvMax(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override object Evaluate(Report report, Row row) { return Extreme(RunningValues(report, row), GetTypeCode(), true); }
    }

    [Serializable]
    internal class FunctionAggrRvMin : FunctionAggrRunning
    {
        public FunctionAggrRvMin(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override object Evaluate(Report report, Row row) { return Extreme(RunningValues(report, row), GetTypeCode(), false); }
    }

    [Serializable]
    internal class FunctionAggrRvStdev : FunctionAggrRunning
    {
        public FunctionAggrRvStdev(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override TypeCode GetTypeCode() { return TypeCode.Double; }
        public override object Evaluate(Report report, Row row) { return Math.Sqrt(Variance(RunningValues(report, row), true)); }
    }

    [Serializable]
    internal class FunctionAggrRvStdevp : FunctionAggrRunning
    {
        public FunctionAggrRvStdevp(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override TypeCode GetTypeCode() { return TypeCode.Double; }
        public override object Evaluate(Report report, Row row) { return Math.Sqrt(Variance(RunningValues(report, row), false)); }
    }

    [Serializable]
    internal class FunctionAggrRvVar : FunctionAggrRunning
    {
        public FunctionAggrRvVar(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override TypeCode GetTypeCode() { return TypeCode.Double; }
        public override object Evaluate(Report report, Row row) { return Variance(RunningValues(report, row), true); }
    }

    [Serializable]
    internal class FunctionAggrRvVarp : FunctionAggrRunning
    {
        public FunctionAggrRvVarp(List<ICacheData> dataCache, IExpr expr, object scope) : base(dataCache, expr, scope) { }
        public override TypeCode GetTypeCode() { return TypeCode.Double; }
        public override object Evaluate(Report report, Row row) { return Variance(RunningValues(report, row), false); }
    }
}
