/*
 * Number literal node that stores a double, reported as Value or as a float through ValueAsFloat.
 */
using System;
using Daldaren.ExpressionParsing;
using Daldaren.ExpressionParsing.Serializable;

namespace Daldaren.ExpressionParsing
{
	/// <summary>
	/// Summary description for NumericValueExpression.
	/// </summary>
	[Serializable]
	public class NumericValueExpression : SimpleExpression
	{
		double d;

		/// <summary>
		/// Converts the argument's string form to a double and copies Tolerance from a
		/// SimpleExpression. Any failure, such as the text "abc" or a null argument, leaves 0.
		/// </summary>
		public NumericValueExpression( object o )
		{
			try
			{
				d = Convert.ToDouble(o.ToString());
				if (o is SimpleExpression)
					Tolerance = (o as SimpleExpression).Tolerance;
			}
			catch (Exception)
			{
				d = 0;
			}
		}

		public override object Value
		{
			get
			{
				return d;
			}
		}

		public override string GetTraceLogString()
		{
			return d.ToString();
		}

		public override object ValueAsFloat
		{
			get
			{
				object o = this.Value;
				if (o is double)
					return (float)(double)o;
				return null;
			}
		}
	}
}
