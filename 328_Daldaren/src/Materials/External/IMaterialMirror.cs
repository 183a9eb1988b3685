namespace Daldaren.Materials.External
{
	///<summary>
	/// Mirror Materials and or Lists. Allows for symmetry including specific project tokens during sync.
	///</summary>
	public interface IMaterialMirror
		{
		/// <summary>
		/// getAll selects whether every entry is returned rather than a subset.
		/// </summary>
		IInventoryMaterialCollection GetMaterials(bool getAll);
		IInventoryConsiderListCollection GetConsiderLists(bool getAll);
		}
}
