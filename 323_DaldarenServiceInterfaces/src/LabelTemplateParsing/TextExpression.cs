/*
 * Holds a fixed string as an expression node whose value is that same string, unchanged.
 */
using Daldaren.ExpressionParsing;

namespace Daldaren.ServiceInterfaces.LabelTemplateParsing {
    internal class TextExpression : SimpleExpression {
        readonly string text;

        protected string Text => text;

        public TextExpression(string text) {
            this.text = text;
        }

        /// <summary>
        /// A null text passes through as a null value.
        /// </summary>
        public override object Value => Text;

        public override string GetTraceLogString() {
            return ToString() + "=" + Text;
        }
    }
}
