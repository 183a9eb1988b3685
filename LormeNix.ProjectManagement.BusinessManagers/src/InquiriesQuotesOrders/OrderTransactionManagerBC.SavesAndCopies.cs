using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The order transaction manager's saves with history records, its saved copies and its
    /// structure categories (the projects shell, the job creator, the tract screens, part 182).
    /// </summary>
    public partial class OrderTransactionManagerBC
    {
        /// <summary>
        /// Saves the transaction with the history records, then (unless
        /// <paramref name="silentMode"/>) the transaction's tracking points are read again, as
        /// <see cref="Update(OrderTransaction, bool, bool, bool)"/> does.
        /// <paramref name="processedChanges"/> tells whether the save took more than the
        /// transaction's own fields (changes of its structures, items or other children).
        /// </summary>
        public List<BrokenRule> Update(OrderTransaction entity, IEnumerable<HistoryRecord> historyRecords, out bool processedChanges, bool silentMode)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            ChangedEntity[] changes = GetChanges(entity);
            List<BrokenRule> brokenRules = Update(entity, historyRecords ?? Enumerable.Empty<HistoryRecord>());
            processedChanges = brokenRules.Count == 0 && changes.Any(change => change.Entity != null && !ReferenceEquals(change.Entity, entity));
            if (brokenRules.Count > 0 || silentMode)
            {
                return brokenRules;
            }

            ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>().RefreshTrackingPoints(entity);
            return brokenRules;
        }

        /// <summary>
        /// Saves a copy of a transaction (made by the caller from <paramref name="sourceTransaction"/>
        /// with its ids mapped in <paramref name="mappedIds"/>) under the project: it is inserted
        /// there (saved, where it already has a database id). Without
        /// <paramref name="includePricing"/> it keeps none of the source's pricing records, so it is
        /// priced anew. Gives the rules the save broke.
        /// </summary>
        public List<BrokenRule> SaveCopyOfOrderTransaction(OrderTransaction newTransaction, Project project, OrderTransaction sourceTransaction,
            IDictionary<Guid, Guid> mappedIds, bool includePricing = false)
        {
            if (newTransaction == null)
            {
                throw new ArgumentNullException(nameof(newTransaction));
            }

            if (project != null)
            {
                newTransaction.ProjectDbId = project.DatabaseId.GetValueOrDefault(newTransaction.ProjectDbId);
            }

            if (!includePricing)
            {
                newTransaction.GetPricings().Clear();
            }

            return newTransaction.DatabaseId.HasValue ? Update(newTransaction) : Insert(newTransaction);
        }

        /// <summary>
        /// The ids of the structure categories the transaction (by its database id) keeps.
        /// </summary>
        public IEnumerable<Guid> GetStructureCategoryIds(long orderTransactionDbId)
        {
            return new TransactionStructureCategoryDAC().GetStructureCategoryIds(orderTransactionDbId);
        }

        /// <summary>
        /// Makes the categories given the structure categories the transaction keeps.
        /// </summary>
        public void SetStructureCategories(long orderTransactionDbId, List<Guid> structureCategoryIds)
        {
            new TransactionStructureCategoryDAC().SetStructureCategoryIds(orderTransactionDbId, structureCategoryIds ?? new List<Guid>());
        }
    }

    public partial interface IOrderTransactionManagerBC
    {
        List<BrokenRule> Update(OrderTransaction entity, IEnumerable<HistoryRecord> historyRecords, out bool processedChanges, bool silentMode);

        List<BrokenRule> SaveCopyOfOrderTransaction(OrderTransaction newTransaction, Project project, OrderTransaction sourceTransaction,
            IDictionary<Guid, Guid> mappedIds, bool includePricing = false);

        IEnumerable<Guid> GetStructureCategoryIds(long orderTransactionDbId);

        void SetStructureCategories(long orderTransactionDbId, List<Guid> structureCategoryIds);
    }
}
