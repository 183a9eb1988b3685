/*
 * Holds the base for three-argument functions and the boolean literals. TertiaryFunction keeps
 * three argument expressions for its subclasses. Boolean values live as two shared instances,
 * TrueExpression.Singleton and FalseExpression.Singleton. New picks one of them, and on
 * deserialization each type's IObjectReference.GetRealObject swaps the deserialized copy for that
 * shared instance, so true and false each stay a single object.
 */
using System;

namespace Daldaren.ExpressionParsing
{
	[Serializable]
	public abstract class TertiaryFunction : FunctionExpression
	{
		private SimpleExpression s1;
		private SimpleExpression s2;
		private SimpleExpression s3;

		protected SimpleExpression S1
		{
			get { return s1; }
		}
		protected SimpleExpression S2
		{
			get { return s2; }
		}
		protected SimpleExpression S3
		{
			get { return s3; }
		}
		protected TertiaryFunction()
		{
		}

		public TertiaryFunction(SimpleExpression s1, SimpleExpression s2, SimpleExpression s3) 
		{
			this.s1 = s1;
			this.s2 = s2;
			this.s3 = s3;
		}

		/// <summary>
		/// Joins the three arguments' trace strings with commas, as in "a,b,c".
		/// </summary>
		public override string GetTraceLogString()
		{
			return this.s1.GetTraceLogString() + "," + this.s2.GetTraceLogString() + "," + this.s3.GetTraceLogString();
		}
	}

	[Serializable]
	public class BooleanValueExpression : SimpleExpression, System.Runtime.Serialization.IObjectReference
	{
		private readonly bool b;

		/// <summary>
		/// Returns one of the shared instances instead of allocating, so two boolean values of the
		/// same value are the same object.
		/// </summary>
		public static BooleanValueExpression New(bool value)
		{
			if ( value )
				return TrueExpression.Singleton;
			else
				return FalseExpression.Singleton;
		}

		protected BooleanValueExpression(bool value)
		{
			b = value;
		}

		object System.Runtime.Serialization.IObjectReference.GetRealObject(System.Runtime.Serialization.StreamingContext context)
		{
			return New( b );
		}

		public override object Value 
		{
			get { return b; }
		}

		/// <summary>
		/// Logical and with another boolean value, returned as a boxed bool rather than an
		/// expression. An operand of any other type yields false, whatever this value is.
		/// </summary>
		public override object And(object obj)
		{
			if ( obj is BooleanValueExpression )
			{
				BooleanValueExpression b2 = obj as BooleanValueExpression;
				return ( b && b2.b );
			}
			return false;
		}

		public override object Or(object obj)
		{
			if ( obj is BooleanValueExpression )
			{
				BooleanValueExpression b2 = obj as BooleanValueExpression;
				return ( b || b2.b );
			}
			return false;
		}
	}

	/// <summary>
	/// Summary description for TrueExpression.
	/// </summary>
	[Serializable]
	public sealed class TrueExpression : BooleanValueExpression, System.Runtime.Serialization.IObjectReference 
	{
		public const string Identifier = "true";

		private static TrueExpression singleton;

		public static TrueExpression Singleton 
		{
			// Created on first access and reused afterward.
			get { return singleton ?? (singleton = new TrueExpression()); }
		}

		private TrueExpression()
			: base( true )
		{
		}

		object System.Runtime.Serialization.IObjectReference.GetRealObject(System.Runtime.Serialization.StreamingContext context)
		{
			return Singleton;
		}
	}

	[Serializable]
	public sealed class FalseExpression : BooleanValueExpression, System.Runtime.Serialization.IObjectReference 
	{
		public const string Identifier = "false";

		private static FalseExpression singleton;

		public static FalseExpression Singleton 
		{
			get { return singleton ?? (singleton = new FalseExpression()); }
		}

		private FalseExpression()
			: base( false )
		{
		}

		object System.Runtime.Serialization.IObjectReference.GetRealObject(System.Runtime.Serialization.StreamingContext context)
		{
			return Singleton;
		}
	}
}
