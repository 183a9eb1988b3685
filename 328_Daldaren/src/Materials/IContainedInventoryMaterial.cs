namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IContainedInventoryMaterial.
	/// </summary>
	internal interface IContainedInventoryMaterial
	{
		/// <summary>
		/// Get and set the InventoryMaterial wrapped by the implementing object.
		/// </summary>
		InventoryMaterial GetContainedInventoryMaterial();
		void SetContainedInventoryMaterial( InventoryMaterial inventoryMat );

	}
}
