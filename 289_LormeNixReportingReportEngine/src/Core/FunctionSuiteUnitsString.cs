/*
 * Formats a numeric value as a units string. It passes the value, an external type and a hint
 * (both evaluated as strings) and the report's output units set to UnitsManager.SuiteUnitsString.
 * Only the string path carries a real result; the numeric, date and boolean getters return fixed
 * sentinel values.
 */
using System;
using LormeNix.Reporting.ReportEngine.Core.Xml;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Summary description for FunctionSuiteUnitsString.
    /// </summary>
    [Serializable]
    internal class FunctionSuiteUnitsString : IExpr
    {
        /// <summary>
        /// Numeric value to format; it is read through EvaluateDouble.
        /// </summary>
        IExpr _value;
        IExpr _externalType;
        IExpr _hint;

        public FunctionSuiteUnitsString(IExpr value, IExpr externalType, IExpr hint)
        {
            _value = value;
            _externalType = externalType;
            _hint = hint;
        }

        #region IExpr Members

        /// <inheritdoc />
        public TypeCode GetTypeCode()
        {
            return TypeCode.String;
        }

        /// <inheritdoc />
        public bool IsConstant()
        {
            // Never constant, since the report's output units are only known at evaluation time.
            return false;
        }

        /// <inheritdoc />
        public IExpr ConstantOptimization()
        {
            //Because we have to apply a unit type at Evaluate, we can not
            //do a constant optimization here.
            return this;
        }

        /// <inheritdoc />
        public object Evaluate(Report report, Row row)
        {
            // Evaluate and EvaluateString give the same string.
            return EvaluateString(report, row);
        }

        /// <inheritdoc />
        public string EvaluateString(Report report, Row row)
        {
            // The report must not be null here, as its OutputUnitsSet is read; arguments are
            // evaluated in the order external type, hint, value.
            var externalType = _externalType.EvaluateString(report, row);
            var hint = _hint.EvaluateString(report, row);
            return Units.UnitsManager.SuiteUnitsString(_value.EvaluateDouble(report, row), externalType, hint, report.OutputUnitsSet);
        }

        /// <inheritdoc />
        public double EvaluateDouble(Report report, Row row)
        {
            // Returns NaN whatever the inputs, because the node only produces text.
            return double.NaN;
        }

        /// <inheritdoc />
        public decimal EvaluateDecimal(Report report, Row row)
        {
            return decimal.MinValue;
        }

        /// <inheritdoc />
        public int EvaluateInt32(Report report, Row row)
        {
            return int.MinValue;
        }

        /// <inheritdoc />
        public DateTime EvaluateDateTime(Report report, Row row)
        {
            return DateTime.MinValue;
        }

        /// <inheritdoc />
        public bool EvaluateBoolean(Report report, Row row)
        {
            return false;
        }

        #endregion
    }
}
