/*
 * Expression node that reads the current value of a textbox, letting one report item refer to
 * another. The constructor registers the referring name with the textbox. Every getter evaluates
 * the textbox for the given report and row, and all but the string getter then convert the object
 * with the invariant culture.
 */
using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Summary description for FunctionTextbox.
    /// </summary>
    [Serializable]
    internal class FunctionTextbox : IExpr
    {
        /// <inheritdoc />
        public FunctionTextbox(Textbox textbox, string uniqueName)
        {
            _textbox = textbox;
            // The unique name is recorded on the textbox only when supplied; a null name skips the
            // registration.
            if (uniqueName != null) _textbox.AddExpressionReference(uniqueName);
        }

        ///<inheritdoc />
        public TypeCode GetTypeCode()
        {
            // Object because the textbox value can be of any type.
            return TypeCode.Object;
        }

        ///<inheritdoc />
        public bool IsConstant()
        {
            // Never constant, as the value changes with the row.
            return false;
        }

        ///<inheritdoc />
        public IExpr ConstantOptimization()
        {
            //Keep it the way it is
            return this;
        }

        ///<inheritdoc />
        public object Evaluate(Report report, Row row)
        {
            return _textbox.Evaluate(report, row);	// will depend on data in _row
        }

        ///<inheritdoc />
        public double EvaluateDouble(Report report, Row row)
        {
            return Convert.ToDouble(Evaluate(report, row), CultureInfo.InvariantCulture);
        }

        ///<inheritdoc />
        public decimal EvaluateDecimal(Report report, Row row)
        {
            return Convert.ToDecimal(Evaluate(report, row), CultureInfo.InvariantCulture);
        }

        ///<inheritdoc />
        public int EvaluateInt32(Report report, Row row)
        {
            return Convert.ToInt32(Evaluate(report, row), CultureInfo.InvariantCulture);
        }

        ///<inheritdoc />
        public string EvaluateString(Report report, Row row)
        {
            object v = Evaluate(report, row);
            // Null becomes an empty string; otherwise the object's own ToString is used, which for
            // numbers follows the current culture rather than the invariant culture used by the
            // other getters.
            if (v != null)
            {
                return v.ToString();
            }
            return string.Empty;
        }

        ///<inheritdoc />
        public DateTime EvaluateDateTime(Report report, Row row)
        {
            return Convert.ToDateTime(Evaluate(report, row), CultureInfo.InvariantCulture);
        }

        ///<inheritdoc />
        public bool EvaluateBoolean(Report report, Row row)
        {
            return Convert.ToBoolean(Evaluate(report, row), CultureInfo.InvariantCulture);
        }

        #region Instance Data
        /// <summary>
        /// Textbox being referenced; set once in the constructor.
        /// </summary>
        Textbox _textbox;
        #endregion
    }
}
