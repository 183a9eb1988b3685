using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.EngineeringProperties.DataAccess
{
    /// <summary>
    /// Implements the EngineeringPropertiesDACFactory class.
    /// </summary>
	public class EngineeringPropertiesDACFactory : BaseDACFactory
	{
    }
}
