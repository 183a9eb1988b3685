using System;

namespace LormeNix.Defaults
{
	/// <summary>
	/// This class captures data for Snow loads in Canada
	/// </summary>
	[Serializable]
	public class SnowCs : Range, IFunc
	{
		#region Private Members
		/// <summary>
		/// Coefficients of the quadratic formula ax^2 + bx + c that gives irregular
		/// snow load on pitched, hip and gable roofs truss.
		/// </summary>
		double a;
		/// <summary>
		/// Coefficient for linear term.
		/// </summary>
		double b;
		/// <summary>
		/// Coefficient for constant.
		/// </summary>
		double c;
		#endregion // Private Members
		#region Constructors
		public SnowCs()
		{
		}
		#endregion // Constructors
		#region Methods
		/// <see cref="Range.Initialize"/>
		public override void Initialize()
		{
			// Coefficients are zeroed after the base reset, so a fresh curve evaluates to 0
			// everywhere.
			base.Initialize();
			A = 0.0;
			B = 0.0;
			C = 0.0;
		}
		#endregion // Methods
		#region Properties
		/// <summary>
		/// Coefficient for x^2 of what is essentially a quadratic formula which
		/// represents the snow load distribution from Left to Right.
		/// </summary>
		public double A
		{
			get
			{
				return a;
			}
			set
			{
				a = value;
			}
		}
		/// <summary>
		/// Coefficient for x.
		/// </summary>
		public double B
		{
			get
			{
				return b;
			}
			set
			{
				b = value;
			}
		}
		/// <summary>
		/// Constant term of the quadratic formula.
		/// </summary>
		public double C
		{
			get
			{
				return c;
			}
			set
			{
				c = value;
			}
		}
		#endregion // properties

		public override bool Equals( object obj )
		{
			// If parameter is null or base type is different
			// return false.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			SnowCs rhs = (SnowCs)obj;

			// Left and Right come from the Range base, so two curves with the same coefficients
			// but different spans are not equal.
			return (A == rhs.A && B == rhs.B && C == rhs.C &&
				Left == rhs.Left && Right == rhs.Right );
		}

		public static bool operator == ( SnowCs s1, SnowCs s2 )
		{
			// Object.Equals handles both-null and same-reference cases first, so s1.Equals is
			// reached only when at least one side is non-null.
			if ( System.Object.Equals( s1, s2 ) )
				return true;

			return !object.ReferenceEquals( s1, null ) && s1.Equals( s2 );
		}

		public static bool operator != ( SnowCs s1, SnowCs s2 )
		{
			if ( Object.Equals( s1, s2 ) )
				return false;

			return object.ReferenceEquals( s1, null ) || !s1.Equals( s2 );
		}
		/// <summary>   
		/// Serves as a hash function for a particular type  
		/// </summary>   
		/// <returns>The HashCode for this object.</returns>  
		public override int GetHashCode()  
		{
			// Hash comes from the base, so it does not follow the value fields compared in Equals.
			return base.GetHashCode();
		}
		/// <summary>
		/// This function evaluates the snow for a value of X
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public double Eval (double x)
		{
			// Horner-free form of a*x*x + b*x + c; with A=0.1, B=-2, C=50 at x=10 this gives 10 -
			// 20 + 50 = 40.
			return a * x * x  + b * x  + c;
		}

		public override void Copy( Range from )
		{
			if ( from == null ||
				object.ReferenceEquals( this, from ) )
				return;

			// Base range fields are copied even when from is a plain Range; coefficients are
			// copied only when from is also a SnowCs.
			base.Copy( from );

			SnowCs sfrom = from as SnowCs;
			if ( sfrom != null )
			{
				A = sfrom.A;
				B = sfrom.B;
				C = sfrom.C;
			}
		}
	}
}
