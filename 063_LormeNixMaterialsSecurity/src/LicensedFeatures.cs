using System;


namespace LormeNix.Materials.Security
{
	/// <summary>
	/// Selects one or more features offered by a manufacturer
	/// </summary>
	[Flags]
	public enum LicensedFeatures
	{
		/// <summary>
		/// Inclusiong Library feature.
		/// </summary>
		Inclusion = 1,
		/// <summary>
		/// Design Library feeature.
		/// </summary>
		Design = 2,
		/// <summary>
		/// All features.
		/// </summary>
		All = 0x03FF,
		/// <summary>
		/// No features offered.
		/// </summary>
		None = 0
	}
}
