using System;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// PadL(text, length[, padding]) and PadR(...): the text padded on the left or the right with
    /// the first character of the padding (a space by default) up to the length; a longer text
    /// stays as it is.
    /// </summary>
    [Serializable]
    internal class FunctionPad : FunctionBase
    {
        private readonly IExpr _text;
        private readonly IExpr _length;
        private readonly IExpr _padding;
        private readonly bool _isLeft;

        public FunctionPad(IExpr text, IExpr length, IExpr padding, bool isLeft)
        {
            _text = text;
            _length = length;
            _padding = padding;
            _isLeft = isLeft;
        }

        /// <summary>The method's name as written in messages (PadL or PadR); true for PadL.</summary>
        internal static bool GetFixedMethodName(string methodName, out string fixedMethodName)
        {
            bool isLeft = string.Equals(methodName, "padl", StringComparison.OrdinalIgnoreCase);
            fixedMethodName = isLeft ? "PadL" : "PadR";
            return isLeft;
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
            int length = _length.EvaluateInt32(report, row);
            string padding = _padding.EvaluateString(report, row);
            char padChar = string.IsNullOrEmpty(padding) ? ' ' : padding[0];
            return _isLeft ? text.PadLeft(length, padChar) : text.PadRight(length, padChar);
        }
    }
}
