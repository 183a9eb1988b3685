/*
 * View model for the dashboard home ribbon tab. The constructor stores the injected services and
 * checks once whether the user may create projects at any facility. It builds the commands and
 * subscribes to the controller's MDI type and the application's notification-count event. Commands
 * either forward to the dashboard controller, publish Prism events for other handlers, or open
 * dialogs tied to the home facility and the shell id. The audit-notification count is read at
 * construction, on each count-changed event and after the notifications dialog call returns.
 * Cleanup must be called to detach both subscriptions.
 */
using System;
using System.Linq;
using System.Windows.Input;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.UI.Docking;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Ribbons.Search;
using LormeNix.Common.UI.Services;
using LormeNix.Dashboard.UI.Docking;
using LormeNix.Dashboard.UI.Events;
using LormeNix.Dashboard.UI.Services;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Settings;
using Prism.Commands;
using Prism.Common;
using Prism.Events;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using Prism;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.SecurityLogic;

namespace LormeNix.Dashboard.UI.Ribbons
{
    public sealed class HomeTabViewModel : LormeNix.Foundation.UI.ViewModel.EmptyViewModel, ICleanupable
    {
        #region Fields

        private readonly IEventAggregator _events;
        private readonly ICommonDialogService _commonDialogService;
        private readonly IDashboardController _controller;
        private readonly BusinessOrganizationConfigurationService _configBusinessService;
        private readonly IQueryBuilderService _gadgetBuilderService;
        private readonly SearchGroupViewModel _searchGroupViewModel;
        private readonly UpdateCommands _updateCommands;
        private readonly ManageConditionsCommands _interactiveConditionsCommands;
        private readonly DelegateCommand _newGadgetCommand;
        private readonly DelegateCommand _newProjectCommand;
        private readonly DelegateCommand _newTractProjectCommand;
        private readonly DelegateCommand _openProjectPlannerCommand;
        private readonly DelegateCommand _refreshAllGadgetsCommand;
        private readonly DelegateCommand<ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter> _toggleMdiCommand;
        private readonly DelegateCommand<Arrangement?> _arrangeCommand;
        private readonly DelegateCommand _removeAllCommand;
        private readonly Guid _shellId;
        private readonly ManagementUserSettings _managementUserSettings;
        private readonly DelegateCommand _newWorkAssignmentCommand;
        private readonly DelegateCommand _viewEditUsersWorkAssignmentsCommand;
        private readonly DelegateCommand _viewAuditNotificationsCommand;
        private readonly DelegateCommand _displayCompanyContactsCommand;
        private readonly IDashboardDialogService _dashboardDialogService;
        /// <summary>
        /// Resolved in the field initializer, so it exists before the constructor body asks it for
        /// the home facility.
        /// </summary>
        private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
        /// <summary>
        /// Backing value for UnprocessedAuditNotificationCount; HasUnprocessedAuditNotifications is
        /// derived from it.
        /// </summary>
        private int _unprocessedAuditNotificationCount;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// shellId is passed to every dialog this class opens, so each dialog is tied to this
        /// shell.
        /// </summary>
        public HomeTabViewModel(IEventAggregator events, ICommonDialogService commonDialogService, IDashboardController controller, BusinessOrganizationConfigurationService configBusinessService, IQueryBuilderService gadgetBuilderService, SearchGroupViewModel searchViewModel, UpdateCommands updateCommands, ManageConditionsCommands interactiveConditionsCommands, Guid shellId, ManagementUserSettings managementUserSettings, IDashboardDialogService dashboardDialogService)
        {
            _shellId = shellId;
            _events = events;
            _commonDialogService = commonDialogService;
            _configBusinessService = configBusinessService;
            _controller = controller;
            _gadgetBuilderService = gadgetBuilderService;
            _managementUserSettings = managementUserSettings;
            _dashboardDialogService = dashboardDialogService;

            //Facilities that the user has permission to create projects at.
            var isProjectButtonEnabled = _configBusinessService.GetFacilities(ApplicationModel.OperatingCompany, false)
                .Any(x => SecurityLogicAPI
                .GetCurrentUserPrivilege(ProjectManagementPermission.ProjectCreate, x.Id)
                .HasFlag(Privilege.Read));

            // isProjectButtonEnabled is computed once and captured by all three project commands,
            // so a permission change after construction is not reflected even if CanExecute is
            // re-queried. Example: with facilities A and B where only B grants Read on
            // ProjectCreate, Any returns true and all three commands are enabled.
            _newProjectCommand = new DelegateCommand(CreateNewProject, () => isProjectButtonEnabled);
            _newTractProjectCommand = new DelegateCommand(CreateNewTractProject, () => isProjectButtonEnabled);
            _openProjectPlannerCommand = new DelegateCommand(CreateNewMultiFamilyProject, () => isProjectButtonEnabled);

            // CanCreateNewGadget is evaluated whenever the command's CanExecute is queried, not
            // cached.
            _newGadgetCommand = new DelegateCommand(CreateNewGadget, CanCreateNewGadget);
            _refreshAllGadgetsCommand = new DelegateCommand(RefreshAllGadgets);
            _removeAllCommand = new DelegateCommand(ClearUserGadgets);
            // CanToggleMdi also sets each ribbon button's checked state, not just whether it can
            // run.
            _toggleMdiCommand = new DelegateCommand<ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter>(ToggleMdi, CanToggleMdi);
            // Lets the toggle buttons re-read their checked state when the MDI type changes;
            // detached in Cleanup.
            _controller.MdiType.PropertyChanged += MdiTypeChanged;
            _arrangeCommand = new DelegateCommand<Arrangement?>(ArrangeDashboard);
            _updateCommands = updateCommands;
            _interactiveConditionsCommands = interactiveConditionsCommands;
            _searchGroupViewModel = searchViewModel;

            // Read once; its Id and the contact block below are captured by the dialog lambdas for
            // the lifetime of this view model.
            var homeFacility = _facilityManagerBC.GetHomeFacility();

            _newWorkAssignmentCommand = new DelegateCommand(() => _commonDialogService.ShowNewWorkAssignmentDialog(null, null, WorkAssignmentAssociatedObjectType.Company, false, homeFacility.Id, _shellId));
            _viewEditUsersWorkAssignmentsCommand = new DelegateCommand(() => _commonDialogService.ShowWorkAssignmentsWindowByUserId(LogonAPI.Instance.CurrentlyLoggedInUserId, homeFacility.Id, _shellId));
            _viewAuditNotificationsCommand = new DelegateCommand(ViewAuditNotifications);
            // The company configuration block is loaded once here, so the contacts dialog receives
            // the block as it stood at construction.
            var contactBlock = ConfigurationBlockManagerBC.Instance.GetBlock<LormeNix.Administration.ConfigurationBlocks.Elements.CompanyConfigurationBlockElement>(homeFacility);
            _displayCompanyContactsCommand = new DelegateCommand(() => _commonDialogService.ShowCompanyContactsDialog(contactBlock, _shellId));
            // Subscribing to the application-wide event keeps this instance reachable until
            // Cleanup removes the handler; the call below sets the initial count.
            ApplicationModel.Instance.NotificationCountChanged += NotificationCountChanged;
            UpdateNotificationCount();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// These pass through the controller's observable objects, so bindings observe and change
        /// controller state directly.
        /// </summary>
        public ObservableObject<bool> ShowGadgetToolbars { get { return _controller.ShowGadgetToolbars; } }
        public ObservableObject<bool> ShowInteractiveConditions { get { return _controller.ShowInteractiveConditions; } }
        public ObservableObject<bool> HideGadgetCloseButtons { get { return _controller.HideGadgetCloseButtons; } }
        public ObservableObject<bool> HasUserSelectedGadgets { get { return _controller.HasUserSelectedGadgets; } }

        public SearchGroupViewModel SearchGroupViewModel { get { return _searchGroupViewModel; } }

        public ICommand NewGadgetCommand { get { return _newGadgetCommand; } }

        public ICommand RefreshAllGadgetsCommand { get { return _refreshAllGadgetsCommand; } }

        public ICommand NewProjectCommand { get { return _newProjectCommand; } }

        public ICommand NewTractProjectCommand { get { return _newTractProjectCommand; } }

        public ICommand OpenProjectPlannerCommand { get { return _openProjectPlannerCommand; } }

        public ICommand ToggleMdiCommand { get { return _toggleMdiCommand; } }
        public ICommand NewWorkAssignmentCommand => _newWorkAssignmentCommand;
        public ICommand ViewEditUsersWorkAssignmentsCommand => _viewEditUsersWorkAssignmentsCommand;
        public ICommand ViewAuditNotificationsCommand => _viewAuditNotificationsCommand;
        public ICommand DisplayCompanyContactsCommand => _displayCompanyContactsCommand;

        public ICommand ArrangeCommand { get { return _arrangeCommand; } }

        public ICommand RemoveAllCommand { get { return _removeAllCommand; } }

        public UpdateCommands UpdateCommands { get { return _updateCommands; } }

        public ManageConditionsCommands InteractiveConditionsCommands { get { return _interactiveConditionsCommands; } }

        /// <summary>
        /// Looked up afresh on every read, with no caching.
        /// </summary>
        public string CurrentlyLoggedInEmployeeName
        {
            get
            {
                return ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().GetEmployeeByUserId(LogonAPI.Instance.CurrentlyLoggedInUserId).FullName;
            }
        }

        /// <summary>
        /// Has no backing field; change notification comes from the count setter.
        /// </summary>
        public bool HasUnprocessedAuditNotifications
        {
            get => UnprocessedAuditNotificationCount > 0;
        }

        public int UnprocessedAuditNotificationCount
        {
            get
            {
                return _unprocessedAuditNotificationCount;
            }
            set
            {
                // The flag's notification is raised on every assignment, whether or not Set
                // changed the value. Example: going from 0 to 3 makes
                // HasUnprocessedAuditNotifications true.
                Set(ref _unprocessedAuditNotificationCount, value);
                OnPropertyChanged(nameof(HasUnprocessedAuditNotifications));
            }
        }
        #endregion Properties

        #region Event Handlers

        /// <summary>
        /// Undoes the subscriptions made in the constructor.
        /// </summary>
        public void Cleanup()
        {
            // Without these removals the application model and the controller keep delegates to
            // this instance.
            ApplicationModel.Instance.NotificationCountChanged -= NotificationCountChanged;
            _controller.MdiType.PropertyChanged -= MdiTypeChanged;
        }

        #endregion Event Handlers

        #region Methods

        private void RefreshAllGadgets()
        {
            _controller.RefreshAllGadgets();
        }

        private void CreateNewProject()
        {
            // Regular and tract creation publish the same event and differ only in this flag:
            // false here, true in CreateNewTractProject.
            _events.GetEvent<RequestProjectCreationEvent>().Publish(new RequestProjectCreationEventArgs(false));
        }

        private void CreateNewTractProject()
        {
            _events.GetEvent<RequestProjectCreationEvent>().Publish(new RequestProjectCreationEventArgs(true));
        }

        private void CreateNewMultiFamilyProject()
        {
            // A separate event type; its args carry no data.
            _events.GetEvent<RequestMultiFamilyProjectCreationEvent>().Publish(new RequestMultiFamilyProjectCreationEventArgs());
        }

        /// <summary>
        /// The ribbon passes a checkable parameter. Setting Handled tells it the command supplied
        /// the checked state, and a button is checked when its Tag equals the current MdiType.
        /// Example: if the value is X, the button tagged X is checked and the others are cleared.
        /// Returns true for every input, including null.
        /// </summary>
        private bool CanToggleMdi(ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter parameter)
        {
            if (parameter != null)
            {
                parameter.Handled = true;
                parameter.IsChecked = _controller.MdiType.Value.Equals(parameter.Tag);
            }

            return true;
        }

        private void ToggleMdi(ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter parameter)
        {
            // A null parameter or a Tag that is not an MdiType is ignored.
            if (parameter != null && parameter.Tag is MdiType)
            {
                // If the controller's MdiType raises PropertyChanged on this assignment,
                // MdiTypeChanged makes the buttons re-read their checked state.
                _controller.MdiType.Value = (MdiType)parameter.Tag;
            }
        }

        private void ArrangeDashboard(Arrangement? arrangement)
        {
            // A null arrangement publishes nothing.
            if (arrangement.HasValue)
            {
                _events.GetEvent<ArrangeDashboardEvent>().Publish(arrangement.Value);
            }
        }

        private void ClearUserGadgets()
        {
            _controller.RemoveUserGadgets();
        }

        private bool CanCreateNewGadget()
        {
            // Either permission is enough to enable the gadget command.
            return _gadgetBuilderService.HasSystemPermission() || _gadgetBuilderService.HasUserPermission();
        }

        private void CreateNewGadget()
        {
            var queryMode = _gadgetBuilderService.AddNewQuery(Common.BusinessEntities.FilterConfiguration.FilterType.RuleBookQuery);

            // A null query model means nothing is saved or refreshed.
            if (queryMode != null)
            {
                var userSelectedGadget = new Common.BusinessEntities.FilterConfiguration.UserSelectedGadget()
                {
                    QueryModel = queryMode,
                    UsersId = LogonAPI.Instance.CurrentlyLoggedInUserId
                };

                // The record linking the query to the current user is inserted before any refresh.
                ManagerBCMapper.Instance.GetManagerBC<Common.BusinessManagers.FilterConfiguration.UserSelectedGadgetManagerBC, Common.BusinessEntities.FilterConfiguration.UserSelectedGadget>().Insert(userSelectedGadget);

                // FourDView gadgets are saved but not refreshed here; the check uses the returned
                // model's type, not the one requested.
                if (!userSelectedGadget.QueryModel.FilterType.Equals(Common.BusinessEntities.FilterConfiguration.FilterType.FourDView)) 
                {
                    _controller.RefreshGadget(userSelectedGadget);
                }
            }
        }

        private void UpdateNotificationCount()
        {
            // The count comes from the dialog service; the setter raises notifications for both
            // the count and the flag.
            UnprocessedAuditNotificationCount = _dashboardDialogService.GetNumberOfNotificationsForCurrentUser();
        }

        private void ViewAuditNotifications()
        {
            _dashboardDialogService.ShowNotificationsForCurrentUser(_shellId);
            // Re-read after the call returns, so the count reflects anything processed in the
            // dialog.
            UpdateNotificationCount();
        }

        private void NotificationCountChanged(object sender, EventArgs e)
        {
            // Sender and args are ignored; the count is always re-queried.
            UpdateNotificationCount();

        }

        private void MdiTypeChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // This makes the ribbon call CanToggleMdi again, which is where IsChecked is updated.
            _toggleMdiCommand.RaiseCanExecuteChanged();
        }

        #endregion Methods
    }
}
