using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.Entity;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.Interfaces;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.Validation;

namespace LormeNix.Infrastructure.BusConfiguration.DataAccess.ManagerBC
{
    public sealed class ProductionRegistrationManagerBC : RootEntityManagerBC<ProductionRegistration, ProductionRegistrationManagerBC>, IProductionRegistrationManagerBC
    {
        /// <summary>
        /// Lookup is by database id only; the empty GUID stands in for the unused id argument.
        /// </summary>
        public ProductionRegistration Get(long databaseId)
        {
            return Get(System.Guid.Empty, databaseId);
        }

        public IEnumerable<ProductionRegistration> GetAll()
        {
            return GetAllItems().Cast<ProductionRegistration>();
        }

        /// <summary>
        /// Every registration counts as realized, with no check on its fields.
        /// </summary>
        protected override bool Realize(ProductionRegistration entity)
        {
            return true;
        }

        #region IProductionRegistrationManagerBC

        /// <summary>
        /// Explicit implementation exposes the base Insert through the interface, which returns a
        /// List rather than an IList.
        /// </summary>
        List<BrokenRule> IProductionRegistrationManagerBC.Insert(ProductionRegistration productionRegistration)
        {
            return Insert(productionRegistration);
        }
        #endregion
    }
}
