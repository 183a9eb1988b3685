/*
 * Wraps one UserOptions for editing in the admin users grid. Original is the object passed in, and
 * Current is a new object filled from it by CopyFrom. State records which edit is pending. Restore
 * either commits Current into Original on save or rolls Current back on cancel, then clears State
 * and the password fields.
 */
using System;

using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Logic.UI
{
  internal sealed class AdminUserOptionsDisplayItem : Observable
  {
    #region Fields
    private readonly UserOptions _original;
    private readonly UserOptions _current;

    private EditMode _state;
    private string _newPassword;
    private bool _restorePassword;
    #endregion

    #region Constructor
    public AdminUserOptionsDisplayItem(UserOptions userOptions)
    {
      _original = userOptions;
      _current = new UserOptions();
      _current.CopyFrom(_original);
    }
    #endregion

    #region Properties
    public EditMode State
    {
      get => _state;
      set
      {
        // The three derived flags are re-raised only when State actually changes.
        if (Set(ref _state, value))
        {
          OnPropertyChanged(nameof(IsCreating));
          OnPropertyChanged(nameof(IsModifying));
          OnPropertyChanged(nameof(IsDeleting));
        }
      }
    }

    public bool IsCreating => _state == EditMode.Creating;

    public bool IsModifying => _state == EditMode.Modifying;

    public bool IsDeleting => _state == EditMode.Deleting;

    public string NewPassword
    {
      get => _newPassword;
      set => Set(ref _newPassword, value);
    }

    public bool RestorePassword
    {
      get => _restorePassword;
      set => Set(ref _restorePassword, value);
    }

    public UserOptions Current => _current;

    public UserOptions Original => _original;

    #endregion

    #region Methods
    public void Restore(bool isSaving)
    {
      // Items in the UnModified state are left alone, including their password fields.
      if (State != EditMode.UnModified)
      {
        // For example, Restore(true) copies Current into Original, while Restore(false) copies
        // Original over Current.
        UserOptions source = isSaving ? _current : _original;
        UserOptions target = isSaving ? _original : _current;
        target.CopyFrom(source);

        State = EditMode.UnModified;
        NewPassword = String.Empty;
        RestorePassword = false;
      }
    }
    #endregion
  }
}
