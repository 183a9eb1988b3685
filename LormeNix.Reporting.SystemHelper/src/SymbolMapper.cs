using System.Text;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Maps the name of a symbol (as in %ReportName%) to its value; false when it knows no such
    /// symbol.
    /// </summary>
    public interface ISymbolMapping
    {
        bool TryMapSymbol(string symbolName, out string symbolValue);
    }

    /// <summary>
    /// Replaces the symbols of a text, each a name between two delimiters, by their values.
    /// </summary>
    public static class SymbolMapper
    {
        /// <summary>
        /// Delimiters pair from left to right. A pair around a name the mapping knows becomes its
        /// value; an unknown name or a blank pair ("%%") stays as it is, as does a lone delimiter
        /// at the end.
        /// </summary>
        public static string EvaluateSymbolString(string text, ISymbolMapping mapping, char delimiter = '%')
        {
            if (string.IsNullOrEmpty(text) || mapping == null)
                return text;
            var result = new StringBuilder();
            int position = 0;
            while (position < text.Length)
            {
                int start = text.IndexOf(delimiter, position);
                int end = start < 0 ? -1 : text.IndexOf(delimiter, start + 1);
                if (end < 0)
                {
                    result.Append(text, position, text.Length - position);
                    break;
                }
                result.Append(text, position, start - position);
                string name = text.Substring(start + 1, end - start - 1);
                if (!string.IsNullOrWhiteSpace(name) && mapping.TryMapSymbol(name, out string value))
                    result.Append(value);
                else
                    result.Append(text, start, end - start + 1);
                position = end + 1;
            }
            return result.ToString();
        }
    }
}
