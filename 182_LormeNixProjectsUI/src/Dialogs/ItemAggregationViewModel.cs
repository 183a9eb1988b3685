using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Projects.UI.Services;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// The aggregation dialog's view model: the individual items of the structure or set that can
    /// be aggregated (those no group holds), and the aggregation of them into aggregate sets under
    /// it, through the consolidation service.
    /// </summary>
    public class ItemAggregationViewModel
    {
        private readonly IConsolidationService _consolidationService;
        private readonly OrderTransaction _orderTransaction;
        private readonly BaseEntity _parentEntity;

        public ItemAggregationViewModel(Guid shellId, OrderTransaction orderTransaction, BaseEntity parentEntity, IConsolidationService consolidationService)
        {
            ShellId = shellId;
            _orderTransaction = orderTransaction ?? throw new ArgumentNullException(nameof(orderTransaction));
            _parentEntity = parentEntity ?? throw new ArgumentNullException(nameof(parentEntity));
            _consolidationService = consolidationService ?? throw new ArgumentNullException(nameof(consolidationService));
            AvailableItems = _consolidationService.GetAvailableItemsForAggregation(orderTransaction, parentEntity, out Structure structure, false).ToList();
            Title = (parentEntity as Structure)?.Reference ?? (parentEntity as Set)?.Name ?? structure?.Reference;
        }

        public Guid ShellId { get; }

        public string Title { get; }

        /// <summary>
        /// The audit record the aggregation is made under (the caller's).
        /// </summary>
        public HistoryRecord HistoryRecord { get; set; }

        public IReadOnlyList<IndividualItem> AvailableItems { get; }

        public bool CanAggregate => AvailableItems.Any();

        /// <summary>
        /// Aggregates the available items into aggregate sets under the structure or set and saves
        /// the transaction.
        /// </summary>
        public void Aggregate()
        {
            _consolidationService.AggregateToEntity(_parentEntity, _orderTransaction, false);
        }
    }
}
