/*
 * Declares lookups that take the long database key of one record and return related projects,
 * transactions or structures as action models. Collection results come from a project, a
 * transaction, a transaction group or a multi-quote key. Single-model results map one key of
 * another record type to exactly one structure or transaction.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Actions
{
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.Models.Actions;

	public interface IActionsRepository
	{
		/// <summary>
		/// This is the only method here with no key parameter, so it is the one starting point that
		/// needs no id from elsewhere.
		/// </summary>
		IEnumerable<ProjectActionsModel> GetProjects();

		IEnumerable<TransactionActionsModel> GetTransactionsByProjects_Id(long projects_id);

		IEnumerable<StructureActionsModel> GetStructuresByTransactions_Id(long transactions_id);

		StructureActionsModel GetStructureFromGroups_Id(long groups_id);

		StructureActionsModel GetStructureFromItems_Id(long items_id);

		StructureActionsModel GetStructureFromSets_Id(long sets_id);

		IEnumerable<StructureActionsModel> GetStructuresByTransactionGroups_Id(long transactionGroups_id);

		/// <summary>
		/// Keyed by a multi-quote id rather than a project id, yet it still returns a collection of
		/// transactions.
		/// </summary>
		IEnumerable<TransactionActionsModel> GetTransactionsByMultiQuoteId(long multiQuotes_id);

		TransactionActionsModel GetTransactionFromStructureGroups_Id(long structureGroups_id);

		TransactionActionsModel GetTransactionFromItems_Id(long items_id);

		TransactionActionsModel GetTransactionFromSets_Id(long sets_id);

		TransactionActionsModel GetTransactionFromStructures_Id(long structures_id);

		TransactionActionsModel GetTransactionFromTransactionGroups_Id(long transactionGroups_id);
	}
}
