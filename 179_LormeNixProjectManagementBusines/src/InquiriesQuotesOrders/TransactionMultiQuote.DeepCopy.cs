using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    public partial class TransactionMultiQuote
    {
        /// <summary>
        /// Copies this multi-quote onto the target (a clone of it), deeply, nothing ignored, with
        /// the cache given for the entities the copy shares: the projects shell refreshes its clone
        /// of a locked multi-quote from the cached one.
        /// </summary>
        public void DeepCopy(BaseEntity target, EntityCache cache)
        {
            CopyTo(new CopyToEntityContext(cache, CopyMethod.Deep, CopyIgnoreFields.None), target);
        }
    }
}
