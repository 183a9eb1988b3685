using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A Boolean constant of an expression.
    /// </summary>
    [Serializable]
    internal class ConstantBoolean : IExpr
    {
        private readonly bool _value;

        public ConstantBoolean(bool value)
        {
            _value = value;
        }

        /// <summary>Reads "true" or "false", in any case.</summary>
        public ConstantBoolean(string value)
        {
            _value = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public TypeCode GetTypeCode() { return TypeCode.Boolean; }
        public bool IsConstant() { return true; }
        public IExpr ConstantOptimization() { return this; }
        public object Evaluate(Report report, Row row) { return _value; }
        public string EvaluateString(Report report, Row row) { return _value.ToString(); }
        public double EvaluateDouble(Report report, Row row) { return _value ? 1 : 0; }
        public decimal EvaluateDecimal(Report report, Row row) { return _value ? 1 : 0; }
        public int EvaluateInt32(Report report, Row row) { return _value ? 1 : 0; }
        public DateTime EvaluateDateTime(Report report, Row row) { return Convert.ToDateTime(_value, CultureInfo.InvariantCulture); }
        public bool EvaluateBoolean(Report report, Row row) { return _value; }
    }
}
