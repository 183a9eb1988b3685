namespace LormeNix.FabricatedItems.Interfaces
{
	/// <summary>
	/// A notch cut into a member: the face it is on and its offset.
	/// </summary>
	public interface INotchDamage : IMemberDamage
	{
		DamageFace NotchFace { get; }

		float NotchOffset { get; }
	}
}
