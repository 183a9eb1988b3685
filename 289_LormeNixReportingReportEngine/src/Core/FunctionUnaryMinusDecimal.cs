using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Negation of one decimal operand.
    /// </summary>
    [Serializable]
    internal class FunctionUnaryMinusDecimal : IExpr
    {
        private IExpr _expression;

        public FunctionUnaryMinusDecimal(IExpr expression)
        {
            _expression = expression;
        }

        public TypeCode GetTypeCode() { return TypeCode.Decimal; }
        public bool IsConstant() { return _expression.IsConstant(); }

        public IExpr ConstantOptimization()
        {
            _expression = _expression.ConstantOptimization();
            return this;
        }

        public object Evaluate(Report report, Row row) { return EvaluateDecimal(report, row); }
        public decimal EvaluateDecimal(Report report, Row row) { return -_expression.EvaluateDecimal(report, row); }
        public string EvaluateString(Report report, Row row) { return EvaluateDecimal(report, row).ToString(CultureInfo.InvariantCulture); }
        public double EvaluateDouble(Report report, Row row) { return Convert.ToDouble(EvaluateDecimal(report, row), CultureInfo.InvariantCulture); }
        public int EvaluateInt32(Report report, Row row) { return Convert.ToInt32(EvaluateDecimal(report, row), CultureInfo.InvariantCulture); }
        public DateTime EvaluateDateTime(Report report, Row row) { return Convert.ToDateTime(EvaluateDecimal(report, row), CultureInfo.InvariantCulture); }
        public bool EvaluateBoolean(Report report, Row row) { return EvaluateDecimal(report, row) != 0; }
    }
}
