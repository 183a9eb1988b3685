using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Addition of two decimals.
    /// </summary>
    [Serializable]
    internal class FunctionPlusDecimal : FunctionBinary
    {
        public FunctionPlusDecimal(IExpr lhs, IExpr rhs) : base(lhs, rhs)
        {
        }

        public override TypeCode GetTypeCode() { return TypeCode.Decimal; }

        protected override IExpr Fold() { return new ConstantDecimal(EvaluateDecimal(null, null).ToString(CultureInfo.InvariantCulture)); }

        public override object Evaluate(Report report, Row row) { return EvaluateDecimal(report, row); }

        public override decimal EvaluateDecimal(Report report, Row row)
        {
            decimal lhs = Lhs.EvaluateDecimal(report, row);
            decimal rhs = Rhs.EvaluateDecimal(report, row);
            return lhs + rhs;
        }

        public override double EvaluateDouble(Report report, Row row) { return Convert.ToDouble(EvaluateDecimal(report, row)); }
    }
}
