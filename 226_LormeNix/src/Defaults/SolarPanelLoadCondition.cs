using System;
using System.Collections.Generic;

using LormeNix.BuildingCode;
using LormeNix.Foundation.Units;

namespace LormeNix.Defaults
{
	/// <summary>
	/// This class captures data for solar panel load placement with respect to truss.
	/// </summary>
	[Serializable]
	public class SolarPanelLoadCondition : ICloneable
	{
		private SolarTypeEnum					_solarDesignType;
		private SolarPanelInstallationTypeEnum	_installationType;
		private double							_solarDeadLoad;
		private List<SolarDist>					_solarDistanceArray;
		private double							_connectionParallel;
		private int								_connectionMultiple;
		private bool							_applySolarLoadOnPiggyBack;

		/// <summary>
		///  Type of the Solar Ready Design
		/// </summary>
		public SolarTypeEnum SolarDesignType
		{
			get
			{
				return _solarDesignType;
			}
			set
			{
				_solarDesignType = value;
			}
		}

		/// <summary>
		///  Where the solar panel will be mounted
		/// </summary>
		public SolarPanelInstallationTypeEnum InstallationType
		{
			get
			{
				return _installationType;
			}
			set
			{
				_installationType = value;
			}
		}

		/// <summary>
		///  Dead load from solar panels.
		/// </summary>
		public double SolarDeadLoad
		{
			get
			{
				return _solarDeadLoad;
			}
			set
			{
				_solarDeadLoad = value;
			}
		}

		/// <summary>
		///  This defines the distances from the left or right end for a single span of a truss left or right zone.
		/// </summary>
		public List<SolarDist> SolarDistanceArray
		{
			get
			{
				return _solarDistanceArray;
			}
			set
			{
				_solarDistanceArray = value;
			}
		}

		/// <summary>
		/// Spacing of the attachment points parallel to the top chord.
		/// </summary>
		public double ConnectionParallel
		{
			get
			{
				return _connectionParallel;
			}
			set
			{
				_connectionParallel = value;
			}
		}

		/// <summary>
		/// Number of attachments per line.  This is used in generation of unbraced lengths.  If the
		/// connections are open, then this is the number of attachments each line.  If they
		/// are enclosed, then this is the number of bounded panels per line.
		/// </summary>
		public int ConnectionMultiple
		{
			get
			{
				return _connectionMultiple;
			}
			set
			{
				_connectionMultiple = value;
			}
		}

		/// <summary>
		/// Apply solar load on piggyback
		/// </summary>
		public bool ApplySolarLoadOnPiggyBack
		{
			get
			{
				return _applySolarLoadOnPiggyBack;
			}
			set
			{
				_applySolarLoadOnPiggyBack = value;
			}
		}

		public SolarPanelLoadCondition()
		{
			Initialize();
		}

		public virtual void Initialize()
		{
			SolarDesignType		= SolarTypeEnum.SolarReady;
			InstallationType	= SolarPanelInstallationTypeEnum.LeftSide;
			// Default dead load of 5.0 is stored as given, without unit conversion, unlike the
			// spacing below.
			SolarDeadLoad		= 5.0;
			SolarDistanceArray	= new List<SolarDist>();
			// 4 ft converted to the internal length unit so spacing matches other stored lengths.
			ConnectionParallel  = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(4.0, LengthMeasurementUnit.Feet);
			// Two attachments per line by default, which feeds the unbraced length generation.
			ConnectionMultiple  = 2;
			ApplySolarLoadOnPiggyBack = true;
		}

		public override bool Equals( object obj )
		{
			if ( obj == null || GetType() != obj.GetType() )
			{
				return false;
			}

			SolarPanelLoadCondition rhs = obj as SolarPanelLoadCondition;
			if ( rhs == null )
			{
				return false;
			}

			// The list is compared element by element in order, so the same zones in a different
			// order are not equal.
			return SolarDesignType == rhs.SolarDesignType && InstallationType == rhs.InstallationType &&
				IsDisArrayEqual(rhs.SolarDistanceArray) && SolarDeadLoad == rhs.SolarDeadLoad &&
				ConnectionParallel == rhs.ConnectionParallel && ConnectionMultiple == rhs.ConnectionMultiple &&
				ApplySolarLoadOnPiggyBack == rhs.ApplySolarLoadOnPiggyBack;
		}

		private bool IsDisArrayEqual(IList<SolarDist> disArray)
		{
			// Two null lists also count as unequal, so two conditions with null arrays never
			// compare equal.
			if (disArray == null || _solarDistanceArray == null || disArray.Count != _solarDistanceArray.Count) 
			{
				return false;
			}

			int vCount					= 0;
			foreach (SolarDist vDist in disArray)
			{
				// Index walks the stored list in step with the foreach over the other list; the
				// count check above keeps it in range.
				if (!_solarDistanceArray[vCount++].Equals(vDist))
				{
					return false;
				}
			}

			return true;
		}

		public static bool operator == ( SolarPanelLoadCondition d1, SolarPanelLoadCondition d2 )
		{
			if ( System.Object.Equals( d1, d2 ) )
				return true;

			// Reached only when Object.Equals failed; a null d1 with non-null d2 is not equal.
			if ( (object)d1 == null )
				return false;

			return d1.Equals( d2 );
		}

		public static bool operator != ( SolarPanelLoadCondition d1, SolarPanelLoadCondition d2 )
		{
			if ( Object.Equals( d1, d2 ) )
				return false;

			if ( (object)d1 == null )
				return true;

			return !d1.Equals( d2 );
		}
		/// <summary>   
		/// Serves as a hash function for a particular type  
		/// </summary>   
		/// <returns>The HashCode for this object.</returns>  
		public override int GetHashCode()  
		{
			return base.GetHashCode();
		}
		#region ICloneable
		public virtual object Clone()
		{
			// The memberwise clone shares the list reference, so the list is rebuilt below to keep
			// the clone independent.
			SolarPanelLoadCondition c = (SolarPanelLoadCondition)this.MemberwiseClone();
			
			// special handling to disallow for more than 2 levels of nesting
			if ( this.SolarDistanceArray == null )
				c.SolarDistanceArray = null;
			else
			{
				c.SolarDistanceArray = new List<SolarDist>();
				for ( int i = 0; i < _solarDistanceArray.Count; i++ )
				{
					System.ICloneable src = _solarDistanceArray[i];
					// Null entries are kept as null; non-null entries are cloned so edits to the
					// copy do not reach the original.
					c.SolarDistanceArray.Add( src == null ? _solarDistanceArray[i] : (SolarDist)src.Clone() );
				}
			}

			return c;
		}
		#endregion // ICloneable

		#region public Copy
		public virtual void Copy( SolarPanelLoadCondition from )
		{
			if ( from == null ||
				object.ReferenceEquals( this, from ) )
				return;

			SolarDesignType = from.SolarDesignType;
			InstallationType = from.InstallationType;
			SolarDeadLoad = from.SolarDeadLoad;
			ConnectionParallel = from.ConnectionParallel;
			ConnectionMultiple = from.ConnectionMultiple;
			ApplySolarLoadOnPiggyBack = from.ApplySolarLoadOnPiggyBack;

			// Assumes both this list and the source list are non-null; Initialize always creates
			// one, but a setter can assign null.
			SolarDistanceArray.Clear();

			for ( int i = 0; i < from.SolarDistanceArray.Count; i++ )
			{
				ICloneable src = from.SolarDistanceArray[i];
				// Entries are cloned into the existing list rather than replacing it, so outside
				// references to this list see the new contents.
				SolarDistanceArray.Add( src == null ? from.SolarDistanceArray[i] : (SolarDist)src.Clone() );
			}
		}
		#endregion // public Copy
	}
}
