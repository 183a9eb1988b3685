namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// 
    /// Required when the Source Item contains the Aggregate information.
    /// 
    public interface IAggregateItem
    {
        /// <summary>
        /// Both null when the item is not part of an aggregate.
        /// </summary>
        long? AggregateSetDbId { get; }
        System.Guid? AggregateSetId { get; }
    }
}
