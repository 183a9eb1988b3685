using System;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Interface for compiled report expression
    /// </summary>
    public interface IExpr
    {
        TypeCode GetTypeCode();				// What is the resulting TypeCode for expressions evaluation?
        bool IsConstant();					// Can we avoid Evaluate calls, because we don't vary?
        IExpr ConstantOptimization();		// When having called IsConstant == True, as an optimisation, we can call method to go direct to the target constant.

        /// <summary>
        /// Every evaluation runs against one report and the current row. The typed variants return
        /// value types without boxing them into an object.
        /// </summary>
        object Evaluate(Report report, Row row);
        string EvaluateString(Report report, Row row);
        double EvaluateDouble(Report report, Row row);
        decimal EvaluateDecimal(Report report, Row row);
        int EvaluateInt32(Report report, Row row);
        DateTime EvaluateDateTime(Report report, Row row);
        bool EvaluateBoolean(Report report, Row row);
    }
}
