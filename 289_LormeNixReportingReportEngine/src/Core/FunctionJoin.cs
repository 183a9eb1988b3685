using System;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Join(values[, delimiter]): the values of a list (a multi-value parameter) joined by the
    /// delimiter, a comma by default; a single value is returned as text.
    /// </summary>
    [Serializable]
    internal class FunctionJoin : FunctionBase
    {
        private readonly IExpr _values;
        private readonly IExpr _delimiter;

        public FunctionJoin(IExpr values) : this(values, new ConstantString(","))
        {
        }

        public FunctionJoin(IExpr values, IExpr delimiter)
        {
            _values = values;
            _delimiter = delimiter;
        }

        public override TypeCode GetTypeCode()
        {
            return TypeCode.String;
        }

        public override object Evaluate(Report report, Row row)
        {
            return EvaluateString(report, row);
        }

        public override string EvaluateString(Report report, Row row)
        {
            object values = _values.Evaluate(report, row);
            if (values is string || !(values is IEnumerable))
                return Convert.ToString(values, CultureInfo.InvariantCulture);
            return string.Join(_delimiter.EvaluateString(report, row), ((IEnumerable)values).Cast<object>().Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)));
        }
    }
}
