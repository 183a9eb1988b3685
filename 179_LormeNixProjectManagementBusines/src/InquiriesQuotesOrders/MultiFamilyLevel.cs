using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// A level of a multi-family project.
    /// </summary>
    [Serializable]
    public class MultiFamilyLevel : BaseEntity
    {
    }
}
