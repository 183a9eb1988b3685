namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The kinds of token of an expression.
    /// </summary>
    internal enum TokenTypes
    {
        AND, OR, NOT,
        PLUS, PLUSSTRING, MINUS, STAR, FORWARDSLASH, MODULUS, EXP,
        EQUAL, NOTEQUAL, GREATERTHAN, GREATERTHANOREQUAL, LESSTHAN, LESSTHANOREQUAL,
        LPAREN, RPAREN, COMMA, DOT,
        IDENTIFIER, QUOTE, NUMBER, INTEGER, DOUBLE, DATETIME,
        OTHER, EOF
    }
}
