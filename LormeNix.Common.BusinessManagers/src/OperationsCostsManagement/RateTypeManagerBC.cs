using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.ConfigurationBlocks.Elements;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The manager controller of rate types: a rate type is a markup or a discount type by its type
    /// (the markup or discount rate type item) and belongs to an organization's rate type block.
    /// </summary>
    public class RateTypeManagerBC : RootEntityManagerBC<RateType, RateTypeManagerBC>
    {
        protected override bool Realize(RateType entity)
        {
            return true;
        }

        /// <summary>
        /// The rate type with its children loaded.
        /// </summary>
        public RateType GetFullyRealizedRateType(Guid rateTypeId)
        {
            return Get(rateTypeId, true);
        }

        /// <summary>
        /// The markup rate types of the organization's rate type block, by name.
        /// </summary>
        public ListCollectionView GetMarkupRateTypesByOrganization(IOrganization organization)
        {
            return new ListCollectionView(GetRateTypes(organization, ApplicationSelectionListItemType.Markup));
        }

        /// <summary>
        /// The discount rate types of the organization's rate type block, by name.
        /// </summary>
        public ListCollectionView GetDiscountRateTypesByOrganization(IOrganization organization)
        {
            return new ListCollectionView(GetRateTypes(organization, ApplicationSelectionListItemType.Discount));
        }

        private List<RateType> GetRateTypes(IOrganization organization, ApplicationSelectionListItemType rateType)
        {
            var block = ConfigurationBlockManagerBC.GetInOrganizationByType<RateTypeConfigurationBlockElement>(organization);
            var typeItem = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>().GetApplicationSelectionListItem(rateType);
            if (block == null || typeItem == null)
            {
                return new List<RateType>();
            }

            return GetAllItems(typeof(ConfigurationBlock), block.Id).Cast<RateType>().Where(t => t.TypeId == typeItem.Id).OrderBy(t => t.Name).ToList();
        }
    }
}
