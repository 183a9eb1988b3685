/*
 * Defines the operator tokens the expression parser places between operands and how each one
 * evaluates. BinaryOperator.CheckExpressionEvaluation first turns nested expressions and
 * numeric-looking strings into value expressions. Each concrete operator then hands the pair to
 * the matching SimpleExpression method, such as IsEqual, Add or And. Every operator and both
 * parenthesis tokens are held as one lazily created instance per class, and IObjectReference makes
 * deserialization return that same instance, so tokens can be compared by type or reference. Comma
 * instead gathers its operands' values into a flat array.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;
using LormeNix.Foundation.Units;

namespace Daldaren.ExpressionParsing {
	[Serializable]
	public abstract class BaseOperator
	{
		protected BaseOperator()
		{
		}

		/// <summary>
		/// Defaults for subclasses that do not override them: evaluation yields null and the trace
		/// text is empty.
		/// </summary>
		public virtual object Evaluate(SimpleExpression s1, SimpleExpression s2)
		{
			return null;
		}

		public virtual string GetTraceLogString()
		{
			return String.Empty;
		}
	}

	[Serializable]
	public abstract class BinaryOperator : BaseOperator
	{
		protected BinaryOperator()
		{
		}

		/// <summary>
		/// Normalizes both operands in place, left first and then right, so the concrete operator
		/// can call value methods directly on them.
		/// </summary>
		public virtual void CheckExpressionEvaluation(ref SimpleExpression s1, ref SimpleExpression s2)
		{
			object obj;

			// A nested binary or function expression is evaluated once here and replaced by a
			// value expression. A BooleanValueExpression result is reused, a bool is wrapped, and
			// any other non-null result becomes a NumericValueExpression; a null result leaves s1
			// as it was.
			if (s1 is BinaryExpression || s1 is FunctionExpression)
			{
				obj = s1.Value;

				if (obj != null)
				{
					if (obj is BooleanValueExpression)
					{
						s1 = obj as BooleanValueExpression;
                    }
					else if(obj.GetType() == typeof(bool))
					{
						s1 = BooleanValueExpression.New((bool)obj);
                    }
					else 
					{
						s1 = new NumericValueExpression(obj);
					}

				}
			}
			else
			{
				if (s1 != null && (obj = s1.Value) != null && obj is string)
				{
					try
					{
						string str = (string)obj;

						if (Char.IsDigit(str[0]) || str[0] == '.')
						{
							// The parsed double serves only as a check; the original string object
							// is what gets wrapped.
							Double d = Convert.ToDouble(obj.ToString());

							s1 = new NumericValueExpression(obj);
						}
					}
					catch (Exception)
					{
					}
				}
			}

			// The right operand goes through the same normalization as the left.
			if (s2 is BinaryExpression || s2 is FunctionExpression)
			{
				obj = s2.Value;

				if (obj != null)
				{
					if (obj is BooleanValueExpression)
					{
						s2 = obj as BooleanValueExpression;
					}
					else if(obj.GetType() == typeof(bool))
					{
						s2 = BooleanValueExpression.New((bool)obj);
					}
					else 
					{
						s2 = new NumericValueExpression(obj);
					}
				}
			}
			else
			{
				if (s2 != null && (obj = s2.Value) != null && obj is string)
				{
					try
					{
						string str = (string)obj;

						if (Char.IsDigit(str[0]) || str[0] == '.')
						{
							Double d = Convert.ToDouble(obj.ToString());

							s2 = new NumericValueExpression(obj);
						}
					}
					catch (Exception)
					{
					}
				}
			}
		}
	}

	[Serializable]
	public sealed class EqualOperator : BinaryOperator, IObjectReference
	{
		/// <summary>
		/// Created on first read and then shared, so every token of this kind refers to this one
		/// instance.
		/// </summary>
		static public EqualOperator Singleton
		{
			get
			{
				return (singleton == null) ? (singleton = new EqualOperator()) : singleton;
			}
		}

		static private EqualOperator singleton = null;

		public const string Identifier = "=";

		private EqualOperator()
		{
		}

		/// <summary>
		/// Deserialization resolves to the shared instance rather than a new copy, which keeps
		/// reference equality between tokens intact.
		/// </summary>
		object IObjectReference.GetRealObject(StreamingContext context)
		{
			return Singleton;
		}

		public override object Evaluate(SimpleExpression s1, SimpleExpression s2) 
		{
			// Operands are normalized first so a nested expression is compared by its value; the
			// type of the comparison result comes from SimpleExpression.IsEqual.
			CheckExpressionEvaluation(ref s1, ref s2);

			return s1.IsEqual(s2);
		}

		/// <summary>
		/// Returns the same symbol as Identifier, for use when tracing evaluation.
		/// </summary>
		public override string GetTraceLogString()
		{
			return "=";
		}
	}

	[Serializable]
	public sealed class NotEqualOperator : BinaryOperator, IObjectReference
	{
		static public NotEqualOperator Singleton
		{
			get
			{
				return (singleton == null) ? (singleton = new NotEqualOperator()) : singleton;
			}
		}

		static private NotEqualOperator singleton = null;

		/// <summary>
		/// A two-character symbol; the trace string returns this constant directly.
		/// </summary>
		public const string Identifier = "<>";

		private NotEqualOperator()
		{
		}

		object IObjectReference.GetRealObject(StreamingContext context)
		{
			return Singleton;
		}

		public override object Evaluate(SimpleExpression s1, SimpleExpression s2) 
		{
			CheckExpressionEvaluation(ref s1, ref s2);

			return s1.NotEqual(s2);
		}

		public override string GetTraceLogString()
		{
			return Identifier;
		}
	}

	[Serializable]
	public sealed class LessThanOperator : BinaryOperator, IObjectReference
	{
		static public LessThanOperator Singleton
		{
			get
			{
				return (singleton == null) ? (singleton = new LessThanOperator()) : singleton;
			}
		}

		static private LessThanOperator singleton = null;

		public const string Identifier = "<";

		private LessThanOperator()
		{
		}

		object IObjectReference.GetRealObject(StreamingContext context)
		{
			return Singleton;
		}

		public override object Evaluate(SimpleExpression s1, SimpleExpression s2) 
		{
			CheckExpressionEvaluation(ref s1, ref s2);

			// After normalization a numeric string leaf such as "7" reaches LessThan as a
			// NumericValueExpression.
			return s1.LessThan(s2);
		}

		public override string GetTraceLogString()
		{
			return "<";
		}
	}

	[Serializable]
	public sealed class GreaterThanOperator : BinaryOperator, IObjectReference
	{
		static public GreaterThanOperator Singleton
		{
			get
			{
				return (singleton == null) ? (singleton = new GreaterThanOperator()) : singleton;
			}
		}

		static private GreaterThanOperator singleton = null;

		public const string Identifier = ">";

		private GreaterThanOperator()
		{
		}

		object IObjectReference.GetRealObject(StreamingContext context)
		{
			return Singleton;
		}

		public override object Evaluate(SimpleExpression s1, SimpleExpression s2) 
		{
			CheckExpressionEvaluation(ref s1, ref s2);

			return s1.GreaterThan(s2);
		}

		public override string GetTraceLogString()
		{
			return ">";
		}
	}

	[Serializable]
	public sealed class LessThanOrEqualOperator : BinaryOperator, IObjectReference
	{
		static public LessThanOrEqualOperator Singleton
		{
			get
			{
				return (singleton == null) ? (singleton = new LessThanOrEqualOperator()) : singleton;
			}
		}

		static private LessThanOrEqualOperator singleton = null;

		public const string Identifier = "<=";

		private LessThanOrEqualOperator()
		{
		}

		object IObjectReference.GetRealObject(StreamingContext context)
		{
			return Singleton;
		}

		public override object Evaluate(SimpleExpression s1, SimpleExpression s2) 
		{
			CheckExpressionEvaluation(ref s1, ref s2);

			return s1.LessThanOrEqual(s2);
		}

		public override string GetTraceLogString()
		{
			return Identifier;
		}
	}

	[Serializable]
	public sealed class GreaterThanOrEqualOperator : BinaryOperator, IObjectReference
	{
		static public GreaterThanOrEqualOperator Singleton
		{
			get
			{
				return (singleton == null) ? (singleton = new GreaterThanOrEqualOperator()) : singleton;
			}
		}

		static private GreaterThanOrEqualOperator singleton = null;

		public const string Identifier = ">=";

		private GreaterThanOrEqualOperator()
		{
		}

		object IObjectReference.GetRealObject(StreamingContext context)
		{
			return Singleton;
		}

		public override object Evaluate(SimpleExpression s1, SimpleExpression s2) 
		{
			CheckExpressionEvaluation(ref s1, ref s2);

			return s1.GreaterThanOrEqual(s2);
		}

		public override string GetTraceLogString()
		{
			return Identifier;
		}
	}

	[Serializable]
	public sealed class PlusOperator : BinaryOperator, IObjectReference
	{
		static public PlusOperator Singleton
		{
			get
			{
				return (singleton == null) ? (singleton = new PlusOperator()) : singleton;
			}
		}

		static private PlusOperator singleton = null;

		public const string Identifier = "+";

		private PlusOperator()
		{
		}

		object IObjectReference.GetRealObject(StreamingContext context)
		{
			return Singleton;
		}

		public override object Evaluate(SimpleExpression s1, SimpleExpression s2) 
		{
			CheckExpressionEvaluation(ref s1, ref s2);

			// Addition, like the other arithmetic operators, runs on normalized operands, so a
			// string "2" from a leaf reaches SimpleExpression.Add as a numeric expression.
			return s1.Add(s2);
		}


		public override string GetTraceLogString()
		{
			return "+";
		}
	}

	[Serializable]
	public sealed class MinusOperator : BinaryOperator, IObjectReference
	{
		static public MinusOperator Singleton
		{
			get
			{
				return (singleton == null) ? (singleton = new MinusOperator()) : singleton;
			}
		}

		static private MinusOperator singleton = null;

		public const string Identifier = "-";

		private MinusOperator()
		{
		}

		object IObjectReference.GetRealObject(StreamingContext context)
		{
			return Singleton;
		}

		public override object Evaluate(SimpleExpression s1, SimpleExpression s2) 
		{
			CheckExpressionEvaluation(ref s1, ref s2);

			return s1.Subtract(s2);
		}

		public override string GetTraceLogString()
		{
			return "-";
		}
	}

	[Serializable]
	public sealed class MultiplyOperator : BinaryOperator, IObjectReference
	{
		static public MultiplyOperator Singleton
		{
			get
			{
				return (singleton == null) ? (singleton = new MultiplyOperator()) : singleton;
			}
		}

		static private MultiplyOperator singleton = null;

		public const string Identifier = "*";

		private MultiplyOperator()
		{
		}

		object IObjectReference.GetRealObject(StreamingContext context)
		{
			return Singleton;
		}

		public override object Evaluate(SimpleExpression s1, SimpleExpression s2) 
		{
			CheckExpressionEvaluation(ref s1, ref s2);

			return s1.Multiply(s2);
		}

		public override string GetTraceLogString()
		{
			return "*";
		}
	}

	[Serializable]
	public sealed class DivideOperator : BinaryOperator, IObjectReference
	{
		static public DivideOperator Singleton
		{
			get
			{
				return (singleton == null) ? (singleton = new DivideOperator()) : singleton;
			}
		}

		static private DivideOperator singleton = null;

		public const string Identifier = "/";

		private DivideOperator()
		{
		}

		object IObjectReference.GetRealObject(StreamingContext context)
		{
			return Singleton;
		}

		public override object Evaluate(SimpleExpression s1, SimpleExpression s2)
		{
			CheckExpressionEvaluation(ref s1, ref s2);

			// Division is delegated unchanged; what happens with a zero divisor is decided by
			// SimpleExpression.Divide.
			return s1.Divide(s2);
		}
	
		public override string GetTraceLogString()
		{
			return "/";
		}
	}

	[Serializable]
	public sealed class AndOperator : BinaryOperator, IObjectReference
	{
		static public AndOperator Singleton
		{
			get
			{
				return (singleton == null) ? (singleton = new AndOperator()) : singleton;
			}
		}

		static private AndOperator singleton = null;

		public const string Identifier = "&";

		private AndOperator()
		{
		}

		object IObjectReference.GetRealObject(StreamingContext context)
		{
			return Singleton;
		}

		public override object Evaluate(SimpleExpression s1, SimpleExpression s2)
		{
			CheckExpressionEvaluation(ref s1, ref s2);

			// Both sides are normalized before being combined, so a comparison nested in either
			// side arrives as a BooleanValueExpression.
			return s1.And(s2);
		}
		public override string GetTraceLogString()
		{
			return "&";
		}
	}
	
	[Serializable]
	public sealed class OrOperator : BinaryOperator, IObjectReference
	{
		static public OrOperator Singleton
		{
			get
			{
				return (singleton == null) ? (singleton = new OrOperator()) : singleton;
			}
		}

		static private OrOperator singleton = null;

		public const string Identifier = "|";

		private OrOperator()
		{
		}

		object IObjectReference.GetRealObject(StreamingContext context)
		{
			return Singleton;
		}

		public override object Evaluate(SimpleExpression s1, SimpleExpression s2)
		{
			CheckExpressionEvaluation(ref s1, ref s2);

			// Same normalization as And, then delegated to SimpleExpression.Or.
			return s1.Or(s2);
		}
		public override string GetTraceLogString()
		{
			return "|";
		}
	}

	
	[Serializable]
	public sealed class Comma : BinaryOperator, IObjectReference
	{
		static public Comma Singleton
		{
			get
			{
				return (singleton == null) ? (singleton = new Comma()) : singleton;
			}
		}

		static private Comma singleton = null;

		public const string Identifier = ",";

		private Comma()
		{
		}

		object IObjectReference.GetRealObject(StreamingContext context)
		{
			return Singleton;
		}

		/// <summary>
		/// Unlike the other operators, this skips normalization and reads both raw values.
		/// Collection values are spliced in, so a left value holding {1, 2} with a right value of 3
		/// gives {1, 2, 3}. A string stays a single item because it is not an ICollection.
		/// </summary>
		public override object Evaluate(SimpleExpression s1, SimpleExpression s2)
		{
			object o1;
			object o2;

			o1 = s1.Value;
			o2 = s2.Value;

			ArrayList list = new ArrayList();

			if (o1 is ICollection)
			{
				list.AddRange((ICollection)o1);
			}
			else
			{
				list.Add(o1);
			}

			if (o2 is ICollection)
			{
				list.AddRange((ICollection)o2);
			}
			else
			{
				list.Add(o2);
			}

			return list.ToArray();
		}
		public override string GetTraceLogString()
		{
			return ",";
		}
	}

	/// <summary>
	/// A grouping token only: it is not a BaseOperator and has no Evaluate, but it keeps the same
	/// single-instance and deserialization handling.
	/// </summary>
	[Serializable]
	public sealed class LeftParen : IObjectReference
	{
		static public LeftParen Singleton
		{
			get
			{
				return (singleton == null) ? (singleton = new LeftParen()) : singleton;
			}
		}

		static private LeftParen singleton = null;

		public const string Identifier = "(";

		private LeftParen()
		{
		}

		object IObjectReference.GetRealObject(StreamingContext context)
		{
			return Singleton;
		}
	}

	/// <summary>
	/// The closing counterpart of LeftParen, with the same single-instance handling.
	/// </summary>
	[Serializable]
	public sealed class RightParen : IObjectReference
	{
		static public RightParen Singleton
		{
			get
			{
				return (singleton == null) ? (singleton = new RightParen()) : singleton;
			}
		}

		static private RightParen singleton = null;

		public const string Identifier = ")";

		private RightParen()
		{
		}

		object IObjectReference.GetRealObject(StreamingContext context)
		{
			return Singleton;
		}
	}
}
