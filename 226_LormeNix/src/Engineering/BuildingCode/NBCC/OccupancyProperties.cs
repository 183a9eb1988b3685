using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

using LormeNix.Defaults;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Engineering.BuildingCode.NBCC
{
	/// <summary>
	/// Stores the parameters specific to a occupancy type.
	/// </summary>
	/// <remarks>
	/// Attributes:
	///		- RoofDeflectionParameter: The deflection parameters are kept per ceiling condition.
	///			For each ceiling condition you have 3 deflection parameters.
	///
	///		If no values are set, the deflection parameters default.
	/// </remarks>
	[Serializable]
	public class OccupancyProperties : ISerializable
	{
		#region Private variables.
		
		private Dictionary<CeilingType, DeflectionParameter[]> _deflectionParameters;

		float _groundSnowLoadFactor;

		OccupancyCategory occCat;
		#endregion

		#region Constructors
		public OccupancyProperties( OccupancyCategory category )
		{
			occCat = category;
			_deflectionParameters = new Dictionary<CeilingType, DeflectionParameter[]>();
			// Default factor used until set otherwise.
			_groundSnowLoadFactor = 0.8f;
		}

		/// <summary>
		/// The serialization constructor.
		/// </summary>
		/// <param name="info">The serialization information.</param>
		/// <param name="context">The streaming context.</param>
		protected OccupancyProperties( SerializationInfo info, StreamingContext context )
		{
			// The dictionary, factor and category are filled only by the helper here; the
			// constructor's defaults (empty dictionary, 0.8 factor) are not applied before it
			// runs.
			SerializationHelper.SetFields( this, info, context );
		}
		#endregion

		#region Public Methods.
		/// <summary>
		/// Gets or sets the deflection parameter collection.
		/// </summary>
		public Dictionary<CeilingType, DeflectionParameter[]> DeflectionParameters
		{
			get { return _deflectionParameters; }
			// The setter accepts any dictionary, including null, and GetRoofDeflectionParameters
			// then reads whatever was assigned.
			set { _deflectionParameters = value; }
		}

		/// <summary>
		/// Gets the roof deflection parameters by ceiling conditions.
		/// </summary>
		public DeflectionParameter[] GetRoofDeflectionParameters( CeilingType ceil )
		{
			// A missing ceiling condition gets an entry on first read, so this getter changes the
			// dictionary and the caller always receives a three-element array, never null.
			if( !_deflectionParameters.ContainsKey( ceil ) )
			{
				// Each of the three slots gets its own new instance, so editing one ceiling
				// condition's parameters never changes another's.
				_deflectionParameters[ceil] = new DeflectionParameter[3];
				// We actually desire new instances of every, in this case, 3 entries.
				for( int i = 0; i < 3; ++i )
					_deflectionParameters[ceil][i] = new DeflectionParameter();
			}

			return _deflectionParameters[ceil];
		}

		/// <summary>
		/// Gets or sets the ground snow load factor for use with rain on snow.
		/// </summary>
		public float GroundSnowLoadFactor
		{
			get { return _groundSnowLoadFactor; }
			set { _groundSnowLoadFactor = value; }
		}

		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			SerializationHelper.GetFieldData( this, info, context );
		}
		#endregion
	}
}
