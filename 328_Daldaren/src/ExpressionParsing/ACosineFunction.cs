/*
 * Arc cosine node: Value returns Math.Acos of its float argument, in radians, as a float. A
 * non-numeric argument throws, and values outside -1 to 1 give NaN.
 */
using System;
using Daldaren.ExpressionParsing;
using LormeNix.Foundation.Utility;

namespace Daldaren.ExpressionParsing
{
	/// <summary>
	/// Summary description for ArcCosineFunction.
	/// </summary>
	[Serializable]
	public class ACosineFunction : UnaryFunction
	{
		public new const string Identifier = "acos";

		public ACosineFunction(SimpleExpression s1) : base(s1)
		{
		}
		public override object Value
		{
			get
			{
				float f;
				if(SimpleExpression.IsFloatValue(S1, out f))
				{
					return (float)Math.Acos(f);
				}
				else 
				{
					throw new Exception( "Acos expression expected a number to evaluate" );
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
