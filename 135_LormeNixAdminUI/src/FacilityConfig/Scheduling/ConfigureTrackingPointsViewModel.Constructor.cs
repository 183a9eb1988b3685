/*
 * Sets up the tracking-point configuration view model. The constructor stores its injected
 * services and gets the group and tracking-point managers from the shared mapper. It binds each
 * view action to a handler command and builds the sorted lookup lists the editor offers: data
 * warehouse mappings, allowed business object levels, products, statuses, selection list
 * categories and production status/date choices. It ends by calling CloneFacilitiesAndGroups and
 * PopulateSelectedDataWarehouseMappings, then clears the moved and sync-message flags. The two
 * panel visibility properties also drive IsDefinitionGridTransparent.
 */
using DevExpress.Mvvm;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Admin.UI.FacilityConfig;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    public sealed partial class ConfigureTrackingPointsViewModel : AsyncSavableBaseViewModel, ISyncOnDemand, IAdminLockable, IViewAware<IConfigureTrackingPoints>, IViewModel
    {
        /// <summary>
        /// Holds an active state for each tracking point
        /// </summary>
        private readonly Dictionary<Guid, bool?> _trackingPointActiveStateDictionary = new Dictionary<Guid, bool?>();

        /// <summary>
        /// Holds a clone of each cloned facilities root TPDG. Used to perform manipulations, without changing the original objects
        /// </summary>
        private readonly List<TrackingPointDefinitionGroup> _clonedGroups = new List<TrackingPointDefinitionGroup>();

        /// <summary>
        /// Holds the found facilities at the start and a clone of each
        /// </summary>
        private readonly List<Facility> _facilities = new List<Facility>();

        /// <summary>
        /// Holds tracking point definitions across all TPDGs
        /// </summary>
        private readonly ObservableCollection<TrackingPointDefinition> _parentTrackingPointDefinitions = new ObservableCollection<TrackingPointDefinition>();

        /// <summary>
        /// Holds TPDGs at the given level
        /// </summary>
        private readonly ObservableCollection<TrackingPointDefinitionGroup> _trackingPointGroups = new ObservableCollection<TrackingPointDefinitionGroup>();

        /// <summary>
        /// the List of selectable work day scheudles.
        /// </summary>
        public EnhancedObservableCollection<WorkDaySchedule> AvailableWorkDaySchedules { get; } = new EnhancedObservableCollection<WorkDaySchedule>();

        /// <summary>
        /// A list of related production status and scheduled date selectionlists that are completeley and correctly defined
        /// </summary>
        private IEnumerable<ApplicationSelectionListItem> _selectionListItems = new List<ApplicationSelectionListItem>();

        /// <summary>
        /// Tracking point definition levels
        /// </summary>
        private readonly List<BusinessObjectType> _businessObjectLevels = new List<BusinessObjectType>();

        /// <summary>
        /// Reactive Tracking point definition levels
        /// </summary>
        private readonly ObservableCollection<BusinessObjectType> _levels = new ObservableCollection<BusinessObjectType>();

        /// <summary>
        /// Reactive TPDG collection
        /// </summary>
        private readonly ObservableCollection<TrackingPointDefinitionGroup> _groups = new ObservableCollection<TrackingPointDefinitionGroup>();

        /// <summary>
        /// Reactive TPDG subgroup collection
        /// </summary>
        private readonly ObservableCollection<TrackingPointDefinitionGroup> _subGroups = new ObservableCollection<TrackingPointDefinitionGroup>();

        /// <summary>
        /// Reactive tracking point definition collection
        /// </summary>
        private readonly ObservableCollection<TrackingPointDefinition> _trackingPoints = new ObservableCollection<TrackingPointDefinition>();

        /// <summary>
        /// Reactive Data Warehouse item level definitions
        /// </summary>
        private readonly ObservableCollection<EnumDisplayTextPair> _itemLevelDWMappings = new ObservableCollection<EnumDisplayTextPair>();

        /// <summary>
        /// Reactive Data Warehouse structure level definitions
        /// </summary>
        private readonly ObservableCollection<EnumDisplayTextPair> _structureLevelDWMappings = new ObservableCollection<EnumDisplayTextPair>();

        /// <summary>
        /// Holds the Data Warehouse mappings that have been selected but not saved
        /// </summary>
        private List<string> _selectedDWMappings = new List<string>();

        /// <summary>
        /// Both lists start empty for every instance, and the constructor leaves them untouched.
        /// </summary>
        private List<Guid> _restrictorTPsTurnedOn = new List<Guid>();
        private List<Guid> _restrictorTPsTurnedOff = new List<Guid>();

        /// <summary>
        /// The base class receives the shared dependencies and the common dialog service. The
        /// manager lookups below return their lists directly, so building this view model waits for
        /// those data loads to finish.
        /// </summary>
        public ConfigureTrackingPointsViewModel(IConfigureTrackingPoints view,
                                                IAdminController controller,
                                                ICalendarManagerBC calendarManagerBC,
                                                ICommonDialogService commonDialogService,
                                                ITrackingPointDefinitionManagerBC trackingPointDefinitionManagerBC,
                                                IWorkDayScheduleManagerBC workDayScheduleManagerBC,
                                                SavableViewModelDependencies dependencies,
                                                ProductionService productionService,
                                                IAdminDialogService adminDialogService)
            : base(dependencies, commonDialogService)
        {
            _view = view;
            _controller = controller;
            _calendarManagerBC = calendarManagerBC;
            _commonDialogService = commonDialogService;
            _adminDialogService = adminDialogService;
            _trackingPointDefinitionManagerBC = trackingPointDefinitionManagerBC;
            _workDayScheduleManagerBC = workDayScheduleManagerBC;
            // Uses the fixed ConfigureTrackingPointsLockingId and is exposed through LockingInfo
            // for IAdminLockable.
            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.ConfigureTrackingPointsLockingId);

            // These two managers come from the ManagerBCMapper singleton instead of the
            // constructor parameters; the second type argument names the entity each manager
            // serves.
            _tpdgManagerBC = ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionGroupManagerBC, TrackingPointDefinitionGroup>();
            _tpManagerBC = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>();

            // DelegateCommand runs its handler synchronously and AsyncCommand awaits it. Where a
            // second delegate is passed, it is the can-execute check. Creating a subgroup and
            // creating a tracking point share CanCreateNewTrackingPointOrSubgroup.
            _treeGridViewSelectionChangedCommand = new DelegateCommand<ITrackingDefinition>(TreeGridViewSelectionChanged);
            _createNewGroupingCommand = new AsyncCommand<ITrackingDefinition>(CreateNewGrouping);
            _deleteItemCommand = new DelegateCommand<ITrackingDefinition>(DeleteItem, CanDeleteItem);
            _createNewSubGroupingCommand = new AsyncCommand<ITrackingDefinition>(CreateNewSubGrouping, CanCreateNewTrackingPointOrSubgroup);
            _createNewTrackingPointDefinitionCommand = new AsyncCommand<ITrackingDefinition>(CreateNewTrackingPointDefinition, CanCreateNewTrackingPointOrSubgroup);
            // Move up and move down share MoveItem and CanMoveItem, and the boolean selects the
            // direction: true means up.
            _moveUpItemCommand = new DelegateCommand<ITrackingDefinition>(x => MoveItem(x, true), x => CanMoveItem(x, true));
            _moveDownItemCommand = new DelegateCommand<ITrackingDefinition>(x => MoveItem(x, false), x => CanMoveItem(x, false));
            _removeRelationshipCommand = new AsyncCommand<TrackingPointDefinition>(RemoveRelationship);
            _productsTrackedCheckedCommand = new DelegateCommand<object>(ProductTrackedChecked);
            _productionCustomTrackingOptionCheckedCommand = new DelegateCommand<object>(ProductionCustomTrackingOptionChecked);
            _addTrackingPointRelationshipCommand = new AsyncCommand(AddTrackingPointRelationship);
            _changeBusinessLevelCommand = new AsyncCommand<BusinessObjectType?>(ChangeBusinessLevel);
            _checkBoxCommand = new DelegateCommand<object[]>(CheckBoxCheckChanged);
            _dateCheckBoxChangedCommand = new DelegateCommand<object>(DateCheckBoxChanged);
            // Hide and show share ShowAddRelationship and differ only in the flag passed.
            _hideAddRelationshipCommand = new AsyncCommand(() => ShowAddRelationship(false));
            _showAddRelationshipCommand = new AsyncCommand(() => ShowAddRelationship(true));
            _showRelationshipOptionCommand = new DelegateCommand<TrackingPointDefinition>(ShowRelationshipOptions);
            _okRelationshipOptionCommand = new DelegateCommand(OkParentChildOptions);
            _cancelRelationshipOptionCommand = new DelegateCommand(() => CancelParentChildOptions());
            _selectionListCategoryChangedCommand = new DelegateCommand<object>(SelectionListCategoryChanged);
            _scheduledDateChangedCommand = new DelegateCommand<ApplicationSelectionListItem>(ScheduledDateChanged);
            _viewTrackingPointUsageCommand = new DelegateCommand(ViewTrackingPointUsage);

            // The lambda reads _facility each time the command runs, not at construction, so it
            // always passes the facility that is current at that moment.
            _showExternalTrackingPointRelationshipsCommand = new DelegateCommand(() =>
                productionService.ShowExternalTrackingPointRelationships(_facility, ApplicationModel.TrackingPointDefinitionGroups));

            // Production features count as available when the Production feature is not suppressed
            // at organization level for the current organization. This flag gates the production
            // status and date lists built below.
            _isProductionCommunicationAvailable = !new FeatureSuppressionSettingsHelper().GetIsSuppressed(_controller.CurrentOrganization.Id,
                FeatureSuppressionTypes.Production, FeatureSuppressionLevel.Organization);

            OptimizeCheckedCommand = new DelegateCommand<TrackingPointDefinition>(EvaluateOptimization);

            // The blank pair with a null value acts as the "no mapping" choice. After sorting,
            // string.Empty orders before any non-empty display text, so this entry stays first.
            _itemLevelDWMappings.Add(new EnumDisplayTextPair(null, string.Empty));
            foreach (var value in Enum.GetValues(typeof(ItemLevelDWMap)).OfType<ItemLevelDWMap>().ToList())
            {
                _itemLevelDWMappings.Add(new EnumDisplayTextPair(value.ToString(), EnumToDisplayConverter.ToDisplayString(value)));
            }
            // A readonly field can be reassigned here only because this is the constructor. The
            // sort returns a new collection ordered by display text instead of enum declaration
            // order.
            _itemLevelDWMappings = new ObservableCollection<EnumDisplayTextPair>(_itemLevelDWMappings.OrderBy(x => x.DisplayText));

            // Same construction as the item-level list: a blank null entry, then every
            // StructureLevelDWMap value, then a sort by display text.
            _structureLevelDWMappings.Add(new EnumDisplayTextPair(null, string.Empty));
            foreach (var value in Enum.GetValues(typeof(StructureLevelDWMap)).OfType<StructureLevelDWMap>().ToList())
            {
                _structureLevelDWMappings.Add(new EnumDisplayTextPair(value.ToString(), EnumToDisplayConverter.ToDisplayString(value)));
            }
            _structureLevelDWMappings = new ObservableCollection<EnumDisplayTextPair>(_structureLevelDWMappings.OrderBy(x => x.DisplayText));

            // Because && binds tighter than ||, Truss is always added. Tote, Bundle, Order, Kit,
            // Master and Assembly are added only when their group type is not suppressed for the
            // organization, and every other value is skipped. For example, if Kit is suppressed,
            // the levels hold Truss and the other unsuppressed types, in the order Enum.GetValues
            // returns them.
            foreach (var value in Enum.GetValues(typeof(BusinessObjectType)))
            {
                if (((BusinessObjectType) value == BusinessObjectType.Tote ||
                     (BusinessObjectType) value == BusinessObjectType.Bundle ||
                     (BusinessObjectType) value == BusinessObjectType.Order ||
                     (BusinessObjectType) value == BusinessObjectType.Kit ||
                     (BusinessObjectType) value == BusinessObjectType.Master ||
                     (BusinessObjectType) value == BusinessObjectType.Assembly)
                    && !new FeatureSuppressionSettingsHelper().IsGroupTypeSuppressed(_controller.CurrentOrganization.Id,
                        _controller.SuppressibleFeatures,
                        ((BusinessObjectType) value).ToString(), FeatureSuppressionLevel.Group)
                    || (BusinessObjectType) value == BusinessObjectType.Truss)
                {
                    _businessObjectLevels.Add((BusinessObjectType) value);
                }
            }

            // Both lists hold every value of their enum, with no filtering.
            _productsTrackedList = Enum.GetValues(typeof(TrackedProducts)).Cast<TrackedProducts>().ToList();
            _productionCustomTrackingOptionsList = Enum.GetValues(typeof(ProductionCustomTrackingOptions)).Cast<ProductionCustomTrackingOptions>().ToList();
            // OfType drops any returned item that is not a TransactionStatus, and the rest are
            // sorted by StatusName.
            _transactionStatuses = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>().GetAllItems().OfType<TransactionStatus>()
                .OrderBy(x => x.StatusName).ToList();

            // Only predefined categories that are not user-extensible are dropped. Non-predefined
            // categories and extensible predefined ones remain, sorted by CategoryName.
            _applicationSelectionListCategories = ApplicationModel.SelectionListCategories.Where(ap => !ap.IsPredefined || ap.IsPredefined && ap.IsUserExtensible)
                .OrderBy(ap => ap.CategoryName).ToList();

            // When production is suppressed, none of the five production fields below is assigned
            // in this constructor.
            if (_isProductionCommunicationAvailable)
            {
                _productionTrackingPointStatuses = new List<ApplicationSelectionListItem>();
                // Each of these lists starts with a blank item (empty Guid, empty name, order 0)
                // as the "none" choice. That is why the counts below are compared with > 1 rather
                // than > 0.
                _productionTrackingPointStatuses.Add(new ApplicationSelectionListItem(Guid.Empty, string.Empty, 0, Guid.Empty));
                _productionTrackingPointStatuses.AddRange(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(
                    ApplicationSelectionListCategoryType.ProductionStatus, false).OrderBy(asli => asli.ItemOrder));

                _productionTrackingPointStatusesAndDates = new List<ApplicationSelectionListItem>();
                _productionTrackingPointStatusesAndDates.Add(new ApplicationSelectionListItem(Guid.Empty, string.Empty, 0, Guid.Empty));
                _productionTrackingPointStatusesAndDates.AddRange(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(
                    ApplicationSelectionListCategoryType.ProductionStatus, false).OrderBy(asli => asli.ItemOrder));
                // This is computed before the scheduled dates are appended to the combined list,
                // and both lists hold the same status items at this point. So it is true only when
                // at least one production status exists. With no statuses, both counts are 1 and
                // the result is false.
                _hasProductionTrackingPointStatusesToShow = _productionTrackingPointStatuses.Count() > 1 || _productionTrackingPointStatusesAndDates.Count() > 1;

                // Unlike the status lists, this uses the GetAll… lookup for the ScheduledDate
                // category.
                _productionDates = new List<ApplicationSelectionListItem>();
                _productionDates.Add(new ApplicationSelectionListItem(Guid.Empty, string.Empty, 0, Guid.Empty));
                _productionDates.AddRange(ApplicationSelectionListItemManagerBC.GetAllApplicationSelectionListItemsByCategory(
                    ApplicationSelectionListCategoryType.ScheduledDate).OrderBy(asli => asli.ItemOrder));

                // The combined list keeps the two groups apart rather than merging their orders.
                // Statuses A (order 1) and B (order 2) plus date X (order 1) give [blank, A, B,
                // X].
                _productionTrackingPointStatusesAndDates.AddRange(ApplicationSelectionListItemManagerBC.GetAllApplicationSelectionListItemsByCategory(
                    ApplicationSelectionListCategoryType.ScheduledDate).OrderBy(asli => asli.ItemOrder));
                // True when at least one scheduled date item exists besides the blank entry.
                _hasProductionDatesToShow = _productionDates.Count() > 1;
            }

            // Built whether or not production is suppressed, with the same content as
            // _productionDates: a blank item followed by the scheduled dates ordered by ItemOrder.
            _scheduledDates = new List<ApplicationSelectionListItem>();
            _scheduledDates.Add(new ApplicationSelectionListItem(Guid.Empty, string.Empty, 0, Guid.Empty));
            _scheduledDates.AddRange(ApplicationSelectionListItemManagerBC.GetAllApplicationSelectionListItemsByCategory(
                ApplicationSelectionListCategoryType.ScheduledDate).OrderBy(asli => asli.ItemOrder));

            // Loads the available parent/child relationship values once, through the tracking
            // point manager.
            _parentChildRelationships = _tpManagerBC.GetAllTrackingPointRelationshipValues();

            // These calls run only after every lookup list and command above has been assigned.
            CloneFacilitiesAndGroups();
            PopulateSelectedDataWarehouseMappings();
            // Both flags are set after the two calls, so the view model starts with them false
            // whatever those calls did.
            _isTrackingPointMoved = false;
            _isRequireSyncMsgDisplayed = false;
        }

        /// <summary>
        /// Instance of lockable object
        /// </summary>
        public AdminLockingInfo LockingInfo => _lockingInfo;

        /// <summary>
        /// Gets or sets a value to determine if the Edit Relationship panel is visible
        /// </summary>
        public bool IsRelationshipEditVisible
        {
            get { return _isRelationshipEditVisible; }
            // The setter raises change notification for IsRelationshipEditVisible and also copies
            // the value into IsDefinitionGridTransparent.
            private set { Set(ref _isRelationshipEditVisible, value, "IsRelationshipEditVisible"); IsDefinitionGridTransparent = value; }
        }

        /// <summary>
        /// Gets or sets a value to determine if the parent child options panel current relationship panel is visible
        /// </summary>
        public bool IsParentChildOptionsVisible
        {
            get { return _isParentChildOptionsVisible; }
            // This setter writes IsDefinitionGridTransparent too, so transparency follows
            // whichever panel property was set last. Setting this one to false makes the grid
            // non-transparent even while the relationship edit panel stays visible.
            private set { Set(ref _isParentChildOptionsVisible, value, "IsParentChildOptionsVisible"); IsDefinitionGridTransparent = value; }
        }
    }
}
