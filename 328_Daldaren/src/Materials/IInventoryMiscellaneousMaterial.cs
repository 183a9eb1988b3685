using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Interface to public Inventory Miscellaneous Material properties
	/// </summary>
	public interface IInventoryMiscellaneousMaterial : IInventoryMaterial
	{
		/// <summary>
		/// (Renamed) the Component (Product) Class 
		/// </summary>
		IProductClass ProductClass {get; set;}
		/// <summary>
		/// (Renamed) The Component (Product) Data -- describe the product in terms of its ProductClass 
		/// </summary>
		IProductData ProductData {get; set;}
		/// <summary>
		/// The miscellaneous material Product Type
		/// </summary>
		string ProductType {get;}
	}
}
