namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// An entity that can be sealed: a project, an order transaction or a structure.
    /// </summary>
    public interface ISealable
    {
    }
}
