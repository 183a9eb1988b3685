using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
	/// <summary>
	/// Represents a provider capable of providing <see cref="MomentFrameProperties"/> for a given <see cref="IMomentFrame"/>.
	/// </summary>
	[SupportsDesignStandards(DesignStandard.UnitedStates, DesignStandard.Canada)]
	public sealed class MomentFramePropertiesProvider
		: GenericPropertiesProvider<IMomentFrameProperties, MomentFrameProperties, IMomentFrame>,
		IMomentFramePropertiesProvider
	{
	}
}
