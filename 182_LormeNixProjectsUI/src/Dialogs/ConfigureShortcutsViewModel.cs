/*
 * Loads every shortcut for the logged-in user, works on cloned copies, and splits them into
 * private, public and user-ordered lists that the view binds to read-only. Commands add, edit,
 * delete, pin to or unpin from the user list and reorder it, keeping each pinned shortcut's
 * UserShortcutOrder.Order equal to its list position. Deletes and edit reloads go to the shortcut
 * manager at once, while Accept saves every copy through Update and then closes. The two selection
 * properties drive which pin and move commands are enabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.ProjectManagement.BusinessEntities.Shortcuts;
using LormeNix.ProjectManagement.BusinessManagers.Shortcuts;
using LormeNix.Projects.UI.Services;
using Prism.Commands;

namespace LormeNix.Projects.UI.Dialogs
{
  public class ConfigureShortcutsViewModel : Foundation.UI.ViewModel.EmptyViewModel
  {
    private readonly ICommand _addShortcutCommand;
    private readonly DelegateCommand _addToUserShortcutsCommand;
    private readonly ICommand _deleteSelectedShortcutCommand;
    private readonly ICommand _editSelectedShortcutCommand;
    private readonly DelegateCommand _moveSelectedUserShortcutLeftCommand;
    private readonly DelegateCommand _moveSelectedUserShortcutRightCommand;
    /// <summary>
    /// Read only in the constructor, where it is cloned, so changes made in the dialog land on the
    /// copies.
    /// </summary>
    private readonly IList<ShortcutEntity> _originalShortcuts;
    private readonly ObservableCollection<ShortcutEntity> _privateShortcuts;
    private readonly ObservableCollection<ShortcutEntity> _publicShortcuts;
    private readonly ICommand _removeFromUserShortcutsCommand;
    private readonly Guid _shellId;
    /// <summary>
    /// Master list of the working copies that Accept saves; entries are added and removed in step
    /// with the private and public lists.
    /// </summary>
    private readonly List<ShortcutEntity> _shortcuts = new List<ShortcutEntity>();
    /// <summary>
    /// Every entry here has a non-null UserShortcutOrder, and after construction its Order matches
    /// its index.
    /// </summary>
    private readonly ObservableCollection<ShortcutEntity> _userShortcuts;
    private readonly ShortcutsService _shortcutsService;
    private ShortcutEntity _selectedShortcut;
    private ShortcutEntity _selectedUserShortcut;

    public ConfigureShortcutsViewModel(Guid shellId, ShortcutsService shortcutsService)
    {
      // Shortcuts are fetched for the currently logged-in user id, not for the shell.
      _originalShortcuts = ManagerBCMapper.Instance.GetManagerBC<ShortcutEntityManagerBC, ShortcutEntity>()
        .GetAllShortcuts(Infrastructure.LogonComponent.LogonAPI.Instance.CurrentlyLoggedInUserId);
      _shellId = shellId;
      _shortcutsService = shortcutsService;

      foreach (var shortcut in _originalShortcuts)
      {
        _shortcuts.Add(shortcut.Clone() as ShortcutEntity);
      }

      _privateShortcuts = new ObservableCollection<ShortcutEntity>(
        _shortcuts.Where(x => x.IsPrivate).OrderBy(x => x.Name));

      _publicShortcuts = new ObservableCollection<ShortcutEntity>(
        _shortcuts.Where(x => !x.IsPrivate).OrderBy(x => x.Name));

      // Only shortcuts that already have a user order are pinned, sorted by their stored Order.
      _userShortcuts = new ObservableCollection<ShortcutEntity>(
        _shortcuts.Where(x => x.UserShortcutOrder != null).OrderBy(x => x.UserShortcutOrder.Order));

      // Renumbers stored orders to be contiguous, e.g. 3, 7, 10 become 0, 1, 2, so that appending
      // can use Count as the next order and swaps exchange adjacent values.
      for (var i = 0; i < _userShortcuts.Count; i++)
      {
        _userShortcuts[i].UserShortcutOrder.Order = i;
      }

      AcceptCommand = new DelegateCommand(Accept);
      PrivateShortcuts = new ReadOnlyObservableCollection<ShortcutEntity>(_privateShortcuts);
      PublicShortcuts = new ReadOnlyObservableCollection<ShortcutEntity>(_publicShortcuts);
      UserShortcuts = new ReadOnlyObservableCollection<ShortcutEntity>(_userShortcuts);
      _addShortcutCommand = new DelegateCommand(AddNewShortcut);
      // Commands with a CanExecute delegate are kept as DelegateCommand so RaiseCanExecuteChanged
      // can be called when the selection or a shortcut's order changes.
      _addToUserShortcutsCommand = new DelegateCommand(AddSelectedShortcutToUserShortcuts, CanAddSelectedShortcutToUserShortcuts);
      _deleteSelectedShortcutCommand = new DelegateCommand(DeleteSelectedShortcut);
      _editSelectedShortcutCommand = new DelegateCommand(EditSelectedShortcut);
      _moveSelectedUserShortcutLeftCommand = new DelegateCommand(MoveSelectedUserShortcutLeft, CanMoveSelectedUserShortcutLeft);
      _moveSelectedUserShortcutRightCommand = new DelegateCommand(MoveSelectedUserShortcutRight, CanMoveSelectedUserShortcutRight);
      // Takes the shortcut as the command parameter, so it removes whichever pinned shortcut is
      // passed rather than the selection.
      _removeFromUserShortcutsCommand = new DelegateCommand<ShortcutEntity>(RemoveFromUserShortcuts);
    }

    public ICommand AcceptCommand { get; private set; }

    public ICommand AddShortcutCommand
    {
      get { return _addShortcutCommand; }
    }

    public ICommand AddToUserShortcutsCommand
    {
      get { return _addToUserShortcutsCommand; }
    }

    public ICommand DeleteSelectedShortcutCommand
    {
      get { return _deleteSelectedShortcutCommand; }
    }

    public ICommand EditSelectedShortcutCommand
    {
      get { return _editSelectedShortcutCommand; }
    }

    public ICommand MoveSelectedUserShortcutLeftCommand
    {
      get { return _moveSelectedUserShortcutLeftCommand; }
    }

    public ICommand MoveSelectedUserShortcutRightCommand
    {
      get { return _moveSelectedUserShortcutRightCommand; }
    }

    public ReadOnlyObservableCollection<ShortcutEntity> PrivateShortcuts { get; private set; }

    public ReadOnlyObservableCollection<ShortcutEntity> PublicShortcuts { get; private set; }

    public ICommand RemoveFromUserShortcutsCommand
    {
      get { return _removeFromUserShortcutsCommand; }
    }

    public ReadOnlyObservableCollection<ShortcutEntity> UserShortcuts { get; private set; }

    public ShortcutEntity SelectedShortcut
    {
      get { return _selectedShortcut; }
      set
      {
        // This is needed to get the DataGrid to update the details pane as the data context isn't updated when 
        // setting the selected item on a datagrid.
        _selectedShortcut = null;
        OnPropertyChanged(() => SelectedShortcut);
        _selectedShortcut = value;
        // Raised after the new value is stored so CanAddSelectedShortcutToUserShortcuts reads the
        // new selection.
        _addToUserShortcutsCommand.RaiseCanExecuteChanged();
        OnPropertyChanged(() => SelectedShortcut);
      }
    }

    public ShortcutEntity SelectedUserShortcut
    {
      get { return _selectedUserShortcut; }
      set
      {
        _selectedUserShortcut = value;
        // Both move commands depend on the selected item's index, so both are refreshed on every
        // selection change.
        _moveSelectedUserShortcutLeftCommand.RaiseCanExecuteChanged();
        _moveSelectedUserShortcutRightCommand.RaiseCanExecuteChanged();
        OnPropertyChanged(() => SelectedUserShortcut);
      }
    }

    /// <summary>
    /// Calls Update for every copy, changed or not, gathers broken rules from all of them into one
    /// message, and closes the dialog whether or not any rule was broken.
    /// </summary>
    private void Accept()
    {
      var brokenRules = new List<Foundation.Validation.BrokenRule>();

      var shortCutManager = ManagerBCMapper.Instance.GetManagerBC<ShortcutEntityManagerBC, ShortcutEntity>();

      foreach (var shortcut in _shortcuts)
      {
        brokenRules.AddRange(shortCutManager.Update(shortcut));

      }

      if (brokenRules.Any())
      {
        MessageBoxEx.ShowErrorMessages(Resource.System_Error_SavingData, brokenRules);
      }

      OnRequestClose();
    }

    /// <summary>
    /// A null dialog result counts as cancel. The new shortcut is appended to its list rather than
    /// inserted in name order.
    /// </summary>
    private void AddNewShortcut()
    {
      ShortcutEntity newShortcut;
      if (_shortcutsService.ShowAddShortcutDialog(_shellId, out newShortcut).GetValueOrDefault())
      {
        var shortcutToAdd = newShortcut.Clone() as ShortcutEntity;
        GetContainingCollection(shortcutToAdd).Add(shortcutToAdd);
        SelectedShortcut = shortcutToAdd;
        _shortcuts.Add(shortcutToAdd);
      }
    }

    private void AddSelectedShortcutToUserShortcuts()
    {
      var shortcut = SelectedShortcut;
      if (shortcut != null && shortcut.UserShortcutOrder == null)
      {
        // Takes Count as the new order, e.g. with pinned orders 0, 1, 2 the new shortcut gets 3
        // and lands at the end, matching its index.
        shortcut.UserShortcutOrder = new UserShortcutOrderEntity(shortcut.Id, Infrastructure.LogonComponent.LogonAPI.Instance.CurrentlyLoggedInUserId, _userShortcuts.Count);
        _userShortcuts.Add(shortcut);
        // The selected shortcut now has an order, so the pin command must be disabled.
        _addToUserShortcutsCommand.RaiseCanExecuteChanged();
        SelectedUserShortcut = shortcut;
      }
    }

    private bool CanAddSelectedShortcutToUserShortcuts()
    {
      return SelectedShortcut != null && SelectedShortcut.UserShortcutOrder == null;
    }

    /// <summary>
    /// False when nothing is selected, when it is first (index 0) or when it is not in the list
    /// (index -1).
    /// </summary>
    private bool CanMoveSelectedUserShortcutLeft()
    {
      if (SelectedUserShortcut != null && _userShortcuts.IndexOf(SelectedUserShortcut) > 0)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// The selected item must be in the list (index above -1) and not last.
    /// </summary>
    private bool CanMoveSelectedUserShortcutRight()
    {
      if (SelectedUserShortcut != null)
      {
        var index = _userShortcuts.IndexOf(SelectedUserShortcut);
        if (index > -1 && index < _userShortcuts.Count - 1)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Asks for confirmation, then deletes through the manager at once rather than waiting for
    /// Accept; if rules are broken the errors are shown and the lists are left unchanged.
    /// </summary>
    private void DeleteSelectedShortcut()
    {
      if (SelectedShortcut != null)
      {
        if (MessageBoxEx.ShowWarningMessage(Resource.System_Delete_Warning_Msg) == MessageBoxEx.ResultValue.Yes)
        {
          var shortcutToDelete = SelectedShortcut;

          var brokenRules =
            ManagerBCMapper
              .Instance
              .GetManagerBC<ShortcutEntityManagerBC, ShortcutEntity>()
              .Delete(shortcutToDelete);

          if (brokenRules.Any())
          {
            MessageBoxEx.ShowErrorMessages(Resource.System_Error_DeletingData, brokenRules);
            return;
          }

          // Unpinning first closes the gap in the following items' orders before the shortcut
          // leaves the other lists.
          RemoveFromUserShortcuts(shortcutToDelete);
          GetContainingCollection(shortcutToDelete).Remove(shortcutToDelete);
          _shortcuts.Remove(shortcutToDelete);
        }
      }
    }

    /// <summary>
    /// When the dialog returns true, the stored entity is reloaded by Id and copied into the same
    /// instance, so every list holding it sees the new values; the private and public lists are
    /// then corrected if IsPrivate changed.
    /// </summary>
    private void EditSelectedShortcut()
    {
      if (SelectedShortcut != null)
      {
        var shortcutToEdit = SelectedShortcut;

        if (_shortcutsService.ShowEditShortcutDialog(shortcutToEdit, _shellId).GetValueOrDefault())
        {
          // This updates shortcutToEdit
          ManagerBCHelper.DeepCopy(
            ManagerBCMapper
              .Instance
              .GetManagerBC<ShortcutEntityManagerBC, ShortcutEntity>()
              .Get(shortcutToEdit.Id),
            shortcutToEdit,
            Infrastructure.Entity.EntityCacheFactory.Instance.GetCache<ShortcutEntity>());

          if (shortcutToEdit.IsPrivate)
          {
            if (!_privateShortcuts.Contains(shortcutToEdit))
            {
              _publicShortcuts.Remove(shortcutToEdit);
              _privateShortcuts.Add(shortcutToEdit);
            }
          }
          else
          {
            if (!_publicShortcuts.Contains(shortcutToEdit))
            {
              _privateShortcuts.Remove(shortcutToEdit);
              _publicShortcuts.Add(shortcutToEdit);
            }
          }

          // Reassigning runs the setter's null-then-value notification so the details pane shows
          // the reloaded data.
          SelectedShortcut = shortcutToEdit;
        }

      }
    }

    /// <summary>
    /// Chooses by the shortcut's current IsPrivate flag, so it finds the right list only while that
    /// flag matches the list the shortcut sits in.
    /// </summary>
    private ObservableCollection<ShortcutEntity> GetContainingCollection(ShortcutEntity shortcut)
    {
      ObservableCollection<ShortcutEntity> containingCollection;
      if (shortcut.IsPrivate)
      {
        containingCollection = _privateShortcuts;
      }
      else
      {
        containingCollection = _publicShortcuts;
      }

      return containingCollection;
    }

    /// <summary>
    /// Swaps with the previous item and then reselects the moved shortcut, which also refreshes
    /// both move commands for its new index.
    /// </summary>
    private void MoveSelectedUserShortcutLeft()
    {
      var index = _userShortcuts.IndexOf(SelectedUserShortcut);
      if (index > 0)
      {
        SwapUserShorcuts(index, index - 1);
        SelectedUserShortcut = _userShortcuts[index-1];
      }
    }

    private void MoveSelectedUserShortcutRight()
    {
      var index = _userShortcuts.IndexOf(SelectedUserShortcut);
      if (index < _userShortcuts.Count - 1)
      {
        SwapUserShorcuts(index, index + 1);
        SelectedUserShortcut = _userShortcuts[index + 1];
      }
    }

    /// <summary>
    /// Removing closes the gap, e.g. orders 0, 1, 2, 3 with index 1 removed leave the later items
    /// at 1 and 2. Clearing UserShortcutOrder lets the shortcut be pinned again.
    /// </summary>
    private void RemoveFromUserShortcuts(
      ShortcutEntity userShortcutToRemove)
    {
      if (userShortcutToRemove != null
          && userShortcutToRemove.UserShortcutOrder != null)
      {
        var index = _userShortcuts.IndexOf(userShortcutToRemove);
        if (index > -1)
        {
          _userShortcuts.RemoveAt(index);
          userShortcutToRemove.UserShortcutOrder = null;
          for (var i = index; i < _userShortcuts.Count; i++)
          {
            _userShortcuts[i].UserShortcutOrder.Order--;
          }

          _addToUserShortcutsCommand.RaiseCanExecuteChanged();
        }
      }
    }

    /// <summary>
    /// Moves the items and then swaps their Order values. From A(0), B(1), swapping 0 and 1 puts B
    /// first and A second, then exchanges their orders so B has 0 and A has 1.
    /// </summary>
    private void SwapUserShorcuts(int indexA, int indexB)
    {
      _userShortcuts.Move(indexA, indexB);
      var order = _userShortcuts[indexA].UserShortcutOrder.Order;
      _userShortcuts[indexA].UserShortcutOrder.Order =
        _userShortcuts[indexB].UserShortcutOrder.Order;

      _userShortcuts[indexB].UserShortcutOrder.Order = order;
    }
  }
}
