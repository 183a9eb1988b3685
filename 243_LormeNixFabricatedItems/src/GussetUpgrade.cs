namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// An upgrade a gusset repair may try, in the order of a gusset's upgrade priority; stored as
	/// the codes of the gusset repair choices (1, 2, 3).
	/// </summary>
	public enum GussetUpgrade
	{
		ChangeGrainDirection = 1,
		IncrementMaterial = 2,
		DoubleLayer = 3
	}
}
