namespace LormeNix.FabricatedItems.Interfaces
{
	/// <summary>
	/// A damage record of a connector plate.
	/// </summary>
	public interface IPlateDamage
	{
	}
}
