/*
 * Floor node: Value rounds its float argument down and returns it as a float, so 2.9 gives 2 and
 * -2.1 gives -3. A non-numeric argument throws.
 */
using System;
using Daldaren.ExpressionParsing;
using LormeNix.Foundation.Utility;

namespace Daldaren.ExpressionParsing
{
	/// <summary>
	/// Summary description for FloorFunction.
	/// </summary>
	[Serializable]
	public class FloorFunction : UnaryFunction
	{
		public new const string Identifier = "floor";

		public FloorFunction(SimpleExpression s1) : base(s1)
		{
		}

		public override object Value
		{
			get
			{
				float f;
				if(SimpleExpression.IsFloatValue(S1, out f))
				{
					return (float)Math.Floor(f);
				}
				else 
				{
					throw new Exception("Floor expression expected a number to evaluate" );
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
