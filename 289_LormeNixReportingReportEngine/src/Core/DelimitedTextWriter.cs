using System.IO;
using LormeNix.Reporting.ReportEngine.Constants;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Writes delimited text (CSV): each Write is one column of the current row, and WriteLine
    /// ends the row. By default a value is quoted when it holds the delimiter, a quote or a line
    /// break, a quote being doubled inside quotes.
    /// </summary>
    internal class DelimitedTextWriter
    {
        private readonly TextWriter _writer;
        private int _columnsInRow;

        public DelimitedTextWriter(TextWriter writer, string columnDelimiter)
        {
            _writer = writer;
            ColumnDelimiter = columnDelimiter;
            RowDelimiter = "\r\n";
            QuoteMode = CsvQuoteMode.Default;
        }

        public string ColumnDelimiter { get; set; }

        public string RowDelimiter { get; set; }

        public CsvQuoteMode QuoteMode { get; set; }

        public void Write(string text)
        {
            if (_columnsInRow > 0)
                _writer.Write(ColumnDelimiter);
            _writer.Write(Quote(text ?? string.Empty));
            _columnsInRow++;
        }

        /// <summary>Ends the current row; a row with no column writes nothing.</summary>
        public void WriteLine()
        {
            if (_columnsInRow > 0)
                WriteLineEvenWhenBlank();
        }

        public void WriteLineEvenWhenBlank()
        {
            _writer.Write(RowDelimiter);
            _writer.Flush();
            _columnsInRow = 0;
        }

        private string Quote(string text)
        {
            bool quote;
            switch (QuoteMode)
            {
                case CsvQuoteMode.AlwaysQuote:
                    quote = true;
                    break;
                case CsvQuoteMode.NeverQuote:
                    quote = false;
                    break;
                default:
                    quote = (!string.IsNullOrEmpty(ColumnDelimiter) && text.Contains(ColumnDelimiter))
                        || text.IndexOfAny(new[] { '"', '\r', '\n' }) >= 0;
                    break;
            }
            return quote ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;
        }
    }
}
