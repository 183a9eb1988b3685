/*
 * Looks up a named value on the report being generated, passing a flag through to the report's
 * lookup, and returns the value as an object. Each evaluation also records the type code of the
 * value found, so GetTypeCode reflects the most recent lookup and is Object before the first one.
 * The typed methods convert the looked-up value using the invariant culture.
 */
using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Expression used to get values either off the report being generated or from the RDL
    /// itself.
    /// </summary>
    [Serializable]
    internal class FunctionGetValue : IExpr
    {
        private IExpr _name;
        bool _schemeValue;
        /// <summary>
        /// Changed by Evaluate: a lookup that returns the integer 5 sets Int32, while a missing
        /// name or a null value resets it to Object.
        /// </summary>
        private TypeCode _typeCode;

        // Constructor
        public FunctionGetValue(IExpr nameExpr, bool schemeValue)
        {
            _name = nameExpr;
            _schemeValue = schemeValue;
            _typeCode = TypeCode.Object;
        }

        public TypeCode GetTypeCode()
        {
            return _typeCode;
        }
        public bool IsConstant()
        {
            return false;
        }
        public IExpr ConstantOptimization()
        {
            _name.ConstantOptimization();
            return this;
        }
        public object Evaluate(Report report, Row row)
        {
            object o = null;

            // Without a report there is nothing to look up, so the result is null and the recorded
            // type code stays as it was.
            if (report != null)
            {
                string name = _name.EvaluateString(report, row);

                // Not found, then set to NULL
                if (report.TryGetNamedValue(name, _schemeValue, out o))
                {
                    if (o == null)
                        _typeCode = TypeCode.Object;
                    else
                        _typeCode = System.Type.GetTypeCode(o.GetType());
                }
                else
                {
                    _typeCode = TypeCode.Object;
                    o = null;
                }
            }

            return o;
        }
        public bool EvaluateBoolean(Report report, Row row)
        {
            return Convert.ToBoolean(Evaluate(report, row), CultureInfo.InvariantCulture);
        }
        public double EvaluateDouble(Report report, Row row)
        {
            // A missing name gives null, which Convert turns into 0 here; the sibling methods
            // likewise turn it into false, an empty string or DateTime.MinValue.
            return Convert.ToDouble(Evaluate(report, row), CultureInfo.InvariantCulture);
        }
        public decimal EvaluateDecimal(Report report, Row row)
        {
            return Convert.ToDecimal(Evaluate(report, row), CultureInfo.InvariantCulture);
        }
        public Int32 EvaluateInt32(Report report, Row row)
        {
            return Convert.ToInt32(Evaluate(report, row), CultureInfo.InvariantCulture);
        }
        public string EvaluateString(Report report, Row row)
        {
            return Convert.ToString(Evaluate(report, row), CultureInfo.InvariantCulture);
        }
        public DateTime EvaluateDateTime(Report report, Row row)
        {
            return Convert.ToDateTime(Evaluate(report, row), CultureInfo.InvariantCulture);
        }
    }
}
