using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Rewrites the names that an expression refers to, for an expression copied into a report
    /// where its objects go by other names (a report block composed into a report, a renamed
    /// item in the designer).
    /// </summary>
    public static class ExpressionHelper
    {
        private static readonly Regex _collectionReference = new Regex(
            @"(?<![\w.!])(?<collection>ReportItems|Parameters|ReportSettings)!(?<name>\w+)(?<value>\.Value\b)?|(?<![\w.!])Code\.(?<code>\w+)",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// Rewrites ReportItems!Name and the scope names of aggregates ("Name" as the last
        /// argument) through reportItems; Parameters!Name through parameters, whose value replaces
        /// the whole reference (a constant replaces its .Value too); ReportSettings!Name through
        /// reportSettings; Code.Name through code, then classes. Any mapping may be null; a name
        /// without a mapping stays. String literals are left as they are.
        /// </summary>
        public static string RemapSymbols(
            string expression,
            Dictionary<string, string> reportItems,
            Dictionary<string, string> parameters,
            Dictionary<string, string> reportSettings,
            Dictionary<string, string> code,
            Dictionary<string, string> classes)
        {
            if (string.IsNullOrEmpty(expression))
            {
                return expression;
            }

            var result = new StringBuilder(expression.Length);
            int position = 0;
            while (position < expression.Length)
            {
                int quote = expression.IndexOf('"', position);
                if (quote < 0)
                {
                    quote = expression.Length;
                }
                result.Append(RemapReferences(expression.Substring(position, quote - position),
                    reportItems, parameters, reportSettings, code, classes));
                if (quote >= expression.Length)
                {
                    break;
                }

                // A literal runs to the next lone quote; a doubled quote is a quote inside it.
                int end = quote + 1;
                while (end < expression.Length)
                {
                    if (expression[end] == '"')
                    {
                        if (end + 1 < expression.Length && expression[end + 1] == '"')
                        {
                            end += 2;
                            continue;
                        }
                        break;
                    }
                    end++;
                }
                string literal = expression.Substring(quote + 1, Math.Min(end, expression.Length) - quote - 1);
                position = Math.Min(end + 1, expression.Length);
                string mapped;
                if (reportItems != null && IsScopeArgument(expression, quote, position) && reportItems.TryGetValue(literal, out mapped))
                {
                    literal = mapped;
                }
                result.Append('"').Append(literal);
                if (end < expression.Length)
                {
                    result.Append('"');
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// True for a literal that is the last argument of a call: after a comma, before ")".
        /// </summary>
        private static bool IsScopeArgument(string expression, int start, int end)
        {
            int before = start - 1;
            while (before >= 0 && char.IsWhiteSpace(expression[before]))
            {
                before--;
            }
            int after = end;
            while (after < expression.Length && char.IsWhiteSpace(expression[after]))
            {
                after++;
            }
            return before >= 0 && expression[before] == ',' && after < expression.Length && expression[after] == ')';
        }

        private static string RemapReferences(
            string text,
            Dictionary<string, string> reportItems,
            Dictionary<string, string> parameters,
            Dictionary<string, string> reportSettings,
            Dictionary<string, string> code,
            Dictionary<string, string> classes)
        {
            return _collectionReference.Replace(text, match =>
            {
                string mapped;
                if (match.Groups["code"].Success)
                {
                    string name = match.Groups["code"].Value;
                    if ((code != null && code.TryGetValue(name, out mapped))
                        || (classes != null && classes.TryGetValue(name, out mapped)))
                    {
                        return "Code." + mapped;
                    }
                    return match.Value;
                }

                string collection = match.Groups["collection"].Value;
                string itemName = match.Groups["name"].Value;
                string value = match.Groups["value"].Value;
                if (string.Equals(collection, "Parameters", StringComparison.OrdinalIgnoreCase))
                {
                    if (parameters != null && parameters.TryGetValue(itemName, out mapped))
                    {
                        // A reference to another parameter keeps its .Value; a constant stands alone.
                        return mapped.StartsWith("Parameters!", StringComparison.OrdinalIgnoreCase) ? mapped + value : mapped;
                    }
                    return match.Value;
                }

                Dictionary<string, string> mapping =
                    string.Equals(collection, "ReportItems", StringComparison.OrdinalIgnoreCase) ? reportItems : reportSettings;
                if (mapping != null && mapping.TryGetValue(itemName, out mapped))
                {
                    return collection + "!" + mapped + value;
                }
                return match.Value;
            });
        }
    }
}
