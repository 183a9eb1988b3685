/*
 * Edits the scheduled events owned by the controller's current Facility. Refresh loads them
 * through the ScheduledEvent manager, realizes each one, fills in report scheme names and images,
 * and mirrors them into ScheduledEventConfigurations. Selecting an event first goes through the
 * base CancelChanges. For ClearValues events it then builds a DisplayClearTrackingPointTrigger
 * whose property changes are written back into the event's ClearAction. New events exist only in
 * the local collection while in AddNew mode, so discarding or deleting them just drops the item.
 * Validate adds rules for report schemes and clear targets, and the conditions dialog edits
 * ClearAction.Filter as XML.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using DevExpress.Mvvm;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.Auditing;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.ViewModel;
using static LormeNix.Foundation.UI.Controls.MessageBoxEx;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Reporting.UI.SelectionAPI;
using ICommand = System.Windows.Input.ICommand;

namespace LormeNix.Admin.UI.FacilityConfig
{
    /// <summary>
    /// LockingInfo uses the scheduled-events locking id. DeletableBaseViewModel supplies Mode,
    /// HasChanges and the save/delete flow, which the overrides below adjust for unsaved new
    /// events.
    /// </summary>
    public sealed class ScheduledEventsViewModel : DeletableBaseViewModel, IAdminLockable, ISyncOnDemand
    {
        private readonly CommonFunctionService _commonFunctionService;
        private readonly IAdminController _controller;
        private readonly DelegateCommand _editFilterCommand;
        private readonly AdminLockingInfo _lockingInfo;
        private readonly DelegateCommand _newCommand;
        private readonly IReportingSelectionApi _reportingSelectionApi;
        private readonly DelegateCommand _selectOutputSchemeCommand;
        /// <summary>
        /// Business object metadata reloaded on each Refresh; GetBusinessObjectMetadata searches
        /// it, so the filter dialog depends on a Refresh having run.
        /// </summary>
        private ListCollectionView _businessObjectsView;
        /// <summary>
        /// Trigger for the selected ClearValues event, rebuilt on each selection; its
        /// PropertyChanged handler pushes edits into ClearAction.
        /// </summary>
        private DisplayClearTrackingPointTrigger _displayClearTrackingPoint;
        private bool _isNameFocused;
        private ScheduledEvent _selectedScheduledEvent;
        private Facility _facility;
        /// <summary>
        /// Levels offered to the trigger, in insertion order: Project, then Job, each kept only if
        /// not hidden by feature suppression.
        /// </summary>
        private readonly IList<BusinessObjectType> _allBusinessLevels = new List<BusinessObjectType>();
        /// <summary>
        /// Filled once in the constructor from ApplicationModel.TrackingPointDefinitionGroups via
        /// CloningHelper; tracking point lookups by id search this list.
        /// </summary>
        private readonly List<TrackingPointDefinitionGroup> _clonedGroups = new List<TrackingPointDefinitionGroup>();
        /// <summary>
        /// Every ProductionMessageContext value, computed once and returned by MessageContexts.
        /// </summary>
        private readonly IList<ProductionMessageContext> _messageContexts =
            Enum.GetValues(typeof(ProductionMessageContext)).Cast<ProductionMessageContext>().ToList();

        public ScheduledEventsViewModel(SavableViewModelDependencies dependencies, CommonFunctionService commonFunctionService,
            IAdminController controller, IReportingSelectionApi reportingSelectionApi)
            : base(dependencies)
        {
            _commonFunctionService = commonFunctionService;
            _controller = controller;
            _reportingSelectionApi = reportingSelectionApi;
            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.ScheduledEventsLockingId);
            // Null when the current organization is not a Facility; Refresh and
            // CreateNewScheduledEventConfiguration read _facility.Id, so both need a Facility
            // here.
            _facility = _controller.CurrentOrganization as Facility;
            _editFilterCommand = new DelegateCommand(EditFilter, CanEditFilter);
            // New is disabled while there are unsaved changes, so a second unsaved event cannot be
            // added on top of the first.
            _newCommand = new DelegateCommand(CreateNewScheduledEventConfiguration, () => !HasChanges);
            _selectOutputSchemeCommand = new DelegateCommand(SelectScheme);
            AddBusinessObjectTypeToListIfNotSuppressed(_allBusinessLevels, BusinessObjectType.Project);
            AddBusinessObjectTypeToListIfNotSuppressed(_allBusinessLevels, BusinessObjectType.Job);
            CloningHelper.CopyListElements(ApplicationModel.TrackingPointDefinitionGroups, _clonedGroups);
        }

        public ObservableCollection<ScheduledEvent> ScheduledEventConfigurations { get; } = new ObservableCollection<ScheduledEvent>();

        public DisplayClearTrackingPointTrigger DisplayClearTrackingPoint
        {
            get { return _displayClearTrackingPoint; }
            private set
            {
                // The old trigger is captured before Set so its handler can be detached; otherwise
                // a replaced trigger would keep writing into whichever event is currently
                // selected.
                DisplayClearTrackingPointTrigger oldValue = _displayClearTrackingPoint;
                if (Set(ref _displayClearTrackingPoint, value, nameof(DisplayClearTrackingPoint)))
                {
                    if (oldValue != null)
                    {
                        oldValue.PropertyChanged -= DisplayClearTrackingPoint_PropertyChanged;
                    }

                    if (_displayClearTrackingPoint != null)
                    {
                        _displayClearTrackingPoint.PropertyChanged += DisplayClearTrackingPoint_PropertyChanged;
                    }

                    // CanEditFilter reads this trigger and its Level, so the edit-filter command
                    // is re-evaluated whenever the trigger is swapped.
                    _editFilterCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public ICommand EditFilterCommand
        {
            get { return _editFilterCommand; }
        }

        public Type[] EntityTypes
        {
            get { return new Type[0]; }
        }

        public IList<EventType> EventTypes
        {
            // Builds a fresh list of every EventType value on each read.
            get { return Enum.GetValues(typeof(EventType)).Cast<EventType>().ToList(); }
        }

        public bool InclusiveIndication
        {
            get { return false; }
        }

        public bool IsNameFocused
        {
            get { return _isNameFocused; }
            set { Set(ref _isNameFocused, value, nameof(IsNameFocused)); }
        }

        public AdminLockingInfo LockingInfo
        {
            get { return _lockingInfo; }
        }

        public IList<ProductionMessageContext> MessageContexts
        {
            get { return _messageContexts; }
        }

        public ICommand NewCommand
        {
            get { return _newCommand; }
        }

        public ScheduledEvent SelectedScheduledEvent
        {
            get { return _selectedScheduledEvent; }
            set
            {
                // The base CancelChanges runs first, and when it returns true the new value is
                // ignored. A changed, non-null selection rebuilds the clear-values trigger and
                // switches to Edit mode. Setting null only clears the field.
                if (!this.CancelChanges() && Set(ref _selectedScheduledEvent, value, nameof(SelectedScheduledEvent)) && _selectedScheduledEvent != null)
                {
                    PopulateClearTrackingPointInformation();
                    Mode = Mode.Edit;
                }
            }
        }

        public ICommand SelectOutputSchemeCommand
        {
            get { return _selectOutputSchemeCommand; }
        }

        public override void DiscardChanges()
        {
            // A new event was never saved, so discarding removes it from the list and clears the
            // selection instead of calling the base discard.
            if (Mode == Mode.AddNew)
            {
                HasChanges = false;
                ScheduledEventConfigurations.Remove(SelectedScheduledEvent);
                SelectedScheduledEvent = null;
                Mode = Mode.Edit;
                return;
            }

            base.DiscardChanges();
        }

        public void Refresh()
        {
            // Metadata is reloaded before the events so that EditFilter sees the current business
            // objects.
            _businessObjectsView = MetadataHelper.GetAllBusinessObjectMetadata();
            ScheduledEventManagerBC manager = ManagerBCMapper.Instance.GetManagerBC<ScheduledEventManagerBC, ScheduledEvent>();
            // Passing the Facility type and its id limits the load to events owned by this
            // facility.
            List<ScheduledEvent> scheduledEvents = ((RootEntityManagerBC<ScheduledEvent, ScheduledEventManagerBC>)manager)
                .GetAllItems(typeof(Facility), _facility.Id, null)
                .Cast<ScheduledEvent>()
                .ToList();
            _controller.RefreshModels(scheduledEvents);

            foreach (ScheduledEvent scheduledEvent in scheduledEvents)
            {
                // Each event is realized before its ReportAction is read; only report events get
                // their output scheme name and image filled in.
                manager.RealizeScheduledEvent(scheduledEvent);
                if (scheduledEvent.EventType == EventType.Report)
                {
                    GetReportingRuntimeData(scheduledEvent.ReportAction);
                }
            }

            // The previous selection is remembered, and the selection is cleared while the
            // collection is rebuilt. Then the event with the same id is reselected, falling back
            // to the first event, or null on an empty list. For example, if event X was selected
            // and still exists, X is reselected; if it was removed elsewhere, the first event is
            // selected.
            ScheduledEvent selected = _selectedScheduledEvent;
            SelectedScheduledEvent = null;
            _controller.RefreshCloneListFromCacheList(scheduledEvents, ScheduledEventConfigurations);
            SelectedScheduledEvent = ScheduledEventConfigurations.FirstOrDefault(x => x.Id == selected?.Id)
                                     ?? ScheduledEventConfigurations.FirstOrDefault();
            // Cleared last so that the reload itself does not leave the view marked as edited.
            HasChanges = false;
        }

        public override IList<BrokenRule> Validate()
        {
            // Adds two rules to the base rules. A report event needs a chosen output scheme, where
            // Guid.Empty means none. A clear-values event needs a tracking point or a user-defined
            // field. Each check is skipped when the matching action object is null.
            IList<BrokenRule> brokenRules = base.Validate();

            if (_selectedScheduledEvent.EventType == EventType.Report
                && _selectedScheduledEvent.ReportAction != null
                && _selectedScheduledEvent.ReportAction.OutputSchemesId == Guid.Empty)
            {
                brokenRules.Add(new BrokenRule(Resource.Trigger_ReportSchemeRequired, (IEnumerable<string>)null, (Exception)null));
            }

            if (_selectedScheduledEvent.EventType == EventType.ClearValues
                && _selectedScheduledEvent.ClearAction != null
                && !_selectedScheduledEvent.ClearAction.TrackingPointDefinitionId.HasValue
                && !_selectedScheduledEvent.ClearAction.UserDefinedFieldId.HasValue)
            {
                brokenRules.Add(new BrokenRule(Resource.ScheduledEvent_ClearValuesRequired, (IEnumerable<string>)null, (Exception)null));
            }

            return brokenRules;
        }

        protected override void Delete()
        {
            // An unsaved new event has nothing stored to delete. After confirmation it goes
            // straight to PostDelete with an empty, error-free result, which removes it locally.
            if (Mode == Mode.AddNew)
            {
                if (DisplayDeleteConfirmation() == ResultValue.Yes)
                {
                    PostDelete(new ResultInfo(new List<BrokenRule>()));
                }
            }
            else
            {
                base.Delete();
            }
        }

        protected override ResultInfo DoSave()
        {
            // After saving a new event, its DatabaseId is copied into the action's
            // TriggerConfigurationDatabaseId. This reads DatabaseId.Value, so it needs the save to
            // have assigned one.
            ResultInfo result = base.DoSave();
            if (Mode == Mode.AddNew && _selectedScheduledEvent.ActionConfiguration != null)
            {
                _selectedScheduledEvent.ActionConfiguration.TriggerConfigurationDatabaseId = _selectedScheduledEvent.DatabaseId.Value;
            }

            return result;
        }

        protected override object GetModel()
        {
            // Hands the selected event to the base class as the model it saves, deletes and
            // validates.
            return _selectedScheduledEvent;
        }

        protected override void PostDelete(ResultInfo resultInfo)
        {
            // Removal runs only when the result has no errors, so a failed delete keeps the event
            // listed and selected.
            base.PostDelete(resultInfo);
            if (!resultInfo.HasError)
            {
                RemoveScheduledEventConfiguration();
            }
        }

        private void AddBusinessObjectTypeToListIfNotSuppressed(IList<BusinessObjectType> list, BusinessObjectType businessObjectType)
        {
            // Project-group and sub-project-group levels are dropped when the controller has
            // project groups off. Any other level is kept unless its type name is suppressed as
            // Hidden for the current organization.
            if ((businessObjectType == BusinessObjectType.ProjectGroup || businessObjectType == BusinessObjectType.SubProjectGroup)
                && !_controller.UseProjectGroups)
            {
                return;
            }

            if (!new FeatureSuppressionSettingsHelper().IsGroupTypeSuppressed(_controller.CurrentOrganization.Id,
                    _controller.SuppressibleFeatures, businessObjectType.ToString(), FeatureSuppressionLevel.Hidden))
            {
                list.Add(businessObjectType);
            }
        }

        private void CreateNewScheduledEventConfiguration()
        {
            // A new event starts as ClearValues with id 0, a fresh Guid, an empty name, the
            // facility's id and SqlBinary.Null. Mode is set to AddNew after the selection because
            // the selection setter sets Edit.
            var scheduledEvent = new ScheduledEvent(0L, Guid.NewGuid(), string.Empty, EventType.ClearValues, _facility.Id, SqlBinary.Null, false);
            ScheduledEventConfigurations.Add(scheduledEvent);
            SelectedScheduledEvent = scheduledEvent;
            Mode = Mode.AddNew;
            // HasChanges true disables NewCommand until the event is saved or discarded;
            // IsNameFocused signals the view to focus the name.
            HasChanges = true;
            IsNameFocused = true;
        }

        private void DisplayClearTrackingPoint_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A chosen tracking point or user-defined field is stored by id, or null when cleared.
            // A Level change on a ClearValues event also nulls the filter, so a filter built
            // against the previous level's metadata is not kept.
            if (e.PropertyName == "TrackingPoint")
            {
                _selectedScheduledEvent.ClearAction.TrackingPointDefinitionId = DisplayClearTrackingPoint.TrackingPoint != null
                    ? DisplayClearTrackingPoint.TrackingPoint.Id
                    : (Guid?)null;
            }
            else if (e.PropertyName == "UserDefinedField")
            {
                _selectedScheduledEvent.ClearAction.UserDefinedFieldId = DisplayClearTrackingPoint.UserDefinedField != null
                    ? DisplayClearTrackingPoint.UserDefinedField.Id
                    : (Guid?)null;
            }
            else if (e.PropertyName == "Level" && _selectedScheduledEvent.EventType == EventType.ClearValues)
            {
                _selectedScheduledEvent.ClearAction.Filter = null;
                _selectedScheduledEvent.ClearAction.Level = DisplayClearTrackingPoint.Level.Value;
            }
        }

        private void EditFilter()
        {
            // Returns without action unless a ClearValues event is selected and a level is chosen.
            if (SelectedScheduledEvent == null
                || SelectedScheduledEvent.EventType != EventType.ClearValues
                || !DisplayClearTrackingPoint.Level.HasValue)
            {
                return;
            }

            // The stored filter XML is parsed into a packet that the conditions dialog edits in
            // place.
            QueryPacket packet = MetadataParser.GetPacketFromXML(SelectedScheduledEvent.ClearAction.Filter, false, (string)null,
                (ObservableCollection<CalculatedValue>)null);
            BusinessObjectMetadata metadata = GetBusinessObjectMetadata(DisplayClearTrackingPoint.Level.Value);
            if (metadata == null)
            {
                return;
            }

            // Only a true dialog result is applied. Removing every condition and pressing OK
            // stores null instead of empty XML.
            bool? result = _commonFunctionService.ShowConditionsBuilderDialog(packet, metadata, "Clear Values Filter", false);
            if (result == true)
            {
                HasChanges = true;
                SelectedScheduledEvent.ClearAction.Filter = packet.QueryFilters.Any()
                    ? packet.BuildXML(false, null, false)
                    : null;
            }
        }

        /// <summary>
        /// Maps the type to an id and scans _businessObjectsView linearly. Returns null when the
        /// type maps to Guid.Empty or when no entry matches.
        /// </summary>
        private BusinessObjectMetadata GetBusinessObjectMetadata(BusinessObjectType businessObjectType)
        {
            BusinessObjectMetadata result = null;
            Guid businessObjectId = BusinessObjectIdMapper.ToBusinessObjectId(businessObjectType);
            if (businessObjectId != Guid.Empty)
            {
                foreach (BusinessObjectMetadata metadata in _businessObjectsView)
                {
                    if (metadata.Id == businessObjectId)
                    {
                        result = metadata;
                        break;
                    }
                }
            }

            return result;
        }

        private void PopulateClearTrackingPointInformation()
        {
            if (SelectedScheduledEvent == null || SelectedScheduledEvent.EventType != EventType.ClearValues)
            {
                return;
            }

            // All user-defined fields are loaded, with no owner filter, on each ClearValues
            // selection and passed to the trigger.
            UserDefinedFieldManagerBC userDefinedFieldManager = ManagerBCMapper.Instance.GetManagerBC<UserDefinedFieldManagerBC, UserDefinedField>();
            List<UserDefinedField> userDefinedFields = ((RootEntityManagerBC<UserDefinedField, UserDefinedFieldManagerBC>)userDefinedFieldManager)
                .GetAllItems(null, Guid.Empty, null)
                .Cast<UserDefinedField>()
                .ToList();

            Guid? trackingPointId = _selectedScheduledEvent.ClearAction.TrackingPointDefinitionId;
            TrackingPointDefinitionGroup group = null;
            TrackingPointDefinitionGroup subGroup = null;
            TrackingPointDefinition trackingPoint = null;
            UserDefinedField userDefinedField = null;

            if (_selectedScheduledEvent.ClearAction.UserDefinedFieldId.HasValue)
            {
                userDefinedField = userDefinedFields.FirstOrDefault(x => x.Id == _selectedScheduledEvent.ClearAction.UserDefinedFieldId.Value);
            }

            // Finds the group that contains the tracking point; a group with a parent is a
            // subgroup, so its parent becomes the group. For example, a point in subgroup S under
            // group G gives group G and subGroup S, while a point directly in G gives group G and
            // no subGroup.
            if (trackingPointId.HasValue)
            {
                group = _clonedGroups.FirstOrDefault(x => x.TrackingPointDefinitions.Any(y => y.Id == trackingPointId.Value));
                if (group != null)
                {
                    trackingPoint = group.TrackingPointDefinitions.FirstOrDefault(x => x.Id == trackingPointId.Value);
                    if (group.Parent != null)
                    {
                        subGroup = group;
                        group = subGroup.Parent;
                    }
                }
            }

            // Assigning through the property moves the PropertyChanged subscription from the old
            // trigger to this one.
            DisplayClearTrackingPoint = new DisplayClearTrackingPointTrigger(_allBusinessLevels, _clonedGroups,
                _selectedScheduledEvent.ClearAction.Level, group, subGroup, trackingPoint, userDefinedFields, userDefinedField);

            // Writes back the id the trigger resolved, so the stored id matches what is displayed.
            // When the trigger has no tracking point, the stored id is left unchanged.
            if (DisplayClearTrackingPoint.TrackingPoint != null)
            {
                SelectedScheduledEvent.ClearAction.TrackingPointDefinitionId = DisplayClearTrackingPoint.TrackingPoint.Id;
            }
        }

        private void RemoveScheduledEventConfiguration()
        {
            // Mode is set here because the selection setter switches to Edit only for a non-null
            // event, and the list may now be empty.
            Mode = Mode.Edit;
            ScheduledEventConfigurations.Remove(_selectedScheduledEvent);
            SelectedScheduledEvent = ScheduledEventConfigurations.FirstOrDefault();
        }

        private void SelectScheme()
        {
            Guid schemeId = default;
            string schemeName = default;
            // Applied only when an event is selected and the picker returns true. The chosen id is
            // stored, then the name and image are refreshed from runtime data.
            if (_selectedScheduledEvent != null && _reportingSelectionApi.SelectScheme(out schemeId, out schemeName))
            {
                ReportAction reportAction = _selectedScheduledEvent.ReportAction;
                reportAction.OutputSchemesId = schemeId;
                GetReportingRuntimeData(reportAction);
                HasChanges = true;
            }
        }

        private void GetReportingRuntimeData(ReportAction reportAction)
        {
            if (reportAction == null)
            {
                return;
            }

            SelectionRuntimeData runtimeData;
            string errorMessage;
            // If the runtime data lookup fails, the error message is dropped and the action keeps
            // its previous name and image. The image is replaced only when one is present, stored
            // as bytes.
            if (SelectionRuntimeData.TryGetSelectionRuntimeData(reportAction.OutputSchemesId, out runtimeData, out errorMessage))
            {
                reportAction.OutputSchemeName = runtimeData.Name;
                if (runtimeData.Image != null)
                {
                    reportAction.OutputSchemeImage = ImageHelper.ConvertImageToByteArray((BitmapSource)runtimeData.Image);
                }
            }
        }

        private bool CanEditFilter()
        {
            DisplayClearTrackingPointTrigger trigger = DisplayClearTrackingPoint;
            return trigger != null && trigger.Level.HasValue;
        }
    }
}
