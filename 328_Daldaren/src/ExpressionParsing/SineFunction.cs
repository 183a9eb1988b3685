/*
 * Sine node: Value returns Math.Sin of its float argument, taken as radians, as a float. A
 * non-numeric argument throws.
 */
using System;
using Daldaren.ExpressionParsing;
using LormeNix.Foundation.Utility;

namespace Daldaren.ExpressionParsing
{
	/// <summary>
	/// Summary description for SineFunction.
	/// </summary>
	[Serializable]
	public class SineFunction : UnaryFunction
	{
		public new const string Identifier = "sin";

		public SineFunction(SimpleExpression s1) : base(s1)
		{
		}
		public override object Value
		{
			get
			{
				float f;
				if(SimpleExpression.IsFloatValue(S1, out f))
				{
					return (float)Math.Sin(f);
				}
				else 
				{
					throw new Exception("Sin expression expected a number to evaluate" );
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
