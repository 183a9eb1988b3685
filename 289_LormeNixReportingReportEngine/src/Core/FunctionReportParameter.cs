using System;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Parameters!Name.Value: the run's value of a report parameter; for a multi-value
    /// parameter all its values, one of them (Value(i)) or their number (Count).
    /// </summary>
    [Serializable]
    internal class FunctionReportParameter : IExpr
    {
        protected readonly ReportParameter _parameter;
        private string _method;
        private IExpr[] _arguments;

        public FunctionReportParameter(ReportParameter parameter)
        {
            _parameter = parameter;
        }

        internal ReportParameter Parameter { get { return _parameter; } }

        /// <summary>
        /// Applies Count, or an index given as arguments, to the parameter's values.
        /// </summary>
        internal void SetParameterMethod(string method, IExpr[] arguments)
        {
            _method = method;
            _arguments = arguments;
        }

        private bool IsCount { get { return string.Equals(_method, "Count", StringComparison.OrdinalIgnoreCase); } }

        private bool IsIndexed { get { return _arguments != null && _arguments.Length == 1; } }

        public virtual TypeCode GetTypeCode()
        {
            if (IsCount)
                return TypeCode.Int32;
            if (_parameter.MultiValue && !IsIndexed)
                return TypeCode.Object;
            return _parameter.DataTypeCode;
        }

        public bool IsConstant()
        {
            return false;
        }

        public IExpr ConstantOptimization()
        {
            return this;
        }

        /// <summary>
        /// The value (or values) before Count or an index is applied.
        /// </summary>
        protected virtual object GetValue(Report report, Row row)
        {
            if (_parameter.MultiValue)
            {
                ArrayList values = _parameter.GetRuntimeValues(report);
                return values == null ? new object[0] : values.ToArray();
            }
            return _parameter.GetRuntimeValue(report);
        }

        public virtual object Evaluate(Report report, Row row)
        {
            object value = GetValue(report, row);
            object[] values = value as object[];
            if (IsCount)
                return values == null ? (value == null ? 0 : 1) : values.Length;
            if (IsIndexed)
            {
                int index = _arguments[0].EvaluateInt32(report, row);
                if (values == null)
                    return index == 0 ? value : null;
                return index >= 0 && index < values.Length ? values[index] : null;
            }
            return value;
        }

        public string EvaluateString(Report report, Row row)
        {
            object value = Evaluate(report, row);
            if (value is object[] values)
                return string.Join(", ", values.Select(v => Convert.ToString(v, CultureInfo.CurrentCulture)));
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        public double EvaluateDouble(Report report, Row row)
        {
            object value = Single(report, row);
            return FunctionField.IsNullValue(value) ? double.NaN : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public decimal EvaluateDecimal(Report report, Row row)
        {
            object value = Single(report, row);
            return FunctionField.IsNullValue(value) ? decimal.MinValue : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        public int EvaluateInt32(Report report, Row row)
        {
            object value = Single(report, row);
            return FunctionField.IsNullValue(value) ? int.MinValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public DateTime EvaluateDateTime(Report report, Row row)
        {
            object value = Single(report, row);
            return FunctionField.IsNullValue(value) ? DateTime.MinValue : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }

        public bool EvaluateBoolean(Report report, Row row)
        {
            object value = Single(report, row);
            return !FunctionField.IsNullValue(value) && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        private object Single(Report report, Row row)
        {
            object value = Evaluate(report, row);
            return value is object[] values ? (values.Length == 0 ? null : values[0]) : value;
        }
    }

    /// <summary>
    /// Parameters!Name.Label: the label its valid values give the parameter's value, else the
    /// value as text.
    /// </summary>
    [Serializable]
    internal class FunctionReportParameterLabel : FunctionReportParameter
    {
        public FunctionReportParameterLabel(ReportParameter parameter)
            : base(parameter)
        {
        }

        public override TypeCode GetTypeCode()
        {
            return _parameter.MultiValue ? TypeCode.Object : TypeCode.String;
        }

        protected override object GetValue(Report report, Row row)
        {
            object value = base.GetValue(report, row);
            if (value is object[] values)
                return values.Select(v => (object)Label(report, v)).ToArray();
            return Label(report, value);
        }

        private string Label(Report report, object value)
        {
            ValidValues validValues = _parameter.ValidValues;
            if (validValues != null && value != null)
            {
                object[] dataValues = validValues.DataValues(report);
                string[] displayValues = validValues.DisplayValues(report);
                if (dataValues != null && displayValues != null)
                {
                    for (int i = 0; i < dataValues.Length && i < displayValues.Length; i++)
                    {
                        if (Equals(dataValues[i], value) || string.Equals(Convert.ToString(dataValues[i], CultureInfo.InvariantCulture), Convert.ToString(value, CultureInfo.InvariantCulture), StringComparison.Ordinal))
                            return displayValues[i];
                    }
                }
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// Parameters!Name.Prompt: the text the parameter is asked for with.
    /// </summary>
    [Serializable]
    internal class FunctionReportParameterPrompt : FunctionReportParameter
    {
        public FunctionReportParameterPrompt(ReportParameter parameter)
            : base(parameter)
        {
        }

        public override TypeCode GetTypeCode()
        {
            return TypeCode.String;
        }

        protected override object GetValue(Report report, Row row)
        {
            return _parameter.Prompt;
        }
    }
}
