using LormeNix.Defaults;

namespace LormeNix.TrussBase
{
	/// <summary>
	/// A truss's defaults: the general defaults and the truss's basics.
	/// </summary>
	public interface ITrussDefaults : IGeneralDefaults
	{
		IBasics Basics { get; }

		/// <summary>
		/// The truss's vibration options and their strongbacks (part 324's strongback input).
		/// </summary>
		LormeNix.Defaults.Interfaces.Desinfo.IVibrationOptions VibrationOptions { get; }
	}
}
