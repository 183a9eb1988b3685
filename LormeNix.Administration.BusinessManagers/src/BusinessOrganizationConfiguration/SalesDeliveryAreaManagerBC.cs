using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The manager controller of sales delivery areas.
    /// </summary>
    public class SalesDeliveryAreaManagerBC : RootEntityManagerBC<SalesDeliveryArea, SalesDeliveryAreaManagerBC>, ISalesDeliveryAreaManagerBC
    {
        protected override bool Realize(SalesDeliveryArea entity)
        {
            return true;
        }

        /// <summary>
        /// The block's areas that serve sales (sales areas and areas of both kinds).
        /// </summary>
        public IEnumerable<SalesDeliveryArea> GetSalesAreaByBlock(IConfigurationBlock block)
        {
            return GetAreas(block).Where(area => area.IsSalesArea || area.IsBothArea).ToList();
        }

        /// <summary>
        /// The block's areas that serve deliveries (delivery areas and areas of both kinds).
        /// </summary>
        public IEnumerable<SalesDeliveryArea> GetDeliveryAreasByConfigurationBlock(IConfigurationBlock block)
        {
            return GetAreas(block).Where(area => area.IsDeliveryArea || area.IsBothArea).ToList();
        }

        /// <summary>
        /// The areas of the organization's sales delivery area block, of every kind; none where it has no block.
        /// </summary>
        public IList<SalesDeliveryArea> GetSalesDeliveryAreasByOrganization(IOrganization organization)
        {
            return GetAreas(ConfigurationBlockManagerBC.GetInOrganizationByType<SalesDeliveryAreaConfigurationBlockElement>(organization)).ToList();
        }

        /// <summary>
        /// The areas the employee is a salesperson of.
        /// </summary>
        public EntityCollection<SalesDeliveryArea> GetSaleDeliveryAreasByEmployee(BaseEntity employee)
        {
            return new EntityCollection<SalesDeliveryArea>(GetAllItems(typeof(Employee), employee.Id).Cast<SalesDeliveryArea>().ToList());
        }

        /// <summary>
        /// The organization's sales delivery area block; null where it has none.
        /// </summary>
        public ConfigurationBlock GetSalesDeliveryAreaBlock(IOrganization organization)
        {
            return ConfigurationBlockManagerBC.GetInOrganizationByType<SalesDeliveryAreaConfigurationBlockElement>(organization);
        }

        private IEnumerable<SalesDeliveryArea> GetAreas(IConfigurationBlock block)
        {
            return block == null ? Enumerable.Empty<SalesDeliveryArea>() : GetAllItems(typeof(ConfigurationBlock), block.Id).Cast<SalesDeliveryArea>();
        }
    }
}
