using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// A contact assigned to an order transaction or a structure.
    /// </summary>
    [Serializable]
    public class AssignedContact : BaseEntity
    {
    }
}
