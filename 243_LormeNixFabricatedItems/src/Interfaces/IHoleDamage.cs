namespace LormeNix.FabricatedItems.Interfaces
{
	/// <summary>
	/// A hole in a member.
	/// </summary>
	public interface IHoleDamage : IMemberDamage
	{
	}
}
