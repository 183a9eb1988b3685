namespace LormeNix.Pieces
{
	/// <summary>
	/// A dado cut in a chord: the truss design engine's add, edit and delete commands take and return it.
	/// </summary>
	public interface IDadoCut
	{
	}
}
