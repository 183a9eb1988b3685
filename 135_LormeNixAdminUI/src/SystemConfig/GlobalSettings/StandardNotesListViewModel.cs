using Prism.Commands;

using LormeNix.Common.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Threading;
using System.ComponentModel;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
  /// <summary>
  /// Provides view model behavior for the standard note list user control.
  /// </summary>
  public class StandardNotesListViewModel : DeletableBaseViewModel, ISyncOnDemand, IAdminLockable
  {
    private readonly IAdminSyncManager _syncManager;
    private readonly EntityCollection<StandardNote> _standardNotesList = new EntityCollection<StandardNote>();
    private readonly DelegateCommand _newStandardNoteCommand;
    private readonly AdminLockingInfo _lockingInfo;
    private readonly ListCollectionView _categories;
    private readonly ListCollectionView _levels;
    private StandardNote _selectedStandardNote;
    private bool _isTitleFocused;

    /// <summary>
    /// Initializes a new instance of the <see cref="StandardNotesListViewModel" /> class.
    /// </summary>
    /// <param name="syncManager">The sync manager.</param>
    /// <param name="dependencies">The dependencies needed for savable view models.</param>
    public StandardNotesListViewModel(IAdminSyncManager syncManager, SavableViewModelDependencies dependencies) : base(dependencies)
    {
      _syncManager = syncManager;

      // Create commands
      _newStandardNoteCommand = new DelegateCommand(OnNewStandardNote);

      _categories = new ListCollectionView(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.NoteCategory));
      _categories.SortDescriptions.Add(new SortDescription("Value", ListSortDirection.Ascending));

      _levels = new ListCollectionView(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.Level));
      _levels.SortDescriptions.Add(new SortDescription("ItemOrder", ListSortDirection.Ascending));

      StandardNoteManagerBC standardNoteManagerBC = ManagerBCMapper.Instance.GetManagerBC<StandardNoteManagerBC, StandardNote>();
      foreach ( var guid in standardNoteManagerBC.GetIdsByParent() )
      {
        // Each note is a clone of what the manager returns, so edits stay on the list copy until
        // saved and DiscardChanges can copy the stored version back over it.
        _standardNotesList.Add(standardNoteManagerBC.Get(guid).Clone() as StandardNote);
      }

      // Empty list gives a null selection.
      SelectedStandardNote = _standardNotesList.FirstOrDefault();

      _lockingInfo = new AdminLockingInfo(AdminLockingInfo.StandardNotesListLockingId);
    }

    /// <summary>
    /// Gets the new standard note command.
    /// </summary>
    /// <value>The new standard note command.</value>
    public ICommand NewStandardNoteCommand
    {
      get { return _newStandardNoteCommand; }
    }

    /// <summary>
    /// Gets the Category list view.
    /// </summary>
    /// <value>The Category list view.</value>
    public ICollectionView CategoryListView
    {
      get { return _categories; }
    }

    /// <summary>
    /// Gets the standard Note entity collection.
    /// </summary>
    /// <value>The standardNote entity collection.</value>
    public EntityCollection<StandardNote> StandardNotesList
    {
      get { return _standardNotesList; }
    }

    /// <summary>
    /// Gets or sets the selected standard Note.
    /// </summary>
    /// <value>The selected standard Note.</value>
    public StandardNote SelectedStandardNote
    {
      get { return _selectedStandardNote; }
      set
      {
        var oldValue = _selectedStandardNote;
        // The non-short-circuit & makes Set run even when CancelChanges returns true, so the field
        // and notification change first and the old selection is then put back on the dispatcher,
        // letting the bound list snap back to the note being edited.
        if ( CancelChanges() & Set(ref _selectedStandardNote, value, () => SelectedStandardNote) )
        {
          // ApplicationIdle defers the revert until the current binding update has finished;
          // reverting in place would be overwritten by the control pushing its selection again.
          Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                                                     {
                                                       _selectedStandardNote = oldValue;
                                                       OnPropertyChanged(() => SelectedStandardNote);

                                                       IsTitleFocused = true;
                                                     }), DispatcherPriority.ApplicationIdle);
        }
        else
        {
          // A changed selection ends an insert in progress, so a later save is not treated as an
          // insert of the newly selected note.
          if ( Mode == Mode.AddNew )
          {
            Mode = Mode.View;
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the title is focused.
    /// </summary>
    /// <value><c>true</c> if the title is focused; otherwise, <c>false</c>.</value>
    public bool IsTitleFocused
    {
      get { return _isTitleFocused; }
      set { Set(ref _isTitleFocused, value, () => IsTitleFocused); }
    }

    #region IAdminLockable Impl

    /// <summary>
    /// Gets the information necessary to lock this view model for modification.
    /// </summary>
    public AdminLockingInfo LockingInfo
    {
      get { return _lockingInfo; }
    }

    #endregion

    #region ISyncOnDemand Impl

    /// <summary>
    /// Gets the types to refresh from the server when refreshing.
    /// </summary>
    /// <value>The entity types.</value>
    public Type[] EntityTypes
    {
      get { return new Type[] {}; }
    }

    /// <summary>
    /// Gets a value indicating whether the view model and its lower-level dependents are included in the inclusive synchronization.
    /// </summary>
    public bool InclusiveIndication
    {
      get { return false; }
    }



    /// <summary>
    /// Gets the level list view.
    /// </summary>
    /// <value>The level list view.</value>
    public ICollectionView LevelListView
    {
      get { return _levels; }
    }
    #endregion

    #region Overrides of DeletableBaseViewModel

    /// <summary>
    /// Called after delete is executed.
    /// </summary>
    /// <param name="info">The resulting information.</param>
    protected override void PostDelete(LormeNix.Foundation.Validation.ResultInfo info)
    {
      if ( !info.HasError && SelectedStandardNote != null )
      {
        // The flag is cleared before removing the note so the removal does not count as an unsaved
        // change.
        HasChanges = false;
        _standardNotesList.Remove(SelectedStandardNote);
      }
      base.PostDelete(info);
    }

    /// <summary>
    /// Discards the changes by revert any modifications to it.
    /// </summary>
    public override void DiscardChanges()
    {
      if ( SelectedStandardNote != null )
      {
        StandardNote standardNoteData = ManagerBCMapper.Instance.GetManagerBC<StandardNoteManagerBC, StandardNote>().Get(SelectedStandardNote.Id);
        if ( standardNoteData != null )
        {
          // Reverts in place by deep-copying the stored note over the edited one, so the list
          // keeps the same instance.
          ManagerBCHelper.DeepCopy(standardNoteData, SelectedStandardNote, EntityCacheFactory.Instance.GetCache<StandardNote>());
        }
        else
        {
          // No stored note means it was never saved, so discarding drops the new note from the
          // list and clears the change flag.
          HasChanges = false;
          _standardNotesList.Remove(SelectedStandardNote);
        }
      }
    }

    /// <summary>
    /// Gets the model.
    /// </summary>
    /// <returns>System.Object.</returns>
    protected override object GetModel()
    {
      return SelectedStandardNote;
    }

    #endregion

    private void OnNewStandardNote()
    {
      // True means the user chose to keep editing, so no new note is created.
      if ( CancelChanges() )
      {
        return;
      }

      var standardNote = new StandardNote { Content = string.Empty };

      // An empty list view stays without a current item, leaving Category or AutoAddLevel null on
      // the new note.
      if ( CategoryListView.CurrentItem == null && !CategoryListView.IsEmpty )
      {
        CategoryListView.MoveCurrentToFirst();
      }

      if ( LevelListView.CurrentItem == null && !LevelListView.IsEmpty )
      {
        LevelListView.MoveCurrentToFirst();
      }

      standardNote.Category = CategoryListView.CurrentItem as ApplicationSelectionListItem;

      standardNote.IsAutoAdd = false;

      standardNote.AutoAddLevel = LevelListView.CurrentItem as ApplicationSelectionListItem;

      // Adding before selecting makes the new note a member of the bound list when the selection
      // moves to it.
      _standardNotesList.Add(standardNote);
      SelectedStandardNote = standardNote;
      Mode = Mode.AddNew;
      HasChanges = true;
      IsTitleFocused = true;
    }

    /// <summary>
    /// Returns the models that must be refreshed during a sync.
    /// </summary>
    public IEnumerable<BaseEntity> GetModelsForRefreshing()
    {
      return _standardNotesList.ToArray();
    }

    /// <summary>
    /// Refreshes this instance.
    /// </summary>
    public void Refresh()
    {
      // The server refresh updates the entity cache; the loop then copies each cached value into
      // the list instances, which stay the same objects.
      _syncManager.RefreshCollectionWithoutParent(ManagerBCHelper.CreateEntityCollectionFillInfo(_standardNotesList));

      // Update models
      EntityCache<StandardNote> cache = EntityCacheFactory.Instance.GetCache<StandardNote>();
      foreach ( StandardNote standardNote in _standardNotesList )
      {
        ManagerBCHelper.DeepCopy(cache.GetValue(standardNote.Id), standardNote, cache);
      }

      // After a refresh the list matches the stored state, so nothing remains to save.
      HasChanges = false;
    }
  }
}
