namespace LormeNix.TrussBase
{
	/// <summary>
	/// The production information of a truss for a quantity, as a truss helper gives it.
	/// </summary>
	public interface IProductionInformation
	{
		// Read by the North American truss helper (part 189): the pitch break setups of each chord.
		int NumberOfTopPitchBreakSetup { get; }

		int NumberOfBottomPitchBreakSetup { get; }
	}
}
