using System;
using Daldaren.ExpressionParsing;
using Daldaren.Utilities;

namespace Daldaren.Autoframe
{
    /// <summary>
    /// A template expression's "if(condition, then, else)": the value of the branch the condition
    /// picks (only that branch is read). The condition must read a yes/no.
    /// </summary>
    [Serializable]
    public class IFExpression : TertiaryFunction
    {
        public const string Identifier = "if";

        public IFExpression(SimpleExpression s1, SimpleExpression s2, SimpleExpression s3)
            : base(s1, s2, s3)
        {
        }

        public override object Value
        {
            get
            {
                object condition = S1.Value;
                if (!(condition is bool))
                    throw new InvalidOperationException("The first parameter of an IF function must give a yes or no.");
                return (bool)condition ? S2.Value : S3.Value;
            }
        }

        public override string ToString()
        {
            return Identifier;
        }

        public override string GetTraceLogString()
        {
            return "if(" + S1.GetTraceLogString() + "," + S2.GetTraceLogString() + "," + S3.GetTraceLogString() + ")";
        }

        /// <summary>
        /// Traces the condition's value and the branch it took.
        /// </summary>
        public override void TraceLogEvaluatedParameter(int indentCount)
        {
            object condition = S1.Value;
            ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(indentCount) + "if " + S1.GetTraceLogString() + " : " + (condition == null ? "<< Unable to evaluate >>" : condition.ToString()));
            if (condition is bool)
            {
                SimpleExpression branch = (bool)condition ? S2 : S3;
                ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(indentCount + 1) + ((bool)condition ? "then " : "else ") + branch.GetTraceLogString());
                branch.TraceLogEvaluatedParameter(indentCount + 1);
            }
        }
    }
}
