using System;
using System.Collections.Generic;

namespace LormeNix.Management.Projects.EntityFramework.Models.Actions
{
    /// <summary>
    /// Used to store XML BLOB data for Transaction from Actions (TST & ECS) with a direct reference
    /// and a registered type with with automapper. (Not to be used outside of this case)
    /// </summary>
    public sealed class TransactionActionsModel
    {
        /// <summary>
        /// The Guid of the transaction created by the program that altered this data
        /// </summary>
        public Guid TransactionsId { get; set; }

        /// <summary>
        /// The Id of this transaction
        /// </summary>
        public long Transactions_Id { get; set; }

        /// <summary>
        /// Transaction Reference
        /// </summary>
        public string Reference { get; set; }

        /// <summary>
        /// Project this Transaction Associates to
        /// </summary>
        public long Projects_Id { get; set; }

        /// <summary>
        /// Related Structure by reference
        /// </summary>
        public ICollection<StructureActionsModel> Structures { get; set; } = new HashSet<StructureActionsModel>();

        /// <summary>
        /// Related MultiQuote(s) by reference
        /// </summary>
        public ICollection<MultiQuoteActionsModel> MultiQuotes { get; set; } = new HashSet<MultiQuoteActionsModel>();
    }
}
