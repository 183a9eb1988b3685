/*
 * Formats a numeric value as a units string through UnitsManager.UnitsString. It uses the value's
 * unit type and a hint, both evaluated as strings, together with the report's output units set.
 * Only the string path has a real result; the other typed getters return fixed sentinel values
 * rather than converting the string.
 */
using System;
using LormeNix.Reporting.ReportEngine.Core.Xml;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Summary description for FunctionUnitsString.
    /// </summary>
    [Serializable]
    internal class FunctionUnitsString : IExpr
    {
        IExpr _value;
        IExpr _valueUnitType;
        /// <summary>
        /// Hint text passed through to UnitsManager; this class does not interpret it.
        /// </summary>
        IExpr _hint;

        public FunctionUnitsString(IExpr value, IExpr valueUnitType, IExpr hint)
        {
            _value = value;
            _valueUnitType = valueUnitType;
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
            // Never constant, since the output units come from the report at evaluation time.
            return false;
        }

        /// <inheritdoc />
        public IExpr ConstantOptimization()
        {
            //Because we have to apply a unit type at Evaluate, we can not
            //do a constant optimization here.
            return this;
        }

        ///<inheritdoc />
        public object Evaluate(Report report, Row row)
        {
            // The object result is the formatted string, matching the String type code.
            return EvaluateString(report, row);
        }

        /// <inheritdoc />
        public string EvaluateString(Report report, Row row)
        {
            // Requires a non-null report because OutputUnitsSet is read; the unit type and hint
            // are evaluated before the value.
            var valueUnitType = _valueUnitType.EvaluateString(report, row);
            var hint = _hint.EvaluateString(report, row);
            return UnitsManager.UnitsString(_value.EvaluateDouble(report, row), valueUnitType, hint, report.OutputUnitsSet);
        }
        
        /// <inheritdoc />
        public double EvaluateDouble(Report report, Row row)
        {
            // NaN whatever the inputs, as the node only produces text.
            return double.NaN;
        }

        /// <inheritdoc />
        public decimal EvaluateDecimal(Report report, Row row)
        {
            // decimal.MinValue, like the other non-string getters, is a fixed value that does not
            // depend on the inputs.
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
