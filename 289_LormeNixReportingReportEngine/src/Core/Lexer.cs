using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Splits an expression into tokens: identifiers with their '!' and '.' parts (Fields!A.Value),
    /// "quoted" strings ("" for a quote), numbers (integers, decimals, doubles with an exponent),
    /// #dates#, the operators and the keywords And, Or, Not and Mod. The list ends with EOF.
    /// </summary>
    internal class Lexer
    {
        private readonly string _text;
        private int _position;

        public Lexer(TextReader reader)
        {
            _text = reader.ReadToEnd();
        }

        /// <summary>Tokens of the whole expression.</summary>
        public TokenList Lex(bool stopAtError)
        {
            int start = 0;
            int length = _text.Length;
            return Lex(ref start, ref length, stopAtError);
        }

        /// <summary>
        /// Tokens of the part from startIndex, length characters long. When stopAtError is set,
        /// an unknown character ends the list instead of becoming an OTHER token; length is then
        /// the part that was read.
        /// </summary>
        public TokenList Lex(ref int startIndex, ref int length, bool stopAtError)
        {
            var tokens = new TokenList();
            int end = Math.Min(_text.Length, startIndex + length);
            _position = startIndex;
            while (true)
            {
                while (_position < end && char.IsWhiteSpace(_text[_position]))
                    _position++;
                if (_position >= end)
                    break;
                Token token = NextToken(end);
                if (token.Type == TokenTypes.OTHER && stopAtError)
                {
                    _position = token.StartColumn;
                    break;
                }
                tokens.Add(token);
            }
            length = _position - startIndex;
            tokens.Add(new Token(string.Empty, _position, TokenTypes.EOF));
            return tokens;
        }

        private Token NextToken(int end)
        {
            int start = _position;
            char ch = _text[_position++];
            char next = _position < end ? _text[_position] : '\0';
            switch (ch)
            {
                case '(': return new Token("(", start, TokenTypes.LPAREN);
                case ')': return new Token(")", start, TokenTypes.RPAREN);
                case ',': return new Token(",", start, TokenTypes.COMMA);
                case '+': return new Token("+", start, TokenTypes.PLUS);
                case '-': return new Token("-", start, TokenTypes.MINUS);
                case '*': return new Token("*", start, TokenTypes.STAR);
                case '/': return new Token("/", start, TokenTypes.FORWARDSLASH);
                case '^': return new Token("^", start, TokenTypes.EXP);
                case '&': return new Token("&", start, TokenTypes.PLUSSTRING);
                case '%': return new Token("%", start, TokenTypes.MODULUS);
                case '=':
                    if (next == '=') { _position++; return new Token("==", start, TokenTypes.EQUAL); }
                    return new Token("=", start, TokenTypes.EQUAL);
                case '!':
                    if (next == '=') { _position++; return new Token("!=", start, TokenTypes.NOTEQUAL); }
                    return new Token("!", start, TokenTypes.NOT);
                case '<':
                    if (next == '>') { _position++; return new Token("<>", start, TokenTypes.NOTEQUAL); }
                    if (next == '=') { _position++; return new Token("<=", start, TokenTypes.LESSTHANOREQUAL); }
                    return new Token("<", start, TokenTypes.LESSTHAN);
                case '>':
                    if (next == '=') { _position++; return new Token(">=", start, TokenTypes.GREATERTHANOREQUAL); }
                    return new Token(">", start, TokenTypes.GREATERTHAN);
                case '"':
                    return ReadQuoted(start, end);
                case '#':
                    return ReadDate(start, end);
                case '.':
                    if (char.IsDigit(next))
                        return ReadNumber(start, end);
                    return new Token(".", start, TokenTypes.DOT);
            }
            if (char.IsDigit(ch))
                return ReadNumber(start, end);
            if (char.IsLetter(ch) || ch == '_')
                return ReadIdentifier(start, end);
            return new Token(ch.ToString(), start, TokenTypes.OTHER);
        }

        private Token ReadQuoted(int start, int end)
        {
            var value = new StringBuilder();
            while (_position < end)
            {
                char ch = _text[_position++];
                if (ch == '"')
                {
                    if (_position < end && _text[_position] == '"')
                    {
                        value.Append('"');
                        _position++;
                        continue;
                    }
                    return new Token(value.ToString(), start, TokenTypes.QUOTE);
                }
                value.Append(ch);
            }
            // An unterminated string is not a token.
            _position = start + 1;
            return new Token("\"", start, TokenTypes.OTHER);
        }

        private Token ReadDate(int start, int end)
        {
            int close = _text.IndexOf('#', _position);
            if (close < 0 || close >= end
                || !DateTime.TryParse(_text.Substring(_position, close - _position), CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                return new Token("#", start, TokenTypes.OTHER);
            string value = _text.Substring(_position, close - _position);
            _position = close + 1;
            return new Token(value, start, TokenTypes.DATETIME);
        }

        /// <summary>An integer gives INTEGER, a number with a point NUMBER (decimal), one with an exponent DOUBLE.</summary>
        private Token ReadNumber(int start, int end)
        {
            _position = start;
            bool hasPoint = false;
            bool hasExponent = false;
            while (_position < end)
            {
                char ch = _text[_position];
                if (char.IsDigit(ch))
                    _position++;
                else if (ch == '.' && !hasPoint && !hasExponent)
                {
                    hasPoint = true;
                    _position++;
                }
                else if ((ch == 'e' || ch == 'E') && !hasExponent && _position + 1 < end
                    && (char.IsDigit(_text[_position + 1]) || ((_text[_position + 1] == '+' || _text[_position + 1] == '-') && _position + 2 < end && char.IsDigit(_text[_position + 2]))))
                {
                    hasExponent = true;
                    _position += 2;
                }
                else
                    break;
            }
            string value = _text.Substring(start, _position - start);
            if (hasExponent)
                return new Token(value, start, TokenTypes.DOUBLE);
            if (hasPoint || !int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _))
                return new Token(value, start, TokenTypes.NUMBER);
            return new Token(value, start, TokenTypes.INTEGER);
        }

        private Token ReadIdentifier(int start, int end)
        {
            while (_position < end)
            {
                char ch = _text[_position];
                if (char.IsLetterOrDigit(ch) || ch == '_')
                    _position++;
                else if ((ch == '!' || ch == '.') && _position + 1 < end && (char.IsLetter(_text[_position + 1]) || _text[_position + 1] == '_'))
                    _position++;
                else
                    break;
            }
            string value = _text.Substring(start, _position - start);
            switch (value.ToLowerInvariant())
            {
                case "and": case "andalso": return new Token(value, start, TokenTypes.AND);
                case "or": case "orelse": return new Token(value, start, TokenTypes.OR);
                case "not": return new Token(value, start, TokenTypes.NOT);
                case "mod": return new Token(value, start, TokenTypes.MODULUS);
                default: return new Token(value, start, TokenTypes.IDENTIFIER);
            }
        }
    }
}
