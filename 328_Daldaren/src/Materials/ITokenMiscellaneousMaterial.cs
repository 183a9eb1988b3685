namespace Daldaren.Materials
{
	/// <summary>
	/// View of Token Miscellaneous Material
	/// </summary>
	public interface ITokenMiscellaneousMaterial : ITokenMaterial
	{
		/// <summary>
		/// (Renamed) the Component (Product) Class 
		/// </summary>
		IProductClass ProductClass {get; set;}
		/// <summary>
		/// (Renamed) The Component (Product) Data -- describe the product in terms of its ProductClass 
		/// </summary>
		IProductData ProductData {get; set;}
	}
}
