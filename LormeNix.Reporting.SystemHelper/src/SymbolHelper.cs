using System.Text;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Symbols (names used in report expressions) and the names shown for them.
    /// </summary>
    public static class SymbolHelper
    {
        /// <summary>
        /// The name shown for a symbol: underscores become spaces and a word starts at each
        /// capital that follows a small letter or a digit ("PrintLogo_2" gives "Print Logo 2").
        /// </summary>
        public static string MakeDisplaySymbol(string symbol)
        {
            if (string.IsNullOrEmpty(symbol))
                return string.Empty;
            var display = new StringBuilder(symbol.Length + 8);
            for (int index = 0; index < symbol.Length; index++)
            {
                char current = symbol[index];
                if (current == '_')
                {
                    display.Append(' ');
                    continue;
                }
                if (index > 0 && char.IsUpper(current) && char.IsLetterOrDigit(symbol[index - 1]) && !char.IsUpper(symbol[index - 1]))
                    display.Append(' ');
                display.Append(current);
            }
            return display.ToString().Trim();
        }
    }
}
