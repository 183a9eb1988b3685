/*
 * Maintains application groups: it lists the groups fetched through ApplicationGroupManagerBC,
 * edits one group at a time, and handles that group's Active Directory groups, its user accounts
 * and, through two child view models, its roles and permissions. Selecting a group loads its users
 * into a bound list and into a snapshot, and resets both child view models. The commands edit
 * these in memory and set HasChanges, which any DataChangedEvent also sets. DoSave flushes the
 * child view models, inserts or updates the group, then diffs the user list against the snapshot
 * to insert or delete group-user link records. DiscardChanges restores the group from the entity
 * cache, or drops it if it was never saved.
 */
namespace LormeNix.Admin.UI.Security
{
    using LormeNix.Admin.UI.Services;
    using LormeNix.Admin.UI.Shared;
    using LormeNix.Common.UI.ViewModel;
    using LormeNix.Common.UI.Events;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.LogonComponent;
    using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Infrastructure.SecurityFramework.BC;
    using LormeNix.Infrastructure.SecurityFramework.Entity;
    using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
    using LormeNix.Foundation.UI.Controls;
    using LormeNix.Foundation.UI.ViewModel;
    using LormeNix.Foundation.Utilities;
    using LormeNix.Foundation.Utilities.ActiveDirectory;
    using LormeNix.Foundation.Utilities.Collections;
    using LormeNix.Foundation.Validation;
    using Prism.Commands;
    using Prism.Events;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;
    using LormeNix.Infrastructure.LogonComponent.BusinessLogic;

    public sealed class GroupsOverviewViewModel : SavableBaseViewModel, IAdminLockable
    {
        #region Fields

        private readonly IAdminController _controller;
        /// <summary>
        /// Bound list of the edited group's users; the add and remove commands change only this
        /// list until DoSave runs.
        /// </summary>
        private readonly ObservableCollection<User> _users = new ObservableCollection<User>();
        /// <summary>
        /// Snapshot of the users linked to the edited group when it was selected, advanced by
        /// DoSave. Users in this list but not in _users become link deletions, and users in _users
        /// but not here become link inserts.
        /// </summary>
        private readonly List<User> _originalUsers = new List<User>();

        private readonly AdminLockingInfo _lockingInfo;
        #endregion

        private readonly IEventAggregator _eventAggregator;

        private readonly List<DisplayType> _displayTypes;
        /// <summary>
        /// Group list shown in the view; CreateNewGroup appends unsaved groups here, and
        /// DeleteGroup and DiscardChanges remove them.
        /// </summary>
        private readonly ObservableCollection<ApplicationGroup> _applicationGroups;

        private readonly PermissionService _permissionService;
        private readonly SystemConfigurationService _systemConfigurationService;

        private readonly DelegateCommand<ApplicationGroup> _selectedGroupChangedCommand;
        private readonly DelegateCommand _createNewGroupCommand;
        private readonly DelegateCommand _editGroupCommand;
        private readonly DelegateCommand _deleteGroupCommand;
        private readonly DelegateCommand _addADGroupCommand;
        private readonly DelegateCommand<IList> _removeADGroupCommand;
        private readonly DelegateCommand _addUserAccountCommand;
        private readonly DelegateCommand<IList> _removeUserAccountCommand;
        private readonly AssignedRolesViewModel _assignedRolesViewModel;
        private readonly AssignedPermissionViewModel _assignedPermissionViewModel;
        /// <summary>
        /// Bound selection. It can differ from _currentlyEditedGroup when SelectedGroupChanged
        /// returns early, and it stays null after construction even though the first group is
        /// loaded.
        /// </summary>
        private ApplicationGroup _selectedApplicationGroup;
        private ICollectionView _activeDirectoryGroupsView;

        /// <summary>
        /// The group whose AD groups, users, roles and permissions are shown and saved; DoSave,
        /// DiscardChanges and the commands all act on this instance.
        /// </summary>
        private ApplicationGroup _currentlyEditedGroup;

        #region Constructors

        public GroupsOverviewViewModel(
            IEventAggregator eventAggregator,
            IAdminController controller,
            PermissionService permissionService,
            AssignedRolesViewModel assignedRolesViewModel,
            SystemConfigurationService systemConfigurationService, AssignedPermissionViewModel assignedPermissionViewModel, SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _controller = controller;
            _eventAggregator = eventAggregator;
            _permissionService = permissionService;
            _assignedRolesViewModel = assignedRolesViewModel;
            _systemConfigurationService = systemConfigurationService;

            Mode = Mode.View;

            _selectedGroupChangedCommand = new DelegateCommand<ApplicationGroup>(SelectedGroupChanged);
            _createNewGroupCommand = new DelegateCommand(CreateNewGroup);
            _editGroupCommand = new DelegateCommand(EditGroup);
            _deleteGroupCommand = new DelegateCommand(DeleteGroup);
            _addADGroupCommand = new DelegateCommand(AddADGroup);
            _removeADGroupCommand = new DelegateCommand<IList>(RemoveADGroup);
            _addUserAccountCommand = new DelegateCommand(AddUserAccount);
            _removeUserAccountCommand = new DelegateCommand<IList>(RemoveUserAccount);

            _displayTypes = new List<DisplayType> { DisplayType.View, DisplayType.MaintainPermission, DisplayType.ViewPermission, DisplayType.ActivePermission };
            // The group list must be filled before the SelectedGroupChanged call below, which
            // loads its first entry.
            _applicationGroups = new ObservableCollection<ApplicationGroup>(ManagerBCMapper.Instance.GetManagerBC<ApplicationGroupManagerBC, ApplicationGroup>().CloneGroups());

            _assignedPermissionViewModel = assignedPermissionViewModel;

            // Any DataChangedEvent marks unsaved changes; its payload is ignored.
            _eventAggregator.GetEvent<DataChangedEvent>().Subscribe(OnDataChanged);

            // This must run after both child view models and the group list are assigned, because
            // it calls ResetUserControlModel. With no selection yet, the parameter decides the
            // group, or CurrentlyEditedGroup becomes null if the list is empty.
            SelectedGroupChanged(_applicationGroups.FirstOrDefault());

            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.SecurityLockingId);
        }

        #endregion

        #region Properties

        public AdminLockingInfo LockingInfo => _lockingInfo;

        public AssignedRolesViewModel AssignedRolesViewModel => _assignedRolesViewModel;

        public ApplicationGroup CurrentlyEditedGroup
        {
            get => _currentlyEditedGroup;

            private set
            {
                // Assigning the same instance again skips SetObject, so no change notification is
                // raised for it.
                if (_currentlyEditedGroup != value)
                {
                    SetObject(ref _currentlyEditedGroup, value, nameof(CurrentlyEditedGroup));
                }
            }
        }

        public IEnumerable<DisplayType> DisplayTypes => _displayTypes;
        public ObservableCollection<User> Users => _users;
        public ObservableCollection<ApplicationGroup> ApplicationGroups => _applicationGroups;
        public ICollectionView ActiveDirectoryGroupsView
        {
            get => _activeDirectoryGroupsView;
            private set => SetObject(ref _activeDirectoryGroupsView, value, nameof(ActiveDirectoryGroupsView));
        }

        public ICommand SelectedGroupChangedCommand => _selectedGroupChangedCommand;
        public ICommand CreateNewGroupCommand => _createNewGroupCommand;
        public ICommand EditGroupCommand => _editGroupCommand;
        public ICommand DeleteGroupCommand => _deleteGroupCommand;
        public ICommand AddADGroupCommand => _addADGroupCommand;
        public ICommand RemoveADGroupCommand => _removeADGroupCommand;
        public ICommand AddUserAccountCommand => _addUserAccountCommand;
        public ICommand RemoveUserAccountCommand => _removeUserAccountCommand;

        public ApplicationGroup SelectedApplicationGroup
        {
            get => _selectedApplicationGroup;
            set => Set(ref _selectedApplicationGroup, value, nameof(SelectedApplicationGroup));
        }

        public AssignedPermissionViewModel AssignedPermissionViewModel => _assignedPermissionViewModel;

        #endregion

        #region Public

        /// <summary>
        /// The controller refreshes the group list, then only the child view models are reset; the
        /// user list and the AD groups view are left as loaded.
        /// </summary>
        public void Refresh()
        {
            _controller.RefreshModels(_applicationGroups);
            ResetUserControlModel(_currentlyEditedGroup);
        }

        /// <summary>
        /// Requires a non-null _currentlyEditedGroup. A cache hit means the group was saved before,
        /// so its values are deep-copied back into the same instance, which keeps list and binding
        /// references valid. A miss means it came from CreateNewGroup, so it is only removed from
        /// the list.
        /// </summary>
        public override void DiscardChanges()
        {
            var cache = EntityCacheFactory.Instance.GetCache<ApplicationGroup>();

            var originalApplicationGroup = cache.GetValue(_currentlyEditedGroup.Id);
            if (originalApplicationGroup != null)
            {
                ManagerBCHelper.DeepCopy(originalApplicationGroup, _currentlyEditedGroup, cache);
            }
            else
            {
                _applicationGroups.Remove(_currentlyEditedGroup);
            }

            ResetUserControlModel(_currentlyEditedGroup);
        }

        /// <summary>
        /// The permission view model is reset before the roles view model; both receive the same
        /// model object.
        /// </summary>
        private void ResetUserControlModel(object model)
        {
            _assignedPermissionViewModel.ResetModel(model);
            _assignedRolesViewModel.ResetModel(model);
        }
        #endregion

        #region Private

        private void OnDataChanged(DataChangedEventArgs args) => HasChanges = true;

        /// <summary>
        /// The bound selection takes priority, and the command parameter is used only when nothing
        /// is selected. Re-selecting the group already being edited, matched by Id, returns early
        /// and keeps unsaved user edits. With pending changes outside AddNew mode, a true result
        /// from CancelChanges abandons the switch. In AddNew mode no prompt is shown, and the
        /// unsaved new group stays in the list.
        /// </summary>
        private void SelectedGroupChanged(ApplicationGroup applicationGroup)
        {
            var group = _selectedApplicationGroup ?? applicationGroup;
            if (group == null)
            {
                CurrentlyEditedGroup = null;
                return;
            }
            if (_currentlyEditedGroup != null && group.Id == _currentlyEditedGroup.Id)
            {
                return;
            }
            if (HasChanges && Mode != Mode.AddNew)
            {
                if (CancelChanges())
                {
                    return;
                }
            }

            CurrentlyEditedGroup = group;
            // The AD groups view is rebuilt for the new group's ADGroups collection, so the view
            // never shows the previous group's entries.
            ActiveDirectoryGroupsView = CollectionViewSource.GetDefaultView(_currentlyEditedGroup.ADGroups);

            _originalUsers.Clear();
            _users.Clear();

            // The snapshot and the bound list receive the same User instances, so DoSave's Except
            // calls see unchanged users as equal.
            _originalUsers.AddRange(GetUsers(_currentlyEditedGroup));
            foreach (User user in _originalUsers)
            {
                _users.Add(user);
            }

            ResetUserControlModel(_currentlyEditedGroup);

            Mode = Mode.View;
        }

        /// <summary>
        /// Scans every link record returned by GetIdsByParent and keeps those whose GroupId
        /// matches, so the cost grows with the total number of links. For example, with three links
        /// of which two carry this group's Id, two users are returned in link order.
        /// </summary>
        private List<User> GetUsers(ApplicationGroup group)
        {
            List<User> users = new List<User>();
            ApplicationGroupUsersManagerBC groupUsersManagerBC = ManagerBCMapper.Instance.GetManagerBC<ApplicationGroupUsersManagerBC, ApplicationGroupUsers>();

            Guid[] groupUsersIds = groupUsersManagerBC.GetIdsByParent();
            UserManagerBC userManagerBC = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>();

            foreach (Guid guid in groupUsersIds)
            {
                ApplicationGroupUsers applicationGroupUsers = groupUsersManagerBC.Get(guid);
                if (group.Id == applicationGroupUsers.GroupId)
                {
                    User user = userManagerBC.Get(applicationGroupUsers.UserId);
                    users.Add(user);
                }
            }

            return users;
        }

        /// <summary>
        /// Returns a valid result without doing anything when no group is being edited. Broken
        /// rules from each step are collected, and later steps still run after earlier failures.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            IEnumerable<BrokenRule> returnResult = null;
            ResultInfo result = ResultInfo.ValidResult;

            if (_currentlyEditedGroup == null)
            {
                return result;
            }

            // Child view models write their pending role and permission edits into the group
            // before it is persisted, so the insert or update below includes them.
            _assignedPermissionViewModel.SaveChangesToModel();
            _assignedRolesViewModel.SaveChangesToModel();

            ApplicationGroupManagerBC applicationGroupManagerBC = ManagerBCMapper.Instance.GetManagerBC<ApplicationGroupManagerBC, ApplicationGroup>();

            var applicationGroupCache = EntityCacheFactory.Instance.GetCache<ApplicationGroup>();
            // A group missing from the entity cache has never been stored, so it is inserted;
            // otherwise it is updated.
            if (applicationGroupCache.GetValue(_currentlyEditedGroup.Id) == null)
            {
                returnResult = applicationGroupManagerBC.Insert(_currentlyEditedGroup);
            }
            else
            {
                returnResult = applicationGroupManagerBC.Update(_currentlyEditedGroup);
            }
            if (returnResult?.Count() > 0)
            {
                brokenRules.AddRange(returnResult);
            }

            // Diff of the loaded snapshot against the current list, based on User equality. A user
            // removed and then re-added cancels out. The added users are taken as a list now; the
            // removed users are evaluated once their loop runs.
            IEnumerable<User> removedUsers = _originalUsers.Except(Users);
            IEnumerable<User> addedUsers = Users.Except(_originalUsers).ToList();

            ApplicationGroupUsersManagerBC applicationGroupUsersManagerBC = ManagerBCMapper.Instance.GetManagerBC<ApplicationGroupUsersManagerBC, ApplicationGroupUsers>();

            IReadOnlyCache<Guid, User> userCache = EntityCacheFactory.Instance.GetCache<User>();
            UserManagerBC userManagerBC = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>();
            foreach (User user in addedUsers)
            {
                // Users taken from the directory that have no record yet are created first. The
                // email is sent only when the insert reports no broken rules.
                if (userCache.GetValue(user.Id) == null)
                {
                    returnResult = userManagerBC.Insert(user);
                    if (returnResult != null && returnResult.Count() > 0)
                    {
                        brokenRules.AddRange(returnResult);
                    }
                    else
                    {
                        SendNotificationEmail(user);
                    }
                }

                // Each link gets a fresh Guid and refers to the user by UserId, while the cache
                // check above uses Id.
                ApplicationGroupUsers applicationGroupUser = new ApplicationGroupUsers(Guid.NewGuid(), _currentlyEditedGroup.Id, user.UserId);
                returnResult = applicationGroupUsersManagerBC.Insert(applicationGroupUser);
                if (returnResult != null && returnResult.Count() > 0)
                {
                    brokenRules.AddRange(returnResult);
                }
                else
                {
                    _originalUsers.Add(user);
                }
            }

            foreach (User removedUser in removedUsers)
            {
                // Link ids are fetched again for each removed user. Every link matching both the
                // group and the UserId is deleted, so duplicate links go as well. With two removed
                // users and ten links, this makes twenty Get calls.
                Guid[] appliattionGroupUseIds = applicationGroupUsersManagerBC.GetIdsByParent();
                foreach (Guid guid in appliattionGroupUseIds)
                {
                    ApplicationGroupUsers applicationGroupUsers = applicationGroupUsersManagerBC.Get(guid);
                    if (_currentlyEditedGroup.Id == applicationGroupUsers.GroupId && removedUser.UserId == applicationGroupUsers.UserId)
                    {
                        returnResult = applicationGroupUsersManagerBC.Delete(applicationGroupUsers);
                        if (returnResult != null && returnResult.Count() > 0)
                        {
                            brokenRules.AddRange(returnResult);
                        }
                    }
                }
            }



            // The snapshot advances fully only on a clean save. Links inserted successfully are
            // already in the snapshot, so a later save does not insert them again.
            if (!brokenRules.Any())
            {
                _originalUsers.Clear();
                _originalUsers.AddRange(Users);
            }

            // The result carries every broken rule gathered from the group save, user inserts,
            // link inserts and link deletions.
            return new ResultInfo(brokenRules);
        }

        /// <summary>
        /// Does nothing unless the system security settings enable notification on account
        /// creation. Otherwise the message text is built from the user's name and domain and sent
        /// from the configured sender to the configured notification addresses through the
        /// configured server.
        /// </summary>
        private void SendNotificationEmail(User addUser)
        {
            SecuritySettings securitySettings = SecuritySettingsManagerBC.GetSecuritySettingsForSystem();
            if (!securitySettings.SendNotificationWhenUserAccountIsCreatedFromActiveDirectory)
            {
                return;
            }

            string emailContent = SecuritySettingsManagerBC.GetUserAccountCreationEmailContent(addUser.UserName,
                addUser.DomainName);

            NotificationEmailHelper.SendNotificationEmail(true,
                securitySettings.SenderEmailAddress,
                securitySettings.SenderDisplayName,
                securitySettings.EmailAddressesForNotification,
                LormeNix.Infrastructure.Resources.Resource.Login_UserAccountCreatedSubject,
                emailContent,
                securitySettings.EmailServer);
        }

        /// <summary>
        /// Continues only when CancelChanges returns false, the same convention
        /// SelectedGroupChanged uses. An accepted new group is appended and selected, then marked
        /// as changed in AddNew mode. Since it is not yet in the entity cache, DoSave inserts it
        /// and DiscardChanges removes it.
        /// </summary>
        private void CreateNewGroup()
        {
            if (!CancelChanges())
            {
                if (_systemConfigurationService.ShowNewGroupDialog(_applicationGroups, out ApplicationGroup newGroup))
                {
                    _applicationGroups.Add(newGroup);
                    SelectedApplicationGroup = newGroup;
                    HasChanges = true;
                    Mode = Mode.AddNew;
                }
            }
        }

        /// <summary>
        /// The dialog edits a clone, so cancelling leaves the group untouched; on acceptance only
        /// Name, Description and Note are copied back. The |= keeps a pending change: if HasChanges
        /// is already true and the dialog returns the same values, it stays true.
        /// </summary>
        private void EditGroup()
        {
            if (_currentlyEditedGroup == null)
            {
                return;
            }

            ApplicationGroup tempGroup = (ApplicationGroup)_currentlyEditedGroup.Clone();
            if (_systemConfigurationService.ShowEditGroupDialog(tempGroup, _applicationGroups))
            {
                HasChanges |= _currentlyEditedGroup.Name != tempGroup.Name ||
                             _currentlyEditedGroup.Description != tempGroup.Description ||
                             _currentlyEditedGroup.Note != tempGroup.Note;

                _currentlyEditedGroup.Name = tempGroup.Name;
                _currentlyEditedGroup.Description = tempGroup.Description;
                _currentlyEditedGroup.Note = tempGroup.Note;
            }
        }

        /// <summary>
        /// Deletes through the manager at once, not through DoSave. Broken rules are shown joined
        /// by newlines and the group is kept. On success the group leaves the list and HasChanges
        /// is cleared, dropping any pending edits.
        /// </summary>
        private void DeleteGroup()
        {
            if (MessageBoxEx.ShowDeleteConfirmationMessage(LormeNix.Infrastructure.Resources.Resource.UserGroup_Remove) == MessageBoxEx.ResultValue.Yes)
            {
                ApplicationGroup group = _currentlyEditedGroup;

                ApplicationGroupManagerBC managerBC = ManagerBCMapper.Instance.GetManagerBC<ApplicationGroupManagerBC, ApplicationGroup>();
                IEnumerable<BrokenRule> deleteResult = managerBC.Delete(group);
                if (deleteResult != null && deleteResult.Any())
                {
                    MessageBoxEx.ShowErrorMessage(string.Join(Environment.NewLine, deleteResult));
                    return;
                }

                _applicationGroups.Remove(group);
                HasChanges = false;
            }
        }

        /// <summary>
        /// Without a current domain name, only an error message is shown. Each selected entry
        /// becomes an ActiveDirectoryGroup with a new Guid, the directory entry's Guid and the
        /// edited group's Id. The view is recreated afterwards so it reflects the added entries.
        /// </summary>
        private void AddADGroup()
        {
            if (!string.IsNullOrEmpty(ActiveDirectoryHelper.CurrentDomainName))
            {
                _systemConfigurationService.ShowADGroupSelectionDialog(out IEnumerable<ADEntry> selectedADGroups);

                foreach (ADEntry adEntry in selectedADGroups)
                {
                    ActiveDirectoryGroup adGroup = new ActiveDirectoryGroup(Guid.NewGuid(), adEntry.Guid,
                        _currentlyEditedGroup.Id, adEntry.Name, adEntry.Description);
                    ApplicationGroupBC.AddADGroup(_currentlyEditedGroup, adGroup);
                    HasChanges = true;
                }

                ActiveDirectoryGroupsView = CollectionViewSource.GetDefaultView(_currentlyEditedGroup.ADGroups);
            }
            else
            {
                MessageBoxEx.ShowErrorMessage(LormeNix.Administration.Resources.Resource.SecuritySettings_ActiveDirectoryFailedMsg);
            }
        }

        /// <summary>
        /// The selection is copied to an array before removal, so the loop does not run over a list
        /// the removals could change. An empty selection leaves HasChanges as it was.
        /// </summary>
        private void RemoveADGroup(IList selectedADGroups)
        {
            if (selectedADGroups.Count > 0)
            {
                Array.ForEach(selectedADGroups.Cast<ActiveDirectoryGroup>().ToArray(),
                    adg => ApplicationGroupBC.RemoveADGroup(_currentlyEditedGroup, adg));
                HasChanges = true;
            }
        }

        /// <summary>
        /// Existing users are added unless Users already contains them by User equality. For each
        /// directory entry, an existing domain user is looked up by login and NetBIOS domain. If
        /// none is found, a new User is built from the entry and deduplicated by Alias, because a
        /// fresh instance would not match by equality. DoSave's cache check then decides whether
        /// that user record is inserted.
        /// </summary>
        private void AddUserAccount()
        {
            if (_systemConfigurationService.ShowAddUserDialog(out IEnumerable<User> existedUsers,
                out IEnumerable<ADEntry> addedADUsers) == true)
            {
                foreach (User user in existedUsers)
                {
                    if (!Users.Contains(user))
                    {
                        Users.Add(user);
                        HasChanges = true;
                    }
                }

                UserManagerBC userManagerBC = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>();
                foreach (ADEntry adEntry in addedADUsers)
                {
                    string netBIOSDomainName = ActiveDirectoryHelper.GetCurrentNetBIOSDomainName();

                    User user = userManagerBC.GetDomainUser(adEntry.LoginName, netBIOSDomainName);
                    if (user == null)
                    {
                        user = new User
                        {
                            UserName = adEntry.LoginName,
                            DomainName = netBIOSDomainName,
                            IsAssociatedWithDomain = true
                        };
                        UserBC.FillInUserInfoFromAD(user, adEntry);

                        if (!Users.Any(x => x.Alias == user.Alias))
                        {
                            Users.Add(user);
                            HasChanges = true;
                        }
                    }
                    else if (!Users.Contains(user))
                    {
                        Users.Add(user);
                        HasChanges = true;
                    }
                }
            }
        }

        /// <summary>
        /// A null or empty selection returns without marking changes. Removing a user that is in
        /// the snapshot becomes a link deletion in DoSave, while removing one added since the last
        /// save just undoes that addition.
        /// </summary>
        private void RemoveUserAccount(IList selectedUsers)
        {
            if (selectedUsers == null || selectedUsers.Count == 0)
            {
                return;
            }

            Array.ForEach(selectedUsers.Cast<User>().ToArray(), u => Users.Remove(u));
            HasChanges = true;
        }

        #endregion
    }
}
