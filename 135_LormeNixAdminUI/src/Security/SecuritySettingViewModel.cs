/*
 * Edits a cloned copy of the cached security settings, covering notification addresses, SMTP
 * settings, sender details and a maintenance-mode schedule, and saves them. Each time
 * SecuritySettings is assigned, the setter rebuilds the address list and view and snapshots the
 * original security mode and SMTP settings. DoSave compares against those snapshots: it tests a
 * changed mail server, and when the mode moves between Classic and the Windows or
 * ActiveDirectoryGroup modes it runs mapping dialogs. The dialog results are stored in pending
 * fields that SaveSecuritySettings reads to pick a save path. PostSave clears those fields after
 * an error-free result, schedules or clears maintenance mode and takes new snapshots. If a dialog
 * is cancelled or the test email is declined, DoSave discards every edit instead of saving.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Security;
using System.Windows.Data;
using System.Windows.Input;
using Prism.Commands;
using LormeNix.Administration.BusinessManagers.ApplicationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Interfaces;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessLogic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.SecurityLogic;
using LormeNix.Management.Diagnostics;
using LormeNix.Administration.BusinessManagers.UserManagement;

namespace LormeNix.Admin.UI.Security
{
    /// <summary>
    /// Serves as its own security logic model and reports which fields are conditionally required
    /// based on the notification flags.
    /// </summary>
    public class SecuritySettingViewModel : SavableBaseViewModel, ISecurityLogicModel, ISecuritySettingsConditionallyRequiredFields, IAdminLockable
    {
        private readonly IAdminController _controller;

        /// <summary>
        /// Created with the security locking id and exposed through LockingInfo.
        /// </summary>
        private readonly AdminLockingInfo _lockingInfo;

        /// <summary>
        /// The working copy. It is only ever assigned a Clone of application or cached settings, so
        /// edits never touch the cached instance directly.
        /// </summary>
        private SecuritySettings _securitySettings;

        private ICollectionView _emailAddressesForNotification = null;

        /// <summary>
        /// The editable address list. It is written back into the settings only at the start of
        /// DoSave.
        /// </summary>
        private ICollection<string> _collectionOfEmailAddressesForNotification;
        /// <summary>
        /// Mode as it was at the last load or successful save. DoSave compares it with the current
        /// mode to choose the switch path.
        /// </summary>
        private SecurityMode _originalSecurityMode;
        private readonly ICommand _addEmailCommand;

        private readonly ICommand _removeEmailCommand;

        private readonly Services.PermissionService _permissionService;

        private readonly Services.SystemConfigurationService _systemConfigurationService;

        /// <summary>
        /// Users remapped by a mode-switch dialog. When not null, SaveSecuritySettings uses the
        /// user-aware save overloads.
        /// </summary>
        private IEnumerable<User> _modifiedUsersToSave;

        /// <summary>
        /// Passed to the save when no default password was chosen.
        /// </summary>
        private bool _changePasswordsToUserNames;

        private readonly bool _hasMaintenanceModePermission;

        private bool _isMaintenanceModeEnabled;

        /// <summary>
        /// Minutes from DateTime.Now to the scheduled start, applied in PostSave. With the default
        /// of 10 and a save at 14:00, the schedule is 14:10.
        /// </summary>
        private int _maintenanceModeStartMinutes = 10;

        private string _maintenanceModeScheduledText;

        private string _maintenanceModeNotificationMessage;

        private SMTPSettingsViewModel _smtpSettings = new SMTPSettingsViewModel();

        /// <summary>
        /// Snapshot taken in UpdateOriginalValues. CheckNewEmailServer compares it against the
        /// edited settings to detect a new mail server.
        /// </summary>
        private SMTPSettingsViewModel _originalSmtpSettings = new SMTPSettingsViewModel();

        /// <summary>
        /// Set only when the switcher dialog reports a default password. It takes precedence over
        /// the user-name option in SaveSecuritySettings.
        /// </summary>
        private SecureString _defaultPassword;

        public SecuritySettingViewModel(Services.PermissionService permissionService, IAdminController controller,
            Services.SystemConfigurationService systemConfigurationService, SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            this._controller = controller;
            this._addEmailCommand = new DelegateCommand<object>(OnAddEmail);
            this._removeEmailCommand = new DelegateCommand<object>(OnRemoveEmail);
            this._permissionService = permissionService;
            this._systemConfigurationService = systemConfigurationService;
            // Assigning through the property setter runs the full initialisation: it builds the
            // address collection and view, snapshots the originals and sets the maintenance-mode
            // state.
            this.SecuritySettings = ApplicationModel.SecuritySettings.Clone() as SecuritySettings;
            this._lockingInfo = new AdminLockingInfo(AdminLockingInfo.SecurityLockingId);
            // Granted only when the current user's system permission includes the Update flag.
            this._hasMaintenanceModePermission = SecurityLogicAPI.GetCurrentUserPrivilege(
                LormeNix.Infrastructure.SecurityFramework.Entity.InfrastructurePermission.SystemPermission).HasFlag(LormeNix.Infrastructure.Entity.Privilege.Update);
        }

        public AdminLockingInfo LockingInfo
        {
            get { return this._lockingInfo; }
        }

        public SecuritySettings SecuritySettings
        {
            get { return this._securitySettings; }
            private set
            {

                // Everything below runs only when SetObject returns true. The collection must be
                // rebuilt before UpdateOriginalValues, because that method reads its first entry
                // to set the test recipient.
                if (this.SetObject(ref this._securitySettings, value, nameof(this.SecuritySettings)))
                {
                    this.OnPropertyChanged("SecurityMode");
                    this.CollectionOfEmailAddressesForNotification = new ObservableCollection<string>(this._securitySettings.EmailAddressesForNotification);
                    this.UpdateOriginalValues();
                    this.EmailAddressesForNotification = CollectionViewSource.GetDefaultView(this.CollectionOfEmailAddressesForNotification);

                    // The flag mirrors whether a start time is stored. The text shows that stored
                    // time converted to local short time, and is empty otherwise.
                    IsMaintenanceModeEnabled = _securitySettings.TimeToEnterMaintenanceMode.HasValue;
                    MaintenanceModeScheduledText = IsMaintenanceModeEnabled
                                                       ? string.Format(Administration.Resources.Resource.SecuritySettings_MaintenanceModeScheduled,
                                                                       _securitySettings.TimeToEnterMaintenanceMode.Value.ToLocalTime().ToShortTimeString())
                                                       : string.Empty;
                }
            }
        }

        public SMTPSettingsViewModel SMTPSettings
        {
            get { return _smtpSettings; }
        }

        public string SenderDisplayName
        {
            get { return this._securitySettings.SenderDisplayName; }
            // Also pushed into the SMTP test sender, so a test email uses the name currently
            // typed.
            set
            {
                this._securitySettings.SenderDisplayName = value;
                this._smtpSettings.TestFromEmailDisplayName = value;
            }
        }

        public string SenderEmailAddress
        {
            get { return this._securitySettings.SenderEmailAddress; }
            // Also pushed into the SMTP test sender. This address is the fallback test recipient
            // when no notification address exists.
            set
            {
                this._securitySettings.SenderEmailAddress = value;
                this._smtpSettings.TestFromEmailAddress = value;
            }
        }

        protected ICollection<string> CollectionOfEmailAddressesForNotification
        {
            get { return _collectionOfEmailAddressesForNotification; }
            private set
            {
                SetObject(ref _collectionOfEmailAddressesForNotification, value, nameof(CollectionOfEmailAddressesForNotification));
            }
        }

        /// <summary>
        /// Default view over the collection. It is replaced whenever SecuritySettings is replaced.
        /// </summary>
        public ICollectionView EmailAddressesForNotification
        {
            get { return this._emailAddressesForNotification; }
            private set
            {
                this.SetObject(ref this._emailAddressesForNotification, value, nameof(this.EmailAddressesForNotification));
            }
        }

        public SecurityMode OriginalSecurityMode
        {
            get { return _originalSecurityMode; }
            private set
            {
                Set(ref _originalSecurityMode, value, nameof(OriginalSecurityMode));

                if (_originalSecurityMode != SecurityMode.ActiveDirectoryGroup)
                {
                    // anytime we change away from AD Group, always make the employee AD only option available
                    SecuritySettings.EmployeeAutomaticallyCreateUserAccountForADUser = true;
                }
            }
        }

        public bool HasMaintenanceModePermission
        {
            get { return _hasMaintenanceModePermission; }
        }

        public bool IsMaintenanceModeEnabled
        {
            get { return this._isMaintenanceModeEnabled; }
            set
            {
                // Only a real toggle has side effects. Usage is logged only when enabling.
                if (this._isMaintenanceModeEnabled != value)
                {
                    this._isMaintenanceModeEnabled = value;
                    if (this._isMaintenanceModeEnabled)
                    {
                        Log.LogUsage("Maintenance mode enabled", "System Admin");
                    }
                    // While no start time is stored, either toggle resets the notification text to
                    // the default message, overwriting any edits.
                    if (!this.SecuritySettings.TimeToEnterMaintenanceMode.HasValue)
                    {
                        this.MaintenanceModeNotificationMessage = Administration.Resources.Resource.SecuritySettings_MaintenanceModeDefaultMessage;
                    }

                    this.OnPropertyChanged(nameof(this.IsMaintenanceModeEnabled));
                }
            }
        }

        public string MaintenanceModeScheduledText
        {
            get { return _maintenanceModeScheduledText; }
            set { Set(ref _maintenanceModeScheduledText, value, "MaintenanceModeScheduledText"); }
        }

        public int MaintenanceModeStartMinutes
        {
            get { return this._maintenanceModeStartMinutes; }
            set { this.Set(ref this._maintenanceModeStartMinutes, value, nameof(this.MaintenanceModeStartMinutes)); }
        }

        public string MaintenanceModeNotificationMessage
        {
            get { return this._maintenanceModeNotificationMessage; }
            set { this.Set(ref this._maintenanceModeNotificationMessage, value, nameof(this.MaintenanceModeNotificationMessage)); }
        }

        public ICommand AddEmailCommand
        {
            get { return this._addEmailCommand; }
        }

        public ICommand RemoveEmailCommand
        {
            get { return this._removeEmailCommand; }
        }

        #region Auth Switcher

        private void OnAddEmail(object parameter)
        {
            // The dialog works directly on the live collection. Changes are flagged and the
            // recipient recomputed only when it returns true.
            if (this._permissionService.ShowAddEmailDialog(this.CollectionOfEmailAddressesForNotification))
            {
                this.HasChanges = true;
                UpdateSmtpTestRecipient();
            }
        }

        private void OnRemoveEmail(object parameter)
        {
            // A parameter that is not a string is ignored. Removing an address not in the list
            // still sets HasChanges.
            var str = parameter as String;
            if(str == null)
                return;
            this.CollectionOfEmailAddressesForNotification.Remove(str);
            this.HasChanges = true;
            UpdateSmtpTestRecipient();
        }

        private void UpdateSmtpTestRecipient()
        {
            // First notification address, or the sender address when the list is empty. Example:
            // an empty list with sender S makes S the test recipient.
            _smtpSettings.TestToEmailAddress = _collectionOfEmailAddressesForNotification.FirstOrDefault() ?? _securitySettings.SenderEmailAddress;
        }

        /// <summary>
        /// Saves settings together with remapped users, using the flag that decides whether
        /// passwords become user names. A null SecuritySettings yields ValidResult without saving.
        /// </summary>
        private ResultInfo AuthenticationSystemChangedSave(IEnumerable<User> modifiedUsers, Boolean isPasswordUserName)
        {
            ResultInfo saveResult = ResultInfo.ValidResult;
            var securitySettings = this.SecuritySettings;
            if (securitySettings != null)
            {
                Services.SecuritySettingsService securitySettingsService = new Services.SecuritySettingsService();
                saveResult = securitySettingsService.AuthenticationSystemChangedSave(securitySettings, modifiedUsers, isPasswordUserName);
            }

            return saveResult;
        }

        /// <summary>
        /// Same as the overload above, but gives the remapped users the chosen default password.
        /// </summary>
        private ResultInfo AuthenticationSystemChangedSave(IEnumerable<User> modifiedUsers, SecureString password)
        {
            ResultInfo saveResult = ResultInfo.ValidResult;
            var securitySettings = this.SecuritySettings;
            if (securitySettings != null)
            {
                Services.SecuritySettingsService securitySettingsService = new Services.SecuritySettingsService();
                saveResult = securitySettingsService.AuthenticationSystemChangedSave(securitySettings, modifiedUsers, password);
            }

            return saveResult;
        }

        /// <summary>
        /// Plain save with no user changes. It diffs the working copy against the cached entry with
        /// the same Id, sorts the changes and saves them in one transaction.
        /// </summary>
        private ResultInfo AuthenticationSystemChangedSave()
        {
            var config = this.GetModel() as SecuritySettings;

            var cache = EntityCacheFactory.Instance.GetCache<SecuritySettings>();

            var updatedItems = ManagerBCHelper.SortChangesForSave(ManagerBCHelper.GetChanges(cache.GetValue(config.Id), config, cache));

            var brokenRules = TransactionManager.DefaultInstance.Save(updatedItems);
            // The cache is updated only when there are no broken rules (null or empty). Either way
            // the rules become the result.
            if (brokenRules == null || brokenRules.Count == 0)
            {
                ManagerBCHelper.UpdateCache(updatedItems, cache);
            }

            return new ResultInfo(brokenRules);
        }

        /// <summary>
        /// Pending users with a default password use the password overload. Pending users without
        /// one use the user-name flag. No pending users means a settings-only save.
        /// </summary>
        private ResultInfo SaveSecuritySettings()
        {
            if (this._modifiedUsersToSave != null)
            {
                if (this._defaultPassword != null)
                {
                    return AuthenticationSystemChangedSave(this._modifiedUsersToSave, _defaultPassword);
                }

                return AuthenticationSystemChangedSave(this._modifiedUsersToSave, _changePasswordsToUserNames);
            }
            else
            {
                return AuthenticationSystemChangedSave();
            }
        }

        #endregion

        protected override void PostSave(ResultInfo info)
        {
            base.PostSave(info);

            // After errors, the pending users and password are kept so a retry reuses them.
            if (!info.HasError)
            {
                this._modifiedUsersToSave = null;
                this._defaultPassword = null;
                this._changePasswordsToUserNames = false;

                // The schedule counts as changed when the checkbox disagrees with the stored start
                // time. For example, a ticked box with no stored time schedules a start, and an
                // unticked box with a stored time clears it.
                var scheduleChanged = _isMaintenanceModeEnabled != SecuritySettings.TimeToEnterMaintenanceMode.HasValue;

                if(scheduleChanged)
                {
                    if (_isMaintenanceModeEnabled)
                    {
                        var localTime = DateTime.Now.AddMinutes(_maintenanceModeStartMinutes);
                        string notificationMessage;
                        try
                        {
                            // The message may contain a {0} placeholder, which receives the start
                            // time. Text that is not a valid format string is sent as typed.
                            notificationMessage = string.Format(MaintenanceModeNotificationMessage, localTime.ToShortTimeString());
                        }
                        catch (FormatException)
                        {
                            notificationMessage = MaintenanceModeNotificationMessage;
                        }
                        LogonAPI.Instance.ScheduleMaintenanceMode(localTime, notificationMessage);
                    }
                    else
                    {
                        LogonAPI.Instance.ClearMaintenanceMode();
                        MaintenanceModeScheduledText = string.Empty;
                    }
                    // Reloads and re-clones the settings. The setter then re-derives the flag and
                    // the scheduled text from the stored start time.
                    RefreshAndClone();
                }
                // Snapshots are retaken so the next DoSave compares against what was just saved.
                UpdateOriginalValues();
            }
        }

        public override void DiscardChanges()
        {
            // Reverts to a fresh clone of the cached settings. If the cache has no entry, the
            // edits and HasChanges stay as they are.
            var cached = EntityCacheFactory.Instance.GetCache<SecuritySettings>().GetValue(this._securitySettings.Id);

            if (cached != null)
            {
                this.SecuritySettings = cached.Clone() as SecuritySettings;
                this.HasChanges = false;
            }
        }

        protected override object GetModel()
        {
            return this.SecuritySettings;
        }

        public void Refresh()
        {
            // Asks the controller to reload the working copy's entity. RefreshAndClone then reads
            // the result from the cache.
            this._controller.RefreshModels(new BaseEntity[] { this.GetModel() as BaseEntity});
        }

        private void UpdateOriginalValues()
        {
            // The property setter also forces the employee automatic-creation option to true
            // whenever the mode is not ActiveDirectoryGroup.
            OriginalSecurityMode = _securitySettings.SecurityMode;

            _smtpSettings.CopyFrom(_securitySettings.GetSMTPSettings());
            _smtpSettings.TestFromEmailDisplayName = _securitySettings.SenderDisplayName;
            _smtpSettings.TestFromEmailAddress = _securitySettings.SenderEmailAddress;
            UpdateSmtpTestRecipient();
            // Copied last so the snapshot includes the test sender and recipient fields filled in
            // just above.
            _originalSmtpSettings.CopyFrom(_smtpSettings);
        }

        protected override ResultInfo DoSave()
        {
            // SMTP validation comes first. Validation errors return at once, leaving the settings
            // untouched.
            var result = new ResultInfo(_smtpSettings.Validate());
            if (!result.HasError)
            {
                var changesWereMade = false;

                // Addresses and SMTP values are copied into the model before any save path reads
                // it.
                _securitySettings.EmailAddressesForNotification = CollectionOfEmailAddressesForNotification.ToArray();
                _securitySettings.SetSMTPSettings(_smtpSettings);

                // False means the test email failed and was not accepted, so nothing is saved and
                // the edits are discarded below.
                if (CheckNewEmailServer())
                {
                    bool? showSave = null;

                    var currentSecuritySetting = SecuritySettings;

                    //Original Security setting is AD/AD+PW, and new security setting is PW
                    if ((this.OriginalSecurityMode == SecurityMode.Windows ||
                        this.OriginalSecurityMode == SecurityMode.ActiveDirectoryGroup)
                        && currentSecuritySetting.SecurityMode == SecurityMode.Classic)
                    {
                        bool displayUserMap;
                        bool isPasswordUserName;
                        bool isDefaultPassword;
                        SecureString password;
                        //Show the setting dialogue and ask the user to choose the appropriate setting
                        var showAuthenticationSwitcher = this._systemConfigurationService.ShowAuthenticationSwitcherDialog(out displayUserMap, out isPasswordUserName, out isDefaultPassword, out password);

                        // Both a null and a false dialog result count as cancel. That leaves
                        // changesWereMade false, which discards all edits.
                        if (showAuthenticationSwitcher.HasValue && showAuthenticationSwitcher.Value)
                        {
                            User[] updatedUsers;
                            //Show the security user mapping dialog that allow a user map the Users to the users.
                            var allUserEmployee = UserEmployeeManagerBC.GetAllUserEmployeesByUserId();

                            showSave = this._systemConfigurationService.ShowSecurityMappingDialog(displayUserMap,
                                                                                                  SecurityMode.Classic, allUserEmployee, out updatedUsers);

                            if (showSave.HasValue && showSave.Value)
                            {
                                this._modifiedUsersToSave = updatedUsers;
                                this._changePasswordsToUserNames = isPasswordUserName;

                                // Without a default password, SaveSecuritySettings falls back to
                                // the user-name choice.
                                if (isDefaultPassword)
                                    this._defaultPassword = password;
                                
                                //Add MaintenanceMode permission
                                var currentUser = _modifiedUsersToSave.FirstOrDefault(u => u.Id == LogonAPI.Instance.CurrentlyLoggedInUserId);

                                AddUserMaintenanceModePermission(currentUser);
                                changesWereMade = true;
                            }
                        }
                    }

                    //Original Security setting is PW, and new security setting is AD/AD+PW
                    else if (OriginalSecurityMode == SecurityMode.Classic
                        && (currentSecuritySetting.SecurityMode == SecurityMode.Windows ||
                            currentSecuritySetting.SecurityMode == SecurityMode.ActiveDirectoryGroup))
                    {
                        // Show the security user mapping dialog that allow Users to Users mapping.
                        var displayAdUserMap = false;

                        User[] modifiedUsers;
                        var allUserEmployee = UserEmployeeManagerBC.GetAllUserEmployeesByUserId();

                        showSave = this._systemConfigurationService.ShowSecurityMappingDialog(displayAdUserMap, SecurityMode.ActiveDirectoryGroup, allUserEmployee, out modifiedUsers);
                        if (showSave.HasValue && showSave.Value)
                        {
                            this._modifiedUsersToSave = modifiedUsers;
                            changesWereMade = true;
                        }
                    }
                    else if (OriginalSecurityMode == SecurityMode.Windows
                        && currentSecuritySetting.SecurityMode == SecurityMode.ActiveDirectoryGroup)
                    {
                        // A clone of the logged-in user, so the added permission changes only this
                        // copy.
                        var currentUser = ManagerBCMapper.Instance
                            .GetManagerBC<LormeNix.Infrastructure.LogonComponent.BusinessManagers.UserManagerBC, User>()
                            .Get(LogonAPI.Instance.CurrentlyLoggedInUserId, null, false).Clone() as User;
                        // The user is queued for saving only if a permission was actually added.
                        // Otherwise the save takes the settings-only path.
                        if(AddUserMaintenanceModePermission(currentUser))
                            this._modifiedUsersToSave = new[] { currentUser };
                        changesWereMade = true;
                    }
                    else
                    {
                        // Any other combination, including an unchanged mode, saves directly.
                        changesWereMade = true;
                    }
                }
                if (changesWereMade)
                {
                    result = SaveSecuritySettings();
                    // refresh the current logged in user privileges
                    LogonAPI.Instance.RefreshCurrentUserPrivileges();
                }
                else
                {
                    DiscardChanges();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true only for a non-null user with no entry for the system permission. That user
        /// receives a new entry carrying all of the permission's valid privileges, appended to the
        /// existing list through UserBC.ReplaceAssignedPermissions.
        /// </summary>
        private bool AddUserMaintenanceModePermission(User currentUser)
        {
            var permissionAdded = false;
            if (currentUser != null)
            {
                var userPermissionPrivileges = currentUser.UserPermissionPrivileges;
                if (!userPermissionPrivileges.Any(upp => upp.PermissionEntityId == InfrastructureSecurityRegistrar.SystemPermissionId))
                {
                    var systemPermission = ManagerBCMapper.Instance
                        .GetManagerBC<PermissionManagerBC, PermissionEntity>()
                        .Get(InfrastructureSecurityRegistrar.SystemPermissionId, null, false);
                    var permission = new UserPermissionPrivilege(currentUser.Id, systemPermission)
                    {
                        Privilege = systemPermission.ValidPrivileges
                    };

                    var permissions = new List<UserPermissionPrivilege>(userPermissionPrivileges) { permission };

                    UserBC.ReplaceAssignedPermissions(currentUser, permissions);
                    permissionAdded = true;
                }
            }

            return permissionAdded;
        }

        private bool CheckNewEmailServer()
        {
            // Proceeds without testing when the SMTP settings match the snapshot, or when the
            // server, sender name, sender address or recipient is blank. Only a complete, changed
            // configuration gets a test email.
            if (_smtpSettings.Equals(_originalSmtpSettings) 
                || string.IsNullOrWhiteSpace(_smtpSettings.ServerAddress)
                || string.IsNullOrWhiteSpace(_smtpSettings.TestFromEmailDisplayName)
                || string.IsNullOrWhiteSpace(_smtpSettings.TestFromEmailAddress)
                || string.IsNullOrWhiteSpace(_smtpSettings.TestToEmailAddress))
                return true;

            // The result of the test send, with failures passed to EmailFailureHandler.
            return _smtpSettings.TrySendingEmail(false, this.EmailFailureHandler);
        }

        private bool EmailFailureHandler(Exception ex)
        {
            // Shows the exception message and returns true only when the user answers Yes.
            return MessageBoxEx.ShowErrorMessage(string.Format(Administration.Resources.Resource.SecuritySettings_EmailSendErroneous, ex.Message)) == MessageBoxEx.ResultValue.Yes;
        }

        private void RefreshAndClone()
        {
            Refresh();
            var securityResource = EntityCacheFactory.Instance.GetCache<SecuritySettings>().GetValue(_securitySettings.Id);

            // When the cache has no entry after the refresh, the current working copy is kept.
            if (securityResource != null)
            {
                SecuritySettings = securityResource.Clone() as SecuritySettings;
            }
        }

        #region ISecurityLogicModel Members

        public object GetSecurityModel(object dataModel)
        {
            // Returns the given model unchanged.
            return dataModel;
        }

        #endregion

        #region ISecuritySettingsConditionallyRequiredFields Members

        public bool IsSecuritySettingsFieldRequired
        {
            get
            {
                // Required when either notification flag is set, whether for accounts created from
                // Active Directory or for locked accounts.
                return SecuritySettings.SendNotificationWhenUserAccountIsCreatedFromActiveDirectory || SecuritySettings.SendNotificationWhenUserAccountIsLocked;
            }
        }

        #endregion
    }
}
