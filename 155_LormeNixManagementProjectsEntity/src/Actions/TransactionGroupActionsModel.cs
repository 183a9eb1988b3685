namespace LormeNix.Management.Projects.EntityFramework.Models.Actions
{
    /// <summary>
    /// Used to store XML BLOB data for Transaction Group Item from Actions (TST & ECS) with a direct reference
    /// and a registered type with with automapper. (Not to be used outside of this case)
    /// </summary>
    public sealed class TransactionGroupActionsModel
    {
        /// <summary>
        /// Database ID for Transaction Group
        /// </summary>
        public long TransactionGroups_Id { get; set; }

        /// <summary>
        /// Transaction in which the Transaction Group belongs
        /// </summary>
        public long Transactions_Id { get; set; }

        /// <summary>
        /// Navigation to the transaction given by Transactions_Id for this transaction group.
        /// </summary>
        public TransactionActionsModel Transaction { get; set; }
    }
}
