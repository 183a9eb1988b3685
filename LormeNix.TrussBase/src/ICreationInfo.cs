namespace LormeNix.TrussBase
{
	/// <summary>
	/// When and by which program a truss was first made.
	/// </summary>
	public interface ICreationInfo
	{
	}
}
