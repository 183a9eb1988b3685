/*
 * Holds a numeric literal of a size expression, parsed once from a lexer token, and returns it
 * unchanged from both evaluation paths whatever the size context.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    internal class RSizeConstant: RSizeExpression
    {
        private readonly double _value;
        private readonly string _error;
        private readonly string _designError;

        internal RSizeConstant(RSizeToken numberToken)
        {
            // Parsing uses the invariant culture with NumberStyles.Number, so a lexer token such
            // as '1,000' becomes 1000. On failure the value becomes 0 and two messages are stored:
            // the design-time one names the bad text, and the runtime one appends a note that a
            // length is assumed.
            if (!double.TryParse(numberToken.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out _value))
            {
                _value = 0.0;
                _designError = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RSize_IllegalSize"), numberToken.Text);
                _error = _designError + EngineResourceHelper.GetResourceString("RDLEngine_RSize_LenghtAssumed");
            }
        }

        private RSizeConstant(double value, string error, string designError)
        {
            _value = value;
            _error = error;
            _designError = designError;
        }

        internal override bool IsExpression()
        {
            return true;
        }

        internal override double Evaluate()
        {
            return _value;
        }

        internal override double EvaluateRelative(ReportLink reportLink, RelativeTo relativeTo, ISizeScope sizeScope)
        {
            return _value;
        }

        internal override void GetErrors(List<string> errors)
        {
            if (_error != null)
                errors.Add(_error);
        }

        internal override void GetDesignTimeErrors(List<string> errors)
        {
            if (_designError != null)
                errors.Add(_designError);
        }

        internal override RSizeExpression Clone()
        {
            return new RSizeConstant(_value, _error, _designError);
        }

        internal override RSizeExpression MakeComposedReportExpression()
        {
            return Clone();
        }

        internal override void BuildOriginal(StringBuilder builder)
        {
            BuildDisplayText(builder, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The format keeps up to nine decimals and drops trailing zeros, e.g. 2.5 shows as '2.5'
        /// and 1/3 as '0.333333333', using the given culture's decimal separator.
        /// </summary>
        internal override void BuildDisplayText(StringBuilder builder, CultureInfo cultureInfo)
        {
            base.BuildDisplayText(builder, cultureInfo);

            builder.AppendFormat(cultureInfo, "{0:0.#########}", _value);
        }
    }
}
