using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Fusion.Model
{
    /// <summary>
    /// The application model's entity look-ups in the call form the screens use on an entity
    /// (the item overview, part 182, reads its item's order transaction).
    /// </summary>
    public static class EntityExtensions
    {
        /// <summary>
        /// The order transaction the entity belongs to, through the loaded entities (see
        /// <see cref="ApplicationModel.GetOrderTransactionFromChild(BaseEntity)"/>); null when the
        /// chain leaves them.
        /// </summary>
        public static OrderTransaction GetOrderTransactionFromChild(this BaseEntity child)
        {
            return ApplicationModel.GetOrderTransactionFromChild(child);
        }
    }
}
