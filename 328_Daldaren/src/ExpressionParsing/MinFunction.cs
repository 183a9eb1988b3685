/*
 * Evaluates the smaller of two subexpressions as a float and throws when either operand does not
 * yield a number; ToString gives only the "min" identifier.
 */
using System;

namespace Daldaren.ExpressionParsing
{
    [Serializable]
    public class MinFunction : BinaryFunction
    {
        public const string Identifier = "min";

        public MinFunction(SimpleExpression s1, SimpleExpression s2)
            : base(s1, s2)
        {

        }

        public override object Value
        {
            get
            {
                float a, b;
                if (SimpleExpression.IsFloatValue(S1, out a) && SimpleExpression.IsFloatValue(S2, out b))
                {
                    // Ties return b, and a NaN in either value makes the comparison false, so b is
                    // returned.
                    return a < b ? a : b;
                }
                else
                    throw new Exception("Min expression expected a number to evaluate");
            }
        }

        public override string ToString()
        {
            return Identifier;
        }
    }
}
