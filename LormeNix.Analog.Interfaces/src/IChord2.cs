namespace LormeNix.Analogs
{
	/// <summary>
	/// A chord of a truss's analog: the line of panels along a top or bottom chord.
	/// </summary>
	public interface IChord2
	{
	}
}
