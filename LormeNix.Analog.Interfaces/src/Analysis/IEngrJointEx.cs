namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// An analysis joint with the extended results (no member of it is called yet).
	/// </summary>
	public interface IEngrJointEx : IEngrJoint
	{
	}
}
