using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A date and time constant of an expression.
    /// </summary>
    [Serializable]
    internal class ConstantDateTime : IExpr
    {
        private readonly DateTime _value;

        public ConstantDateTime(string value)
        {
            _value = DateTime.Parse(value, CultureInfo.InvariantCulture);
        }

        public TypeCode GetTypeCode() { return TypeCode.DateTime; }
        public bool IsConstant() { return true; }
        public IExpr ConstantOptimization() { return this; }
        public object Evaluate(Report report, Row row) { return _value; }
        public string EvaluateString(Report report, Row row) { return _value.ToString(CultureInfo.InvariantCulture); }
        public double EvaluateDouble(Report report, Row row) { return _value.ToOADate(); }
        public decimal EvaluateDecimal(Report report, Row row) { return (decimal)_value.ToOADate(); }
        public int EvaluateInt32(Report report, Row row) { return (int)_value.ToOADate(); }
        public DateTime EvaluateDateTime(Report report, Row row) { return _value; }
        public bool EvaluateBoolean(Report report, Row row) { return false; }
    }
}
