namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// One token of an expression: its kind, text and the column (from 0) where it starts.
    /// </summary>
    internal class Token
    {
        public Token(string value, int startColumn, TokenTypes type)
        {
            Value = value;
            StartColumn = startColumn;
            Type = type;
        }

        public string Value { get; }

        public int StartColumn { get; }

        public TokenTypes Type { get; }
    }
}
