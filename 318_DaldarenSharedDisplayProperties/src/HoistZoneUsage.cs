using System;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Used to define what situations the Hoist Zone Properties are being used in.
	/// </summary>
	[Flags]
	public enum HoistZoneUsage
	{
		/// <summary>
		/// Null
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// This is the default mode - shows all hoist zone properties.
		/// </summary>
		PlanView =               0x00000001,
		/// <summary>
		/// This mode is used when in truss view and the hoist zone is editable.
		/// </summary>
		TrussView =              0x00000002, 
		/// <summary>
		/// This mode is used when in truss view and the hoist zone is editable in the input region.
		/// </summary>
		TrussElevationInput = 	 0x00000004, 
		/// <summary>
		/// This mode is used when in truss view and the hoist zone is editable in the non-input regions.
		/// </summary>
		TrussElevationHiddenLocation = 0x00000008
	}
}
