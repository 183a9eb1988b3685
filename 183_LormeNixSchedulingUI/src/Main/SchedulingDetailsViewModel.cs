/*
 * Backs the scheduling details pane. It exposes the controller's calendar, selection, work-station
 * and trip state to the view, and turns user actions into Prism commands: completing, reordering,
 * splitting, dropping, mapping, notes, attachments and discussion threads. Nearly all state lives
 * in ISchedulingController; this class forwards to it and raises CanExecuteChanged when the
 * selection or calendar changes. When one scheduled entry is selected, its attribute cells get a
 * PropertyChanged handler, and an unsubscribe action for each is kept in _disposables. Editing a
 * cell runs OnScheduledEntityPropertyChanged, which loads a cloned owning entity, applies the
 * value, audits the change and saves it. RefreshTrackingPointAttributesInfo then writes
 * recalculated tracking point dates back into the cells.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.Auditing;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.DataManagementTools;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.UI.CalendarScheduler;
using LormeNix.Common.UI.DragAndDrop;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Gadgets.Services;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Management.Common.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities.Trips;
using LormeNix.ProjectManagement.BusinessLogic.Groups;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared.Tracking;
using LormeNix.Reporting.UI.SelectionAPI;
using LormeNix.Scheduling.UI.Events;
using LormeNix.Scheduling.UI.Services;
using Prism.Common;
using Prism.Commands;
using Prism.Events;
using Unity;
using Unity.Resolution;
using LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.Scheduling.UI.Main
{
	public partial class SchedulingDetailsViewModel : EmptyViewModel
	{
		#region fields
		/// <summary>
		/// Shell identifier handed to the gadget dialog service when notes or a discussion thread
		/// are edited, so the dialog is tied to this shell.
		/// </summary>
		private readonly Guid _shellId;
		private readonly IUnityContainer _container;
		/// <summary>
		/// Takes the entity to complete as its parameter. Its CanExecute is re-queried on the
		/// dispatcher at ApplicationIdle after calendar or calendar-item changes, and directly from
		/// UpdateCommands when trips are not showing.
		/// </summary>
		private readonly DelegateCommand<BaseEntity> _completeJobCommand;
		private readonly DelegateCommand _completeSelectedJobsCommand;
		/// <summary>
		/// Owns the calendar, the selected day, the selection collections and the scheduled
		/// entries. Most properties below are pass-throughs to it, so the view and this class read
		/// the same instances.
		/// </summary>
		private readonly ISchedulingController _controller;
		/// <summary>
		/// Built in the constructor with ProcessDroppedObject and ProcessDroppedTrips as callbacks,
		/// and exposed to the view as SchedulingDetailsUCDropTargetValidator.
		/// </summary>
		private readonly SchedulingDropValidator _dropValidator;
		private readonly IEventAggregator _eventAggregator;
		private readonly IScheduledEntityManagerBC _scheduledEntityManagerBC;
		/// <summary>
		/// Receives the calendar entry to open. A ScheduledEntity publishes OpenEntityEvent; a
		/// ServicingPeriod is edited through the controller.
		/// </summary>
		private readonly DelegateCommand<IScheduledCalendarEntry> _openRelatedEntityCommand;
		private readonly DelegateCommand _openSplitJobWindowCommand;
		private readonly DelegateCommand _reAlignSplitJobCommand;
		private readonly DelegateCommand _unSplitJobCommand;
		private readonly DelegateCommand _sendToMapCommand;
		/// <summary>
		/// Parameterised by the attachment level. CanOpenAttachmentFolder accepts only
		/// DeliveryGroup, OrderTransaction and Structure levels, and only with a single scheduled
		/// entity selected.
		/// </summary>
		private readonly DelegateCommand<CommonBusinessObjectType?> _openAttachmentFolderCommand;
		private readonly DelegateCommand _scheduledEntitiesSelectionChangedCommand;
		private readonly DelegateCommand _moveScheduledEntitiesUpCommand;
		private readonly DelegateCommand _moveScheduledEntitiesDownCommand;
		private readonly DelegateCommand<Guid?> _editNotesCommand;
		/// <summary>
		/// The parameter is typed object and is cast to SchedulingAttributesInfo inside the
		/// handler. Anything else is ignored.
		/// </summary>
		private readonly DelegateCommand<object> _refreshSchedulingAttributesInfoCommand;
		private readonly DelegateCommand _applySortOrderCommand;
		private readonly DelegateCommand _editDiscussionThreadCommand;
		private readonly DelegateCommand<string> _sendEmailCommand;
		private readonly DelegateCommand<UIElement> _previewMouseLeftButtonDownCommand;
		private readonly SplitJobService _splitJobService;
		private readonly CommonFunctionService _functionService;
		/// <summary>
		/// Unsubscribe actions, one per attribute cell of the currently selected entry that has
		/// OnScheduledEntityPropertyChanged attached. They are run and the list is cleared before a
		/// new set is attached, or when the selection becomes null, so handlers are not stacked on
		/// cells.
		/// </summary>
		private readonly List<Action> _disposables = new List<Action>();
		private readonly IReportingSelectionApi _reportingSelectionApi;
		private readonly ReportingContextBuilder _reportingContextBuilder;
		private readonly IProjectsDialogService _projectsDialogService;
		private readonly ICommonDialogService _commonDialogService;
		private readonly IGadgetsDialogService _gadgetsDialogService;
		private readonly TrackingPointMessenger _trackingPointMessenger;
		/// <summary>
		/// Tracking points returned by the most recent SetTrackingPointDate call. While it holds
		/// entries, RefreshTrackingPointAttributesInfo refreshes every matching attribute cell from
		/// these points instead of re-reading one point. It is replaced, not appended to, on the
		/// next date edit.
		/// </summary>
		private readonly List<TrackingPoint> _affectedTrackingPoints = new List<TrackingPoint>();
		private readonly AuditManager _auditManager;
		private readonly ITrackingPointDynamicDataProvider _trackingPointDynamicDataProvider;
		private readonly ITrackingPointUpdater _trackingPointUpdater;
		private readonly ShellService _shellService;
		/// <summary>
		/// Answers the per-property edit check in CanEdit. Only a Full permission lets a cell be
		/// edited.
		/// </summary>
		private readonly IEditBusinessObjectPermission _permission;

		/// <summary>
		/// Used as the moveUp argument of the down command: false means move down.
		/// </summary>
		private bool _moveDown;
		/// <summary>
		/// Used as the moveUp argument of the up command: true means move up.
		/// </summary>
		private bool _moveUp = true;
		/// <summary>
		/// Set from outside through ShiftOrControlKeyPressed. While it is true,
		/// SetSelectedScheduledEntity ignores selection changes, so extending a multi-selection
		/// neither re-hooks attribute handlers nor refreshes commands.
		/// </summary>
		private bool _shiftOrControlKeyPressed;
		/// <summary>
		/// Personnel rows from the last estimator or designer lookup. ResolveAssociateName reads
		/// this table while the audit procedure turns the stored personnel id back into a name, so
		/// it has to be filled before that audit runs.
		/// </summary>
		private DataTable _personnelDataTable;
		/// <summary>
		/// Re-entrancy guard for tracking point date writes. It is true only inside the try block
		/// that saves a date. While it is set, a second date edit is ignored and
		/// RefreshTrackingPointAttributesInfo skips re-reading the single edited point.
		/// </summary>
		private bool _isUpdatingDate;
		/// <summary>
		/// Map from selection-list item id or employee id to a display name. It is filled just
		/// before a user-defined value is audited and read by ResolveUDFAssociateName during that
		/// audit. It is cleared both before filling and after the audit.
		/// </summary>
		private Dictionary<Guid, string> _udfAuditAssociateNameDetails = new Dictionary<Guid, string>();
		/// <summary>
		/// Backing field for IsBulkUpdating. It is written through the base class Set helper.
		/// </summary>
		private bool _isBulkUpdating;
		#endregion

		#region constructor

		/// <summary>
		/// Stores the injected services, builds every command with its CanExecute predicate, and
		/// wires this instance to the controller's events. The subscriptions are made before
		/// GetProductionValues is called at the end, so changes raised by that call reach the
		/// handlers.
		/// </summary>
		public SchedulingDetailsViewModel(IUnityContainer container, ISchedulingController controller, IScheduledEntityManagerBC scheduledEntityManagerBC
			, IEventAggregator eventAggregator, SplitJobService splitJobService
			, GadgetsDialogService gadgetsDialogService
			, TrackingPointMessenger messenger
			, AuditManager auditManager
			, CommonFunctionService functionService
			, Guid shellId
			, IReportingSelectionApi reportingSelectionApi
			, ReportingContextBuilder reportingContextBuilder
			, IProjectsDialogService projectsDialogService
			, ICommonDialogService commonDialogService
			, ITrackingPointDynamicDataProvider trackingPointDynamicDataProvider
			, ITrackingPointUpdater trackingPointUpdater
			, ShellService shellService
			, IEditBusinessObjectPermission permission
			)
		{
			_container = container;
			_controller = controller;
			_scheduledEntityManagerBC = scheduledEntityManagerBC;
			_eventAggregator = eventAggregator;
			_splitJobService = splitJobService;
			_gadgetsDialogService = gadgetsDialogService;
			_auditManager = auditManager;
			// The auditor asks this view model for the facility of each audit record.
			// ResolveFacilityId reads _controller.FacilityCalendar, so audits depend on a facility
			// calendar being loaded.
			_auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = ResolveFacilityId;
			_functionService = functionService;
			_shellId = shellId;
			_reportingSelectionApi = reportingSelectionApi;
			_reportingContextBuilder = reportingContextBuilder;
			_projectsDialogService = projectsDialogService;
			_commonDialogService = commonDialogService;
			_trackingPointDynamicDataProvider = trackingPointDynamicDataProvider;
			_trackingPointUpdater = trackingPointUpdater;
			_shellService = shellService;
			_permission = permission;

			_scheduledEntitiesSelectionChangedCommand = new DelegateCommand(ScheduledEntitiesSelectionChanged);
			// Both move commands share FindScheduledItemsAndMove and differ only in the direction
			// flag captured by the lambda.
			_moveScheduledEntitiesUpCommand = new DelegateCommand(() => FindScheduledItemsAndMove(_moveUp), CanMoveUp);
			_moveScheduledEntitiesDownCommand = new DelegateCommand(() => FindScheduledItemsAndMove(_moveDown), CanMoveDown);
			_openSplitJobWindowCommand = new DelegateCommand(SplitJob, CanSplitJob);
			_reAlignSplitJobCommand = new DelegateCommand(RealignSplitJob, CanRealignSplitJob);
			_unSplitJobCommand = new DelegateCommand(UnSplitJob, CanUnSplitJob);
			_completeJobCommand = new DelegateCommand<BaseEntity>(CompleteJob, CanCompleteJob);
			_completeSelectedJobsCommand = new DelegateCommand(CompleteSelectedJobs, CanCompleteJobs);
			_openRelatedEntityCommand = new DelegateCommand<IScheduledCalendarEntry>(OpenRelatedEntity);
			// The validator calls back into this class for dropped calendar items and for dropped
			// trips, which are handled differently.
			_dropValidator = new SchedulingDropValidator(_controller, ProcessDroppedObject, ProcessDroppedTrips);
			_sendToMapCommand = new DelegateCommand(SendToMap, CanSendToMap);
			_openAttachmentFolderCommand = new DelegateCommand<CommonBusinessObjectType?>(OpenAttachmentFolder, CanOpenAttachmentFolder);
			_editNotesCommand = new DelegateCommand<Guid?>(EditNotes, CanEditNotes);
			_refreshSchedulingAttributesInfoCommand = new DelegateCommand<object>(RefreshTrackingPointAttributesInfo);
			_applySortOrderCommand = new DelegateCommand(ApplySortOrder);
			_editDiscussionThreadCommand = new DelegateCommand(EditDiscussionThread, CanEditDiscussionThread);
			_sendEmailCommand = new DelegateCommand<string>(SendEmail);
			_previewMouseLeftButtonDownCommand = new DelegateCommand<UIElement>(PreviewMouseLeftButtonDown);
			// CalendarChanged is subscribed twice. The first handler republishes the
			// calendar-derived properties and re-raises the event. The second refreshes the
			// complete-job command and saves the day's priority order.
			_controller.CalendarChanged += ControllerCalendarChanged;
			_controller.CalendarChanged += ControllerSelectedCalendarItemChanged;
			// A change on the selected calendar day goes through the same handler as a calendar
			// change.
			_controller.SelectedCalendarItem.PropertyChanged += ControllerSelectedCalendarItemChanged;
			// This subscription is removed while trips are shown and added back when they are
			// hidden; see IsTripsShowingOnPropertyChanged.
			_controller.SelectedScheduledItem.PropertyChanged += SetSelectedScheduledEntity;
			_trackingPointMessenger = messenger;
			_controller.IsTripsShowing.PropertyChanged += IsTripsShowingOnPropertyChanged;
			_controller.GetProductionValues();
		}
		#endregion

		#region properties

		public ISchedulingController Controller
		{
			get { return _controller; }
		}

		public ObservableObject<bool> IsTripsShowing
		{
			get { return _controller.IsTripsShowing; }
		}

		public ObservableObject<IScheduledItem> SelectedScheduledItem
		{
			get { return _controller.SelectedScheduledItem; }
		}

		public ObservableCollection<IScheduledCalendarEntry> ScheduledEntities
		{
			get { return _controller.ScheduledEntities; }
		}

		public ICommand CompleteSelectedJobsCommand
		{
			get { return _completeSelectedJobsCommand; }
		}

		public ObservableCollection<IScheduledItem> SelectedScheduledItems
		{
			get { return _controller.SelectedScheduledItems; }
		}

		public ICommand ApplySortOrderCommand
		{
			get { return _applySortOrderCommand; }
		}

		public ICommand CompleteJobCommand
		{
			get { return _completeJobCommand; }
		}

		public ICommand OpenRelatedEntityCommand
		{
			get { return _openRelatedEntityCommand; }
		}

		public ICommand OpenSplitJobWindowCommand
		{
			get { return _openSplitJobWindowCommand; }
		}
		public ICommand ReAlignSplitJobCommand
		{
			get { return _reAlignSplitJobCommand; }
		}

		public ICommand UnSplitJobCommand
		{
			get { return _unSplitJobCommand; }
		}

		public ICommand ScheduledEntitiesSelectionChangedCommand
		{
			get { return _scheduledEntitiesSelectionChangedCommand; }
		}

		public ICommand MoveScheduledEntitiesUpCommand
		{
			get { return _moveScheduledEntitiesUpCommand; }
		}

		public ICommand RefreshSchedulingAttributesInfoCommand
		{
			get { return _refreshSchedulingAttributesInfoCommand; }
		}

		public ICommand MoveScheduledEntitiesDownCommand
		{
			get { return _moveScheduledEntitiesDownCommand; }
		}

		public Calendar SelectedCalendar
		{
			get { return _controller.Calendar; }
		}

		/// <summary>
		/// Structure notes can be edited unless the calendar schedules at order-transaction level.
		/// ControllerCalendarChanged raises a change notification for this property.
		/// </summary>
		public bool IsStructureNotesEditable
		{
			get { return _controller.Calendar.SchedulingLevel != BusinessObjectType.OrderTransaction; }
		}

		public FacilityCalendar SelectedFacilityCalendar
		{
			get { return _controller.FacilityCalendar; }
		}

		public ObservableObject<CalendarItem> SelectedCalendarItem
		{
			get { return _controller.SelectedCalendarItem; }
		}

		public DropTargetValidator SchedulingDetailsUCDropTargetValidator
		{
			get { return _dropValidator; }
		}

		public ICommand SendToMapCommand
		{
			get { return _sendToMapCommand; }
		}

		public ICommand OpenAttachmentFolderCommand
		{
			get { return _openAttachmentFolderCommand; }
		}

		public ICommand EditNotesCommand
		{
			get { return _editNotesCommand;	}
		}

		public ICommand EditDiscussionThreadCommand
		{
			get { return _editDiscussionThreadCommand; }
		}

		public ObservableCollection<WorkStation> SelectedWorkStations
		{
			get
			{
				return _controller.SelectedWorkStations;
			}
		}

		public Dictionary<DateTime,List<WorkStationCapacity>> WorkStationCapacities
		{
			get { return _controller.WorkStationCapacities; }
		}

		public Dictionary<Guid, WorkStation> AllWorkStations
		{
			get
			{
				return _controller.AllWorkStations;
			}
		}

		public ObservableObject<bool> HideCompleted
		{
			get
			{
				return _controller.HideCompleted;
			}
		}

		/// <summary>
		/// Returns false while no facility calendar is loaded, instead of reading through a null
		/// reference.
		/// </summary>
		public bool ShowUnassignedWorkstations
		{
			get
			{
				if (_controller.FacilityCalendar == null)
				{
					return false;
				}
				return _controller.FacilityCalendar.ShowUnassignedWorkstations;
			}
		}

		/// <summary>
		/// Same null guard as ShowUnassignedWorkstations: no facility calendar means work stations
		/// are not used.
		/// </summary>
		public bool UseWorkStations
		{
			get
			{
				if (_controller.FacilityCalendar == null)
				{
					return false;
				}
				return _controller.FacilityCalendar.UseWorkStations;
			}
		}

		/// <summary>
		/// True when the calendar's scheduling level maps to order-transaction or structure
		/// metadata. It goes through GetCalendarBasedBusinessObject, so a scheduling level outside
		/// that method's switch throws NotImplementedException here.
		/// </summary>
		public bool IsDiscussionThreadEnabled
		{
			get
			{
				var bo = GetCalendarBasedBusinessObject();
				return bo.Id == LormeNix.Common.BusinessEntities.Metadata.BusinessObjectProject
				       || bo.Id == LormeNix.Common.BusinessEntities.Metadata.BusinessObjectOrderTransaction
				       || bo.Id == LormeNix.Common.BusinessEntities.Metadata.BusinessObjectStructure;
			}
		}

		public ICommand SendEmailCommand
		{
			get { return _sendEmailCommand; }
		}

		public ICommand PreviewMouseLeftButtonDownCommand
		{
			get
			{
				return _previewMouseLeftButtonDownCommand;
			}
		}

		/// <summary>
		/// Bound state with change notification through the base class Set. It is not read anywhere
		/// else in this class.
		/// </summary>
		public bool IsBulkUpdating
		{
			get
			{
				return _isBulkUpdating;
			}
			set
			{
				Set(ref _isBulkUpdating, value);
			}
		}
		#endregion

		#region events
		/// <summary>
		/// Re-raised by ControllerCalendarChanged with this view model as the sender and the
		/// controller's event arguments passed through unchanged.
		/// </summary>
		public event EventHandler<CalendarChangedEventArgs> CalendarChanged;
		#endregion

		#region Public method

		#region Properties

		/// <summary>
		/// Plain property with no change notification. The view sets it to suspend selection
		/// handling in SetSelectedScheduledEntity while a modifier key is held.
		/// </summary>
		public bool ShiftOrControlKeyPressed
        {
            get { return _shiftOrControlKeyPressed; }
            set { _shiftOrControlKeyPressed = value; }
        }
        #endregion

        /// <summary>
        /// Decides whether one property cell of a schedule item can be edited. It returns false
        /// when the controller, the item or the column is null, or when the item comes from an
        /// archived or purged entity. Otherwise it builds an EntityKey from the owner's type and
        /// database id and sends an edit request for the column's property to _permission.
        /// </summary>
        public bool CanEdit(IScheduleItemInfo scheduleItem, SchedulingBusinessPropertyGridColumnData columnData)
        {
            bool result = false;

            if (_controller != null)
            {
                if (scheduleItem != null && columnData != null)
                {
                    result = !_controller.IsScheduleItemFromAnArchivedOrPurgedEntity(scheduleItem);
                    if (result)
                    {
                        var metadataElementId = BusinessObjectIdMapper.ToBusinessObjectId(scheduleItem.OwnerType);
                        var entityOwnerId = scheduleItem.OwnerDbId;
                        var entityType = scheduleItem.OwnerType;
                        var entityKey = new EntityKey(metadataElementId, entityOwnerId, entityType);
                        // A null FacilitiesID is sent as Guid.Empty. The request also carries the
                        // logged-in user and the column's property.
                        var permissionRequest = new EditBusinessObjectRequest(entityKey,
                            LogonAPI.Instance.CurrentlyLoggedInUserId,
                            scheduleItem.FacilitiesID ?? Guid.Empty,
                            columnData.Property);

                        // Any answer other than Full, for example a read-only level, makes the
                        // cell not editable.
                        result = _permission.CanEdit(permissionRequest) == BusinessObjectPermission.Full;
                    }
                }
            }

            return result;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Re-sorts the selected day's items by ScheduledPriority, then persists the order. The
        /// list is copied before Clear, and the deferred OrderBy is enumerated by AddRange over
        /// that copy, so clearing the original does not empty the source. Example: priorities 3, 1,
        /// 2 come back as 1, 2, 3. Ties keep their relative order because OrderBy is stable.
        /// </summary>
        private void ApplySortOrder()
        {
			var newItems = new List<IScheduledItem>(SelectedCalendarItem.Value.ScheduledItems).OrderBy(item => item.ScheduledPriority);
            SelectedCalendarItem.Value.ScheduledItems.Clear();
            SelectedCalendarItem.Value.ScheduledItems.AddRange(newItems);
            // Writes the new order of the selected day back through the controller.
            _controller.SaveSelectedDaySchedulePriority();
        }

        /// <summary>
        /// Loads a cloned entity that owns tracking points for the attribute's owner type: an order
        /// transaction, a structure or item inside its cloned order transaction, or a group. Other
        /// owner types, such as Project or InvoiceGroup, return null. The out lock flag is received
        /// but not used.
        /// </summary>
        private ITrackableEntity GetTrackableEntity(SchedulingAttributesInfo info, long entityOwnerId)
        {
            ITrackableEntity trackedEntity = null;
            bool entityIsLocked;
            var orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();

            if (info.OwnerType == BusinessObjectType.OrderTransaction)
            {
                trackedEntity = orderTransactionManagerBC.GetClonedOrderTransaction(entityOwnerId, out entityIsLocked, Guid.Empty, false, true, true);
            }
            else if (info.OwnerType == BusinessObjectType.Structure)
            {
                // The lookup returns a nullable id pair. Its Key, a Guid, and its Value, a
                // database id, together identify the order transaction to clone. Single then
                // requires exactly one structure with the owner's database id.
                var orderTransID = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, BusinessObjectType.Structure.ToString()).Value;

                trackedEntity = orderTransactionManagerBC.GetClonedOrderTransaction(orderTransID.Value, out entityIsLocked, orderTransID.Key, false, true, true).Structures
                    .Single(s => s.DatabaseId == entityOwnerId);
            }
            else if (info.OwnerType == BusinessObjectType.DeliveryGroup || info.OwnerType == BusinessObjectType.ProductionGroup
                || info.OwnerType == BusinessObjectType.StructureDeliveryGroup || info.OwnerType == BusinessObjectType.DeliveryGroupProductionSequence)
            {
                trackedEntity = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().GetGroupByIdAndType(entityOwnerId, BusinessObjectTypeToGroupType(info.OwnerType));
            }
            else if (info.OwnerType == BusinessObjectType.Item)
            {
                // The double Value unwraps the nullable pair and then takes its database id, so a
                // failed lookup throws InvalidOperationException here.
                var itemOrderTransId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, BusinessObjectType.Item.ToString()).Value.Value;
                // The item is searched across the items of every structure of the transaction.
                var itemId = orderTransactionManagerBC.GetClonedOrderTransaction(itemOrderTransId, out entityIsLocked, Guid.Empty, false, true, true).Structures.SelectMany(s => ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetItems(s)).Single(i => i.DatabaseId == entityOwnerId);
                trackedEntity = itemId;
            }
            return trackedEntity;
        }
        
        /// <summary>
        /// Formats a tracking point date for display in the attribute cell, using the current
        /// culture's short date or short time pattern. The metadata property's IsTime flag chooses
        /// between them, so a time property shows the time and drops the date.
        /// </summary>
        private string FormatTrackingPointValueString(SchedulingAttributesInfo info, DateTime trackingPointDate)
        {
            string trackingPointString;
            var businessObjectProperty = MetadataParser.GetProperty(info.MetaDataObjectID, info.MetaDataPropertyID);
            if (!businessObjectProperty.IsTime)
            {
                trackingPointString = trackingPointDate.ToShortDateString();
            }
            else
            {
                trackingPointString = trackingPointDate.ToShortTimeString();
            }
            return trackingPointString;
        }

        /// <summary>
        /// Rewrites the displayed values of tracking point date cells on the selected entry after a
        /// date changed. It returns early unless the element is a SchedulingAttributesInfo of
        /// tracking point metadata with a DateTime property, and unless a fresh cached owner entity
        /// exists. If _affectedTrackingPoints holds entries, every matching cell is updated from
        /// them. Otherwise, outside a date write, only this cell is updated from the freshly cached
        /// point.
        /// </summary>
        private void RefreshTrackingPointAttributesInfo(object element)
        {
            var info = element as SchedulingAttributesInfo;

            if (info == null)
            {
                return;
            }

            var metaDataObject = LormeNix.Common.BusinessEntities.Metadata.GetBusinessObjectMetadata(info.MetaDataObjectID);

            // Only handle the event when the calendar attribute is tracking point metadata.
            if (!metaDataObject.IsBusinessObjectType(typeof(TrackingPoint)))
            {
                return;
            }

            // Resolves which owner's database id the attribute refers to at the calendar's
            // scheduling level. The same id is used to load the entity and to find the tracking
            // point.
            var entityOwnerId = _scheduledEntityManagerBC.GetEntityOwnerId(info, SelectedCalendar.SchedulingLevel);
            var entity = GetTrackableEntity(info, entityOwnerId);
            //Get a fresh copy of the entity, because the info.Entity doesn't have the new Tracking Pt date yet.
            var freshEntity = EntityCacheFactory.Instance.GetCache(entity.GetType()).GetValue(entity.Id) as ITrackableEntity;

            if (freshEntity == null)
            {
                return;
            }

            var businessObjectProperty = MetadataParser.GetProperty(info.MetaDataObjectID, info.MetaDataPropertyID);

            // Only deal with Tracking Point Metadata that are datetime based.
            if (businessObjectProperty.DataType != typeof(DateTime))
            {
                return;
            }

            // Cells are only refreshed when the selected item is a ScheduledEntity. Servicing
            // periods and trips are skipped.
            var info1 = SelectedScheduledItem.Value as ScheduledEntity;
            if (info1 != null)
            {
                IList<Tuple<SchedulingAttributesInfo, TrackingPoint>> attributesAndTrackingPointsToUpdate = new List<Tuple<SchedulingAttributesInfo, TrackingPoint>>();

                // We still have some tracking point values left to resolve for dependent tracking points
                if (_affectedTrackingPoints.Any())
                { 
                    // Only cells with at least one configuration id are considered. The first id
                    // is compared with each affected point's TrackingPointDefinitionId, and the
                    // first point that matches is used.
                    foreach (var attri in info1.AttributesInfoList.Where(item => item.ConfigurationID.Any()))
                    {

                        var trackingPointToUpdate =
                            _affectedTrackingPoints.FirstOrDefault(
                                tp =>
                                    tp.TrackingPointDefinitionId ==
                                    attri.ConfigurationID.First());

                        if (trackingPointToUpdate != null)
                        {
                            attributesAndTrackingPointsToUpdate.Add(
                                new Tuple<SchedulingAttributesInfo, TrackingPoint>(attri,
                                    trackingPointToUpdate));
                        }
                    }
                }
                else if (!_isUpdatingDate)
                {
                    // Finds the database id of the tracking point behind this cell. If the fresh
                    // entity has no point with that id, the pair gets a null point and the cell is
                    // cleared below.
                    var tpDbId = _scheduledEntityManagerBC.GetTrackingPointDbId(info, info1.OwnerType, entityOwnerId);

                    var freshTrackingPoint =
                        freshEntity.TrackingPoints.FirstOrDefault(
                            tp => tp.DatabaseId == tpDbId);

                    attributesAndTrackingPointsToUpdate.Add(
                        new Tuple<SchedulingAttributesInfo, TrackingPoint>(info,
                            freshTrackingPoint));                
                }

                foreach (var o in attributesAndTrackingPointsToUpdate)
                {
                    // The edit handler is detached while Value is assigned, so writing the
                    // recalculated text into the cell is not treated as a user edit that would
                    // save again. It is attached again right after.
                    o.Item1.PropertyChanged -= OnScheduledEntityPropertyChanged;
                    if (o.Item2 != null &&  o.Item2.TrackingPointDate.HasValue)
                    {
                        // Stored dates are converted to local time before formatting, the reverse
                        // of the ToUniversalTime applied when a date is saved.
                        o.Item1.Value = FormatTrackingPointValueString(o.Item1, o.Item2.TrackingPointDate.Value.ToLocalTime());
                    }
                    else
                    {
                        // A point that cannot be found, or that has no date, shows as an empty
                        // cell.
                        o.Item1.Value = string.Empty;
                    }

                    o.Item1.PropertyChanged += OnScheduledEntityPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Reacts to a change of the controller's single selected item. With a selected item it
        /// re-hooks the attribute edit handler; with none it runs and clears the stored unsubscribe
        /// actions. Command states are refreshed in both cases. All of this is skipped while Shift
        /// or Control is held.
        /// </summary>
        private void SetSelectedScheduledEntity(object sender, EventArgs e)
        {
            if (!ShiftOrControlKeyPressed)
            {

                if (_controller.SelectedScheduledItem.Value != null)
                {
                    AddCalendarAttributesEvent();
                   
                }
                else
                {
                    // Remove all the handlers attached to the previously selected entry.
                    foreach (var action in _disposables)
                    {
                        action();
                    }
                    _disposables.Clear();
                }
                UpdateCommands();
            }
        }

        /// <summary>
        /// Handles the controller's CalendarChanged and SelectedCalendarItem changes. When fired, raises the
        /// CompleteJobCommand.CanExecuteChanged event and saves the day's schedule priority.
        /// </summary>
        /// <param name="sender">The reference to the object executing the handler.</param>
        /// <param name="e">Event Arguments.</param>
        private void ControllerSelectedCalendarItemChanged(object sender, EventArgs e)
        {
            // Trips have no completion, so the complete-job command is not re-queried while trips
            // are shown. BeginInvoke at ApplicationIdle defers the re-query until the dispatcher
            // has finished higher-priority work, so it runs after the view has settled.
            if (!IsTripsShowing.Value)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _completeJobCommand.RaiseCanExecuteChanged();
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            }
            // Persists the priority order of the selected day on every calendar or selected-day
            // change, whether or not trips are showing.
            _controller.SaveSelectedDaySchedulePriority();
        }

        /// <summary>
        /// Saves a user's edit of one attribute cell back to the owning business entity. The
        /// metadata property decides the branch: tracking point fields, payment type or category
        /// selections, user-defined values, scheduling unit size, notes, or estimator and designer.
        /// Each branch works on a cloned entity and checks entity locks before saving. The finally
        /// block restores the cursor and re-hooks handlers on the selected entry, whatever path was
        /// taken.
        /// </summary>
        private void OnScheduledEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The wait cursor is shown for the whole save and reset in the finally block,
                // including after early returns and exceptions.
                Mouse.OverrideCursor = Cursors.Wait;

                var info = sender as SchedulingAttributesInfo;
                if (info == null)
                {
                    return;
                }

                var businessObjectProperty = MetadataParser.GetProperty(info.MetaDataObjectID, info.MetaDataPropertyID);

                // Value is not required for Tracking Points or User Defined Fields. Will save an empty Date or an empty UDF, or will use the Default Configured value for INT/BOOL
                if (!string.IsNullOrWhiteSpace(info.Value) ||
                    (string.IsNullOrWhiteSpace(info.Value) &&
                     (businessObjectProperty.DataType == typeof (DateTime) ||
                      businessObjectProperty.Id == LormeNix.Common.BusinessEntities.Metadata.UserDefinedFieldBusinessPropertyValue ||
                      businessObjectProperty.Id == LormeNix.Common.BusinessEntities.Metadata.TrackingPointBusinessPropertySelectionList)))
                {
                    // Handlers are removed from the cells of every selected entry, so cell changes
                    // caused during the save do not re-enter this method. They are added back in
                    // the finally block.
                    RemoveEventsFromSelectedCalendarItem();

                    // A zero OwnerId means the cell has no persisted owner, and nothing is saved.
                    if (info.OwnerId != 0)
                    {
                        ProjectManagerBC projectMgr = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();

                        OrderTransactionManagerBC oTMgr = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();

                        StructureManagerBC strucMgr = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();

                        GroupManagerBC grpMgr = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();

                        ItemManagerBC itemMgr = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();

                        var entityOwnerId = _scheduledEntityManagerBC.GetEntityOwnerId(info, SelectedCalendar.SchedulingLevel);

                        // Derives the owning order transaction and structure database ids from the
                        // owner type. Either is 0 when the owner type has none, such as a project.
                        var orderTransactionDbId = GetOrderTransactionDatabaseIdFromInfo(info, entityOwnerId, grpMgr);

                        var structureDBId = GetStructureDatabaseIdFromInfo(info, entityOwnerId, grpMgr, itemMgr);

                        var businessObject = LormeNix.Common.BusinessEntities.Metadata.GetBusinessObjectMetadata(info.MetaDataObjectID);
                        // Filled by each GetClonedOrderTransaction call. It tells whether the
                        // cloned order transaction is locked, and branches skip their update when
                        // it is.
                        bool entityIsLocked = false;

                        //Business properties are either tracking point or tracking values
                        if (businessObject.Id == LormeNix.Common.BusinessEntities.Metadata.BusinessObjectTrackingPoint
                            || businessObject.Id == LormeNix.Common.BusinessEntities.Metadata.FlattenedTrackingPoint)
                        {
                            // Both tracking point metadata shapes, the plain one and the flattened
                            // one, are handled by the same path.
                            var trackableEntity = _scheduledEntityManagerBC.GetTrackableEntity(info.OwnerType, entityOwnerId);
                            // Passed as the inactive flag to UpdateTrackingPoint. It stays true
                            // except for items, and for groups whose proxy comes back null.
                            bool trackableEntityInactive = true;
                            var scheduledItem = SelectedScheduledItem.Value as ScheduledEntity;
                            if (scheduledItem != null)
                            {
                                // A zero id means the owner has no tracking point for this
                                // definition, and the warning below is shown instead of saving.
                                var confTracPtId = _scheduledEntityManagerBC.GetTrackingPointDbId(info, info.OwnerType, entityOwnerId);

                                //If Tracking point does not exist on the trackableentity link collection, there is nothing to change
                                if (confTracPtId != 0)
                                {
                                    if (info.OwnerType == BusinessObjectType.OrderTransaction)
                                    {
                                        new AuditTarget(BusinessEntityProxy.CreateProxy((OrderTransaction) trackableEntity, true));
                                    }
                                    else if (info.OwnerType == BusinessObjectType.Structure)
                                    {
                                        new AuditTarget(BusinessEntityProxy.CreateProxy((Structure) trackableEntity, true));
                                    }
                                    else if (info.OwnerType == BusinessObjectType.DeliveryGroup || info.OwnerType == BusinessObjectType.ProductionGroup || info.OwnerType == BusinessObjectType.StructureDeliveryGroup || info.OwnerType == BusinessObjectType.DeliveryGroupProductionSequence)
                                    {
                                        var group = BusinessEntityProxy.CreateProxy((Group)trackableEntity, false);

                                        if (group != null)                                            
                                        {
                                            new AuditTarget(group);
                                        }
                                        else
                                        {
                                            //If the group has been deleted it cannot be updated
                                            trackableEntityInactive = false;
                                        }
                                    }
                                    else if (info.OwnerType == BusinessObjectType.Item)
                                    {
                                        trackableEntityInactive = false;
                                    }                                        

                                    // Works on a clone of the single tracking point with the
                                    // configured database id, so the owner's own point is not
                                    // changed before the updater runs.
                                    var trackingPoint = trackableEntity.TrackingPoints.Single(tp => tp.DatabaseId == confTracPtId).Clone() as TrackingPoint;

                                    var definitionManagerBC = ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionManagerBC, TrackingPointDefinition>();

                                    // Resolves a TrackingPointItem from the Unity container with
                                    // explicit constructor arguments. Dependent tracking points
                                    // are not processed and the item is not cancellable.
                                    var defintion = _container.Resolve<TrackingPointItem>(
                                            new ParameterOverride("definition", definitionManagerBC.Get(trackingPoint.TrackingPointDefinitionId)),
                                            new ParameterOverride("trackingPoint", trackingPoint),
                                            new ParameterOverride("trackableEntity", trackableEntity),
                                            new ParameterOverride("trackingPointUpdater", _trackingPointUpdater),
                                            new ParameterOverride("processDependentTrackingPoints", false),
                                            new ParameterOverride("cancellable", false));

                                    var trackingPointManagerBC = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>();

                                    // Stays true for every non-date field. The date path clears it
                                    // because SetTrackingPointDate does the saving itself.
                                    bool processUpdate = true;
                                    if (businessObjectProperty.DataType == typeof(DateTime))
                                    {
                                        // A date edit raised while another date is still being
                                        // written is ignored. The guard is reset in the finally
                                        // block even if the write throws.
                                        if (!_isUpdatingDate)
                                        {
                                            
                                            try
                                            {
                                                _isUpdatingDate = true;
                                                
                                                processUpdate = false;

                                                DateTime? updatedTrackingPointDate = null;
                                                DateTime? adjustedDate = null;

                                                if (!string.IsNullOrWhiteSpace(info.Value))
                                                {
                                                    // Convert.ToDateTime parses with the current
                                                    // culture. For a date-only cell the parsed value has
                                                    // a midnight time.
                                                    updatedTrackingPointDate = Convert.ToDateTime(info.Value);

                                                    DateTime currentDay = DateTime.Now;
                                                    // Adds the current hour and minute to the entered
                                                    // value. Example: a date entered at 14:35 becomes
                                                    // that day at 14:35. The result is converted to UTC
                                                    // and adjusted for week-commencing display before it
                                                    // is compared.
                                                    DateTime updateTrackingPointWithCurrentTimeStamp = (updatedTrackingPointDate.Value + new TimeSpan(currentDay.Hour, currentDay.Minute, 0));

                                                    adjustedDate = TrackingPointManagerBC.GetAdjustedDate(updateTrackingPointWithCurrentTimeStamp.ToUniversalTime(), defintion.Definition.IsWeekCommencingShown);
                                                }

                                                // Nothing is saved when the adjusted date equals the
                                                // stored one. A blank cell leaves adjustedDate null,
                                                // so it clears a point that currently has a date.
                                                if (trackingPoint.TrackingPointDate != adjustedDate)
                                                {
                                                    var loggedInUser = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().Get(LogonAPI.Instance.CurrentlyLoggedInUserId);

                                                    // The unadjusted entered date is handed to the
                                                    // updater together with the logged-in user's
                                                    // personnel id. The points it reports as affected
                                                    // replace the previous list, which
                                                    // RefreshTrackingPointAttributesInfo uses to update
                                                    // dependent cells.
                                                    var affectedTrackingPoints = _trackingPointUpdater.SetTrackingPointDate(defintion.Definition, trackingPoint, trackableEntity, defintion, updatedTrackingPointDate, true, loggedInUser?.PersonnelId, true);

                                                    _affectedTrackingPoints.Clear();
                                                    _affectedTrackingPoints.AddRange(affectedTrackingPoints);

                                                    //Refresh the scheduling view, if this tracking point with this date has has a return effect.
                                                    if (trackingPoint.TrackingPointDate != adjustedDate)
                                                    {
                                                        _controller.Refresh(false);
                                                    }
                                                }
                                            }
                                            finally
                                            {
                                                _isUpdatingDate = false;
                                            }
                                        }
                                    }
                                    else if (info.MetaDataPropertyID == LormeNix.Common.BusinessEntities.Metadata.TrackingPointBusinessPropertyUser ||
                                        businessObjectProperty.SourcePropertyId == LormeNix.Common.BusinessEntities.Metadata.TrackingPointBusinessPropertyUser)
                                    {
                                        // Looks the entered name up among active personnel of the
                                        // calendar's facility. Column 0 of the result is matched
                                        // as text and column 1 holds the personnel Guid. First
                                        // throws if no row matches.
                                        var termsCriteria = new SearchCriteria();
                                        termsCriteria.Add(_controller.FacilityCalendar.FacilitiesId);

                                        var personnelId = (Guid)SearchManagerBC.ExecuteDedicatedSearch(DedicatedSearchType.ActiveEmployeePersonnel, termsCriteria).AsEnumerable().First(x => x[0].ToString() == info.Value)[1];

                                        trackingPoint.PersonnelId = personnelId;
                                    }
                                    else if (info.MetaDataPropertyID == LormeNix.Common.BusinessEntities.Metadata.TrackingPointBusinessPropertyIsCompleted ||
                                        businessObjectProperty.SourcePropertyId == LormeNix.Common.BusinessEntities.Metadata.TrackingPointBusinessPropertyIsCompleted)
                                    {
                                        // Convert.ToBoolean accepts only True or False in any
                                        // letter case and throws on other text. The completion
                                        // update runs here, and the general UpdateTrackingPoint
                                        // below still runs because processUpdate stays true.
                                        trackingPoint.IsCompleted = Convert.ToBoolean(info.Value);
                                        trackingPointManagerBC.UpdateForCompletion(trackingPoint);
                                    }
                                    else if (info.MetaDataPropertyID == LormeNix.Common.BusinessEntities.Metadata.TrackingPointBusinessPropertyTextEntry ||
                                        businessObjectProperty.SourcePropertyId == LormeNix.Common.BusinessEntities.Metadata.TrackingPointBusinessPropertyTextEntry)
                                    {
                                        trackingPoint.TextEntry = info.Value;
                                    }
                                    else if (info.MetaDataPropertyID == LormeNix.Common.BusinessEntities.Metadata.TrackingPointBusinessPropertySelectionList ||
                                        businessObjectProperty.SourcePropertyId == LormeNix.Common.BusinessEntities.Metadata.TrackingPointBusinessPropertySelectionList)
                                    {
                                        // Reads the selection list category from the tracking
                                        // point definition of the cell's first configuration id.
                                        // Single requires exactly one list item whose Value equals
                                        // the entered text.
                                        trackingPoint.SelectionListId = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(definitionManagerBC.Get(info.ConfigurationID.First()).SelectionListCategoryId.Value).Single(li => li.Value == info.Value).Id;
                                    }

                                    if (processUpdate)
                                    {
                                        // Saves the non-date tracking point changes made above
                                        // through the shared updater.
                                        _trackingPointUpdater.UpdateTrackingPoint(trackingPoint, trackableEntity, defintion, null, trackableEntityInactive, false, true);
                                    }

                                    // After all has been done, refresh the scheduled item from the database.
                                    var scheduledEntityCache = EntityCacheFactory.Instance.GetCache<ScheduledEntity>();


                                    scheduledEntityCache.GetValue(scheduledItem.Id);
                                    scheduledEntityCache.Remove(scheduledItem.Id);


                                    var updatedScheduledEntity = _scheduledEntityManagerBC.Get(scheduledItem.Id);
                                    scheduledItem.ScheduledDate = updatedScheduledEntity.ScheduledDate;
                                    scheduledItem.TimeStamp = updatedScheduledEntity.TimeStamp;
                                }
                                else
                                {
                                    // Shown when the owner has no tracking point matching the
                                    // cell's configuration.
                                    MessageBoxEx.ShowWarningMessage(LormeNix.Fusion.Resources.Resource.TrackingPoint_ValueNotSetTitle, LormeNix.Fusion.Resources.Resource.TrackingPoint_ValueNotSet); 
                                }
                            }
                        }
                        else if (businessObjectProperty.Id == LormeNix.Common.BusinessEntities.Metadata.OrderTransactionBusinessPropertyPaymentType)
                        {
                            // The order transaction is cloned with its lock state. The payment
                            // method is replaced with the single method-of-payment list item whose
                            // text matches, and the clone is saved only if it is not locked.
                            var editedOT = oTMgr.GetClonedOrderTransaction(orderTransactionDbId, out entityIsLocked, Guid.Empty, true, true, true);
                            if (entityIsLocked == false)
                            {
                                editedOT.PaymentMethod = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.MethodOfPayment, false).Single(li => li.Value == info.Value);

                                oTMgr.Update(editedOT);
                            }
                        }
                        else if (businessObjectProperty.Id == LormeNix.Common.BusinessEntities.Metadata.OrderTransactionBusinessPropertyOTCategory)
                        {
                            // Same pattern as the payment type, using the order category list.
                            var editedOT = oTMgr.GetClonedOrderTransaction(orderTransactionDbId, out entityIsLocked, Guid.Empty, true, true, true);
                            if (entityIsLocked == false)
                            {
                                editedOT.Category = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.OrderCategory, false).Single(li => li.Value == info.Value);
                                oTMgr.Update(editedOT);
                            }
                        }
                        else if (businessObjectProperty.Id == LormeNix.Common.BusinessEntities.Metadata.ProjectBusinessPropertyProjectCategory)
                        {
                            // The project is cloned and its lock is checked directly.
                            // CheckEntityLock shows the lock warning itself, so this branch only
                            // skips the update.
                            var editedProject = projectMgr.Get(Guid.Empty, entityOwnerId).Clone() as Project;
                            entityIsLocked = CheckEntityLock(editedProject.Id);
                            if (entityIsLocked == false)
                            {
                                editedProject.Category = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.ProjectCategory, false).Single(li => li.Value == info.Value);
                                projectMgr.Update(editedProject);
                            }
                        }
                        else if (businessObjectProperty.Id == LormeNix.Common.BusinessEntities.Metadata.StructureBusinessPropertyStructureCategory)
                        {
                            // Both the order transaction lock and the structure's own lock are
                            // checked, and restricted structures are skipped.
                            var orderTransactionId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(structureDBId, BusinessObjectType.Structure.ToString()).Value;

                            var editedOT = oTMgr.GetClonedOrderTransaction(orderTransactionId.Value, out entityIsLocked, orderTransactionId.Key, true, true, true);
                            if (entityIsLocked == false)
                            {
                                var editedStructure = editedOT.Structures.Single(s => s.DatabaseId == structureDBId);

                                entityIsLocked = CheckEntityLock(editedStructure.Id);

                                if (entityIsLocked == false && editedStructure.IsRestricted == false)
                                {
                                    // The audit context is created before Category is assigned and
                                    // the audit procedure runs after, so the two bracket the
                                    // change.
                                    var propertyAuditContext = StaticAuditService.Instance.CreateAuditContext(editedStructure, "CategoryAlias");
                                    editedStructure.Category = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.StructureCategory, false).Single(li => li.Value == info.Value);

                                    StaticAuditService.Instance.BaseAuditProcedure(propertyAuditContext, editedStructure, _auditManager);
                                    strucMgr.Update(editedStructure);
                                }
                            }
                        }
                        else if (businessObjectProperty.Id == LormeNix.Common.BusinessEntities.Metadata.UserDefinedFieldBusinessPropertyValue)
                        {
                            // Loads the cloned entity that owns the user-defined value, and an
                            // audit target for it, by owner type. Owner types not listed in the
                            // switch leave editedUdfGroupEntity null, and nothing is saved.
                            IUserDefinedValuesAccessible editedUdfGroupEntity = null;
                            Guid editedUdfGroupEntityId = Guid.Empty;
                            OrderTransaction orderTransactionEntity = null;
                            Group groupEntity = null;
                            Project projectEntity = null;
                            AuditTarget auditTarget = null;
                            
                            switch (info.OwnerType)
                            {
                                case BusinessObjectType.Project:
                                    projectEntity = projectMgr.Get(Guid.Empty, entityOwnerId).Clone() as Project;
                                    editedUdfGroupEntityId = projectEntity.Id;
                                    editedUdfGroupEntity = projectEntity;
                                    auditTarget = new AuditTarget(BusinessEntityProxy.CreateProxy(projectEntity, true));
                                    break;
                                case BusinessObjectType.OrderTransaction:
                                    orderTransactionEntity = oTMgr.GetClonedOrderTransaction(entityOwnerId, out entityIsLocked, Guid.Empty, true, true, true);
                                    editedUdfGroupEntityId = orderTransactionEntity.Id;
                                    editedUdfGroupEntity = orderTransactionEntity;
                                    auditTarget = new AuditTarget(BusinessEntityProxy.CreateProxy(orderTransactionEntity, true));

                                    break;
                                case BusinessObjectType.Structure:
                                    {
                                        // Structures and items are edited inside their cloned
                                        // order transaction, which is also what gets saved for
                                        // them below.
                                        var orderTransactionIdStructure = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, BusinessObjectType.Structure.ToString()).Value;
                                        orderTransactionEntity = oTMgr.GetClonedOrderTransaction(orderTransactionIdStructure.Value, out entityIsLocked, orderTransactionIdStructure.Key, true, true, true);

                                        var editedStructure = orderTransactionEntity.Structures.Single(s => s.DatabaseId == entityOwnerId);
                                        editedUdfGroupEntityId = editedStructure.Id;
                                        editedUdfGroupEntity = editedStructure;
                                        // Refreshes the structure's audit description before the
                                        // audit target is built from it.
                                        strucMgr.UpdateAuditDescription(editedStructure, null);
                                        
                                        auditTarget = new AuditTarget(BusinessEntityProxy.CreateProxy(editedStructure, true));
                                    }
                                    break;
                                case BusinessObjectType.StructureDeliveryGroup:
                                case BusinessObjectType.DeliveryGroupProductionSequence:
                                    {
                                        // The custom function returns a tuple. Item2 is the order
                                        // transaction database id, Item1 is its Guid, and Item3 is
                                        // the structure Guid under which the group is found.
                                        var groupdetails = TransactionManager.DefaultInstance.ExecuteCustomFunction(GroupBC.CustomFunction.GetRootIdFromGroup, typeof(Group), new object[] { entityOwnerId, BusinessObjectTypeToGroupType(info.OwnerType) }) as Tuple<Guid, long, Guid?, GroupType>;
                                        orderTransactionEntity = oTMgr.GetClonedOrderTransaction(groupdetails.Item2, out entityIsLocked, groupdetails.Item1, true, true, true);

                                        groupEntity = orderTransactionEntity.Structures.Single(s => s.Id == groupdetails.Item3.Value).Groups.First(g => g.DatabaseId == entityOwnerId);
                                        editedUdfGroupEntityId = groupEntity.Id;
                                        editedUdfGroupEntity = groupEntity;

                                        auditTarget = new AuditTarget(BusinessEntityProxy.CreateProxy(groupEntity, true));
                                    }
                                    break;
                                case BusinessObjectType.Item:
                                    {
                                        var orderTransactionIdItem = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, BusinessObjectType.Item.ToString()).Value;
                                        orderTransactionEntity = oTMgr.GetClonedOrderTransaction(orderTransactionIdItem.Value, out entityIsLocked, orderTransactionIdItem.Key, true, true, true);

                                        // Takes the first item of the cloned order transaction
                                        // with the owner's database id, then the single structure
                                        // that contains it.
                                        var editedItem = itemMgr.GetItems(orderTransactionEntity, false).First(i => i.DatabaseId == entityOwnerId);
                                        var editedStructure = orderTransactionEntity.Structures.Single(s => s.Id == editedItem.StructureId);
                                        strucMgr.UpdateAuditDescription(editedStructure, null);

                                        editedUdfGroupEntityId = editedItem.Id;

                                        editedUdfGroupEntity = editedItem;
                                        // Copies the refreshed structure audit description onto
                                        // the item, so the item's audit record carries it.
                                        editedItem.StructureAuditDescription = editedStructure.AuditDescription;
                                        auditTarget = new AuditTarget(BusinessEntityProxy.CreateProxy(editedItem, true));
                                    }
                                    break;
                                case BusinessObjectType.InvoiceGroup:
                                    {
                                        var groupdetails = TransactionManager.DefaultInstance.ExecuteCustomFunction(GroupBC.CustomFunction.GetRootIdFromGroup, typeof(Group), new object[] { entityOwnerId, BusinessObjectTypeToGroupType(info.OwnerType) }) as Tuple<Guid, long, Guid?, GroupType>;
                                        orderTransactionEntity = oTMgr.GetClonedOrderTransaction(groupdetails.Item2, out entityIsLocked, groupdetails.Item1, true, true, true);

                                        groupEntity = orderTransactionEntity.InvoiceGroups.First(g => g.DatabaseId == entityOwnerId);
                                        editedUdfGroupEntityId = groupEntity.Id;
                                        editedUdfGroupEntity = groupEntity;

                                        auditTarget = new AuditTarget(BusinessEntityProxy.CreateProxy(groupEntity, true));
                                    }
                                    break;
                                case BusinessObjectType.SupplierGroup:
                                    {
                                        var groupdetails = TransactionManager.DefaultInstance.ExecuteCustomFunction(GroupBC.CustomFunction.GetRootIdFromGroup, typeof(Group), new object[] { entityOwnerId, BusinessObjectTypeToGroupType(info.OwnerType) }) as Tuple<Guid, long, Guid?, GroupType>;
                                        orderTransactionEntity = oTMgr.GetClonedOrderTransaction(groupdetails.Item2, out entityIsLocked, groupdetails.Item1, true, true, true);

                                        groupEntity = orderTransactionEntity.SupplierGroups.First(g => g.DatabaseId == entityOwnerId);
                                        editedUdfGroupEntityId = groupEntity.Id;
                                        editedUdfGroupEntity = groupEntity;

                                        auditTarget = new AuditTarget(BusinessEntityProxy.CreateProxy(groupEntity, true));
                                    }
                                    break;
                            }

                            // Only the edited entity's own lock is checked here. CheckEntityLock
                            // warns when another user holds the lock.
                            if (editedUdfGroupEntity != null && CheckEntityLock(editedUdfGroupEntityId) == false)
                            {
                                // SingleOrDefault throws if the entity holds two values for the
                                // same field, and returns null if it has none yet.
                                var editedFieldValue = editedUdfGroupEntity.UserDefinedValues.SingleOrDefault(udv => udv.UserDefinedFieldId == info.ConfigurationID.First());

                                // With no value for this field, the facility's configured
                                // user-defined fields for the owner's level are added to the
                                // entity, and the lookup is repeated.
                                if (editedFieldValue == null)
                                {
                                    IList<BrokenRule> brokenRuleList = new List<BrokenRule>();

                                    //refresh the configured UDF
                                    var facility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(_controller.CurrentFacility.Id);
                                    // Default level. Each case of the switch below sets the level
                                    // and the dynamic property calculators for the owner's type.
                                    var udfLevel = UserDefinedFieldLevel.OrderTransaction;

                                    IEnumerable<IDynamicPropertyCalculator> calculators = null;

                                    switch (info.OwnerType)
                                    {
                                        case BusinessObjectType.Project:
                                            udfLevel = UserDefinedFieldLevel.Project;

                                            var projectCalculatorProvider = new DynamicPropertyCalculatorProvider();
                                            calculators = projectCalculatorProvider.GetCalculators(editedUdfGroupEntity as Project);
                                            break;
                                        case BusinessObjectType.OrderTransaction:
                                            udfLevel = UserDefinedFieldLevel.OrderTransaction;

                                            var otCalculatorProvider = new DynamicPropertyCalculatorProvider();
                                            calculators = otCalculatorProvider.GetCalculators(editedUdfGroupEntity as OrderTransaction);
                                            break;
                                        case BusinessObjectType.Structure:
                                            udfLevel = UserDefinedFieldLevel.Structure;

                                            var strucClaculatorProvider = new DynamicPropertyCalculatorProvider();
                                            calculators = strucClaculatorProvider.GetCalculators(editedUdfGroupEntity as Structure);
                                            break;
                                        case BusinessObjectType.DeliveryGroupProductionSequence:
                                            udfLevel = UserDefinedFieldLevel.StructureProductionGroup;

                                            var productionGroupCalculatorProvider = new DynamicPropertyCalculatorProvider();
                                            calculators = productionGroupCalculatorProvider.GetCalculators((StructureGroup)(editedUdfGroupEntity as StructureProductionGroup));
                                            break;
                                        case BusinessObjectType.StructureDeliveryGroup:
                                            udfLevel = UserDefinedFieldLevel.StructureDeliveryGroup;

                                            var deliveryGroupCalculatorProvider = new DynamicPropertyCalculatorProvider();
                                            calculators = deliveryGroupCalculatorProvider.GetCalculators((StructureGroup)(editedUdfGroupEntity as StructureDeliveryGroup));
                                            break;
                                        case BusinessObjectType.InvoiceGroup:
                                            udfLevel = UserDefinedFieldLevel.InvoiceGroup;

                                            var invoiceGroupCalculatorProvider = new DynamicPropertyCalculatorProvider();
                                            calculators = invoiceGroupCalculatorProvider.GetCalculators(editedUdfGroupEntity as InvoiceGroup);
                                            break;
                                        case BusinessObjectType.SupplierGroup:
                                            udfLevel = UserDefinedFieldLevel.SupplierGroup;

                                            var supplierGroupCalculatorProvider = new DynamicPropertyCalculatorProvider();
                                            calculators = supplierGroupCalculatorProvider.GetCalculators(editedUdfGroupEntity as SupplierGroup);
                                            break;
                                        case BusinessObjectType.Item:
                                            udfLevel = UserDefinedFieldLevel.Item;

                                            var itemCalculatorProvider = new DynamicPropertyCalculatorProvider();
                                            calculators = itemCalculatorProvider.GetCalculators(editedUdfGroupEntity as Item);
                                            break;
                                    }

                                    // The cached copy of the entity is the second argument. If the
                                    // entity is not cached, nothing is added, brokenRuleList stays
                                    // empty and the repeated lookup still finds no value.
                                    var cachedEntity = EntityCacheFactory.Instance.GetCache(editedUdfGroupEntity.GetType()).GetValue(editedUdfGroupEntity.Id);

                                    if (cachedEntity != null)
                                    {
                                        brokenRuleList = ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>()
                                            .AddNewUserDefinedValuesToParent(facility.UserDefinedFieldCollection, udfLevel, editedUdfGroupEntity, cachedEntity as IUserDefinedValuesAccessible, facility.Id, calculators);
                                    }

                                    // Broken rules are shown, but processing continues with
                                    // whatever value the repeated lookup finds.
                                    if (brokenRuleList != null && brokenRuleList.Any())
                                    {
                                        MessageBoxEx.ShowErrorMessages(Resource.System_Error_SavingData, brokenRuleList);
                                    }

                                    editedFieldValue = editedUdfGroupEntity.UserDefinedValues.SingleOrDefault(udv => udv.UserDefinedFieldId == info.ConfigurationID.First());
                                }

                                if (editedFieldValue != null)
                                {
                                    _udfAuditAssociateNameDetails.Clear();
                                    // The auditor resolves associate ids to names through
                                    // ResolveUDFAssociateName for the duration of this audit. The
                                    // delegate is reset to null afterwards.
                                    _auditManager.Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = ResolveUDFAssociateName;
                                    // The audit context for AuditValue, keyed by the field id, is
                                    // created before the value is changed, so the audit covers the
                                    // old and the new value.
                                    var propertyAuditContext = AuditContext.CreateContext(editedFieldValue, auditTarget).GetPropertyAuditContext("AuditValue", editedFieldValue.UserDefinedFieldId);

                                    // set custom Associate Name Resolver delegate here if UDF is drop down or UDF is survey question with drop down
                                    if (editedFieldValue.UserDefinedField.DataType == DataType.SelectionList)
                                    {
                                        // Category of the user-defined field's selection list.
                                        // Value throws if the field has no category.
                                        var selectionListCatId = ManagerBCMapper.Instance.GetManagerBC<UserDefinedFieldManagerBC, UserDefinedField>().Get(info.ConfigurationID.First()).SelectionListCategoryId;

                                        var availableUDFItems = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(selectionListCatId.Value);
                                        ApplicationSelectionListItem oldSelectedItem = null;
                                        if (editedFieldValue.ValueId != null)
                                        {
                                            oldSelectedItem = availableUDFItems.SingleOrDefault(li => li.Id == editedFieldValue.ValueId.Value);
                                        }
                                        var selectedItem = availableUDFItems.SingleOrDefault(li => li.Value == info.Value);

                                        // create dictionary for Associate Name Resolution---------
                                        _udfAuditAssociateNameDetails[oldSelectedItem?.Id ?? Guid.Empty] = oldSelectedItem?.Value ?? string.Empty;
                                        // The new item's id, or Guid.Empty when no list item
                                        // matches the entered text, is what gets stored.
                                        _udfAuditAssociateNameDetails[selectedItem?.Id ?? Guid.Empty] = selectedItem?.Value ?? string.Empty;
                                        // -----------

                                        editedFieldValue.ValueId = selectedItem?.Id ?? Guid.Empty;
                                    }

                                    else if (editedFieldValue.UserDefinedField.DataType == DataType.Employee)
                                    {
                                        // For employee fields the previous employee is loaded from
                                        // the stored id. The new one is found by matching the
                                        // entered name among active personnel of the facility,
                                        // then fetched by personnel id.
                                        Employee oldSelectedPerson = null;
                                        if (editedFieldValue.ValueId != null)
                                        {
                                            var employeeManagerBC = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>();
                                            oldSelectedPerson = employeeManagerBC.Get(editedFieldValue.ValueId.Value);
                                        }

                                        var termsCriteria = new SearchCriteria();
                                        termsCriteria.Add(_controller.FacilityCalendar.FacilitiesId);

                                        var personnelId = (Guid)SearchManagerBC.ExecuteDedicatedSearch(DedicatedSearchType.ActiveEmployeePersonnel, termsCriteria).AsEnumerable().First(x => x[0].ToString() == info.Value)[1];
                                        var selectedPerson =
                                            ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().GetEmployeeByPersonnelId(personnelId);

                                        // create dictionary for Associate Name Resolution---------
                                        _udfAuditAssociateNameDetails[oldSelectedPerson?.Id ?? Guid.Empty] = oldSelectedPerson?.FullName ?? string.Empty;
                                        _udfAuditAssociateNameDetails[selectedPerson?.Id ?? Guid.Empty] = selectedPerson?.FullName ?? string.Empty;
                                        editedFieldValue.ValueId = selectedPerson?.Id ?? Guid.Empty;
                                    }

                                    else
                                    {
                                        // Any other data type stores the entered text as it is.
                                        editedFieldValue.FieldValue = info.Value;
                                    }

                                    StaticAuditService.Instance.BaseAuditProcedure(propertyAuditContext, editedFieldValue, _auditManager, false);
                                    // The resolver delegate and the name map are cleared once this
                                    // audit is done, so a later audit does not use stale names.
                                    _auditManager.Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = null;
                                    _udfAuditAssociateNameDetails.Clear();

                                    // Chooses the save call for the owner type. Order
                                    // transactions, structures and items are saved as the whole
                                    // cloned order transaction. Groups are saved through their
                                    // group save method. Each save receives the collected history
                                    // records.
                                    if (info.OwnerType == BusinessObjectType.OrderTransaction || info.OwnerType == BusinessObjectType.Structure || info.OwnerType == BusinessObjectType.Item)
                                    {
                                        oTMgr.Update(orderTransactionEntity, _auditManager.HistoryRecords);
                                    }
                                    else if (info.OwnerType == BusinessObjectType.StructureDeliveryGroup || info.OwnerType == BusinessObjectType.DeliveryGroupProductionSequence)
                                    {
                                        bool ignoreConcurrencyExceptions;
                                        bool generationNumberUpdated;

                                        grpMgr.SaveStructureGroup(groupEntity, null, groupEntity.ParentId, groupEntity.ParentDbId, null, _auditManager.HistoryRecords, out ignoreConcurrencyExceptions, out generationNumberUpdated);
                                    }
                                    else if (info.OwnerType == BusinessObjectType.Project)
                                    {
                                        projectMgr.Update(projectEntity, _auditManager.HistoryRecords);
                                    }
                                    else if (info.OwnerType == BusinessObjectType.InvoiceGroup)
                                    {
                                        grpMgr.SaveInvoiceGroup(groupEntity as InvoiceGroup, orderTransactionEntity, _auditManager.HistoryRecords);
                                    }
                                    else if (info.OwnerType == BusinessObjectType.SupplierGroup)
                                    {
                                        grpMgr.SaveSupplierGroup(groupEntity as SupplierGroup, orderTransactionEntity, _auditManager.HistoryRecords);
                                    }
                                    else
                                    {
                                        grpMgr.SaveProjectGroup(groupEntity as ProjectGroup, _auditManager.HistoryRecords);
                                    }
                                }
                                else
                                {
                                    MessageBoxEx.ShowWarningMessage(LormeNix.Fusion.Resources.Resource.UserDefinedValue_ValueNotSetTitle, LormeNix.Fusion.Resources.Resource.UserDefinedValue_ValueNotSet); 
                                }
                                // History records are cleared after each attempt at a user-defined
                                // value, whether it was saved or the warning was shown.
                                _auditManager.ClearHistoryRecords();
                            }
                        }
                        else if (businessObjectProperty.Id == LormeNix.Common.BusinessEntities.Metadata.CalendarUnitBusinessPropertyUnitSize && !_controller.SplitJobOperationInProgress)
                        {
                            ITrackableEntity trackableEntity = null;
                            Guid unitLockId = Guid.Empty;
                            OrderTransaction orderTransactionEntity = null;
                            Group groupEntity = null;

                            // Each owner type yields the trackable entity holding the scheduling
                            // units, and the Guid used for the lock check.
                            if (info.OwnerType == BusinessObjectType.OrderTransaction)
                            {
                                var orderTransactionId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, BusinessObjectType.OrderTransaction.ToString()).Value;

                                orderTransactionEntity = oTMgr.GetClonedOrderTransaction(orderTransactionId.Value, out entityIsLocked, orderTransactionId.Key, true, true, true);
                                unitLockId = orderTransactionEntity.Id;
                                trackableEntity = orderTransactionEntity;
                            }
                            else if (info.OwnerType == BusinessObjectType.Structure)
                            {
                                var orderTransactionIdStructure = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, BusinessObjectType.Structure.ToString()).Value;

                                orderTransactionEntity = oTMgr.GetClonedOrderTransaction(orderTransactionIdStructure.Value, out entityIsLocked, orderTransactionIdStructure.Key, true, true, true);
                                var clonedStructure = orderTransactionEntity.Structures.Single(s => s.DatabaseId == entityOwnerId);
                                unitLockId = clonedStructure.Id;
                                trackableEntity = clonedStructure;
                            }
                            else if (info.OwnerType == BusinessObjectType.DeliveryGroup || info.OwnerType == BusinessObjectType.ProductionGroup)
                            {
                                // Delivery and production groups are cloned directly. They have no
                                // order transaction in this branch.
                                groupEntity = grpMgr.GetGroupByIdAndType(entityOwnerId, BusinessObjectTypeToGroupType(info.OwnerType)).Clone() as Group;
                                unitLockId = groupEntity.Id;
                                trackableEntity = groupEntity;
                            }
                            else if (info.OwnerType == BusinessObjectType.StructureDeliveryGroup || info.OwnerType == BusinessObjectType.DeliveryGroupProductionSequence)
                            {
                                var groupType = BusinessObjectTypeToGroupType(info.OwnerType);
                                
                                var orderTransactionIdOfGroup = grpMgr.GetOtDatabaseIdOfGroup(entityOwnerId, groupType);

                                orderTransactionEntity = oTMgr.GetClonedOrderTransaction(orderTransactionIdOfGroup.Value, out entityIsLocked, orderTransactionIdOfGroup.Key, false, true, true);
                                groupEntity = grpMgr.GetGroupByIdAndType(entityOwnerId, groupType).Clone() as Group;
                                unitLockId = groupEntity.Id;
                                trackableEntity = groupEntity;
                            }
                            else if (info.OwnerType == BusinessObjectType.Item)
                            {
                                var orderTransactionIdItem = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, BusinessObjectType.Item.ToString()).Value;

                                orderTransactionEntity = oTMgr.GetClonedOrderTransaction(orderTransactionIdItem.Value, out entityIsLocked, orderTransactionIdItem.Key, true, true, true);

                                ComponentItem editedItem = null;

                                // Component items are searched structure by structure, stopping at
                                // the first structure that contains the owner's database id.
                                foreach (var structure in orderTransactionEntity.Structures)
                                {
                                    editedItem = strucMgr.GetComponentItems(structure)
                                        .Where(i => i.DatabaseId == entityOwnerId).SingleOrDefault();

                                    if (editedItem != null)
                                    {
                                        break;
                                    }
                                }
                                unitLockId = editedItem.Id;
                                trackableEntity = editedItem;
                            }

                            if (CheckEntityLock(unitLockId) == false)
                            {
                                // The scheduling unit is the one whose CalendarID equals the
                                // cell's first configuration id.
                                var schedulingUnit =
                                    trackableEntity.SchedulingUnitsCollection.SingleOrDefault(
                                        su => su.CalendarID == info.ConfigurationID.First());

                                if (schedulingUnit != null)
                                {
                                    decimal parsedUnitSize;
                                    // Decimal.TryParse uses the current culture. Text that does
                                    // not parse shows a warning and saves nothing.
                                    if (Decimal.TryParse(info.Value, out parsedUnitSize))
                                    {
                                        var editedScheduledEntity = SelectedScheduledItem.Value as ScheduledEntity;
                                        // The selected entry's own unit size is updated first
                                        // through the scheduled entity manager, which can lead to
                                        // a view refresh.
                                        UpdateScheduledEntityUnitSize(editedScheduledEntity, parsedUnitSize);

                                        // The owner's unit size becomes the new size plus the
                                        // sizes of the other loaded entries for the same owner.
                                        // Example: entries sized 2, 3 and 5, with the 3 changed to
                                        // 4, give 2 + 4 + 5 = 11. Entries not in ScheduledEntities
                                        // are not counted.
                                        var combinedUnitSize = parsedUnitSize;

                                        foreach (var se in ScheduledEntities.OfType<ScheduledEntity>().Where(se => se.OwnerDbId == entityOwnerId && se.OwnerType == info.OwnerType))
                                        {
                                            if (se != editedScheduledEntity)
                                            {
                                                combinedUnitSize += se.UnitSize;
                                            }
                                        }

                                        schedulingUnit.UnitSize = combinedUnitSize;

                                        // Unit-size saves pass no history records.
                                        if (info.OwnerType == BusinessObjectType.OrderTransaction || info.OwnerType == BusinessObjectType.Structure || info.OwnerType == BusinessObjectType.Item)
                                        {
                                            oTMgr.Update(orderTransactionEntity);
                                        }
                                        else if (info.OwnerType == BusinessObjectType.StructureDeliveryGroup || info.OwnerType == BusinessObjectType.DeliveryGroupProductionSequence)
                                        {
                                            bool ignoreConcurrencyExceptions;
                                            bool generationNumberUpdated;

                                            grpMgr.SaveStructureGroup(groupEntity, null, groupEntity.ParentId, groupEntity.ParentDbId, null, Enumerable.Empty<HistoryRecord>(), out ignoreConcurrencyExceptions, out generationNumberUpdated);
                                        }
                                        else
                                        {
                                            grpMgr.SaveProjectGroup(groupEntity as ProjectGroup, Enumerable.Empty<HistoryRecord>());
                                        }
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowWarningMessage(LormeNix.Fusion.Resources.Resource.SchedulingUnitValue_ValueNotSetTitle, LormeNix.Fusion.Resources.Resource.SchedulingUnitValue_InvalidNewValue); 
                                    }
                                }
                                else
                                {
                                    MessageBoxEx.ShowWarningMessage(LormeNix.Fusion.Resources.Resource.SchedulingUnitValue_ValueNotSetTitle, LormeNix.Fusion.Resources.Resource.SchedulingUnitValue_ValueNotSet);
                                }
                            }
                        }
                        else if (NotesFieldBusinessPropertyIds.Contains(businessObjectProperty.Id)) // Notes
                        {
                            // The order transaction id pair is looked up from the order
                            // transaction database id derived earlier, then the order transaction
                            // is cloned with its lock flag.
                            var orderTransactionIdNotes = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(orderTransactionDbId, BusinessObjectType.OrderTransaction.ToString()).Value;
                            var editedOT = oTMgr.GetClonedOrderTransaction(orderTransactionIdNotes.Value, out entityIsLocked, orderTransactionIdNotes.Key, true, true, true);

                            long? structureDatabaseId = null;

                            // Structure notes need the owning structure. Structure groups and
                            // items use the derived structure id, and a structure owner uses its
                            // own id. Other owners leave structure null, so structure-note
                            // properties are skipped for them.
                            if (info.OwnerType == BusinessObjectType.StructureDeliveryGroup || info.OwnerType == BusinessObjectType.DeliveryGroupProductionSequence || info.OwnerType == BusinessObjectType.Item)
                            {
                                structureDatabaseId = structureDBId;
                            }
                            else if (info.OwnerType == BusinessObjectType.Structure)
                            {
                                structureDatabaseId = entityOwnerId;
                            }

                            var structure = structureDatabaseId.HasValue ? editedOT.Structures.Single(s => s.DatabaseId == structureDatabaseId) : null;

                            if (businessObjectProperty.Id == LormeNix.Common.BusinessEntities.Metadata.OrderTransactionBusinessPropertyOTDeliveryNotes)
                            {
                                var propertyAuditContext = StaticAuditService.Instance.CreateAuditContext(editedOT, "DeliveryNoteValue");
                                var orderTransactionDeliveryNote = editedOT.OTDeliveryNote;

                                if (orderTransactionDeliveryNote != null)
                                {
                                    // Cell text is converted to FlowDocument XAML, and a null
                                    // conversion is stored as an empty string. If the note object
                                    // is null nothing is assigned, but the audit procedure still
                                    // runs.
                                    orderTransactionDeliveryNote.Note =
                                        FlowDocumentXmlHandler.StringToFlowDocumentXaml(info.Value) ?? string.Empty;
                                }

                                StaticAuditService.Instance.BaseAuditProcedure(propertyAuditContext, editedOT, _auditManager);
                            }
                            else if (businessObjectProperty.Id == LormeNix.Common.BusinessEntities.Metadata.OrderTransactionBusinessPropertyOTSummaryNotes)
                            {
                                var propertyAuditContext = StaticAuditService.Instance.CreateAuditContext(editedOT, "SummaryNoteValue");
                                var orderTransactionSummaryNote = editedOT.OTSummaryNote;

                                if (orderTransactionSummaryNote != null)
                                {
                                    orderTransactionSummaryNote.Note =
                                        FlowDocumentXmlHandler.StringToFlowDocumentXaml(info.Value) ?? string.Empty;
                                }

                                StaticAuditService.Instance.BaseAuditProcedure(propertyAuditContext, editedOT, _auditManager);
                            }
                            else if (businessObjectProperty.Id == LormeNix.Common.BusinessEntities.Metadata.StructureBusinessPropertyStructureDeliveryNotes && structure != null)
                            {
                                var propertyAuditContext = StaticAuditService.Instance.CreateAuditContext(structure, "DeliveryNoteValue");
                                var structureDeliveryNote = structure.StructureDeliveryNote;

                                if (structureDeliveryNote != null)
                                {
                                    structureDeliveryNote.Note =
                                        FlowDocumentXmlHandler.StringToFlowDocumentXaml(info.Value) ?? string.Empty;
                                }

                                StaticAuditService.Instance.BaseAuditProcedure(propertyAuditContext, structure, _auditManager);
                            }
                            else if (businessObjectProperty.Id == LormeNix.Common.BusinessEntities.Metadata.StructureBusinessPropertyStructureSummaryNotes && structure != null)
                            {
                                var propertyAuditContext = StaticAuditService.Instance.CreateAuditContext(structure, "SummaryNoteValue");
                                var structureSummaryNote = structure.StructureSummaryNote;

                                if (structureSummaryNote != null)
                                {
                                    structureSummaryNote.Note =
                                        FlowDocumentXmlHandler.StringToFlowDocumentXaml(info.Value) ?? string.Empty;
                                }

                                StaticAuditService.Instance.BaseAuditProcedure(propertyAuditContext, structure, _auditManager);
                            }

                            // The lock is checked after the changes are applied to the clone. When
                            // another user holds it, the clone is dropped and nothing is saved.
                            if (CheckEntityLock(editedOT.Id) == false)
                            {
                                oTMgr.Update(editedOT);
                            }
                        }
                        else if (businessObjectProperty.Id == LormeNix.Common.BusinessEntities.Metadata.StructureBusinessPropertyEstimator
                            || businessObjectProperty.Id == LormeNix.Common.BusinessEntities.Metadata.StructureBusinessPropertyDesigner)
                        {
                            var orderTransactionIdStructure = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(structureDBId, BusinessObjectType.Structure.ToString()).Value;

                            var editedOT = oTMgr.GetClonedOrderTransaction(orderTransactionIdStructure.Value, out entityIsLocked, orderTransactionIdStructure.Key, true, true, true);
                            if (entityIsLocked == false)
                            {
                                Structure editedStructure = editedOT.Structures.Single(s => s.DatabaseId == structureDBId);

                                if (CheckEntityLock(editedStructure.Id) == false && editedStructure.IsRestricted == false)
                                {
                                    // Picks the estimator or the designer skill from the Skills
                                    // category, depending on which property was edited, then loads
                                    // the personnel who have that skill.
                                    var skillType = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>().Get(ApplicationSelectionListCategoryType.Skills);
                                    var estimatorSkill = businessObjectProperty.Id == LormeNix.Common.BusinessEntities.Metadata.StructureBusinessPropertyEstimator
                                    ? skillType.ApplicationSelectionListItems.First(item => item.ApplicationSelectionListItemType == ApplicationSelectionListItemType.SkillsEstimator) : 
                                    skillType.ApplicationSelectionListItems.First(item => item.ApplicationSelectionListItemType == ApplicationSelectionListItemType.SkillsDesigner);

                                    _personnelDataTable = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().GetPersonnelBySkillType(estimatorSkill.Id);
                                    // Matches the entered text against PersonnelName and takes
                                    // that row's PersonnelId. First throws if no name matches. The
                                    // table stays in _personnelDataTable for ResolveAssociateName.
                                    var personnelId = _personnelDataTable.DefaultView.Cast<DataRowView>().First(x => x.Row.Field<string>("PersonnelName") == info.Value).Row.Field<Guid>("PersonnelId");

                                    // The auditor resolves personnel ids to names through
                                    // ResolveAssociateName while the estimator or designer change
                                    // is audited.
                                    _auditManager.Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = ResolveAssociateName;

                                    if (businessObjectProperty.Id == LormeNix.Common.BusinessEntities.Metadata.StructureBusinessPropertyEstimator)
                                    {
                                        var propertyAuditContext = StaticAuditService.Instance.CreateAuditContext(editedStructure, "EstimatorId");

                                        editedStructure.EstimatorId = personnelId;

                                        StaticAuditService.Instance.BaseAuditProcedure(propertyAuditContext, editedStructure, _auditManager);
                                    }
                                    if (businessObjectProperty.Id == LormeNix.Common.BusinessEntities.Metadata.StructureBusinessPropertyDesigner)
                                    {
                                        var propertyAuditContext = StaticAuditService.Instance.CreateAuditContext(editedStructure, "DesignerId");

                                        editedStructure.DesignerId = personnelId;

                                        StaticAuditService.Instance.BaseAuditProcedure(propertyAuditContext, editedStructure, _auditManager);
                                    }

                                    strucMgr.Update(editedStructure);
                                }
                            }
                         }      
                    }
                   
                }
            }
            finally
            {
                // Runs on every exit. It resets the cursor and re-hooks the edit handler on the
                // selected entry's cells, undoing the earlier detach.
                Mouse.OverrideCursor = null;
                AddCalendarAttributesEvent();
            }
                            
        }

		/// <summary>
		/// Finds the database id of the order transaction above an attribute's owner. Projects,
		/// delivery groups and production groups have none and give 0. An order transaction is its
		/// own owner. Structure groups go through their parent structure. Other types are looked up
		/// by owner type name, and a null lookup gives 0.
		/// </summary>
		private long GetOrderTransactionDatabaseIdFromInfo(SchedulingAttributesInfo info, long entityOwnerId, GroupManagerBC gmbc)
		{
			long orderTransactionDatabaseId = 0;
			if (info.OwnerType == BusinessObjectType.Project || info.OwnerType == BusinessObjectType.DeliveryGroup || info.OwnerType == BusinessObjectType.ProductionGroup)
			{
				orderTransactionDatabaseId = 0;
			}
			else if (info.OwnerType == BusinessObjectType.OrderTransaction)
			{
				orderTransactionDatabaseId = entityOwnerId;
			}
			else if (info.OwnerType == BusinessObjectType.StructureDeliveryGroup || info.OwnerType == BusinessObjectType.DeliveryGroupProductionSequence)
			{
				orderTransactionDatabaseId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(gmbc.GetGroupByIdAndType(entityOwnerId,
				BusinessObjectTypeToGroupType(info.OwnerType)).ParentDbId, BusinessObjectType.Structure.ToString())?.Value ?? 0;
			}
			else
			{
				orderTransactionDatabaseId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, info.OwnerType.ToString())?.Value ?? 0;
			}
			return orderTransactionDatabaseId;
		}

		/// <summary>
		/// Finds the database id of the structure above an attribute's owner. Projects, top-level
		/// groups and order transactions give 0. A structure is its own owner. Structure groups use
		/// their group's ParentDbId. Anything else is treated as an item and resolved through the
		/// item's foreign key.
		/// </summary>
		private long GetStructureDatabaseIdFromInfo(SchedulingAttributesInfo info, long entityOwnerId, GroupManagerBC gmbc, ItemManagerBC imbc)
		{
			long structureDbId = 0;
			if (info.OwnerType == BusinessObjectType.Project || info.OwnerType == BusinessObjectType.DeliveryGroup || info.OwnerType == BusinessObjectType.ProductionGroup || info.OwnerType == BusinessObjectType.OrderTransaction)
			{
				structureDbId = 0;
			}
			else if (info.OwnerType == BusinessObjectType.Structure)
			{
				structureDbId = entityOwnerId;
			}
			else if (info.OwnerType == BusinessObjectType.StructureDeliveryGroup || info.OwnerType == BusinessObjectType.DeliveryGroupProductionSequence)
			{
				structureDbId = gmbc.GetGroupByIdAndType(info.OwnerId, BusinessObjectTypeToGroupType(info.OwnerType)).ParentDbId;
			}
			else
			{
				structureDbId = (imbc.GetForeignKeyIdByItemsId(entityOwnerId)).Value;
			}
			return structureDbId;
		}

		/// <summary>
		/// Detaches the edit handler from the cells of every selected calendar entry. _disposables
		/// is left as it is, and running those actions later only repeats a harmless unsubscribe.
		/// </summary>
		private void RemoveEventsFromSelectedCalendarItem()
		{
			foreach (var calendarItem in SelectedScheduledItems.OfType<IScheduledCalendarEntry>())
			{
				foreach (var attri in calendarItem.AttributesInfoList)
				{
					attri.PropertyChanged -= OnScheduledEntityPropertyChanged;
				}
			}
		}
		
		/// <summary>
		/// Maps a group-like business object type to its GroupType. Types outside the switch, such
		/// as Project or Item, return the value cast from -1.
		/// </summary>
		private GroupType BusinessObjectTypeToGroupType(BusinessObjectType boType)
		{
			var groupType = (GroupType)(-1);
			switch (boType)
			{
				case BusinessObjectType.DeliveryGroup:
					groupType = GroupType.Delivery;
					break;
				case BusinessObjectType.InvoiceGroup:
					groupType = GroupType.InvoiceGroup;
					break;
				case BusinessObjectType.ProductionGroup:
					groupType = GroupType.StructureProductionGroup;
					break;
				case BusinessObjectType.StructureDeliveryGroup:
					groupType = GroupType.StructureDeliveryGroup;
					break;
				case BusinessObjectType.DeliveryGroupProductionSequence:
					groupType = GroupType.DeliveryGroupProductionSequence;
					break;
				case BusinessObjectType.SupplierGroup:
					groupType = GroupType.SupplierGroup;
					break;
			}
			return groupType;
		}

		/// <summary>
		/// Re-hooks the edit handler on the controller's single selected entry. The previous
		/// unsubscribe actions run first, so each cell has at most the handlers added here. The
		/// check is on the wrapper object, not its Value. Each lambda captures its own
		/// attributeInfo because a foreach variable is scoped per iteration.
		/// </summary>
		private void AddCalendarAttributesEvent()
		{
			if (SelectedCalendarItem != null)
			{
				IScheduledCalendarEntry calendarEntry;

				foreach (var action in _disposables)
				{
					action();
				}

				_disposables.Clear();

				calendarEntry = _controller.SelectedScheduledItem.Value as IScheduledCalendarEntry;

				if (calendarEntry != null)
				{
					foreach (var attributeInfo in calendarEntry.AttributesInfoList)
					{
						attributeInfo.PropertyChanged += OnScheduledEntityPropertyChanged;
						Action removeHandler = () => attributeInfo.PropertyChanged -= OnScheduledEntityPropertyChanged;
						_disposables.Add(removeHandler);
					}
				}
			}
		}

		/// <summary>
		/// Republishes the calendar-derived properties for binding, then re-raises the controller's
		/// event with this instance as the sender.
		/// </summary>
		private void ControllerCalendarChanged(object sender, CalendarChangedEventArgs e)
		{
			OnPropertyChanged(() => SelectedFacilityCalendar);
			OnPropertyChanged(() => SelectedCalendar);
			OnPropertyChanged(() => IsStructureNotesEditable);
			OnPropertyChanged(() => UseWorkStations);
			OnPropertyChanged(() => ShowUnassignedWorkstations);
			CalendarChanged.RaiseEvent(this, e);
		}
		
        /// <summary>
        /// A schedule item can be completed when the user holds the completed-trigger permission
        /// and the item does not come from an archived or purged entity. Other scheduled calendar
        /// entries are always completable here, and anything else is not. The IScheduleItemInfo
        /// test comes first, so it wins for objects that are both.
        /// </summary>
        private bool CanCompleteJob(BaseEntity entity)
        {
            var scheduleItem = entity as IScheduleItemInfo;
            if (scheduleItem != null)
            {
                //Need to test if the ScheduleItem comes from an archived facility, because it will delete it's underlying value.
                return _controller.CheckPermissions(scheduleItem, CalendarTriggerType.CompletedTrigger)
                       && !_controller.IsScheduleItemFromAnArchivedOrPurgedEntity(scheduleItem);
            }

            if (entity is IScheduledCalendarEntry)
            {
                return true;
            }
            return false;
        }

        /// <summary>Completes the entry (see <see cref="SchedulingJobCompletion"/>).</summary>
        private void CompleteJob(BaseEntity entity)
        {
            SchedulingJobCompletion.Complete(_controller, entity);
        }

        /// <summary>Completes each selected entry in turn.</summary>
        private void CompleteSelectedJobs()
        {
            // Iterates a snapshot, so completing a job can change SelectedScheduledItems without
            // breaking the loop.
            foreach (var entity in SelectedScheduledItems.OfType<BaseEntity>().ToList())
            {
                CompleteJob(entity);
            }
        }

        /// <summary>
        /// False for an empty selection. Otherwise every selected entity must pass CanCompleteJob.
        /// </summary>
        private bool CanCompleteJobs()
        {
            var baseEntities = SelectedScheduledItems.OfType<BaseEntity>().ToList();
            return baseEntities.Any() && baseEntities.All(x => CanCompleteJob(x));
        }

        /// <summary>
        /// Handles the OpenRelatedEntityCommand's Execute events. When fired, raises the 
        /// Open Entity event or edits the servicing period.
        /// </summary>
        /// <param name="scheduledCalendarEntry">Parent calendar entry.</param>
        private void OpenRelatedEntity(IScheduledCalendarEntry scheduledCalendarEntry)
        {
            // Scheduled entities are opened by publishing their owner's Guid and database id with
            // the owner type's name. Servicing periods are edited in place, and a change
            // notification for SelectedScheduledItem follows.
            var se = scheduledCalendarEntry as ScheduledEntity;
            if (se != null)
            {
                _eventAggregator.GetEvent<OpenEntityEvent>().Publish(new OpenEntityEventArgs(
                    new KeyValuePair<Guid, long>(se.OwnerID, se.OwnerDbId), se.OwnerType.ToString(), Guid.Empty));
            }
            else
            {
                var servicingPeriod = scheduledCalendarEntry as ServicingPeriod;
                if (servicingPeriod != null)
                {
                    _controller.EditServicingPeriod(servicingPeriod);
                    OnPropertyChanged("SelectedScheduledItem");
                }
            }
        }

        /// <summary>
        /// Handles the ScheduledEntitiesSelectionChangedCommand's Execute event. When fired, raises
        /// the CanExecuteChanged events of the dependent commands.
        /// </summary>
        private void ScheduledEntitiesSelectionChanged()
        {
            UpdateCommands();
        }

        /// <summary>
        /// Re-queries the move commands. The completion commands are re-queried only when trips are
        /// not shown.
        /// </summary>
        private void UpdateCommands()
        {
            _moveScheduledEntitiesDownCommand.RaiseCanExecuteChanged();
            _moveScheduledEntitiesUpCommand.RaiseCanExecuteChanged();
            if (!IsTripsShowing.Value)
            {
                _completeJobCommand.RaiseCanExecuteChanged();
                _completeSelectedJobsCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Checks that no filter is applied, a calendar item is selected and none of
        /// the selected items is already at the top.
        /// </summary>
        /// <returns>Value indicating if you can move up or not.</returns>
        private bool CanMoveUp()
        {
			// Example: a day holding A, B, C with B and C selected allows moving up. With A and C
			// selected it does not, because A is at index 0. A selected item not on the day has
			// index -1 and does not block the move.
			var canMove = false;
			if (_controller.IsFilterEnabled.Value == false && SelectedCalendarItem.Value != null
				&& SelectedScheduledItems.Any() == true)
			{
				canMove = SelectedScheduledItems.All(x => SelectedCalendarItem.Value.ScheduledItems.IndexOf(x) != 0);
			}
			return canMove;
        }

        /// <summary>
		/// Checks that no filter is applied, a calendar item is selected and none of
        /// the selected items is already at the bottom.
        /// </summary>
        /// <returns>Value indicating if you can move down or not.</returns>
        private bool CanMoveDown()
        {
			// Mirror of CanMoveUp. Any selected item at index Count - 1 blocks the move. With a
			// filter applied, with no selected day or with an empty selection, the command is
			// disabled.
			var canMove = false;
			if (_controller.IsFilterEnabled.Value == false && SelectedCalendarItem.Value != null
				&& SelectedScheduledItems.Any() == true)
			{
				canMove = SelectedScheduledItems.All(x => SelectedCalendarItem.Value.ScheduledItems.IndexOf(x) != SelectedCalendarItem.Value.ScheduledItems.Count - 1);
			}
			return canMove;
        }

		/// <summary>
		/// Snapshots the selection, lets the controller move the items within the day, adds the
		/// snapshot back to SelectedScheduledItems, persists the new priority order and refreshes
		/// the command states.
		/// </summary>
		private void FindScheduledItemsAndMove(bool moveUp)
        {
			var scheduleItemInfoToMove = SelectedScheduledItems.ToList();
			if (this.SelectedScheduledItems != null)
			{
				var itemRange = SelectedCalendarItem.Value.ScheduledItems;
				_controller.MoveScheduledItems(itemRange, scheduleItemInfoToMove.ToList(), moveUp);
				SelectedScheduledItems.AddRange(scheduleItemInfoToMove);
				_controller.SaveSelectedDaySchedulePriority();
			}
			UpdateCommands();
        }

		//this is called even if the selected calendar item is off.
        private void ProcessDroppedObject(DropInfo dropInfo, IEnumerable<ICalendarDraggable> droppedItems)
        {
            // After the controller has placed the dropped items, the dropped scheduled entities
            // and the dropped servicing periods that are now scheduled are selected.
            _controller.ProcessDroppedObject(dropInfo, droppedItems);
            SelectedScheduledItems.AddRange(droppedItems.OfType<ScheduledEntity>());
            SelectedScheduledItems.AddRange(droppedItems.OfType<ServicingPeriod>().Where(sp => sp.IsScheduled));
        }
		
		/// <summary>
		/// Handles trips dropped on the pane, only while trips are shown. Trips from another
		/// calendar or facility are ignored. A drag within this pane reorders the day around the
		/// insertion index; a drag from elsewhere reschedules the trips to the selected day's date.
		/// </summary>
		private void ProcessDroppedTrips(DropInfo dropInfo, IEnumerable<Trip> droppedTrips)
		{
            if (IsTripsShowing.Value)
            {
                var calendarItem = _controller.SelectedCalendarItem.Value;
                var insertionIndex = dropInfo.InsertionIndex;

                var trips = droppedTrips.Where(x => x.CalendarId == _controller.Calendar?.Id
                                           && x.FacilitiesId == _controller.FacilityCalendar.FacilitiesId).ToList();

                if (trips.Any())
                {
                    // The same DataContext as the drag source means the trips were dragged within
                    // this list.
                    if (dropInfo.DragInfo.SourceControl.DataContext == this)
                    {
                        var targetScheduleItems = SelectedCalendarItem.Value.ScheduledItems;

                        //drag a selected item down
                        var lowerListToSort = new List<IScheduledItem>();
                        // Splits the dragged trips by their current position. Example: with T0 to
                        // T4 on the day and insertion index 3, dragging T0 and T4 puts T0 in the
                        // lower list, since 0 is below 3, and T4 in the upper list.
                        lowerListToSort.AddRange(trips.Where(item => targetScheduleItems.IndexOf(item) < insertionIndex));
                        lowerListToSort.Sort((a, b) =>
                            targetScheduleItems.IndexOf(a)
                                .CompareTo(targetScheduleItems.IndexOf(b)));

                        //drag an item up from below the insertion point
                        var upperListToSort = new List<IScheduledItem>();
                        upperListToSort.AddRange(trips.Where(item => targetScheduleItems.IndexOf(item) >= insertionIndex));
                        // The lower list is kept in ascending position and the upper list in
                        // descending position before the two calls below move them toward the
                        // insertion point.
                        upperListToSort.Sort((a, b) =>
                            targetScheduleItems.IndexOf(b)
                                .CompareTo(targetScheduleItems.IndexOf(a))); //decending order

                        _controller.MoveSelectedItems(insertionIndex - 1, targetScheduleItems, lowerListToSort, true);
                        _controller.MoveSelectedItems(insertionIndex, targetScheduleItems, upperListToSort, false);

                        SelectedScheduledItems.AddRange(trips);
                        _controller.SaveSelectedDaySchedulePriority();
                    }
                    else
                    {
                        _controller.Reschedule(trips, calendarItem.Date);
                    }
                }
            }
        }

        private bool CanSendToMap()
        {
            return SelectedScheduledItems.OfType<ScheduledEntity>().Any();
        }

        /// <summary>
        /// Opens the map for the selected scheduled entities. Each entity is keyed by the
        /// calendar-level metadata id, the owner's ids, and the CLR type name when TypeName
        /// resolves through Type.GetType, otherwise the metadata name. The query packet is parsed
        /// from the calendar's WorkOrderTemplate.
        /// </summary>
        private void SendToMap()
        {
            var selectedEntities = SelectedScheduledItems.OfType<ScheduledEntity>();
            var calendarBasedBusinessObject = GetCalendarBasedBusinessObject();
            var calendarBasedBusinessObjectType = System.Type.GetType(calendarBasedBusinessObject.TypeName);
            var entityKeys = selectedEntities.Select(e =>
                new EntityKey(calendarBasedBusinessObject.Id, e.OwnerDbId, e.OwnerID, calendarBasedBusinessObjectType != null ? calendarBasedBusinessObjectType.Name : calendarBasedBusinessObject.Name));

            var queryPacket = MetadataParser.GetPacketFromXML(SelectedCalendar.WorkOrderTemplate, false);
            
            _shellService.ShowMapWindow(queryPacket, calendarBasedBusinessObject, entityKeys);
        }

        /// <summary>
        /// Requires exactly one selected item, which must be a ScheduledEntity, and a
        /// DeliveryGroup, OrderTransaction or Structure level.
        /// </summary>
        private bool CanOpenAttachmentFolder(CommonBusinessObjectType? attachmentLevel)
        {
            return SelectedScheduledItems.Count == 1 &&
                SelectedScheduledItems.First() is ScheduledEntity &&
                attachmentLevel != null &&
                (attachmentLevel.Value == CommonBusinessObjectType.DeliveryGroup ||
                attachmentLevel.Value == CommonBusinessObjectType.OrderTransaction ||
                attachmentLevel.Value == CommonBusinessObjectType.Structure);
        }

        /// <summary>
        /// Opens the attachments folder of the single selected scheduled entity's owner, at the
        /// requested level.
        /// </summary>
        private void OpenAttachmentFolder(CommonBusinessObjectType? attachmentLevel)
        {
            var calendarBasedBusinessObject = GetCalendarBasedBusinessObject();
            var scheduledEntity = SelectedScheduledItems.OfType<ScheduledEntity>().First();
            _projectsDialogService.OpenToAttachmentsFolder(attachmentLevel, calendarBasedBusinessObject, scheduledEntity.OwnerDbId);
        }
        
        /// <summary>
        /// Maps the calendar's scheduling level to the business object metadata used for notes,
        /// maps, attachments and discussion threads. Structure delivery groups share delivery-group
        /// metadata, and production sequences share production-group metadata. Any other level
        /// throws NotImplementedException, including inside IsDiscussionThreadEnabled.
        /// </summary>
        private BusinessObjectMetadata GetCalendarBasedBusinessObject()
        {
            BusinessObjectMetadata contextBusinessObject = null;
            switch (SelectedCalendar.SchedulingLevel)
            {
                case BusinessObjectType.OrderTransaction:
                    contextBusinessObject = LormeNix.Common.BusinessEntities.Metadata.GetBusinessObjectMetadata(LormeNix.Common.BusinessEntities.Metadata.BusinessObjectOrderTransaction);
                    break;
                case BusinessObjectType.Structure:
                    contextBusinessObject = LormeNix.Common.BusinessEntities.Metadata.GetBusinessObjectMetadata(LormeNix.Common.BusinessEntities.Metadata.BusinessObjectStructure);
                    break;
                case BusinessObjectType.Item:
                    contextBusinessObject = LormeNix.Common.BusinessEntities.Metadata.GetBusinessObjectMetadata(LormeNix.Common.BusinessEntities.Metadata.BusinessObjectItem);
                    break;
                case BusinessObjectType.DeliveryGroup:
				case BusinessObjectType.StructureDeliveryGroup:
					contextBusinessObject = LormeNix.Common.BusinessEntities.Metadata.GetBusinessObjectMetadata(LormeNix.Common.BusinessEntities.Metadata.BusinessObjectDeliveryGroup);
                    break;
                case BusinessObjectType.ProductionGroup:
				case BusinessObjectType.DeliveryGroupProductionSequence:
					contextBusinessObject = LormeNix.Common.BusinessEntities.Metadata.GetBusinessObjectMetadata(LormeNix.Common.BusinessEntities.Metadata.BusinessObjectProductionGroup);
                    break;
                default:
                    throw new NotImplementedException();
            }
            return contextBusinessObject;
        }

        private bool CanEditNotes(Guid? propertyId)
        {
            return propertyId != null && SelectedScheduledItems.OfType<ScheduledEntity>().Any();
        }

        /// <summary>
        /// The guard repeats CanEditNotes, so a direct call with no property or no scheduled entity
        /// selected does nothing. Keys are built the same way as in SendToMap.
        /// </summary>
        private void EditNotes(Guid? propertyId)
        {
            var selectedEntities = SelectedScheduledItems.OfType<ScheduledEntity>();

            if (propertyId == null || selectedEntities.Any() == false)
            {
                return;
            }
            
            var contextBusinessObject = GetCalendarBasedBusinessObject();
            var typeObject = System.Type.GetType(contextBusinessObject.TypeName);
            var entityKeys = selectedEntities.Select(e =>
                new EntityKey(contextBusinessObject.Id,
                    e.OwnerDbId, e.OwnerID, typeObject !=
                                            null
                        ? typeObject.Name
                        : contextBusinessObject.Name));

            _gadgetsDialogService.EditNotes(propertyId, contextBusinessObject, entityKeys, _shellId);
        }

        /// <summary>
        /// Saves the new unit size through the scheduled entity manager, passing every loaded
        /// scheduled entity. Unless the returned status is EntityRefreshed or EntityUpToDate, the
        /// controller refreshes the view for that entity's work station.
        /// </summary>
        private void UpdateScheduledEntityUnitSize(ScheduledEntity scheduledEntity, decimal unitSize)
        {
            SchedulingLockAndRefreshStatus refreshStatus = ManagerBCMapper.Instance.GetManagerBC<ScheduledEntityManagerBC, ScheduledEntity>()
                .UpdateScheduledEntityUnitSize(_controller.Calendar, scheduledEntity, unitSize, _controller.FacilityCalendar.FacilitiesId, ScheduledEntities.OfType<ScheduledEntity>().ToList());

            if (refreshStatus != SchedulingLockAndRefreshStatus.EntityRefreshed
                && refreshStatus != SchedulingLockAndRefreshStatus.EntityUpToDate)
            {
                _controller.RefreshViewAfterRefreshingSchedulingEntity(scheduledEntity, scheduledEntity.WorkStationsID, refreshStatus);
            }                      
        }

        /// <summary>
        /// Facility resolver given to the auditor in the constructor. It needs a loaded
        /// FacilityCalendar.
        /// </summary>
        private Guid ResolveFacilityId()
        {
            return _controller.FacilityCalendar.FacilitiesId;
        }

        /// <summary>
        /// Returns true only when another user holds a lock on the Guid. In that case it also shows
        /// a warning naming the lock owner's login. A lock held by the current user, or no lock,
        /// returns false with no message.
        /// </summary>
        private bool CheckEntityLock(Guid lockGuid)
        {
            bool entityIsLocked = false;
            var entityLock = LockHelper.GetEntityLock(new [] { lockGuid });

            if (entityLock != null && entityLock.IsLocked && !entityLock.IsLockOwnerCurrentUser)
            {
                entityIsLocked = true;
                var lockMessage = string.Format(LormeNix.Fusion.Resources.Resource.Entity_IsLocked, entityLock.LockOwnerLoginName);
                LormeNix.Foundation.UI.Controls.MessageBoxEx.ShowWarningMessage(
                    LormeNix.Fusion.Resources.Resource.Entity_IsLockedTitle, lockMessage);
            }

            return entityIsLocked;
        }

        /// <summary>
        /// Requires exactly one selected item, which must be a ScheduledEntity, and a calendar
        /// level that allows discussion threads.
        /// </summary>
        private bool CanEditDiscussionThread()
        {
            return SelectedScheduledItems.Count == 1 && SelectedScheduledItems.First() is ScheduledEntity && IsDiscussionThreadEnabled;
        }

        private void EditDiscussionThread()
        {
            var info = SelectedScheduledItems.OfType<ScheduledEntity>().FirstOrDefault();

            if (info != null)
            {
                var contextBusinessObject = GetCalendarBasedBusinessObject();
                _gadgetsDialogService.EditDiscussionThread(contextBusinessObject, info.OwnerID, info.OwnerDbId, _controller.FacilityCalendar.FacilitiesId, _shellId);
            }
        }

        /// <summary>
        /// The four notes properties sent to the notes branch of OnScheduledEntityPropertyChanged:
        /// summary and delivery notes at order-transaction and structure level.
        /// </summary>
        private static Guid[] NotesFieldBusinessPropertyIds = new[]
        {
            LormeNix.Common.BusinessEntities.Metadata.OrderTransactionBusinessPropertyOTSummaryNotes,
            LormeNix.Common.BusinessEntities.Metadata.OrderTransactionBusinessPropertyOTDeliveryNotes,
            LormeNix.Common.BusinessEntities.Metadata.StructureBusinessPropertyStructureSummaryNotes,
            LormeNix.Common.BusinessEntities.Metadata.StructureBusinessPropertyStructureDeliveryNotes
        };

        /// <summary>
        /// While trips are shown, the selection handler is removed before the selected item is
        /// cleared, so clearing it does not run SetSelectedScheduledEntity. When trips are hidden
        /// again, the handler is re-added and the controller refreshes.
        /// </summary>
        private void IsTripsShowingOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
	        if (IsTripsShowing.Value)
	        {
                _controller.SelectedScheduledItem.PropertyChanged -= SetSelectedScheduledEntity;
		        SelectedScheduledItem.Value = null;
	        }
	        else
	        {
                _controller.SelectedScheduledItem.PropertyChanged += SetSelectedScheduledEntity;
                _controller.Refresh();
	        }
	        
        }

        /// <summary>
        /// The split-job predicates and actions pass the selected item to the split service as a
        /// ScheduledEntity, or null when it is another kind of entry.
        /// </summary>
        private bool CanSplitJob()
        {
            return _splitJobService.CanSplitJob(_controller.SelectedScheduledItem.Value as ScheduledEntity);
        }

        private bool CanRealignSplitJob()
        {
            return _splitJobService.CanRealignSplitJob(_controller.SelectedScheduledItem.Value as ScheduledEntity);
        }

        private bool CanUnSplitJob()
        {
            return _splitJobService.CanUnSplitJob(_controller.SelectedScheduledItem.Value as ScheduledEntity);
        }

        private void SplitJob()
        {
            _splitJobService.SplitJob(_controller.SelectedScheduledItem.Value as ScheduledEntity, _controller.ScheduledEntities);
        }

        private void RealignSplitJob()
        {
            _splitJobService.RealignSplitJob(_controller.SelectedScheduledItem.Value as ScheduledEntity);
        }

        private void UnSplitJob()
        {
            _splitJobService.UnSplitJob(_controller.SelectedScheduledItem.Value as ScheduledEntity);
        }

        /// <summary>
        /// Audit name resolver for estimator and designer changes. It looks the id up in the
        /// personnel table loaded just before the audit, so the id is expected to be in that table.
        /// </summary>
        private string ResolveAssociateName(Guid estimatorId)
        {
            return
                _personnelDataTable.DefaultView.Cast<DataRowView>()
                    .FirstOrDefault(rowView => rowView.Row.Field<Guid>("PersonnelId") == estimatorId)
                    .Row.Field<string>("PersonnelName");
        }

        /// <summary>
        /// Audit name resolver for user-defined values. Ids not in the map resolve to an empty
        /// string.
        /// </summary>
        private string ResolveUDFAssociateName(Guid associateId)
        {
            if (_udfAuditAssociateNameDetails.TryGetValue(associateId, out string name))
            {
                return name;
            }

            return string.Empty;
        }

        /// <summary>
        /// Passes the bound address straight to the common dialog service.
        /// </summary>
        private void SendEmail(string uri)
        {
            _commonDialogService.SendEmail(uri);
        }

        private void PreviewMouseLeftButtonDown(UIElement uiElement)
        {
        }
        #endregion
	}
}
