/*
 * Square root node: Value returns Math.Sqrt of its float argument as a float, so 9 gives 3. A
 * negative argument gives NaN, and a non-numeric one throws.
 */
using System;
using Daldaren.ExpressionParsing;
using LormeNix.Foundation.Utility;

namespace Daldaren.ExpressionParsing
{
	/// <summary>
	/// Summary description for SqrtFunction.
	/// </summary>
	[Serializable]
	public class SqrtFunction : UnaryFunction
	{
		public new const string Identifier = "sqrt";

		public SqrtFunction(SimpleExpression s1) : base(s1)
		{
		}
		public override object Value
		{
			get
			{
				float f;
				if(SimpleExpression.IsFloatValue(S1, out f))
				{
					return (float)Math.Sqrt(f);
				}
				else 
				{
					throw new Exception("Sqrt expression expected a number to evaluate" );
				}
			}
		}
		/// <summary>
		/// The parser rebuilds the node by looking this name up.
		/// </summary>
		public override string ToString()
		{
			return Identifier;
		}
	}
}
