using System.Collections.Generic;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.Entity;
using LormeNix.Foundation.Validation;

namespace LormeNix.Infrastructure.BusConfiguration.DataAccess.Interfaces
{
    /// <summary>
    /// Registrations can only be added, read or deleted; there is no update.
    /// </summary>
    public interface IProductionRegistrationManagerBC
    {
        /// <summary>
        /// Provided by the base manager class instead of this class.
        /// </summary>
        List<BrokenRule> Delete(ProductionRegistration productionRegistration);

        ProductionRegistration Get(long databaseId);

        IEnumerable<ProductionRegistration> GetAll();

        List<BrokenRule> Insert(ProductionRegistration productionRegistration);
    }
}
