/*
 * Declares status reads: the full status list and one status id per order transaction.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Statuses
{
	using System;
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.Models.Transactions;

	public interface IStatusRepository
	{
		IEnumerable<StatusModel> GetAllStatuses();

		/// <summary>
		/// Returns a nullable Guid, so callers must handle a transaction that yields no status id.
		/// </summary>
		Guid? GetStatusIdFromOrderTransactionDatabaseId(long orderTransactionDatabaseId);
	}
}
