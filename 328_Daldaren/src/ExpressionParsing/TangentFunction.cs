/*
 * Tangent node: Value returns Math.Tan of its float argument, taken as radians, as a float. A
 * non-numeric argument throws.
 */
using System;
using Daldaren.ExpressionParsing;
using LormeNix.Foundation.Utility;

namespace Daldaren.ExpressionParsing
{
	/// <summary>
	/// Summary description for TangentFunction.
	/// </summary>
	[Serializable]
	public class TangentFunction : UnaryFunction
	{
		public new const string Identifier = "tan";

		public TangentFunction(SimpleExpression s1) : base(s1)
		{
		}
		public override object Value
		{
			get
			{
				float f;
				if(SimpleExpression.IsFloatValue(S1, out f))
				{
					return (float)Math.Tan(f);
				}
				else 
				{
					throw new Exception("Tangent expression expected a number to evaluate" );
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
