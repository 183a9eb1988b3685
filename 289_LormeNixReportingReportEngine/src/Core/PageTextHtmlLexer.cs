using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Splits the HTML of a text box into tokens: a tag is HTMLCMD followed by the tag ("&lt;P&gt;"),
    /// a run of white space is WHITESPACE, and a word is its text with the entities decoded
    /// (&amp;nbsp; becomes NBSP). The list ends with EOF.
    /// </summary>
    internal class PageTextHtmlLexer
    {
        internal const char HTMLCMD = '\u0001';
        internal const char NBSP = '\u00A0';
        internal static readonly string WHITESPACE = "\u0002";
        internal static readonly string EOF = "\u0003";

        private readonly string _html;

        public PageTextHtmlLexer(string html)
        {
            _html = html ?? string.Empty;
        }

        public List<string> Lex()
        {
            var tokens = new List<string>();
            int i = 0;
            while (i < _html.Length)
            {
                char ch = _html[i];
                if (ch == '<')
                {
                    int close = _html.IndexOf('>', i);
                    if (close < 0)
                        throw new System.InvalidOperationException(string.Format(CultureInfo.CurrentCulture, EngineResourceHelper.GetResourceString("RDLEngine_PageTextHtmlLexer_Exception"), _html.Substring(i)));
                    tokens.Add(HTMLCMD + _html.Substring(i, close - i + 1));
                    i = close + 1;
                }
                else if (char.IsWhiteSpace(ch) && ch != NBSP)
                {
                    while (i < _html.Length && char.IsWhiteSpace(_html[i]) && _html[i] != NBSP)
                        i++;
                    tokens.Add(WHITESPACE);
                }
                else
                {
                    var word = new StringBuilder();
                    while (i < _html.Length && _html[i] != '<' && !(char.IsWhiteSpace(_html[i]) && _html[i] != NBSP))
                        word.Append(_html[i++]);
                    tokens.Add(WebUtility.HtmlDecode(word.ToString()));
                }
            }
            tokens.Add(EOF);
            return tokens;
        }
    }
}
