namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// How the size of a scab or gusset repair is determined; 0, the repair defaults' choice, is
	/// computed.
	/// </summary>
	public enum RepairSize
	{
		ComputeSize = 0,
		UserDefined = 1,
		FixedLength,
		GrainCut,
		ReInspection
	}
}
