using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Inventory Steel Bracing Material
	/// </summary>
	public interface IInventorySteelBracing : IInventoryMaterial, IMaterialWeight
	{
		/// <summary>
		/// Measured Width of the material
		/// </summary>
		float ActualWidth { get; set; }
		/// <summary>
		/// Measured Depth of the material
		/// </summary>
		float ActualDepth { get; set; }
		/// <summary>
		/// Length, WallHeight and InstallAngle are settable here but get-only on ISteelBracing. An
		/// edit made through this inventory view is the only way to change them. No unit is
		/// declared for the angle.
		/// </summary>
		float Length { get; set; }
		float WallHeight { get; set; }
		float InstallAngle { get; set; }
		/// <summary>
		/// Type of DesignAccessory used with this material
		/// </summary>
		string PlateNails { get; set; }
		/// <summary>
		/// Type of DesignAccessory used with this material
		/// </summary>
		string StudNails { get; set; }
		/// <summary>
		/// MaxLoad and StrapShape match the read-only pair on ISteelBracing and the settable pair
		/// on ITokenSteelBracing. Keep the names and types aligned across all three.
		/// </summary>
		float MaxLoad { get; set; }
		string StrapShape { get; set; }
	}
}
