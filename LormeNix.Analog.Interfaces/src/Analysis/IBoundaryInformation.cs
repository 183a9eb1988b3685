namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// The conditions that hold a member end in the three directions of the analysis.
	/// </summary>
	public interface IBoundaryInformation
	{
		BoundaryCondition BoundaryConditionX { get; }
		BoundaryCondition BoundaryConditionY { get; }
		BoundaryCondition BoundaryConditionZ { get; }
	}
}
