namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// The result at a joint for one load case: its deflections, rotation and reactions.
	/// </summary>
	public interface IJntForce
	{
		float DeflectionX { get; }
		float DeflectionY { get; }
		float RotationZ { get; }
		float ReactionX { get; }
		float ReactionY { get; }
		float ReactionZ { get; }
	}
}
