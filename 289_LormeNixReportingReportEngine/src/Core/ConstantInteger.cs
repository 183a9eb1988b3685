using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A int constant of an expression.
    /// </summary>
    [Serializable]
    internal class ConstantInteger : IExpr
    {
        private readonly int _value;

        public ConstantInteger(string value)
        {
            _value = int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public TypeCode GetTypeCode() { return TypeCode.Int32; }
        public bool IsConstant() { return true; }
        public IExpr ConstantOptimization() { return this; }
        public object Evaluate(Report report, Row row) { return _value; }
        public string EvaluateString(Report report, Row row) { return _value.ToString(CultureInfo.InvariantCulture); }
        public double EvaluateDouble(Report report, Row row) { return Convert.ToDouble(_value, CultureInfo.InvariantCulture); }
        public decimal EvaluateDecimal(Report report, Row row) { return Convert.ToDecimal(_value, CultureInfo.InvariantCulture); }
        public int EvaluateInt32(Report report, Row row) { return Convert.ToInt32(_value, CultureInfo.InvariantCulture); }
        public DateTime EvaluateDateTime(Report report, Row row) { return Convert.ToDateTime(_value, CultureInfo.InvariantCulture); }
        public bool EvaluateBoolean(Report report, Row row) { return _value != 0; }
    }
}
