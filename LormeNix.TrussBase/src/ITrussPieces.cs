namespace LormeNix.TrussBase
{
	/// <summary>
	/// The pieces a truss is built of.
	/// </summary>
	public interface ITrussPieces
	{
		/// <summary>
		/// Gets the truss's members.
		/// </summary>
		IMemberPieces Members { get; }
	}
}
