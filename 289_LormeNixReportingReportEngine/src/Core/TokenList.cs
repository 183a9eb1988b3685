using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The tokens of an expression, taken from the front.
    /// </summary>
    internal class TokenList
    {
        private readonly Queue<Token> _tokens = new Queue<Token>();

        public void Add(Token token)
        {
            _tokens.Enqueue(token);
        }

        /// <summary>The next token, left in the list; null when none is left.</summary>
        public Token Peek()
        {
            return _tokens.Count == 0 ? null : _tokens.Peek();
        }

        /// <summary>Takes the next token; null when none is left.</summary>
        public Token Extract()
        {
            return _tokens.Count == 0 ? null : _tokens.Dequeue();
        }
    }
}
