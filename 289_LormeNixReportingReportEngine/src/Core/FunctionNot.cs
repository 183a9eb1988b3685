using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Logical Not of one Boolean operand.
    /// </summary>
    [Serializable]
    internal class FunctionNot : IExpr
    {
        private IExpr _expression;

        public FunctionNot(IExpr expression)
        {
            _expression = expression;
        }

        public TypeCode GetTypeCode() { return TypeCode.Boolean; }
        public bool IsConstant() { return _expression.IsConstant(); }

        public IExpr ConstantOptimization()
        {
            _expression = _expression.ConstantOptimization();
            return IsConstant() ? new ConstantBoolean(EvaluateBoolean(null, null)) : (IExpr)this;
        }

        public object Evaluate(Report report, Row row) { return EvaluateBoolean(report, row); }
        public bool EvaluateBoolean(Report report, Row row) { return !_expression.EvaluateBoolean(report, row); }
        public string EvaluateString(Report report, Row row) { return EvaluateBoolean(report, row).ToString(); }
        public double EvaluateDouble(Report report, Row row) { return EvaluateBoolean(report, row) ? 1 : 0; }
        public decimal EvaluateDecimal(Report report, Row row) { return EvaluateBoolean(report, row) ? 1 : 0; }
        public int EvaluateInt32(Report report, Row row) { return EvaluateBoolean(report, row) ? 1 : 0; }
        public DateTime EvaluateDateTime(Report report, Row row) { return Convert.ToDateTime(EvaluateBoolean(report, row), CultureInfo.InvariantCulture); }
    }
}
