namespace Daldaren.Materials
{
	/// <summary>
	/// The public interface definition of product data details as related to an inventory material
	/// </summary>
	public interface IProductData
	{
		/// <summary>
		/// Retrieve PropertyType Value for respective property type
		/// </summary>
		object this[IPropertyType propertyType]{get;}
	}
}
