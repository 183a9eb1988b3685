using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A string constant of an expression.
    /// </summary>
    [Serializable]
    internal class ConstantString : IExpr
    {
        private readonly string _value;

        public ConstantString(string value)
        {
            _value = value;
        }

        public TypeCode GetTypeCode() { return TypeCode.String; }
        public bool IsConstant() { return true; }
        public IExpr ConstantOptimization() { return this; }
        public object Evaluate(Report report, Row row) { return _value; }
        public string EvaluateString(Report report, Row row) { return _value; }
        public double EvaluateDouble(Report report, Row row) { return Convert.ToDouble(_value, CultureInfo.InvariantCulture); }
        public decimal EvaluateDecimal(Report report, Row row) { return Convert.ToDecimal(_value, CultureInfo.InvariantCulture); }
        public int EvaluateInt32(Report report, Row row) { return Convert.ToInt32(_value, CultureInfo.InvariantCulture); }
        public DateTime EvaluateDateTime(Report report, Row row) { return Convert.ToDateTime(_value, CultureInfo.InvariantCulture); }
        public bool EvaluateBoolean(Report report, Row row) { return Convert.ToBoolean(_value, CultureInfo.InvariantCulture); }
    }
}
