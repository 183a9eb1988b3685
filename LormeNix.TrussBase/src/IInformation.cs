namespace LormeNix.TrussBase
{
	/// <summary>
	/// The information of a truss (part 168's truss information), as a truss helper gives it.
	/// </summary>
	public interface IInformation
	{
	}
}
