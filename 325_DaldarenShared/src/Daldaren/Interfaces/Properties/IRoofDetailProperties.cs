using LormeNix.Defaults;

namespace Daldaren.Interfaces.Properties
{
	/// <summary>
	/// Roof detail settings (heel, overhang end) that follow the roof plane's overhang kind,
	/// vertical offset and heel reduction.
	/// </summary>
	public interface IRoofDetailProperties
	{
		void UpdateRoofDetailProperties(OverhangTypes overhangType, float verticalOffset, HeelReductionMethod heelType);
	}
}
