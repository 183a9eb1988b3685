/*
 * A view model for copying chosen categories of user settings from one source user to a set of
 * target users. The constructor loads every user detail across all facilities and makes the
 * logged-in user the default source. It also fills the available targets with users who are not
 * logged on and are not the source. Add and remove commands move UserDetail items between
 * AvailableUsers and AssignedUsers, and five checkbox properties toggle flags in
 * _selectionCategories. Saving calls CopyUserSettings with the flags, the source id and the target
 * ids, while discarding moves every assigned user back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.BusinessLogic.WorkAssignments;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using Prism.Commands;

namespace LormeNix.Admin.UI.Security
{
    public class UserSettingsViewModel : SavableBaseViewModel, IAdminLockable
    {
        private readonly UserManagementService _userManagementService;
        private readonly AdminLockingInfo _lockingInfo;
        /// <summary>
        /// Every user, sorted by last name and then first name, for choosing the source.
        /// </summary>
        private readonly ObservableCollection<UserDetail> _sourceUserDetailsCollection;
        /// <summary>
        /// Target candidates not yet assigned. Users who are logged on are excluded, and so is the
        /// current source.
        /// </summary>
        private readonly ObservableCollection<UserDetail> _availableUsers;
        private readonly ObservableCollection<UserDetail> _assignedUsers;
        /// <summary>
        /// The unsorted list loaded once in the constructor. It is reread whenever the source
        /// changes, to rebuild the available users.
        /// </summary>
        private readonly List<UserDetail> _userDetails;
        private UserDetail _selectedAvailableUser = new UserDetail();
        private UserDetail _selectedSourceUserDetail;
        private readonly IList<UserDetail> _selectedItems = new List<UserDetail>();
        private readonly User _loggedUser;
        // Commands
        private readonly DelegateCommand<IList> _addAssignedUserCommand;
        private readonly DelegateCommand _addAllAsAssignedUserCommand;
        private readonly DelegateCommand<IList> _removeAssignedUserCommand;
        private readonly DelegateCommand _removeAllAssignedUsersCommand;
        private readonly DelegateCommand _applyUserSettingsCommand;

        public UserSettingsViewModel(SavableViewModelDependencies dependencies, UserManagementService userManagementService)
            : base(dependencies)
        {
            _userManagementService = userManagementService;

            // Runs a UserDetailBC custom function with an empty argument array to get details for
            // all users in all facilities.
            _userDetails = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<UserDetail>, UserDetailBC>(UserDetailBC.CustomFunction.GetUserDetailListForAllUsersInAllFacilities, new object[0]);
            _sourceUserDetailsCollection = new ObservableCollection<UserDetail>(_userDetails.OrderBy(p => p.LastName).ThenBy(p => p.FirstName));
            
            var loggedUser = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>();
            _loggedUser = loggedUser.Get(LogonAPI.Instance.CurrentlyLoggedInUserId);
            // The source defaults to the logged-in user's entry in the sorted list.
            _selectedSourceUserDetail = _sourceUserDetailsCollection.Where(p => p.UserId == _loggedUser.UserId).FirstOrDefault();
            _availableUsers = new ObservableCollection<UserDetail>(_sourceUserDetailsCollection.Where(p => !LogonAPI.Instance.IsUserLoggedOn(p.UserId) && p.UserId != _selectedSourceUserDetail.UserId).OrderBy(p => p.LastName).ThenBy(p => p.FirstName));
            // The assigned list must exist before the checkbox setters below, because each of them
            // reads AssignedUsers.Any().
            _assignedUsers = new ObservableCollection<UserDetail>();

            // Commands
            _addAssignedUserCommand = new DelegateCommand<IList>(AddAssignedUser, IsUserOrRowsNotNull);
            _addAllAsAssignedUserCommand = new DelegateCommand(AddAllAsAssignedUser, IsUserNotNull);
            _removeAssignedUserCommand = new DelegateCommand<IList>(RemoveAssignedUser, IsUserOrRowsNotNull);
            _removeAllAssignedUsersCommand = new DelegateCommand(RemoveAllAssignedUsers, IsUserNotNull);
            // Apply has no predicate, so it can always execute. ApplyUserSettings itself returns
            // early when there is nothing to copy.
            _applyUserSettingsCommand = new DelegateCommand(ApplyUserSettings);

            // The setters flip their flag and ignore the value passed. From the zero-initialized
            // field, these five assignments turn every category on. Each assignment also sets
            // HasChanges to false, since no users are assigned yet.
            DefaultMaterialFieldsChecked = true;
            DataGridSettingsChecked = true;
            DashboardGadgetsChecked = true;
            ReportPublicTaskGalleriesChecked = true;
            UserShortcutsChecked = true;
            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.UserSettingsLockingId);
        }

		/// <summary>
		/// Stores true only when at least one user is assigned and at least one category is
		/// selected. For example, setting true with no assigned users stores false. Setting the
		/// current value again does nothing.
		/// </summary>
		public override bool HasChanges
		{
			get => base.HasChanges;
			set
			{
				if (HasChanges != value)
				{
					base.HasChanges = value && AssignedUsers.Any() && _selectionCategories > UserSettingOptions.None;
                }
			}
		}
		
        /// <summary>
        /// Changing the source rebuilds the available targets for the new user, drops all assigned
        /// targets and re-evaluates every command. The notification is raised even when the same
        /// user is set again.
        /// </summary>
        public UserDetail SelectedSourceUserDetail
        {
            get => _selectedSourceUserDetail;
            set
            {
                if (value != _selectedSourceUserDetail)
                {
                    _selectedSourceUserDetail = value;
                    OnPropertyChanged("SelectedSourceUserDetail");

                    _availableUsers.Clear();
                    // The list is rebuilt from every user, so targets dropped from AssignedUsers
                    // come back here without being moved one by one.
                    foreach (var user in _userDetails.Where(p => !LogonAPI.Instance.IsUserLoggedOn(p.UserId) && p.UserId != _selectedSourceUserDetail.UserId).OrderBy(p => p.LastName).ThenBy(p => p.FirstName))
                        _availableUsers.Add(user);
                        
                    AssignedUsers.Clear();
                    // The predicates read _selectedSourceUserDetail, so each command's enabled
                    // state must be re-evaluated after the source changes.
                    _addAssignedUserCommand.RaiseCanExecuteChanged();
                    _addAllAsAssignedUserCommand.RaiseCanExecuteChanged();
                    _removeAssignedUserCommand.RaiseCanExecuteChanged();
                    _removeAllAssignedUsersCommand.RaiseCanExecuteChanged();
                }
                OnPropertyChanged("SelectedSourceUserDetail");
            }
        }
        
        public AdminLockingInfo LockingInfo => _lockingInfo;

        public ObservableCollection<UserDetail> SourceUserDetailsCollection => _sourceUserDetailsCollection;

        public ObservableCollection<UserDetail> AvailableUsers => _availableUsers;

        public ObservableCollection<UserDetail> AssignedUsers => _assignedUsers;

        public UserDetail SelectedAvailableUser => _selectedAvailableUser;

        public UserSettingOptions SelectionCategories => _selectionCategories;

        /// <summary>
        /// A flag set of the categories to copy. The checkbox properties read and change its
        /// individual bits.
        /// </summary>
        private UserSettingOptions _selectionCategories;

        /// <summary>
        /// The assigned value is ignored. For example, setting false while the flag is off turns it
        /// on, so a binding must only write when the checkbox actually changes.
        /// </summary>
        public bool DataGridSettingsChecked
        {
            get => _selectionCategories.HasFlag(UserSettingOptions.DataGridSettings);
            set
            {
                if (_selectionCategories.HasFlag(UserSettingOptions.DataGridSettings))
                    _selectionCategories &= ~UserSettingOptions.DataGridSettings;
                else
                    _selectionCategories |= UserSettingOptions.DataGridSettings;
                // Like the other category setters, this one recomputes HasChanges.
                HasChanges = AssignedUsers.Any() && _selectionCategories > UserSettingOptions.None;
                OnPropertyChanged("DataGridSettingsChecked");
            }
        }
        public bool DashboardGadgetsChecked
        {
            get => _selectionCategories.HasFlag(UserSettingOptions.DashboardGadgets);
            set
            {
                if (_selectionCategories.HasFlag(UserSettingOptions.DashboardGadgets))
                    _selectionCategories &= ~UserSettingOptions.DashboardGadgets;
                else
                    _selectionCategories |= UserSettingOptions.DashboardGadgets;
                HasChanges = AssignedUsers.Any() && _selectionCategories > UserSettingOptions.None;
                OnPropertyChanged("DashboardGadgetsChecked");
            }
        }
        public bool UserShortcutsChecked
        {
            get => _selectionCategories.HasFlag(UserSettingOptions.UserShortcuts);
            set
            {
                if (_selectionCategories.HasFlag(UserSettingOptions.UserShortcuts))
                    _selectionCategories &= ~UserSettingOptions.UserShortcuts;
                else
                    _selectionCategories |= UserSettingOptions.UserShortcuts;
                HasChanges = AssignedUsers.Any() && _selectionCategories > UserSettingOptions.None;
                OnPropertyChanged("UserShortcutsChecked");
            }
        }
        public bool DefaultMaterialFieldsChecked
        {
            get => _selectionCategories.HasFlag(UserSettingOptions.DefaultMaterialFields);
            set
            {
                if (_selectionCategories.HasFlag(UserSettingOptions.DefaultMaterialFields))
                    _selectionCategories &= ~UserSettingOptions.DefaultMaterialFields;
                else
                    _selectionCategories |= UserSettingOptions.DefaultMaterialFields;
                HasChanges = AssignedUsers.Any() && _selectionCategories > UserSettingOptions.None;
                OnPropertyChanged("DefaultMaterialFieldsChecked");
            }
        }
        public bool ReportPublicTaskGalleriesChecked
        {
            get => _selectionCategories.HasFlag(UserSettingOptions.ReportPublicTaskGalleries);
            set
            {
                if (_selectionCategories.HasFlag(UserSettingOptions.ReportPublicTaskGalleries))
                    _selectionCategories &= ~UserSettingOptions.ReportPublicTaskGalleries;
                else
                    _selectionCategories |= UserSettingOptions.ReportPublicTaskGalleries;
                HasChanges = AssignedUsers.Any() && _selectionCategories > UserSettingOptions.None;
                OnPropertyChanged("ReportPublicTaskGalleriesChecked");
            }
        }

        public ICommand AddAssignedUserCommand => _addAssignedUserCommand;

        public ICommand RemoveAssignedUserCommand => _removeAssignedUserCommand;

        public ICommand RemoveAllAssignedUsersCommand => _removeAllAssignedUsersCommand;

        public ICommand AddAllAsAssignedUserCommand => _addAllAsAssignedUserCommand;
        
        public ICommand ApplyUserSettingsCommand => _applyUserSettingsCommand;

        public IList<UserDetail> SelectedItems => _selectedItems;

        public void Refresh()
        {
        }

		/// <summary>
		/// Moves the given users into AssignedUsers, then removes every assigned user from
		/// AvailableUsers.
		/// </summary>
		private void AddAssignedUser(IList selectedItems)
		{
			if (selectedItems != null)
			{
				foreach (var item in selectedItems)
				{
					AssignedUsers.Add((UserDetail) item);
				}
				// Removal runs in a second loop over AssignedUsers. AddAllAsAssignedUser passes
				// AvailableUsers itself, and changing it while it is being enumerated would throw.
				foreach (var assignedUser in AssignedUsers)
				{
					AvailableUsers.Remove(assignedUser);
				}

				HasChanges = AssignedUsers.Any() && _selectionCategories > UserSettingOptions.None;
			}
		}

		private void AddAllAsAssignedUser()
		{
			// Passes the live AvailableUsers collection, which AddAssignedUser empties in its
			// second loop.
			AddAssignedUser(AvailableUsers);
		}

        /// <summary>
        /// The mirror of AddAssignedUser. It first adds the given users back to AvailableUsers,
        /// then removes every available user from AssignedUsers.
        /// </summary>
        private void RemoveAssignedUser(IList selectedItems)
        {
	        if(selectedItems != null)
	        {
		        foreach(var item in selectedItems)
		        {
			        AvailableUsers.Add((UserDetail) item);
		        }
		        // This separate loop lets RemoveAllAssignedUsers pass AssignedUsers itself without
		        // changing the collection that the first loop enumerates.
		        foreach(var availableUser in AvailableUsers)
		        {
			        AssignedUsers.Remove(availableUser);
		        }

				HasChanges = AssignedUsers.Any() && _selectionCategories > UserSettingOptions.None;
			}
		}

		private void RemoveAllAssignedUsers()
		{
			RemoveAssignedUser(AssignedUsers);
		}

        /// <summary>
        /// Passes an empty list, but not a null one. Enabling then depends only on a source user
        /// being selected.
        /// </summary>
        private bool IsUserOrRowsNotNull(IEnumerable selectedUserRows)
        {
            if (selectedUserRows == null)
                return false;
            return _selectedSourceUserDetail != null;
        }
        
        private bool IsUserNotNull() => _selectedSourceUserDetail != null;

        /// <summary>
        /// Sends the selected categories, the source user id and the ids of all assigned users to
        /// UserManagementService.CopyUserSettings.
        /// </summary>
        private void ApplyUserSettings()
        {
            var userIds = new List<Guid>();
            // Does nothing when there are no targets or no categories, the same conditions under
            // which HasChanges stays false.
            if (!AssignedUsers.Any() || _selectionCategories == UserSettingOptions.None)
                return;
            foreach (var userDetail in AssignedUsers)
                userIds.Add(userDetail.UserId);
            _userManagementService.CopyUserSettings(_selectionCategories, _selectedSourceUserDetail.UserId, userIds);
        }

        protected override Foundation.Validation.ResultInfo DoSave()
        {
            // The copy runs before the base save. Its early return is not reported, so the result
            // comes only from base.DoSave.
            ApplyUserSettings();

            return base.DoSave();
        }

        public override void DiscardChanges()
        {
            // Only the user lists are reset. The category checkboxes keep their current state.
            RemoveAllAssignedUsers();
        }
    }
}
