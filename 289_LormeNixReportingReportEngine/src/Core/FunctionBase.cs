using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Base of the functions of expressions: each evaluates in its own type, and the other
    /// evaluations convert the boxed result of Evaluate (invariant culture).
    /// </summary>
    [Serializable]
    internal abstract class FunctionBase : IExpr
    {
        public abstract TypeCode GetTypeCode();

        public virtual bool IsConstant()
        {
            return false;
        }

        public virtual IExpr ConstantOptimization()
        {
            return this;
        }

        public abstract object Evaluate(Report report, Row row);

        public virtual string EvaluateString(Report report, Row row)
        {
            return Convert.ToString(Evaluate(report, row), CultureInfo.InvariantCulture);
        }

        public virtual double EvaluateDouble(Report report, Row row)
        {
            return Convert.ToDouble(Evaluate(report, row), CultureInfo.InvariantCulture);
        }

        public virtual decimal EvaluateDecimal(Report report, Row row)
        {
            return Convert.ToDecimal(Evaluate(report, row), CultureInfo.InvariantCulture);
        }

        public virtual int EvaluateInt32(Report report, Row row)
        {
            return Convert.ToInt32(Evaluate(report, row), CultureInfo.InvariantCulture);
        }

        public virtual DateTime EvaluateDateTime(Report report, Row row)
        {
            return Convert.ToDateTime(Evaluate(report, row), CultureInfo.InvariantCulture);
        }

        public virtual bool EvaluateBoolean(Report report, Row row)
        {
            return Convert.ToBoolean(Evaluate(report, row), CultureInfo.InvariantCulture);
        }

    }
}
