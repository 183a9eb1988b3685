namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// Audit settings of a project node: the copy and delete operations of its base, as the job
    /// creator (part 182) and the grid gadgets (part 144) audit them; the owner type is set by the
    /// caller, as for <see cref="OrderTransactionWrapper"/>.
    /// </summary>
    public class ProjectWrapper : LormeNix.ProjectManagement.BusinessEntities.Shared.CopyOperationWrapper
    {
    }
}
