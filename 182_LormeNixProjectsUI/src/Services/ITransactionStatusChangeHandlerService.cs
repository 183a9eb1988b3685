/*
 * Declares three HandleStatusChange overloads. One handles many transactions. One handles a single
 * transaction and returns a bool, with showDialog defaulting to true. One identifies the
 * transaction by Guid and database id.
 */
using System;
using System.Collections.Generic;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Services
{
	public interface ITransactionStatusChangeHandlerService
	{
		void HandleStatusChange(Project project, IEnumerable<OrderTransaction> orderTransactions, Guid transactionStatusId, Guid shellId);
		bool HandleStatusChange(Project project, OrderTransaction orderTransaction, Guid transactionStatusId, Guid shellId, bool showDialog = true);
		void HandleStatusChange(Guid orderTransactionId, long orderTransactionDatabaseId, Guid transactionStatusId, Guid shellId);
	}
}
