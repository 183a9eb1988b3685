/*
 * Chooses a value from an array laid out as condition, value, condition, value and so on; the
 * first condition that evaluates true selects the value after it. The result type is fixed by the
 * first value, and later values are converted to that type when chosen. If no condition matches,
 * the result is null, which the typed getters then pass to Convert.
 */
using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Switch from a series of condition / value expressions
    /// </summary>
    [Serializable]
    internal class FunctionSwitch : IExpr
    {
        /// <summary>
        /// The array must hold at least two entries, since the first value at index 1 sets the
        /// result type when the node is built; conditions sit at even indexes with their values
        /// right after.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public FunctionSwitch(IExpr[] expression)
        {
            _expression = expression;
            _resultType = _expression[1].GetTypeCode();
        }

        #region IExpr Members

        /// <inheritdoc />
        public TypeCode GetTypeCode()
        {
            return _resultType;
        }

        /// <inheritdoc />
        public bool IsConstant()
        {
            return false;
        }

        /// <inheritdoc />
        public IExpr ConstantOptimization()
        {
            // Each entry is replaced in place with its optimized form; the node itself is kept
            // because IsConstant is always false.
            for (int i = 0; i < _expression.Length; i++)
                _expression[i] = _expression[i].ConstantOptimization();
            return this;
        }

        /// <inheritdoc />
        public object Evaluate(Report rpt, Row row)
        {
            // Conditions are tested in order and evaluation stops at the first true one, so later
            // conditions and unchosen values are never evaluated.
            for (int i = 0; i < _expression.Length; i += 2)
            {
                if (_expression[i].EvaluateBoolean(rpt, row))
                {
                    object v = _expression[i + 1].Evaluate(rpt, row);
                    // The first value already has the result type, so it is returned as is; with
                    // an Int32 first value, a later Double value of 2.7 comes back as 3.
                    if (i == 0 || _resultType == _expression[i + 1].GetTypeCode())
                        return v;
                    // the evaluation is allowed to produce all these types,
                    // but no others.
                    return Convert.ChangeType(v, _resultType, CultureInfo.InvariantCulture);
                }
            }
            // No matching condition gives null; EvaluateDouble then yields 0 and EvaluateString an
            // empty string through Convert's null handling.
            return null;
        }

        /// <inheritdoc />
        public bool EvaluateBoolean(Report rpt, Row row)
        {
            return Convert.ToBoolean(Evaluate(rpt, row), CultureInfo.InvariantCulture);
        }

        /// <inheritdoc />
        public double EvaluateDouble(Report rpt, Row row)
        {
            return Convert.ToDouble(Evaluate(rpt, row), CultureInfo.InvariantCulture);
        }

        /// <inheritdoc />
        public decimal EvaluateDecimal(Report rpt, Row row)
        {
            return Convert.ToDecimal(Evaluate(rpt, row), CultureInfo.InvariantCulture);
        }

        /// <inheritdoc />
        public int EvaluateInt32(Report rpt, Row row)
        {
            return Convert.ToInt32(Evaluate(rpt, row), CultureInfo.InvariantCulture);
        }

        /// <inheritdoc />
        public string EvaluateString(Report rpt, Row row)
        {
            return Convert.ToString(Evaluate(rpt, row), CultureInfo.InvariantCulture);
        }

        /// <inheritdoc />
        public DateTime EvaluateDateTime(Report rpt, Row row)
        {
            return Convert.ToDateTime(Evaluate(rpt, row), CultureInfo.InvariantCulture);
        }
        #endregion
        #region Instance Variables
        /// <summary>
        /// Condition and value expressions in pairs; ConstantOptimization swaps entries for their
        /// optimized versions.
        /// </summary>
        IExpr[] _expression;
        readonly System.TypeCode _resultType;
        #endregion
    }
}
