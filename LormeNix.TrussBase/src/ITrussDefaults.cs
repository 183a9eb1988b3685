using LormeNix.Defaults;

namespace LormeNix.TrussBase
{
	/// <summary>
	/// A truss's defaults: the general defaults and the truss's basics.
	/// </summary>
	public interface ITrussDefaults : IGeneralDefaults
	{
		IBasics Basics { get; }
	}
}
