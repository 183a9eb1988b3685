/*
 * Factory for infrastructure data access classes, relying entirely on BaseDACFactory.
 */
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Infrastructure.DataAccess
{
    public class InfrastructureDACFactory : BaseDACFactory
    {
    }
}
