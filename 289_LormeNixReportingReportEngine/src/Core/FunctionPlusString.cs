using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Concatenation of two strings (&amp;); a null side counts as empty.
    /// </summary>
    [Serializable]
    internal class FunctionPlusString : FunctionBinary
    {
        public FunctionPlusString(IExpr lhs, IExpr rhs) : base(lhs, rhs)
        {
        }

        public override TypeCode GetTypeCode() { return TypeCode.String; }

        protected override IExpr Fold() { return new ConstantString(EvaluateString(null, null)); }

        public override object Evaluate(Report report, Row row) { return EvaluateString(report, row); }

        public override string EvaluateString(Report report, Row row)
        {
            return Lhs.EvaluateString(report, row) + Rhs.EvaluateString(report, row);
        }
    }
}
