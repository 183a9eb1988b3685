using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.Integration;
using Prism.Events;
using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Automatic grouping of items using sort scheme data.
    /// </summary>
    public interface IAutoGroupService
    {
        /// <summary>
        /// Groups the items of the selected entity within the order transaction using the given sort scheme data.
        /// </summary>
        /// <param name="sortSchemeData">Container class for application data required to generate sorted item sets.</param>
        void AutoGroup(SortSchemeData sortSchemeData, BaseEntity selectedEntity, OrderTransaction currentOrderTransactionClone, Facility facility, IEventAggregator eventAggregator, Guid shellId);
    }
}
