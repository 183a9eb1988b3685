/*
 * Drives the WPF dialog that creates or edits an output scheme: its reports, collation flow,
 * delivery definition, shared image and category membership. The constructor loads clones of the
 * active categories and brings the scheme's delivery definition and flow into shape. It then
 * builds three child view models (report list, report selector, collation flow) and subscribes to
 * their events. Changes to the report list are fed into the flow and the runtime requirements, and
 * the requirements produce the context-panel strings. Commands run modal dialogs, reorder
 * categories, and finish with OK (Save) or Save As. Save validates, commits the flow, saves the
 * scheme through the base class, then writes category relations and report/flow changes and raises
 * update notifications.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.ViewModel.Viewer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace LormeNix.Reporting.ViewModel.Viewer
{
  /// <summary>
  /// The entity being edited is held by the base view model. Category membership and order live in
  /// local clones, and report and flow edits live in the child view models. None of these are
  /// written until Save or Save As.
  /// </summary>
  public class OutputSchemeConfigurationViewModel : BaseViewModel<OutputScheme>
  {
    #region fields

    /// <summary>
    /// Clones of the active categories, renumbered to Sequence 0..n-1 at load. Their list order is
    /// what UpdateSequenceCategories writes back into Sequence on save. The move commands and the
    /// add, edit and delete commands all change this collection.
    /// </summary>
    private ObservableCollection<SchemeCategory> _allSchemeCategories;
    /// <summary>
    /// A second view over the same items, sorted by UiName. Both views share their items, so a
    /// SelectedCategory from either one is found by IndexOf in _allSchemeCategories.
    /// </summary>
    private ListCollectionView _sortedSchemeCategories;
    /// <summary>
    /// Report category descriptors sorted by sequence. They are handed to the report selector as
    /// its category list.
    /// </summary>
    private List<ReportingItemCategoryDescriptor> _reportCategoryDescriptors;
    private SchemeCategory _selectedCategory;
    private OutputReportsListViewModel _outputReportsListViewModel;
    private CollationFlowViewModel _collationFlowViewModel;
    private string _allowedContextTypes;
    private string _inferredPrimaryContext;
    private string _inferredSecondaryContext;
    private string _primaryDataProviderName;
    private string _secondaryDataProviderName;
    private bool _hasSecondaryDataProvider;
    private bool _hasSecondaryContext;
    /// <summary>
    /// Runtime data derived from the scheme, such as providers and inferred contexts. The collation
    /// flow view model holds the same instance, so RefreshSchemeData here also changes what the
    /// flow sees.
    /// </summary>
    private OutputSchemeRuntimeRequirements _schemeRuntimeRequirements;
    private ReportingItemSelectionUCViewModel _reportingSelectionViewModel;
    /// <summary>
    /// Both display preferences are read from ReportDesignerSettings at the end of the constructor,
    /// and their setters write them back.
    /// </summary>
    private CategoryListViewMode _selectedViewMode;
    private bool _sortSchemeCategoriesAlphabetically;

    #endregion fields

    #region properties

    public ReportingItemSelectionUCViewModel ReportingSelectionViewModel
    {
      get { return _reportingSelectionViewModel; }
    }

    /// <summary>
    /// The dialog counts as dirty when this view model, the report list or the collation flow
    /// reports changes. Setting HasChanges only touches this view model's own flag, which is why
    /// SetHasChanges sets all three.
    /// </summary>
    public override bool HasChanges
    {
      get { return base.HasChanges || OutputReportsListViewModel.HasChanges || CollationFlowViewModel.HasChanges; }
    }

    public string WindowTitle
    {
      get
      {
        // Any mode other than AddNew gets the edit title.
        return Mode == EditMode.AddNew ? ReportingResourceHelper.GetResourceString("OutputScheme_AddNew_Title") : ReportingResourceHelper.GetResourceString("OutputScheme_Edit_Title");
      }
    }

    public bool InEditMode
    {
      get { return Mode == EditMode.Edit; }
    }

    public IList<SchemeCategory> AllSchemeCategories
    {
      get { return _allSchemeCategories; }
    }

    public ListCollectionView SortedSchemeCategories
    {
      get { return _sortedSchemeCategories; }
    }

    /// <summary>
    /// This property has no backing field. OnSelectedReportChanged raises its change notification
    /// whenever the selector's SelectedReportingItem changes, and it yields null while nothing is
    /// selected.
    /// </summary>
    public ReportDefinition SelectedReportDefinition
    {
      get
      {
        var selectedReportingItem = _reportingSelectionViewModel.SelectedReportingItem;
        return selectedReportingItem != null ? selectedReportingItem.Report : null;
      }
    }

    public SchemeCategory SelectedCategory
    {
      get
      {
        return _selectedCategory;
      }

      set
      {
        // The comparison is by reference, so assigning a distinct clone that compares equal still
        // raises the notification. EditSchemeCategoryCmd relies on this when it swaps in the
        // edited clone.
        if (!ReferenceEquals(_selectedCategory, value))
        {
          _selectedCategory = value;
          OnNonEntityPropertyChanged("SelectedCategory");
        }
      }
    }

    public OutputReportsListViewModel OutputReportsListViewModel
    {
      get
      {
        return _outputReportsListViewModel;
      }

      set
      {
        if (!ReferenceEquals(_outputReportsListViewModel, value))
        {
          _outputReportsListViewModel = value;
          OnNonEntityPropertyChanged("OutputReportsListViewModel");
        }
      }
    }

    /// <summary>
    /// This is assigned once in the constructor and shares the runtime requirements object with
    /// this view model.
    /// </summary>
    public CollationFlowViewModel CollationFlowViewModel
    {
      get { return _collationFlowViewModel; }
    }

    public string AllowedContextTypes
    {
      get
      {
        return _allowedContextTypes;
      }

      set
      {
        if (_allowedContextTypes != value)
        {
          _allowedContextTypes = value;
          OnNonEntityPropertyChanged("AllowedContextTypes");
        }
      }
    }

    public string InferredPrimaryContext
    {
      get
      {
        return _inferredPrimaryContext;
      }

      set
      {
        if (_inferredPrimaryContext != value)
        {
          _inferredPrimaryContext = value;
          OnNonEntityPropertyChanged("InferredPrimaryContext");
        }
      }
    }

    public string InferredSecondaryContext
    {
      get
      {
        return _inferredSecondaryContext;
      }

      set
      {
        if (_inferredSecondaryContext != value)
        {
          _inferredSecondaryContext = value;
          OnNonEntityPropertyChanged("InferredSecondaryContext");
        }
      }
    }

    public string PrimaryDataProviderName
    {
      get
      {
        return _primaryDataProviderName;
      }

      set
      {
        if (_primaryDataProviderName != value)
        {
          _primaryDataProviderName = value;
          OnNonEntityPropertyChanged("PrimaryDataProviderName");
        }
      }
    }

    public string SecondaryDataProviderName
    {
      get
      {
        return _secondaryDataProviderName;
      }

      set
      {
        if (_secondaryDataProviderName != value)
        {
          _secondaryDataProviderName = value;
          OnNonEntityPropertyChanged("SecondaryDataProviderName");

          // The flag follows the name: an empty string turns it off and any other new value turns
          // it on. It is evaluated only when the name actually changes.
          HasSecondaryDataProvider = value != string.Empty;
        }
      }
    }

    public bool HasSecondaryDataProvider
    {
      get
      {
        return _hasSecondaryDataProvider;
      }

      set
      {
        if (_hasSecondaryDataProvider != value)
        {
          _hasSecondaryDataProvider = value;
          OnNonEntityPropertyChanged("HasSecondaryDataProvider");
        }
      }
    }

    public bool HasSecondaryContext
    {
      get
      {
        return _hasSecondaryContext;
      }

      set
      {
        if(_hasSecondaryContext != value)
        {
          _hasSecondaryContext = value;
          OnNonEntityPropertyChanged("HasSecondaryContext");
        }
      }
    }

    /// <summary>
    /// This is the same limit of 50 that GetNewNameRoot uses when it builds Save As names.
    /// </summary>
    public int NameMaxLength
    {
      get { return 50; }
    }

    public int DescriptionMaxLength
    {
      get { return 200; }
    }

    public CategoryListViewMode SelectedViewMode
    {
      get
      {
        return _selectedViewMode;
      }

      set
      {
        // The setting is persisted only when the update helper reports a change, so the next
        // dialog opens in the last chosen mode.
        if (UpdateNonEntityProperty<CategoryListViewMode>("SelectedViewMode", ref _selectedViewMode, value))
        {
          ReportDesignerSettings.Instance.SchemeCategoryListViewMode = _selectedViewMode;
        }
      }
    }

    public bool SortSchemeCategoriesAlphabetically
    {
      get
      {
        return _sortSchemeCategoriesAlphabetically;
      }

      set
      {
        // While this is true, both move commands report that they cannot execute. A manual order
        // would not be visible in the alphabetically sorted view.
        if (UpdateNonEntityProperty<bool>("SortSchemeCategoriesAlphabetically", ref _sortSchemeCategoriesAlphabetically, value))
        {
          ReportDesignerSettings.Instance.SortSchemeCategoriesAlphabetically = _sortSchemeCategoriesAlphabetically;
        }
      }
    }

    #endregion properties

    #region Commands

    #region Change output image

    private ICommand _changeImageCommand;

    /// <summary>
    /// Every command property below creates its command on first read and reuses it after that.
    /// </summary>
    public ICommand ChangeImageCommand
    {
      get
      {
        if (_changeImageCommand == null)
        {
          _changeImageCommand = new ChangeImageCmd(this);
        }
        return _changeImageCommand;
      }
    }

    internal class ChangeImageCmd : BaseCommand<OutputSchemeConfigurationViewModel>
    {
      public ChangeImageCmd(OutputSchemeConfigurationViewModel viewModel)
        : base(viewModel) { }

      /// <summary>
      /// Opens the shared-image picker as a modal dialog, preselecting the scheme's current image.
      /// Only an OK result writes the chosen image into the scheme and passes it to the report list
      /// so it can replace its default target image. A cancel leaves both untouched.
      /// </summary>
      public override void Execute(object parameter)
      {
        var window = new SelectSharedImageWindow();
        var viewModel = new SharedImageViewModel();
        window.Owner = WindowHelper.GetActiveWindow();
        window.DataContext = viewModel;
        viewModel.SetInitialSelection(ViewModel.Entity.SharedImage);

        // ShowDialog returns a nullable bool. Null and false are both treated as cancel.
        if (window.ShowDialog().GetValueOrDefault(false))
        {
          ViewModel.Entity.SharedImage = viewModel.CurrentSharedImage;
          ViewModel.OutputReportsListViewModel.ReplaceDefaultTargetImage(viewModel.CurrentSharedImage);
        }
      }
    }

    #endregion Change output image

    #region Add scheme to category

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

    internal class AddSchemeToCategoryCmd : BaseCommand<OutputSchemeConfigurationViewModel>
    {
      public AddSchemeToCategoryCmd(OutputSchemeConfigurationViewModel viewModel)
        : base(viewModel) { }

      /// <summary>
      /// The parameter comes from the binding, and anything that is not a SchemeCategory is
      /// ignored. A null return from AddScheme is treated as success: the dialog is marked dirty
      /// and "Entity" is raised so bindings that depend on category membership are refreshed.
      /// </summary>
      public override void Execute(object parameter)
      {
        if (parameter is SchemeCategory category)
        {
          if (SchemeCategoryBC.AddScheme(category, ViewModel.Entity) == null)
          {
            ViewModel.HasChanges = true;
            ViewModel.OnNonEntityPropertyChanged("Entity");
          }
        }
      }
    }

    #endregion Add scheme to category

    #region Remove scheme from category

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

    internal class RemoveSchemeFromCategoryCmd : BaseCommand<OutputSchemeConfigurationViewModel>
    {
      public RemoveSchemeFromCategoryCmd(OutputSchemeConfigurationViewModel viewModel)
        : base(viewModel) { }

      /// <summary>
      /// This mirrors AddSchemeToCategoryCmd. Only a null result from RemoveScheme marks the dialog
      /// dirty and refreshes "Entity".
      /// </summary>
      public override void Execute(object parameter)
      {
        if (parameter is SchemeCategory category)
        {
          if (SchemeCategoryBC.RemoveScheme(category, ViewModel.Entity) == null)
          {
            ViewModel.HasChanges = true;
            ViewModel.OnNonEntityPropertyChanged("Entity");
          }
        }
      }
    }

    #endregion Remove scheme from category

    #region Add scheme category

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

    internal class AddSchemeCategoryCmd : BaseCommand<OutputSchemeConfigurationViewModel>
    {
      public AddSchemeCategoryCmd(OutputSchemeConfigurationViewModel viewModel)
        : base(viewModel) { }

      /// <summary>
      /// The new category goes directly after the selected one. With the selection at index 2 it is
      /// inserted at index 3. With no selection, IndexOf(null) is -1 and it goes to index 0.
      /// Sequence is set before the dialog opens so the dialog sees the intended position. A dialog
      /// closed without saving leaves the list unchanged.
      /// </summary>
      public override void Execute(object parameter)
      {
        var category = new SchemeCategory();

        int selectedCategoryIndex = ViewModel.AllSchemeCategories.IndexOf(ViewModel.SelectedCategory);

        int insertionPoint = (selectedCategoryIndex < 0 ? 0 : selectedCategoryIndex + 1);

        category.Sequence = insertionPoint;

        var window = new SchemeCategoryConfigurationWindow();
        var viewModel = new SchemeCategoryConfigurationViewModel(category, EditMode.AddNew);

        window.Owner = WindowHelper.GetActiveWindow();
        window.DataContext = viewModel;
        window.ShowDialog();

        if (viewModel.ChangesSaved)
        {
          // Insert shifts later items without renumbering their Sequence. The values are made
          // consistent again by UpdateSequenceCategories during Save.
          ViewModel.AllSchemeCategories.Insert(insertionPoint, category);
          ViewModel.SelectedCategory = category;
        }
      }
    }

    #endregion Add scheme category

    #region Edit scheme category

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

    internal class EditSchemeCategoryCmd : BaseCommand<OutputSchemeConfigurationViewModel>
    {
      public EditSchemeCategoryCmd(OutputSchemeConfigurationViewModel viewModel)
        : base(viewModel) { }

      /// <summary>
      /// Null or non-category parameters disable the command.
      /// </summary>
      public override bool CanExecute(object parameter)
      {
        var category = parameter as SchemeCategory;
        // Built-in categories can be edited only by LormeNix users.
        return category != null && (category.IsUserDefined || SecurityContext.Instance.IsLormeNixUser);
      }

      /// <summary>
      /// The dialog edits a clone, so a cancel leaves the listed category untouched. After a save,
      /// the clone replaces the original at the same index and is selected again by identity. A
      /// category that is not found in the list is ignored.
      /// </summary>
      public override void Execute(object parameter)
      {
        if (parameter is SchemeCategory category)
        {
          int cellIndex = ViewModel.AllSchemeCategories.IndexOf(category);

          if (cellIndex > -1)
          {
            var clonedCategory = category.Clone() as SchemeCategory;

            var window = new SchemeCategoryConfigurationWindow();
            var viewModel = new SchemeCategoryConfigurationViewModel(clonedCategory, EditMode.Edit);

            window.Owner = WindowHelper.GetActiveWindow();
            window.DataContext = viewModel;

            window.ShowDialog();

            if (viewModel.ChangesSaved)
            {
              ViewModel.AllSchemeCategories[cellIndex] = clonedCategory;
              // SelectCategory matches by identity, so it finds the clone that was just placed at
              // cellIndex.
              ViewModel.SelectCategory(clonedCategory);
            }
          }
        }
      }
    }

    #endregion Edit scheme category

    #region Delete scheme category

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

    internal class DeleteSchemeCategoryCmd : BaseCommand<OutputSchemeConfigurationViewModel>
    {
      public DeleteSchemeCategoryCmd(OutputSchemeConfigurationViewModel viewModel)
        : base(viewModel) { }

      public override bool CanExecute(object parameter)
      {
        var category = parameter as SchemeCategory;
        // At least one category must remain, and a category that still holds editable scheme
        // relations cannot be deleted.
        return category != null && (ViewModel.AllSchemeCategories.Count > 1 && category.GetEditableSchemeCategoryRelations().Count == 0);
      }

      /// <summary>
      /// Unlike add and edit, deletion is sent to the manager immediately after confirmation,
      /// before Save or Cancel. The category is then dropped from the list and its left neighbour
      /// is selected. Deleting index 2 selects index 1, and deleting index 0 selects the item now
      /// at index 0.
      /// </summary>
      public override void Execute(object parameter)
      {
        if (parameter is SchemeCategory category)
        {
          // The confirmation text is a format string that receives the category name as its
          // argument.
          if (WindowHelper.ShowDeleteConfirmationMessage(string.Format(ReportingResourceHelper.GetResourceString("SchemeCategory_Delete_Confirmation"), category.Name)))
          {
            ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>().Delete(category);
            int cellIndex = ViewModel.AllSchemeCategories.IndexOf(category);

            if (cellIndex > -1)
            {
              ViewModel.AllSchemeCategories.RemoveAt(cellIndex);

              SchemeCategory selectCategory = null;

              // If the list became empty, the selection is cleared by passing null to
              // SelectCategory.
              if (ViewModel.AllSchemeCategories.Count > 0)
              {
                int cellToSelect = Math.Max(0, cellIndex - 1);
                selectCategory = ViewModel.AllSchemeCategories[cellToSelect];
              }

              ViewModel.SelectCategory(selectCategory);
            }
          }
        }
      }
    }

    #endregion Delete scheme category

    #region Cancel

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

    internal class CancelCmd : BaseCommand<OutputSchemeConfigurationViewModel>
    {
      public CancelCmd(OutputSchemeConfigurationViewModel viewModel)
        : base(viewModel) { }

      public override void Execute(object parameter)
      {
        // Closes with a false result and saves nothing. Category deletions already sent by
        // DeleteSchemeCategoryCmd are not reverted.
        ViewModel.Close(false);
      }
    }

    #endregion Cancel

    #region OK

    private ICommand _okCommand;

    public ICommand OkCommand
    {
      get
      {
        if (_okCommand == null)
        {
          _okCommand = new OkCmd(this);
        }
        return _okCommand;
      }
    }

    internal class OkCmd : SaveAndCloseCmd<OutputScheme>
    {
      public OkCmd(OutputSchemeConfigurationViewModel viewModel)
        : base(viewModel) { }

      /// <summary>
      /// Shows the wait cursor around the work. Saving goes through the base save-and-close command
      /// only when the aggregate HasChanges is true. Otherwise the dialog closes with a true result
      /// without calling Save.
      /// </summary>
      public override void Execute(object parameter)
      {
        WindowHelper.GetActiveWindow().Cursor = Cursors.Wait;
        if (ViewModel.HasChanges)
        {
          base.Execute(parameter);
        }
        else
        {
          ViewModel.Close(true);
        }

        WindowHelper.GetActiveWindow().Cursor = Cursors.Arrow;
      }
    }

    #endregion OK

    #region Scheme Save As

    private ICommand _schemeSaveAsCommand;

    public ICommand SchemeSaveAsCommand
    {
      get
      {
        if (_schemeSaveAsCommand == null)
        {
          _schemeSaveAsCommand = new SchemeSaveAsCmd(this);
        }
        return _schemeSaveAsCommand;
      }
    }

    internal class SchemeSaveAsCmd : BaseCommand<OutputSchemeConfigurationViewModel>
    {
      public SchemeSaveAsCmd(OutputSchemeConfigurationViewModel viewModel)
        : base(viewModel){}

      /// <summary>
      /// Save As is available only when editing an existing scheme; in AddNew mode the command is
      /// disabled.
      /// </summary>
      public override bool CanExecute(object parameter)
      {
        // Cannot Save As new scheme
        if (ViewModel.Mode == EditMode.AddNew)
        {
          return false;
        }

        return true;
      }

      /// <summary>
      /// Validates the scheme as if it were a new one. If there are errors, they are shown and
      /// nothing happens. Otherwise a unique proposed name is offered in a name dialog. On OK,
      /// delivery file names are renamed from the old scheme name to the new one. The manager then
      /// creates the new scheme from the current entity, its category ids and the child view
      /// models' settings, and the dialog closes only when no broken rules come back.
      /// </summary>
      public override void Execute(object parameter)
      {
        ViewModel.Validate(true);
        if (!ViewModel.HasErrors)
        {
          // Get new name
          var oScheme = new OutputScheme();
          // For a scheme named N this proposes N if it is free, otherwise N plus the copy suffix,
          // then the suffix followed by 2, 3 and so on.
          ViewModel.DefineSaveAsSchemeName(oScheme);

          var saveAsVM = new EditSchemeNameViewModel(oScheme);
          var saveAsWindow = new EditSchemeNameWindow();

          saveAsWindow.DataContext = saveAsVM;

          if (saveAsWindow.ShowDialog().GetValueOrDefault(false))
          {
            // Get IDs of categories associated with the saved scheme
            HashSet<Guid> oAssociatedCategoryIds = ViewModel.RetrieveAssociatedCategoryIds();

            List<BrokenRule> brokenRules = new List<BrokenRule>();

            // This is needed because OT_Other does not save anything
            OutputScheme oOtherScheme = ViewModel.Entity;
            // The scheme-level definition is renamed first. The loop below skips reports that
            // share this same object because a second call could rename it again. If the new name
            // contains the old one, the Contains branch would match and replace the old name a
            // second time.
            if (oOtherScheme != null)
            {
              // Using the original scheme name
              OutputSchemeConfigurationViewModel.UpdateDeliveryDefinitionFilename(oOtherScheme.DeliveryDefinition, oOtherScheme.Name, saveAsVM.SchemeName);
            }

            // Iterate through output reports, calling the static method
            foreach (OutputReport outputReport in ViewModel.OutputReportsListViewModel.EntityListView)
            {
              // If it's the same as Other's, bypass this
              // Need to treat "Other" differently
              if (oOtherScheme == null || !ReferenceEquals(outputReport.DeliveryDefinition, oOtherScheme.DeliveryDefinition))
              {
                // Only renaming files if they are Save As or Email
                if (outputReport.DeliveryDefinition.TargetType == ReportEngine.Constants.TargetType.File || outputReport.DeliveryDefinition.TargetType == ReportEngine.Constants.TargetType.EmailAttach)
                {
                  // Only File and EmailAttach targets are renamed. Entity.Name is still the old
                  // name here, because the new name is only passed to SaveAsScheme.
                  OutputSchemeConfigurationViewModel.UpdateDeliveryDefinitionFilename(outputReport.DeliveryDefinition, ViewModel.Entity.Name, saveAsVM.SchemeName);
                }
              }
            }

            OutputScheme newScheme;

            // The edited report list and collation flow are passed as separate settings objects
            // alongside the entity. The associated category ids let the new scheme join the same
            // categories, including membership changes that have not been saved.
            brokenRules = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>().SaveAsScheme(saveAsVM.SchemeName, ViewModel.Entity, out newScheme, oAssociatedCategoryIds,
                ViewModel.OutputReportsListViewModel.SaveAsSettings(), ViewModel.CollationFlowViewModel.SaveAsSettings());

            if (brokenRules != null && brokenRules.Count > 0)
            {
              ViewModel.ShowErrorMessages(brokenRules);
            }
            else
            {
              // Closing with true ends the dialog once the copy has been created. The edits are
              // not saved to the original scheme through Save.
              ViewModel.Close(true);
            }
          }
        }
        else
        {
          // These are the errors collected by Validate(true) above.
          ViewModel.ShowErrorMessages(ViewModel.Errors);
        }
      }
    }

    #endregion Scheme Save As

    #region Move category left

    public ICommand MoveLeftSchemeCategoryCommand { get; private set; }

    /// <summary>
    /// Disabled while alphabetical sort is on, when nothing is selected, or when the selection is
    /// already first. IndexOf returns -1 for an unknown item, which also fails the &gt; 0 test.
    /// </summary>
    private bool CanExecuteMoveLeftSchemeCategory(object parameter)
    {
      return !SortSchemeCategoriesAlphabetically &&
          _selectedCategory != null &&
          _allSchemeCategories.IndexOf(_selectedCategory) > 0;
    }

    /// <summary>
    /// The parameter must be the ListBox. Without it nothing moves, because the list is scrolled
    /// after the move. Move keeps the same object selected, and SelectedCategory is raised so
    /// bindings re-evaluate after the reorder. HasChanges is set because the new order becomes the
    /// Sequence values on save.
    /// </summary>
    private void ExecuteMoveLeftSchemeCategory(object parameter)
    {
      int selectedIndex = _allSchemeCategories.IndexOf(_selectedCategory);

      if (selectedIndex > 0)
      {
        var listBox = parameter as ListBox;

        if (listBox != null)
        {
          _allSchemeCategories.Move(selectedIndex, selectedIndex - 1);
          listBox.ScrollIntoView(_selectedCategory);

          OnNonEntityPropertyChanged("SelectedCategory");
          HasChanges = true;
        }
      }
    }

    #endregion Move category left

    #region Move category right

    public ICommand MoveRightSchemeCategoryCommand { get; private set; }

    /// <summary>
    /// With 4 categories the last index is 3, so the command is enabled only for selections at
    /// indexes 0 to 2.
    /// </summary>
    private bool CanExecuteMoveRightSchemeCategory(object parameter)
    {
      if (!SortSchemeCategoriesAlphabetically)
      {
        var index = _allSchemeCategories.Count - 1;

        if (_selectedCategory != null)
        {
          int selectedIndex = _allSchemeCategories.IndexOf(_selectedCategory);

          return selectedIndex >= 0 && selectedIndex < index;
        }
      }
      return false;
    }

    /// <summary>
    /// Repeats the CanExecute bounds check before moving, because the selection may have changed
    /// since the check ran.
    /// </summary>
    private void ExecuteMoveRightSchemeCategory(object parameter)
    {
      int index = _allSchemeCategories.Count - 1;
      int selectedIndex = _allSchemeCategories.IndexOf(_selectedCategory);

      if (selectedIndex >= 0 && selectedIndex < index)
      {
        var listBox = parameter as ListBox;

        if (listBox != null)
        {
          _allSchemeCategories.Move(selectedIndex, selectedIndex + 1);
          listBox.ScrollIntoView(_selectedCategory);

          OnNonEntityPropertyChanged("SelectedCategory");
          HasChanges = true;
        }
      }
    }

    #endregion Move category right

    #region Select view mode

    public ICommand SelectViewModeCommand { get; private set; }

    /// <summary>
    /// The parameter is expected to be the enum member's name as a string, usually a
    /// CommandParameter. Non-string parameters or text that does not parse leave the mode
    /// unchanged.
    /// </summary>
    private void SelectViewMode(object parameter)
    {
      var stringParameter = parameter as string;
      CategoryListViewMode mode;
      if (stringParameter != null && Enum.TryParse(stringParameter, out mode))
      {
        SelectedViewMode = mode;
      }
    }

    #endregion Select view mode

    #region Sort categories alphabetically

    public ICommand SetSortCategoriesAlphabeticallyCommand { get; private set; }

    /// <summary>
    /// bool.TryParse accepts "True" or "false" in any letter case. Any other text or a non-string
    /// parameter is ignored.
    /// </summary>
    private void SetSortCategoriesAlphabetically(object parameter)
    {
      var stringParameter = parameter as string;
      bool sort;
      if (stringParameter != null && bool.TryParse(stringParameter, out sort))
      {
        SortSchemeCategoriesAlphabetically = sort;
      }
    }

    #endregion Sort categories alphabetically

    #endregion Commands

    #region constructors

    /// <summary>
    /// Prepares the editable scheme. It clones the active categories, ensures a delivery definition
    /// and an XML collation flow exist, decides whether the flow must be synchronised with the
    /// report list, and starts with HasChanges set if that work altered the scheme or left reports
    /// out of the flow.
    /// </summary>
    /// <summary>Opened by a reporting root (a host's viewer), which stays open beside it.</summary>
    public OutputSchemeConfigurationViewModel(OutputScheme schemeToEdit, EditMode mode, IReportingRootBase reportingRoot)
      : this(schemeToEdit, mode)
    {
    }

    /// <summary>
    /// The order of steps matters. Categories are loaded first because selecting the scheme's
    /// category reads Entity.Id. The delivery definition and the XML flow must exist before the
    /// runtime requirements and the children are built. The flow is synchronised only after every
    /// child exists, and the dirty state is set last so it reaches all three change flags.
    /// </summary>
    public OutputSchemeConfigurationViewModel(OutputScheme schemeToEdit, EditMode mode)
      : base(schemeToEdit, mode)
    {
      GetAllClonedSchemeCategories();
      // Moving the default view's current item to -1 means no item starts as current. The
      // selection is then driven only by SelectedCategory.
      CollectionViewSource.GetDefaultView(_allSchemeCategories).MoveCurrentToPosition(-1);

      if (schemeToEdit.DeliveryDefinition == null)
      {
        OutputSchemeManagerBC.GenerateDefaultDeliveryDefinition(schemeToEdit);
      }

      // Make sure collation flow defined as xml
      if (schemeToEdit.ObsoleteCollationFlow != null)
      {
        OutputSchemeManagerBC.UpgradeCollationFlowToXml(schemeToEdit);
      }

      // Initialize the scheme runtime requirements
      bool synchCollationFlow;
      bool discardCollationFlowChanges = false;
      bool requiresSave = false;

      if (mode == EditMode.AddNew)
      {
        // When creating a scheme we must ensure that the report name and
        // scheme name are the same
        synchCollationFlow = false;
        // With no reports there is nothing to order, so an empty flow marked as the default flow
        // is enough.
        if (schemeToEdit.OutputReports.Count == 0)
        {
          // Since we know that the editable copy of the scheme has
          // no associated reports we can simply built it's default flow
          schemeToEdit.CollationFlow = new CollationFlow();
          schemeToEdit.CollationFlow.DefaultFlow = true;
        }
        else
        {
          OutputSchemeManagerBC.RefreshCollationFlow(schemeToEdit, true);
          ReportDefinition repDef = schemeToEdit.SortedOutputReports[0].ReportDefinition;
          // CompareOrdinal is case-sensitive, so "Sales" and "sales" count as different names. The
          // warning is queued at Loaded priority so it appears once the window exists and can be
          // its owner.
          if (repDef != null && string.CompareOrdinal(schemeToEdit.Name, repDef.Name) != 0)
          {
            // Deferring display of this message until the window is fully initialized
            // Cannot access the Window object from here because it does not
            // know its owner
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(ShowWrapperSchemeNameChangedMessage));
          }

          // The flow was refreshed from the reports, so the new scheme starts dirty.
          requiresSave = true;
        }
      }
      else
      {
        // When editing an existing scheme we may give the user the opportunity
        // to drop any unused reports or add new ones as part of the process of
        // synching the collation flow with the scheme report list
        synchCollationFlow = !schemeToEdit.IsUserDefined && !SecurityContext.Instance.IsLormeNixUser;

        // Clone the scheme to see if anything changed when the synch returns
        var origClone = (OutputScheme)schemeToEdit.Clone();
        // These requirements, built from the unsynchronised clone, are kept only if the user
        // declines the automatic update. In that case the flow view model works from the scheme as
        // it was before synchronisation.
        var runtimeReqs = new OutputSchemeRuntimeRequirements(origClone);

        // A built-in scheme opened by an ordinary user (synchCollationFlow true) asks before
        // accepting the changes. Every other scheme simply starts dirty.
        if (! origClone.Equals(Entity))
        {
          if (synchCollationFlow)
          {
            if (MessageBox.Show(ReportingResourceHelper.GetResourceString("EditScheme_ConfirmAutoSchemeUpdateMessage"), ReportingResourceHelper.GetResourceString("OutputScheme_Edit_Title"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
            {
              // This flag is passed to the flow synchronisation below so that it does not apply
              // its changes.
              discardCollationFlowChanges = true;
              _schemeRuntimeRequirements = runtimeReqs;
            }
            else
            {
              requiresSave = true;
            }
          }
          else
          {
            requiresSave = true;
          }
        }
      }

      if (_schemeRuntimeRequirements == null)
      {
        // This is the normal path: the requirements follow the live entity.
        _schemeRuntimeRequirements = new OutputSchemeRuntimeRequirements(this.Entity);
      }

      // The report list is always created in Edit mode, whatever the dialog mode. Its two events
      // keep the flow, the runtime requirements and the context panel up to date.
      _outputReportsListViewModel = new OutputReportsListViewModel(schemeToEdit, EditMode.Edit);
      _outputReportsListViewModel.OutputReportListChanged += OnOutputReportListChanged;
      _outputReportsListViewModel.OutputReportChanged += OnOutputReportChanged;

      _reportCategoryDescriptors = ReportingItemCategoryDescriptor.BuildReportCategoryList();
      _reportCategoryDescriptors.Sort(ReportingItemCategoryDescriptor.CompareCategoryBySequence);

      _reportingSelectionViewModel = new ReportingItemSelectionUCViewModel(ReportingItemType.Report, null, _reportCategoryDescriptors, null);
      // Only the SelectedReportingItem property is acted on; see OnSelectedReportChanged.
      _reportingSelectionViewModel.PropertyChanged += OnSelectedReportChanged;

      _reportingSelectionViewModel.ShowCategoryImage = ReportDesignerSettings.Instance.ShowCategoryImageInSelections;
      _reportingSelectionViewModel.FusionInjectionIdentity = "OutputSchemeConfiguration";

      // The flow view model receives the same runtime requirements object and the report
      // collection owned by the report list, so both children see the same state.
      _collationFlowViewModel = new CollationFlowViewModel(schemeToEdit, _schemeRuntimeRequirements, _outputReportsListViewModel.OutputReports, EditMode.Edit);
      _collationFlowViewModel.CollationFlowChanged += OnCollationFlowChanged;

      // Synchronize the collation flow with the output report list
      bool haveUnreferencedReports = CollationFlowViewModel.SynchCollationFlowOfScheme(_outputReportsListViewModel.GetOutputReportList(),
          schemeToEdit.CollationFlow.Root, synchCollationFlow, discardCollationFlowChanges);
      // Filled only after synchronisation, so the panel reflects the flow that was synchronised.
      UpdateContextPanelData();

      // Reports left out of the flow or a needed save make the dialog start dirty. For example,
      // AddNew with reports sets requiresSave, and OK then runs Save even if the user changes
      // nothing.
      SetHasChanges(haveUnreferencedReports ? true : requiresSave);

      // These fields are loaded after GetAllClonedSchemeCategories has run, which is why that
      // method reads the sort setting directly.
      _selectedViewMode = ReportDesignerSettings.Instance.SchemeCategoryListViewMode;
      _sortSchemeCategoriesAlphabetically = ReportDesignerSettings.Instance.SortSchemeCategoriesAlphabetically;

      // Both move commands consult their predicates, which depend on the selection and the sort
      // setting.
      MoveLeftSchemeCategoryCommand = new DelegateCommand(new Action<object>(ExecuteMoveLeftSchemeCategory),
               new Predicate<object>(CanExecuteMoveLeftSchemeCategory));

      MoveRightSchemeCategoryCommand = new DelegateCommand(new Action<object>(ExecuteMoveRightSchemeCategory),
               new Predicate<object>(CanExecuteMoveRightSchemeCategory));

      SelectViewModeCommand = new DelegateCommand(SelectViewMode);

      SetSortCategoriesAlphabeticallyCommand = new DelegateCommand(SetSortCategoriesAlphabetically);
    }

    #endregion constructors

    #region methods

    /// <summary>
    /// Matches by Id against the cloned list, so the relation is added to the clone that Save will
    /// persist, not to the object passed in. An unknown Id does nothing. This path does not mark
    /// the dialog dirty.
    /// </summary>
    public void AddToCategory(SchemeCategory category)
    {
      foreach (SchemeCategory schemeCategory in _allSchemeCategories)
      {
        if (category.Id == schemeCategory.Id)
        {
          SchemeCategoryManagerBC.AddScheme(schemeCategory, Entity);
          return;
        }
      }
    }

    /// <summary>
    /// Runs later through the dispatcher, so the owner is whichever window is active at that
    /// moment.
    /// </summary>
    private static void ShowWrapperSchemeNameChangedMessage()
    {
      MessageBox.Show(WindowHelper.GetActiveWindow(), ReportingResourceHelper.GetResourceString("OutputSchemeConfigurationViewModel_WrapperSchemeNameChanged"), ReportingResourceHelper.GetResourceString("OutputScheme_AddNew_Title"), MessageBoxButton.OK, MessageBoxImage.Warning);
    }

    /// <summary>
    /// Retrieves all scheme categories and clones them in a thread safe manner
    /// </summary>
    private void GetAllClonedSchemeCategories()
    {
      var schemeCategories = new List<SchemeCategory>();

      var managerBC = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>();

      // Every id under a null parent and an empty parent id is loaded. Only active categories are
      // kept, so inactive ones are neither shown nor saved.
      foreach (Guid id in managerBC.GetIdsByParent(null, Guid.Empty, false, null))
      {
        var category = managerBC.Get(id, null);

        if (category.IsActive)
        {
          // The reports may be added to and removed from the cloned scheme
          // category relation collection, so we need a clone to run those changes
          // (the original must be left intact)
          var clonedCategory = category.Clone() as SchemeCategory;
          schemeCategories.Add(clonedCategory);
        }
      }

      // Normalize the sequence
      schemeCategories.Sort(SchemeCategoryBC.CompareBySequence);

      SchemeCategory selectedItem = null;

      // Renumbering removes gaps and duplicates in Sequence. Sorted sequences 3, 7, 10 become 0,
      // 1, 2.
      for (var i = 0; i < schemeCategories.Count; i++)
      {
        schemeCategories[i].Sequence = i;

        // Only the first category, in sequence order, that contains a relation to this scheme
        // becomes the initial selection.
        if(selectedItem == null)
        {
          foreach (var relation in schemeCategories[i].SchemeCategoryRelations)
          {
            if (relation.OutputSchemeId == Entity.Id)
            {
              selectedItem = schemeCategories[i];
              break;
            }
          }
        }
      }

      _allSchemeCategories = new ObservableCollection<SchemeCategory>(schemeCategories);

      _sortedSchemeCategories = new ListCollectionView(_allSchemeCategories);
      // This sort affects only the view; the underlying collection keeps its sequence order.
      _sortedSchemeCategories.SortDescriptions.Add(new SortDescription("UiName", ListSortDirection.Ascending));

      // If the scheme belongs to no category, the first item in the current display order is
      // selected. An empty list leaves the selection null.
      if(selectedItem != null)
      {
        _selectedCategory = selectedItem;
      }
      else if(_allSchemeCategories.Count > 0)
      {
        // The constructor calls this method before _sortSchemeCategoriesAlphabetically is loaded
        // from settings, so this branch reads the setting directly.
        if (ReportDesignerSettings.Instance.SortSchemeCategoriesAlphabetically)
        {
          _selectedCategory = _sortedSchemeCategories.GetItemAt(0) as SchemeCategory;
        }
        else
        {
          _selectedCategory = _allSchemeCategories[0];
        }
      }
    }

    /// <summary>
    /// Matches by identity rather than by reference, because edit commands replace list items with
    /// clones. Null clears the selection, and a category that is not found leaves the selection
    /// unchanged.
    /// </summary>
    private void SelectCategory(SchemeCategory categoryToSelect)
    {
      if (categoryToSelect == null)
      {
        SelectedCategory = null;
      }
      else
      {
        for (int i = 0; i < _allSchemeCategories.Count; i++)
        {
          if (ManagerBCHelper.HasSameIdentity(_allSchemeCategories[i], categoryToSelect))
          {
            SelectedCategory = _allSchemeCategories[i];
            break;
          }
        }
      }
    }

    /// <summary>
    /// Sets all three flags that the HasChanges getter combines, so the aggregate and each child
    /// agree.
    /// </summary>
    private void SetHasChanges(bool hasChanges)
    {
      OutputReportsListViewModel.HasChanges = hasChanges;
      CollationFlowViewModel.HasChanges = hasChanges;
      HasChanges = hasChanges;
    }

    /// <summary>
    /// Added or removed reports either rebuild the default flow or are patched into a custom flow.
    /// A moved report only affects a default flow, so a custom flow keeps its own order. Every
    /// change then writes the list back into the entity and refreshes the requirements, the context
    /// panel and the context-loop nodes in that order.
    /// </summary>
    private void OnOutputReportListChanged(OutputReport outputRpt, NotifyCollectionChangedAction action)
    {
      OutputReport[] outputReportList = _outputReportsListViewModel.GetOutputReportList();

      if (action == NotifyCollectionChangedAction.Add || action == NotifyCollectionChangedAction.Remove)
      {
        if (Entity.CollationFlow.DefaultFlow)
        {
          _collationFlowViewModel.RestoreDefaultFlowCommand.Execute(null);
        }
        else
        {
          // Resync collation flow but don't play with default flow property
          // since it's still true
          CollationFlowViewModel.SynchCollationFlowOfScheme(outputReportList, Entity.CollationFlow.Root, false, false);
          // The run-report node templates of the editable flow are patched directly below.
          var runReportNodes = _collationFlowViewModel.GetEditableRunReportNodeTemplates();

          if (action == NotifyCollectionChangedAction.Add)
          {
            // A newly added report gets one run node appended to the template list.
            RunReportNode runReportNode = OutputSchemeManagerBC.CreateRunReportNode(outputRpt);

            runReportNodes.Add(runReportNode);
          }

          if (action == NotifyCollectionChangedAction.Remove)
          {
            // Remove all node associated with output report
            for (int i = 0; i < runReportNodes.Count; i++)
            {
              var runReportNode = runReportNodes[i] as RunReportNode;
              // Every run node for the removed report is dropped, matched by OutputReportId.
              if (runReportNode.OutputReportId == outputRpt.Id)
              {
                runReportNodes.RemoveAt(i);
                // Stepping back after RemoveAt checks the element that slid into slot i. With
                // nodes [R, R, X] and R removed, both R nodes go and X stays.
                i--;
              }
            }
          }
        }
      }

      if (action == NotifyCollectionChangedAction.Move)
      {
        if (Entity.CollationFlow.DefaultFlow)
        {
          _collationFlowViewModel.RestoreDefaultFlowCommand.Execute(null);
        }
      }

      // The entity must hold the current report list before RefreshSchemeData reads it, and the
      // panel and flow nodes use the refreshed requirements.
      OutputSchemeManagerBC.ReplaceOutputReports(this.Entity, outputReportList);
      _schemeRuntimeRequirements.RefreshSchemeData();
      UpdateContextPanelData();
      _collationFlowViewModel.PopulateContextLoopAndOtherNodes(_schemeRuntimeRequirements.PrimaryContextManager);
    }

    private void OnOutputReportChanged(OutputReport outputRpt, EventArgs args)
    {
      // Edits inside one report, not list changes, are forwarded only to the collation flow.
      CollationFlowViewModel.NotifyReportChanged(outputRpt);
    }

    private void UpdateContextPanelData()
    {
      // With no primary provider, the name becomes an empty string rather than staying stale.
      if (_schemeRuntimeRequirements.PrimaryDataProvider != null)
      {
        PrimaryDataProviderName = DataProviderHelper.GetDataProviderDisplayName(_schemeRuntimeRequirements.PrimaryDataProvider);
      }
      else
      {
        PrimaryDataProviderName = string.Empty;
      }

      // This setter also updates HasSecondaryDataProvider.
      SecondaryDataProviderName = _schemeRuntimeRequirements.OtherDataProviderNames;
      AllowedContextTypes = DesignerUtility.DefineDisplayListContextTypes(_schemeRuntimeRequirements.AllowedContextTypes);
      InferredPrimaryContext = DesignerUtility.GetDisplayContextType(_schemeRuntimeRequirements.InferredPrimaryContextType, false);
      InferredSecondaryContext = DesignerUtility.GetDisplayContextType(_schemeRuntimeRequirements.InferredSecondaryContextType, false);
      HasSecondaryContext = _schemeRuntimeRequirements.HasSecondaryContext;
    }

    /// <summary>
    /// Returns a name plus an uniqueness indicator tha is legal for a new scheme along
    /// with a DD that has the new scheme name as its filename.
    /// </summary>
    /// <param name="newScheme">The OutputScheme to receive the name and new DD</param>
    private void DefineSaveAsSchemeName(OutputScheme newScheme)
    {
      // First set the name to the explicit value
      newScheme.Name = Entity.Name;
      // The current name is tried first and is kept if it is unique. Otherwise names are tried in
      // the form root + "_" + copy text, then the same with 2, 3, ... appended, until one is
      // unique.
      if (!OutputSchemeManagerBC.IsSchemeNameUnique(newScheme))
      {
        // The requested name is already taken so we'll try suffixing
        string copySuffix = string.Format("_{0}", ReportingResourceHelper.GetResourceString("OutputScheme_SaveAsName_Copy"));
        // The suffix includes a leading underscore
        int maxLen = copySuffix.Length;
        string root = GetNewNameRoot(maxLen);
        newScheme.Name = root + copySuffix;

        var cntr = 2;
        while (!OutputSchemeManagerBC.IsSchemeNameUnique(newScheme))
        {
          // Form the suffix
          string testSuff = string.Format("{0}{1}", copySuffix, cntr);
          // When the number adds characters, the root is cut shorter. With a 5-character copy
          // suffix and counter 2, the suffix is 6 characters and the root shrinks by one. At
          // counter 10 it grows again to 7.
          if (testSuff.Length > maxLen)
          {
            // The underscore, the copy sting value and the appended number
            // have made the suffix itself longer than the previous
            // assumption so we have to adjust the root to fit
            maxLen = testSuff.Length;
            root = GetNewNameRoot(maxLen);
          }
          newScheme.Name = root + testSuff;
          cntr++;
        }
      }
    }

    /// <summary>
    /// Get a truncated original scheme name to use as a root for
    /// a possibly longer upcomming suffix
    /// </summary>
    /// <param name="suffixLength">The length of the suffix string to be appended to the root</param>
    /// <returns></returns>
    private string GetNewNameRoot(int suffixLength)
    {
      // The limit of 50 matches NameMaxLength. A 48-character name with a 5-character suffix gives
      // 53, so the root becomes the first 45 characters and root plus suffix is exactly 50.
      string root;
      if (Entity.Name.Length + suffixLength > 50)
      {
        // The combined length is too long so shorten the root name
        string name = Entity.Name.Substring(0, 50 - suffixLength);
        root = name;
      }
      else
      {
        // The combined length is OK
        root = Entity.Name;
      }
      return root;
    }

    /// <summary>
    /// Updates scheme's delivery definition FileName property (used for email attachments)
    /// </summary>
    private void UpdateDeliveryDefinition()
    {
      // Only a missing or empty FileName is filled with the scheme name. An explicit file name is
      // never overwritten, and a null delivery definition is skipped.
      if (_entity.DeliveryDefinition != null && string.IsNullOrEmpty(_entity.DeliveryDefinition.FileName))
      {
        // File name was never explicitly defined for this scheme so we make a default assignment
        // in case this scheme has an Outlook DeliveryTarget
        _entity.DeliveryDefinition.FileName = _entity.Name;
      }
    }

    /// <summary>
    /// Flow edits can change the inferred contexts and providers, so the requirements are
    /// recomputed and the panel strings reset.
    /// </summary>
    private void OnCollationFlowChanged(bool resetToDefault)
    {
      _schemeRuntimeRequirements.RefreshSchemeData();
      UpdateContextPanelData();
    }

    #endregion methods

    public override bool CanClose(bool closeResult)
    {
      // Closing is never blocked here, whatever closeResult or HasChanges is.
      return true;
    }

    public override void Close(bool closeResult)
    {
      // Cancel, OK, Save As and the base save-and-close all end here, so the selector is cleaned
      // up on every closing path.
      _reportingSelectionViewModel.Cleanup();
      base.Close(closeResult);
    }

    #region Overriden viewmodel methods

    public override void Validate()
    {
      // Normal validation checks the live entity under the dialog's current Mode.
      Validate(false);
    }

    #endregion Overriden viewmodel methods

    /// <summary>
    /// Validates first and does nothing on errors. The flow is committed into the entity before
    /// base.Save, and the category relations and report/flow changes are written after it. A false
    /// return after base.Save succeeded leaves the later step's broken rules in _errors.
    /// </summary>
    public override bool Save()
    {
      Validate();

      if (!HasErrors)
      {
        CommitChanges();

        // The mode is read before base.Save runs. This local then decides both the category update
        // and the created-or-updated notification.
        bool addNewScheme = Mode == EditMode.AddNew;

        if (base.Save())
        {
          // Save category relations
          var relationManagerBC = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>();

          // Add this as a part of the newly created scheme to all checked categories
          if (addNewScheme)
          {
            // Only a new scheme is pushed into every category whose membership was set in this
            // dialog; existing schemes rely on the category change tracking below.
            relationManagerBC.UpdateSchemeInCategories(Entity, AllSchemeCategories);
          }

          // Renumbering before GetChanges makes a reorder of the categories part of the saved
          // changes.
          UpdateSequenceCategories();

          // Save scheme categories
          var changedEntities = new List<ChangedEntity>();
          foreach (SchemeCategory cat in _allSchemeCategories)
          {
            changedEntities.AddRange(relationManagerBC.GetChanges(cat));
          }

          IList<BrokenRule> errs = relationManagerBC.UpdateChanges(changedEntities);
          if (errs != null && errs.Count > 0)
          {
            _errors.AddRange(errs.ToArray());
            return false;
          }

          // Listeners are notified about category changes only after they were stored without
          // broken rules.
          ReportingUpdateManager.OnReportingEntitesChanged(this, changedEntities);

          // Save scheme data
          var changedList = new List<ChangedEntity>(_outputReportsListViewModel.SaveSettings());
          // Report list changes and flow changes are sent to the scheme manager in one update
          // call.
          changedList.AddRange(_collationFlowViewModel.CalculateSettingChanges());

          errs = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>().UpdateChanges(changedList.ToArray());

          if (errs != null && errs.Count > 0)
          {
            _errors.AddRange(errs.ToArray());
            return false;
          }

          if (addNewScheme)
          {
            // The notification type follows the mode captured before saving.
            ReportingUpdateManager.OnReportingEntityCreated(this, Entity);
          }
          else
          {
            ReportingUpdateManager.OnReportingEntityUpdated(this, Entity);
          }

          return true;
        }
      }

      return false;
    }

    private void OnSelectedReportChanged(object sender, PropertyChangedEventArgs e)
    {
      // Other selector properties are ignored. A new selection updates the derived
      // SelectedReportDefinition and lets the report list refresh its button states.
      if (e.PropertyName == "SelectedReportingItem")
      {
        OnNonEntityPropertyChanged("SelectedReportDefinition");

        _outputReportsListViewModel.UpdateButtonStates();
      }
    }

    private void CommitChanges()
    {
      // Used only by Save, before base.Save, so flow edits reach the entity being stored.
      _collationFlowViewModel.CommitChanges();
    }

    private void Validate(bool isSaveAsValidation)
    {
      // These two steps mutate the live entity even during Save As validation. The delivery file
      // name is defaulted, and the current report list is written into Entity so every check below
      // sees it.
      UpdateDeliveryDefinition();
      OutputSchemeManagerBC.ReplaceOutputReports(Entity, _outputReportsListViewModel.GetOutputReportList());

      // Each run replaces the previous results rather than adding to them.
      Errors.Clear();

      OutputScheme scheme;
      EditMode mode;
      if (isSaveAsValidation)
      {
        // Make clone scheme for validation.
        scheme = Entity.Clone() as OutputScheme;
        // Save As validation runs on a clone that looks like a new user-defined scheme, with a new
        // Id and a unique proposed name, so it passes the insert rules. The original entity keeps
        // its identity.
        scheme.IsUserDefined = true;
        BCHelper.SetId(scheme, Guid.NewGuid());
        DefineSaveAsSchemeName(scheme);
        mode = EditMode.AddNew;
      }
      else
      {
        scheme = Entity;
        mode = Mode;
      }

      var outputSchemeBC = (OutputSchemeBC)BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(OutputScheme).Name);
      List<BrokenRule> errors = null;
      // Only Edit and AddNew have database rules. Any other mode leaves errors null.
      switch (mode)
      {
        case EditMode.Edit:
          errors = outputSchemeBC.ValidateForDatabaseUpdate(scheme);
          break;
        case EditMode.AddNew:
          errors = outputSchemeBC.ValidateForDatabaseInsert(scheme);
          break;
      }

      if (errors != null && errors.Count > 0)
        Errors.AddRange(errors.ToArray());

      // Make sure the scheme is in at least one category
      BrokenRule error = OutputSchemeBC.IsIncludedInAtLeastOneCategory(_allSchemeCategories, Entity);
      // The category check uses the cloned categories, so unsaved add and remove actions count. It
      // is run against Entity even for Save As.
      if(error != null)
      {
        Errors.Add(error);
      }

      // Make sure the scheme has at least one report
      error = OutputSchemeBC.HaveAtLeastOneReport(Entity);
      if(error != null)
      {
        Errors.Add(error);
      }

      // Now validate email definition
      var dummyReport = new OutputReport(Guid.Empty, Guid.Empty, Guid.Empty, 0, null, null, null, null);
      // The scheme-level delivery definition is wrapped in a placeholder report so the
      // report-level validator can check it.
      dummyReport.DeliveryDefinition = _outputReportsListViewModel.OwnerOutputScheme.DeliveryDefinition;
      BrokenRule[] brokenRules = OutputReportBC.ValidateDeliveryDefinition(dummyReport, false);
      if(brokenRules != null && brokenRules.Length > 0)
      {
        Errors.AddRange(brokenRules);
      }

      // Validate the OutputReports
      var outputReportsDictionary = new Dictionary<Guid, OutputReport>();
      // Each editable report is validated and indexed by Id so reports found in the flow can be
      // mapped back to their editable copies.
      foreach (OutputReport outputRpt in Entity.GetEditableOutputReports())
      {
        brokenRules = OutputReportBC.ValidateDeliveryDefinition(outputRpt, false);
        if (brokenRules != null && brokenRules.Length > 0)
        {
          Errors.AddRange(brokenRules);
        }

        outputReportsDictionary.Add(outputRpt.Id, outputRpt);
      }

      // Validate combined use of e-mail and attach to previous
      // The email attach feature requires that a scheme also have a non-attached
      // email target to which the report can attach. A scheme can have only
      // one non-attach email target so that it is not known to which of two different
      // documents a subsequent report will append
      if (Entity.CollationFlow != null)
      {
        // Example: report A is EmailAttach with AttachToPreviousEmail, and report B is a plain
        // email target. The flow is valid. If A is the only email report in the flow, the broken
        // rule is added.
        bool hasAttachToPrevious = false;
        bool hasTargetReceiver = false;
        // Only reports reachable from the flow are counted. Reports that are not placed in a
        // custom flow are ignored.
        IEnumerable<OutputReport> usedOutputReports = GetUsedOutputReports(outputReportsDictionary);
        foreach (OutputReport orpt in usedOutputReports)
        {
          OutputReport mappedOutputReport;
          if (outputReportsDictionary.TryGetValue(orpt.Id, out mappedOutputReport))
          {
            bool isAttachReport = (mappedOutputReport.DeliveryDefinition.TargetType == ReportEngine.Constants.TargetType.EmailAttach) &&
                                  (mappedOutputReport.DeliveryDefinition.AttachToPreviousEmail);

            hasAttachToPrevious |= isAttachReport;
            // A report counts as a receiver only if it is an email target, judged together with
            // the scheme-level definition, and is not itself attached to a previous email.
            hasTargetReceiver |= (DeliveryDefinitionBC.IsEmailDeliveryTarget(mappedOutputReport.DeliveryDefinition, dummyReport.DeliveryDefinition) && (!isAttachReport));
          }
        }

        if (hasAttachToPrevious && !hasTargetReceiver)
        {
          Errors.Add(new BrokenRule(Entity, "OutputReports", "OutputScheme_EmailAttachButNoEmailDefinition"));
        }
      }
    }

    /// <summary>
    /// Reads the cloned categories, so membership changed in this dialog but not yet saved is
    /// included. The inner break and the HashSet keep each category id at most once.
    /// </summary>
    private HashSet<Guid> RetrieveAssociatedCategoryIds()
    {
      Guid lSchemeID = Entity.Id;
      HashSet<Guid> associatedCategoryIds = new HashSet<Guid>();

      foreach (SchemeCategory objSchemeCat in AllSchemeCategories)
      {
        foreach (SchemeCategoryRelation objRel in objSchemeCat.SchemeCategoryRelations)
        {
          if (objRel.OutputScheme.Id == lSchemeID)
          {
            associatedCategoryIds.Add(objSchemeCat.Id);
            break;
          }
        }
      }
      return associatedCategoryIds;
    }

    /// <summary>
    /// Updates scheme category Sequence property to ensure it matches the current list order.
    /// </summary>
    private void UpdateSequenceCategories()
    {
      // Ensure sequence always matches the current listview order
      for (int i = 0; i < _allSchemeCategories.Count; i++)
      {
        // A list reordered to C, A, B gets sequences 0, 1, 2 in that order, whatever values the
        // items held before.
        _allSchemeCategories[i].Sequence = i;
      }
    }

    /// <summary>
    /// With old name "Sales" and new name "Sales_X": an empty file name or "Sales" becomes
    /// "Sales_X" without a prompt. "Sales Weekly" prompts to become "Sales_X Weekly". A null
    /// definition or a blank new name changes nothing. Returns true only when FileName and
    /// DisplayText were updated.
    /// </summary>
    public static bool UpdateDeliveryDefinitionFilename(DeliveryDefinition dd, string oldSchemeName, string newSchemeName)
    {
      if (dd != null && !string.IsNullOrWhiteSpace(newSchemeName))
      {
        // We will update the dd filename in 3 different ways:
        if (String.IsNullOrEmpty(dd.FileName) || dd.FileName.Equals(oldSchemeName))
        {
          // 1) FileName is empty or equals the scheme name
          dd.FileName = newSchemeName;
          // DisplayText is regenerated from the updated definition whenever FileName changes.
          dd.DisplayText = DeliveryDefinitionBC.GetDisplayText(dd);
          return true;
        }
        else if (!string.IsNullOrWhiteSpace(oldSchemeName) && dd.FileName.Contains(oldSchemeName))
        {
          // 2) FileName contains the old scheme name
          // 3) If they user says no, we will leave them alone!
          string newFn = dd.FileName.Replace(oldSchemeName, newSchemeName);
          // Replace substitutes every occurrence of the old name. Answering No keeps the file name
          // and returns false.
          if (MessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString("DeliveryDefinition_FileNameUpdate_ConfirmationFormat"), dd.FileName, newFn), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
          {
            dd.FileName = newFn;
            dd.DisplayText = DeliveryDefinitionBC.GetDisplayText(dd);
            return true;
          }
        }
      }
      return false;
    }

    private List<OutputReport> GetUsedOutputReports(Dictionary<Guid, OutputReport> editableOutputReportCache)
    {
      List<OutputReport> usedOutputReports;
      // A default flow runs every report in sorted order, taken from the entity rather than the
      // editable cache. A custom flow contributes only the reports its run nodes reference.
      if (Entity.CollationFlow.DefaultFlow)
      {
        usedOutputReports = new List<OutputReport>(Entity.SortedOutputReports);
      }
      else
      {
        usedOutputReports = GetUsedOutputReportsFromCollationFlow(Entity.CollationFlow.Root, editableOutputReportCache);
      }

      return usedOutputReports;
    }

    private List<OutputReport> GetUsedOutputReportsFromCollationFlow(CollationFlowNode node, Dictionary<Guid, OutputReport> editableOutputReportCache)
    {
      // Assuming the tree is already pruned and does not contain invalid output report ids
      // May include duplicates which is fine for now.
      var usedOutputReports = new List<OutputReport>();
      // Run nodes are leaves and add their mapped report when it is in the cache, without visiting
      // their children. Every other node contributes the reports of all its children, depth first.
      // A report referenced by two run nodes appears twice.
      var runReportNode = node as RunReportNode;
      if (runReportNode != null)
      {
        OutputReport outputReport;
        if(editableOutputReportCache.TryGetValue(runReportNode.OutputReportId, out outputReport))
          usedOutputReports.Add(editableOutputReportCache[runReportNode.OutputReportId]);
      }
      else
      {
        foreach (CollationFlowNode childNode in node.Children)
        {
          usedOutputReports.AddRange(GetUsedOutputReportsFromCollationFlow(childNode, editableOutputReportCache));
        }
      }

      return usedOutputReports;
    }
  }
}
