/*
 * Keeps the tracking points of the selected structure or production group, notes which ones the
 * user edits, and sends those edits to the server. ReloadService creates a new unit of work, loads
 * the owner's points through its repository and subscribes each to TrackingPoint_PropertyChanged.
 * That handler records the changed id, keeps date and completion consistent with each other,
 * audits completion toggles, sometimes saves at once, and updates the restriction flag of the
 * selected structure. Save reads the server copies of the changed points, copies date, personnel
 * and completion onto clones and passes them to the tracking point manager. The subscriptions and
 * the changed-id set are shared state that ClearTrackingPoints resets before each load.
 */
using LormeNix.Administration.BusinessEntities.Management;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.ExtensionMethods;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Formatters;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Tracking;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.Management.Projects.EntityFramework.Models.Tracking;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductionLines;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Reporting.UI.SelectionAPI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace LormeNix.Management.Projects.UI.Services
{
    public partial class TrackingPointService : SavableProjectService, ITrackingPointService
    {
        /// <summary>
        /// The reporting builder, selection API and messenger are not used here directly; they are
        /// passed to the tracking point manager when a completion or a parent/child sync is saved.
        /// </summary>
        private readonly ReportingContextBuilder _reportingContextBuilder;
        private readonly IReportingSelectionApi _reportingSelectionApi;
        private readonly TrackingPointMessenger _trackingPointMessenger;

        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly AuditManager _auditManager;
        private readonly INavigationSelectionService _selectionService;
        private readonly IAuditService _auditService;
        private readonly IPermissionsService _permissionsService;
        private readonly ITrackingPointManagerBC _trackingPointManagerBC;
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
        private readonly IGroupManagerBC _groupManagerBC;
        private readonly IEntityCacheFactory _entityCacheFactory;

        public TrackingPointService(ReportingContextBuilder reportingContextBuilder,
            AuditManager auditManager,
            IReportingSelectionApi reportingSelectionApi,
            ISaveAndLoadService saveAndLoadService,
            TrackingPointMessenger trackingPointMessenger,
            IUnitOfWorkFactory unitOfWorkFactory,
            INavigationSelectionService selectionService,
            ITrackingPointManagerBC trackingPointManagerBC,
            IOrderTransactionManagerBC orderTransactionManagerBC,
            IGroupManagerBC groupManagerBC,
            IEntityCacheFactory entityCacheFactory,
            IAuditService auditService,
            IPermissionsService permissionsService) : base(saveAndLoadService)
        {
            _reportingContextBuilder = reportingContextBuilder;
            _reportingSelectionApi = reportingSelectionApi;
            _trackingPointMessenger = trackingPointMessenger;
            _unitOfWorkFactory = unitOfWorkFactory;
            _auditManager = auditManager;
            _selectionService = selectionService;
            _auditService = auditService;
            _permissionsService = permissionsService;
            // Points the auditor's facility lookup at the audit service during construction,
            // before any reload; the assignment replaces whatever delegate the auditor held
            // before.
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = _auditService.ResolveFacilityId;

            _trackingPointManagerBC = trackingPointManagerBC;
            _orderTransactionManagerBC = orderTransactionManagerBC;
            _groupManagerBC = groupManagerBC;
            _entityCacheFactory = entityCacheFactory;
        }

        /// <summary>
        /// Holds the points of the current owner. Each entry stays subscribed to
        /// TrackingPoint_PropertyChanged while it is in the list, and ClearTrackingPoints
        /// unsubscribes all of them before emptying it.
        /// </summary>
        public EnhancedObservableCollection<TrackingPointModel> TrackingPoints { get; } = new EnhancedObservableCollection<TrackingPointModel>();

        public event EventHandler HasChanged;

        /// <summary>
        /// Guid ids, not database ids, of points edited since the last load or save. Because it is
        /// a set, repeated edits to one point count once. HasChanges is true while it is non-empty,
        /// and Save uses it to choose which points to send.
        /// </summary>
        private readonly HashSet<Guid> _changedTrackingPoints = new HashSet<Guid>();

        public void RaiseHasChanges() => HasChanged?.Invoke(this, EventArgs.Empty);

        private bool _hasManageTrackingPointPermission;
        public bool HasManageTrackingPointsPermission
        {
            get => _hasManageTrackingPointPermission;
            set => Set(ref _hasManageTrackingPointPermission, value);
        }

        private bool _hasEditTrackingPointUserPermission;
        public bool HasEditTrackingPointUserPermission
        {
            get => _hasEditTrackingPointUserPermission;
            // This setter stores the value passed in.
            set => Set(ref _hasEditTrackingPointUserPermission, value);
        }

        public virtual bool HasChanges => _changedTrackingPoints.Any();

        /// <summary>
        /// Unhooks the handler from each point before dropping it, so a removed model that changes
        /// later adds no ids and starts no saves. The result is always true.
        /// </summary>
        protected bool ClearTrackingPoints()
        {
            foreach (TrackingPointModel trackingPoint in TrackingPoints)
            {
                trackingPoint.PropertyChanged -= TrackingPoint_PropertyChanged;
            }
            _changedTrackingPoints.Clear();
            TrackingPoints.Clear();
            return true;
        }

        /// <summary>
        /// ReloadService does all its work before it returns a completed task, so the reload has
        /// finished by the time this returns.
        /// </summary>
        public void ForceReload(Guid? id, long? databaseId, BusinessObjectType? businessObjectType)
        {
            ReloadService(id, databaseId, businessObjectType);
        }

        protected override Task ReloadService(Guid? id, long? databaseId, BusinessObjectType? businessObjectType)
        {
            // ResolveTrackingPoints reads through the unit of work created here, so this call must
            // come first.
            ResetUnitOfWork();

            ClearTrackingPoints();

            // The query needs both the owner's database id and its type; if either is missing, the
            // list stays empty.
            if (databaseId.HasValue && businessObjectType.HasValue)
            {
                ResolveTrackingPoints(databaseId.Value, businessObjectType.Value);
            }
            else
            {
                ClearTrackingPoints();
            }

            // Sets the entity the audit manager works on: the selected navigation node for a
            // structure (null if that node is not auditable), or the selected production group.
            // For any other type, BusinessEntity keeps its previous value. The handler later
            // checks whether BusinessEntity is a navigation node to choose the audit id.
            switch (businessObjectType)
            {
                case BusinessObjectType.Structure:
                    _auditManager.BusinessEntity = _selectionService.SelectedNavigationNode as IAuditableEntity;
                    break;

                case BusinessObjectType.ProductionGroup:
                    _auditManager.BusinessEntity = _selectionService.SelectedProductionGroup;
                    break;
            }

            // The update privilege for managing tracking points is read again on every reload.
            HasManageTrackingPointsPermission = _permissionsService.HasPermission(ProjectManagementPermission.ManageTrackingPoints, Privilege.Update);

            return Task.CompletedTask;
        }
        /// <summary>
        /// Subscribes each loaded point before adding it to the collection, so any edit after the
        /// load is tracked. Relies on ResetUnitOfWork having set _trackingUnitOfWork.
        /// </summary>
        protected void ResolveTrackingPoints(long databaseId, BusinessObjectType businessObjectType)
        {
            ClearTrackingPoints();

            List<TrackingPointModel> trackingPoints = _trackingUnitOfWork.TrackingPointRepository.GetTrackingPoints(databaseId, businessObjectType);
            foreach (TrackingPointModel trackingPoint in trackingPoints)
            {
                trackingPoint.PropertyChanged += TrackingPoint_PropertyChanged;
            }

            TrackingPoints.AddRange(trackingPoints);
        }

        private TrackingUnitOfWork _trackingUnitOfWork;

        /// <summary>
        /// Disposes the previous unit of work, if any, before replacing it, so only one is held at
        /// a time.
        /// </summary>
        protected virtual void ResetUnitOfWork()
        {
            _trackingUnitOfWork?.Dispose();
            _trackingUnitOfWork = _unitOfWorkFactory.Create<TrackingUnitOfWork>();
        }

        /// <summary>
        /// For each changed point, fetches the server entity, clones it, applies the local date,
        /// personnel and completion to the clone, and sends clone and original to
        /// SetTrackingPointCompletion with an empty history list. Example: if points A and B were
        /// edited, both database ids are requested and two completion calls follow. The changed set
        /// is cleared even when nothing was sent.
        /// </summary>
        protected override void Save()
        {
            if (HasChanges)
            {
                // Holds database ids, not Guids, of the points whose Guid is in the changed set.
                // The query is lazy and runs when GetTrackingPoints enumerates it.
                var guidIds = TrackingPoints.Where(x => _changedTrackingPoints.Contains(x.Id)).Select(x => x.DatabaseId);
                foreach (var serverTrackingPoint in _trackingPointManagerBC.GetTrackingPoints(guidIds).Select(y => y.Value))
                {
                    // Server entities are matched back to local models by Guid Id.
                    var trackingPoint = TrackingPoints.FirstOrDefault(x => x.Id == serverTrackingPoint.Id);
                    TrackingPoint tp = serverTrackingPoint.Clone() as TrackingPoint;

                    tp.TrackingPointDate = trackingPoint.Date;
                    tp.PersonnelId = trackingPoint.PersonnelId;
                    tp.IsCompleted = trackingPoint.IsCompleted;

                    _trackingPointManagerBC.SetTrackingPointCompletion(_trackingPointMessenger, tp, serverTrackingPoint, new List<HistoryRecord>(), _reportingSelectionApi, _reportingContextBuilder, false, false, null);
                }
            }

            _changedTrackingPoints.Clear();
        }

        /// <summary>
        /// Detaches the handler first, so resetting IsCompleted neither marks the point changed
        /// again nor triggers a save. Completion is set back to whether a date exists, and then the
        /// owner is reloaded, which replaces the whole model list. The argument must be a
        /// TrackingPointModel.
        /// </summary>
        public void RollbackIsCompleted(object rollbackTarget)
        {
            var trackingPoint = rollbackTarget as TrackingPointModel;

            trackingPoint.PropertyChanged -= TrackingPoint_PropertyChanged;
            trackingPoint.IsCompleted = trackingPoint.Date.HasValue;

            ForceReload(null, trackingPoint.OwnerDatabaseId, trackingPoint.OwnerType);
        }

        /// <summary>
        /// Every property change marks the point as changed. Assignments made here to Date,
        /// IsCompleted and PersonnelId raise this handler again before the current call finishes,
        /// so one user edit can pass through several branches. A new Date is rewritten first;
        /// clearing Date un-completes the point and saves; toggling IsCompleted sets or clears Date
        /// and writes an audit entry.
        /// </summary>
        private void TrackingPoint_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TrackingPointModel trackingPoint = sender as TrackingPointModel;

            if (trackingPoint != null)
            {
                _changedTrackingPoints.Add(trackingPoint.Id);

                if (e.PropertyName == nameof(TrackingPointModel.Date))
                {
                    if (trackingPoint.Date.HasValue)
                    {
                        // Keeps the chosen day but takes the hours, minutes and seconds from the
                        // current local time, then converts to UTC. Example: with a local time of
                        // 14:05:30 on a machine at UTC+1, the chosen day becomes 13:05:30 UTC,
                        // before GetAdjustedDate is applied.
                        DateTime dateNoMins = new DateTime(trackingPoint.Date.Value.Year, trackingPoint.Date.Value.Month, trackingPoint.Date.Value.Day, DateTime.Now.TimeOfDay.Hours, DateTime.Now.TimeOfDay.Minutes, DateTime.Now.TimeOfDay.Seconds, DateTimeKind.Local);
                        DateTime UTC = dateNoMins.ToUniversalTime();

                        UTC = TrackingPointManagerBC.GetAdjustedDate(UTC, trackingPoint.ConfigureTrackingPoint.IsWeekCommencingShown);
                        // When hour or minute differ, Date is replaced with the adjusted value.
                        // That assignment re-enters this handler, and the completion steps in the
                        // else branch run only on a pass where hour and minute already match.
                        if (trackingPoint.Date.Value.Hour != UTC.Hour || trackingPoint.Date.Value.Minute != UTC.Minute)
                        {
                            trackingPoint.Date = UTC;
                        }
                        else
                        {
                            // This branch gets its manager from ManagerBCMapper for the user
                            // lookup and the instance tracking point, while SaveParentChildren
                            // uses the injected _trackingPointManagerBC.
                            TrackingPointManagerBC trackingPointManagerBC = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>();
                            trackingPoint.IsCompleted = true;
                            trackingPoint.PersonnelId = trackingPointManagerBC.GetCurrentUserPersonnelId();

                            TrackingPoint tp = trackingPointManagerBC.GetInstanceTrackingPoint(trackingPoint.ConfigureTrackingPointId, trackingPoint.OwnerDatabaseId);
                            // SaveParentChildren runs before Save, so the parent/child sync is
                            // sent before this point's own completion.
                            SaveParentChildren(tp, (DateTime)trackingPoint.Date); //also save modifications to parent tracking points if needed
                            Save();
                        }
                    }
                    else
                    {
                        // Clearing the date also clears completion and personnel. Each of these
                        // assignments re-enters the handler.
                        trackingPoint.IsCompleted = false;
                        trackingPoint.PersonnelId = null;
                        Save();
                    }
                }
                else if (e.PropertyName == nameof(TrackingPointModel.IsCompleted))
                {
                    if (trackingPoint.IsCompleted)
                    {
                        // Completing a point that has no date stamps the current UTC time, and
                        // that assignment runs the Date branch above.
                        if (trackingPoint.Date is null)
                        {
                            trackingPoint.Date = TimeProvider.Current.UtcNow;
                        }
                    }
                    else
                    {
                        trackingPoint.Date = null;
                    }

                    // The audit entry covers the Date property, keyed by the configure tracking
                    // point id. The entity id is the selected navigation node's database id when
                    // the audit manager's entity is a navigation node; otherwise it is the
                    // selected production group's.
                    var auditContext = AuditContext.CreateContext(trackingPoint, _auditManager.CurrentContext.Target).GetPropertyAuditContext(nameof(TrackingPointModel.Date), trackingPoint.ConfigureTrackingPointId);
                    long id = _auditManager.BusinessEntity is INavigationNode ? _selectionService.SelectedNavigationNode.DatabaseId : _selectionService.SelectedProductionGroup.DatabaseId;
                    _auditService.AuditChange(auditContext, this, _auditManager, trackingPoint, id);
                }


                // Runs on any property change of a restrictor point, not only on completion. A
                // selected structure is restricted if this point is completed, or otherwise if any
                // other completed restrictor point remains. Example: with two restrictors,
                // un-completing one while the other is completed leaves the structure restricted.
                // The flag is then copied onto a cloned order transaction, which is updated
                // through its manager.
                if (trackingPoint.ConfigureTrackingPoint.IsJobRestrictor)
                {
                    var sel = _selectionService.SelectedNavigationNode;

                    if (sel is StructureModel selectedStructure)
                    {
                        if (trackingPoint.IsCompleted)
                        {
                            selectedStructure.IsRestricted = true;
                        }
                        else
                        {
                            selectedStructure.IsRestricted = selectedStructure.TrackingPoints.Any(tp => tp.Id != trackingPoint.Id && tp.IsCompleted && tp.ConfigureTrackingPoint.IsJobRestrictor);
                        }

                        OrderTransactionManagerBC orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
                        OrderTransaction clone = orderTransactionManagerBC.GetClonedOrderTransaction(selectedStructure.OrderTransaction.DatabaseId, out _, Guid.Empty, true, false, true);
                        var clonedStructure = clone.Structures.First(str => str.Id == selectedStructure.Id);
                        clonedStructure.IsRestricted = selectedStructure.IsRestricted;
                        orderTransactionManagerBC.Update(clone);

                        // The notification is raised on this service, using the structure
                        // property's name.
                        OnPropertyChanged(nameof(StructureModel.IsRestricted));
                    }
                }
            }

        }
        /// <summary>
        /// Sets the new date on the instance entity with the handler detached, so the assignment
        /// does not reach TrackingPoint_PropertyChanged; the handler is attached again afterwards.
        /// Then resolves the owner, syncs and saves the parent and child points, and drops the
        /// cached order transaction.
        /// </summary>
        private void SaveParentChildren(TrackingPoint tp, DateTime newDate)
        {
            tp.PropertyChanged -= TrackingPoint_PropertyChanged;
            tp.TrackingPointDate = newDate;
            tp.PropertyChanged += TrackingPoint_PropertyChanged;

            // Uses Guid.Empty when no Guid is found for the owner's database id.
            var ownerDbId = _trackingPointManagerBC.GetGuidIdFromDatabaseId(tp.OwnerType, tp.OwnerDbId) ?? Guid.Empty;
            var guidId = Guid.Empty;
            var owner = GetTrackingPointEntity(tp, ownerDbId, out guidId);

            var tuple = _trackingPointManagerBC.SyncParentChildren(tp);
            _trackingPointManagerBC.SaveSync(tuple.Item1, tuple.Item2, owner, _trackingPointMessenger, _reportingSelectionApi, _reportingContextBuilder);

            // The cache entry is keyed by the guidId that GetTrackingPointEntity returns.
            _entityCacheFactory.GetCache<OrderTransaction>().Remove(guidId); //remove cached tracking points for this order transaction
        }
    }
}
