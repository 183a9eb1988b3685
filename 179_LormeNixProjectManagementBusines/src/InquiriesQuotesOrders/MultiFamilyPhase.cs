using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// A phase of a multi-family project.
    /// </summary>
    [Serializable]
    public class MultiFamilyPhase : BaseEntity
    {
    }
}
