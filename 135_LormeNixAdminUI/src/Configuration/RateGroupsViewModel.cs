namespace LormeNix.Admin.UI.Configuration
{
    using LormeNix.Admin.UI.Dialogs;
    using LormeNix.Admin.UI.Events;
    using LormeNix.Admin.UI.Services;
    using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
    using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Common.BusinessEntities.FeatureSuppression;
    using LormeNix.Common.SyncService;
    using LormeNix.Common.UI.FeatureSuppression;
    using LormeNix.Common.UI.Navigation;
    using LormeNix.Common.UI.ViewModel;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.Resources;
    using LormeNix.Infrastructure.UI.Services;
    using LormeNix.Foundation.UI.Controls;
    using LormeNix.Foundation.UI.ViewModel;
    using LormeNix.Foundation.Validation;
    using Prism.Commands;
    using Prism.Events;
    using System;
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.Linq;
    using MessageBoxResultValue = LormeNix.Foundation.UI.Controls.MessageBoxEx.ResultValue;
    using Resource = LormeNix.Administration.Resources.Resource;
    using System.Data;
    using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
    using LormeNix.Common.ConfigurationBlockComponent;
    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// View model for the Rate Groups screens (shared by both Discount and Markup screens)
    /// </summary>
    public sealed class RateGroupsViewModel : DeletableBaseViewModel, IAdminLockable
    {
        #region Members

        /// <summary>
        /// The event aggregator.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// The admin data snyc manager
        /// </summary>
        private readonly IAdminSyncManager _syncManager;

        /// <summary>
        /// The admin controller.
        /// </summary>
        private readonly IAdminController _controller;

        /// <summary>
        /// The data source of the data grid
        /// </summary>
        private readonly ObservableCollection<RateGroup> _rateGroups = new ObservableCollection<RateGroup>();

        /// <summary>
        /// Admin locking info.
        /// </summary>
        private readonly AdminLockingInfo _lockingInfo;

        /// <summary>
        /// Operation cost service.
        /// </summary>
        private readonly OperationsCostsManagementService _operationsCostManagementService;

        /// <summary>
        /// The business level modifier that controls the filtering of the view
        /// </summary>
        private readonly BusinessLevelModifierViewModel _modifier;

        /// <summary>
        /// Whether this is the Discount view or the Markup view
        /// </summary>
        private readonly bool _isDiscountView;

        /// <summary>
        /// Display the work unit rate
        /// </summary>
        private readonly bool _displayWorkUnitRate;

        /// <summary>
        /// The new command for the rate group dialog
        /// </summary>
        private readonly DelegateCommand<Organization> _newCommand;

        /// <summary>
        /// The edit command for the rate group dialog
        /// </summary>
        private readonly DelegateCommand<IList> _editCommand;

        /// <summary>
        /// The Rate Group manager business component
        /// </summary>
        private readonly RateGroupManagerBC _rateGroupManagerBC;

        /// <summary>
        /// The currently selected item in the rate groups data grid
        /// </summary>
        private RateGroup _selectedRateGroup;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RateGroupsViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="syncManager">The Admin Sync Manager.</param>
        /// <param name="rateTypesViewModel">The Rate Types VM.</param>
        /// <param name="operationsCostsManagementService">The parent vm.</param>
        /// <param name="modifier">The modifier.</param>
        /// <param name="navigationItem">The navigation item.</param>
        /// <param name="controller">The admin controller</param>
        /// <param name="dependencies">Constructor injection dependencies.</param>
        public RateGroupsViewModel(IEventAggregator eventAggregator, IAdminSyncManager syncManager, RateTypesViewModel rateTypesViewModel, OperationsCostsManagementService operationsCostsManagementService, BusinessLevelModifierViewModel modifier, NavigationItem navigationItem, IAdminController controller, SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _controller = controller;
            _eventAggregator = eventAggregator;
            _syncManager = syncManager;
            _operationsCostManagementService = operationsCostsManagementService;
            _modifier = modifier;
            _newCommand = new DelegateCommand<Organization>(NewRateGroup);
            _editCommand = new DelegateCommand<IList>(EditRateGroup);

            // The screen kind comes only from the navigation key. Any key other than
            // "DiscountGroups", including "MarkupGroups", gives the Markup view.
            _isDiscountView = navigationItem.Key == "DiscountGroups";
            // The configuration block must be initialized before IsLocal or ConfigurationBlock are
            // read below, because the locking info and the subscription both depend on it.
            _modifier.InitializeConfigurationBlock(typeof(Administration.ConfigurationBlocks.Elements.RateGroupConfigurationBlockElement));
            _rateGroupManagerBC = ManagerBCMapper.Instance.GetManagerBC<RateGroupManagerBC, RateGroup>();

            // A single-facility installation has only one local scope, so the view is forced to
            // local mode. This makes the locking info below get created.
            if (!_modifier.IsLocal && _controller.IsSingleFacility)
            {
                _modifier.IsLocal = true;
            }

            // Locking info exists only in local mode. Otherwise LockingInfo stays null, and
            // callers of IAdminLockable must allow for that. Discount and Markup use separate lock
            // ids so the two screens lock independently.
            if (_modifier.IsLocal && _modifier.ConfigurationBlock != null)
            {
                _lockingInfo = _isDiscountView ? new AdminLockingInfo(AdminLockingInfo.DiscountRateGroupsLockingId, _modifier.ConfigurationBlock.Organization) : new AdminLockingInfo(AdminLockingInfo.MarkupRateGroupsLockingId, _modifier.ConfigurationBlock.Organization);
            }

            // Without a configuration block there is no organization to add groups to, so no
            // creation events are listened to. The filter admits only events raised by
            // RateGroupViewModel with data.
            if (_modifier.ConfigurationBlock != null)
            {
                _eventAggregator.GetEvent<UpdateDedicateSearchEvent>().Subscribe(OnRateGroupCreated, ThreadOption.UIThread, false, args => args.Data != null && args.Sender is RateGroupViewModel);
            }

            // The work-unit column is never shown on the Discount view. On the Markup view it is
            // hidden only when the feature-suppression setting hides work-unit costing controls
            // above the organization level.
            _displayWorkUnitRate = !_isDiscountView && !new FeatureSuppressionSettingsHelper().GetIsControlSuppressedAboveLevel(null, FeatureSuppressionTypes.WorkUnitCostingControls, FeatureSuppressionLevel.Organization);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the admin locking information.
        /// </summary>
        public AdminLockingInfo LockingInfo
        {
            get
            {
                return _lockingInfo;
            }
        }

        /// <summary>
        /// Gets or sets the selected rate group
        /// </summary>
        public RateGroup SelectedRateGroup
        {
            get
            {
                return _selectedRateGroup;
            }

            set
            {
                SetObject(ref _selectedRateGroup, value, nameof(SelectedRateGroup));
            }
        }

        /// <summary>
        /// Gets the model of the Markup/Discount Rates Screen.
        /// </summary>
        public BusinessLevelModifierViewModel Modifier
        {
            get
            {
                return _modifier;
            }
        }

        /// <summary>
        /// Title of the current screen.
        /// </summary>
        public string Title
        {
            get
            {
                return _isDiscountView ? Resource.RateGroup_DiscountRateGroups : Resource.RateGroup_MarkUpRateGroups;
            }
        }

        /// <summary>
        /// The text of the label above the rate group component
        /// </summary>
        public string DefaultGroupForOrganization
        {
            get
            {
                // When no configuration block is loaded, the organization name is null and the
                // format gets an empty argument instead of throwing.
                return string.Format(_isDiscountView ? Resource.RateGroup_DefaultDiscountRateGroup : Resource.RateGroup_DefaultMarkUpRateGroup, Organization?.Name);
            }
        }

        /// <summary>
        /// Rate groups business entity collection.
        /// </summary>
        public ObservableCollection<RateGroup> RateGroups
        {
            get
            {
                return _rateGroups;
            }
        }

        /// <summary>
        /// Whether the current view displays the Work Unit Rate item in the data grid
        /// </summary>
        public bool DisplayWorkUnitRate
        {
            get
            {
                return _displayWorkUnitRate;
            }
        }

        public bool IsDiscountView
        {
            get
            {
                return _isDiscountView;
            }
        }

        public Organization Organization
        {
            get
            {
                // This returns null when there is no modifier or block, or when the block's
                // organization is not an Organization.
                return _modifier != null && _modifier.ConfigurationBlock != null ? _modifier.ConfigurationBlock.Organization as Organization : null;
            }
        }

        /// <summary>
        /// New command.
        /// </summary>
        public System.Windows.Input.ICommand NewCommand
        {
            get
            {
                return _newCommand;
            }
        }

        /// <summary>
        /// Edit command.
        /// </summary>
        public System.Windows.Input.ICommand EditCommand
        {
            get
            {
                return _editCommand;
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Refresh to the data the view
        /// </summary>
        public void Refresh()
        {
            // The list is cleared first so a refresh after a delete never leaves stale rows
            // behind.
            _rateGroups.Clear();

            // The manager's cache is refreshed from the sync manager before GetByParent reads it,
            // so that newly synced groups appear.
            _rateGroupManagerBC.RefreshRateGroups(_syncManager, _modifier.ConfigurationBlock);
            _operationsCostManagementService.GetRateGroupsByOrganization(Organization, _isDiscountView);

            // The manager returns discount and markup groups together. Only those whose kind
            // matches this screen are kept, so each screen shows its own half.
            foreach (RateGroup rateGroup in _rateGroupManagerBC.GetByParent((ConfigurationBlock)_modifier.ConfigurationBlock, new System.Collections.Generic.List<RateGroup>()))
            {
                if (_isDiscountView == _operationsCostManagementService.IsDiscount(rateGroup))
                {
                    _rateGroups.Add(rateGroup);
                }
            }

            // The first row is selected, or null when the list is empty, so the delete model
            // (GetModel) and the edit target always match what is shown.
            SelectedRateGroup = _rateGroups.FirstOrDefault();
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Perform actions to be done after the entities have been deleted
        /// </summary>
        /// <param name="resultInfo">Result of the deletion process</param>
        protected override void PostDelete(ResultInfo resultInfo)
        {
            base.PostDelete(resultInfo);

            // The list is reloaded only on success. On a failed delete the current rows and
            // selection stay as they were.
            if (!resultInfo.HasError)
            {
                Refresh();
            }
        }

        /// <summary>
        /// Returns the model of the view model
        /// </summary>
        /// <returns>Model of the view model</returns>
        protected override object GetModel()
        {
            // Delete acts on the single selected group, so a null selection means there is nothing
            // to delete.
            return SelectedRateGroup;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Event handler when a new RateGroup gets created
        /// </summary>
        /// <param name="args">Event argument containing the data</param>
        private void OnRateGroupCreated(UpdateDedicateSearchEventArgs args)
        {
            // Only master-detail events are handled. The group is fetched again by its id, so the
            // grid holds the service's instance and not the dialog's copy.
            if (args != null && args.Data != null && args.Data != null && args.DedicatedSearchEnum == Mode.MasterDetail)
            {
                RateGroup rateGroup = _operationsCostManagementService.GetRateGroup(((RateGroup)args.Data).Id);
                if (_isDiscountView == _operationsCostManagementService.IsDiscount(rateGroup))
                {
                    _rateGroups.Add(rateGroup);
                    SelectedRateGroup = rateGroup;
                }
            }
        }

        /// <summary>
        /// Shows the new rate group dialog
        /// </summary>
        /// <param name="organization">Rate group organization.</param>
        private void NewRateGroup(Organization organization)
        {
            _operationsCostManagementService.ShowNewRateGroupDialog(organization, _isDiscountView, _controller.ShellId, _rateGroups);
        }

        /// <summary>
        /// Edit group command
        /// </summary>
        /// <param name="editRateGroupList">The selected item</param>
        private void EditRateGroup(IList editRateGroupList)
        {
            // An empty or null selection does nothing.
            if (editRateGroupList != null && editRateGroupList.Count > 0)
            {
                RateGroup rateGroup = null;

                // Rows may arrive as DataRowView from a data-table-backed grid, or directly as
                // RateGroup entities. Both forms are accepted, and only the first selected item is
                // used.
                if (editRateGroupList[0] is DataRowView row)
                {
                    // The key is always the last column of the data row so get the pk for the rate group
                    Guid key = (Guid)row[row.Row.ItemArray.Length - 1];
                    rateGroup = _operationsCostManagementService.GetRateGroup(key);
                }
                else
                {
                    // For any other item type, rateGroup is null and that null is passed on to the
                    // dialog.
                    rateGroup = editRateGroupList[0] as RateGroup;
                }

                _operationsCostManagementService.ShowEditRateGroupDialog(rateGroup, _isDiscountView, _controller.ShellId, _rateGroups, Organization);
            }
        }
        #endregion
    }
}
