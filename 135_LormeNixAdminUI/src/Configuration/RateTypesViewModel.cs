namespace LormeNix.Admin.UI.Configuration
{
    using LormeNix.Admin.UI.Dialogs;
    using LormeNix.Admin.UI.Events;
    using LormeNix.Admin.UI.Services;
    using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
    using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Common.BusinessEntities.FeatureSuppression;
    using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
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
    using System.Collections.ObjectModel;
    using System.Linq;
    using MessageBoxResultValue = LormeNix.Foundation.UI.Controls.MessageBoxEx.ResultValue;
    using Resource = LormeNix.Administration.Resources.Resource;

    /// <summary>
    /// View model for the Rate Types screens (shared by both Discount and Markup screens)
    /// </summary>
    public sealed class RateTypesViewModel : DeletableBaseViewModel, IAdminLockable
    {
        #region Members

        /// <summary>
        /// The event aggregator.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// The admin controller.
        /// </summary>
        private readonly IAdminController _controller;

        /// <summary>
        /// The data source of the rate types data grid
        /// </summary>
        private readonly ObservableCollection<RateType> _rateTypes = new ObservableCollection<RateType>();

        /// <summary>
        /// The data source of the rate groups in rate type data grid
        /// </summary>
        private readonly ObservableCollection<RateGroup> _rateGroupsInRateType = new ObservableCollection<RateGroup>();
 
        /// <summary>
        /// The admin locking info
        /// </summary>
        private readonly AdminLockingInfo _lockingInfo;

        /// <summary>
        /// The operations cost management service
        /// </summary>
        private readonly OperationsCostsManagementService _operationsCostManagementService;

        /// <summary>
        /// The organization associated with this ViewModel
        /// </summary>
        private readonly Organization _organization;

        /// <summary>   
        /// The business level modifier that controls the filtering of the view
        /// </summary>
        private readonly BusinessLevelModifierViewModel _modifier;

        /// <summary>
        /// The new command for the rate group dialog
        /// </summary>
        private readonly DelegateCommand _newCommand;

        /// <summary>
        /// The edit command for the rate group dialog
        /// </summary>
        private readonly DelegateCommand<RateType> _editCommand;

        /// <summary>
        /// The add rate group command for the view
        /// </summary>
        private readonly DelegateCommand<RateType> _addRateGroupCommand;

        /// <summary>
        /// The remove rate group command for the view
        /// </summary>
        private readonly DelegateCommand<RateGroup> _removeRateGroupCommand;

        /// <summary>
        /// Whether this is the Discount view or the Markup view
        /// </summary>
        private readonly bool _isDiscountView;

        /// <summary>
        /// Whether to display the work unit rate columns
        /// </summary>
        private readonly bool _displayWorkUnitRate;
       
        /// <summary>
        /// The currently selected item in the rate groups data grid
        /// </summary>
        private RateGroup _selectedRateGroup;

        /// <summary>
        /// The currently selected item in the rate types data grid
        /// </summary>
        private RateType _selectedRateType;

        #endregion

        #region Constructors

        /// <summary>
        /// Instantiates a new instance of RateTypesViewModel.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="operationsCostsManagementService">The parent vm.</param>
        /// <param name="modifier">The modifier.</param>
        /// <param name="navigationItem">The navigation item.</param>
        /// <param name="controller">The admin controller</param>
        /// <param name="dependencies">Constructor injection dependencies.</param>
        public RateTypesViewModel(IEventAggregator eventAggregator, OperationsCostsManagementService operationsCostsManagementService, BusinessLevelModifierViewModel modifier, NavigationItem navigationItem, IAdminController controller, SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _controller = controller;
            _eventAggregator = eventAggregator;
            _operationsCostManagementService = operationsCostsManagementService;
            _modifier = modifier;
            _addRateGroupCommand = new DelegateCommand<RateType>(AddRateGroup);
            _removeRateGroupCommand = new DelegateCommand<RateGroup>(RemoveRateGroup);
            _editCommand = new DelegateCommand<RateType>(EditRateType);
            _newCommand = new DelegateCommand(NewRateType);

            // Determine the view key to differentiate between Markup and Discount Rate Groups
            _isDiscountView = (navigationItem.Key == "DiscountGroups");

            // The configuration block must be initialized before IsLocal and ConfigurationBlock
            // are read below.
            _modifier.InitializeConfigurationBlock(typeof(LormeNix.Common.ConfigurationBlocks.Elements.RateTypeConfigurationBlockElement));

            // A single-facility installation is always treated as local, which ensures that
            // locking info is created.
            if (!_modifier.IsLocal && _controller.IsSingleFacility)
            {
                _modifier.IsLocal = true;
            }

            // Locking info exists only in local mode, otherwise LockingInfo is null. Discount and
            // Markup rate types each have their own lock id.
            if (_modifier.IsLocal && _modifier.ConfigurationBlock != null)
            {
                _lockingInfo = _isDiscountView ? new AdminLockingInfo(AdminLockingInfo.DiscountRateTypesLockingId, _modifier.ConfigurationBlock.Organization) : new AdminLockingInfo(AdminLockingInfo.MarkupRateTypesLockingId, _modifier.ConfigurationBlock.Organization);
            }

            // These three subscriptions are filtered by the sender's view-model type, so each
            // handler sees only its own dialog's events. _organization stays null when there is no
            // block, and Refresh then queries with a null organization.
            if (_modifier.ConfigurationBlock != null)
            {
                _eventAggregator.GetEvent<UpdateDedicateSearchEvent>().Subscribe(OnRateTypeCreated, ThreadOption.UIThread, false, args => args.Data != null && args.Sender is RateTypeViewModel);
                _eventAggregator.GetEvent<UpdateDedicateSearchEvent>().Subscribe(OnAvailableRateGroupsCreated, ThreadOption.UIThread, false, args => args.Data != null && args.Sender is AvailableRateGroupsViewModel);
                _eventAggregator.GetEvent<UpdateDedicateSearchEvent>().Subscribe(OnRateGroupUpdated, ThreadOption.UIThread, false, args => args.Data != null && args.Sender is RateGroupViewModel);
                _organization = _modifier.ConfigurationBlock.Organization as Organization;
            }

            // The work-unit columns are shown only on the Markup view, and only when work-unit
            // costing controls are not suppressed above the organization level.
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
                return _isDiscountView ? LormeNix.Infrastructure.Resources.Resource.RateType_DiscountRateTypes : LormeNix.Infrastructure.Resources.Resource.RateType_MarkUpRateTypes;
            }
        }

        /// <summary>
        /// The text of the label above the rate group component
        /// </summary>
        public string AssociatedRateTypeText
        {
            get
            {
                return _isDiscountView ? Resource.Discount_RateGroups_AssociatedRateType : Resource.Markup_RateGroups_AssociatedRateType;
            }
        }

        /// <summary>
        /// Selected Rate Type.
        /// </summary>
        public RateType SelectedRateType
        {
            get
            {
                return _selectedRateType;
            }

            set
            {
                // The group list is reloaded only when the selection actually changes. Setting the
                // same rate type again does not refresh it.
                if (SetObject(ref _selectedRateType, value, nameof(SelectedRateType)))
                {
                    PopulateRateGroupsForSelectedType();
                }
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
        /// Rate Types business entities collection.
        /// </summary>
        public ObservableCollection<RateType> RateTypes
        {
            get { return _rateTypes; }
        }

        /// <summary>
        /// Rate Groups in the selected Rate Type business entities collection.
        /// </summary>
        public ObservableCollection<RateGroup> RateGroupsInRateType
        {
            get
            {
                return _rateGroupsInRateType;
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

        /// <summary>
        /// Whether this is the Discount view or the Markup view
        /// </summary>
        public bool IsDiscountView
        {
            get
            {
                return _isDiscountView;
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

        /// <summary>
        /// Gets the command to add new rate groups
        /// </summary>
        public System.Windows.Input.ICommand AddRateGroupCommand
        {
            get
            {
                return _addRateGroupCommand;
            }
        }

        /// <summary>
        /// Gets the command to remove a rate group.
        /// </summary>
        public System.Windows.Input.ICommand RemoveRateGroupCommand
        {
            get
            {
                return _removeRateGroupCommand;
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Refresh to the data the view
        /// </summary>
        public void Refresh()
        {
            _rateTypes.Clear();
            // This is a static call on the service type, not the injected instance.
            foreach (LormeNix.Common.BusinessEntities.OperationsCostsManagement.RateType rateType in OperationsCostsManagementService.GetRateTypesByOrganization(_organization, _isDiscountView))
            {
                _rateTypes.Add(rateType);
            }        

            // Select the first one if it exists; else, remove the rate groups in rate type as there's no rate type to display
            SelectedRateType = _rateTypes.FirstOrDefault();
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Returns the model of the view model
        /// </summary>
        /// <returns>Model of the view model</returns>
        protected override object GetModel()
        {
            return _selectedRateType;
        }

        /// <summary>
        /// Perform actions to be done after the entities have been deleted
        /// </summary>
        /// <param name="resultInfo">Result of the deletion process</param>
        protected override void PostDelete(ResultInfo resultInfo)
        {
            base.PostDelete(resultInfo);

            if (!resultInfo.HasError)
            {
                Refresh();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Event handler when a new rate type gets created
        /// </summary>
        /// <param name="args">Event argument containing the data</param>
        private void OnRateTypeCreated(UpdateDedicateSearchEventArgs args)
        {
            if(args != null)
            {
                RateType rateType = args.Data as RateType;
                if (rateType != null && args.DedicatedSearchEnum == Mode.MasterDetail)
                {
                    // Selecting the newly fetched type also fills its groups through the
                    // SelectedRateType setter. The type is not added to RateTypes here.
                    SelectedRateType = _operationsCostManagementService.GetRateType(rateType.Id);
                }

            }
        }

        /// <summary>
        /// Event handler when the Set Available Rate Groups (for the ADD button in Rate Types screen)
        /// is saved
        /// </summary>
        /// <param name="args">Event argument containing the data</param>
        private void OnAvailableRateGroupsCreated(UpdateDedicateSearchEventArgs args)
        {
            if (args != null)
            {
                object data = args.Data;
                if (data != null)
                {
                    EntityCollection<RateGroup> rateGroupCollection = data as EntityCollection<RateGroup>;
                    // Only a non-empty collection of added groups triggers a reload. An empty save
                    // leaves the list as it is.
                    if(rateGroupCollection != null && rateGroupCollection.Count > 0)
                    {
                        PopulateRateGroupsForSelectedType();
                    }                   
                }
            }
        }

        /// <summary>
        /// Event handler when a rate group (the exact rate group selected from the set
        ///  of rate groups from the Rate Types screen) gets updated
        /// </summary>
        /// <param name="args">The event handler args</param>
        private void OnRateGroupUpdated(UpdateDedicateSearchEventArgs args)
        {
            if (args != null && args.Data != null)
            {
                PopulateRateGroupsForSelectedType();
            }
        }

        /// <summary>
        /// This method is executed on the add button is clicked
        /// </summary>
        private void AddRateGroup(RateType rateType)
        {
            _operationsCostManagementService.ShowAvailableRateGroupsDialog(rateType, _controller.ShellId);
        }

        /// <summary>
        /// This method is executed when the remove button is clicked.
        /// </summary>
        /// <param name="rateGroup">The selected rate group.</param>
        private void RemoveRateGroup(RateGroup rateGroup)
        {
            // A clone is changed and saved, so the shown instance keeps its state if the user
            // cancels or the update fails.
            RateGroup gotRemoved = rateGroup?.Clone() as RateGroup;

            // Both a group and a selected rate type are needed to break the link between them.
            if (gotRemoved != null && _selectedRateType != null)
            {
                // Ask the user for confirmation
                if (MessageBoxEx.ShowConfirmationMessage(Resource.RateGroup_Remove_RateGroup, LormeNix.Infrastructure.Resources.Resource.Message_Confirmation_Title) == MessageBoxResultValue.Yes)
                {
                    // The link is removed on the clone and then persisted. PostSave reports the
                    // result, and the list is reloaded whether or not the update succeeded.
                    _operationsCostManagementService.RemoveRateTypeFromRateGroup(_selectedRateType, gotRemoved);
                    ResultInfo resultInfo = new CommonService().Update(gotRemoved);
                    PostSave(resultInfo);
                    PopulateRateGroupsForSelectedType();
                }
            }
        }

        /// <summary>
        /// Shows the new rate group dialog
        /// </summary>
        private void NewRateType()
        {
            RateType rateType = _operationsCostManagementService.ShowNewRateTypeDialog(_organization, _isDiscountView, _controller.ShellId);
            // A null result means the dialog was cancelled, and nothing is added.
            if (rateType != null)
            {
                _rateTypes.Add(rateType);
                SelectedRateType = rateType; 
            }
        }

        /// <summary>
        /// Gets the RateType on the selected row and shows the edit dialog.
        /// </summary>
        /// <param name="rateType">The selected Rate Type row.</param>
        private void EditRateType(RateType rateType)
        {
            // Editing is allowed only in local mode. Outside local mode the command does nothing.
            if (rateType != null && _modifier.IsLocal)
            {
                _operationsCostManagementService.ShowEditRateTypeDialog(rateType, _isDiscountView, _controller.ShellId);
            }
        }

        /// <summary>
        /// Helper method to populate the Rate Groups In RateType data grid
        /// based on the selected Rate Type
        /// </summary>
        private void PopulateRateGroupsForSelectedType()
        {
            // The list is always cleared, so with no selected type the right-hand grid is empty
            // and its selection is left untouched.
            _rateGroupsInRateType.Clear();

            if (_selectedRateType != null)
            {
                foreach (LormeNix.Administration.BusinessEntities.OperationsCostsManagement.RateGroup rateGroup in _operationsCostManagementService.GetRateGroupsByRateType(_selectedRateType))
                {
                    _rateGroupsInRateType.Add(rateGroup);
                }
                // The first group is selected, or null, so Remove acts on a row that is currently
                // shown.
                SelectedRateGroup = _rateGroupsInRateType.FirstOrDefault();
            }
        }
        #endregion
    }
}
