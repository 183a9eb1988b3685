using System.Collections.Generic;

namespace Daldaren.Shared
{
    public partial class Units
    {
        /// <summary>
        /// Reads an arithmetic expression of values (each in the type's units, "3ft+2", "10'*2")
        /// into one internal value: the values are read by the type's converter, then combined with
        /// + - * / and parentheses by the usual precedence.
        /// </summary>
        partial class FloatInterpreter
        {
            /// <summary>
            /// One value or operator of the expression.
            /// </summary>
            private class Token
            {
                public TokenType type;
                public float tokenValue;
            }

            private readonly List<Token> tokenArray = new List<Token>();

            /// <summary>
            /// Each value of the expression is read as one value of the type (not as an expression
            /// of its own).
            /// </summary>
            private readonly bool interpretSingleValue = true;

            /// <summary>
            /// Whether the text holds operators, and so is read as an expression: +, *, /, a
            /// parenthesis, or a minus after its first character. A leading minus is a sign.
            /// </summary>
            public static bool RepresentsExpression(string val)
            {
                if (string.IsNullOrEmpty(val))
                    return false;
                string text = val.Trim();
                return text.IndexOfAny(new[] { '+', '*', '/', '(', ')' }) >= 0 || text.IndexOf('-', 1) > 0;
            }

            public FloatInterpreter(string val, Units units, Type type, UnitConverter unitConverter)
            {
                this.stringToInterpret = val.Trim();
                this.units = units;
                this.type = type;
                this.unitConverter = unitConverter;
                this.positionInString = 0;
                this.nonNumeric = false;

                if (!Scan() || !TokensAlternate() || tokenArray.Count == 0)
                {
                    floatValue = 0.0f;
                    return;
                }
                int position = 0;
                floatValue = Evaluate(ref position);
            }

            private static int Precedence(TokenType type)
            {
                return type == TokenType.TimesToken || type == TokenType.DivideToken ? 2 : 1;
            }

            /// <summary>
            /// Evaluates the tokens from position to the end or to the closing parenthesis of the
            /// group, multiplication and division before addition and subtraction.
            /// </summary>
            private float Evaluate(ref int position)
            {
                Stack<float> values = new Stack<float>();
                Stack<TokenType> operators = new Stack<TokenType>();
                while (position < tokenArray.Count)
                {
                    Token token = tokenArray[position++];
                    if (token.type == TokenType.FloatToken)
                    {
                        values.Push(token.tokenValue);
                    }
                    else if (token.type == TokenType.LeftParenToken)
                    {
                        values.Push(Evaluate(ref position));
                    }
                    else if (token.type == TokenType.RightParenToken)
                    {
                        break;
                    }
                    else
                    {
                        while (operators.Count > 0 && Precedence(operators.Peek()) >= Precedence(token.type))
                            Apply(values, operators.Pop());
                        operators.Push(token.type);
                    }
                }
                while (operators.Count > 0)
                    Apply(values, operators.Pop());
                return values.Count > 0 ? values.Pop() : 0.0f;
            }

            private static void Apply(Stack<float> values, TokenType op)
            {
                float right = values.Pop();
                float left = values.Pop();
                switch (op)
                {
                    case TokenType.PlusToken: values.Push(left + right); break;
                    case TokenType.MinusToken: values.Push(left - right); break;
                    case TokenType.TimesToken: values.Push(left * right); break;
                    default: values.Push(left / right); break;
                }
            }
        }
    }
}
