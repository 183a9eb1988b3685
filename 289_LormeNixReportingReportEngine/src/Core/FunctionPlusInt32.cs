using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Addition of two integers.
    /// </summary>
    [Serializable]
    internal class FunctionPlusInt32 : FunctionBinary
    {
        public FunctionPlusInt32(IExpr lhs, IExpr rhs) : base(lhs, rhs)
        {
        }

        public override TypeCode GetTypeCode() { return TypeCode.Int32; }

        protected override IExpr Fold() { return new ConstantInteger(EvaluateInt32(null, null).ToString(CultureInfo.InvariantCulture)); }

        public override object Evaluate(Report report, Row row) { return EvaluateInt32(report, row); }

        public override int EvaluateInt32(Report report, Row row)
        {
            int lhs = Lhs.EvaluateInt32(report, row);
            int rhs = Rhs.EvaluateInt32(report, row);
            return lhs + rhs;
        }

        public override double EvaluateDouble(Report report, Row row) { return EvaluateInt32(report, row); }
    }
}
