using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// An orientation that an order transaction defines for its structures.
    /// </summary>
    [Serializable]
    public class OrientationDefinition : BaseEntity
    {
    }
}
