namespace LormeNix.Defaults
{
	/// <summary>
	/// A dimension line of a truss.
	/// </summary>
	public interface IDimension
	{
	}
}
