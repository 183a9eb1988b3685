using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BC;

namespace LormeNix.EngineeringProperties.BusinessLogic
{
	/// <summary>
    /// Implements the EngineeringPropertiesNonEntityBCFactory class.
    /// </summary>
	public class EngineeringPropertiesNonEntityBCFactory : NonEntityBCFactoryBase
	{
	}
}
