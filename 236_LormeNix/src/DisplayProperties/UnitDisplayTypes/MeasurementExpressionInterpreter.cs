/*
 * MeasurementExpressionInterpreter turns user text into an internal float of a measurement unit
 * type. Text that does not start with '=' goes straight to the unit converter for the given unit
 * and input formats. Text starting with '=' is read as a chain of values joined by '+' or '-'.
 * ScanExpression converts each piece separately, DoTokensAlternate checks the order of pieces and
 * operators, and InterpretTokens sums them from left to right. Any failure yields 0, so callers
 * cannot tell a failure from a real zero.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    /// <summary>
    /// This is an internal class that should not be used outside of the
    /// UnitDisplayTypes namespace.
    /// </summary>
    public class MeasurementExpressionInterpreter<TMeasurementUnit> where TMeasurementUnit : struct, IComparable
    {
        /// <summary>
        /// Takes the unit and its valid input formats from externalUnit, then uses the overload
        /// below; a null externalUnit throws ArgumentNullException.
        /// </summary>
        public static float InterpretStringExpression(string str, ExternalUnit<TMeasurementUnit> externalUnit)
        {
            if (externalUnit == null)
            {
                throw new ArgumentNullException("externalUnit");
            }

            return InterpretStringExpression(str, externalUnit.MeasurementUnit, UnitsAPI.Instance.GetValidInputFormats(externalUnit));
        }

        /// <summary>
        /// Null unitFormats throws ArgumentNullException. Null text is not an expression, so it
        /// goes to the converter.
        /// </summary>
        public static float InterpretStringExpression(string str, TMeasurementUnit measurementUnit, IEnumerable<UnitFormat> unitFormats)
        {
            if (unitFormats == null)
            {
                throw new ArgumentNullException("unitFormats");
            }

            float value;

            if (ContainsExpression(str))
            {
                // Fire the first token from the expression after stripping off the equal sign
                value = ScanExpression(str.Substring(1), measurementUnit, unitFormats);
            }
            else
            {
                if (!UnitsAPI.Instance.GetConverter<TMeasurementUnit, float>().ConvertToInternal(str,
                    measurementUnit, unitFormats, out value))
                {
                    // A failed conversion yields 0.
                    value = 0f;
                }
            }

            return value;
        }

        /// <summary>
        /// Advances past whitespace; Char.IsWhiteSpace(string, int) throws
        /// ArgumentOutOfRangeException if the position reaches the end of the string.
        /// </summary>
        private static void SkipWhiteSpace(string stringToInterpret, ref int positionInString)
        {
            while (Char.IsWhiteSpace(stringToInterpret, positionInString) == true)
            {
                positionInString++;
            }
        }

        /// <summary>
        /// Reads one character after optional whitespace and always moves past it, even when it is
        /// not '+' or '-'. It returns false for any other character without adding a token.
        /// </summary>
        private static bool FindAndAddNonNumericToken(string stringToInterpret, ref int positionInString, List<Token> tokenArray)
        {
            SkipWhiteSpace(stringToInterpret, ref positionInString);
            char currentChar = stringToInterpret[positionInString++];
            Token token = new Token();

            switch (currentChar)
            {
                case '+':
                    token.type = TokenType.PlusToken;
                    break;
                case '-':
                    token.type = TokenType.MinusToken;
                    break;
                default:
                    return false;
            }

            tokenArray.Add(token);
            return true;
        }

        private static float ScanExpression(string stringToInterpret, TMeasurementUnit measurementUnit, IEnumerable<UnitFormat> unitFormats)
        {
            // stringToInterpret is of the general form:
            //  float +/- float +/- float...
            // where the alternating float and +/- must
            // be present
            // Example:
            //  5.7 - 2 + 8 1/2  == CurrentValue(5.7) - 2' + 8'1/2"

            // Lexer is straight-forward, return the next bit of defined data.

            // Parser checks the first bit of data (which must always be a float),
            // then sets up loop checking the presence of a +/- followed by a float
            // until stringToInterpret is exhausted.  At this point the tokenArray
            // size should be an odd number.

            int positionInString = 0;
            // Tokens are collected in input order; needFloatToken switches after each value or
            // operator so the two kinds alternate.
            List<Token> tokenArray = new List<Token>();
            bool needFloatToken = true;
            int stringLength = stringToInterpret.Length;

            while (positionInString < stringLength)
            {
                if (needFloatToken == true)
                {
                    // OK... next one better be a float

                    int indexOfNextToken = stringToInterpret.IndexOfAny(new char[] { '+', '-' }, positionInString + 1);
                    int floatTokenLength;

                    if (indexOfNextToken == -1)
                    {
                        // With no operator left, the last piece runs to the end of the string, and
                        // whitespace before an operator stays inside the piece it follows.
                        floatTokenLength = stringLength - positionInString;
                    }
                    else
                    {
                        floatTokenLength = indexOfNextToken - positionInString;
                    }

                    string stringToken = stringToInterpret.Substring(positionInString, floatTokenLength);

                    if (floatTokenLength <= 0)
                    {
                        FindAndAddNonNumericToken(stringToInterpret, ref positionInString, tokenArray);
                    }
                    else
                    {
                        float val;
                        // A piece that cannot be converted rejects the whole expression with 0.
                        if (!UnitsAPI.Instance.GetConverter<TMeasurementUnit, float>().ConvertToInternal(stringToken, measurementUnit, unitFormats, out val))
                        {
                            return 0.0f;
                        }
                        Token token = new Token();

                        token.type = TokenType.FloatToken;
                        token.tokenValue = val;
                        tokenArray.Add(token);

                        needFloatToken = !needFloatToken;

                        positionInString += floatTokenLength;
                    }
                }
                else
                {
                    // A value piece always ends just before a '+' or '-', so the operator is found
                    // here. Example: "10-4+1" gives the tokens 10, -, 4, +, 1.
                    if (FindAndAddNonNumericToken(stringToInterpret, ref positionInString, tokenArray) == true)
                    {
                        needFloatToken = !needFloatToken;
                    }

                    else
                    {
                        // A character that is neither '+' nor '-' rejects the whole expression
                        // with 0.
                        return 0.0f;
                    }
                }
            }

            // Text ending in an operator, such as "5+", leaves an even token count, and
            // InterpretTokens then returns 0.
            return InterpretTokens(tokenArray);
        }

        /// <summary>
        /// True for an empty list and for an odd count where values sit at even positions and
        /// operators at odd ones. Example: three tokens value, '-', value pass, while value, '+'
        /// fails on its even count.
        /// </summary>
        private static bool DoTokensAlternate(List<Token> tokenArray)
        {
            int tokenArraySize = tokenArray.Count;

            if (((tokenArraySize > 0) && (tokenArraySize % 2 == 0)) == true)
                return false;

            bool needFloat = true;
            foreach (Token token in tokenArray)
            {
                if ((needFloat == true) != (token.type == TokenType.FloatToken))
                {
                    return false;
                }
                needFloat = !needFloat;
            }

            return true;
        }

        /// <summary>
        /// The sign starts as plus, so the first value is added. Each operator sets the sign for
        /// the value after it. Example: 10, -, 4, +, 1 gives 10 - 4 + 1 = 7.
        /// </summary>
        private static float InterpretTokens(List<Token> tokenArray)
        {
            // Blindly sum up the tokens from left to right
            float result = 0.0f;

            // Tokens that fail the alternation check leave the result at 0.
            if (DoTokensAlternate(tokenArray) == true)
            {
                bool plus = true;
                bool invalidToken = false;
                foreach (Token token in tokenArray)
                {
                    switch (token.type)
                    {
                        case TokenType.FloatToken:
                        {
                            if (plus == true)
                            {
                                result += token.tokenValue;
                            }
                            else
                            {
                                result -= token.tokenValue;
                            }
                        }
                        break;

                        case TokenType.PlusToken:
                        {
                            plus = true;
                        }
                        break;

                        case TokenType.MinusToken:
                        {
                            plus = false;
                        }
                        break;

                        default:
                        {
                            invalidToken = true;
                            break;
                        }
                    }

                    if (invalidToken == true)
                    {
                        result = 0.0f;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// True only when the first character is '='; no trimming is done, so " =5" goes to the
        /// plain converter.
        /// </summary>
        private static bool ContainsExpression(string str)
        {
            if (str != null)
            {
                if (str.Length > 0)
                {
                    if (str[0] == '=')
                        return true;
                }
            }
            return false;
        }

        private enum TokenType
        {
            FloatToken,
            PlusToken,
            MinusToken
        }

        /// <summary>
        /// tokenValue is set only for FloatToken; operator tokens keep the default 0.
        /// </summary>
        private struct Token
        {
            public TokenType type;
            public float tokenValue;
        }
    }
}
