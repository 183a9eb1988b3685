namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// Where a gusset is placed on the truss.
	/// </summary>
	public enum GussetPlacementEnum
	{
		INTERIOR_TRUSS_FACE
	}
}
