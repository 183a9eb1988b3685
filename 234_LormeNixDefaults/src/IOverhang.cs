using System;

namespace LormeNix.Defaults
{

	/// <summary>
    /// Overhang information.
	/// </summary>
	public interface IOverhang: ICloneable
	{
		/// <summary>
		/// Gets or sets overhang length.
		/// </summary>
		/// <value>The overhang length.</value>
		float OverhangLength { get; set; }
		/// <summary>
		/// Gets or sets overhang type.
		/// </summary>
		/// <value>The type of the overhang.</value>
		OverhangTypes OverhangType { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether [top chord overhang].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [top chord overhang]; otherwise, <c>false</c>.
		/// </value>
		bool TopChordOverhang { get; set; }
		/// <summary>
		/// Gets overhang height.
		/// </summary>
		/// <value>The overhang height.</value>
		float OverhangHeight { get; }
	}
}
