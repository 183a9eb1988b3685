/*
 * Cosine node: Value returns Math.Cos of its float argument, taken as radians, as a float. A
 * non-numeric argument throws.
 */
using System;
using Daldaren.ExpressionParsing;
using LormeNix.Foundation.Utility;

namespace Daldaren.ExpressionParsing
{
	/// <summary>
	/// Summary description for CosineFunction.
	/// </summary>
	[Serializable]
	public class CosineFunction : UnaryFunction
	{
		public new const string Identifier = "cos";

		public CosineFunction(SimpleExpression s1) : base(s1)
		{
		}
		public override object Value
		{
			get
			{
				float f;
				if(SimpleExpression.IsFloatValue(S1, out f))
				{
					return (float)Math.Cos(f);
				}
				else 
				{
					throw new Exception("Cos expression expected a number to evaluate" );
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
