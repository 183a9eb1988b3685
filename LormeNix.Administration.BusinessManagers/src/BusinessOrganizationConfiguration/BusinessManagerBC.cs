using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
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

        /// <summary>
        /// The business's stored logo (its bytes, or DBNull where it has none), read by the business
        /// controller.
        /// </summary>
        public object GetLogo(Business business)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction(BusinessBC.CustomFunction.GetLogo, typeof(Business), business.Id);
        }

        /// <summary>
        /// Whether no other business has the business's id, asked of the business controller.
        /// </summary>
        public bool IsBusinessIdUnique(Business business)
        {
            return (bool)TransactionManager.DefaultInstance.ExecuteCustomFunction(BusinessBC.CustomFunction.IsBusinessIdUnique, typeof(Business), business);
        }

        protected override bool Realize(Business entity)
        {
            return true;
        }
    }
}
