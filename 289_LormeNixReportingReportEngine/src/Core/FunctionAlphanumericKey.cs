using System;
using System.Text.RegularExpressions;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// AlphanumericKey(text): a key that sorts texts with numbers in them by the numbers' values
    /// ("A2" before "A10"): each run of digits is padded with zeros to 20 digits.
    /// </summary>
    [Serializable]
    internal class FunctionAlphanumericKey : FunctionBase
    {
        private static readonly Regex _digits = new Regex("[0-9]+", RegexOptions.Compiled);
        private readonly IExpr _text;

        public FunctionAlphanumericKey(IExpr text)
        {
            _text = text;
        }

        public override TypeCode GetTypeCode()
        {
            return TypeCode.String;
        }

        public override object Evaluate(Report report, Row row)
        {
            return EvaluateString(report, row);
        }

        public override string EvaluateString(Report report, Row row)
        {
            string text = _text.EvaluateString(report, row) ?? string.Empty;
            return _digits.Replace(text, match => match.Value.PadLeft(20, '0'));
        }
    }
}
