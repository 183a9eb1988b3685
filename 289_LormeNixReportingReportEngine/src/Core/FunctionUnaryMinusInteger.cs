using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Negation of one int operand.
    /// </summary>
    [Serializable]
    internal class FunctionUnaryMinusInteger : IExpr
    {
        private IExpr _expression;

        public FunctionUnaryMinusInteger(IExpr expression)
        {
            _expression = expression;
        }

        public TypeCode GetTypeCode() { return TypeCode.Int32; }
        public bool IsConstant() { return _expression.IsConstant(); }

        public IExpr ConstantOptimization()
        {
            _expression = _expression.ConstantOptimization();
            return this;
        }

        public object Evaluate(Report report, Row row) { return EvaluateInt32(report, row); }
        public int EvaluateInt32(Report report, Row row) { return -_expression.EvaluateInt32(report, row); }
        public string EvaluateString(Report report, Row row) { return EvaluateInt32(report, row).ToString(CultureInfo.InvariantCulture); }
        public double EvaluateDouble(Report report, Row row) { return Convert.ToDouble(EvaluateInt32(report, row), CultureInfo.InvariantCulture); }
        public decimal EvaluateDecimal(Report report, Row row) { return Convert.ToDecimal(EvaluateInt32(report, row), CultureInfo.InvariantCulture); }
        public DateTime EvaluateDateTime(Report report, Row row) { return Convert.ToDateTime(EvaluateInt32(report, row), CultureInfo.InvariantCulture); }
        public bool EvaluateBoolean(Report report, Row row) { return EvaluateInt32(report, row) != 0; }
    }
}
