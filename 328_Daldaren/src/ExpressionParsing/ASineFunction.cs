/*
 * Arc sine node: Value returns Math.Asin of its float argument, in radians, as a float. A
 * non-numeric argument throws, and values outside -1 to 1 give NaN.
 */
using System;
using Daldaren.ExpressionParsing;
using LormeNix.Foundation.Utility;

namespace Daldaren.ExpressionParsing
{
	/// <summary>
	/// Summary description for ArcSineFunction.
	/// </summary>
	[Serializable]
	public class ASineFunction : UnaryFunction
	{
		public new const string Identifier = "asin";

		public ASineFunction(SimpleExpression s1) : base(s1)
		{
		}
		public override object Value
		{
			get
			{
				float f;
				if(SimpleExpression.IsFloatValue(S1, out f))
				{
					return (float)Math.Asin(f);
				}
				else 
				{
					throw new Exception("Asin expression expected a number to evaluate" );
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
