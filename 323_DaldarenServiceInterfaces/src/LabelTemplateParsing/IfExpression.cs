namespace Daldaren.ServiceInterfaces.LabelTemplateParsing
{
    using System;
    using Daldaren.ExpressionParsing;
    using Daldaren.Utilities;

    /// <summary>
    ///     Encapsulates an if construct or expression.
    /// </summary>
    internal class IfExpression : TertiaryFunction
    {
        /// <summary>
        ///     String used to identify an if expression.
        /// </summary>
        public const string Identifier = "if";

        /// <summary>
        ///     Expression text.
        /// </summary>
        private readonly string expressionText;

        /// <summary>
        ///     Gets the expression text.
        /// </summary>
        /// <value> The expression text. </value>
        private string ExpressionText => this.expressionText;

        /// <summary>
        ///     Initializes a new instance of the IfExpression class.
        /// </summary>
        /// <param name="text"> Text that defines the function. </param>
        /// <param name="s1"> Condition expression. </param>
        /// <param name="s2"> True expression. </param>
        /// <param name="s3"> False expression. </param>
        public IfExpression(string text, SimpleExpression s1, SimpleExpression s2, SimpleExpression s3) : base(s1, s2, s3) {
            this.expressionText = text;
        }

        /// <summary>
        ///     Gets the object that this if function represents.
        /// </summary>
        /// <value> The if function's value. </value>
        public override object Value {
            get {
                // The condition is evaluated every time Value is read and is never cached.
                var value = this.S1.Value;
                if (!(value is bool)) {
                    // Only a boxed bool is accepted; a number or the text "true" throws rather
                    // than being coerced.
                    throw new Exception("The first paramater for an IF function must result in a boolean!");
                }

                // Only the chosen branch is evaluated, so errors in the other branch never
                // surface.
                if ((bool)value) {
                    return this.S2.Value;
                }

                return this.S3.Value;
            }
        }

        /// <summary>
        ///     Returns a string that represents the current object.
        /// </summary>
        /// <returns> A string that represents the current object. </returns>
        public override string ToString() {
            return Identifier;
        }

        /// <summary>
        /// gets the tokens/element name on which the expression is based.
        /// </summary>
        /// <returns> The trace text of the expression. </returns>
        public override string GetTraceLogString() {
            // Builds a nested trace, for example "if(A,B,C)", where each part gives its own trace
            // text.
            return "if(" + this.S1.GetTraceLogString() + "," + this.S2.GetTraceLogString() + "," + this.S3.GetTraceLogString() + ")";
        }
    }
}
