/*
 * A join row linking one order transaction to another through a composite key of both transaction
 * ids, with a boolean link kind.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Navigation
{
	[Table("BusinessMgmt.LinkedTransactions")]
	public sealed class LinkedTransactionsModel
	{
		#region Properties

		/// <summary>
		/// Both ids carry [Key], and the Order values put Transactions_Id first and
		/// LinkedTransactions_Id second in the composite key.
		/// </summary>
		[Column("LinkedTransactions_Id", Order = 1)]
		[Key]
		[ForeignKey(nameof(LinkedOrderTransaction))]
		public long LinkedTransactionsDatabaseId { get; set; }

		[Column("Transactions_Id", Order = 0)]
		[Key]
		[ForeignKey(nameof(OrderTransaction))]
		public long TransactionsDatabaseId { get; set; }

		[Column("LinkType")]
		public bool LinkType { get; set; }

		public OrderTransactionModel LinkedOrderTransaction { get; set; }

		public OrderTransactionModel OrderTransaction { get; set; }

		#endregion
	}
}
