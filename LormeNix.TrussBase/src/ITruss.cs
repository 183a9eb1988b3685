namespace LormeNix.TrussBase
{
	/// <summary>
	/// A truss design: what the persistence, framing model and management interfaces hand on of a truss.
	/// </summary>
	public interface ITruss
	{
		/// <summary>
		/// Gets the truss's name (its label in the job).
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Gets the truss's pieces: its members and their outlines.
		/// </summary>
		ITrussPieces Pieces { get; }
	}
}
