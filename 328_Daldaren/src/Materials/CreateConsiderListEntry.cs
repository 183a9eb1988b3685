namespace Daldaren.Materials
{
	/// <summary>
	/// This delegate allows us to customize the type of entry we create for the
	/// ConsiderList when we add a new IInventoryMaterial.
	/// </summary>
	public delegate T CreateConsiderListEntry<T>(IMaterial material, bool rotated, int ply, float spacing);
}
