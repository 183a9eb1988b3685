namespace LormeNix.TrussBase
{
	/// <summary>
	/// The optional default settings that a truss's defaults may give; part 168's defaults hand on theirs.
	/// </summary>
	public abstract class OptionalDefaults
	{
	}
}
