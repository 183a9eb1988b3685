using System;

namespace LormeNix.Defaults
{
	#region WIND PRESSURES CC FOR C&S - General

	/// <summary>
	/// Enumeration specifying the types of wind pressure for CC applications (NBCC 2020)
	/// </summary>
	public enum CCWindPressuresTypes
	{
		/// <summary>
		/// To be determined using the default settings
		/// </summary>
		Automatic = 0,
		/// <summary>
		/// To be determined using the user defined
		/// </summary>
		UserDefined
	}

	/// <summary>
	/// Indicates if the edge zone width is to be determiend automatically or from the user defined value
	/// </summary>
	public enum EdgeZoneWidth
	{
		/// <summary>
		/// To be determined using the default settings
		/// </summary>
		Automatic,
		/// <summary>
		/// To be determined using the user defined
		/// </summary>
		UserDefined
	}

	/// <summary>
	/// Marked serializable because stored settings may hold this value; reordering the members
	/// changes the stored numbers.
	/// </summary>
	[Serializable]
	public enum WindCCBuildingGeometry
	{
		/// <summary>
		/// Automatic is the first member and so the default value, which leaves the roof geometry
		/// to be worked out rather than chosen by the user.
		/// </summary>
		Automatic,

		HipRoof,

		GableRoof,

		MonoSlopeRoof,

		FlatRoof
	}

	/// <summary>
	/// Solar edge factor
	/// </summary>
	[Serializable]
	public enum SolarEdgeFactor
	{
		/// <summary>
		/// The member order gives Factor_1_5 the value zero, so a solar edge factor that is never
		/// set reads as 1.5.
		/// </summary>
		Factor_1_5,

		Factor_1_0
	}
	#endregion
}
