using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The comparison == of two values: numbers as numbers, dates as dates, else as strings
    /// (ordinal); null sorts before any value.
    /// </summary>
    [Serializable]
    internal class FunctionRelopEQ : FunctionBinary
    {
        public FunctionRelopEQ(IExpr lhs, IExpr rhs) : base(lhs, rhs)
        {
        }

        public override TypeCode GetTypeCode() { return TypeCode.Boolean; }

        protected override IExpr Fold() { return new ConstantBoolean(EvaluateBoolean(null, null)); }

        public override object Evaluate(Report report, Row row) { return EvaluateBoolean(report, row); }

        public override bool EvaluateBoolean(Report report, Row row)
        {
            return Compare(report, row) == 0;
        }
    }
}
