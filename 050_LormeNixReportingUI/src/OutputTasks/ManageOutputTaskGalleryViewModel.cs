/*
 * Loads every output task gallery once and splits the active ones into a public list and a private
 * list owned by the current user, each held by a gallery sub-view model that receives clones. A
 * selection in one list clears the other and refreshes Edit and Delete. New and Edit run an edit
 * dialog and put a clone of its result in the list matching its owner. Delete goes to the manager
 * at once, while OK saves private and then, if permitted, public galleries and closes only on
 * success. After any change the Cancel button reads Close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.SecurityLogic;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ViewModel;
using Prism.Commands;
using Infrastructure = LormeNix.Infrastructure.Resources;

namespace LormeNix.Reporting.UI.OutputTasks
{
  public class ManageOutputTaskGalleryViewModel : EmptyViewModel
  {
    #region Private Members

    /// <summary>
    /// Lets the user edit galleries that are not user-defined; see CanExecuteEdit.
    /// </summary>
    private bool _isLormeNixUser;
    /// <summary>
    /// Comes from the EditPublicTaskGalleries permission; it widens which public galleries are
    /// listed, makes the public list editable and lets OK save public galleries.
    /// </summary>
    private bool _allowPublicEditing;

    private string _cancelButtonText;

    /// <summary>
    /// Most recent non-null selection from either list, set by the selection handlers and by
    /// OnEdit; Edit and Delete act on this field, not on the SelectedGallery property.
    /// </summary>
    private ReportingOutputTaskGallery _selectedGallery;
    /// <summary>
    /// Becomes true only through a real change of CancelButtonText, which means after the first
    /// successful add, edit or delete.
    /// </summary>
    private bool _hasBeenModified;

    /// <summary>
    /// When new, edited or deleted galleries are sorted, a UsersId equal to this means private and
    /// any other value, including null, means public.
    /// </summary>
    private Guid _currentUserId;

    private OutputTaskGalleriesUCViewModel _privateGalleriesUCViewModel;
    private OutputTaskGalleriesUCViewModel _publicGalleriesUCViewModel;

    #endregion

    #region Constructors

    public ManageOutputTaskGalleryViewModel()
    {
      _isLormeNixUser = SecurityContext.Instance.IsLormeNixUser;

      _cancelButtonText = ReportingResourceHelper.GetResourceString("ButtonText_Cancel");

      //We need to determine the current users security.
      _currentUserId = LoggedInUserHelper.UserId;
      _allowPublicEditing = ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.EditPublicTaskGalleries);

      //We need to retrieve a list of output tasks from the manager to pass to our sub-viewmodel.
      var galleries = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>().GetAllItems();

      var publicGalleries = new List<ReportingOutputTaskGallery>();
      var privateGalleries = new List<ReportingOutputTaskGallery>();

      // Inactive galleries are skipped. Active ones with no owner are public and are listed only
      // if public editing is allowed or IsAllowed is set. Those owned by the current user are
      // private, and those owned by another user appear in neither list. Each list gets Clone
      // results rather than the manager's instances.
      foreach (ReportingOutputTaskGallery gallery in galleries)
      {
        if (gallery.IsActive)
        {
          if (!gallery.UsersId.HasValue)
          {
            if (_allowPublicEditing || gallery.IsAllowed)
            {
              publicGalleries.Add(gallery.Clone() as ReportingOutputTaskGallery);
            }
          }
          else if (gallery.UsersId == _currentUserId)
          {
            privateGalleries.Add(gallery.Clone() as ReportingOutputTaskGallery);
          }
        }
      }

      _publicGalleriesUCViewModel = new OutputTaskGalleriesUCViewModel(publicGalleries, ReportingResourceHelper.GetResourceString("OutputTaskGalleries_PublicGalleriesTitle"), _allowPublicEditing);
       // The private list is always editable, while the public list's editability follows the
       // permission.
       _privateGalleriesUCViewModel = new OutputTaskGalleriesUCViewModel(privateGalleries, ReportingResourceHelper.GetResourceString("OutputTaskGalleries_PrivateGalleriesTitle"), true);

       // Whenever one list gets a selection, these handlers clear the other list's selection and
       // refresh Edit and Delete.
       _publicGalleriesUCViewModel.PropertyChanged += OnSelectedPublicGalleryPropertyChanged;
       _privateGalleriesUCViewModel.PropertyChanged += OnSelectedPrivateGalleryPropertyChanged;

      //Bind our commands up.
      OkCommand = new DelegateCommand<object>(OnOk);
      NewCommand = new DelegateCommand<object>(OnNew);
      EditCommand = new DelegateCommand<object>(OnEdit, CanExecuteEdit);
      DeleteCommand = new DelegateCommand<object>(OnDelete, CanExecuteDelete);

      // Editing an item from either list runs the same command against _selectedGallery.
      _publicGalleriesUCViewModel.EditItemCommand = EditCommand;
      _privateGalleriesUCViewModel.EditItemCommand = EditCommand;
    }
    #endregion

    #region Properties
    public bool AllowPublicEditing
    {
      get { return _allowPublicEditing; }
    }
    public string CancelButtonText
    {
      get { return _cancelButtonText; }
      set
      {
        if (_cancelButtonText != value)
        {
          _hasBeenModified = true;

          _cancelButtonText = value;
          OnPropertyChanged("CancelButtonText");
        }
      }
    }
    public OutputTaskGalleriesUCViewModel PublicGalleriesViewModel
    {
      get { return _publicGalleriesUCViewModel; }
    }
    public OutputTaskGalleriesUCViewModel PrivateGalleriesViewModel
    {
      get { return _privateGalleriesUCViewModel; }
    }
    public bool HasBeenModified
    {
      get { return _hasBeenModified; }
    }
    /// <summary>
    /// Reads the lists directly and prefers the public selection if both are set.
    /// </summary>
    public ReportingOutputTaskGallery SelectedGallery
    {
      get
      {
        if (_publicGalleriesUCViewModel.SelectedGallery != null)
        {
          return _publicGalleriesUCViewModel.SelectedGallery;
        }
        else if (_privateGalleriesUCViewModel.SelectedGallery != null)
        {
          return _privateGalleriesUCViewModel.SelectedGallery;
        }

        return null;
      }
    }
    #endregion

    #region Commands

    public DelegateCommand<object> OkCommand { get; private set; }

    public DelegateCommand<object> NewCommand { get; private set; }
    public DelegateCommand<object> EditCommand { get; private set; }
    public DelegateCommand<object> DeleteCommand { get; private set; }
    #endregion

    #region Private Methods

    private void Close(bool isOk)
    {
      OnRequestClose(isOk);
    }

    /// <summary>
    /// Called after each successful change; the setter then marks the view model as modified.
    /// </summary>
    private void UpdateCancelButtonText()
    {
      CancelButtonText = ReportingResourceHelper.GetResourceString("ButtonText_Close");
    }

    /// <summary>
    /// Updates galleries one by one and stops at the first null or non-empty broken-rule result,
    /// showing and returning it. With three galleries where the second fails, the first stays
    /// saved, the third is not attempted and the second's rules are returned. An empty sequence
    /// returns the empty starting list, which callers treat as success.
    /// </summary>
    private List<BrokenRule> SaveOutputTaskGalleries(IEnumerable<ReportingOutputTaskGallery> galleries)
    {
      List<BrokenRule> brokenRules = new List<BrokenRule>();
      //Save all galleries to the database.
      var manager = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>();

      foreach (ReportingOutputTaskGallery gallery in galleries)
      {
        brokenRules = manager.Update(gallery);
        if (brokenRules == null || brokenRules.Count > 0)
        {
          MessageBoxEx.ShowErrorMessages(Infrastructure.Resources.Resource.System_Error_SavingData, brokenRules);
          break;
        }
      }

      return brokenRules;
    }

    private void OnSelectedPrivateGalleryPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Null selections are ignored, so clearing the public list's selection below does not undo
      // this selection or reset _selectedGallery.
      if (e.PropertyName == "SelectedGallery" && _privateGalleriesUCViewModel.SelectedGallery != null)
      {
        _selectedGallery = _privateGalleriesUCViewModel.SelectedGallery;
        _publicGalleriesUCViewModel.SelectedGallery = null;
        EditDeleteCanExecuteCommandChanged();
      }
    }

    private void OnSelectedPublicGalleryPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "SelectedGallery" && _publicGalleriesUCViewModel.SelectedGallery != null)
      {
        _selectedGallery = _publicGalleriesUCViewModel.SelectedGallery;
        _privateGalleriesUCViewModel.SelectedGallery = null;
        EditDeleteCanExecuteCommandChanged();
      }
    }

    private void EditDeleteCanExecuteCommandChanged()
    {
      EditCommand.RaiseCanExecuteChanged();
      DeleteCommand.RaiseCanExecuteChanged();
    }

    private void OnOk(object parameter)
    {
      // Private galleries are saved first, and public ones only when permitted and the private
      // save returned an empty rule list. The dialog closes with true only if everything saved;
      // otherwise it stays open, with earlier saves already applied.
      var brokenRules = SaveOutputTaskGalleries(_privateGalleriesUCViewModel.Galleries);

      if (_allowPublicEditing)
      {
        if (brokenRules != null && brokenRules.Count == 0)
        {
          brokenRules = SaveOutputTaskGalleries(_publicGalleriesUCViewModel.Galleries);
        }
      }

      if (brokenRules != null && brokenRules.Count == 0)
      {
        Close(true);
      }
    }

    private void OnNew(object parameter)
    {
      var window = new EditOutputTaskGalleryWindow();

      // The dialog starts from a fresh gallery and receives both lists' next sequence values and
      // the public-edit permission.
      window.ViewModel = new EditOutputTaskGalleryViewModel(new ReportingOutputTaskGallery(), EditMode.AddNew, _privateGalleriesUCViewModel.NextSequenceValue, _publicGalleriesUCViewModel.NextSequenceValue, _allowPublicEditing);

      var result = window.ShowDialog();

      if (result.GetValueOrDefault(false))
      {
        var newGallery = window.ViewModel.TaskGallery;

        if (newGallery != null)
        {
          var galleryCopy = newGallery.Clone() as ReportingOutputTaskGallery;

          // The gallery's owner picks the target list: the current user's id means private, and
          // any other value, including null, means public.
          if (newGallery.UsersId == _currentUserId)
          {
            _privateGalleriesUCViewModel.AddGallery(galleryCopy);
          }
          else
          {
            _publicGalleriesUCViewModel.AddGallery(galleryCopy);
          }

          UpdateCancelButtonText();
        }
      }
    }

    /// <summary>
    /// Galleries that are not user-defined can only be edited by a LormeNix user.
    /// </summary>
    private bool CanExecuteEdit(object parameter)
    {
      // For example, a gallery with IsUserDefined false can be edited only when _isLormeNixUser is
      // true, and with no selection Edit is always disabled.
      if (_selectedGallery == null || (!_selectedGallery.IsUserDefined && !_isLormeNixUser))
      {
        //We can't edit read only galleries, and can't possibly edit something not selected.
        return false;
      }

      return true;
    }

    private void OnEdit(object parameter)
    {
      var window = new EditOutputTaskGalleryWindow();

      // The dialog receives the listed instance itself, not a copy.
      window.ViewModel = new EditOutputTaskGalleryViewModel(_selectedGallery, EditMode.Edit, _privateGalleriesUCViewModel.NextSequenceValue, _publicGalleriesUCViewModel.NextSequenceValue, _allowPublicEditing);

      bool wasPrivate = false;

      // The owner is captured before the dialog opens, because the dialog works on this same
      // instance and its result may carry a different UsersId.
      if (_selectedGallery.UsersId == _currentUserId)
      {
        wasPrivate = true;
      }

      var result = window.ShowDialog();

      if (result.GetValueOrDefault(false))
      {
        var selectedGallery = window.ViewModel.TaskGallery;

        if (selectedGallery != null)
        {
          var galleryCopy = selectedGallery.Clone() as ReportingOutputTaskGallery;

          // There are four cases by old and new owner. Private to private and public to public
          // replace in place, while a change of owner removes the old instance from one list and
          // adds the copy to the other. Remove and Replace use _selectedGallery, the instance that
          // was in the list.
          if (selectedGallery.UsersId == _currentUserId)
          {
            //The user wants to edit the gallery to be 'Private'
            if (wasPrivate)
            {
              _privateGalleriesUCViewModel.ReplaceGallery(_selectedGallery, galleryCopy);
            }
            else
            {
              _publicGalleriesUCViewModel.RemoveGallery(_selectedGallery);
              _privateGalleriesUCViewModel.AddGallery(galleryCopy);
            }
          }
          else
          {
            if (wasPrivate)
            {
              _privateGalleriesUCViewModel.RemoveGallery(_selectedGallery);
              _publicGalleriesUCViewModel.AddGallery(galleryCopy);
            }
            else //public to public
            {
              _publicGalleriesUCViewModel.ReplaceGallery(_selectedGallery, galleryCopy);
            }
          }

          // The copy is now the instance held in the list, so later Edit and Delete must target
          // it.
          _selectedGallery = galleryCopy;
          UpdateCancelButtonText();
        }
      }
    }

    private bool CanExecuteDelete(object parameter)
    {
      //Only if the thing we currently have selected is not null, and is not readonly do we support delete.
      if ((_selectedGallery != null) && _selectedGallery.IsUserDefined)
      {
        // The manager is asked every time the command's availability is queried, and a null result
        // counts as no broken rules.
        var result = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>().ValidateForDelete(_selectedGallery) as IList<BrokenRule>;
        if (result == null || result.Count == 0)
        {
          return true;
        }
      }

      return false;
    }

    private void OnDelete(object parameter)
    {
      // Only galleries whose Tasks is null or empty can be deleted; a populated gallery only
      // produces a message.
      if (_selectedGallery.Tasks == null || _selectedGallery.Tasks.Count() == 0)
      {
        if (MessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString("OutputTaskGallery_DeleteConfirmation"), _selectedGallery.DisplayName), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
        {
          // The deletion reaches the manager at once and is not deferred to OK.
          var brokenRules = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>().Delete(_selectedGallery);
          if (brokenRules != null && brokenRules.Count == 0)
          {
            //We deleted the file, need to remove it from our list.
            if (_selectedGallery.UsersId == _currentUserId)
            {
              // The gallery is removed from the list matching its owner, and that list's selection
              // is cleared.
              _privateGalleriesUCViewModel.RemoveGallery(_selectedGallery);
              _privateGalleriesUCViewModel.SelectedGallery = null;
            }
            else
            {
              _publicGalleriesUCViewModel.RemoveGallery(_selectedGallery);
              _publicGalleriesUCViewModel.SelectedGallery = null;
            }

            // The deleted gallery must no longer drive Edit or Delete, so the selection is cleared
            // and both commands are re-evaluated.
            _selectedGallery = null;
            EditDeleteCanExecuteCommandChanged();
            UpdateCancelButtonText();

            return;
          }

          // Reached when Delete returns null or broken rules; in that case the lists are left
          // unchanged.
          MessageBoxEx.ShowErrorMessages(Infrastructure.Resources.Resource.System_Error_SavingData, brokenRules);
        }
      }
      else
      {
        MessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString("OutputTaskGallery_DeletingPopulatedGalleryErrorFormat"), _selectedGallery.DisplayName), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
      }
    }
    #endregion
  }
}
