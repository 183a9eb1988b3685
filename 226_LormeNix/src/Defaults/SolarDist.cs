/*
 * Holds one solar panel load segment on a truss: a side flag, start and end distances, the rake
 * length and angle of the slope it lies on, and a piggyback flag. The default constructor resets
 * every field through Initialize, while the six-argument constructor assigns each field directly
 * and skips Initialize. Equality compares all six fields, the operators route through
 * Object.Equals and then Equals, and Clone and Copy both produce a field-for-field duplicate.
 */
using System;

namespace LormeNix.Defaults
{
	/// <summary>
	/// This class captures data for solar panel load placement with respect to truss.
	/// </summary>
	[Serializable]
	public class SolarDist : ICloneable
	{
		#region Private Members
		bool		fromLeft;
		double		fromDist;
		double		toDist;
		double		rakeLength;
		double		rakeAngle;
		bool		isPiggybackSection;
		#endregion

		#region Constructors
		public SolarDist()
		{
			Initialize();
		}

		/// <summary>
		/// Sets all six values from its arguments; no defaults are applied first, so every argument
		/// is taken as given.
		/// </summary>
		public SolarDist( bool from_Left, double from_dist, double to_dist, double rakeLen, double rakeAng, bool isPiggybackSection )
		{
			FromLeft	= from_Left;
			FromDist	= from_dist;
			ToDist		= to_dist;
			RakeLength	= rakeLen;
			RakeAngle	= rakeAng;
			IsPiggybackSection = isPiggybackSection;
		}
		#endregion

		#region Methods
		public virtual void Initialize()
		{
			FromLeft	= true;
			FromDist	= 0;
			ToDist		= 0;
			RakeLength	= 0;
			rakeAngle = 0;
			isPiggybackSection = false;
		}
		#endregion

		#region Properties
		public bool FromLeft
		{
			get
			{
				return (fromLeft);
			}
			set
			{
				fromLeft = value;
			}
		}

		public double FromDist
		{
			get
			{
				return (fromDist);
			}
			set
			{
				fromDist = value;
			}
		}

		public double ToDist
		{
			get
			{
				return (toDist);
			}
			set
			{
				toDist = value;
			}
		}

		public double RakeLength
		{
			get
			{
				return (rakeLength);
			}
			set
			{
				rakeLength = value;
			}
		}

		public double RakeAngle
		{
			get
			{
				return (rakeAngle);
			}
			set
			{
				rakeAngle = value;
			}
		}

		public bool IsPiggybackSection
		{
			get
			{
				return (isPiggybackSection);
			}
			set
			{
				isPiggybackSection = value;
			}
		}
		#endregion // Properties

		#region Public Methods
		public override bool Equals( object obj )
		{
			// The exact type check means an instance of a derived class never equals a SolarDist,
			// even with matching fields.
			if ( obj == null || GetType() != obj.GetType() )
				return false;

			SolarDist rhs = obj as SolarDist;
			if ( rhs == null )
				return false;

			// Doubles are compared with ==, so values that differ only by rounding, such as 0.1 +
			// 0.2 against 0.3, make the segments unequal.
			return fromLeft == rhs.fromLeft && 
				fromDist == rhs.fromDist &&
				toDist == rhs.toDist &&
				rakeLength == rhs.rakeLength &&
				rakeAngle == rhs.rakeAngle &&
				isPiggybackSection == rhs.isPiggybackSection;
		}

		public static bool operator == ( SolarDist d1, SolarDist d2 )
		{
			if ( System.Object.Equals( d1, d2 ) )
				return true;

			// Reached only when Object.Equals failed; if d1 is null here, the two are not equal.
			return !object.ReferenceEquals( d1, null ) && d1.Equals( d2 );
		}

		public static bool operator != ( SolarDist d1, SolarDist d2 )
		{
			if ( Object.Equals( d1, d2 ) )
				return false;

			return object.ReferenceEquals( d1, null ) || !d1.Equals( d2 );
		}
		/// <summary>   
		/// Serves as a hash function for a particular type  
		/// </summary>   
		/// <returns>The HashCode for this object.</returns>  
		public override int GetHashCode()  
		{
			return base.GetHashCode();
		}
		#endregion //Public Methods

		#region ICloneable
		public virtual object Clone()
		{
			// A memberwise copy is a full duplicate here because every field is a bool or a
			// double.
			SolarDist c = (SolarDist)this.MemberwiseClone();

			return c;
		}
		#endregion // ICloneable

		#region public Copy
		public virtual void Copy( SolarDist from )
		{
			// Null or self input returns at once, leaving this instance unchanged.
			if ( from == null ||
				object.ReferenceEquals( this, from ) )
				return;

			FromLeft = from.FromLeft;
			FromDist = from.FromDist;
			ToDist = from.ToDist;
			RakeLength = from.RakeLength;
			RakeAngle = from.RakeAngle;
			IsPiggybackSection = from.IsPiggybackSection;
		}
		#endregion // public Copy
	}
}
