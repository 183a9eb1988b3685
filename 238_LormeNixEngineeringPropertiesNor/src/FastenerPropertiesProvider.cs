using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
	/// <summary>
	/// Declares support for both ASD and LRFD; all behaviour comes from the generic provider base.
	/// </summary>
	[SupportsDesignStandards(DesignStandard.ASD, DesignStandard.LRFD)]
	public class FastenerPropertiesProvider : GenericPropertiesProvider<IFastenerProperties, FastenerProperties, IFastener>, IFastenerPropertiesProvider
	{
		#region ctors

		public FastenerPropertiesProvider()
		{
		}

		#endregion
	}
}
