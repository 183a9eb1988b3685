namespace LormeNix.Pieces
{
	/// <summary>
	/// A turbo web of a member: the web reinforcement that a member carries.
	/// </summary>
	public interface ITurboWeb
	{
	}
}
