/*
 * Marks a fastener properties provider for the United States and Canada design standards; all of
 * its behavior comes from the generic base class, closed over the fastener types.
 */
using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
	[SupportsDesignStandards(DesignStandard.UnitedStates, DesignStandard.Canada)]
	public class FastenerPropertiesProvider : GenericPropertiesProvider<IFastenerProperties, FastenerProperties, IFastener>, IFastenerPropertiesProvider
	{
		#region ctors

		public FastenerPropertiesProvider()
		{
		}

		#endregion
	}
}
