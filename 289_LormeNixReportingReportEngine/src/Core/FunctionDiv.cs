using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Division of two numbers, as doubles (division by zero gives infinity or NaN).
    /// </summary>
    [Serializable]
    internal class FunctionDiv : FunctionBinary
    {
        public FunctionDiv(IExpr lhs, IExpr rhs) : base(lhs, rhs)
        {
        }

        public override TypeCode GetTypeCode() { return TypeCode.Double; }

        protected override IExpr Fold() { return new ConstantDouble(EvaluateDouble(null, null)); }

        public override object Evaluate(Report report, Row row) { return EvaluateDouble(report, row); }

        public override double EvaluateDouble(Report report, Row row)
        {
            double lhs = Lhs.EvaluateDouble(report, row);
            double rhs = Rhs.EvaluateDouble(report, row);
            return lhs / rhs;
        }
    }
}
