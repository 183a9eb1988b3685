namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A bevel with the member region it cuts (part 280's bevel).
	/// </summary>
	public interface IBevelEx
	{
	}
}
