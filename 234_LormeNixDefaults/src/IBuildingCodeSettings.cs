using System;
using LormeNix.EngineeringInterfaces;

namespace LormeNix.Defaults
{


	/// <summary>
	/// Building codes settings used during design to determine which standards to use.
	/// </summary>
	public interface IBuildingCodeSettings: ICloneable
	{
		/// <summary>Gets or sets the building code.</summary>
		/// <value>The building code.</value>
		BuildingCode BuildingCode { get; set; }
		/// <summary>Gets or sets the building code title.</summary>
		/// <value>The building code title.</value>
		string BuildingCodeTitle { get; set; }
		/// <summary>Gets or sets the design code.</summary>
		/// <value>The design code.</value>
		DesignCode DesignCode { get; set; }
		/// <summary>Gets or sets the design standard table.</summary>
		/// <value>The design standard table.</value>
		DesignStandard DesignStandard { get; set; }
		/// <summary>Gets or sets the deflection limits table</summary>
		/// <value>The deflection limits table.</value>
		DeflectionLimits[,] DeflnLimits { get; set; }
		/// <summary>Gets the loading standard settings.</summary>
		/// <value>The loading standard settings.</value>
		ILoadingStandardSettings LoadingStandard { get; }
		/// <summary>Gets the loading options.</summary>
		/// <value>The loading options.</value>
		ILoadingOptions LoadingOptions { get; }
	}
}
