/*
 * Expression node that stores a value in the report under a name computed at run time and returns
 * that value, so it can sit inside a larger expression. The name and value are evaluated per row,
 * and the boolean flag from the constructor is handed to Report.SetNamedValue unchanged. All typed
 * getters convert the result of Evaluate with the invariant culture.
 */
using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    [Serializable]
    internal class FunctionSetValue : IExpr
    {
        IExpr _name;
        IExpr _value;
        /// <summary>
        /// Passed as the last argument of SetNamedValue; this class does not read it otherwise.
        /// </summary>
        bool _schemeValue;

        public FunctionSetValue(IExpr nameExpr, IExpr valueExpr, bool schemeValue)
        {
            _name = nameExpr;
            _value = valueExpr;
            _schemeValue = schemeValue;
        }

        #region IExpr Members

        //Return the type of the _value as this can contain any valid value
        ///<inheritdoc />
        public TypeCode GetTypeCode()
        {
            return _value.GetTypeCode();
        }

        ///<inheritdoc />
        public bool IsConstant()
        {
            // Never constant, because evaluation writes into the report and has to happen on every
            // row.
            return false;
        }

        ///<inheritdoc />
        public IExpr ConstantOptimization()
        {
            _name.ConstantOptimization();
            _value.ConstantOptimization();
            return this;
        }

        ///<inheritdoc />
        public object Evaluate(Report report, Row row)
        {
            // Without a report, neither the name nor the value is evaluated and nothing is stored;
            // the result is null.
            if (report != null)
            {

                //Build the scheme name value 
                string name = _name.EvaluateString(report, row);
                // The name is evaluated before the value, and the value keeps its own type rather
                // than being converted.
                object value = _value.Evaluate(report, row);


                // The object returned is the same one passed to SetNamedValue, so the expression's
                // result matches what was stored.
                report.SetNamedValue(name, value, _schemeValue);
                return value;
            }
            return null;
        }

        ///<inheritdoc />
        public bool EvaluateBoolean(Report report, Row row)
        {
            // A null result from a missing report converts to false here; the other getters follow
            // Convert's own handling of null.
            return Convert.ToBoolean(Evaluate(report, row), CultureInfo.InvariantCulture);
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
            return Convert.ToString(Evaluate(report, row), CultureInfo.InvariantCulture);
        }

        ///<inheritdoc />
        public DateTime EvaluateDateTime(Report report, Row row)
        {
            return Convert.ToDateTime(Evaluate(report, row), CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
