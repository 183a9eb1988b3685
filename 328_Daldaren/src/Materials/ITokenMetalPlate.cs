using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Token Nail Plate Material properties
	/// </summary>
	public interface ITokenMetalPlate : ITokenMaterial
	{
		/// <summary>
		/// The Metal Plate Type
		/// </summary>
		string PlateType {get;
			// Unlike IMetalPlate and IInventoryMetalPlate, the token form lets PlateType be set,
			// since token records are filled from imported data.
			set;}
	}
}
