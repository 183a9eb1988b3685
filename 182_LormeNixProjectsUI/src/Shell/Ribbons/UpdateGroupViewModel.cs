/*
 * Backs a ribbon group of commands that create projects, order transactions, structures, sets and
 * groups, and that delete, copy and auto-group, keeping their enabled state in step with the
 * project-tree selection. Each selection change runs UpdateCommands: it first picks a user context
 * and the current facility, then asks every command to re-query CanExecute, sets delete enablement
 * and swaps in the delete audit wrapper. Prism event-aggregator subscriptions track feature
 * suppression, project category and project active state. The main working region's active views
 * supply the item-selection commands when an item list tab is added. Cleanup must run to detach
 * every handler and dispose the shared audit manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Input;
using System.Linq;

using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

using LormeNix.SortEngine.Shared;
using LormeNix.SortEngine.Config.Entities;
using LormeNix.Common.UI.FeatureSuppression;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.ItemList;
using LormeNix.Projects.UI.Shared.Tree;
using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Common.UI;
using LormeNix.Admin.UI.FacilityConfig.Scheduling;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.UI.Events;
using LormeNix.Fusion.Model;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using Group = LormeNix.ProjectManagement.BusinessEntities.Groups.Group;
using LormeNix.ProjectManagement.BusinessEntities.Integration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using BusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.BusinessOrganizationConfigurationService;
using ApplicationSelectionListItemEnum = LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItemType;
using AuditWrapperOwnerType = LormeNix.ProjectManagement.BusinessEntities.GenericOwnerType;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
    /// <summary>
    /// Controller, reached through the base class built from the controller argument, is the source
    /// of all selection state read here: the cached selected object, the current project and order
    /// transaction, and the cloned entities.
    /// </summary>
    public class UpdateGroupViewModel : RestrictableViewModel, ICleanupable, IHistoryRecordsContainerProvider
    {
        #region Fields
        /// <summary>
        /// Region named "MainWorkingRegion". Its ActiveViews collection drives which item-selection
        /// commands this ribbon exposes.
        /// </summary>
        private readonly IRegion _mainWorkingRegion;
        private readonly BusinessOrganizationConfigurationService _businessOrganizationConfigurationService;
        private readonly IEventAggregator _eventAggregator;
        private readonly NewService _newService;
        private readonly IProjectTreeDeleteService _projectTreeDeleteService;
        private readonly SaveAsService _saveAsService;
        private readonly AuditManager _auditManager;
        private readonly IAutoGroupService _autoGroupService;
        /// <summary>
        /// Replaced on each selection change by SetDeleteOperationWrapper. Because the delete
        /// service holds its own reference, every replacement is pushed to the service and to the
        /// audit manager again.
        /// </summary>
        private GenericOperationWrapper _auditDeleteOperationWrapper;
        /// <summary>
        /// Replaced by SetCopyOperationWrapper whenever copying is allowed. Like the delete
        /// wrapper, every new instance is handed to the save-as service and to the audit manager.
        /// </summary>
        private CopyOperationWrapper _auditCopyOperationWrapper;
        /// <summary>
        /// Every UserContextEnum value in the order Enum.GetValues returns them, which is ascending
        /// underlying value. SetCurrentUserContextToActive walks this list by index, so that order
        /// decides which fallback context is chosen.
        /// </summary>
        private readonly List<UserContextEnum> _userContextsList;

        private readonly DelegateCommand _newProjectCommand;
        private readonly DelegateCommand _newProjectFromExportFileCommand;
        private readonly DelegateCommand _newTractProjectCommand;
        private readonly DelegateCommand _newMultiFamilyProjectCommand;
        private readonly DelegateCommand _newOrderTransactionCommand;
        private readonly DelegateCommand _newOrderTransactionFromExportFileCommand;
        private readonly DelegateCommand _newStructureCommand;
        private readonly DelegateCommand _newSetCommand;
        private readonly DelegateCommand<object> _newGroupCommand;
        private readonly DelegateCommand _deleteCommand;
        private readonly DelegateCommand<DependencyObject> _saveAsCommand;
        /// <summary>
        /// CanExecute always returns false, so buttons bound to it stay disabled. It stands in for
        /// the five item-selection commands whenever no item list tab is active.
        /// </summary>
        private readonly DelegateCommand _emptyCommand;
        private readonly DelegateCommand<SortSchemeData> _autoGroupCommand;
        private readonly IStructureManagerBC _structureManagerBC;

        /// <summary>
        /// Permission checked by CanCreateNewGroup for each group type. Every type that
        /// CanCreateNewGroup indexes with appears here; a type not listed would throw
        /// KeyNotFoundException on lookup.
        /// </summary>
        private static readonly Dictionary<GroupType, ProjectManagementPermission> _groupPermissionMapper = new Dictionary<GroupType, ProjectManagementPermission>()
        {
            { GroupType.BandingPack, ProjectManagementPermission.CreateBandingPack },
            { GroupType.StructureDeliveryGroup, ProjectManagementPermission.StructureDeliveryGroup },
            { GroupType.StructureProductionGroup, ProjectManagementPermission.StructureProductionGroup }, 
            { GroupType.ProjectDeliveryGroup, ProjectManagementPermission.ProjectDeliveryGroup }, 
            { GroupType.ProjectProductionGroup, ProjectManagementPermission.ProjectProductionGroup },
            { GroupType.InvoiceGroup, ProjectManagementPermission.ManageInvoiceGroups },
            { GroupType.SupplierGroup, ProjectManagementPermission.ManageSupplierGroups }
        };

        /// <summary>
        /// Hands the audit manager to consumers as the history records container. It is the same
        /// instance shared with the delete and save-as services.
        /// </summary>
        public IHistoryRecordsContainer Container
        {
            get { return _auditManager; }
        }

        /// <summary>
        /// Current delete wrapper. It changes with the selection, so callers should read it afresh
        /// rather than hold on to it.
        /// </summary>
        public GenericOperationWrapper AuditDeleteOperationWrapper
        {
            get { return _auditDeleteOperationWrapper; }
        }

        /// <summary>
        /// Sort-scheme buttons shown on the ribbon. RefreshButtonList rebuilds the whole list
        /// rather than editing it in place.
        /// </summary>
        private List<Button> _buttonList = new List<Button>();
        private Boolean _isDeleteButtonEnabled;
        private ICommand _selectRoofTrussesCommand;
        private ICommand _selectFloorTrussesCommand;
        private ICommand _selectWallPanelsCommand;
        private ICommand _selectMiscItemsCommand;
        private ICommand _selectItemsCommand;
        /// <summary>
        /// True until the first RefreshButtonList call made from ActiveViewsCollectionChanged. It
        /// stops that handler from reloading buttons on later tab additions.
        /// </summary>
        private bool _isInitialLoaded = true;
        /// <summary>
        /// Global delivery-group suppression. It feeds both the structure-level and the
        /// project-level delivery properties.
        /// </summary>
        private bool _areDeliveryGroupsSuppressed;
        /// <summary>
        /// Project-level delivery suppression only. The public getter combines it with other
        /// conditions.
        /// </summary>
        private bool _areProjectDeliveryGroupsSuppressed;
        private bool _areProductionGroupsSuppressed;
        private bool _areInvoiceGroupsSuppressed;
        private bool _areSupplierGroupsSuppressed;
        /// <summary>
        /// Context chosen by SetCurrentUserContextToActive. It may differ from the context the
        /// selection maps to when that one is not currently allowed.
        /// </summary>
        private UserContextEnum _currentUserContext;
        /// <summary>
        /// Facility of the current selection, set in SetCurrentUserContext. It is the default
        /// facility for HasPrivilegeToCreate and is passed to auto-grouping; it is null when
        /// nothing is selected or no facility can be resolved.
        /// </summary>
        private Facility _currentFacility;
        /// <summary>
        /// Filled by RefreshButtonList from the facility's sort schemes. It includes inactive
        /// schemes, which get no button.
        /// </summary>
        private IEnumerable<SortScheme> _sortSchemes;
        /// <summary>
        /// Set by OnProjectCategoryChanged; true for the roof or floor tract multifamily
        /// categories.
        /// </summary>
        private bool _isCopyDisabled;
        /// <summary>
        /// Set by OnProjectCategoryChanged; true only for the multi-family project set category.
        /// </summary>
        private bool _isCurrentProjectTractRelease;

        #endregion

        #region Constructor

        /// <summary>
        /// Wires the services, shares the audit manager and the initial wrappers with the delete
        /// and save-as services, builds every command, reads the initial suppression state and
        /// subscribes to events. The main working region is looked up by name, so it must be
        /// registered before this view model is built.
        /// </summary>
        public UpdateGroupViewModel(IProjectsController controller, IStructureService structureService, IRegionManager regionManager,
                            BusinessOrganizationConfigurationService businessOrganizationConfigurationService,
                            IEventAggregator eventAggregator, NewService newService, IProjectTreeDeleteService projectTreeDeleteService,
            SaveAsService saveAsService, AuditManager auditManager, IAutoGroupService autoGroupService,
            IStructureManagerBC structureManagerBC)
            : base(controller, structureService, eventAggregator)
        {
            _mainWorkingRegion = regionManager.Regions["MainWorkingRegion"];
            _businessOrganizationConfigurationService = businessOrganizationConfigurationService;
            _eventAggregator = eventAggregator;
            _newService = newService;
            _projectTreeDeleteService = projectTreeDeleteService;
            _saveAsService = saveAsService;
            _autoGroupService = autoGroupService;

            _auditManager = auditManager;                    

            // Initial wrappers used until the first selection change or copy check replaces them.
            _auditDeleteOperationWrapper = new OrderTransactionWrapper();
            _projectTreeDeleteService.AuditManager = _auditManager;
            _projectTreeDeleteService.AuditDeleteOperationWrapper = _auditDeleteOperationWrapper;

            _auditCopyOperationWrapper = new StructureWrapper();
            _saveAsService.AuditManager = _auditManager;
            _saveAsService.AuditCopyOperationWrapper = _auditCopyOperationWrapper;

            // Builds the ordered list that the context search walks by index.
            _userContextsList = new List<UserContextEnum>(Enum.GetValues(typeof(UserContextEnum)) as IEnumerable<UserContextEnum>);
            // Starts with no selection; SetCurrentUserContext revises this on the first selection
            // change.
            _currentUserContext = UserContextEnum.EmptyProjectContext;

            _emptyCommand = new DelegateCommand(() => { }, () => false);
            // Both running and CanExecute go through the delete service, which receives the
            // controller so it can read the selection itself.
            _deleteCommand = new DelegateCommand(() => _projectTreeDeleteService.Delete(Controller), () => _projectTreeDeleteService.CanDelete(Controller));
            // CanExecute here has a side effect: when copying is allowed it also selects the copy
            // audit wrapper (see CanCopyCurrentSelectedEntity).
            _saveAsCommand = new DelegateCommand<DependencyObject>(CopySelectedEntity, CanCopyCurrentSelectedEntity);
            _newOrderTransactionCommand = new DelegateCommand(() => _newService.CreateNewOrderTransaction(Controller.ShellId), CanCreateNewOrderTransaction);
            _newOrderTransactionFromExportFileCommand = new DelegateCommand(() => _newService.CreateNewOrderTransactionFromExportFile(Controller.ShellId), CanCreateNewOrderTransactionFromExportFile);
            _newProjectCommand = new DelegateCommand(() => _newService.CreateNewProject(Controller.ShellId, false), CanCreateNewProject);
            // The plain, export-file, tract and multi-family project commands all share the
            // CanCreateNewProject rule. The tract variant differs only in the true flag passed to
            // CreateNewProject.
            _newProjectFromExportFileCommand = new DelegateCommand(() => _newService.CreateNewProjectFromExportFile(Controller.ShellId), CanCreateNewProject);
            _newTractProjectCommand = new DelegateCommand(() => _newService.CreateNewProject(Controller.ShellId, true), CanCreateNewProject);
            _newMultiFamilyProjectCommand = new DelegateCommand(() => _newService.CreateNewMultiFamilyProject(Controller.ShellId), CanCreateNewProject);
            _newStructureCommand = new DelegateCommand(() => _newService.CreateNewStructure(Controller.ShellId), CanCreateNewStructure);
            // Built by NewGroup because its action needs the GroupType command parameter and also
            // flags the controller.
            _newGroupCommand = NewGroup();
            _newSetCommand = new DelegateCommand(() => _newService.CreateNewSet(), CanCreateNewSet);
            // All five item-selection commands start disabled. ActiveViewsCollectionChanged swaps
            // in the tab's own commands once an item list tab is added.
            _selectRoofTrussesCommand = _emptyCommand;
            _selectFloorTrussesCommand = _emptyCommand;
            _selectWallPanelsCommand = _emptyCommand;
            _selectMiscItemsCommand = _emptyCommand;
            _selectItemsCommand = _emptyCommand;
            // CanExecute is delegated to the new-item service rather than decided here.
            _autoGroupCommand = new DelegateCommand<SortSchemeData>(AutoGroup, _newService.CanAutoGroup);
            _structureManagerBC = structureManagerBC;

            // Initial suppression values. OnFeatureSuppressionSettingChanged keeps them current
            // afterward, and each setter raises change notification.
            AreDeliveryGroupsSuppressed = new FeatureSuppressionSettingsHelper().GetIsSuppressed(null, FeatureSuppressionTypes.DeliveryGroups);
            AreProductionGroupsSuppressed = new FeatureSuppressionSettingsHelper().GetIsSuppressed(null, FeatureSuppressionTypes.ProductionGroups);
            AreInvoiceGroupsSuppressed = new FeatureSuppressionSettingsHelper().GetIsSuppressed(null, FeatureSuppressionTypes.InvoiceGroups);
            // Project-level delivery suppression starts from the user's setting for hiding project
            // delivery groups in the tree, not from the feature suppression helper.
            AreProjectDeliveryGroupsSuppressed = Controller.ManagementUserSettings.HideProjectDeliveryGroupsInProjectTree;
            AreSupplierGroupsSuppressed = new FeatureSuppressionSettingsHelper().GetIsSuppressed(null, FeatureSuppressionTypes.SupplierGroups);

            // The filter limits this subscription to events raised for this view model's shell, so
            // other shells' project state changes are ignored.
            _eventAggregator.GetEvent<ProjectActiveStateChangedEvent>()
                .Subscribe(OnProjectActiveStateChanged, ThreadOption.UIThread, false, args => 
                    args.ShellId == Controller.ShellId);

            // Accepts events sent to everyone (no user id) and events for the signed-in user, and
            // drops those aimed at other users.
            _eventAggregator.GetEvent<FeatureSuppressionSettingsChangedEvent>()
                .Subscribe(OnFeatureSuppressionSettingChanged,
                    ThreadOption.UIThread, false,
                    args => !args.UserId.HasValue || args.UserId.Value == ApplicationModel.CurrentUser.UserId);

            // No filter, so a category change from any source updates the copy and tract flags.
            _eventAggregator.GetEvent<ProjectCategoryChangedEvent>()
                .Subscribe(OnProjectCategoryChanged, ThreadOption.UIThread, false);

            // Every selection change re-evaluates the context, the commands and the delete button.
            Controller.SelectedObjectChanged += UpdateCommands;
            _mainWorkingRegion.ActiveViews.CollectionChanged += ActiveViewsCollectionChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set only by UpdateCommands, independently of DeleteCommand's own CanExecute.
        /// </summary>
        public Boolean IsDeleteButtonEnabled 
        {
            get{ return _isDeleteButtonEnabled;}
            private set
            {
                Set(ref _isDeleteButtonEnabled, value);
            }
        }

        public ICommand SaveAsCommand
        {
            get { return _saveAsCommand; }
        }

        public ICommand AutoGroupCommand
        {
            get { return _autoGroupCommand; }
        }

        public UserContextEnum CurrentUserContext
        {
            get { return _currentUserContext; }
            private set { SetProperty(ref _currentUserContext, value); }
        }

        /// <summary>
        /// The setter also notifies both delivery properties that read the same field, so bindings
        /// to them re-read.
        /// </summary>
        public bool AreDeliveryGroupsSuppressed
        {
            get { return _areDeliveryGroupsSuppressed; }
            private set
            {
                Set(ref _areDeliveryGroupsSuppressed, value);
                OnPropertyChanged(() => AreProjectDeliveryGroupsSuppressed);
                OnPropertyChanged(() => AreStructureDeliveryGroupsSuppressed);
            }
        }

        public bool AreProjectDeliveryGroupsSuppressed
        {
            // True when any one of three holds: project delivery groups are hidden, delivery
            // groups are globally suppressed, or the controller does not use project groups. For
            // example, both flags false but UseProjectGroups false gives true.
            get { return _areProjectDeliveryGroupsSuppressed || _areDeliveryGroupsSuppressed || !Controller.UseProjectGroups; }
            private set { Set(ref _areProjectDeliveryGroupsSuppressed, value); }
        }

        /// <summary>
        /// Mirrors the global delivery flag. Its change notification comes from the
        /// AreDeliveryGroupsSuppressed setter.
        /// </summary>
        public bool AreStructureDeliveryGroupsSuppressed
        {
            get { return _areDeliveryGroupsSuppressed; }
        }

        public bool AreProductionGroupsSuppressed
        {
            get { return _areProductionGroupsSuppressed; }
            private set
            {
                Set(ref _areProductionGroupsSuppressed, value);
                OnPropertyChanged(() => AreStructureProductionGroupsSuppressed);
            }
        }

        /// <summary>
        /// Mirrors the production flag and is notified by the AreProductionGroupsSuppressed setter.
        /// </summary>
        public bool AreStructureProductionGroupsSuppressed
        {
            get { return _areProductionGroupsSuppressed; }
        }

        public bool AreInvoiceGroupsSuppressed
        {
            get { return _areInvoiceGroupsSuppressed; }
            private set { Set(ref _areInvoiceGroupsSuppressed, value); }
        }

        public bool AreSupplierGroupsSuppressed
        {
            get { return _areSupplierGroupsSuppressed; }
            private set { Set(ref _areSupplierGroupsSuppressed, value); }
        }

        /// <summary>
        /// The setter raises no change notification; the ribbon sees new schemes through
        /// SortSchemeButtonList instead.
        /// </summary>
        public IEnumerable<SortScheme> SortSchemes
        {
            get { return (List<SortScheme>)_sortSchemes; }
            set { _sortSchemes = value; }
        }

        /// <summary>
        /// Bound list of auto-group buttons. Assigning through the setter raises the change that
        /// refreshes the ribbon.
        /// </summary>
        public List<Button> SortSchemeButtonList
        {
            get { return _buttonList; }
            set { Set(ref _buttonList, value); }
        }

        public ICommand DeleteCommand
        {
            get { return _deleteCommand; }
        }

        public ICommand NewProjectCommand
        {
            get { return _newProjectCommand; }
        }

        public ICommand NewProjectFromExportFileCommand
        {
            get { return _newProjectFromExportFileCommand; }
        }

        public ICommand NewTractProjectCommand
        {
            get { return _newTractProjectCommand; }
        }

        public ICommand NewMultiFamilyProjectCommand
        {
            get { return _newMultiFamilyProjectCommand; }
        }

        public ICommand NewOrderTransactionCommand
        {
            get { return _newOrderTransactionCommand; }
        }

        public ICommand NewOrderTransactionFromExportFileCommand
        {
            get { return _newOrderTransactionFromExportFileCommand; }
        }

        public ICommand NewStructureCommand
        {
            get { return _newStructureCommand; }
        }

        public ICommand NewSetCommand
        {
            get { return _newSetCommand; }
        }

        public ICommand NewGroupCommand
        {
            get { return _newGroupCommand; }
        }

        /// <summary>
        /// Passes the controller's save command through unchanged.
        /// </summary>
        public ICommand SaveCommand
        {
            get { return Controller.SaveCommand; }
        }

        /// <summary>
        /// Returns whatever command ActiveViewsCollectionChanged last stored: the tab's command or
        /// the disabled placeholder.
        /// </summary>
        public ICommand SelectRoofTrussesCommand
        {
            get { return _selectRoofTrussesCommand; }
        }

        public ICommand SelectFloorTrussesCommand
        {
            get { return _selectFloorTrussesCommand; }
        }

        public ICommand SelectWallPanelsCommand
        {
            get { return _selectWallPanelsCommand; }
        }

        public ICommand SelectMiscItemsCommand
        {
            get { return _selectMiscItemsCommand; }
        }

        public ICommand SelectItemsCommand
        {
            get { return _selectItemsCommand; }
        }

        /// <summary>
        /// Updated with notification by OnProjectCategoryChanged; this property has no setter.
        /// </summary>
        public bool IsCopyDisabled
        {
            get { return _isCopyDisabled; }
        }

        /// <summary>
        /// Updated with notification by OnProjectCategoryChanged.
        /// </summary>
        public bool IsCurrentProjectTractRelease
        {
            get { return _isCurrentProjectTractRelease; }
        }

        #endregion

        /// <summary>
        /// Detaches the handlers added in the constructor and disposes the audit manager.
        /// </summary>
        public override void Cleanup()
        {
            // The base cleanup runs first, then each subscription and handler added in the
            // constructor is removed.
            base.Cleanup();
            _eventAggregator.GetEvent<ProjectActiveStateChangedEvent>()
                .Unsubscribe(OnProjectActiveStateChanged);

            _eventAggregator.GetEvent<FeatureSuppressionSettingsChangedEvent>()
                .Unsubscribe(OnFeatureSuppressionSettingChanged);

            _eventAggregator.GetEvent<ProjectCategoryChangedEvent>()
                .Unsubscribe(OnProjectCategoryChanged);

            Controller.SelectedObjectChanged -= UpdateCommands;
            _mainWorkingRegion.ActiveViews.CollectionChanged -= ActiveViewsCollectionChanged;

            // The same audit manager was handed to the delete and save-as services in the
            // constructor, so disposing it here ends its use by them as well.
            _auditManager.Dispose();
        }

        /// <summary>
        /// Rebuilds the auto-group buttons from the current project's facility. It makes one button
        /// per active scheme, each bound to AutoGroupCommand with a SortSchemeData holding that
        /// scheme and the full scheme list. With no current project, an empty list replaces the
        /// buttons.
        /// </summary>
        public void RefreshButtonList()
        {
            List<Button> buttons = new List<Button>();
            if (Controller.CachedCurrentProject != null)
            {
                // Sort provider plugin handed to the save service that loads the facility's
                // schemes.
                ISortProvider sortProvider = PluginProvider.GetSortProviderPlugin();
                ISortSchemeSaveService sortSchemeSaveService = new SortSchemeSaveService(new [] { sortProvider });
                SortSchemes = sortSchemeSaveService.GetSortEngineSchemesForOrganization(Controller.CachedCurrentProject.FacilityId);
                foreach (SortScheme scheme in SortSchemes)
                {
                    // Inactive schemes get no button but remain in the list passed to each
                    // SortSchemeData.
                    if(scheme.IsActive)
                    {
                        var button = new Button(AutoGroupCommand);
                        var sortSchemeData = new SortSchemeData(scheme, SortSchemes);
                        button.CommandParameter = sortSchemeData;
                        button.Label = scheme.Name;
                        buttons.Add(button);
                    }
                }                
            }
            // Assigned even when empty, so earlier buttons are cleared.
            SortSchemeButtonList = buttons;
        }

        #region CommandActions

        /// <summary>
        /// Called whenever the save-as command's CanExecute is queried, for example after
        /// UpdateCommands raises CanExecuteChanged. When copying is allowed it also prepares the
        /// audit wrapper, so the wrapper matches the entity before any copy runs.
        /// </summary>
        private bool CanCopyCurrentSelectedEntity(DependencyObject element)
        {
            bool canExecute = _saveAsService.CanCopyCurrentSelectedEntity();
            if (canExecute)
            {
                SetCopyOperationWrapper();                
            }
            return canExecute;
        }

        /// <summary>
        /// Picks a copy audit wrapper and owner type from the cloned selected entity's type,
        /// testing Project, then OrderTransaction, then Structure. Only when one matches is the new
        /// wrapper handed to the save-as service and the audit manager; for any other type the
        /// previous wrapper stays in place.
        /// </summary>
        private void SetCopyOperationWrapper()
        {
            var isSet = false;
            if (Controller.ClonedSelectedEntity is Project)
            {
                _auditCopyOperationWrapper = new ProjectWrapper();
                _auditCopyOperationWrapper.OwnerType = (byte)AuditWrapperOwnerType.Project;
                isSet = true;
            }
            else if (Controller.ClonedSelectedEntity is OrderTransaction)
            {
                _auditCopyOperationWrapper = new OrderTransactionWrapper();
                _auditCopyOperationWrapper.OwnerType = (byte)AuditWrapperOwnerType.OrderTransaction;
                isSet = true;
            }
            else if (Controller.ClonedSelectedEntity is Structure)
            {
                _auditCopyOperationWrapper = new StructureWrapper();
                _auditCopyOperationWrapper.OwnerType = (byte)AuditWrapperOwnerType.Structure;
                isSet = true;
            }
            if (isSet)
            {
                _saveAsService.AuditCopyOperationWrapper = _auditCopyOperationWrapper;
                _auditManager.BusinessEntity = _auditCopyOperationWrapper;
            }
        }

        /// <summary>
        /// The copy acts on the controller's current selection, not on the element parameter.
        /// </summary>
        private void CopySelectedEntity(DependencyObject element)
        {
            _saveAsService.CopyCurrentSelectedEntity();
        }
        /// <summary>
        /// Creates the parameterized group command. Its action casts the parameter to GroupType,
        /// creates the group with no further arguments, and then sets Controller.CreatingNewGroup.
        /// CanCreateNewGroup returns false for any parameter that is not a GroupType.
        /// </summary>
        private DelegateCommand<object> NewGroup()
        {
            return new DelegateCommand<object>(x =>
            {
                _newService.CreateNewGroup((GroupType)x, null, null, null);
                Controller.CreatingNewGroup = true;
            }, CanCreateNewGroup);
        }

        /// <summary>
        /// Allowed unless a report group is selected, and only if the user holds Create on
        /// ProjectCreate for at least one facility of the operating company. Each facility is
        /// passed explicitly, so _currentFacility is not consulted.
        /// </summary>
        private bool CanCreateNewProject()
        {

            return !(Controller.CachedSelectedObject is ReportGroup) &&
                   _businessOrganizationConfigurationService.GetFacilities(ApplicationModel.OperatingCompany, false).Any(x =>
                           HasPrivilegeToCreate( ProjectManagementPermission.ProjectCreate, x));
        }

        /// <summary>
        /// Requires a selection that is not a report group, a current project whose category is
        /// none of the three integration tract or multi-family set types, an active project, and
        /// Create on ManageOrderTransactions checked against _currentFacility.
        /// </summary>
        private bool CanCreateNewOrderTransaction()
        {

            return Controller.CachedSelectedObject != null && !(Controller.CachedSelectedObject is ReportGroup) && 
                   Controller.CachedCurrentProject.Category.ApplicationSelectionListItemType != ApplicationSelectionListItemEnum.IntegrationMultiFamilyProjectSet && 
                   Controller.CachedCurrentProject.Category.ApplicationSelectionListItemType != ApplicationSelectionListItemEnum.RoofIntegrationTractMultifamily &&
                   Controller.CachedCurrentProject.Category.ApplicationSelectionListItemType != ApplicationSelectionListItemEnum.FloorIntegrationTractMultifamily &&
                   Controller.CachedCurrentProject.IsActive && HasPrivilegeToCreate(
                       ProjectManagementPermission.ManageOrderTransactions);
                   
        }

        /// <summary>
        /// Applies the same category rule as CanCreateNewOrderTransaction, on top of all its other
        /// conditions.
        /// </summary>
        private bool CanCreateNewOrderTransactionFromExportFile()
        {
            return CanCreateNewOrderTransaction() &&
                   Controller.CachedCurrentProject.Category.ApplicationSelectionListItemType != ApplicationSelectionListItemEnum.IntegrationMultiFamilyProjectSet;
        }

        /// <summary>
        /// Structures can be added only below project level: the selection must not be a report
        /// group, project, group, grouping view or history view, and the project category must not
        /// be the roof or floor tract multifamily type. An archived or purged transaction then
        /// blocks creation; otherwise the ManageStructures privilege decides.
        /// </summary>
        private bool CanCreateNewStructure()
        {
            if (Controller.CachedSelectedObject != null &&
                !(Controller.CachedSelectedObject is ReportGroup) &&
                !(Controller.CachedSelectedObject is Project) &&
                !(Controller.CachedSelectedObject is Group) &&
                !(Controller.CachedSelectedObject is GroupingViewModel) &&
                !(Controller.CachedSelectedObject is HistoryViewModel) &&
                Controller.CachedCurrentProject.Category.ApplicationSelectionListItemType !=
                    ApplicationSelectionListItemEnum.RoofIntegrationTractMultifamily &&
                Controller.CachedCurrentProject.Category.ApplicationSelectionListItemType !=
                    ApplicationSelectionListItemEnum.FloorIntegrationTractMultifamily)
            {
                // A null current transaction makes both comparisons false, so a missing
                // transaction does not block creation here.
                if (Controller.CachedCurrentOrderTransaction?.IsArchived == true || Controller.CachedCurrentOrderTransaction?.IsPurged == true)
                {
                    return false;
                }
                return HasPrivilegeToCreate(ProjectManagementPermission.ManageStructures);
            }

            return false;
        }

        /// <summary>
        /// Sets can be added only when the selection is none of the excluded container, group,
        /// package or BOM types. A selected Item must not be a package or BOM item, and no related
        /// structure may be restricted. An archived or purged transaction then blocks creation.
        /// Otherwise the ManageSets privilege decides.
        /// </summary>
        private bool CanCreateNewSet()
        {
            if (Controller.CachedSelectedObject != null &&
                !(Controller.CachedSelectedObject is ReportGroup) &&
                !(Controller.CachedSelectedObject is Project) &&
                !(Controller.CachedSelectedObject is Group) &&
                !(Controller.CachedSelectedObject is GroupingViewModel) &&
                !(Controller.CachedSelectedObject is AggregateSet) &&
                !(Controller.CachedSelectedObject is AggregateItem) && 
                !(Controller.CachedSelectedObject is Package) &&
                !(Controller.CachedSelectedObject is BOMShoppingCart) &&
                !(Controller.CachedSelectedObject is BOMShoppingCartGroup) &&
                !(Controller.CachedSelectedObject is BOMMaterialGroup) &&
                !(Controller.CachedSelectedObject is HistoryViewModel))
            {
                // Anything that is not an Item gives null and passes this check; only package and
                // BOM items are rejected.
                var item = Controller.CachedSelectedObject as Item;
                if (item == null || (!(item.IsPackageItem || item.IsBOMItem)))
                {
                    if (!IsStructureRestricted())
                    {
                        if (Controller.CachedCurrentOrderTransaction?.IsArchived == true || Controller.CachedCurrentOrderTransaction?.IsPurged == true)
                        {
                            return false;
                        }
                        
                        // A selected transaction qualifies only with exactly one structure, and
                        // that structure must be unrestricted. For example, a transaction holding
                        // two structures returns false.
                        if (Controller.CachedSelectedObject is OrderTransaction transaction)
                        {
                            if (transaction.Structures.Count() == 1
                                && !transaction.Structures.First().IsRestricted)
                            {
                                return HasPrivilegeToCreate(ProjectManagementPermission.ManageSets);
                            }
                        }
                        else
                        {
                            return HasPrivilegeToCreate(ProjectManagementPermission.ManageSets);
                        }
                        
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Starts false and is set only by a privilege check in the branch for the requested type.
        /// Because the transaction checks compare with false, a null current transaction yields
        /// null == false, which is false, so no group can be created without a current order
        /// transaction.
        /// </summary>
        private bool CanCreateNewGroup(Object o)
        {
            var result = false;
            if (o is GroupType &&
                Controller.CachedSelectedObject != null &&
                !(Controller.CachedSelectedObject is ReportGroup) &&
                !(Controller.CachedSelectedObject is HistoryViewModel))
            {
                if (Controller.CachedCurrentOrderTransaction?.IsArchived == false &&
                    Controller.CachedCurrentOrderTransaction?.IsPurged == false && !IsStructureRestricted())
                {
                    var groupType = (GroupType)o;
                    // Structure-level groups need either a selected transaction with exactly one
                    // structure, or a selection that is not a Project. If the selection is a
                    // grouping view, it must itself hold a structure-level type. For example, a
                    // grouping view of invoice groups blocks a new structure delivery group.
                    if (groupType == GroupType.StructureDeliveryGroup || groupType == GroupType.StructureProductionGroup || groupType == GroupType.BandingPack)
                    {
                        var transaction = Controller.CachedSelectedObject as OrderTransaction;
                        if (transaction != null && transaction.Structures.Count() == 1)
                        {
                            result = HasPrivilegeToCreate(_groupPermissionMapper[groupType]);
                        }
                        else if (!(Controller.CachedSelectedObject is Project) &&
                                (!(Controller.CachedSelectedObject is GroupingViewModel) || 
                                 ((GroupingViewModel) Controller.CachedSelectedObject).GroupType == GroupType.StructureDeliveryGroup ||
                                 ((GroupingViewModel) Controller.CachedSelectedObject).GroupType == GroupType.StructureProductionGroup ||
                                 ((GroupingViewModel) Controller.CachedSelectedObject).GroupType == GroupType.BandingPack))
                        {
                            result = HasPrivilegeToCreate(_groupPermissionMapper[groupType]);
                        }                        
                    }
                    else if (groupType == GroupType.ProjectDeliveryGroup || groupType == GroupType.ProjectProductionGroup)
                    {
                        // Project-level groups depend only on the privilege once the shared checks
                        // above have passed.
                        result = HasPrivilegeToCreate(_groupPermissionMapper[groupType]);
                    }
                    else if (groupType == GroupType.InvoiceGroup)
                    {
                        // Invoice groups cannot be created on a project. A selected Group must be
                        // an InvoiceGroup, and a selected grouping view must be of the
                        // InvoiceGroup type.
                        if (!(Controller.CachedSelectedObject is Project) &&
                            (!(Controller.CachedSelectedObject is Group) ||
                             Controller.CachedSelectedObject is InvoiceGroup) &&
                            (!(Controller.CachedSelectedObject is GroupingViewModel) ||
                             ((GroupingViewModel) Controller.CachedSelectedObject).GroupType == GroupType.InvoiceGroup))
                        {
                            result = HasPrivilegeToCreate(_groupPermissionMapper[groupType]);
                        }
                    }
                    else if (groupType == GroupType.SupplierGroup)
                    {
                        // Same pattern as invoice groups, with SupplierGroup as the only
                        // acceptable group or grouping type.
                        if (!(Controller.CachedSelectedObject is Project) &&
                            (!(Controller.CachedSelectedObject is Group) ||
                             Controller.CachedSelectedObject is SupplierGroup) &&
                            (!(Controller.CachedSelectedObject is GroupingViewModel) ||
                             ((GroupingViewModel) Controller.CachedSelectedObject).GroupType == GroupType.SupplierGroup))
                        {
                            result = HasPrivilegeToCreate(_groupPermissionMapper[groupType]);
                        }
                    }
                }
            }
            return result;
        }

        #endregion

        #region Methods

        /// <summary>
        /// SetCurrentUserContext runs first because it refreshes _currentFacility. The CanExecute
        /// checks triggered next call HasPrivilegeToCreate, which defaults to that facility.
        /// </summary>
        private void UpdateCommands(object sender, EventArgs e)
        {
            SetCurrentUserContext();
            _newProjectCommand.RaiseCanExecuteChanged();
            _newProjectFromExportFileCommand.RaiseCanExecuteChanged();
            _newTractProjectCommand.RaiseCanExecuteChanged();
            _newMultiFamilyProjectCommand.RaiseCanExecuteChanged();
            _newOrderTransactionCommand.RaiseCanExecuteChanged();
            _newOrderTransactionFromExportFileCommand.RaiseCanExecuteChanged();
            _newStructureCommand.RaiseCanExecuteChanged();
            _newSetCommand.RaiseCanExecuteChanged();
            _newGroupCommand.RaiseCanExecuteChanged();
            _deleteCommand.RaiseCanExecuteChanged();
            _saveAsCommand.RaiseCanExecuteChanged();
            _autoGroupCommand.RaiseCanExecuteChanged();

            // The delete button stays off for no selection and for projects, transactions and
            // structures, whatever the delete service itself reports.
            if (Controller.CachedSelectedObject == null ||
                Controller.CachedSelectedObject is Project ||
                Controller.CachedSelectedObject is OrderTransaction ||
                Controller.CachedSelectedObject is Structure)
            {
                IsDeleteButtonEnabled = false;
            }
            else
            {
                // Requires a current transaction that is neither archived nor purged; a null
                // transaction gives false.
                IsDeleteButtonEnabled = Controller.CachedCurrentOrderTransaction?.IsArchived == false && Controller.CachedCurrentOrderTransaction?.IsPurged == false;
                SetDeleteOperationWrapper();
            }
            // Notifies bindings to IsLockedOrRestricted so they re-read it after the selection
            // change.
            OnPropertyChanged("IsLockedOrRestricted");
        }

        /// <summary>
        /// Picks the delete audit wrapper from the selected object's type; the first matching test
        /// wins. When nothing matches, the previous wrapper is kept and assigned again. Either way
        /// the service and the audit manager are updated, so they always share one instance.
        /// </summary>
        private void SetDeleteOperationWrapper()
        {
            if (Controller.CachedSelectedObject is Item)
            {
                _auditDeleteOperationWrapper = new ItemWrapper();
            }
            else if (Controller.CachedSelectedObject is ProjectProductionGroup || Controller.CachedSelectedObject is StructureProductionGroup)
            {
                _auditDeleteOperationWrapper = new ProductionGroupWrapper();
            }
            else if (Controller.CachedSelectedObject is ProjectDeliveryGroup || Controller.CachedSelectedObject is StructureDeliveryGroup)
            {
                _auditDeleteOperationWrapper = new DeliveryGroupWrapper();
            }
            else if(Controller.CachedSelectedObject is BandingPack)
            {
                _auditDeleteOperationWrapper = new BandingPackWrapper();
            }
            else if (Controller.CachedSelectedObject is InvoiceGroup)
            {
                _auditDeleteOperationWrapper = new InvoiceGroupWrapper();
            }
            else if (Controller.CachedSelectedObject is SupplierGroup)
            {
                _auditDeleteOperationWrapper = new SupplierGroupWrapper();
            }
            else if (Controller.CachedSelectedObject is Set)
            {
                _auditDeleteOperationWrapper = new SetWrapper();
            }
            _projectTreeDeleteService.AuditDeleteOperationWrapper = _auditDeleteOperationWrapper;
            _auditManager.BusinessEntity = _auditDeleteOperationWrapper;
        }

        /// <summary>
        /// Only the order-transaction command depends on whether the project is active, so only it
        /// is re-evaluated.
        /// </summary>
        private void OnProjectActiveStateChanged(ProjectActiveStateChangedEventArgs args)
        {
            _newOrderTransactionCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Both flags come from the new category's list item type. Each is raised by name because
        /// neither property has a setter.
        /// </summary>
        private void OnProjectCategoryChanged(ProjectCategoryChangedEventArgs args)
        {
            _isCopyDisabled = args.ProjectCategory.ApplicationSelectionListItemType == ApplicationSelectionListItemEnum.RoofIntegrationTractMultifamily ||
                              args.ProjectCategory.ApplicationSelectionListItemType == ApplicationSelectionListItemEnum.FloorIntegrationTractMultifamily;
            OnPropertyChanged("IsCopyDisabled");
            _isCurrentProjectTractRelease = args.ProjectCategory.ApplicationSelectionListItemType == ApplicationSelectionListItemEnum.IntegrationMultiFamilyProjectSet;
            OnPropertyChanged("IsCurrentProjectTractRelease");
        }

        /// <summary>
        /// Maps the selected object to a preferred context, then lets SetCurrentUserContextToActive
        /// replace it with the nearest context whose creation action is allowed. No selection sets
        /// the empty context directly, with no availability search, and clears the facility. Type
        /// tests run in order and the first match wins; a selection matching none leaves the
        /// context unchanged.
        /// </summary>
        private void SetCurrentUserContext()
        {
            if (Controller.CachedSelectedObject == null)
            {
                CurrentUserContext = UserContextEnum.EmptyProjectContext;
                _currentFacility = null;
                return;
            }

            Object model = Controller.CachedSelectedObject;
            // The facility must be resolved before the context search, because the CanCreate
            // checks it triggers read _currentFacility.
            _currentFacility = GetFacilityFromModel(model);

            if (model is GroupingViewModel)
            {
                switch (((GroupingViewModel)model).GroupType)
                {
                    case GroupType.ProjectDeliveryGroup:
                        {
                            SetCurrentUserContextToActive(UserContextEnum.ProjectDeliveryContainer);
                            break;
                        }
                    case GroupType.ProjectProductionGroup:
                        {
                            SetCurrentUserContextToActive(UserContextEnum.ProjectProductionContainer);
                            break;
                        }
                    case GroupType.StructureDeliveryGroup:
                        {
                            SetCurrentUserContextToActive(UserContextEnum.StructureDeliveryContainer);
                            break;
                        }
                    case GroupType.StructureProductionGroup:
                        {
                            SetCurrentUserContextToActive(UserContextEnum.StructureProductionContainer);
                            break;
                        }
                    case GroupType.BandingPack:
                        {
                            SetCurrentUserContextToActive(UserContextEnum.BandingPackContainerContext);
                            break;
                        }
                    case GroupType.InvoiceGroup:
                        {
                            SetCurrentUserContextToActive(UserContextEnum.TransactionInvoiceGroupsContainer);
                            break;
                        }
                    case GroupType.SupplierGroup:
                        {
                            SetCurrentUserContextToActive(UserContextEnum.TransactionSupplierGroupsContainer);
                            break;
                        }
                    // Grouping views of other types fall back to the empty project context.
                    default:
                        SetCurrentUserContextToActive(UserContextEnum.EmptyProjectContext);
                        break;
                }
            }
            else if (model is ReportGroupGroupingViewModel)
            {
                SetCurrentUserContextToActive(UserContextEnum.EmptyProjectContext);
            }
            else if (model is Project)
            {
                SetCurrentUserContextToActive(UserContextEnum.ProjectContext);
            }
            else if (model is OrderTransaction)
            {
                SetCurrentUserContextToActive(UserContextEnum.OrderTransactionContext);
            }
            else if (model is Structure)
            {
                SetCurrentUserContextToActive(UserContextEnum.StructureContext);
            }
            else if (model is Set)
            {
                SetCurrentUserContextToActive(UserContextEnum.SetContext);
            }
            else if (model is Item)
            {
                SetCurrentUserContextToActive(UserContextEnum.ItemContext);
            }
            else if (model is StructureDeliveryGroup)
            {
                SetCurrentUserContextToActive(UserContextEnum.StructureDeliveryGroupContext);
            }
            else if (model is StructureProductionGroup)
            {
                SetCurrentUserContextToActive(UserContextEnum.StructureProductionGroupContext);
            }
            else if (model is BandingPack)
            {
                SetCurrentUserContextToActive(UserContextEnum.BandingPackContext);
            }
            else if (model is ProjectDeliveryGroup)
            {
                SetCurrentUserContextToActive(UserContextEnum.ProjectDeliveryGroupContext);
            }
            else if (model is ProjectProductionGroup)
            {
                SetCurrentUserContextToActive(UserContextEnum.ProjectProductionGroupContext);
            }
            else if (model is InvoiceGroup)
            {
                SetCurrentUserContextToActive(UserContextEnum.TransactionInvoiceGroupContext);
            }
            else if (model is SupplierGroup)
            {
                SetCurrentUserContextToActive(UserContextEnum.TransactionSupplierGroupContext);
            }
        }

        /// <summary>
        /// A context counts as active when the creation command tied to it would be allowed.
        /// Container and single-group contexts of one group type share one check, and any context
        /// not listed is inactive.
        /// </summary>
        private bool IsUserContextActive(UserContextEnum userContext)
        {
            switch (userContext)
            {
                case UserContextEnum.ProjectContext:
                    return CanCreateNewOrderTransaction();
                case UserContextEnum.OrderTransactionContext:
                    return CanCreateNewStructure();
                case UserContextEnum.StructureContext:
                case UserContextEnum.SetContext:
                case UserContextEnum.ItemContext:
                    return CanCreateNewSet();
                case UserContextEnum.BandingPackContainerContext:
                case UserContextEnum.BandingPackContext:
                    return CanCreateNewGroup(GroupType.BandingPack);
                case UserContextEnum.StructureDeliveryContainer:
                case UserContextEnum.StructureDeliveryGroupContext:
                    return CanCreateNewGroup(GroupType.StructureDeliveryGroup);
                case UserContextEnum.StructureProductionContainer:
                case UserContextEnum.StructureProductionGroupContext:
                    return CanCreateNewGroup(GroupType.StructureProductionGroup);
                case UserContextEnum.ProjectProductionContainer:
                case UserContextEnum.ProjectProductionGroupContext:
                    return CanCreateNewGroup(GroupType.ProjectProductionGroup);
                case UserContextEnum.ProjectDeliveryContainer:
                case UserContextEnum.ProjectDeliveryGroupContext:
                    return CanCreateNewGroup(GroupType.ProjectDeliveryGroup);
                case UserContextEnum.TransactionInvoiceGroupsContainer:
                case UserContextEnum.TransactionInvoiceGroupContext:
                    return CanCreateNewGroup(GroupType.InvoiceGroup);
                case UserContextEnum.TransactionSupplierGroupsContainer:
                case UserContextEnum.TransactionSupplierGroupContext:
                    return CanCreateNewGroup(GroupType.SupplierGroup);
                case UserContextEnum.EmptyProjectContext:
                    return CanCreateNewProject();
                default:
                    return false;
            }
        }

        /// <summary>
        /// Searches _userContextsList backward from the preferred context's index down to 0 for the
        /// first active context. Failing that, it searches forward from the next index. For
        /// example, with order [A, B, C, D] and preferred C: if C is inactive and B active, B wins;
        /// if A to C are inactive and D active, D wins. If none is active, the preferred context is
        /// kept.
        /// </summary>
        private void SetCurrentUserContextToActive(UserContextEnum userContext)
        {
            int currentUserContextIndex = _userContextsList.IndexOf(userContext);
            var newUserContext = userContext;
            bool newUserContextFound = false;
            // The preferred context is tested first, so it wins whenever it is itself allowed.
            for (int i = currentUserContextIndex; i >= 0; i--)
            {
                if (IsUserContextActive(_userContextsList[i]))
                {
                    newUserContext = _userContextsList[i];
                    newUserContextFound = true;
                    break;
                }
            }

            if (!newUserContextFound)
            {
                for (int i = currentUserContextIndex + 1; i < _userContextsList.Count; i++)
                {
                    if (IsUserContextActive(_userContextsList[i]))
                    {
                        newUserContext = _userContextsList[i];
                        break;
                    }
                }
            }

            CurrentUserContext = newUserContext;
        }

        /// <summary>
        /// Uses the given facility or else _currentFacility, and passes only when the returned
        /// privilege contains the Create bit. Masking with Create leaves exactly Create whenever
        /// that bit is present, whatever other bits are set.
        /// </summary>
        private bool HasPrivilegeToCreate(ProjectManagementPermission permission, Facility  facilityToCheck = null)
        {
            var userPrivilege = ProjectsController.GetCurrentUserPrivilege(permission, facilityToCheck ?? _currentFacility);
            return Privilege.Create == (userPrivilege & Privilege.Create);
        }

        /// <summary>
        /// Resolves a facility from the selected model. Projects give their own facility. Project
        /// groups load their container project. Grouping views recurse into their parent model. Any
        /// other model uses the cloned current transaction's facility when there is one. Otherwise
        /// the result is null.
        /// </summary>
        private Facility GetFacilityFromModel(Object model)
        {
            Facility facility = null;
            if (model is Project)
            {
                facility = ((Project) model).Facility;
            }
            else if (model is ProjectGroup)
            {
                // Loads the project through the manager mapper by the group's container id; a
                // missing project leaves the facility null.
                var project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>()
                    .Get(((ProjectGroup)model).GroupContainerId);
                if (project != null)
                {
                    facility = project.Facility;
                }
            }
            else if (model is GroupingViewModel)
            {
                facility = GetFacilityFromModel(((GroupingViewModel) model).GetParentModel());
            }
            else if (model is ReportGroupGroupingViewModel)
            {
                // Report group grouping views recurse through their parent's model, so nested
                // grouping views resolve to the owning project or transaction.
                facility = GetFacilityFromModel(((ReportGroupGroupingViewModel)model).Parent.GetModel());
            }
            else if (Controller.ClonedCurrentOrderTransaction != null)
            {
                facility = _businessOrganizationConfigurationService.GetFacility(Controller.ClonedCurrentOrderTransaction);
            }

            return facility;
        }

        /// <summary>
        /// On Add, the first active view's data context is checked for an item list tab, and if
        /// found its five selection commands are adopted. Any other action, such as Remove or
        /// Reset, restores the disabled placeholders. An Add whose view is not a tab leaves the
        /// previous commands in place.
        /// </summary>
        private void ActiveViewsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var tab = _mainWorkingRegion.ActiveViews.OfType<FrameworkElement>().FirstOrDefault().DataContext as ItemListTabViewModel;
                if (tab != null)
                {
                    _selectFloorTrussesCommand = tab.SelectFloorTrussesCommand;
                    _selectItemsCommand = tab.SelectItemsCommand;
                    _selectMiscItemsCommand = tab.SelectMiscItemsCommand;
                    _selectRoofTrussesCommand = tab.SelectRoofTrussesCommand;
                    _selectWallPanelsCommand = tab.SelectWallPanelsCommand;
                }
                // The sort scheme buttons need the current project's facility, so they are loaded once the project is available.
                if (Controller.CachedCurrentProject != null && _isInitialLoaded == true)
                {
                    RefreshButtonList();
                    // After the first load this handler no longer refreshes the buttons; later
                    // refreshes need a direct call to RefreshButtonList.
                    _isInitialLoaded = false;
                }
            }
            else
            {
                _selectFloorTrussesCommand = _emptyCommand;
                _selectItemsCommand = _emptyCommand;
                _selectMiscItemsCommand = _emptyCommand;
                _selectRoofTrussesCommand = _emptyCommand;
                _selectWallPanelsCommand = _emptyCommand;
            }

            // Raised in every case because the command fields change without setters, so bindings
            // must re-read them.
            OnPropertyChanged(() => SelectFloorTrussesCommand);
            OnPropertyChanged(() => SelectItemsCommand);
            OnPropertyChanged(() => SelectMiscItemsCommand);
            OnPropertyChanged(() => SelectRoofTrussesCommand);
            OnPropertyChanged(() => SelectWallPanelsCommand);
        }

        /// <summary>
        /// Uses HasFlag because one event may carry several suppression types. Delivery groups are
        /// split by IsProjectLevelFeature: project-level changes touch only the project flag, while
        /// others go through the global setter that also notifies both delivery properties.
        /// </summary>
        private void OnFeatureSuppressionSettingChanged(FeatureSuppressionSettingsChangedEventArgs args)
        {
            if (args.SuppressionType.HasFlag(FeatureSuppressionTypes.DeliveryGroups))
            {
                if (args.IsProjectLevelFeature)
                {
                    AreProjectDeliveryGroupsSuppressed = args.IsSuppressed;
                }
                else
                {
                    AreDeliveryGroupsSuppressed = args.IsSuppressed;
                }
            }

            if (args.SuppressionType.HasFlag(FeatureSuppressionTypes.ProductionGroups))
            {
                AreProductionGroupsSuppressed = args.IsSuppressed;
            }
            if (args.SuppressionType.HasFlag(FeatureSuppressionTypes.InvoiceGroups))
            {
                AreInvoiceGroupsSuppressed = args.IsSuppressed;
            }
            if (args.SuppressionType.HasFlag(FeatureSuppressionTypes.SupplierGroups))
            {
                AreSupplierGroupsSuppressed = args.IsSuppressed;
            }
        }

        /// <summary>
        /// Passes the clicked scheme data, the cloned selection and transaction, the current
        /// facility, the aggregator and the shell id to the auto-group service. Any exception is
        /// processed, its message logged and shown to the user, and then rethrown to the caller.
        /// </summary>
        private void AutoGroup(SortSchemeData sortSchemeData)
        {
            try
            {
                _autoGroupService.AutoGroup(sortSchemeData, Controller.ClonedSelectedEntity, Controller.ClonedCurrentOrderTransaction, _currentFacility, _eventAggregator, Controller.ShellId);
            }
            catch (Exception exc)
            {
                ExceptionHelper.Instance.ProcessException(exc);
                SuiteLogger.Instance.WriteInfo(exc.Message);
                MessageBoxEx.ShowErrorMessage(exc.Message);
                throw;
            }
        }

        /// <summary>
        /// Starts from restricted and clears the flag only when every check passes. The checks are:
        /// a selected transaction with no restricted structure, an unrestricted cloned structure, a
        /// set and an item whose owning structures are unrestricted, a group whose parent structure
        /// is unrestricted, and a grouping view whose structure view models are unrestricted. Any
        /// restricted match leaves true.
        /// </summary>
        private bool IsStructureRestricted()
        {
            var result = true;

            var transaction = Controller.CachedSelectedObject as OrderTransaction;
            // A transaction passes only if none of its structures is restricted; non-transactions
            // pass straight through.
            if (transaction == null || transaction.Structures.Any(str => str.IsRestricted) == false)
            {
                var structure = Controller.ClonedSelectedEntity as Structure;
                if (structure == null || structure.IsRestricted == false)
                {
                    var set = Controller.CachedSelectedObject as Set;
                    // A set passes when no structure is found for it or that structure is
                    // unrestricted; the lookup runs twice for a found set.
                    if (set == null || _structureManagerBC.GetBySet(set) == null || _structureManagerBC.GetBySet(set).IsRestricted == false)
                    {
                        var item = Controller.CachedSelectedObject as Item;
                        if (item == null ||
                            _structureManagerBC.GetStructure(item) == null ||
                                _structureManagerBC.GetStructure(item).IsRestricted == false)
                        {
                            var group = Controller.CachedSelectedObject as Group;
                            // A group counts as restricted only when its ParentId equals the
                            // structure id resolved from its ParentDbId and that structure is
                            // restricted.
                            if (!(group != null
                                   && group.ParentId == _structureManagerBC.GetStructureIdFromDbId(group.ParentDbId)
                                   && _structureManagerBC.Get(group.ParentId).IsRestricted))
                            {
                                var groupingViewModel = Controller.CachedSelectedObject as GroupingViewModel;
                                var parentGroupingViewModel = groupingViewModel?.Parent as GroupingViewModel;
                                // With the && binding tighter, a grouping view passes only if its
                                // parent grouping view (when there is one) and the view itself
                                // both have no restricted structure view model as parent.
                                if (groupingViewModel == null ||
                                    (parentGroupingViewModel == null || !CheckStructureViewModelRestrictions(parentGroupingViewModel)) &&
                                    !CheckStructureViewModelRestrictions(groupingViewModel))
                                {
                                    result = false;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True only when the grouping view's direct parent is a StructureViewModel whose structure
        /// is restricted. Any other parent gives false.
        /// </summary>
        private bool CheckStructureViewModelRestrictions(GroupingViewModel groupingViewModel)
        {
            var result = false;
            var structureViewModel = groupingViewModel.Parent as StructureViewModel;
            if (structureViewModel != null && structureViewModel.Structure.IsRestricted)
            {
                result = true;
            }

            return result;
        }

        #endregion
    }
}
