/*
 * Describes one solar load zone on a truss: the side it is measured from, start and end distances,
 * rake length and angle, and flags for flat and piggyback sections. The default constructor resets
 * these through Initialize, and the seven-argument constructor assigns them directly. Equals and
 * GetHashCode both use all seven values, so zones that compare equal also hash alike, and Clone
 * and Copy duplicate every value.
 */
using System;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Foundation.Units;

namespace LormeNix.Defaults
{
	// <summary>
	// This class captures data for solar panel load placement with respect to truss.
	// </summary>
	[Serializable]
	public class SolarZone : ICloneable
	{
		private SolarInstallSide				_installationSide;
		private double							_startDistance;
		private double							_endDistance;
		private double							_rakeLength;
		private double							_rakeAngle;
		private bool							_isFlatSection;
		private bool							_isPiggybackSection;

		public SolarZone()
		{
			Initialize();
		}

		/// <summary>
		/// rakeAng arrives as a float and is widened to double when stored, so a value such as 0.1f
		/// is kept as its float approximation, not the double 0.1.
		/// </summary>
		public SolarZone( SolarInstallSide installation_Side, double from_dist, double to_dist, double rakeLen, float rakeAng, bool isPiggybackSection, bool isFlatSection )
		{
			InstallationSide	= installation_Side;
			StartDistance		= from_dist;
			EndDistance			= to_dist;
			RakeLength			= rakeLen;
			RakeAngle			= rakeAng;
			IsFlatSection		= isFlatSection;
			IsPiggybackSection	= isPiggybackSection;
		}

		public virtual void Initialize()
		{
			InstallationSide	= SolarInstallSide.From_Left;
			StartDistance		= 0;
			EndDistance			= 0;
			RakeLength			= 0;
			RakeAngle			= 0;
			IsFlatSection		= false;
			IsPiggybackSection	= false;
		}

		public SolarInstallSide InstallationSide
		{
			get
			{
				return _installationSide;
			}
			set
			{
				_installationSide = value;
			}
		}

		public double StartDistance
		{
			get
			{
				return _startDistance;
			}
			set
			{
				_startDistance = value;
			}
		}

		public double EndDistance
		{
			get
			{
				return _endDistance;
			}
			set
			{
				_endDistance = value;
			}
		}

		public double RakeLength
		{
			get
			{
				return _rakeLength;
			}
			set
			{
				_rakeLength = value;
			}
		}

		public double RakeAngle
		{
			get
			{
				return _rakeAngle;
			}
			set
			{
				_rakeAngle = value;
			}
		}

		public bool IsPiggybackSection
		{
			get
			{
				return (_isPiggybackSection);
			}
			set
			{
				_isPiggybackSection = value;
			}
		}

		public bool IsFlatSection
		{
			get
			{
				return (_isFlatSection);
			}
			set
			{
				_isFlatSection = value;
			}
		}

		public override bool Equals( object obj )
		{
			// The exact type check means a derived-class instance never equals a SolarZone, and
			// distances and angles are compared with == without tolerance.
			if ( obj == null || GetType() != obj.GetType() )
			{
				return false;
			}

			SolarZone rhs = obj as SolarZone;
			if ( rhs == null )
			{
				return false;
			}

			return InstallationSide == rhs.InstallationSide && 
				StartDistance == rhs.StartDistance &&
				EndDistance == rhs.EndDistance &&
				RakeLength == rhs.RakeLength &&
				RakeAngle == rhs.RakeAngle &&
				IsFlatSection == rhs.IsFlatSection &&
				IsPiggybackSection == rhs.IsPiggybackSection;
		}

		public static bool operator == (SolarZone d1, SolarZone d2)
		{
			if ( System.Object.Equals( d1, d2 ) )
				return true;

			// Reached only when Object.Equals failed; a null d1 with non-null d2 is not equal.
			return !object.ReferenceEquals( d1, null ) && d1.Equals( d2 );
		}

		public static bool operator != ( SolarZone d1, SolarZone d2 )
		{
			if ( Object.Equals( d1, d2 ) )
				return false;

			return object.ReferenceEquals( d1, null ) || !d1.Equals( d2 );
		}

		
		// Serves as a hash function for a particular type 
		// The HashCode for this object.
		 
		public override int GetHashCode()  
		{
			// Value-based hash, consistent with value Equals.
			unchecked
			{
				// Starting from the side's hash, each step multiplies by 31 and adds the next
				// value's hash; unchecked lets the multiplication wrap past int.MaxValue instead
				// of throwing. Because order matters, swapping start and end distances, such as 0
				// to 5 against 5 to 0, generally yields a different hash.
				int hash = InstallationSide.GetHashCode();
				hash = hash * 31 + StartDistance.GetHashCode();
				hash = hash * 31 + EndDistance.GetHashCode();
				hash = hash * 31 + RakeLength.GetHashCode();
				hash = hash * 31 + RakeAngle.GetHashCode();
				hash = hash * 31 + IsFlatSection.GetHashCode();
				hash = hash * 31 + IsPiggybackSection.GetHashCode();
				return hash;
			}
		}

		public virtual object Clone()
		{
			// Copies all seven fields; the six distance, angle and flag fields are doubles and
			// bools, so they are fully duplicated.
			SolarZone c = (SolarZone)this.MemberwiseClone();

			return c;
		}

		// public Copy
		public virtual void Copy( SolarZone from )
		{
			// Null or self input returns at once with no change.
			if ( from == null ||
				object.ReferenceEquals( this, from ) )
				return;

			InstallationSide = from.InstallationSide;
			StartDistance = from.StartDistance;
			EndDistance = from.EndDistance;
			RakeLength = from.RakeLength;
			RakeAngle = from.RakeAngle;
			IsFlatSection = from.IsFlatSection;
			IsPiggybackSection = from.IsPiggybackSection;
		}
	}
}
