namespace Daldaren.Materials
{
	/// <summary>
	/// Provides a persistable material product
	/// </summary>
	public interface IMaterialProduct : Daldaren.Interfaces.IPersist, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// Provides product-related public properties of a material;  for example, sheet thickness, joist seat length.
		/// </summary>
		IInventoryMaterial Material {get;}
	}
}
