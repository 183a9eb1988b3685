using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using LormeNix.Management.Projects.EntityFramework.Models.Actions;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Actions
{
    /// <summary>
    /// A repository class for performing data operations against transactions database.
    /// </summary>
    public sealed class ActionsRepository : IActionsRepository
    {
        private readonly ActionsDataContext _dataContext;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionsRepository"/> class.
        /// </summary>
        /// <param name="dataContext">The data context.</param>
        public ActionsRepository(ActionsDataContext dataContext)
        {
            _dataContext = dataContext;
        }

        /// <summary>
        /// Gets all projects.
        /// </summary>
        /// <returns>An enumerable collection of projects.</returns>
        public IEnumerable<ProjectActionsModel> GetProjects()
        {
            // The whole table is loaded into memory, with no filter or paging.
            return _dataContext.Projects.ToList();
        }
        /// <summary>
        /// Gets transactions for a given project.
        /// </summary>
        /// <returns>An enumerable collection of the results.</returns>
        public IEnumerable<TransactionActionsModel> GetTransactionsByProjects_Id(long projects_id)
        {
            // The list is materialized before it is returned, so later enumeration does not query
            // again. An empty list means the project has no transactions.
            return _dataContext.Transactions.Where(t => t.Projects_Id == projects_id).ToList();
        }
        /// <summary>
        /// Gets structures for a given transaction.
        /// </summary>
        /// <returns>An enumerable collection of the results.</returns>
        public IEnumerable<StructureActionsModel> GetStructuresByTransactions_Id(long transactions_id)
        {
            return _dataContext.Structures.Where(s => s.Transactions_Id == transactions_id).ToList();
        }

        /// <summary>
        /// Gets the structure from groups.
        /// </summary>
        /// <param name="groups_id">The groups_id.</param>
        /// <returns>The Structure.</returns>
        public StructureActionsModel GetStructureFromGroups_Id(long groups_id)
        {
            // First throws when no structure group has this id, instead of returning null.
            return _dataContext.StructureGroups
                .Include(sg => sg.Structure)
                .Where(sg => sg.StructureGroups_Id == groups_id)
                .Select(sg => sg.Structure)
                .First();
        }
        /// <summary>
        /// Gets the structure from items.
        /// </summary>
        /// <param name="items_id">The items_id.</param>
        /// <returns>The Structure.</returns>
        public StructureActionsModel GetStructureFromItems_Id(long items_id)
        {
            // First throws when no item has this id.
            return _dataContext.Items
                .Include(i => i.Structure)
                .Where(i => i.Items_Id == items_id)
                .Select(i => i.Structure)
                .First();
        }
        /// <summary>
        /// Gets the structure from sets.
        /// </summary>
        /// <param name="sets_id">The sets_id.</param>
        /// <returns>The Structure.</returns>
        public StructureActionsModel GetStructureFromSets_Id(long sets_id)
        {
            // First throws when no set has this id.
            return _dataContext.Sets
                .Include(s => s.Structure)
                .Where(s => s.Sets_Id == sets_id)
                .Select(s => s.Structure)
                .First();
        }

        /// <summary>
        /// Gets the structures from transaction groups.
        /// </summary>
        /// <param name="transactionGroups_id">The transaction Groups_id.</param>
        /// <returns>An IEnumerable of Structures.</returns>
        public IEnumerable<StructureActionsModel> GetStructuresByTransactionGroups_Id(long transactionGroups_id)
        {
            // This returns the structures collection of a single transaction group. It throws when
            // no group matches. If the group exists but has no structures, the collection is
            // empty.
            return _dataContext.TransactionGroups
                .ThenInclude(tg => tg.Transaction, tg => tg.Transaction.Structures)
                .Where(tg => tg.TransactionGroups_Id == transactionGroups_id)
                .Select(tg => tg.Transaction.Structures)
                .First();
        }

        /// <summary>
        /// Gets the transaction from MultiQuote Groups_id.
        /// </summary>
        /// <param name="multiQuotes_id">The MultiQuote Groups_id.</param>
        /// <returns>A Transaction.</returns>
        public IEnumerable<TransactionActionsModel> GetTransactionsByMultiQuoteId(long multiQuotes_id)
        {
            // SelectMany flattens the join table, so an unknown id returns an empty list rather
            // than throwing.
            return _dataContext.MultiQuotes.Include(multiQuote => multiQuote.Transactions)
                .Where(multiQuote => multiQuote.MultiQuote_Id == multiQuotes_id)
                .SelectMany(multiQuote => multiQuote.Transactions).ToList();
        }

        /// <summary>
        /// Gets the transaction from structure Groups_id.
        /// </summary>
        /// <param name="structureGroups_id">The structure multi Groups_id.</param>
        /// <returns>A Transaction.</returns>
        public TransactionActionsModel GetTransactionFromStructureGroups_Id(long structureGroups_id)
        {
            // This takes two round trips: one to find the structure and one to find its
            // transaction. Each step throws if nothing is found.
            var structureModel = GetStructureFromGroups_Id(structureGroups_id);
            return _dataContext.Transactions.Where(t => t.Transactions_Id == structureModel.Transactions_Id)
                .First();
        }
        /// <summary>
        /// Gets the transaction from items Groups_id.
        /// </summary>
        /// <param name="items_id">The items Groups_id.</param>
        /// <returns>A Transaction.</returns>
        public TransactionActionsModel GetTransactionFromItems_Id(long items_id)
        {
            // Takes two queries, and either step throws when no match is found.
            var structureModel = GetStructureFromItems_Id(items_id);
            return _dataContext.Transactions.Where(t => t.Transactions_Id == structureModel.Transactions_Id)
                .First();
        }
        /// <summary>
        /// Gets the transaction from sets Groups_id.
        /// </summary>
        /// <param name="sets_id">The sets Groups_id.</param>
        /// <returns>A Transaction.</returns>
        public TransactionActionsModel GetTransactionFromSets_Id(long sets_id)
        {
            // Takes two queries, and either step throws when no match is found.
            var structureModel = GetStructureFromSets_Id(sets_id);
            return _dataContext.Transactions.Where(t => t.Transactions_Id == structureModel.Transactions_Id)
                .First();
        }
        /// <summary>
        /// Gets the transaction from structures Groups_id.
        /// </summary>
        /// <param name="structures_id">The structures Groups_id.</param>
        /// <returns>A Transaction.</returns>
        public TransactionActionsModel GetTransactionFromStructures_Id(long structures_id)
        {
            // This finds the transaction through its structures collection in a single query, and
            // throws when no transaction contains the structure.
            return _dataContext.Transactions.Where(t => t.Structures.Any(s => s.Structures_Id == structures_id))
                .First();
        }

        /// <summary>
        /// Gets the transaction from transaction groups Groups_id.
        /// </summary>
        /// <param name="transactionGroups_id">The transaction Groups_id.</param>
        /// <returns>The transaction.</returns>
        public TransactionActionsModel GetTransactionFromTransactionGroups_Id(long transactionGroups_id)
        {
            // First throws when no transaction group has this id.
            return _dataContext.TransactionGroups
                .Include(tg => tg.Transaction)
                .Where(tg => tg.TransactionGroups_Id == transactionGroups_id)
                .Select(tg => tg.Transaction)
                .First();
        }
    }
}
