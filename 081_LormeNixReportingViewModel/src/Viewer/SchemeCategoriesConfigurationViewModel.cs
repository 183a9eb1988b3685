/*
 * Drives a dialog for arranging scheme categories and the output schemes each one includes,
 * working on cloned copies of the active categories. The constructor loads and renumbers the
 * categories, selects the first one and builds two collection views for it: the included
 * relations, filtered and sorted by Sequence, and the available schemes, which are allowed, active
 * and not yet in the category, sorted by Name. The SelectedCategory setter only raises
 * notifications, so the views are rebuilt when SchemeCategoryItemSelectionChangedCommand runs or
 * after a scheme is removed. The nested commands change the working collections in memory, except
 * category deletion, which goes straight to the manager. OK validates that every active scheme
 * sits in some category, writes each category's list position into its Sequence, saves the whole
 * list and closes the dialog.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Commands;
#endregion
namespace LormeNix.Reporting.ViewModel.Viewer
  {
  public class SchemeCategoriesConfigurationViewModel : BaseViewModel<SchemeCategory>
    {
    #region Data Members
    /// <summary>
    /// Read once in the constructor and used by the edit and delete commands to let a LormeNix user
    /// change built-in categories.
    /// </summary>
    private readonly bool _isLormeNixUser;

    /// <summary>
    /// Working clones of the active categories; a category's position in this collection becomes
    /// its Sequence when saved.
    /// </summary>
    private ObservableCollection<SchemeCategory> _allSchemeCategories;
    /// <summary>
    /// Replaced with a fresh list from the manager each time RefreshAvailableSchemes runs for a
    /// selected category.
    /// </summary>
    private EntityCollection<OutputScheme> _availableSchemes;
    /// <summary>
    /// Recreated by RefreshSelectedSchemes over the selected category's relation collection, so
    /// bindings need the IncludedRelationsView notification to pick up each new instance.
    /// </summary>
    private ListCollectionView _includedRelationsView;
    private ListCollectionView _availableSchemesView;
    private SchemeCategory _selectedCategory;
    private OutputScheme _selectedAvailableScheme;
    private SchemeCategoryRelation _selectedIncludedRelation;
    #endregion Data Members

    #region Constructors
    /// <summary>
    /// The order matters: categories must be loaded before the first one is selected, and both
    /// refresh calls read _selectedCategory. With no active categories, both refreshes return early
    /// and the two views stay null.
    /// </summary>
    public SchemeCategoriesConfigurationViewModel(SchemeCategory categoryToEdit, EditMode mode) :
      base(categoryToEdit, mode)
      {
      GetAllClonedSchemeCategories();
      _availableSchemes = GetAvailableSchemes();

      if (_allSchemeCategories != null && _allSchemeCategories.Count > 0)
        {
        // Only the field is set here, so no change notification is raised during construction.
        _selectedCategory = _allSchemeCategories[0];
        }

      _isLormeNixUser = SecurityContext.Instance.IsLormeNixUser;

      RefreshSelectedSchemes();
      RefreshAvailableSchemes(null);

      // OK is a plain delegate command; the other commands are created lazily from their getters.
      OkCommand = new DelegateCommand(ExecuteOkCommand);
      }
    #endregion Constructors

    #region Properties
    /// <summary>
    /// Exposes the observable collection through IList, so the nested commands' inserts,
    /// replacements and removals still raise collection-changed events for the bound view.
    /// </summary>
    public IList<SchemeCategory> AllSchemeCategories
      {
      get { return _allSchemeCategories; }
      }

    public EntityCollection<OutputScheme> AvailableSchemes
      {
      get { return _availableSchemes; }
      set
        {
        _availableSchemes = value;
        OnNonEntityPropertyChanged("AvailableSchemes");
        }
      }

    public ListCollectionView AvailableSchemesView
      {
      get { return _availableSchemesView; }
      }

    public ListCollectionView IncludedRelationsView
      {
      get { return _includedRelationsView; }
      }

    /// <summary>
    /// Setting a different category raises notifications only; the relation and available-scheme
    /// views keep showing the old category until they are refreshed.
    /// </summary>
    public SchemeCategory SelectedCategory
      {
      get
        {
        return _selectedCategory;
        }

      set
        {
        if (_selectedCategory != value)
          {
          _selectedCategory = value;
          OnNonEntityPropertyChanged("SelectedCategory");
          OnNonEntityPropertyChanged("IncludedRelations");
          }
        }
      }

    public OutputScheme SelectedAvailableScheme
      {
      get
        {
        return _selectedAvailableScheme;
        }

      set
        {
        if (_selectedAvailableScheme != value)
          {
          _selectedAvailableScheme = value;
          OnNonEntityPropertyChanged("SelectedAvailableScheme");
          }
        }
      }

    public SchemeCategoryRelation SelectedIncludedRelation
      {
      get
        {
        return _selectedIncludedRelation;
        }

      set
        {
        if (_selectedIncludedRelation != value)
          {
          _selectedIncludedRelation = value;
          OnNonEntityPropertyChanged("SelectedIncludedRelation");
          }
        }
      }

    public bool IsLormeNixUser
      {
      get { return _isLormeNixUser; }
      }

    #region Commands
    private ICommand _moveCategoryLeftCommand;
    /// <summary>
    /// Each command getter creates its command on first access and returns that same instance
    /// afterwards.
    /// </summary>
    public ICommand MoveCategoryLeftCommand
      {
      get
        {
        if (_moveCategoryLeftCommand == null)
          {
          _moveCategoryLeftCommand = new MoveCategoryLeftCmd(this);
          }

        return _moveCategoryLeftCommand;
        }
      }

    private ICommand _moveCategoryRightCommand;
    public ICommand MoveCategoryRightCommand
      {
      get
        {
        if (_moveCategoryRightCommand == null)
          {
          _moveCategoryRightCommand = new MoveCategoryRightCmd(this);
          }

        return _moveCategoryRightCommand;
        }
      }

    private ICommand _addSchemeCategoryCommand;
    public ICommand AddSchemeCategoryCommand
      {
      get
        {
        if (_addSchemeCategoryCommand == null)
          {
          _addSchemeCategoryCommand = new AddSchemeCategoryCmd(this);
          }

        return _addSchemeCategoryCommand;
        }
      }

    private ICommand _editSchemeCategoryCommand;
    public ICommand EditSchemeCategoryCommand
      {
      get
        {
        if (_editSchemeCategoryCommand == null)
          {
          _editSchemeCategoryCommand = new EditSchemeCategoryCmd(this);
          }

        return _editSchemeCategoryCommand;
        }
      }

    private ICommand _deleteSchemeCategoryCommand;
    public ICommand DeleteSchemeCategoryCommand
      {
      get
        {
        if (_deleteSchemeCategoryCommand == null)
          {
          _deleteSchemeCategoryCommand = new DeleteSchemeCategoryCmd(this);
          }

        return _deleteSchemeCategoryCommand;
        }
      }

    private ICommand _cancelCommand;
    public ICommand CancelCommand
      {
      get
        {
        if (_cancelCommand == null)
          {
          _cancelCommand = new CancelCmd(this);
          }

        return _cancelCommand;
        }
      }

    private ICommand _schemeCategoryItemSelectionChangedCommand;
    public ICommand SchemeCategoryItemSelectionChangedCommand
      {
      get
        {
        if (_schemeCategoryItemSelectionChangedCommand == null)
          {
          _schemeCategoryItemSelectionChangedCommand = new SchemeCategoryItemSelectionChangedCmd(this);
          }

        return _schemeCategoryItemSelectionChangedCommand;
        }
      }

    private ICommand _addSchemeToCategoryCommand;
    public ICommand AddSchemeToCategoryCommand
      {
      get
        {
        if (_addSchemeToCategoryCommand == null)
          {
          _addSchemeToCategoryCommand = new AddSchemeToCategoryCmd(this);
          }

        return _addSchemeToCategoryCommand;
        }
      }

    private ICommand _removeSchemeFromCategoryCommand;
    public ICommand RemoveSchemeFromCategoryCommand
      {
      get
        {
        if (_removeSchemeFromCategoryCommand == null)
          {
          _removeSchemeFromCategoryCommand = new RemoveSchemeFromCategoryCmd(this);
          }

        return _removeSchemeFromCategoryCommand;
        }
      }

    private ICommand _moveSchemeUpCommand;
    public ICommand MoveSchemeUpCommand
      {
      get
        {
        if (_moveSchemeUpCommand == null)
          {
          _moveSchemeUpCommand = new MoveSchemeUpCmd(this);
          }

        return _moveSchemeUpCommand;
        }
      }

    private ICommand _moveSchemeDownCommand;
    public ICommand MoveSchemeDownCommand
      {
      get
        {
        if (_moveSchemeDownCommand == null)
          {
          _moveSchemeDownCommand = new MoveSchemeDownCmd(this);
          }

        return _moveSchemeDownCommand;
        }
      }
    #endregion Commands

    public DelegateCommand OkCommand { get; private set; }
    #endregion Properties

    #region Overrides of BaseViewModel
    /// <summary>
    /// Clears the error list before the base validation adds its own errors, so errors from an
    /// earlier OK click do not carry over.
    /// </summary>
    public override void Validate()
      {
      Errors.Clear();
      base.Validate();

      // Get all the schemes.
      OutputSchemeManagerBC schemeManager = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>();
      // The id list covers every output scheme. If it is null, no category-membership check is
      // done at all.
      Guid[] allSchemeIds = schemeManager.GetIdsByParent(null, Guid.Empty, false);

      if (allSchemeIds != null)
        {
        // Starts from every scheme id and removes each one found in a relation. Whatever is left
        // is a scheme that belongs to no category in the working list.
        HashSet<Guid> allSchemeIdssHashSet = new HashSet<Guid>(allSchemeIds);

        bool hasAllSchemeIds = false;
        // Get all the scheme relationships of existing categories.
        foreach (SchemeCategory category in _allSchemeCategories)
          {
          // Every relation is counted here, with no active or allowed filter, so a scheme whose
          // only relation is hidden in the included view still counts as categorised.
          foreach (SchemeCategoryRelation relation in category.SchemeCategoryRelations)
            {
            // Remove the ids of schemes that exist in relationships.
            allSchemeIdssHashSet.Remove(relation.OutputSchemeId);
            // Once every scheme has been matched, the scan stops early at both loop levels,
            // because nothing can remain unassigned.
            if (allSchemeIdssHashSet.Count == 0)
              {
              hasAllSchemeIds = true;
              break;
              }
            }

          if (hasAllSchemeIds)
            {
            break;
            }
          }

        // Verify the remaining active schemes that do not have any relationships.
        foreach (Guid id in allSchemeIdssHashSet)
          {
          OutputScheme scheme = schemeManager.Get(id);
          // Inactive or missing schemes may stay uncategorised. Only active ones produce a broken
          // rule, one per scheme.
          if (scheme != null && scheme.IsActive)
            {
            string errorMsg = string.Format(CultureInfo.InvariantCulture,
              ReportingResourceHelper.GetResourceString("OutputScheme_NotInCategory_Format"), scheme.Name);
            Errors.Add(new BrokenRule(errorMsg, null));
            }
          }
        }
      }

    /// <summary>
    /// Save is only reached after Validate reported no errors, as called from ExecuteOkCommand.
    /// </summary>
    public override bool Save()
      {
      // Update all the sequences in the view model.
      for (int i = 0; i < _allSchemeCategories.Count; i++)
        {
        _allSchemeCategories[i].Sequence = i;
        }

      SchemeCategoryManagerBC schemeCategoryManagerBC =
        ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>();
      // The whole working list goes to the manager in one call. A non-empty result means the
      // update was rejected, and the errors are reported to the user.
      List<BrokenRule> errors = schemeCategoryManagerBC.UpdateCategoriesInList(AllSchemeCategories);

      // If there's an expected error then we'll go ahead and add it to the current model
      if (errors != null && errors.Count > 0)
        {
        _errors.AddRange(errors.ToArray());

        // Return false because the user could not save the current format
        return false;
        }

      return true;
      }

    /// <summary>
    /// Passes true to the base check whatever closeResult is.
    /// </summary>
    public override bool CanClose(bool closeResult)
      {
      return base.CanClose(true);
      }

    #endregion Overrides of BaseViewModel

    #region Private Methods
    /// <summary>
    /// Loads only active categories and clones each one, so edits stay in memory until Save and
    /// Cancel leaves the stored categories untouched.
    /// </summary>
    private void GetAllClonedSchemeCategories()
      {
      List<SchemeCategory> allClonedCategories = new List<SchemeCategory>();
      SchemeCategoryManagerBC categegoryManager = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>();

      foreach (Guid schemeCategoryId in categegoryManager.GetIdsByParent(null, Guid.Empty, false))
        {
        SchemeCategory schemeCategory = categegoryManager.Get(schemeCategoryId);
        if (schemeCategory.IsActive)
          {
          // Make a clone of the category so this way we don't require 
          // a database call every time we perform any action during the edit
          SchemeCategory clonedSchemeCategory = schemeCategory.Clone() as SchemeCategory;
          allClonedCategories.Add(clonedSchemeCategory);
          }
        }

      // Sorting before renumbering keeps the stored order while closing gaps. For example, stored
      // sequences 2, 5 and 9 become 0, 1 and 2.
      allClonedCategories.Sort(SchemeCategoryBC.CompareBySequence);

      // At this point all our active categories have been loaded from the database 
      // so we're going to loop over the list and update the sequence of each one
      // this way we can ensure there won't be any gab 
      for (int i = 0; i < allClonedCategories.Count; i++)
        {
        allClonedCategories[i].Sequence = i;
        }

      _allSchemeCategories = new ObservableCollection<SchemeCategory>(allClonedCategories);
      }

    /// <summary>
    /// Moves the selected category one place left or right. The same object stays selected, so only
    /// its position changes. If the selection is not in the list, or the target would fall outside
    /// 0 to Count-1, nothing moves. For example, with three categories, moving the first one left
    /// gives toIndex -1, and the call does nothing.
    /// </summary>
    private void SwapSelectedCategory(bool swapWithLeft)
      {
      int maxIndex = _allSchemeCategories.Count - 1;
      int fromIndex = _allSchemeCategories.IndexOf(_selectedCategory);
      int toIndex = swapWithLeft ? (fromIndex - 1) : (fromIndex + 1);

      if (fromIndex >= 0
        && fromIndex <= maxIndex
        && toIndex >= 0
        && toIndex <= maxIndex)
        {
        // ObservableCollection.Move raises a single move notification instead of a remove and an
        // insert.
        _allSchemeCategories.Move(fromIndex, toIndex);
        }
      }

    /// <summary>
    /// Returns a new list on every call, with only schemes that are both allowed and active, in the
    /// manager's id order. Sorting is left to the view.
    /// </summary>
    private EntityCollection<OutputScheme> GetAvailableSchemes()
      {
      EntityCollection<OutputScheme> availableSchemeList = new EntityCollection<OutputScheme>();
      OutputSchemeManagerBC outputSchemeManager = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>();
      foreach (Guid outputSchemeId in outputSchemeManager.GetIdsByParent(null, Guid.Empty, false))
        {
        OutputScheme scheme = outputSchemeManager.Get(outputSchemeId);
        if (scheme.IsAllowed && scheme.IsActive)
          {
          // Include the scheme only if it has been allowed to use by LormeNix admin
          // and it is active
          availableSchemeList.Add(scheme);
          }
        }

      return availableSchemeList;
      }

    /// <summary>
    /// Finds the list entry with the same identity as the argument, so a clone or new instance
    /// still selects the matching entry. A null argument, or no match, leaves the selection
    /// unchanged.
    /// </summary>
    private void SelectCategory(SchemeCategory categoryToSelect)
      {
      if (categoryToSelect != null)
        {
        foreach (SchemeCategory category in _allSchemeCategories)
          {
          if (ManagerBCHelper.HasSameIdentity(category, categoryToSelect))
            {
            this.SelectedCategory = category;
            break;
            }
          }
        }
      }

    /// <summary>
    /// Rebuilds the available list from the manager and drops every scheme the selected category
    /// already references, whether or not that relation is visible. It then wraps the list in a new
    /// view sorted by Name, making schemeToSelect current, or the first item when none is given.
    /// </summary>
    private void RefreshAvailableSchemes(OutputScheme schemeToSelect)
      {
      if (_selectedCategory == null)
        {
        return;
        }

      _availableSchemes = GetAvailableSchemes();

      // Remove the schemes that currently belong to the selected category.
      foreach (SchemeCategoryRelation existingRelation in _selectedCategory.SchemeCategoryRelations)
        {
        // The break right after Remove ends the inner enumeration at once, which avoids going on
        // over a collection that has just been modified. Each relation removes at most one
        // matching scheme.
        foreach (OutputScheme scheme in _availableSchemes)
          {
          if (ManagerBCHelper.HasSameIdentity(scheme, existingRelation.OutputScheme))
            {
            _availableSchemes.Remove(scheme);
            break;
            }
          }
        }

      // Both the list and the view are replaced, so each raises its own notification for bindings
      // to rebind.
      OnNonEntityPropertyChanged("AvailableSchemes");

      _availableSchemesView = new ListCollectionView(_availableSchemes);
      _availableSchemesView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
      if (schemeToSelect != null)
        {
        _availableSchemesView.MoveCurrentTo(schemeToSelect);
        }
      else
        {
        _availableSchemesView.MoveCurrentToFirst();
        }

      OnNonEntityPropertyChanged("AvailableSchemesView");
      }

    /// <summary>
    /// Does nothing when no category is selected, leaving the previous view in place.
    /// </summary>
    private void RefreshSelectedSchemes()
      {
      if (_selectedCategory == null)
        {
        return;
        }

      // Apply filter so we only display the Active ones
      _includedRelationsView = new ListCollectionView(_selectedCategory.SchemeCategoryRelations);
      // Relations that fail the helper's active-and-allowed check stay in the category's
      // collection but are hidden. View positions therefore count visible relations only.
      _includedRelationsView.Filter = LormeNixOwnershipHelper.IsSchemeCategoryRelationActiveAndAllowed;
      _includedRelationsView.SortDescriptions.Add(new SortDescription("Sequence", ListSortDirection.Ascending));
      // Makes the first visible relation current; if the filter hides everything, nothing is
      // current.
      _includedRelationsView.MoveCurrentToFirst();
      OnNonEntityPropertyChanged("IncludedRelationsView");
      }

    /// <summary>
    /// index is a position in the filtered, sorted view. Moving up swaps the item with the one
    /// above, and passing index - 1 first lets the selection follow the moved item.
    /// </summary>
    private void MoveSchemeUp(int index)
      {
      SwapSchemesInList(index - 1, index);
      }

    /// <summary>
    /// Passing index + 1 first lets the selection follow the item as it moves down one row.
    /// </summary>
    private void MoveSchemeDown(int index)
      {
      SwapSchemesInList(index + 1, index);
      }

    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
      Justification = "The returned object by the GetItemAt() is reused inside the collection " +
      "therefore it should not be disposed.")]
    private void SwapSchemesInList(int index1, int index2)
      {
      SchemeCategoryRelation relation1 = IncludedRelationsView.GetItemAt(index1) as SchemeCategoryRelation;
      SchemeCategoryRelation relation2 = IncludedRelationsView.GetItemAt(index2) as SchemeCategoryRelation;

      // Get the relation sequences.
      int sequence1 = relation1.Sequence;
      int sequence2 = relation2.Sequence;

      // Switch the relation sequences.
      relation1.Sequence = sequence2;
      relation2.Sequence = sequence1;

      // Refresh the data collection and maintain the selected index.
      IncludedRelationsView.Refresh();
      // Moving to -1 first makes sure a current-changed event fires even when the current position
      // is already index1.
      IncludedRelationsView.MoveCurrentToPosition(-1);
      IncludedRelationsView.MoveCurrentToPosition(index1);

      // Also force a refresh on the included schemes UI. Sorting might not have caused a refresh
      // to happen.
      OnPropertyChanged("IncludedRelationsView");
      }

    /// <summary>
    /// Each step runs only if the one before it passed: validation errors stop the save, and a
    /// failed save keeps the dialog open with the manager's errors shown.
    /// </summary>
    private void ExecuteOkCommand(object parameter)
      {
      Validate();

      if (!this.HasErrors)
        {
        if (Save())
          {
          Close();
          }
        }
      }
    #endregion Private Methods

    #region Nested Classes
    #region Category Commands
    /// <summary>
    /// Inserts a new category right after the selected one, or at the front when nothing is
    /// selected, because IndexOf returns -1 and -1 + 1 is 0.
    /// </summary>
    internal class AddSchemeCategoryCmd : BaseCommand<SchemeCategoriesConfigurationViewModel>
      {
      #region Constructors
      public AddSchemeCategoryCmd(SchemeCategoriesConfigurationViewModel viewModel)
        : base(viewModel)
        {
        }
      #endregion Constructors

      #region Overrides of DelegateCommand
      public override void Execute(object parameter)
        {
        SchemeCategory selectedCategory = ViewModel.SelectedCategory;
        int insertPos = ViewModel.AllSchemeCategories.IndexOf(selectedCategory) + 1;

        SchemeCategory categoryToAdd = new SchemeCategory();
        // This Sequence value is only provisional; Save renumbers every category from its list
        // position.
        categoryToAdd.Sequence = insertPos;

        SchemeCategoryConfigurationWindow view = new SchemeCategoryConfigurationWindow();
        SchemeCategoryConfigurationViewModel viewModel = new SchemeCategoryConfigurationViewModel(categoryToAdd, EditMode.AddNew);
        view.Owner = WindowHelper.GetActiveWindow();
        view.DataContext = viewModel;
        view.ShowDialog();

        // If the child dialog is cancelled, the new category is thrown away and the list is
        // unchanged.
        if (viewModel.ChangesSaved)
          {
          ViewModel.AllSchemeCategories.Insert(insertPos, categoryToAdd);
          ViewModel.SelectCategory(categoryToAdd);
          }
        }
      #endregion Overrides of DelegateCommand
      }

    /// <summary>
    /// Edits a clone in the child dialog. If it is cancelled, the list entry is left as it was; if
    /// it is saved, the clone takes the entry's place at the same index.
    /// </summary>
    internal class EditSchemeCategoryCmd : BaseCommand<SchemeCategoriesConfigurationViewModel>
      {
      #region Constructors
      public EditSchemeCategoryCmd(SchemeCategoriesConfigurationViewModel viewModel)
        : base(viewModel)
        {
        }
      #endregion Constructors

      #region Overrides of DelegateCommand
      /// <summary>
      /// Built-in categories can be edited only by a LormeNix user; user-defined ones by anyone.
      /// </summary>
      public override bool CanExecute(object parameter)
        {
        return ViewModel.SelectedCategory != null &&
          (ViewModel.SelectedCategory.IsUserDefined || ViewModel.IsLormeNixUser);
        }

      public override void Execute(object parameter)
        {
        // The category comes from the command parameter, while CanExecute checks SelectedCategory,
        // so the view is expected to pass the selected category. A parameter that is not in the
        // list is ignored.
        SchemeCategory categoryToEdit = parameter as SchemeCategory;
        if (categoryToEdit != null)
          {
          int index = ViewModel.AllSchemeCategories.IndexOf(categoryToEdit);
          if (index > -1)
            {
            SchemeCategory clonedCategory = categoryToEdit.Clone() as SchemeCategory;
            SchemeCategoryConfigurationWindow view = new SchemeCategoryConfigurationWindow();
            SchemeCategoryConfigurationViewModel viewModel = new SchemeCategoryConfigurationViewModel(clonedCategory, EditMode.Edit);
            view.Owner = WindowHelper.GetActiveWindow();
            view.DataContext = viewModel;
            view.ShowDialog();

            if (viewModel.ChangesSaved)
              {
              ViewModel.AllSchemeCategories[index] = clonedCategory;
              ViewModel.SelectCategory(clonedCategory);
              }
            }
          }
        }
      #endregion Overrides of DelegateCommand
      }

    /// <summary>
    /// Deletes a category in the store straight away rather than at Save, so Cancel does not bring
    /// it back.
    /// </summary>
    internal class DeleteSchemeCategoryCmd : BaseCommand<SchemeCategoriesConfigurationViewModel>
      {
      #region Constructors
      public DeleteSchemeCategoryCmd(SchemeCategoriesConfigurationViewModel viewModel)
        : base(viewModel)
        {
        }
      #endregion Constructors

      #region Overrides of DelegateCommand
      public override bool CanExecute(object parameter)
        {
        // Uses the same built-in or user-defined rule as editing.
        SchemeCategory category = ViewModel.SelectedCategory;
        if (category != null && (category.IsUserDefined || ViewModel.IsLormeNixUser))
          {
          // Only able to delete if there's at least another category. Do not allow to delete when
          // scheme relationships exist.
          return ViewModel.AllSchemeCategories.Count > 1 &&
            category.GetEditableSchemeCategoryRelations().Count == 0;
          }

        return false;
        }

      public override void Execute(object parameter)
        {
        // As with editing, the target comes from the parameter. The confirmation message is only
        // shown when that parameter is a category.
        SchemeCategory category = parameter as SchemeCategory;

        if (category != null &&
          WindowHelper.ShowDeleteConfirmationMessage(
          string.Format(ReportingResourceHelper.GetResourceString("SchemeCategory_Delete_Confirmation"), category.Name)))
          {
          SchemeCategoryManagerBC schemeCategoryManager =
            ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>();

          // Assuming that if there are no errors when updating, deletion will succeed.
          schemeCategoryManager.Update(category);
          schemeCategoryManager.Delete(category);

          int index = ViewModel.AllSchemeCategories.IndexOf(category);
          if (index > -1)
            {
            ViewModel.AllSchemeCategories.RemoveAt(index);

            // Get the previous item (if it exists) and select it. If there are no previous items
            // select the first item (null index value).
            SchemeCategory categoryToSelect = null;
            if (ViewModel.AllSchemeCategories.Count > 0)
              {
              // Selects the category that was before the deleted one. When the first one is
              // deleted, index - 1 is -1, so Math.Max gives 0 and the new first category is
              // selected. For example, deleting index 2 of four selects index 1 of the remaining
              // three.
              int selectedIndex = Math.Max(0, index - 1);
              categoryToSelect = ViewModel.AllSchemeCategories[selectedIndex];
              }

            ViewModel.SelectCategory(categoryToSelect);
            }
          }
        }
      #endregion Overrides of DelegateCommand
      }

    /// <summary>
    /// Closes without calling Save, so in-memory changes to categories and schemes are dropped,
    /// while deletions already sent to the manager remain.
    /// </summary>
    internal class CancelCmd : BaseCommand<SchemeCategoriesConfigurationViewModel>
      {
      #region Constructors
      public CancelCmd(SchemeCategoriesConfigurationViewModel viewModel)
        : base(viewModel)
        {
        }
      #endregion Constructors

      #region Overrides of DelegateCommand
      public override void Execute(object parameter)
        {
        ViewModel.Close();
        }
      #endregion Overrides of DelegateCommand
      }
    #endregion Category Commands

    #region Scheme Commands
    /// <summary>
    /// Runs when the selected category changes in the view and rebuilds both scheme views for the
    /// new selection, since the SelectedCategory setter does not do this itself.
    /// </summary>
    internal class SchemeCategoryItemSelectionChangedCmd : BaseCommand<SchemeCategoriesConfigurationViewModel>
      {
      #region Constructors
      public SchemeCategoryItemSelectionChangedCmd(SchemeCategoriesConfigurationViewModel viewModel)
        : base(viewModel)
        {
        }
      #endregion Constructors

      #region Overrides of DelegateCommand
      public override void Execute(object parameter)
        {
        ViewModel.RefreshAvailableSchemes(null);
        ViewModel.RefreshSelectedSchemes();
        }
      #endregion Overrides of DelegateCommand
      }

    /// <summary>
    /// Adds the selected available scheme to the selected category. The currently selected included
    /// scheme is passed along as well, as a position reference for SchemeCategoryBC.AddScheme.
    /// </summary>
    internal class AddSchemeToCategoryCmd : BaseCommand<SchemeCategoriesConfigurationViewModel>
      {
      #region Constructors
      public AddSchemeToCategoryCmd(SchemeCategoriesConfigurationViewModel viewModel)
        : base(viewModel)
        {
        }
      #endregion Constructors

      #region Overrides of DelegateCommand
      public override bool CanExecute(object parameter)
        {
        return ViewModel.SelectedCategory != null &&
          ViewModel.SelectedAvailableScheme != null;
        }

      public override void Execute(object parameter)
        {
        if (ViewModel.SelectedCategory == null)
          {
          return;
          }

        OutputScheme selectedInclusiveScheme = null;
        if (ViewModel.SelectedIncludedRelation != null)
          {
          selectedInclusiveScheme = ViewModel.SelectedIncludedRelation.OutputScheme;
          }

        // A null result is taken as success; only then is the dialog marked as changed and the new
        // relation made current.
        if (SchemeCategoryBC.AddScheme(ViewModel.SelectedCategory, ViewModel.SelectedAvailableScheme, selectedInclusiveScheme) == null)
          {
          ViewModel.HasChanges = true;

          // Select the scheme that was just added.
          ViewModel.IncludedRelationsView.Refresh();
          foreach (SchemeCategoryRelation relation in ViewModel.IncludedRelationsView)
            {
            if (relation.OutputScheme == ViewModel.SelectedAvailableScheme)
              {
              ViewModel.IncludedRelationsView.MoveCurrentTo(relation);
              break;
              }
            }
          }

        // Removes the scheme directly from the current list instead of rebuilding it, so the rest
        // of the available view keeps its order and items.
        ViewModel.AvailableSchemes.Remove(ViewModel.SelectedAvailableScheme);
        ViewModel.OnPropertyChanged("AvailableSchemes");
        }
      #endregion Overrides of DelegateCommand
      }

    /// <summary>
    /// Removes the selected relation's scheme from the category, then rebuilds both views. The
    /// removed scheme is passed in so it becomes current in the available list.
    /// </summary>
    internal class RemoveSchemeFromCategoryCmd : BaseCommand<SchemeCategoriesConfigurationViewModel>
      {
      #region Constructors
      public RemoveSchemeFromCategoryCmd(SchemeCategoriesConfigurationViewModel viewModel)
        : base(viewModel)
        {
        }
      #endregion Constructors

      #region Overrides of DelegateCommand
      public override bool CanExecute(object parameter)
        {
        return ViewModel.SelectedCategory != null &&
          ViewModel.SelectedIncludedRelation != null;
        }

      /// <summary>
      /// The scheme is read before removal, because the relation may no longer be reachable once
      /// SchemeCategoryBC.RemoveScheme has run.
      /// </summary>
      public override void Execute(object parameter)
        {
        if (ViewModel.SelectedIncludedRelation == null)
          {
          return;
          }

        OutputScheme schemeToRemove = ViewModel.SelectedIncludedRelation.OutputScheme;
        if (SchemeCategoryBC.RemoveScheme(ViewModel.SelectedCategory, schemeToRemove) == null)
          {
          ViewModel.HasChanges = true;
          }

        ViewModel.RefreshAvailableSchemes(schemeToRemove);
        ViewModel.RefreshSelectedSchemes();
        }
      #endregion Overrides of DelegateCommand
      }

    internal class MoveSchemeUpCmd : BaseCommand<SchemeCategoriesConfigurationViewModel>
      {
      #region Constructors
      public MoveSchemeUpCmd(SchemeCategoriesConfigurationViewModel viewModel)
        : base(viewModel)
        {
        }
      #endregion Constructors

      #region Overrides of DelegateCommand
      /// <summary>
      /// The parameter must be a boxed int giving the selected relation's position in
      /// IncludedRelationsView. A null parameter makes the cast throw. Position 0 cannot move up.
      /// </summary>
      public override bool CanExecute(object parameter)
        {
        int index = (int)parameter;
        return ViewModel.SelectedCategory != null &&
          ViewModel.SelectedIncludedRelation != null &&
          index > 0;
        }

      public override void Execute(object parameter)
        {
        this.ViewModel.MoveSchemeUp((int)parameter);
        }
      #endregion Overrides of DelegateCommand
      }

    internal class MoveSchemeDownCmd : BaseCommand<SchemeCategoriesConfigurationViewModel>
      {
      #region Constructors
      public MoveSchemeDownCmd(SchemeCategoriesConfigurationViewModel viewModel)
        : base(viewModel)
        {
        }
      #endregion Constructors

      #region Overrides of DelegateCommand
      /// <summary>
      /// The last visible position cannot move down. For example, with four visible relations,
      /// positions 0 to 2 pass and position 3 fails.
      /// </summary>
      public override bool CanExecute(object parameter)
        {
        int index = (int)parameter;
        return ViewModel.SelectedCategory != null &&
          ViewModel.SelectedIncludedRelation != null &&
          index >= 0 && index < ViewModel.IncludedRelationsView.Count - 1;
        }

      public override void Execute(object parameter)
        {
        this.ViewModel.MoveSchemeDown((int)parameter);
        }
      #endregion Overrides of DelegateCommand
      }
    #endregion Scheme Commands

    #region Top Category Level Commands
    internal class MoveCategoryLeftCmd : BaseCommand<SchemeCategoriesConfigurationViewModel>
      {
      #region Constructors
      public MoveCategoryLeftCmd(SchemeCategoriesConfigurationViewModel viewModel)
        : base(viewModel)
        {
        }
      #endregion Constructors

      #region Overrides of DelegateCommand
      /// <summary>
      /// With no selection, IndexOf returns -1, so the command is disabled.
      /// </summary>
      public override bool CanExecute(object parameter)
        {
        return this.ViewModel.AllSchemeCategories.IndexOf(this.ViewModel.SelectedCategory) > 0;
        }

      public override void Execute(object parameter)
        {
        this.ViewModel.SwapSelectedCategory(true);
        // The selected object has not changed, only its position, so the notification is raised by
        // hand to make the view refresh its selection display.
        this.ViewModel.OnNonEntityPropertyChanged("SelectedCategory");
        }
      #endregion Overrides of DelegateCommand
      }

    internal class MoveCategoryRightCmd : BaseCommand<SchemeCategoriesConfigurationViewModel>
      {
      #region Constructors
      public MoveCategoryRightCmd(SchemeCategoriesConfigurationViewModel viewModel)
        : base(viewModel)
        {
        }
      #endregion Constructors

      #region Overrides of DelegateCommand
      /// <summary>
      /// With no selection, IndexOf returns -1, which is below maxIndex, so this may report true.
      /// SwapSelectedCategory then does nothing because its bounds check rejects fromIndex -1.
      /// </summary>
      public override bool CanExecute(object parameter)
        {
        int maxIndex = this.ViewModel.AllSchemeCategories.Count - 1;
        return this.ViewModel.AllSchemeCategories.IndexOf(this.ViewModel.SelectedCategory) < maxIndex;
        }

      public override void Execute(object parameter)
        {
        this.ViewModel.SwapSelectedCategory(false);
        this.ViewModel.OnNonEntityPropertyChanged("SelectedCategory");
        }
      #endregion Overrides of DelegateCommand
      }
    #endregion Top Category Level Commands
    #endregion Nested Classes
    }
  }
