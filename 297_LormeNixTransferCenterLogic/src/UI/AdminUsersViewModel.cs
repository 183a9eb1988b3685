/*
 * Manages the admin user list for the first displayable suite. User options are loaded from the
 * link service into display items and shown through a view sorted by name, which can be filtered
 * by company. Create, edit and delete are staged as item states, and save sends each staged item
 * to the service while cancel drops new items and restores the rest. HasChanges controls whether
 * the save and cancel commands are enabled. SelectedProduct must be set before loading, because it
 * supplies the suite id used by the load and save requests.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;

using Prism.Commands;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.TransferCenter.SharedTypes;
using System.Linq;
using LormeNix.TransferCenter.Logic.Properties;

namespace LormeNix.TransferCenter.Logic.UI
{
  internal sealed class AdminUsersViewModel : EmptyViewModel, ISavableViewModel
  {
    #region Fields
    private readonly Configuration _configuration;
    private readonly LinkGateway _linkGateway;

    private readonly DelegateCommand<CancelEventArgs> _saveCommand;
    private readonly DelegateCommand _cancelCommand;
    private readonly DelegateCommand _newUserCommand;
    private readonly DelegateCommand _editUserCommand;
    private readonly DelegateCommand _deleteUserCommand;

    private KeyValuePair<string, string> _selectedProduct;
    private readonly List<IdStringValuePair> _companies;
    private string _suiteId;
    private IdStringValuePair _selectedCompany;
    private readonly ObservableCollection<AdminUserOptionsDisplayItem> _userOptionsItems;
    private AdminUserOptionsDisplayItem _selectedUser;
    /// <summary>
    /// Replaced with a new view whenever SelectedCompany changes, so the grid has to re-read Users.
    /// </summary>
    private ICollectionView _users;
    private SchemeFactors _schemeFactors;
    private bool _hasChanges;
    private readonly SchemeFactorsCache _schemeFactorsCache;
    #endregion

    #region Constructor
    public AdminUsersViewModel(Configuration configuration, LinkGateway linkGateway)
    {
      _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
      _linkGateway = linkGateway ?? throw new ArgumentNullException(nameof(linkGateway));
      _schemeFactorsCache = new SchemeFactorsCache(linkGateway);
      var products = Utilities.GetDisplayableSuiteIds(configuration);
      // With an empty product list, FirstOrDefault gives a pair whose Value is null, which leaves
      // the suite id and scheme factors null.
      SelectedProduct = products.FirstOrDefault();
      _newUserCommand = new DelegateCommand(OnNewUser);
      _editUserCommand = new DelegateCommand(OnEditUser);
      _deleteUserCommand = new DelegateCommand(OnDeleteUser);
      _saveCommand = new DelegateCommand<CancelEventArgs>(eventArgs => OnSave(eventArgs), e => HasChanges);

      _cancelCommand = new DelegateCommand(OnCancel, () => HasChanges);
      _userOptionsItems = new ObservableCollection<AdminUserOptionsDisplayItem>();
      _users = CollectionViewSource.GetDefaultView(_userOptionsItems);
      // Sorts by the nested property path Current.Name.
      _users.SortDescriptions.Add(new SortDescription($"{nameof(AdminUserOptionsDisplayItem.Current)}.{nameof(UserOptions.Name)}", ListSortDirection.Ascending));

      // The users are loaded before the companies. Setting SelectedCompany afterwards then swaps
      // in a view filtered to that company.
      LoadUserOptionsToGrid();

      // This resolves the Company Names.
      _companies = _linkGateway.LinkService.GetUserAssignedCompanies(new GetCompaniesRequest()).RegisteredCompanies.Select(x => new IdStringValuePair { Id = x.Id, Value = x.Company.Name }).ToList();

      SelectedCompany = _companies?.FirstOrDefault();
    }

    #endregion

    #region Properties

    public ICollectionView Users => _users;

    public bool AllowEdit => _selectedUser != null && !_selectedUser.IsDeleting;

    /// <summary>
    /// The signed-in user's own record cannot be deleted, because its Id is compared with
    /// TransferCenterUI.Instance.UserOptions.Id.
    /// </summary>
    public bool AllowDelete => _selectedUser != null && !_selectedUser.Current.Id.Equals(TransferCenterUI.Instance.UserOptions.Id) && !_selectedUser.IsDeleting;

    public List<IdStringValuePair> AllCompanies => _companies;

    public IdStringValuePair SelectedCompany
    {
      get => _selectedCompany;
      set
      {
        if (Set(ref _selectedCompany, value))
        {
          // A Where query gives a new view here. A sort is added only if that view has none yet.
          _users = _selectedCompany == null
            ? CollectionViewSource.GetDefaultView(_userOptionsItems)
            : CollectionViewSource.GetDefaultView(_userOptionsItems.Where(IsInSelectedCompany));
          if (_users.SortDescriptions.Count == 0)
            _users.SortDescriptions.Add(new SortDescription($"{nameof(AdminUserOptionsDisplayItem.Current)}.{nameof(UserOptions.Name)}", ListSortDirection.Ascending));
          OnPropertyChanged(nameof(Users));
          // The selection is cleared because the previously selected user may not be in the new
          // filter.
          SelectedUser = null;
        }
      }
    }

    public AdminUserOptionsDisplayItem SelectedUser
    {
      get => _selectedUser;
      set
      {
        if (Set(ref _selectedUser, value))
        {
          OnPropertyChanged(() => AllowEdit);
          OnPropertyChanged(() => AllowDelete);
        }
      }
    }

    public ICommand SaveCommand => _saveCommand;

    public ICommand CancelChangesCommand => _cancelCommand;

    public ICommand NewUserCommand => _newUserCommand;

    public ICommand EditUserCommand => _editUserCommand;

    public ICommand DeleteUserCommand => _deleteUserCommand;

    public bool HasChanges
    {
      get => _hasChanges;
      set
      {
        if (Set(ref _hasChanges, value))
        {
          _saveCommand.RaiseCanExecuteChanged();
          _cancelCommand.RaiseCanExecuteChanged();
        }
      }
    }

    public KeyValuePair<string, string> SelectedProduct
    {
      get => _selectedProduct;
      private set
      {
        if (Set(ref _selectedProduct, value))
        {
          _suiteId = _selectedProduct.Value;
          // The scheme factors fetched for the suite are passed to the edit dialog.
          _schemeFactors = _suiteId != null ? _schemeFactorsCache.GetSchemeFactors(_suiteId, null, string.Empty) : null;
        }
      }
    }

    #endregion

    #region Methods

    private void OnCancel()
    {
      // New items are removed first. The remaining modified and deleting items are then rolled
      // back from their Original.
      SelectedUser = null;

      // Cancel any pending additions by removing them from the observable collection.
      var newItems = _userOptionsItems.Where(x => x.IsCreating).ToList();
      RemoveUsersFromGrid(newItems);

      // Restore any modifications to their original state
      foreach (var userOptionsItem in _userOptionsItems.Where(x => x.IsModifying || x.IsDeleting).ToList())
      {
        userOptionsItem.Restore(false);
      }

      _users.Refresh();

      HasChanges = false;
    }

    private void OnSave(CancelEventArgs eventArgs)
    {
      // Cancel starts as true and is cleared only after every item succeeds, so a failure keeps
      // the caller from moving on.
      if (eventArgs != null)
        eventArgs.Cancel = true;

      ILinkService linkService = _linkGateway.LinkService;

      // This copy is needed because deletes remove items from _userOptionsItems during the loop.
      var itemsToSave = new List<AdminUserOptionsDisplayItem>(_userOptionsItems.Where(x => x.State != EditMode.UnModified));
      SelectedUser = null;

      try
      {
        // Send any altered items up to the service.
        foreach (AdminUserOptionsDisplayItem userOptions in itemsToSave)
        {
          if (userOptions.IsCreating)
          {
            var addUserOptionsRequest = new AddUserOptionsRequest { SuiteId = _suiteId, UserOptions = userOptions.Current };
            // The id returned by the service is stored before the password change, which needs it.
            userOptions.Current.Id = linkService.AddUserOptions(addUserOptionsRequest).UserId;

            if (!string.IsNullOrWhiteSpace(userOptions.NewPassword))
              linkService.ChangePassword(new ChangePasswordRequest { UserId = userOptions.Current.Id, NewPassword = userOptions.NewPassword });

            userOptions.Restore(true);
          }
          else if (userOptions.IsModifying)
          {
            var saveUserOptionsRequest = new SaveUserOptionsRequest { SuiteId = _suiteId, Options = userOptions.Current };
            linkService.SaveUserOptions(saveUserOptionsRequest);

            if (userOptions.RestorePassword)
              linkService.RestorePassword(new RestorePasswordRequest { UserId = userOptions.Current.Id });

            userOptions.Restore(true);
          }
          else if (userOptions.IsDeleting)
          {
            _linkGateway.LinkService.DeleteUserOptions(new DeleteUserOptionsRequest { Options = userOptions.Current });
            // A deleted item leaves the list only after the service call returns.
            _userOptionsItems.Remove(userOptions);
          }
        }

        HasChanges = false;

        // Make sure we don't ask to navigate away in the config shell.
        if (eventArgs != null)
          eventArgs.Cancel = false;
      }
      catch (Exception ex)
      {
        // Items processed before the failure stay committed. The failed item and the ones after it
        // keep their state, and HasChanges stays true.
        Utilities.HandleServiceException(ex, _linkGateway.UIService);
      }
      // The refresh runs whether or not the save succeeded.
      _users.Refresh();
    }

    private void OnNewUser()
    {
      var userOptions = new UserOptions();
      var item = new AdminUserOptionsDisplayItem(userOptions) { State = EditMode.Creating };

      // The item joins the list only if the dialog returns true; otherwise it is dropped.
      if (_linkGateway.UIService.ShowEditUserDialog(null, _schemeFactors, item, _companies))
      {
        _userOptionsItems.Add(item);
        HasChanges = true;
        SelectedUser = item;
        _users.Refresh();
      }
    }

    private void OnEditUser()
    {
      // The prior state is remembered so a cancelled dialog restores it. An item already Creating
      // stays Creating, so the save still adds it.
      EditMode curState = SelectedUser.State;
      if (curState == EditMode.UnModified)
        SelectedUser.State = EditMode.Modifying;

      if (_linkGateway.UIService.ShowEditUserDialog(null, _schemeFactors, SelectedUser, _companies))
      {
        HasChanges = true;
        _users.Refresh();
      }
      else
      {
        SelectedUser.State = curState;
      }
    }

    private void OnDeleteUser()
    {
      // An unsaved new item is simply removed, because the service has never seen it.
      if (SelectedUser.IsCreating)
      {
        _userOptionsItems.Remove(SelectedUser);
        SelectedUser = null;
        _users.Refresh();
      }
      else
      {
        // Existing users stay in the grid marked Deleting until the save.
        SelectedUser.State = EditMode.Deleting;
        OnPropertyChanged(() => AllowEdit);
        OnPropertyChanged(() => AllowDelete);
      }
      // Set in both branches, even when the only change was removing a new item.
      HasChanges = true;
    }

    private void RemoveUsersFromGrid(IEnumerable<AdminUserOptionsDisplayItem> items)
    {
      foreach (AdminUserOptionsDisplayItem item in items)
      {
        _userOptionsItems.Remove(item);
      }
    }

    private void LoadUserOptionsToGrid()
    {
      var userOptionsRequest = new UserOptionCollectionRequest { SuiteId = _suiteId };
      var userOptionsCollection = _linkGateway.LinkService.GetUserOptionCollection(userOptionsRequest).Users;

      foreach (UserOptions users in userOptionsCollection.ToList())
        _userOptionsItems.Add(new AdminUserOptionsDisplayItem(users));
    }

    private bool IsInSelectedCompany(AdminUserOptionsDisplayItem item)
    {
      // Only called while a company is selected. It matches when any company id in the item's
      // Current.RegisteredCompanies equals the selected id.
      return item.Current.RegisteredCompanies.Select(company => company.Id).Contains(_selectedCompany.Id);
    }

        #endregion
    }
}
