using System.Collections.Generic;

namespace LormeNix.Management.Projects.EntityFramework.Models.Actions
{
    /// <summary>
    /// Used to store XML BLOB data for MultiQuote from Actions (TST & ECS) with a direct reference
    /// and a registered type with with automapper. (Not to be used outside of this case)
    /// </summary>
    public class MultiQuoteActionsModel
    {
        /// <summary>
        /// Database ID for MultiQuote
        /// </summary>
        public long MultiQuote_Id { get; set; }

        /// <summary>
        /// Related Transaction By reference
        /// </summary>
        public ICollection<TransactionActionsModel> Transactions { get; set; } = new HashSet<TransactionActionsModel>();
    }
}
