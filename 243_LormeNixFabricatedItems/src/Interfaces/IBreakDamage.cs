namespace LormeNix.FabricatedItems.Interfaces
{
	/// <summary>
	/// A break at a point of a member.
	/// </summary>
	public interface IBreakDamage : IMemberDamage
	{
	}
}
