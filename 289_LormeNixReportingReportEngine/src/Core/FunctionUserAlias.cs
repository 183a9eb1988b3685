/*
 * Returns the current user alias as a string, taking the report's alias when it has one and
 * otherwise falling back to EnvironmentData.Current. The numeric and date getters parse that alias
 * with the invariant culture, and the boolean getter always returns false.
 */
using System;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Helpers;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Summary description for FunctionUserAlias.
    /// </summary>
    [Serializable]
    internal class FunctionUserAlias : IExpr
    {
        /// <inheritdoc />
        public FunctionUserAlias()
        {
        }

        ///<inheritdoc />
        public TypeCode GetTypeCode()
        {
            // Always a string, since the alias is text.
            return TypeCode.String;
        }

        ///<inheritdoc />
        public bool IsConstant()
        {
            // Never constant, because the alias can differ between reports and runs.
            return false;
        }

        ///<inheritdoc />
        public IExpr ConstantOptimization()
        {
            //Because we have to read the user alias at Evaluate, we can not
            //do a constant optimization here.
            return this;
        }

        ///<inheritdoc />
        public object Evaluate(Report report, Row row)
        {
            return EvaluateString(report, row);
        }

        ///<inheritdoc />
        public double EvaluateDouble(Report report, Row row)
        {
            // The alias text is parsed as a number, so an alias of "12.5" gives 12.5.
            return Convert.ToDouble(EvaluateString(report, row), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <inheritdoc />
        public decimal EvaluateDecimal(Report report, Row row)
        {
            return Convert.ToDecimal(EvaluateString(report, row), System.Globalization.CultureInfo.InvariantCulture);
        }

        ///<inheritdoc />
        public int EvaluateInt32(Report report, Row row)
        {
            // Convert.ToInt32 parses the string, so only whole-number text such as "42" succeeds.
            return Convert.ToInt32(EvaluateString(report, row), System.Globalization.CultureInfo.InvariantCulture);
        }

        ///<inheritdoc />
        public string EvaluateString(Report report, Row row)
        {
            // Both a missing report and a report without an alias fall back to
            // EnvironmentData.Current, so a value is still produced when no report is given.
            if (report == null || report.UserAlias == null)
            {
                return (EnvironmentData.Current.UserAlias);
            }
            return report.UserAlias;
        }

        ///<inheritdoc />
        public DateTime EvaluateDateTime(Report report, Row row)
        {
            return Convert.ToDateTime(EvaluateString(report, row), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <inheritdoc />
        public bool EvaluateBoolean(Report report, Row row)
        {
            // meaningless 
            return false;
        }

    }
}
