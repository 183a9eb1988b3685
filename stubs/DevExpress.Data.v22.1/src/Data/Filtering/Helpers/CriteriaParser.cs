// Stand-in for DevExpress.Data.Filtering.Helpers.CriteriaParser (DevExpress.Data.v22.1): the parser of criteria text: Or, And, Not, comparisons, In, Between, Is Null, + - * / %, [properties], constants and ? parameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data.Filtering.Helpers
{
    public static class CriteriaParser
    {
        public static CriteriaOperator Parse(string text, out OperandValue[] unboundParameters)
        {
            var parser = new Parser(text ?? string.Empty);
            CriteriaOperator result = parser.Text.Trim().Length == 0 ? null : parser.ParseOr();
            parser.SkipSpace();
            if (parser.Position < parser.Text.Length)
                throw new FormatException("Unexpected '" + parser.Text.Substring(parser.Position) + "' in criteria '" + text + "'.");
            unboundParameters = parser.Parameters.ToArray();
            return result;
        }

        private sealed class Parser
        {
            public readonly string Text;
            public int Position;
            public readonly List<OperandValue> Parameters = new List<OperandValue>();

            public Parser(string text)
            {
                Text = text;
            }

            public void SkipSpace()
            {
                while (Position < Text.Length && char.IsWhiteSpace(Text[Position]))
                    Position++;
            }

            private bool Symbol(string symbol)
            {
                SkipSpace();
                if (string.CompareOrdinal(Text, Position, symbol, 0, symbol.Length) != 0)
                    return false;
                Position += symbol.Length;
                return true;
            }

            private bool Word(string word)
            {
                SkipSpace();
                int end = Position + word.Length;
                if (end > Text.Length || string.Compare(Text, Position, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0
                    || (end < Text.Length && (char.IsLetterOrDigit(Text[end]) || Text[end] == '_')))
                    return false;
                Position = end;
                return true;
            }

            private void Expect(string symbol)
            {
                if (!Symbol(symbol))
                    throw new FormatException("Expected '" + symbol + "' at " + Position + " in criteria '" + Text + "'.");
            }

            public CriteriaOperator ParseOr()
            {
                var operands = new List<CriteriaOperator> { ParseAnd() };
                while (Word("Or") || Symbol("||"))
                    operands.Add(ParseAnd());
                return operands.Count == 1 ? operands[0] : new GroupOperator(GroupOperatorType.Or, operands.ToArray());
            }

            private CriteriaOperator ParseAnd()
            {
                var operands = new List<CriteriaOperator> { ParseNot() };
                while (Word("And") || Symbol("&&"))
                    operands.Add(ParseNot());
                return operands.Count == 1 ? operands[0] : new GroupOperator(GroupOperatorType.And, operands.ToArray());
            }

            private CriteriaOperator ParseNot()
            {
                if (Word("Not") || Symbol("!"))
                    return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
                return ParseComparison();
            }

            private CriteriaOperator ParseComparison()
            {
                CriteriaOperator left = ParseAdditive();
                if (Word("Is"))
                {
                    bool not = Word("Not");
                    if (!Word("Null"))
                        throw new FormatException("Expected 'Null' at " + Position + " in criteria '" + Text + "'.");
                    var isNull = new UnaryOperator(UnaryOperatorType.IsNull, left);
                    return not ? new UnaryOperator(UnaryOperatorType.Not, isNull) : (CriteriaOperator)isNull;
                }
                if (Word("In"))
                {
                    Expect("(");
                    var values = new List<CriteriaOperator> { ParseAdditive() };
                    while (Symbol(","))
                        values.Add(ParseAdditive());
                    Expect(")");
                    return new InOperator(left, values);
                }
                if (Word("Between"))
                {
                    Expect("(");
                    CriteriaOperator begin = ParseAdditive();
                    Expect(",");
                    CriteriaOperator end = ParseAdditive();
                    Expect(")");
                    return new BetweenOperator(left, begin, end);
                }
                foreach (var op in new[] { ("<>", BinaryOperatorType.NotEqual), ("!=", BinaryOperatorType.NotEqual), ("<=", BinaryOperatorType.LessOrEqual), (">=", BinaryOperatorType.GreaterOrEqual), ("==", BinaryOperatorType.Equal), ("=", BinaryOperatorType.Equal), ("<", BinaryOperatorType.Less), (">", BinaryOperatorType.Greater) })
                {
                    if (Symbol(op.Item1))
                        return new BinaryOperator(left, ParseAdditive(), op.Item2);
                }
                return left;
            }

            private CriteriaOperator ParseAdditive()
            {
                CriteriaOperator left = ParseMultiplicative();
                while (true)
                {
                    if (Symbol("+"))
                        left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Plus);
                    else if (Symbol("-"))
                        left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Minus);
                    else
                        return left;
                }
            }

            private CriteriaOperator ParseMultiplicative()
            {
                CriteriaOperator left = ParseUnary();
                while (true)
                {
                    if (Symbol("*"))
                        left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Multiply);
                    else if (Symbol("/"))
                        left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Divide);
                    else if (Symbol("%"))
                        left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Modulo);
                    else
                        return left;
                }
            }

            private CriteriaOperator ParseUnary()
            {
                if (Symbol("-"))
                    return new UnaryOperator(UnaryOperatorType.Minus, ParseUnary());
                if (Symbol("+"))
                    return new UnaryOperator(UnaryOperatorType.Plus, ParseUnary());
                if (Symbol("~"))
                    return new UnaryOperator(UnaryOperatorType.BitwiseNot, ParseUnary());
                return ParsePrimary();
            }

            private CriteriaOperator ParsePrimary()
            {
                SkipSpace();
                if (Symbol("("))
                {
                    CriteriaOperator inner = ParseOr();
                    Expect(")");
                    return inner;
                }
                if (Symbol("["))
                {
                    int close = Text.IndexOf(']', Position);
                    if (close < 0)
                        throw new FormatException("Unclosed '[' in criteria '" + Text + "'.");
                    string name = Text.Substring(Position, close - Position);
                    Position = close + 1;
                    return new OperandProperty(name);
                }
                if (Symbol("?"))
                {
                    var parameter = new OperandValue();
                    Parameters.Add(parameter);
                    return parameter;
                }
                if (Symbol("'"))
                {
                    var value = new System.Text.StringBuilder();
                    while (true)
                    {
                        if (Position >= Text.Length)
                            throw new FormatException("Unclosed string in criteria '" + Text + "'.");
                        char c = Text[Position++];
                        if (c == '\'')
                        {
                            if (Position < Text.Length && Text[Position] == '\'')
                            {
                                value.Append('\'');
                                Position++;
                                continue;
                            }
                            return new ConstantValue(value.ToString());
                        }
                        value.Append(c);
                    }
                }
                if (Word("True"))
                    return new ConstantValue(true);
                if (Word("False"))
                    return new ConstantValue(false);
                if (Word("Null"))
                    return new ConstantValue(null);
                int start = Position;
                while (Position < Text.Length && (char.IsDigit(Text[Position]) || Text[Position] == '.'))
                    Position++;
                if (Position > start)
                {
                    string number = Text.Substring(start, Position - start);
                    if (int.TryParse(number, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int whole))
                        return new ConstantValue(whole);
                    return new ConstantValue(double.Parse(number, System.Globalization.CultureInfo.InvariantCulture));
                }
                while (Position < Text.Length && (char.IsLetterOrDigit(Text[Position]) || Text[Position] == '_' || Text[Position] == '.'))
                    Position++;
                if (Position > start)
                    return new OperandProperty(Text.Substring(start, Position - start));
                throw new FormatException("Unexpected '" + (Position < Text.Length ? Text.Substring(Position) : "end") + "' in criteria '" + Text + "'.");
            }
        }
    }
}
