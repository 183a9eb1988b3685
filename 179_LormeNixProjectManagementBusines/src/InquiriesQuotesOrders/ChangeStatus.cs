namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// 
    /// Change status of an object determines whether there's been any changes made to an object.
    public enum ChangeStatus
    {
        NoChange = 0,
        /// <summary>
        /// 1024 sits apart from 0, apparently leaving room for bit flags; keep the value stable.
        /// </summary>
        ChangePricing = 1024
    }
}
