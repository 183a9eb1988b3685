using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Reporting.UI.SelectionAPI;

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The tracking point manager members that the milestones of the simple projects shell (part
    /// 156) call through the interface.
    /// </summary>
    public partial interface ITrackingPointManagerBC
    {
        /// <summary>The stored tracking points with these database ids, by database id.</summary>
        Dictionary<long, TrackingPoint> GetTrackingPoints(IEnumerable<long> trackingPointIds);

        /// <summary>
        /// Stores a tracking point's completion (its edited copy in place of the values it had),
        /// with a history record of the change, and where asked moves the owner's dependent
        /// tracking points; false when it could not be stored.
        /// </summary>
        bool SetTrackingPointCompletion(TrackingPointMessenger trackingPointMessenger, TrackingPoint trackingPoint, TrackingPoint originalTrackingPoint,
            List<HistoryRecord> historyRecords, IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder,
            bool updateDependentTrackingPoints, bool useMessagingService, ITrackableEntity trackableEntity);

        /// <summary>The tracking point of the configured definition that the owner holds.</summary>
        TrackingPoint GetInstanceTrackingPoint(Guid configureTrackingPointId, long ownerDbId);

        /// <summary>The id of the owner of a tracking point from its database id; null where it is not found.</summary>
        Guid? GetGuidIdFromDatabaseId(BusinessObjectType ownerType, long ownerDbId);

        /// <summary>
        /// The stored parents and children of a tracking point, brought into step with it; the
        /// ones to store, parents first.
        /// </summary>
        Tuple<List<TrackingPoint>, List<TrackingPoint>> SyncParentChildren(TrackingPoint trackingPoint);

        /// <summary>
        /// Stores the parents and children that <see cref="SyncParentChildren"/> brought into step,
        /// then the tracking points that depend on the owner's.
        /// </summary>
        void SaveSync(List<TrackingPoint> parents, List<TrackingPoint> children, ITrackableEntity trackableEntity, TrackingPointMessenger trackingPointMessenger,
            IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder);
    }

    public partial class TrackingPointManagerBC
    {
        public Dictionary<long, TrackingPoint> GetTrackingPoints(IEnumerable<long> trackingPointIds)
        {
            if (trackingPointIds == null)
            {
                throw new ArgumentNullException(nameof(trackingPointIds));
            }

            List<long> ids = trackingPointIds.Distinct().ToList();
            return ids.Count == 0 ? new Dictionary<long, TrackingPoint>() : TrackingPointDAC.GetTrackingPoints(ids);
        }

        public bool SetTrackingPointCompletion(TrackingPointMessenger trackingPointMessenger, TrackingPoint trackingPoint, TrackingPoint originalTrackingPoint,
            List<HistoryRecord> historyRecords, IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder,
            bool updateDependentTrackingPoints, bool useMessagingService, ITrackableEntity trackableEntity)
        {
            if (trackingPoint == null)
            {
                throw new ArgumentNullException(nameof(trackingPoint));
            }

            if (!SaveTrackingPoints(new[] { trackingPoint }))
            {
                return false;
            }

            string oldValue = DescribeCompletion(originalTrackingPoint);
            string newValue = DescribeCompletion(trackingPoint);
            if (historyRecords != null && oldValue != newValue)
            {
                historyRecords.Add(new HistoryRecord
                {
                    ChangedEntityDbId = trackingPoint.DatabaseId ?? 0L,
                    OwnerType = (byte)trackingPoint.OwnerType,
                    FacilityId = trackingPoint.FacilityId,
                    EventTime = DateTime.Now,
                    OldValue = oldValue,
                    NewValue = newValue
                });
            }

            if (updateDependentTrackingPoints && trackableEntity != null)
            {
                SetDependentTrackingPoints(trackableEntity, trackingPointMessenger, reportingSelectionApi, reportingContextBuilder);
            }

            return true;
        }

        /// <summary>
        /// A date as a tracking point shows it: where the tracking point shows the week commencing,
        /// the first day (of the current culture's week) of the date's week at the same time of
        /// day; else the date itself.
        /// </summary>
        public static DateTime GetAdjustedDate(DateTime date, bool isWeekCommencingShown)
        {
            if (!isWeekCommencingShown)
            {
                return date;
            }

            DayOfWeek firstDay = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            int daysBack = ((int)date.DayOfWeek - (int)firstDay + 7) % 7;
            return date.AddDays(-daysBack);
        }

        /// <summary>
        /// The personnel of the user logged on; null where the user has none (or no user is found).
        /// </summary>
        public Guid? GetCurrentUserPersonnelId()
        {
            User currentUser = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().Get(LogonAPI.Instance.CurrentlyLoggedInUserId);
            return currentUser?.PersonnelId;
        }

        public TrackingPoint GetInstanceTrackingPoint(Guid configureTrackingPointId, long ownerDbId)
        {
            return TrackingPointDAC.GetInstanceTrackingPoint(configureTrackingPointId, ownerDbId);
        }

        /// <summary>
        /// The owner's id through its manager: a transaction's or a group's read by database id, a
        /// structure's looked up by its controller; other owners are not looked up (null).
        /// </summary>
        public Guid? GetGuidIdFromDatabaseId(BusinessObjectType ownerType, long ownerDbId)
        {
            switch (ownerType)
            {
                case BusinessObjectType.OrderTransaction:
                    return ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(Guid.Empty, ownerDbId)?.Id;
                case BusinessObjectType.Structure:
                    return ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetStructureIdFromDbId(ownerDbId);
                case BusinessObjectType.ProjectDeliveryGroup:
                case BusinessObjectType.StructureDeliveryGroup:
                case BusinessObjectType.ProjectProductionGroup:
                case BusinessObjectType.StructureProductionGroup:
                case BusinessObjectType.BandingPack:
                case BusinessObjectType.InvoiceGroup:
                    return ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().Get(Guid.Empty, ownerDbId)?.Id;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The stored parents and children of the tracking point: a child takes its date, completion
        /// and personnel where they differ; a parent is completed (dated and by the same personnel)
        /// once the tracking point is and all the parent's children are, and taken back once the
        /// tracking point is not.
        /// </summary>
        public Tuple<List<TrackingPoint>, List<TrackingPoint>> SyncParentChildren(TrackingPoint trackingPoint)
        {
            if (trackingPoint == null)
            {
                throw new ArgumentNullException(nameof(trackingPoint));
            }

            var parents = new List<TrackingPoint>();
            var children = new List<TrackingPoint>();
            if (!trackingPoint.DatabaseId.HasValue)
            {
                return Tuple.Create(parents, children);
            }

            Tuple<List<TrackingPoint>, List<TrackingPoint>> stored = GetParentAndChildTrackingPointFromDatabaseId(trackingPoint.DatabaseId.Value);
            foreach (TrackingPoint child in stored?.Item2 ?? new List<TrackingPoint>())
            {
                if (child.TrackingPointDate != trackingPoint.TrackingPointDate || child.IsCompleted != trackingPoint.IsCompleted || child.PersonnelId != trackingPoint.PersonnelId)
                {
                    child.TrackingPointDate = trackingPoint.TrackingPointDate;
                    child.IsCompleted = trackingPoint.IsCompleted;
                    child.PersonnelId = trackingPoint.PersonnelId;
                    children.Add(child);
                }
            }

            foreach (TrackingPoint parent in stored?.Item1 ?? new List<TrackingPoint>())
            {
                bool complete = trackingPoint.IsCompleted && AllChildrenCompleted(parent, trackingPoint);
                if (parent.IsCompleted != complete)
                {
                    parent.IsCompleted = complete;
                    parent.TrackingPointDate = complete ? trackingPoint.TrackingPointDate : null;
                    parent.PersonnelId = complete ? trackingPoint.PersonnelId : null;
                    parents.Add(parent);
                }
            }

            return Tuple.Create(parents, children);
        }

        public void SaveSync(List<TrackingPoint> parents, List<TrackingPoint> children, ITrackableEntity trackableEntity, TrackingPointMessenger trackingPointMessenger,
            IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder)
        {
            SaveTrackingPoints((parents ?? new List<TrackingPoint>()).Concat(children ?? new List<TrackingPoint>()));
            if (trackableEntity != null)
            {
                SetDependentTrackingPoints(trackableEntity, trackingPointMessenger, reportingSelectionApi, reportingContextBuilder);
            }
        }

        /// <summary>
        /// Whether the parent's stored children other than the one given are all completed.
        /// </summary>
        private bool AllChildrenCompleted(TrackingPoint parent, TrackingPoint completedChild)
        {
            if (!parent.DatabaseId.HasValue)
            {
                return true;
            }

            List<TrackingPoint> siblings = GetParentAndChildTrackingPointFromDatabaseId(parent.DatabaseId.Value)?.Item2 ?? new List<TrackingPoint>();
            return siblings.Where(sibling => sibling.Id != completedChild.Id && sibling.DatabaseId != completedChild.DatabaseId).All(sibling => sibling.IsCompleted);
        }

        private static string DescribeCompletion(TrackingPoint trackingPoint)
        {
            if (trackingPoint == null)
            {
                return string.Empty;
            }

            string date = trackingPoint.TrackingPointDate.HasValue ? trackingPoint.TrackingPointDate.Value.ToString("g", CultureInfo.CurrentCulture) : string.Empty;
            return (trackingPoint.IsCompleted.ToString(CultureInfo.CurrentCulture) + " " + date).Trim();
        }
    }
}
