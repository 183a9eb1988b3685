using System.Collections;
using System.Text;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Splits the values of a multi-value parameter given as text: values are separated by
    /// commas, a value in double quotes may hold commas ("" for a quote), and the space around a
    /// value is trimmed.
    /// </summary>
    internal class ParameterLexer
    {
        private readonly string _text;

        public ParameterLexer(string text)
        {
            _text = text ?? string.Empty;
        }

        public ArrayList Lex()
        {
            var values = new ArrayList();
            var value = new StringBuilder();
            bool quoted = false;
            bool wasQuoted = false;
            for (int i = 0; i < _text.Length; i++)
            {
                char ch = _text[i];
                if (quoted)
                {
                    if (ch == '"' && i + 1 < _text.Length && _text[i + 1] == '"')
                    {
                        value.Append('"');
                        i++;
                    }
                    else if (ch == '"')
                        quoted = false;
                    else
                        value.Append(ch);
                }
                else if (ch == '"' && value.ToString().Trim().Length == 0)
                {
                    value.Clear();
                    quoted = true;
                    wasQuoted = true;
                }
                else if (ch == ',')
                {
                    values.Add(wasQuoted ? value.ToString() : value.ToString().Trim());
                    value.Clear();
                    wasQuoted = false;
                }
                else if (!wasQuoted)
                    value.Append(ch);
            }
            values.Add(wasQuoted ? value.ToString() : value.ToString().Trim());
            return values;
        }
    }
}
