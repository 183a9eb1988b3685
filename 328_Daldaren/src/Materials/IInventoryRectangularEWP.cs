using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Inventory Engineered Wood Products
	/// </summary>
	public interface IInventoryRectangularEWP : IInventoryEWP, IInventoryMaterial
	{
		/// <summary>
		/// How is the product used in LormeNix Software - when defined as a Truss EWP Type
		/// </summary>
		GenericEWPType MaterialTypeAltEWP { get; }
		/// <summary>
		/// The EWP product series name
		/// </summary>
		string Series { get; set; }
	}
}
