using System;

namespace LormeNix.Defaults
{

	/// <summary>
	/// Settings for loading standards.
	/// </summary>
	public interface ILoadingStandardSettings : ICloneable
	{
		/// <summary>Gets or sets a value indicating whether snow loading enabled.</summary>
		/// <value>
		/// 	<c>true</c> if snow loading is enabled; otherwise, <c>false</c>.
		/// </value>
		bool IsSnowLoadingEnabled { get; set; }
		/// <summary>Gets or sets a value indicating whether construction loading enabled.</summary>
		/// <value>
		/// 	<c>true</c> if construction loading is enabled; otherwise, <c>false</c>.
		/// </value>
		bool IsConstructionLoadingEnabled { get; set; }
		/// <summary>
		/// Gets or sets the wind velocity.
		/// </summary>
		/// <value>The wind velocity.</value>
		double WindVelocity { get; set; }
		/// <summary>Gets or sets the ground snow load.</summary>
		/// <value>The ground snow load.</value>
		double GroundSnowLoad { get; set; }
		/// <summary>Gets or sets a value indicating whether rain loading enabled.</summary>
		/// <value>
		/// 	<c>true</c> if rain loading is enabled; otherwise, <c>false</c>.
		/// </value>
		bool IsRainLoadingEnabled { get; set; }
		/// <summary>Gets or sets the rain load roof.</summary>
		/// <value>The rain load roof.</value>
		double RainLoadRoof { get; set; }
		/// <summary>Gets or sets the rain intensity roof.</summary>
		/// <value>The rain intensity roof.</value>
		double RainIntensityRoof { get; set; }
	}
}
