using System;

namespace LormeNix.Defaults
{


	/// <summary>
	/// Settings that should only be available depending on which country we are in.
	/// </summary>
	public interface ICountryLoadingOptions: ICloneable
	{
		/// <summary>
		/// Tell us if wind loading is enabled.
		/// </summary>
		bool IsWindLoadingEnabled { get; }
		/// <summary>
		/// Tell us if drag loading is enabled.
		/// </summary>
		bool IsDragLoadingEnabled { get; }
		/// <summary>
		/// Tell us if ibc loading is enabled.
		/// </summary>
		bool IsIBCLoadingEnabled { get; }
	}
}
