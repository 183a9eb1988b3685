namespace Daldaren.Materials
{
	/// <summary>
	/// Public read-only interface of the Inventory Nail Plate Material
	/// </summary>
	public interface IInventoryMetalPlate : IInventoryMaterial
	{
		/// <summary>
		/// The Name of the Nail Plate
		/// </summary>
		string PlateType {get;}
	}
}
