using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Gadgets;

// The savers of edited result rows that the projects screens' gadget configurator (part 182)
// registers by name for the editable gadgets, one for each kind of business object it lets the
// gadgets edit, and that the management integration's editable API (part 153) resolves with its
// audit manager. Each saves the cells of its object's editable properties (see
// QueryResultsSaveHandlerBase). The costs are not worked out again here: recostRequested asks
// for it, and no caller names the costing scheme or pricing engine a recost takes.
namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The tracking point cells: the point of the row (by its database id) takes the value and is
    /// stored; where another user changed it meanwhile, the value is not set.
    /// </summary>
    public class TrackingPointsQuerySaveHandler : QueryResultsSaveHandlerBase
    {
        public TrackingPointsQuerySaveHandler(AuditManager auditManager)
            : base(auditManager, Metadata.BusinessObjectTrackingPoint, Metadata.FlattenedTrackingPoint)
        {
        }

        protected override string SaveValue(EntityKey key, BusinessPropertyMetadata property, object value, bool silentMode, bool recostRequested)
        {
            var manager = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>();
            manager.GetTrackingPoints(new[] { key.Id }).TryGetValue(key.Id, out TrackingPoint trackingPoint);
            return SetAndSave(trackingPoint, property, value, (tp, historyRecords) => manager.SaveTrackingPoints(new[] { tp })
                ? Enumerable.Empty<LormeNix.Foundation.Validation.BrokenRule>()
                : new[] { new LormeNix.Foundation.Validation.BrokenRule(LormeNix.Fusion.Resources.Resource.TrackingPoint_ValueNotSet) });
        }
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.UserDefinedFields
{
    /// <summary>
    /// The user-defined field cells: the value of the row (by its database id) takes the new
    /// value through the gadget service, with its history record.
    /// </summary>
    public class UserDefinedValueQuerySaveHandler : QueryResultsSaveHandlerBase
    {
        private readonly IUserDefinedValueGadgetService _userDefinedValueGadgetService;

        public UserDefinedValueQuerySaveHandler(IUserDefinedValueGadgetService userDefinedValueGadgetService, AuditManager auditManager)
            : base(auditManager, Metadata.BusinessObjectUserDefinedField)
        {
            _userDefinedValueGadgetService = userDefinedValueGadgetService ?? throw new ArgumentNullException(nameof(userDefinedValueGadgetService));
        }

        protected override string SaveValue(EntityKey key, BusinessPropertyMetadata property, object value, bool silentMode, bool recostRequested)
        {
            UserDefinedValue userDefinedValue = _userDefinedValueGadgetService.GetUserDefinedValue(key.Id);
            if (userDefinedValue == null)
            {
                return LormeNix.Common.Resources.Resource.UserDefinedValueGadget_DeletedMessage;
            }

            var copy = (UserDefinedValue)userDefinedValue.Clone();
            var auditContext = new PropertyAuditContext(copy, nameof(UserDefinedValue.AuditValue));
            _userDefinedValueGadgetService.SetValue(copy, value);
            auditContext.UpdateCurrentValue();
            AuditManager?.ClearHistoryRecords();
            AuditManager?.Auditor.AuditPropertyChanged(auditContext);
            var brokenRules = _userDefinedValueGadgetService.SaveUserDefinedValue(copy, AuditManager?.HistoryRecords.FirstOrDefault());
            AuditManager?.ClearHistoryRecords();
            return brokenRules.Any() ? string.Join(Environment.NewLine, brokenRules.Select(rule => rule.ErrorMessage)) : null;
        }
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The order transaction cells: the transaction of the row is stored with the new value
    /// (silentMode: without refreshing its tracking points afterwards).
    /// </summary>
    public class OrderTransactionQuerySaveHandler : QueryResultsSaveHandlerBase
    {
        public OrderTransactionQuerySaveHandler(AuditManager auditManager)
            : base(auditManager, Metadata.BusinessObjectOrderTransaction)
        {
        }

        protected override string SaveValue(EntityKey key, BusinessPropertyMetadata property, object value, bool silentMode, bool recostRequested)
        {
            var manager = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            return SetAndSave(manager.Get(key.UniqueId, key.Id), property, value,
                (orderTransaction, historyRecords) => manager.Update(orderTransaction, historyRecords, out bool _, silentMode));
        }
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The structure cells: the structure of the row is stored with the new value.
    /// </summary>
    public class StructureQuerySaveHandler : QueryResultsSaveHandlerBase
    {
        public StructureQuerySaveHandler(AuditManager auditManager)
            : base(auditManager, Metadata.BusinessObjectStructure)
        {
        }

        protected override string SaveValue(EntityKey key, BusinessPropertyMetadata property, object value, bool silentMode, bool recostRequested)
        {
            var manager = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            return SetAndSave(manager.Get(key.UniqueId, key.Id), property, value, (structure, historyRecords) => manager.Update(structure, historyRecords));
        }
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    /// <summary>
    /// The cells of one kind of group: the group of the row is stored with the new value.
    /// </summary>
    public abstract class GroupQuerySaveHandler : QueryResultsSaveHandlerBase
    {
        protected GroupQuerySaveHandler(AuditManager auditManager, Guid groupBusinessObjectId)
            : base(auditManager, groupBusinessObjectId)
        {
        }

        protected override string SaveValue(EntityKey key, BusinessPropertyMetadata property, object value, bool silentMode, bool recostRequested)
        {
            var manager = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
            return SetAndSave(manager.Get(key.UniqueId, key.Id), property, value, (group, historyRecords) => manager.Update(group, historyRecords));
        }
    }

    public class DeliveryGroupQuerySaveHandler : GroupQuerySaveHandler
    {
        public DeliveryGroupQuerySaveHandler(AuditManager auditManager)
            : base(auditManager, Metadata.BusinessObjectDeliveryGroup)
        {
        }
    }

    public class ProductionGroupQuerySaveHandler : GroupQuerySaveHandler
    {
        public ProductionGroupQuerySaveHandler(AuditManager auditManager)
            : base(auditManager, Metadata.BusinessObjectProductionGroup)
        {
        }
    }

    public class InvoiceGroupQuerySaveHandler : GroupQuerySaveHandler
    {
        public InvoiceGroupQuerySaveHandler(AuditManager auditManager)
            : base(auditManager, Metadata.BusinessObjectInvoiceGroup)
        {
        }
    }

    public class SupplierGroupQuerySaveHandler : GroupQuerySaveHandler
    {
        public SupplierGroupQuerySaveHandler(AuditManager auditManager)
            : base(auditManager, Metadata.BusinessObjectSupplierGroup)
        {
        }
    }
}

// The handlers of a changed result column for the tracking point columns, registered by name the
// same way; the column change contract has no member yet either. The tracking point handlers hold
// the date mover review dialog their screens hand in.
namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    public class TrackingPointColumnChangedHandler : IColumnChangeHandler
    {
        private Func<ITrackableEntity, TrackingPoint, AuditManager, IList<TrackingPoint>> _openDateMoverReviewDialog;

        /// <summary>
        /// The dialog that reviews the dates a changed tracking point moves on its dependants; the
        /// editable result screens hand in their dialog service's, which returns the tracking
        /// points the user accepted.
        /// </summary>
        public Func<ITrackableEntity, TrackingPoint, AuditManager, IList<TrackingPoint>> OpenDateMoverReviewDialog => _openDateMoverReviewDialog;

        public void SetOpenDateMoverReviewDialog(Func<ITrackableEntity, TrackingPoint, AuditManager, IList<TrackingPoint>> openDateMoverReviewDialog)
        {
            _openDateMoverReviewDialog = openDateMoverReviewDialog;
        }
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints.FlattenedTrackingPoints
{
    public class FlattenedTrackingPointColumnChangedHandler : IColumnChangeHandler
    {
        private Func<ITrackableEntity, TrackingPoint, AuditManager, IList<TrackingPoint>> _openDateMoverReviewDialog;

        /// <summary>
        /// The dialog that reviews the dates a changed tracking point moves on its dependants; the
        /// editable result screens hand in their dialog service's, which returns the tracking
        /// points the user accepted.
        /// </summary>
        public Func<ITrackableEntity, TrackingPoint, AuditManager, IList<TrackingPoint>> OpenDateMoverReviewDialog => _openDateMoverReviewDialog;

        public void SetOpenDateMoverReviewDialog(Func<ITrackableEntity, TrackingPoint, AuditManager, IList<TrackingPoint>> openDateMoverReviewDialog)
        {
            _openDateMoverReviewDialog = openDateMoverReviewDialog;
        }
    }
}
