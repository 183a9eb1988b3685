namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// The deflection at a joint for one load case.
	/// </summary>
	public interface IJntDeflection
	{
		float DeflectionX { get; }
		float DeflectionY { get; }
		float RotationZ { get; }
	}
}
