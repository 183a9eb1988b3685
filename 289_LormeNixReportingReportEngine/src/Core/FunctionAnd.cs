using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Logical And; the right side is evaluated only when the left is true.
    /// </summary>
    [Serializable]
    internal class FunctionAnd : FunctionBinary
    {
        public FunctionAnd(IExpr lhs, IExpr rhs) : base(lhs, rhs)
        {
        }

        public override TypeCode GetTypeCode() { return TypeCode.Boolean; }

        protected override IExpr Fold() { return new ConstantBoolean(EvaluateBoolean(null, null)); }

        public override object Evaluate(Report report, Row row) { return EvaluateBoolean(report, row); }

        public override bool EvaluateBoolean(Report report, Row row)
        {
            return Lhs.EvaluateBoolean(report, row) && Rhs.EvaluateBoolean(report, row);
        }
    }
}
