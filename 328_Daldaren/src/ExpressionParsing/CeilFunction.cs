/*
 * Ceiling node: Value rounds its float argument up and returns it as a float, so 2.1 gives 3 and
 * -2.1 gives -2. A non-numeric argument throws.
 */
using System;
using Daldaren.ExpressionParsing;
using LormeNix.Foundation.Utility;

namespace Daldaren.ExpressionParsing
{
	/// <summary>
	/// Summary description for CeilFunction.
	/// </summary>
	[Serializable]
	public class CeilFunction : UnaryFunction
	{
		public new const string Identifier = "ceil";

		public CeilFunction(SimpleExpression s1) : base(s1)
		{
		}
        public override object Value
        {
            get
            {
                float f;
                if (SimpleExpression.IsFloatValue(S1, out f))
                {
                    return (float)Math.Ceiling(f);
                }
                else 
                {
                    throw new Exception("Ceil expression expected a number to evaluate");
                }
            }
        }
		/// <summary>
		/// The parser looks this name up again to rebuild the node with its parsed argument.
		/// </summary>
		public override string ToString()
		{
			return Identifier;
		}
	}
}
