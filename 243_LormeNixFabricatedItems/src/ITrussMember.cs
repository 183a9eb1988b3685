namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A member of a truss (a bearing snaps to one).
	/// </summary>
	public interface ITrussMember
	{
	}
}
