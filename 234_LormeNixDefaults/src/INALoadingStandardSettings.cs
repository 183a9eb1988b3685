using System;

namespace LormeNix.Defaults
{

	/// <summary>
	/// Settings for loading standards.
	/// </summary>
	public interface INALoadingStandardSettings : ILoadingStandardSettings, ICloneable
	{
		/// <summary>
		/// Gets or Sets the loading standard type.
		/// </summary>
		LoadingStandardType LoadingStandardType { get; set; }

		/// <summary> Gets or sets the importance.</summary>
		ImportanceFactor ImportanceFactor { get; set; }
		/// <summary>Gets or sets the exposure.</summary>
		ExposureCategory ExposureCategory { get; set; }
		/// <summary>Gets or sets the roof surface.</summary>
		RoofSurface RoofSurfaceCondition { get; set; }

		/// <summary>Gets or sets the eave factor</summary>
		double EaveOverhangFactor { get; set; }

		/// <summary>Gets or sets the <see cref="ThermalFactor"/>.</summary>
		/// <value>The thermal factor.</value>
		ThermalFactor ThermalFactor { get; set; }

		/// <summary> Gets or sets the wind directionality.</summary>
		double WindDirectionalityFactor { get; set; }

		/// <summary>Applies to Open Buildings.
		/// The amount of opening in the below grade level.</summary>
		EnclosureClassification EnclosureClassification { get; set; }
		/// <summary> Gets or sets the ground height.
		/// </summary>
		/// <remarks>Applies to Open buildings only</remarks>
		double GroundHeight { get; set; }
	}
}
