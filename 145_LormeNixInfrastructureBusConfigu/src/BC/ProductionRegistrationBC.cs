using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.Entity;

namespace LormeNix.Infrastructure.BusConfiguration.DataAccess.BC
{
    /// <summary>
    /// All behaviour comes from RootEntityBC.
    /// </summary>
    public sealed class ProductionRegistrationBC : RootEntityBC<ProductionRegistration>
    {
    }
}
