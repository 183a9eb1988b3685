using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Multiplication of two numbers, as doubles.
    /// </summary>
    [Serializable]
    internal class FunctionMult : FunctionBinary
    {
        public FunctionMult(IExpr lhs, IExpr rhs) : base(lhs, rhs)
        {
        }

        public override TypeCode GetTypeCode() { return TypeCode.Double; }

        protected override IExpr Fold() { return new ConstantDouble(EvaluateDouble(null, null)); }

        public override object Evaluate(Report report, Row row) { return EvaluateDouble(report, row); }

        public override double EvaluateDouble(Report report, Row row)
        {
            double lhs = Lhs.EvaluateDouble(report, row);
            double rhs = Rhs.EvaluateDouble(report, row);
            return lhs * rhs;
        }
    }
}
