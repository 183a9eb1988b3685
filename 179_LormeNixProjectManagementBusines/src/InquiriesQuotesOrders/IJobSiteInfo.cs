/*
 * Job site information holding only an optional sales delivery area id.
 */
using System;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    public interface IJobSiteInfo
    {
        Guid? SalesDeliveryAreaId { get; set; }
    }
}
