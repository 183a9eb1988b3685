/*
 * Expression node that evaluates a value and records it in the report as a named runtime symbol of
 * a fixed symbol type, with an optional description. The value is passed through unchanged as the
 * node's result. Every typed getter goes through Evaluate, so each call stores the symbol again
 * before converting the value.
 */
using System;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.Core
{
    [Serializable]
    public class FunctionSetRuntimeSymbol : IExpr
    {
        /// <summary>
        /// Symbol name fixed at construction; it is passed to UpdateRuntimeSymbol and also stored
        /// inside the symbol.
        /// </summary>
        string _name;
        IExpr _description;
        IExpr _value;
        RuntimeSymbolType _symbolType;

        public FunctionSetRuntimeSymbol(string symbolName, RuntimeSymbolType symbolType, IExpr valueExpr, IExpr symbolDescription)
        {
            _name = symbolName;
            _value = valueExpr;
            _description = symbolDescription;
            _symbolType = symbolType;
        }

        /// <inheritdoc />
        public TypeCode GetTypeCode()
        {
            // The node reports the value's type because Evaluate returns that value unchanged.
            return _value.GetTypeCode();
        }

        /// <inheritdoc />
        public bool IsConstant()
        {
            // Never constant, so the store into the report is not folded away at optimization
            // time.
            return false;
        }

        /// <inheritdoc />
        public IExpr ConstantOptimization()
        {
            _value.ConstantOptimization();
            // The description is optional and only optimized when present.
            if (_description != null)
                _description.ConstantOptimization();
            return this;
        }

        /// <inheritdoc />
        public object Evaluate(Report report, Row row)
        {
            // With no report there is nowhere to store the symbol, so neither the value nor the
            // description is evaluated and the result is null.
            if (report == null)
                return null;

            object value = _value.Evaluate(report, row);
            string description;
            // A missing description is stored as an empty string, not null.
            if (_description != null)
                description = _description.EvaluateString(report, row);
            else
                description = string.Empty;

            var symb = new RuntimeSymbol(_name, description, value, _symbolType);
            // A new symbol is built on each evaluation, so the report holds the value from the
            // latest row evaluated.
            report.UpdateRuntimeSymbol(_name, symb);
            return value;
        }

        /// <inheritdoc />
        public string EvaluateString(Report report, Row row)
        {
            // A null value, as with no report, becomes an empty string under Convert.ToString.
            return Convert.ToString(Evaluate(report, row), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <inheritdoc />
        public double EvaluateDouble(Report report, Row row)
        {
            return Convert.ToDouble(Evaluate(report, row), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <inheritdoc />
        public decimal EvaluateDecimal(Report report, Row row)
        {
            return Convert.ToDecimal(Evaluate(report, row), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <inheritdoc />
        public int EvaluateInt32(Report report, Row row)
        {
            return Convert.ToInt32(Evaluate(report, row), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <inheritdoc />
        public DateTime EvaluateDateTime(Report report, Row row)
        {
            return Convert.ToDateTime(Evaluate(report, row), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <inheritdoc />
        public bool EvaluateBoolean(Report report, Row row)
        {
            return Convert.ToBoolean(Evaluate(report, row), System.Globalization.CultureInfo.InvariantCulture);
        }

    }
}
