/*
 * Backs the detail view for one user account. Initialize loads the system security settings, picks
 * add or edit mode, reads the latest password change time and both lock states, and passes the
 * user to the assigned-roles and assigned-permissions child view models. In add mode, Validate
 * checks the password typed in the view and keeps it only when no rule is broken, so InnerSave can
 * later store its hash. Validate therefore has to pass before InnerSave runs. The commands open
 * the password reset dialog, clear logon-failure and inactivity locks, and put an account back to
 * active if deactivating it would leave no user with maintenance mode permission.
 */
namespace LormeNix.Admin.UI.Security
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Runtime.CompilerServices;
    using System.Windows.Data;
    using System.Windows.Input;
    using LormeNix.Admin.UI.Services;
    using LormeNix.Admin.UI.Shared;
    using LormeNix.Common.SecurityLogic;
    using LormeNix.Management.Common.UI.Services;
    using LormeNix.Common.UI.ViewModel;
    using LormeNix.Common.UI.Views;
    using LormeNix.Foundation.UI.Controls;
    using LormeNix.Foundation.UI.Interfaces;
    using LormeNix.Foundation.UI.ViewModel;
    using LormeNix.Foundation.Utilities.DateTimeUtils;
    using LormeNix.Foundation.Utilities.Security;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.LogonComponent;
    using LormeNix.Infrastructure.LogonComponent.BusinessLogic;
    using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Infrastructure.SecurityFramework.Entity;
    using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
    using Prism.Commands;
    using Prism.Events;

    public class UserAccountDetailViewModel : ValidatableViewModel, ISecurityLogicModel, IChangeable, IViewAware<IUserAccountDetailView>
    {
        #region Fields

        /// <summary>
        /// The constructor sets this instance as the view's ViewModel; Validate reads the password
        /// and confirmation from the view, and changing UserAccount resets the view.
        /// </summary>
        private readonly IUserAccountDetailView _view;
        private readonly AssignedPermissionViewModel _assignedPermissionViewModel;
        private readonly AssignedRolesViewModel _assignedRolesViewModel;
        private readonly IEventAggregator _eventAggregator;

        private User _userAccount;

        private ICollectionView _displayTypesView;

        /// <summary>
        /// Holds the plain-text password from the last add-mode Validate that ended with no broken
        /// rules; InnerSave hashes this value.
        /// </summary>
        private string _password = string.Empty;

        private bool _isLogonFailLocked;
        private bool _isInactivityLocked;

        private bool _isNewAccount;

        private DateTime _lastPasswordChangeTime;
        private SecuritySettings _securitySettings;

        private readonly DelegateCommand _resetPasswordCommand;
        private readonly DelegateCommand _unLockCommand;
        private readonly DelegateCommand _userAccountActiveChangedCommand;

        private IList<object> _selectedItems = new List<object>();
        /// <summary>
        /// Stored by Initialize so that Reinitialize can pass the same facility to the child view
        /// models again.
        /// </summary>
        private Guid _userHomeFacilityId;
        private readonly IAdminController _controller;
        private readonly PermissionService _permissionService;
        private readonly ShellService _shellService;
        private string _formattedMessageParameterContent = string.Empty;
        #endregion

        #region Properties

        public IUserAccountDetailView View
        {
            get
            {
                return _view;
            }
        }

        public AssignedRolesViewModel AssignedRolesViewModel
        {
            get
            {
                return _assignedRolesViewModel;
            }
        }

        public AssignedPermissionViewModel AssignedPermissionViewModel
        {
            get
            {
                return _assignedPermissionViewModel;
            }
        }

        public bool IsNewAccount
        {
            get { return _isNewAccount; }
            // Set only by Initialize and InnerSave; it is true only for a new account on a system
            // in Secured mode.
            private set { Set(ref _isNewAccount, value); }
        }

        public string FormattedMessageParameterContent
        {
            get { return _formattedMessageParameterContent; }
            set { Set(ref _formattedMessageParameterContent, value); }
        }

        public string Note
        {
            get
            {
                return UserAccount.Notes;
            }
            set
            {
                // The notes live on UserAccount, so a local copy lets Set compare the values and
                // raise the Note notification before the result is written back.
                string text = UserAccount.Notes;
                if (Set(ref text, value, nameof(Note)))
                {
                    UserAccount.Notes = text;
                }
            }
        }

        public DateTime LastPasswordChangeTime
        {
            get { return _lastPasswordChangeTime; }
            set { Set(ref _lastPasswordChangeTime, value); }
        }

        public SecuritySettings SecuritySettings
        {
            get { return _securitySettings; }
            private set { Set(ref _securitySettings, value); }
        }

        public ICollectionView DisplayTypesView
        {
            get { return _displayTypesView; }
            set { SetObject(ref _displayTypesView, value); }
        }

        public User UserAccount
        {
            get { return _userAccount; }
            protected set
            {
                if (!ReferenceEquals(_userAccount, value))
                {
                    // The view is reset only when a different User instance is assigned; assigning
                    // the same instance again does nothing.
                    View.Reset();
                    _userAccount = value;
                    OnPropertyChanged(nameof(UserAccount));
                }
            }
        }

        public IList<object> SelectedItems
        {
            get { return _selectedItems; }
            set
            {
                if (!ReferenceEquals(_selectedItems, value))
                {
                    _selectedItems = value;
                    OnPropertyChanged(nameof(SelectedItems));
                }

            }
        }

        public bool IsLogonFailLocked
        {
            get { return _isLogonFailLocked; }
            set
            {
                if (_isLogonFailLocked != value)
                {
                    _isLogonFailLocked = value;
                    OnPropertyChanged(nameof(IsLogonFailLocked));
                }
            }
        }
        public bool IsInactivityLocked
        {
            get { return _isInactivityLocked; }
            set
            {
                if (_isInactivityLocked != value)
                {
                    _isInactivityLocked = value;
                    OnPropertyChanged(nameof(IsInactivityLocked));
                }
            }
        }

        public ICommand ResetPasswordCommand
        {
            get { return _resetPasswordCommand; }
        }
        public ICommand UnLockCommand
        {
            get { return _unLockCommand; }
        }

        public ICommand UserAccountActiveChangedCommand
        {
            get
            {
                return _userAccountActiveChangedCommand;
            }
        }
        #endregion

        #region Constructors

        public UserAccountDetailViewModel(IUserAccountDetailView view,
            IEventAggregator eventAggregator,
            ShellService shellService,
            PermissionService permissionService,
            AssignedRolesViewModel assignedRolesViewModel,
            AssignedPermissionViewModel assignedPermissionViewModel,
            IAdminController controller)
        {
            _controller = controller;
            _view = view;
            _view.ViewModel = this;
            _eventAggregator = eventAggregator;
            _permissionService = permissionService;
            _shellService = shellService;
            _assignedRolesViewModel = assignedRolesViewModel;
            _assignedPermissionViewModel = assignedPermissionViewModel;

            // The default collection view over the two display types, Passwords and
            // Administration, lets the view bind and track the current selection.
            DisplayTypesView = CollectionViewSource.GetDefaultView(new[]
                                                                       {
                                                                           DisplayType.Passwords,
                                                                           DisplayType.Administration

                                                                       });
            _resetPasswordCommand = new DelegateCommand(ResetPassword);
            _unLockCommand = new DelegateCommand(Unlock);
            _userAccountActiveChangedCommand = new DelegateCommand(UserAccountActiveChanged);
        }

        #endregion

        #region Public Methods

        public object GetSecurityModel(object dataModel)
        {
            return dataModel;
        }


        public override IList<BrokenRule> Validate()
        {
            var ret = base.Validate();
            // Password rules apply only to an account being added; edited accounts change
            // passwords through the reset dialog.
            if (Mode == Mode.AddNew)
            {
                var securitySettings = SecuritySettingsManagerBC.GetSecuritySettingsForSystem();
                // Password checks are skipped only when the system uses Windows authentication and
                // the account is associated with a domain. With Windows authentication on and a
                // non-domain account, the typed password is still checked.
                if (!securitySettings.EmployeeUseWindowsAuthenticationIndicator || !UserAccount.IsAssociatedWithDomain)
                {
                    var password = SecureStringHelper.ConvertToString(View.Password);
                    var confirmPassword = SecureStringHelper.ConvertToString(View.ConfirmPassword);
                    var brokenRules = PasswordBC.ValidatePassword(UserAccount.UserName, password, confirmPassword, securitySettings);
                    foreach (var brokenRule in brokenRules)
                    {
                        ret.Add(brokenRule);
                    }

                    // Rules from base validation count as well, so any broken rule at all leaves
                    // the previously stored password unchanged.
                    if (ret.Count == 0)
                    {
                        _password = password;
                    }
                }
            }
            return ret;
        }

        public void Initialize(User user, Guid userHomeFacilityId, bool isNewAccount)
        {
            UserAccount = user;
            _userHomeFacilityId = userHomeFacilityId;
            SecuritySettings = SecuritySettingsManagerBC.GetSecuritySettingsForSystem();
            // A caller's isNewAccount of true becomes false when the system is not in Secured
            // mode.
            IsNewAccount = isNewAccount && _securitySettings.SecurityMode == SecurityMode.Secured;
            // In unsecured employee mode, Mode is not touched here.
            if (!_securitySettings.EmployeeUnsecuredMode)
            {
                // An account with no user name yet is treated as new even when isNewAccount is
                // false.
                if (UserAccount.UserName == null || isNewAccount)
                {
                    Mode = Mode.AddNew;
                }
                else if (_securitySettings.EmployeeUseWindowsAuthenticationIndicator && !user.IsAssociatedWithDomain)
                {
                    // If neither branch matches, for example an existing account with Windows
                    // authentication off, Mode keeps whatever value it already had.
                    Mode = Mode.Edit;
                }
            }

            if (Mode == Mode.AddNew)
            {
                // A new account's password counts as changed now, because there is no stored
                // history to read.
                LastPasswordChangeTime = DateTime.Now;
            }
            else
            {
                // Looks up the creation date of the user's latest password by its Id; the lookup
                // returns a nullable date.
                var ret = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<DateTime?, PasswordBC>(PasswordBC.CustomFunction.GetLatestPasswordCreationDateByUserId, new object[] { UserAccount.Id });
                // With no password history the time becomes DateTime.MinValue.
                LastPasswordChangeTime = ret != null ? ret.GetValueOrDefault() : DateTime.MinValue;
            }

            // Both lock flags are recalculated on every Initialize; the inactivity check uses the
            // configured number of days from the settings loaded above.
            IsLogonFailLocked = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().IsLogonFailLocked(UserAccount);
            IsInactivityLocked = UserBC.IsInactivityLocked(UserAccount, _securitySettings.EmployeeLockAfterInactivityDays);

            // Both child view models receive the same user and home facility, so their edits apply
            // to the account shown here.
            _assignedPermissionViewModel.ResetModel(UserAccount, userHomeFacilityId);
            _assignedRolesViewModel.ResetModel(UserAccount, userHomeFacilityId);
        }

        internal void Reinitialize()
        {
            // Passes the current IsNewAccount, so once InnerSave has cleared it, only a missing
            // user name can still force add mode.
            Initialize(_userAccount, _userHomeFacilityId, IsNewAccount);
        }

        #endregion

        #region Internal Methods

        internal void SaveInnerUserControlChanges()
        {
            // Child edits are written into their models here; persisting them is left to the
            // caller.
            _assignedPermissionViewModel.SaveChangesToModel();
            _assignedRolesViewModel.SaveChangesToModel();
        }

        internal void InnerSave()
        {
            // Stores the hash of the password kept by Validate, keyed by UserId. Clearing
            // IsNewAccount afterwards means a Reinitialize no longer treats the account as new
            // because of the flag.
            TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC(typeof(PasswordBC).Name, PasswordBC.CustomFunction.ResetPassword, new object[] { UserAccount.UserId, LogonHelper.GenerateHashCode(_password) });
            IsNewAccount = false;
        }
        #endregion

        #region Private Methods

        private void ResetPassword()
        {
            // The dialog handles the reset entirely; this view model does not update
            // LastPasswordChangeTime afterwards.
            _shellService.ShowPasswordResetDialog(_userAccount);


        }

        private void Unlock()
        {
            // The two locks are cleared independently, so an account with both locks has both
            // removed by one command.
            UserManagerBC userHelper = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>();
            if (IsLogonFailLocked)
            {
                // A logon-failure lock is removed by clearing the recorded failed logons.
                userHelper.ClearFailedLogons(_userAccount);
                IsLogonFailLocked = false;
            }
            if (IsInactivityLocked)
            {
                // An inactivity lock is removed by moving the last login date to today.
                userHelper.UpdateLastLoginDateToToday(_userAccount);
                IsInactivityLocked = false;
            }
        }
        private void UserAccountActiveChanged()
        {
            // Runs after the active flag has already been toggled; only deactivating a user who
            // holds maintenance mode permission needs a check.
            if (!_userAccount.IsActive && _permissionService.DoesUserHaveMaintenanceModePermission(_userAccount))
            {
                List<User> otherUsers;
                // This user's Id is excluded, so the check finds other holders only. When there
                // are some, they are shown and the deactivation stands.
                if (_permissionService.DoesOtherUserHaveMaintenanceModePermission(new[] { _userAccount.Id }, out otherUsers))
                {

                    _permissionService.DisplayUsersHaveMaintenanceModePermission(otherUsers);
                }
                else
                {
                    // No other user would keep maintenance mode permission, so the user is warned
                    // and the account is switched back to active.
                    MessageBoxEx.ShowWarningMessage(Administration.Resources.Resource.Permission_MaintenanceMode_CanNotRemove);
                    _userAccount.IsActive = true;
                }
            }
        }

        #endregion
    }
}
