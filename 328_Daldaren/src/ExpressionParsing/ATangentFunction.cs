/*
 * Arc tangent node: Value returns Math.Atan of its float argument as a float, in radians between
 * -pi/2 and pi/2. A non-numeric argument throws.
 */
using System;
using Daldaren.ExpressionParsing;
using LormeNix.Foundation.Utility;

namespace Daldaren.ExpressionParsing
{
	/// <summary>
	/// Summary description for ArcTangentFunction.
	/// </summary>
	[Serializable]
	public class ATangentFunction : UnaryFunction
	{
		public new const string Identifier = "atan";

		public ATangentFunction(SimpleExpression s1) : base(s1)
		{
		}
		public override object Value
		{
			get
			{
				float f;
				if(SimpleExpression.IsFloatValue(S1, out f))
				{
					return (float)Math.Atan(f);
				}
				else 
				{
					throw new Exception("Atan expression expected a number to evaluate" );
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
