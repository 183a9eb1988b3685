using System;
using Daldaren.Autoframe;
using Daldaren.ExpressionParsing;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Utilities;

namespace Daldaren.EntityManager
{
    // The rule checks the manager's other partials call: a roofscape's, a recognizer's or a template
    // entity's rules are expressions of the current parser items, each of which must read true.
    public partial class AutoFrameManager
    {
        /// <summary>
        /// Whether every rule reads true (a comment or an empty rule is no rule); a rule that reads
        /// false or no yes/no fails the check, and is traced with the error text when tracing.
        /// </summary>
        private static bool CheckRules(CommonRuleCollection rules, string errorText)
        {
            foreach (CommonRule rule in rules)
            {
                string text = rule.Properties.Text;
                if (string.IsNullOrEmpty(text) || text.TrimStart().StartsWith("'"))
                    continue;
                object value;
                try
                {
                    SimpleExpression expression = ExpressionParser.CreateExpression(text);
                    value = expression == null ? null : expression.Value;
                }
                catch (Exception)
                {
                    value = null;
                }
                if (!(value is bool) || !(bool)value)
                {
                    if (LocalCommandHandlerBase.License.IsSystemTrace)
                    {
                        ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(1) + errorText + " " + text);
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Whether a template entity's rules hold, so that it is made.
        /// </summary>
        private bool CheckFramingTemplateEntityRules(CommonRuleCollection rules)
        {
            return rules == null || CheckRules(rules, "Framing template entity rule fails:");
        }
    }
}
