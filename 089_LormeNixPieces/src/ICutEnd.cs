namespace LormeNix.Pieces
{
	/// <summary>
	/// The cut at one end of a wood member (part 280's end cut and turbo web).
	/// </summary>
	public interface ICutEnd
	{
	}
}
