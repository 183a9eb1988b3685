/*
 * Extends the base parser helper with comparison and logical operators and with true/false and
 * numeric literals. Separators adds the operator characters so the tokenizer splits on them.
 * Two-character operators are matched by GetOperator after the tokenizer joins adjacent
 * characters. ParseSubExpression folds the flat operand/operator list in three passes: comparisons
 * first, then &, then |. The base helper then folds commas.
 */
using System;
using System.Collections.Generic;
using Daldaren.ExpressionParsing;
using LormeNix.Foundation.Utility;

using Daldaren.Shared;
using System.Linq;
namespace Daldaren.ExpressionParsing
{
	public class BooleanParserHelper : ParserHelper
	{
		public BooleanParserHelper()
		{
		}

		public override char[] Separators
		{
			get
			{
				List<char> seps = new List<char>( base.Separators );
				seps.AddRange( new char[] { '=', '<', '>', '&', '|' } );
				return seps.ToArray();
			}
		}

		public override bool GetOperator(string text, out object operatoR)
		{
			switch( text )
			{
				case "=": operatoR = EqualOperator.Singleton; break;
				case "<": operatoR = LessThanOperator.Singleton; break;
				case ">": operatoR = GreaterThanOperator.Singleton; break;
				case "<=": operatoR = LessThanOrEqualOperator.Singleton; break;
				case ">=": operatoR = GreaterThanOrEqualOperator.Singleton; break;
				case "<>": operatoR = NotEqualOperator.Singleton; break;
				case "&": operatoR = AndOperator.Singleton; break;
				case "|": operatoR = OrOperator.Singleton; break;
				default: return base.GetOperator(text, out operatoR);
			}
			return true;
		}

		public override bool GetPredefinedValue(string text, out object value)
		{
			// Only true and false are matched case-insensitively; the number parsing below uses
			// the original text.
			string compare = text.ToLower();

			switch( compare )
			{
				case TrueExpression.Identifier: value = TrueExpression.Singleton; return true;
				case FalseExpression.Identifier: value = FalseExpression.Singleton; return true;
			}

			// Text starting with a digit or a point is read as a double. If that fails, it is
			// tried as a distance display string through Units. If both fail, the base lookup
			// decides.
			if (text.Length > 0 && (char.IsDigit(text[0]) || ( text[0] == '.')))	// number
			{
				try
				{
					double d = Convert.ToDouble(text);
					value = new NumericValueExpression(d);
					return true;
				}
				catch (Exception)
				{
					try
					{
						Units u = new Units();
						float d = u.DisplayStringToInternal(text, Units.Type.Distance);
						value = new NumericValueExpression(d);
						return true;
					}
					catch (Exception)
					{
					}
				}
			}

			return base.GetPredefinedValue(text, out value);
		}

		public override SimpleExpression ParseSubExpression(object[] list)
		{
			int i = 1;
			i = 1;
			// Operators sit at odd indexes. Each fold shrinks the list by two and restarts at 1,
			// so operators of one pass group left to right: a<b=c becomes (a<b)=c.
			while (i <= list.GetUpperBound(0))
			{
				if (list[i] is BinaryOperator && list[i].GetType() != typeof(AndOperator) && list[i].GetType() != typeof(OrOperator) && list[i].GetType() != typeof(Comma))
				{
					ParseSubExpressionHelper(ref list, i);
					i = 1;
				}
				else
					i = i + 2;
			}
			i = 1;
			while (i <= list.GetUpperBound(0))
			{
				if (list[i].GetType() == typeof(AndOperator))
				{
					ParseSubExpressionHelper(ref list, i);
					i = 1;
				}
				else
					i = i + 2;
			}
			i = 1;
			while (i <= list.GetUpperBound(0))
			{
				if (list[i].GetType() == typeof(OrOperator))
				{
					ParseSubExpressionHelper(ref list, i);
					i = 1;
				}
				else
					i = i + 2;
			}
			

			return base.ParseSubExpression(list);
		}
	}
}
