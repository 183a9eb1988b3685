/*
 * Exposes a field's display name as a string expression for report evaluation. The text is settled
 * in a constructor from the field's column display name, and the expression's name is used when
 * that is absent or blank. Evaluation then returns the stored text for any report and row.
 * Requests for non-string results trip a debug assertion and yield fixed sentinel values.
 */
using System;

using LormeNix.Reporting.ReportEngine.Utilities;

namespace LormeNix.Reporting.ReportEngine.Core
{
    // Returns the DisplayName
    [Serializable]
    internal class FunctionFieldDisplayName : FunctionField
    {
        /// <summary>
        /// Set only by the constructors, so every evaluation of one instance returns the same text.
        /// </summary>
        private string _displayName;

        // Constructor
        public FunctionFieldDisplayName(Field field)
            : base(field)
        {
            // When the field or its column is null, nothing is read here, and the blank check
            // below substitutes the name.
            if (field != null && field.qColumn != null)
                _displayName = field.qColumn.DisplayName;   // Note: if qColumn == null, because <Value> is not specified in .rdl itfs small.Fields get removed and replaced by an expression
                                                            // and therefore don't have a qColumn

            // DisplayName being empty will happen when there's a Field but DataSchema entry is missing for it, or the field is automatically generated at run time
            if (string.IsNullOrWhiteSpace(_displayName))
                _displayName = this.Name;
        }

        // Constructor
        public FunctionFieldDisplayName(string name)
            : base(name)
        {
            // With only a name, the display name equals that name, so "Amount" evaluates to
            // "Amount".
            _displayName = name;
        }

        public override TypeCode GetTypeCode()
        {
            return TypeCode.String;
        }

        /// <summary>
        /// The assertion fires in debug builds; release builds report the expression as constant.
        /// </summary>
        public override bool IsConstant()
        {
            System.Diagnostics.Debug.Assert(false, "FunctionFieldDisplayName should not be asked for IsConstant");
            return true;
        }

        /// <summary>
        /// Collapses to a string constant that carries the stored display name.
        /// </summary>
        public override IExpr ConstantOptimization()
        {
            System.Diagnostics.Debug.Assert(false, "FunctionFieldDisplayName should not be asked for ConstantOptimization");
            return new ConstantString(_displayName);
        }

        /// <summary>
        /// Boxes the same text that EvaluateString returns.
        /// </summary>
        public override object Evaluate(Report report, Row row)
        {
            System.Diagnostics.Debug.Assert(_displayName != null);
            System.Diagnostics.Debug.Assert(Name == null || Name == _displayName);
            return EvaluateString(report, row);
        }

        /// <summary>
        /// Display names are not parsed as numbers; NaN comes back here, and each typed method
        /// below returns its own sentinel.
        /// </summary>
        public override double EvaluateDouble(Report report, Row row)
        {
            System.Diagnostics.Debug.Assert(false, "FunctionFieldDisplayName should not be asked for EvaluateDouble");
            return Double.NaN;
        }

        public override decimal EvaluateDecimal(Report report, Row row)
        {
            System.Diagnostics.Debug.Assert(false, "FunctionFieldDisplayName should not be asked for EvaluateDecimal");
            return Decimal.MinValue;
        }

        public override Int32 EvaluateInt32(Report report, Row row)
        {
            System.Diagnostics.Debug.Assert(false, "FunctionFieldDisplayName should not be asked for EvaluateInt32");
            return Int32.MinValue;
        }

        public override string EvaluateString(Report report, Row row)
        {
            System.Diagnostics.Debug.Assert(_displayName != null);
            System.Diagnostics.Debug.Assert(Name == null || Name == _displayName);
            return _displayName;
        }

        public override DateTime EvaluateDateTime(Report report, Row row)
        {
            System.Diagnostics.Debug.Assert(false, "FunctionFieldDisplayName should not be asked for EvaluateDateTime");
            return DateTime.MinValue;
        }

        public override bool EvaluateBoolean(Report report, Row row)
        {
            System.Diagnostics.Debug.Assert(false, "FunctionFieldDisplayName should not be asked for EvaluateBoolean");
            return false;
        }
    }
}
