namespace LormeNix.Pieces
{
	/// <summary>
	/// A hinge detail of a truss, as the truss's pieces hand it on.
	/// </summary>
	public interface IHingeDetailInfo
	{
	}
}
