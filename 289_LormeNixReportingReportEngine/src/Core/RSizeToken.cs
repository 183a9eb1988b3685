namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>Class representing an RSize token.
    /// Primarily used to hold a token for use in RSize parsing.
    /// The kind of token is given by <see cref="RSizeTokenType"/>.</summary>
    internal class RSizeToken
    {
        private readonly RSizeTokenType _tokenType;
        private readonly string _text;

        /// <summary>The RSizeToken constructor.</summary>
        /// <param name="tokenType">The type of the token, such as whitespace, number, identifier, an amount of RSize unit, etc.</param>
        /// <param name="text">The text that represents the token.</param>
        internal RSizeToken(RSizeTokenType tokenType, string text)
        {
            _tokenType = tokenType;
            // Text is kept as read; for the synthetic weight of a lone '*' it is "1".
            _text = text;
        }

        /// <summary>Gets the type of the token, such as whitespace, number, identifier, an amount of RSize unit, etc.</summary>
        internal RSizeTokenType TokenType
        {
            get { return _tokenType; }
        }

        /// <summary>Gets the text that represents the token, such as the amount of RSize unit.</summary>
        internal string Text
        {
            get { return _text; }
        }

        /// <summary>Formats the token to a string, showing the type of the token and the text it represents.</summary>
        /// <returns>Returns a string formatted showing the type of the token and the text it represents.</returns>
        public override string ToString()
        {
            return string.Format("{0}(\"{1}\")", _tokenType, Text);
        }
    }
}
