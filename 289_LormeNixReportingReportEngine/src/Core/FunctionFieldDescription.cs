/*
 * Exposes a field's description text as a string expression for report evaluation. The text is
 * fixed once in a constructor: it comes from the field's column description, or from the
 * expression's name when that is missing or blank. Every later evaluation returns that stored text
 * without reading the report or row. Only string results are supported; the other typed
 * evaluations hit a debug assertion and return a sentinel.
 */
using System;

using LormeNix.Reporting.ReportEngine.Utilities;

namespace LormeNix.Reporting.ReportEngine.Core
{
    // Returns the Description
    [Serializable]
    internal class FunctionFieldDescription : FunctionField
    {
        /// <summary>
        /// Resolved once at construction and never changed afterwards, so the row passed to
        /// evaluation has no effect on the result.
        /// </summary>
        private string _description;

        // Constructor
        public FunctionFieldDescription(Field field)
            : base(field)
        {
            // A null field, or a field without a column, leaves the text null here; the blank
            // check below then replaces it with the name.
            if (field != null && field.qColumn != null)
                _description = field.qColumn.Description;   // Note: if qColumn == null, because <Value> is not specified in .rdl itfs small.Fields get removed and replaced by an expression
                                                            // and therefore don't have a qColumn

            // Description being empty will happen when there's a Field but DataSchema entry is missing for it, or the field is automatically generated at run time
            if (string.IsNullOrWhiteSpace(_description))
                _description = this.Name;
        }

        // Constructor
        public FunctionFieldDescription(string name)
            : base(name)
        {
            // With only a name, the name itself becomes the description, so an expression named
            // "Total" reads back as "Total".
            _description = name;
        }

        public override TypeCode GetTypeCode()
        {
            return TypeCode.String;
        }

        /// <summary>
        /// Debug builds stop at the assertion, while release builds report the expression as
        /// constant.
        /// </summary>
        public override bool IsConstant()
        {
            System.Diagnostics.Debug.Assert(false, "FunctionFieldDescription should not be asked for IsConstant");
            return true;
        }

        /// <summary>
        /// Folds into a string constant that holds the stored text.
        /// </summary>
        public override IExpr ConstantOptimization()
        {
            System.Diagnostics.Debug.Assert(false, "FunctionFieldDescription should not be asked for ConstantOptimization");
            return new ConstantString(_description);
        }

        /// <summary>
        /// The boxed result is the same string that EvaluateString returns.
        /// </summary>
        public override object Evaluate(Report report, Row row)
        {
            System.Diagnostics.Debug.Assert(_description != null);
            System.Diagnostics.Debug.Assert(Name == null || Name == _description);
            return EvaluateString(report, row);
        }

        /// <summary>
        /// Description text is never converted to a number; this method returns NaN, and the typed
        /// methods below return their own sentinels.
        /// </summary>
        public override double EvaluateDouble(Report report, Row row)
        {
            System.Diagnostics.Debug.Assert(false, "FunctionFieldDescription should not be asked for EvaluateDouble");
            return Double.NaN;
        }

        public override decimal EvaluateDecimal(Report report, Row row)
        {
            System.Diagnostics.Debug.Assert(false, "FunctionFieldDescription should not be asked for EvaluateDecimal");
            return Decimal.MinValue;
        }

        public override Int32 EvaluateInt32(Report report, Row row)
        {
            System.Diagnostics.Debug.Assert(false, "FunctionFieldDescription should not be asked for EvaluateInt32");
            return Int32.MinValue;
        }

        public override string EvaluateString(Report report, Row row)
        {
            System.Diagnostics.Debug.Assert(_description != null);
            System.Diagnostics.Debug.Assert(Name == null || Name == _description);
            return _description;
        }

        public override DateTime EvaluateDateTime(Report report, Row row)
        {
            System.Diagnostics.Debug.Assert(false, "FunctionFieldDescription should not be asked for EvaluateDateTime");
            return DateTime.MinValue;
        }

        public override bool EvaluateBoolean(Report report, Row row)
        {
            System.Diagnostics.Debug.Assert(false, "FunctionFieldDescription should not be asked for EvaluateBoolean");
            return false;
        }
    }
}
