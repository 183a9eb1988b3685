/*
 * Builds and edits the admin list of people, where each entry pairs an optional employee with a
 * user account, and drives a child UserAccountDetailViewModel for the selected entry. The
 * constructor loads every employee, attaching its linked user or a freshly built default user,
 * then adds each remaining user that no entry holds yet. Selecting a person reloads that person's
 * user, reinitializes the detail view model with a clone of it, and loads the person's management
 * settings. Saving and deleting run through the base class hooks (DoSave, PostSave, DoDelete),
 * which read the same _selectedPerson and _selectedUserSettings that the selection setter filled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;

using Prism.Commands;
using Prism.Events;

using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.Shared;

using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.ViewModel;

using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;

using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.BusinessLogic.UserManagement;

using LormeNix.Configuration;

using LormeNix.Fusion.Model;

using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessLogic;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.Entity;

using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;

using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;

using LormeNix.Management.Settings;

namespace LormeNix.Admin.UI.Security
{
    /// <summary>
    /// Handles the business logic for the Users list.
    /// </summary>
    public class UserAccountListViewModel : DeletableBaseViewModel, IViewAware<IUserAccountList>, IAdminLockable
    {
        #region Class Data

        private readonly IUserAccountList _view;
        /// <summary>
        /// Holds one entry per employee plus one per user whose Id matched no entry when the
        /// constructor ran; DoDelete removes entries after a successful delete.
        /// </summary>
        private readonly ObservableCollection<Person> _people = new ObservableCollection<Person>();

        private readonly LoginSecurityService _securityService;
        private readonly UserAccountDetailViewModel _userAccountDetailViewModel;
        private readonly AdminLockingInfo _lockingInfo;
        private readonly IEventAggregator _eventAggregator;
        private readonly IAdminController _controller;
        /// <summary>
        /// Used only to find the home facility, which is the fallback facility for entries without
        /// an employee.
        /// </summary>
        private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();

        private readonly UserManagementService _userManagementService;

        /// <summary>
        /// Resource key of the broken rule reported when the selected user is currently logged on.
        /// </summary>
        private const string UserAccountDeleteLoggedUser = "UserAccount_Delete_LoggedUser";
        /// <summary>
        /// Loaded for the selected user on each selection change, read and written by
        /// ShouldOpenSimpleProjectShell, and saved by DoSave; it stays null until a non-null person
        /// has been selected.
        /// </summary>
        private ManagementUserSettings _selectedUserSettings;
        private readonly ManagementUserSettingsManager _managementUserSettingsManager;

        private readonly IEmployeeManagerBC _employeeManagerBC;

        /// <summary>
        /// Read once from configuration in the constructor and never changed afterwards.
        /// </summary>
        private readonly bool _isSimpleProjectShellEnabled;

        private Person _selectedPerson;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the <see cref="UserAccountListViewModel" /> class.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="eventAggregator"> The EventAggregator </param>
        /// <param name="controller"> The Admin Controller </param>
        /// <param name="securityService"> The Security Service </param>
        /// <param name="shellService">The shell service.</param>
        /// <param name="permissionService">The permission service.</param>
        /// <param name="assignedRolesViewModel">The assigned roles view model.</param>
        /// <param name="assignedPermissionViewModel">The assigned permission view model.</param>
        /// <param name="dependencies">The dependencies.</param>
        /// <param name="userManagementService">The user management service.</param>
        /// <param name="managementUserSettingsManager">The management user settings manager.</param>
        /// <param name="employeeManagerBC">The employee manager BC.</param>
        public UserAccountListViewModel(IUserAccountList view, IEventAggregator eventAggregator, IAdminController controller, LoginSecurityService securityService, Management.Common.UI.Services.ShellService shellService, PermissionService permissionService, AssignedRolesViewModel assignedRolesViewModel, AssignedPermissionViewModel assignedPermissionViewModel, SavableViewModelDependencies dependencies, UserManagementService userManagementService, ManagementUserSettingsManager managementUserSettingsManager, IEmployeeManagerBC employeeManagerBC)
            : base(dependencies)
        {
            _view = view;
            _controller = controller;
            _eventAggregator = eventAggregator;
            _securityService = securityService;

            _userManagementService = userManagementService;
            _managementUserSettingsManager = managementUserSettingsManager;
            _employeeManagerBC = employeeManagerBC;

            // The detail view model is created here with the detail control taken from this list's
            // view, so both share one view.
            _userAccountDetailViewModel = new UserAccountDetailViewModel(_view.UserAccountDetailControl, _eventAggregator, shellService, permissionService, assignedRolesViewModel, assignedPermissionViewModel, _controller);

            // The employee-to-user map is keyed on employee Id, and an employee is missing from it
            // when no user account is linked.
            IEnumerable<Employee> employees = _employeeManagerBC.GetAllEmployees();
            Dictionary<Guid, Guid> employeeToUserIds = _employeeManagerBC.GetUserIdsFromEmployees();

            //create person list
            //start with employees
            UserManagerBC userBC = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>();
            // For example, if employee E1 is linked to user U1 and employee E2 has no link, E1 is
            // paired with the stored U1 and E2 gets a new default user.
            foreach (Employee employee in employees)
            {
                User userAccount = null;

                // Get the user account information
                Guid? userId = employeeToUserIds.ContainsKey(employee.Id) ? (Guid?)employeeToUserIds[employee.Id] : null;

                //if this employee has an associated user account
                if (userId != null)
                {
                    //get the user
                    userAccount = userBC.Get(userId.Value);
                    // The stored user account is paired with its employee.
                    _people.Add(new Person(employee, userAccount));
                }
                else //create a stand-alone (not tied to an employee) user
                {
                    // Create a new user account and assign the personnel information.
                    userAccount = UserBC.CreateDefaultUser(ApplicationModel.SecuritySettings.EmployeeUseWindowsAuthenticationIndicator);
                    // The new default user takes the personnel details and the employee's active
                    // flag, and its multiple-login setting follows the system's unsecured-mode
                    // setting.
                    PersonnelBC.CopyPersonnelInfo(employee, userAccount);
                    userAccount.IsActive = employee.IsActive;
                    userAccount.MultipleLoginsAllowed = ApplicationModel.SecuritySettings.EmployeeUnsecuredMode;
                    // This entry is built with an extra true argument, unlike the linked entries,
                    // so it can be told apart as a user that has not been stored yet.
                    _people.Add(new Person(employee, userAccount, true));
                }
            }

            //add users that are not tied to employees
            foreach (User user in userBC.GetAllUsersInSystem())
            {
                // The lookup compares user Ids against every entry built so far. With users U1 and
                // U2, where U1 is already paired with E1, only U2 is added, with a null employee.
                if(!_people.Any(p => p.User.Id == user.Id))
                {
                    _people.Add(new Person(null, user));
                }
            }

            // The lock information is keyed on the shared security locking id.
            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.SecurityLockingId);

            // The simple project shell is enabled when the "mgmt:SimpleProjectShell" configuration
            // value holds any non-blank text. An empty or whitespace value leaves it off.
            _isSimpleProjectShellEnabled = !String.IsNullOrWhiteSpace(ConfigLibrary.GetCurrentConfigurationData("mgmt:SimpleProjectShell"));
        }

        #endregion

        #region "IAdminLockable Implementation"

        /// <summary>
        /// Gets the locking info.
        /// </summary>
        public AdminLockingInfo LockingInfo
        {
            get
            {
                return _lockingInfo;
            }
        }

        #endregion

        #region Navigator Properties

        public IUserAccountList View
        {
            get { return _view; }
        }

        public UserAccountDetailViewModel UserAccountDetailViewModel
        {
            get { return _userAccountDetailViewModel; }
        }

        public ObservableCollection<Person> People
        {
            get { return _people; }
        }

        public Person SelectedPerson
        {
            get
            {
                return _selectedPerson;
            }
            set
            {
                // The previous selection is kept so it can be restored if the change is rejected.
                Person oldPerson = _selectedPerson;
                if (_selectedPerson != value)
                {
                    // When CancelChanges() returns true, the new value is shown briefly and then
                    // the old selection is put back at ApplicationIdle. Deferring the restore lets
                    // it run after the current binding update, so the bound control sees the old
                    // value return.
                    if (CancelChanges())
                    {
                        _selectedPerson = value;
                        OnPropertyChanged(() => SelectedPerson);

                        Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                        {
                            _selectedPerson = oldPerson;
                            OnPropertyChanged(() => SelectedPerson);
                        }), DispatcherPriority.ApplicationIdle);

                        return;
                    }

                    // The steps below run only when SetObject reports that the value really
                    // changed.
                    if (SetObject(ref _selectedPerson, value, "SelectedPerson"))
                    {
                        if (_selectedPerson != null)
                        {
                            // The controller's models are refreshed before Refresh() reloads the
                            // user and rebuilds the detail view.
                            _controller.RefreshModels(new BaseEntity[] { _selectedPerson.User });
                            Refresh();

                            // The settings are looked up by the user's Id, not its UserId.
                            _selectedUserSettings = _managementUserSettingsManager.GetManagementUserSettings(_selectedPerson.User.Id);
                        }
                        // Change notices are raised even when the selection becomes null. The
                        // delete command is re-evaluated because CanDelete depends on
                        // _selectedPerson.
                        OnPropertyChanged("ShouldOpenSimpleProjectShell");
                        _deleteCommand.RaiseCanExecuteChanged();
                    }
                }
            }
        }
        public bool ShouldOpenSimpleProjectShell
        {
            // This reads the settings loaded for the current selection, so a person must have been
            // selected first.
            get { return _selectedUserSettings.ProjectShellVersion == ProjectShellVersion.Simple; }
            set
            {
                //this picks the shell that this person should use in the next session.
                _selectedUserSettings.ProjectShellVersion = value ? ProjectShellVersion.Simple : ProjectShellVersion.Full;
                // The edit to the settings is flagged as a change, so that the save path persists
                // _selectedUserSettings.
                HasChanges = true;
            }
        }

        public bool IsSimpleProjectShellEnabled
        {
            get { return _isSimpleProjectShellEnabled; }
        }
        #endregion

        #region "Method(s)"
        public override IList<LormeNix.Foundation.Validation.BrokenRule> Validate()
        {
            // Validation is handed entirely to the detail view model.
            return _userAccountDetailViewModel.Validate();
        }

        /// <summary>
        /// Refresh the detailed data of the user and enterprise by employee
        /// </summary>
        public void Refresh()
        {
            // The user is reloaded first, so the detail view model is then initialized with the
            // fresh data.
            RefreshPerson(_selectedPerson);
            ResetDetailsDataModel(_selectedPerson);
        }

        /// <summary>
        /// Refresh the detailed data of the people and enterprise by employee
        /// </summary>
        public override void DiscardChanges()
        {
            // This works the same way as Refresh(), so discarding reloads the stored user and
            // rebuilds the detail view.
            RefreshPerson(_selectedPerson);
            ResetDetailsDataModel(_selectedPerson);
        }
        #endregion

        #region SavableViewModel methods

        /// <summary>
        /// Returns the model this view model uses for performing actions such as delete, save, etc.
        /// </summary>
        /// <returns>The model</returns>
        protected override object GetModel()
        {
            //Delete Operation
            return _userAccountDetailViewModel.UserAccount;
        }


        protected override ResultInfo DoSave()
        {
            // Edits held in the inner controls are pushed into the model before the base save
            // reads it.
            _userAccountDetailViewModel.SaveInnerUserControlChanges();

            // The original flag is kept so it can be restored when the save fails or the detail
            // view is not in AddNew mode. For example, a new person saved successfully in AddNew
            // mode keeps IsNew false; a failed save turns it back to true.
            var oldIsNew = _selectedPerson.IsNew;

            // First set IsNew to false so it gets saved with the proper operation code for the REST API.
            _selectedPerson.IsNew = false;

            var info = base.DoSave();
            // The extra steps for a newly added account run only after a successful save in AddNew
            // mode.
            if (!info.HasError && _userAccountDetailViewModel.Mode == Mode.AddNew)
            {
                // When a default users id exists and the new user has a user name, the default
                // user's settings are copied to the new account's UserId.
                var id = UserEmployeeManagerBC.GetDefaultUsersId();

                if (id != null && _selectedPerson.User.UserName != null)
                {
                    // Get the seleted user from the view
                    var selectedUsers = new ObservableCollection<Guid>();
                    selectedUsers.Add(_selectedPerson.User.UserId);
                    _userManagementService.CopyUserSettings(UserSettingOptions.UserSettings, id.Value, selectedUsers);
                }

                // save assigned roles
                _userAccountDetailViewModel.InnerSave();
            }
            else
            {
                _selectedPerson.IsNew = oldIsNew;
            }

            // After any successful save, whether an add or an edit, the management settings and
            // the multi-family filter are written.
            if (!info.HasError)
            {
                //save management settings
                _managementUserSettingsManager.UpdateManagementUserSettings(DataContextBuilder.DefaultContext, _selectedPerson.User.Id, _selectedUserSettings);

                //when a user is saved, create a multi-family filter setting for that user
                var filterManager = ManagerBCMapper.Instance.GetManagerBC<UserSelectedNavigationalFilterManagerBC, UserSelectedNavigationalFilter>();
                // The filter entry is inserted for the user on every successful save.
                filterManager.InsertMultiFamilyFilter(_selectedPerson.User.UserId);

                // If the current user's Management User Settings (stored in here as _selectedUserSettings) were saved, RELOAD the current user settings.
                if ((_selectedPerson.User.Id) == (ApplicationModel.CurrentUser.Id))
                {
                    // The settings just saved belong to the signed-in user, so the current user's
                    // in-memory settings are reloaded.
                    _managementUserSettingsManager.RefreshCurrentUserSettings();
                }
            }

            return info;
        }

        protected override void PostSave(ResultInfo info)
        {
            // After a successful save of a User model, the detail view switches to Edit mode and
            // reinitializes, so later saves treat the account as existing.
            if (!info.HasError)
            {
                //the object has been persisted, so change the state to edit.
                if (GetModel() is User)
                {
                    _userAccountDetailViewModel.Mode = Mode.Edit;
                    _userAccountDetailViewModel.Reinitialize();
                }

                var personId = _userAccountDetailViewModel.UserAccount.UserId;

                // The employee is looked up by the saved account's UserId; when there is no linked
                // employee, the step is skipped.
                var employee = _employeeManagerBC.GetEmployeeByUserId(personId);

                if (employee != null)
                {
                    //must update our local timestamp copy
                    employee.TimeStamp = _userAccountDetailViewModel.UserAccount.TimeStamp;
                }
            }

            // The base post-save step runs last, whatever the result.
            base.PostSave(info);
        }
        #endregion

        #region Member Methods

        /// <summary>
        /// Resets the details data model and mode.
        /// </summary>
        private void ResetDetailsDataModel(Person person)
        {
            if (person != null)
            {
                // The mode stays at default(Mode) unless one of the privilege checks below sets
                // it.
                var mode = default(Mode);
                var privilege = Privilege.All;
                // When GetSecurityModel yields no BaseEntity, the privilege checks are skipped, so
                // the privilege stays All and the mode stays at its default.
                var userBC = _userAccountDetailViewModel.GetSecurityModel(person.User) as BaseEntity;

                // Set the mode to view, if the user does not have permission to modify the currently selected user account.
                if (userBC != null)
                {
                    privilege = _securityService.GetCurrentUserPrivilege(userBC);
                    User user = person.User;

                    // A user missing from the entity cache counts as not yet stored.
                    var dbUser = user == null ? null : EntityCacheFactory.Instance.GetCache<User>().GetValue(person.User.Id);

                    var securitySettings = SecuritySettingsManagerBC.GetSecuritySettingsForSystem();

                    // For example, with RU privilege and no stored user, Windows authentication
                    // off gives AddNew. With Windows authentication on, only an entry flagged
                    // IsNew gives AddNew; otherwise the mode stays at its default.
                    if (dbUser == null && (privilege & Privilege.RU) == Privilege.RU)
                    {
                        if (!securitySettings.EmployeeUseWindowsAuthenticationIndicator || person.IsNew)
                        {
                            mode = Mode.AddNew;
                        }
                    }
                    else if (dbUser != null && (privilege & Privilege.RU) == Privilege.RU)
                    {
                        mode = Mode.Edit;
                    }
                    else if (dbUser != null && (privilege & Privilege.Read) == Privilege.Read)
                    {
                        mode = Mode.View;
                    }
                }

                Mode = mode;

                // The home facility is used when the person has no employee record.
                Guid homeFacilityId = _facilityManagerBC.GetHomeFacility().Id;

                _userAccountDetailViewModel.Mode = mode;
                // The details are shown only when the Read bit is set in the privilege.
                _userAccountDetailViewModel.IsVisible = (privilege & Privilege.Read) == Privilege.Read;
                // The detail view model gets person.User.Clone() rather than the instance held in
                // the list.
                _userAccountDetailViewModel.Initialize(person.User.Clone() as User, person.Employee != null ? person.Employee.FacilityId : homeFacilityId, person.IsNew);

                // Once subscribed, any DataChangedEvent marks this view model as changed through
                // OnDataChanged.
                _eventAggregator.GetEvent<DataChangedEvent>().Subscribe(OnDataChanged);
            }
        }

        private void OnDataChanged(DataChangedEventArgs args)
        {
            HasChanges = true;
        }

        /// <summary>
        /// Refreshes the people.
        /// </summary>
        private void RefreshPerson(Person person)
        {
            if (person != null)
            {
                //get the user information
                Guid? userId;

                // An entry without an employee keeps its own user Id. An employee entry looks up
                // its linked user through UserEmployeeBC.
                if(person.Employee == null)
                {
                    userId = person.User.Id;
                }
                else
                {
                    userId = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Guid?, UserEmployeeBC>(UserEmployeeBC.CustomFunction.GetUserIdByEmployeeId, person.Employee.Id);
                }

                // When a link exists, the entry's user is replaced with the stored copy from the
                // user manager.
                if (userId != null)
                {
                    User user = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().Get(userId.Value);
                    person.User = user;
                }
                else
                {
                    // Clear the values out that are pulled from the personnel record.
                    person.User.UserName = String.Empty;
                    person.User.MultipleLoginsAllowed = ApplicationModel.SecuritySettings.EmployeeUnsecuredMode;
                    // Take the active flag from the personnel record
                    person.User.IsActive = person.Employee != null ? person.Employee.IsActive : true;
                    person.User.IsDefault = false;
                    person.User.PasswordNeverExpires = false;
                    person.User.RequiresPasswordChange = false;
                    person.User.Description = String.Empty;
                    // The detail view is also reset, so it stops showing values from the previous
                    // account.
                    _userAccountDetailViewModel.View.Reset();
                }
            }
        }
        #endregion

        #region DeletableBaseViewModel methods

        protected override bool CanDelete()
        {
            // Deleting requires a selected person.
            return base.CanDelete() && _selectedPerson != null;
        }

        protected override ResultInfo DoDelete()
        {
            ResultInfo info = ResultInfo.ValidResult;
            User user = _selectedPerson.User;
            var rules = new List<BrokenRule>();

            // A user who is currently logged on is not deleted, and a broken rule is returned
            // instead.
            if (LogonAPI.Instance.IsUserLoggedOn(_selectedPerson.User.UserId))
            {
                BrokenRule rule = new BrokenRule(user, UserAccountDeleteLoggedUser);
                rules.Add(rule);
                info = new ResultInfo(rules);
            }
            else
            {
                // Each error returned by DeletePersonnelById becomes a broken rule in the result.
                var errors = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().DeletePersonnelById(_selectedPerson.User);
                if (errors.Any())
                {
                    rules.AddRange(errors);
                    info = new ResultInfo(rules);
                }
            }

            if (!info.HasError)
            {
                // The entry leaves the list only when no error was reported.
                _people.Remove(_selectedPerson);
            }

            return info;
        }

        protected override MessageBoxEx.ResultValue DisplayDeleteConfirmation()
        {
            // Asks for confirmation with a warning message before the delete goes ahead.
            return MessageBoxEx.ShowWarningMessage(Resource.UserAccount_Delete_Warning_Msg);
        }
        #endregion
    }
}
