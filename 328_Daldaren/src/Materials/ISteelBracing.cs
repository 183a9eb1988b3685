using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Steel Bracing Material, cannot be modified after construction. 
	/// </summary>
	public interface ISteelBracing : IMaterial, IMaterialWeight
	{
		/// <summary>
		/// These members are get-only; ISteelBracing is described as unmodifiable after
		/// construction. Values come from IInventorySteelBracing or ITokenSteelBracing, which share
		/// the same names.
		/// </summary>
		float Length{get;}
		float WallHeight {get;}
		float InstallAngle {get;}
		/// <summary>
		/// Type of DesignAccessory used with this material
		/// </summary>
		string PlateNails {get;}
		/// <summary>
		/// Type of DesignAccessory used with this material
		/// </summary>
		string StudNails {get;}
		float MaxLoad{get;}
		string StrapShape{get;}
	}
}
