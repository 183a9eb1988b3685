using System;
using LormeNix.Materials.Common;

namespace Daldaren.Materials
{
	/// <summary>
	/// Interface for the core of a Moment Frame Material object, cannot be modified after instantiation
	/// </summary>
	public interface IMomentFrame : IMaterial
	{
		/// <summary>
		/// Represents the numerical value of moment frame span
		/// </summary>
		float NominalFrameSpan { get; }
		/// <summary>
		/// Represents the numerical value of moment frame height
		/// </summary>
		float NominalFrameHeight { get; }
		/// <summary>
		/// Represents the measured column width
		/// </summary>
		float ColumnWidth { get; }
		/// <summary>
		/// Represents the measured beam depth
		/// </summary>
		float BeamDepth { get; }
		/// <summary>
		/// Gets the Series of this moment frame
		/// </summary>
		Series Series { get; }
		/// <summary>
		/// Specifies the ID of the Manufacturer
		/// </summary>
		Guid ManufacturerID { get; }
		/// <summary>
		/// Specifies the type of Moment Frame design
		/// </summary>
		MomentFrameType MomentFrameType { get; }
		/// <summary>
		/// Gets the material type of this moment frame
		/// </summary>
		MaterialType MaterialType { get; }
	}
}
