using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;

// The savers of edited result rows that the projects screens' gadget configurator (part 182)
// registers by name for the editable gadgets, one for each kind of business object it lets the
// gadgets edit. The save handler contract has no member yet: nothing calls into a handler, so each
// is the kind's registration only.
namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    public class TrackingPointsQuerySaveHandler : IQueryResultsSaveHandler
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.UserDefinedFields
{
    public class UserDefinedValueQuerySaveHandler : IQueryResultsSaveHandler
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    public class OrderTransactionQuerySaveHandler : IQueryResultsSaveHandler
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    public class StructureQuerySaveHandler : IQueryResultsSaveHandler
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    public class DeliveryGroupQuerySaveHandler : IQueryResultsSaveHandler
    {
    }

    public class ProductionGroupQuerySaveHandler : IQueryResultsSaveHandler
    {
    }

    public class InvoiceGroupQuerySaveHandler : IQueryResultsSaveHandler
    {
    }

    public class SupplierGroupQuerySaveHandler : IQueryResultsSaveHandler
    {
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
