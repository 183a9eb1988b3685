/*
 * Lets the user pick accounts from the application's registered users, from Active Directory, or
 * from both. Changing the current item of the user-type view clears the list and runs the load on
 * a background worker behind a modal progress dialog. ChangeUserList builds UserEntry rows off the
 * UI thread, and UpdateUserList adds them to the observable collection once the worker completes.
 * OK sorts the selected rows by the type of their wrapped object into SelectedUsers and
 * SelectedADUsers, then closes with true. Cancel closes with false, and callers read the two
 * result lists after the dialog closes.
 */
#region Usings
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Admin.UI.Security;
using LormeNix.Administration.Resources;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.ActiveDirectory;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Common.UI.Services;
using Prism.Commands;
#endregion

namespace LormeNix.Admin.UI.Dialogs
  {
  public class UserListViewModel : EmptyViewModel
    {
    #region "Nested Class"

    /// <summary>
    /// An immutable row that flattens either a registered user or an AD entry into the displayed
    /// columns. It keeps the source object so SaveResult can sort the row by type.
    /// </summary>
    private class UserEntry
      {
      private readonly string _loginName;
      private readonly string _userName;
      private readonly string _accountDescription;
      private readonly bool _active;
      private readonly object _originalObject;

      public UserEntry(string loginName, string username, string accountDescription, bool active, object originalObject)
        {
        _loginName = loginName;
        _userName = username;
        _accountDescription = accountDescription;
        _active = active;
        _originalObject = originalObject;
        }

      public string LoginName
        {
        get { return _loginName; }
        }

      public string Username
        {
        get { return _userName; }
        }

      public string AccountDescription
        {
        get { return _accountDescription; }
        }

      public bool Active
        {
        get { return _active; }
        }

      public object OriginalObject
        {
        get { return _originalObject; }
        }
      }
    #endregion

    #region "Private Fields"
    private readonly ICommonDialogService _commonDialogService;
    private readonly ICollectionView _usersTypes;
    private readonly ICollectionView _usersList;
    private readonly ObservableCollection<UserEntry> _userEntries = new ObservableCollection<UserEntry>();
    private readonly DelegateCommand _cancelCommand;
    private readonly DelegateCommand<IList> _selectAllUsersCommand;
    private readonly DelegateCommand<IList> _deselectAllUsersCommand;
    private readonly DelegateCommand<IList> _okCommand;

    /// <summary>
    /// This list and the one below are filled only by SaveResult and are never cleared.
    /// </summary>
    private readonly List<ADEntry> _selectedADUsers = new List<ADEntry>();
    private readonly List<User> _selectedUsers = new List<User>();
    #endregion

    #region "Constructors"
    public UserListViewModel(ICommonDialogService commonDialogService)
      {
      _commonDialogService = commonDialogService;
      // The default view over the enum values starts on the first value, and the handler is
      // attached afterwards. The list therefore stays empty until the selection changes.
      _usersTypes = CollectionViewSource.GetDefaultView(Enum.GetValues(typeof (UserTypes)));
      _usersTypes.CurrentChanged += UsersTypes_CurrentChanged;

      // The view wraps the observable collection, so rows added in UpdateUserList appear in the
      // bound list.
      _usersList = CollectionViewSource.GetDefaultView(UserEntries);
      _cancelCommand = new DelegateCommand(Cancel);
      _selectAllUsersCommand = new DelegateCommand<IList>(SelectAllUsers);
      _deselectAllUsersCommand = new DelegateCommand<IList>(DeselectAllUsers);
      _okCommand = new DelegateCommand<IList>(SaveResult);
      }
    #endregion

    #region "Public Properties"
    /// <summary>
    /// Gets the selected users.
    /// The filled result of the dialog. Using this to get the information.
    /// </summary>
    public IEnumerable<User> SelectedUsers
      {
      get { return _selectedUsers; }
      }

    /// <summary>
    /// Gets the selected AD users.
    /// The filled result of the dialog. Using this to get the information.
    /// </summary>
    public IEnumerable<ADEntry> SelectedADUsers
      {
      get { return _selectedADUsers; }
      }

    public ICollectionView UsersTypes
      {
      get { return _usersTypes; }
      }

    public IList UserEntries
      {
      get { return _userEntries; }
      }

    public ICollectionView UsersList
      {
      get { return _usersList; }
      }

    public ICommand CancelCommand
      {
      get { return _cancelCommand; }
      }

    public ICommand SelectAllUsersCommand
      {
      get { return _selectAllUsersCommand; }
      }

    public ICommand DeselectAllUsersCommand
      {
      get { return _deselectAllUsersCommand; }
      }

    public ICommand OkCommand
      {
      get { return _okCommand; }
      }

    public string Title
      {
      get { return Resource.UserListWindow_Title; }
      }
    #endregion

    #region "Private Methods"

    private void UsersTypes_CurrentChanged(object sender, EventArgs e)
      {
      // The old rows are removed before loading so a new user type never mixes with the previous
      // one.
      _userEntries.Clear();
      var args = new ProgressDialogWindowViewModelInitArgs(
        Resource.UserListWindow_Dialog_Title,
        Resource.UserListWindow_Dialog_Status,
        true,
        true,
        0,
        0,
        0);

      // ChangeUserList is the work handler and UpdateUserList the completion handler. The worker
      // is started before the modal dialog is shown.
      var progressWindowViewModel = _commonDialogService.CreateProgressDialog(args, ChangeUserList, null, UpdateUserList);
      progressWindowViewModel.BackgroundWorker.RunWorkerAsync();
      progressWindowViewModel.View.ShowDialog();
      }

    private void ChangeUserList(object sender, DoWorkEventArgs e)
      {
      // The current user type is read on the worker thread. AllUsers runs both branches, giving
      // registered users first and then AD users.
      var tmpUserType = (UserTypes) _usersTypes.CurrentItem;
      var result = new List<UserEntry>();

      if ((tmpUserType == UserTypes.RegisteredUsers) || (tmpUserType == UserTypes.AllUsers))
        {
        IEnumerable<User> lormeNixUsers = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().GetAllUsersInSystem();

        foreach (User lormeNixUser in lormeNixUsers)
          {
          result.Add(new UserEntry(lormeNixUser.UserName, lormeNixUser.FullName, lormeNixUser.Description, lormeNixUser.IsActive, lormeNixUser));
          }
        }

      if ((tmpUserType == UserTypes.ActiveDirectoryUsers) || (tmpUserType == UserTypes.AllUsers))
        {
        // The directory query is skipped when there is no current domain name, so AllUsers then
        // yields only registered users.
        if (!String.IsNullOrWhiteSpace(ActiveDirectoryHelper.CurrentDomainName))
          {
          foreach (ADEntry adUser in ActiveDirectoryHelper.GetADEntries(ActiveDirectoryHelper.CurrentDomainName, EObjectCategories.User, null))
            {
            // Directory entries carry no active state here, so they are always shown as active.
            result.Add(new UserEntry(adUser.LoginName, adUser.DisplayName, adUser.Description, true, adUser));
            }
          }
        }

      // The list travels to UpdateUserList through the completion arguments.
      e.Result = result;
      }

    private void UpdateUserList(object sender, RunWorkerCompletedEventArgs e)
      {
      // A failed load is reported and leaves the list empty.
      if (e.Error != null)
        {
        // After an error the collection stays empty, because it was cleared before the load.
        MessageBoxEx.ShowErrorMessage(e.Error.Message);
        return;
        }

      // BackgroundWorker raises completion on the context that started it, so the observable
      // collection is changed there rather than on the worker thread.
      foreach (UserEntry userEntry in (List<UserEntry>) e.Result)
        {
        _userEntries.Add(userEntry);
        }
      }

    private void SelectAllUsers(IList selectedList)
      {
      if (selectedList != null)
        {
        // The selected list is replaced with every loaded row. A null list does nothing, as it
        // does in DeselectAllUsers.
        selectedList.Clear();
        foreach (UserEntry userEntry in _userEntries)
          {
          selectedList.Add(userEntry);
          }
        }
      }

    private void DeselectAllUsers(IList selectedList)
      {
      if (selectedList != null)
        {
        selectedList.Clear();
        }
      }

    private void Cancel()
      {
      base.OnRequestClose(false);
      }

    private void SaveResult(IList selectedList)
      {
      if (selectedList != null)
        {
        foreach (UserEntry userEntry in selectedList)
          {
          // Rows whose source object is neither an ADEntry nor a User are ignored. A null selected
          // list still closes the dialog with true, leaving both results empty.
          if (userEntry.OriginalObject is ADEntry)
            {
            _selectedADUsers.Add((ADEntry) userEntry.OriginalObject);
            }
          else if (userEntry.OriginalObject is User)
            {
            _selectedUsers.Add((User) userEntry.OriginalObject);
            }
          }
        }

      base.OnRequestClose(true);
      }
    #endregion
    }
  }
