namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A cut that thins a member on one side.
	/// </summary>
	public interface IThinningCut
	{
	}
}
