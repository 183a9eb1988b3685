using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;
using Daldaren.Shared;
using Daldaren.Serialization;

namespace Daldaren.ExpressionParsing
{
	/// <summary>
	/// An expression that evaluates to some value.
	/// Minimal functionality was added to reduce boxing.
	/// </summary>
	/// <remarks>
	/// This class is extended to support different operations:
	/// AND
	/// OR
	/// Less Than
	/// Greater Than
	/// Less Than Or Equal
	/// Greater Than Or Equal
	/// Division
	/// Multiplication
	/// etc..
	/// While the name of this class indicates that it may only represent a single expression, in fact, this class can represent a method call, property call, or anything that has a *single* return value.
	/// </remarks>
	[Serializable]
	public abstract class SimpleExpression
	{
		/// <summary>
		/// Float equality uses this tolerance, which comes from the shared distance tolerance, so
		/// values closer than that count as equal.
		/// </summary>
		private float tolerance = Units.ToleranceDistance;
		public SimpleExpression()
		{
		}

		/// <summary>
		/// The current value of the simple expression.  May be null.
		/// Derived types may throw <see cref="CircularDependencyException"/>s.
		/// </summary>
		public virtual object Value
		{
			get
			{
				return null;
			}
		}
        /// <summary>
        /// Convert Value to a sequence, returning empty if it's null, the value's
        /// elements if it is enumerable, and a singleton sequence containing this value otherwise.
        /// </summary>
        public IEnumerable<object> ValueAsEnumerable()
        {
            object val = Value;
            if (val == null)
                return Enumerable.Empty<object>();
            IEnumerable enumerableVal = val as IEnumerable;
            if (enumerableVal != null)
                return enumerableVal.Cast<object>();
            // A string is itself enumerable, so a string value is returned as its characters, not
            // as one item.
            return new object[] { val };
        }
		public virtual bool IsOfType(Type type)
		{
			return this.GetType() == type;
		}
        /// <summary>
        /// Evaluates the expression. The base implementation returns null.
        /// </summary>
        /// <returns></returns>
		public virtual object Evaluate()
		{
			return null;
		}
		public virtual object And(object obj)
		{
			return null;
		}
		public virtual object Or(object obj)
		{
			return null;
		}
		/// <summary>
		/// Floats are compared within the tolerance, while bools and strings must match exactly.
		/// Operands of different or unknown types count as equal.
		/// </summary>
		public virtual object IsEqual(object obj)
		{
            float d1, d2;
            if ((IsFloatValue(this, out d1)) && (IsFloatValue(obj, out d2)))
            {
                return Math.Abs(d1 - d2) < this.Tolerance;
            }
            bool b1, b2;
            if ((IsBooleanValue(this, out b1)) && (IsBooleanValue(obj, out b2)))
            {
                return b1 == b2;
            }
            string s1, s2;
            if ((IsStringValue(this, out s1)) && (IsStringValue(obj, out s2)))
            {
                return s1 == s2;
            }

			return true;
		}
		public virtual object NotEqual(object obj)
		{
			// IsEqual never returns null here, so the result is always the negation of IsEqual.
			object r = IsEqual(obj);
			if(r != null)
			{
				return !(bool)r;
			}
			return true;
		}
		public virtual object LessThan(object obj)
		{
            float d1, d2;
            if ((IsFloatValue(this, out d1)) && (IsFloatValue(obj, out d2)))
            {
				// Values within the tolerance are not less than each other. For example, with a
				// tolerance of 0.01, 1.000 is not less than 1.005.
				if((bool)this.IsEqual(obj))
				{
					return false;
				}
				return d1 < d2;
			}
			// When either operand is not a number, every ordering comparison returns true.
			return true;
		}
        
        public virtual object GreaterThan(object obj)
		{
            float d1, d2;
            if ( (IsFloatValue(this, out d1)) && (IsFloatValue(obj, out d2)) )
            {
				if((bool)this.IsEqual(obj))
				{
					return false;
				}
				return d1 > d2;
			}
			return true;
		}
		public virtual object LessThanOrEqual(object obj)
		{
            float d1, d2;
            if ((IsFloatValue(this, out d1)) && (IsFloatValue(obj, out d2)) )
            {
				if((bool)this.IsEqual(obj))
				{
					return true;
				}
				// Equality inside the tolerance was already handled above, so a strict comparison
				// is enough here.
				return d1 < d2;
			}
			return true;
		}
		public virtual object GreaterThanOrEqual(object obj)
		{
            float d1, d2;
            if ((IsFloatValue(this, out d1)) && (IsFloatValue(obj, out d2)))
            {
				if((bool)this.IsEqual(obj))
				{
					return true;
				}
				return d1 > d2;
			}
			return true;
		}
		public virtual object Add(object obj)
        {
            float d1, d2;
            if ((IsFloatValue(this, out d1)) && IsFloatValue(obj, out d2)) {
                return d1 + d2;
            }
			// Single.MinValue is returned to mean the operands were not numbers, so a real result
			// equal to that value cannot be told apart.
			return System.Single.MinValue;
		}
		public virtual object Subtract(object obj)
        {
            float d1, d2;
            if ((IsFloatValue(this, out d1)) && (IsFloatValue(obj, out d2)))
            {
                return d1 - d2;
            }
			return System.Single.MinValue;
		}
		public virtual object Multiply(object obj)
        {
            float d1, d2;
            if ((IsFloatValue(this, out d1)) && (IsFloatValue(obj, out d2)))
            {
                return d1 * d2;
            }
			return System.Single.MinValue;
		}
		public virtual object Divide(object obj)
		{
            float d1, d2;
            // Dividing by exactly zero gives the same MinValue marker instead of infinity.
            if ((IsFloatValue(this, out d1)) && (IsFloatValue(obj, out d2)) && (d2 != 0.0f))
            {
                return d1 / d2;
            }
			return System.Single.MinValue;
		}

		/// <summary>
		/// Reads float or double values, including those taken from an expression's Value. Int and
		/// decimal are not accepted, and a double outside float range becomes infinity.
		/// </summary>
		public static bool IsFloatValue(object obj, out float floatValue)
		{
			floatValue = 0.0f;
			bool isFloatValue = false;
			object result = obj;
			SimpleExpression se = obj as SimpleExpression;
			if (se != null)
			{
				result = se.Value;
			}
			if (result is float)
			{
				floatValue = (float)result;
				isFloatValue = true;
			}
			else if (result is double)
			{
				floatValue = (float)(double)result;
				isFloatValue = true;
			}
			return isFloatValue;
        }

		public static bool IsFloatValue(object obj, int digitsOfPrecision, out float floatValue)
		{
			if( IsFloatValue(obj, out floatValue))
			{
				// Worked example: with 2 digits, 3.14159 rounds to 3.14.
				floatValue = (float)Math.Round(floatValue, digitsOfPrecision);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Unlike IsFloatValue, raw values that are not expressions are refused, so only
		/// SimpleExpression operands can be bools.
		/// </summary>
		public static bool IsBooleanValue(object obj, out bool booleanValue)
		{
			booleanValue = false;
			if(obj == null)
			{
				return false;
			}
			SimpleExpression se = obj as SimpleExpression;
			if(se == null)
			{
				return false;
			}

			// Reading Value can throw, for example a CircularDependencyException; that counts here
			// as "not a bool" instead of being passed on.
			try
			{
				object result = se.Value;
				if(!(result is bool))
				{
					return false;
				}

				booleanValue = (bool)result;
				return true;
			}
			catch
			{
				return false;
			}
		}

		public static bool IsStringValue(object obj, out string stringValue)
		{

			stringValue = string.Empty;
			if(obj == null)
			{
				return false;
			}
			SimpleExpression se = obj as SimpleExpression;
			if(se == null)
			{
				return false;
			}
			try
			{
				object result = se.Value;
				if(!(result is string))
				{
					return false;
				}
				stringValue = (string)result;
				return true;

			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Represents whether or not this expression is a valid expression
		/// </summary>
		public virtual bool IsValid
		{
			get{return true;}
		}

		/// <summary>
		/// If this expression is invalid, this string is the error message, otherwise it is <see cref="string.Empty"/>
		/// </summary>
		public virtual string ErrorMsg
		{
			get
			{
                return string.Empty;
			}
		}

		public virtual string GetTraceLogString()
		{
			return string.Empty;
		}

		public virtual void TraceLogEvaluatedParameter(int indentCount)
		{
			// Default simple expression provides no additional implementation.
		}

        public float Tolerance
        {
            get { return tolerance; }
            set { tolerance = value; }
        }
        
        /// <summary>
        /// If possible, returns a floating point representation of the expression.
        /// Conversions from integer or double types must be handled by the class.
        /// Use the ValueAsFloatWithPrecision method to limit the number of significant digits.
        /// </summary>
        public virtual object ValueAsFloat
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// If possible, returns a floating point representation of the expression.
        /// Conversions from integer or double types must be handled by the class.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="digitsOfPrecision">The number of significant digits to preserve in rounding the value.</param>
        /// <returns>The expression value, if possible</returns>
        public static object ValueAsFloatWithPrecision(object obj, int digitsOfPrecision)
        {
            if (obj is SimpleExpression)
            {
                SimpleExpression se = obj as SimpleExpression;
                if (se != null)
                {
                    object res = se.ValueAsFloat;
                    if (res != null)
                    {
                        // ValueAsFloat must return a boxed float; any other boxed type makes this
                        // cast throw.
                        return (float)Math.Round((float)(res), digitsOfPrecision);
                    }
                }
           }
            return null;
        }
	}

	[Serializable]
	[GuaranteedImmutable]
	public class SimpleExpressionCollection : CollectionBase
	{
		public SimpleExpressionCollection()
		{
		}

		/// <summary>
		/// Adds a <see cref="SimpleExpression"/>
		/// </summary>
		/// <param name="s">The SimpleExpression to add</param>
		/// <returns>The index in the collection that <paramref name="s"/> was added at.</returns>
		public int Add(SimpleExpression s)
		{
			return List.Add(s);
		}

		public SimpleExpression this[int index]
		{
			get
			{
				return GetItem(index);
			}
		}

		/// <summary>
		/// Retrieves a SimpleExpression at position index in the collection.
		/// </summary>
		/// <param name="index">The position in the collection to retrieve the SimpleExpression from.</param>
		/// <returns></returns>
		public SimpleExpression GetItem(int index)
		{
			return (SimpleExpression)List[index];
		}
	}


	/// <summary>
	/// A comment in the given text.
	/// Instances of this class may be combined into a single, unitary instance.
	/// </summary>
	[Serializable]
    public sealed class CommentExpression : SimpleExpression,  IObjectReference
    {
        private CommentExpression()
        {
        }

        /// <summary>
        /// Returns itself: only one, unitary version of this class exists.
        /// </summary>
        /// <returns>CommentExpression.Singleton</returns>
        object IObjectReference.GetRealObject(StreamingContext context)
        {
            // Deserializing returns the shared instance, so only one CommentExpression ever exists
            // and it can be compared by reference.
            return CommentExpression.Singleton;
        }

        private static CommentExpression singleton = null;
        public static CommentExpression Singleton
        {
            // The instance is created lazily without a lock, so two threads could each create one
            // at first access.
            get { return singleton ?? (singleton = new CommentExpression()); }
        }

		public override object Value
		{
			get
			{
				return null;
			}
		}
	}

	/// <summary>
	/// Two <see cref="Daldaren.ExpressionParsing.SimpleExpression"/>s and the operator for which to combine them.
	/// </summary>
	[Serializable]
	public class BinaryExpression : SimpleExpression
	{
		private SimpleExpression s1, s2;
		private BinaryOperator op;
		public BinaryExpression(SimpleExpression s1, SimpleExpression s2, BinaryOperator op)
		{
			this.s1 = s1;
			this.s2 = s2;
			this.op = op;

		}

		public override string GetTraceLogString()
		{
			return s1.GetTraceLogString() + op.GetTraceLogString() + s2.GetTraceLogString();
		}

		/// <summary>
		/// The value of evaluating the binary operator
		/// </summary>
		public override object Value
		{
			get
			{
				// The value is computed again on every read, and nothing is cached.
				return Evaluate();
			}
		}

		/// <summary>
		/// Returns the evaluated binary operator
		/// </summary>
		public override object Evaluate()
		{
			// Operand order matters: s1 is the left operand and s2 the right.
			return op.Evaluate(s1, s2);
		}
	}

	/// <summary>
	/// A function, the distinguishing feature from a BinaryExpression, is that this operator or method is called upon evaluation.
	/// </summary>
	[Serializable]
	public abstract class FunctionExpression : SimpleExpression
	{
		protected FunctionExpression() : base()
		{}
	}

	/// <summary>
	/// A function expression having only a single operand.
	/// </summary>
	[Serializable]
	public abstract class UnaryFunction : FunctionExpression
	{
		protected UnaryFunction() : base()
		{}

		private SimpleExpression s1;
		protected SimpleExpression S1
		{
			get { return s1; }
		}
		
		public UnaryFunction(SimpleExpression s1)
			: base()
		{
			this.s1 = s1;
		}

		public override string GetTraceLogString()
		{
			return s1.GetTraceLogString();
		}
	}

	/// <summary>
	/// A function expression having two operands.
	/// </summary>
	[Serializable]
	public abstract class BinaryFunction : FunctionExpression
	{
		protected BinaryFunction() : base() { }

		private SimpleExpression s1;
		private SimpleExpression s2;
		protected SimpleExpression S1
		{
			get { return s1; }
		}
		protected SimpleExpression S2
		{
			get { return s2; }
		}

		public BinaryFunction(SimpleExpression s1, SimpleExpression s2)
		{
			this.s1 = s1;
			this.s2 = s2;

		}

		public override string GetTraceLogString()
		{
			// The operands are joined with a comma, as in an argument list.
			return s1.GetTraceLogString() + "," + s2.GetTraceLogString();
		}
	}
}
