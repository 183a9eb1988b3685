using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Inventory Moment Frame Materials
	/// </summary>
	public interface IInventoryMomentFrame : IInventoryMaterial
	{
		/// <summary>
		/// Specifies the ID of the Manufacturer
		/// </summary>
		Guid ManufacturerID { get; }
		/// <summary>
		/// Represents the numerical value of moment frame span
		/// </summary>
		float NominalFrameSpan { get; set; }
		/// <summary>
		/// Represents the numerical value of moment frame height
		/// </summary>
		float NominalFrameHeight { get; set; }
		/// <summary>
		/// Represents the measured column width
		/// </summary>
		float ColumnWidth { get; set; }
		/// <summary>
		/// Represents the measured beam depth
		/// </summary>
		float BeamDepth { get; set; }
		/// <summary>
		/// Specifies the type of Moment Frame design
		/// </summary>
		LormeNix.Materials.Common.MomentFrameType MomentFrameType { get; set; }
		/// <summary>
		/// Specifies the series name of Moment Frame design
		/// </summary>
		string Series { get; set; }
		/// <summary>
		/// The measured horizontal distance from the frame to the center of the hold-down cup.
		/// </summary>
		float HoldownDistance {get; set;}
		/// <summary>
		/// Is the weight of the material to be included in the total framing weight
		/// </summary>
		float Weight { get; set; }
	}
}
