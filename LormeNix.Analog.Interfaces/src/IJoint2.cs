namespace LormeNix.Analogs
{
	/// <summary>
	/// A joint of a truss's analog: where its chords and panels meet.
	/// </summary>
	public interface IJoint2
	{
	}
}
