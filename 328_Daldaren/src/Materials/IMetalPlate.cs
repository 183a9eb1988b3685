using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public read-only interface for a Metal Plate Material
	/// </summary>
	public interface IMetalPlate : IMaterial
	{
		/// <summary>
		/// The Metal Plate Type
		/// </summary>
		string PlateType {get;}
	}
}
