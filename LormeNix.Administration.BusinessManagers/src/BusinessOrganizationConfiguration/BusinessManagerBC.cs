using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The manager controller of businesses.
    /// </summary>
    public class BusinessManagerBC : RootEntityManagerBC<Business, BusinessManagerBC>
    {
        /// <summary>
        /// Every business, read from the database.
        /// </summary>
        public List<Business> GetAllBusinesses()
        {
            return GetAllItems().Cast<Business>().ToList();
        }

        protected override bool Realize(Business entity)
        {
            return true;
        }
    }
}
