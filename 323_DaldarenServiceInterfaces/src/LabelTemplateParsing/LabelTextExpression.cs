namespace Daldaren.ServiceInterfaces.LabelTemplateParsing
{
    /// <summary>
    ///     A simple expression that contains only text.
    /// </summary>
    internal class LabelTextExpression : TextExpression
    {
        /// <summary>
        ///     Initializes a new instance of the LabelTextExpression class.
        /// </summary>
        /// <param name="labelText"> Text to contain. </param>
        public LabelTextExpression(string labelText) : base(labelText) { }

        /// <summary>
        /// Returns the literal text, unlike the material expressions, which return their token
        /// identifier.
        /// </summary>
        public override string ToString() {
            return this.Text;
        }

        /// <summary>
        /// gets the tokens/element name on which the expression is based.
        /// </summary>
        /// <returns> The trace text of the expression. </returns>
        public override string GetTraceLogString() {
            return this.ToString();
        }
    }
}
