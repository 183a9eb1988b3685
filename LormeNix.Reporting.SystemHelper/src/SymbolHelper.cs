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

        /// <summary>
        /// A symbol made from a name shown to the user: its letters, digits and underscores, each
        /// word after a space or other sign starting with a capital ("Order details" gives
        /// "OrderDetails"); an underscore goes before a leading digit. Null or blank gives empty.
        /// </summary>
        public static string MakeSymbolFromDisplayName(string displayName)
        {
            var symbol = new StringBuilder();
            bool wordStart = false;
            foreach (char current in displayName ?? string.Empty)
            {
                if (!char.IsLetterOrDigit(current) && current != '_')
                {
                    wordStart = symbol.Length > 0;
                    continue;
                }
                if (symbol.Length == 0 && char.IsDigit(current))
                    symbol.Append('_');
                symbol.Append(wordStart ? char.ToUpperInvariant(current) : current);
                wordStart = false;
            }
            return symbol.ToString();
        }
    }
}
