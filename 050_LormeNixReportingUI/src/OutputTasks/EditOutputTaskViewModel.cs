/*
 * Drives the dialog that creates or edits an output task, which wraps exactly one scheme or report
 * definition and is stored in a task gallery. The constructor prepares a working task: the given
 * instance for a new task, or its Clone() for an edit. It also finds where the wrapped item sits
 * in the sorted category lists and subscribes to the item-selection view model. Picking another
 * item swaps the wrapped item and carries its name, description and image onto the task wherever
 * the task still shows the old item's values. OK validates the task, then saves it into the chosen
 * gallery, moving it out of the original gallery if the user picked a different one, and closes
 * the dialog only when the save reports no broken rules.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Prism.Commands;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.Validation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel;
using LormeNix.Reporting.ViewModel.Viewer;
using LormeNix.Reporting.Helper;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Infrastructure.Resources;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.BusinessEntities.SecurityLogic;

namespace LormeNix.Reporting.UI.OutputTasks
{
  public class EditOutputTaskViewModel : ValidatableViewModel, IViewAware<IEditOutputTaskWindow>
  {
    private readonly IEditOutputTaskWindow _view;
    private bool _isAddNew;

    /// <summary>
    /// Name and description of the item currently wrapped; UpdateOutputTaskProperties compares the
    /// task's own text against these to tell inherited values from ones the user typed.
    /// </summary>
    private string _itemName;
    private string _itemDescription;
    private string _outputType;
    private string _windowTitle;

    /// <summary>
    /// _outputTask is the working instance the dialog edits; _editedTask stays null until ProcessOk
    /// sets it to the task as it stands inside the saved gallery clone.
    /// </summary>
    private OutputTask _outputTask;
    private OutputTask _editedTask;

    /// <summary>
    /// The gallery passed in; it is never reassigned, and ProcessOk compares it with
    /// _selectedGallery to choose between replacing the task in place and moving it.
    /// </summary>
    private ReportingOutputTaskGallery _originalGallery;
    private ReportingOutputTaskGallery _selectedGallery;
    private WrappedItemType _wrappedItemType;
    /// <summary>
    /// Image id of the wrapped item, or Guid.Empty when it has none; used to detect that the task's
    /// image was inherited from that item.
    /// </summary>
    private Guid _wrappedItemImageId;

    private ReportingItemDescriptor _selectedReportingItem;
    private Guid _currentUserId;
    private Boolean _allowPublicEditing;
    private List<ReportingItemCategoryDescriptor> _schemeCategories;
    private List<ReportingItemCategoryDescriptor> _reportCategories;
    private ReportingItemSelectionUCViewModel _reportingItemsSelectionViewModel;
    /// <summary>
    /// True when the task starts wrapping a report, false for a scheme, null when it wraps neither.
    /// </summary>
    private Boolean? _isInitialReportSelected;
    private ReportingItemDescriptor _initialItem;
    private List<ReportingItemCategoryDescriptor> _initialItemCategories;

    #region properties

    public ReportingItemSelectionUCViewModel ReportingItemsSelectionViewModel
    {
      get { return _reportingItemsSelectionViewModel; }
    }
    public ReportingItemDescriptor InitialItem
    {
      get { return _initialItem; }
    }
    public List<ReportingItemCategoryDescriptor> InitialItemCategories
    {
      get { return _initialItemCategories; }
    }
    public Boolean? IsInitialReportSelected
    {
      get { return _isInitialReportSelected; }
    }
    public IEditOutputTaskWindow View
    {
      get { return _view; }
    }

    public string WindowTitle
    {
      get { return _windowTitle; }
    }

    public string ItemName
    {
      get { return _itemName; }
    }

    public string OutputType
    {
      get { return _outputType; }
    }

    public OutputTask OutputTask
    {
      get { return _outputTask; }
    }

    public OutputTask EditedTask
    {
      get { return _editedTask; }
    }

    public WrappedItemType WrappedItemType
    {
      get { return _wrappedItemType; }
    }

    public ReportingOutputTaskGallery SelectedGallery
    {
      get { return _selectedGallery; }
      set
      {
        if (_selectedGallery != value)
        {
          _selectedGallery = value;
          OnPropertyChanged("SelectedGallery");
        }
      }
    }

    public IList AvailableGalleries
    {
      get
      {
        // A new list is built and the manager queried on every read, so callers get fresh
        // instances each time and must match galleries by Id rather than by reference.
        var list = new List<ReportingOutputTaskGallery>();

        var galleryManager = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>();

        // Only look for public gallaries if the user can edit them, else it doesn't matter
        if (AllowPublicEditing)
        {
          foreach (var entity in galleryManager.GetByUser(null))
          {
            if (entity.IsActive)
            {
              list.Add(entity);
            }
          }
        }
        // The user's own active galleries always follow the public ones, which are added only with
        // the public-editing permission; inactive galleries are skipped in both passes.
        foreach (var entity in galleryManager.GetByUser(_currentUserId))
        {
          if (entity.IsActive)
          {
            list.Add(entity);
          }
        }

        return list;
      }
    }

    public Boolean IsNewTask
    {
      get { return _isAddNew; }
    }

    public Boolean AllowPublicEditing
    {
      get { return _allowPublicEditing; }
    }

    #endregion

    #region Commands

    public DelegateCommand<object> OkCommand
    {
      get;
      private set;
    }

    public DelegateCommand<Object> SelectIconCommand
    {
      get;
      private set;
    }

    public DelegateCommand<Object> ManageGalleryCommand
    {
      get;
      private set;
    }

    public DelegateCommand<Object> CloseCommand
    {
      get;
      private set;
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Order matters here: the view is linked first, and the working task is chosen and defaulted
    /// before the wrapped item, categories and selection view model are read from it. The last step
    /// copies the item's values onto the task.
    /// </summary>
    public EditOutputTaskViewModel(IEditOutputTaskWindow view, ReportingOutputTaskGallery parentGallery, OutputTask outputTask, Boolean addNewTask)
      : base()
    {
      _view = view;
      _view.ViewModel = this;
      _currentUserId = LoggedInUserHelper.UserId;
      _allowPublicEditing = ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.EditPublicTaskGalleries);

      _selectedGallery = parentGallery;
      _originalGallery = parentGallery;

      _isAddNew = addNewTask;
      if (_isAddNew)
      {
        _windowTitle = ReportingResourceHelper.GetResourceString("EditOutputTaskWindow_Title_NewTask");
        _outputTask = outputTask;
      }
      else
      {
        _windowTitle = ReportingResourceHelper.GetResourceString("EditOutputTaskWindow_Title_EditTask");
        // Editing works on outputTask.Clone() instead of the passed instance, so changes reach the
        // caller only through the gallery saved in ProcessOk.
        _outputTask = outputTask.Clone() as OutputTask;
      }

      // A task with no action yet defaults to Print.
      if (_outputTask.Action == OutputTaskAction.Unknown)
      {
        _outputTask.Action = OutputTaskAction.Print;
      }

      SharedImage image = null;
      // Both category lists are sorted by sequence before FindItemDescriptors searches them and
      // before the selection view model receives them, so both see the same order.
      _schemeCategories = ReportingItemCategoryDescriptor.BuildSchemeCategoryList();
      _schemeCategories.Sort(ReportingItemCategoryDescriptor.CompareCategoryBySequence);
      _reportCategories = ReportingItemCategoryDescriptor.BuildReportCategoryList();
      _reportCategories.Sort(ReportingItemCategoryDescriptor.CompareCategoryBySequence);

      ReportingItemCategoryDescriptor categoryDescriptor = null;
      if (_outputTask.OutputScheme != null)
      {
        _itemName = _outputTask.OutputScheme.Name;
        _itemDescription = _outputTask.OutputScheme.Description;
        _outputType = ReportingResourceHelper.GetResourceString("TaskOutputType_Scheme");
        _wrappedItemType = WrappedItemType.Scheme;
        image = _outputTask.OutputScheme.SharedImage;
        _wrappedItemImageId = _outputTask.OutputScheme.SharedImageId ?? Guid.Empty;

        var manager = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryRelationManagerBC, SchemeCategoryRelation>();
        // The return value is discarded; the call is made only for what it does to the passed
        // scheme, matching the report branch below.
        manager.GetSchemeCategoriesForScheme(_outputTask.OutputScheme);

        _isInitialReportSelected = false;
        // Resolves the descriptor for the wrapped scheme; its category becomes the single entry of
        // InitialItemCategories below.
        FindItemDescriptors(_outputTask.OutputScheme.Id, _schemeCategories, out categoryDescriptor, out _initialItem);
      }
      else if (_outputTask.ReportDefinition != null)
      {
        _itemName = _outputTask.ReportDefinition.Name;
        _itemDescription = _outputTask.ReportDefinition.Description;
        _outputType = ReportingResourceHelper.GetResourceString("TaskOutputType_Report");
        _wrappedItemType = WrappedItemType.Report;

        // Ensure categories are loaded
        var manager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();
        manager.GetCategoriesByReportDefinition(_outputTask.ReportDefinition);

        image = _outputTask.ReportDefinition.SharedImage;
        _wrappedItemImageId = _outputTask.ReportDefinition.SharedImageId ?? Guid.Empty;

        _isInitialReportSelected = true;
        FindItemDescriptors(_outputTask.ReportDefinition.Id, _reportCategories, out categoryDescriptor, out _initialItem);
      }
      else
      {
        // Neither a scheme nor a report is wrapped, so all three initial-selection properties are
        // null and _wrappedItemType is left unassigned.
        _initialItem = null;
        _isInitialReportSelected = null;
        _initialItemCategories = null;
      }

      if (categoryDescriptor != null)
      {
        _initialItemCategories = new List<ReportingItemCategoryDescriptor>(1);
        _initialItemCategories.Add(categoryDescriptor);
      }

      // Reports and schemes are both offered; the PropertyChanged subscription is what makes a new
      // pick update the wrapped item through OnSelectedItemChanged.
      _reportingItemsSelectionViewModel = new ReportingItemSelectionUCViewModel(ReportingItemType.Report, ReportingItemType.Scheme, _reportCategories, _schemeCategories);
      _reportingItemsSelectionViewModel.ShowCategoryImage = ReportViewerSettings.Instance.ShowCategoryImageInSelections;
      _reportingItemsSelectionViewModel.PropertyChanged += OnSelectedItemChanged;
      _reportingItemsSelectionViewModel.FusionInjectionIdentity = "NewUIEditOutputTask";

      // The current selection is only recorded here; UpdateWrappedItem is not called, so an item
      // already selected does not alter the task.
      _selectedReportingItem = _reportingItemsSelectionViewModel.SelectedReportingItem;

      InitialiseFields();

      // Because _itemName and the image id were just taken from the wrapped item, a task whose
      // name is empty or equal to it receives that name; for example, a new task with an empty
      // name wrapping scheme "Sales" is named "Sales".
      UpdateOutputTaskProperties(_itemName, _itemDescription, image);
    }

    private void InitialiseFields()
    {
      OkCommand = new DelegateCommand<Object>(ProcessOk);
      SelectIconCommand = new DelegateCommand<Object>(SelectIcon);
      ManageGalleryCommand = new DelegateCommand<Object>(ManageGalleries);
      CloseCommand = new DelegateCommand<Object>(DoClose);
    }

    /// <summary>
    /// Linear search through categories in their sorted order; the first category containing the id
    /// wins, so an item listed in several categories reports the lowest-sequence one. An empty id
    /// leaves both outputs null.
    /// </summary>
    private void FindItemDescriptors(Guid reportingItemId, IList<ReportingItemCategoryDescriptor> categories, out ReportingItemCategoryDescriptor firstCategoryDescriptor, out ReportingItemDescriptor reportingItemDescriptor)
    {
      reportingItemDescriptor = null;
      firstCategoryDescriptor = null;
      if (reportingItemId != Guid.Empty)
      {
        foreach (ReportingItemCategoryDescriptor descriptor in categories)
        {
          foreach (ReportingItemDescriptor itemDescriptor in descriptor.ItemsInCategory)
          {
            if (itemDescriptor.Id == reportingItemId)
            {
              reportingItemDescriptor = itemDescriptor;
              firstCategoryDescriptor = descriptor;
              return;
            }
          }
        }
      }
    }

    private void OnSelectedItemChanged(Object sender, PropertyChangedEventArgs e)
    {
      // Only changes of SelectedReportingItem matter; a null selection updates the field but
      // leaves the task as it is.
      if (e.PropertyName == "SelectedReportingItem")
      {
        _selectedReportingItem = _reportingItemsSelectionViewModel.SelectedReportingItem;
        if (_selectedReportingItem != null)
        {
          UpdateWrappedItem();
        }
      }
    }

    private void UpdateWrappedItem()
    {
      if (_selectedReportingItem != null)
      {
        // A descriptor that carries a scheme is treated as a scheme; otherwise its Report is used.
        OutputScheme newScheme = _selectedReportingItem.Scheme;

        if (newScheme != null)
        {
          // This must run before _itemName, _itemDescription and _wrappedItemImageId are
          // overwritten, because it compares the task with the previous item's values. For
          // example, a task named "Sales" that wraps "Sales" becomes "Stock" when "Stock" is
          // picked, but a task renamed "My Sales" keeps its name.
          UpdateOutputTaskProperties(newScheme.Name, newScheme.Description, newScheme.SharedImage);
          _itemName = newScheme.Name;
          _itemDescription = newScheme.Description;
          _wrappedItemImageId = newScheme.SharedImageId ?? Guid.Empty;

          _outputTask.OutputScheme = newScheme;
          // The type label and WrappedItemType change only when switching from a report or when no
          // type was set yet; clearing ReportDefinition keeps the task wrapping a single item.
          if (_outputTask.ReportDefinition != null || _wrappedItemType == WrappedItemType.Undefined)
          {
            _outputType = ReportingResourceHelper.GetResourceString("TaskOutputType_Scheme");
            _wrappedItemType = WrappedItemType.Scheme;
            _outputTask.ReportDefinition = null;

            OnPropertyChanged("OutputType");
            OnPropertyChanged("WrappedItemType");
          }
        }
        else
        {
          ReportDefinition newReportDefinition = _selectedReportingItem.Report;

          UpdateOutputTaskProperties(newReportDefinition.Name, newReportDefinition.Description, newReportDefinition.SharedImage);
          _itemName = newReportDefinition.Name;
          _itemDescription = newReportDefinition.Description;
          _wrappedItemImageId = newReportDefinition.SharedImageId ?? Guid.Empty;

          _outputTask.ReportDefinition = newReportDefinition;
          // Mirror of the scheme branch: switching from a scheme clears OutputScheme so only the
          // report remains wrapped.
          if (_outputTask.OutputScheme != null || _wrappedItemType == WrappedItemType.Undefined)
          {
            _outputType = ReportingResourceHelper.GetResourceString("TaskOutputType_Report");
            _wrappedItemType = WrappedItemType.Report;
            _outputTask.OutputScheme = null;

            OnPropertyChanged("OutputType");
            OnPropertyChanged("WrappedItemType");
          }
        }
        // Raised for every accepted selection, since the wrapped item's name changes even when its
        // kind does not.
        OnPropertyChanged("ItemName");
      }
    }
    
    private void UpdateOutputTaskProperties(string newName, string newDescription, SharedImage newImage)
    {
      // Name and description are replaced only when empty or still equal to the previously wrapped
      // item's value, so text the user entered survives a change of item.
      if (String.IsNullOrEmpty(_outputTask.Name) || _itemName == _outputTask.Name)
      {
        _outputTask.Name = newName;
      }
      if (String.IsNullOrEmpty(_outputTask.Description) || _itemDescription == _outputTask.Description)
      {
        _outputTask.Description = newDescription;
      }
      // The image is compared by id; a task with no image, or with the wrapped item's image, takes
      // the new item's image, which may be null.
      Guid taskImageId = _outputTask.SharedImageId ?? Guid.Empty;
      if (taskImageId == Guid.Empty || taskImageId == _wrappedItemImageId)
      {
        _outputTask.SharedImage = newImage;
      }
    }

    #endregion

    #region validate
    /// <summary>
    /// The list from Validate() replaces the initial empty one; a missing wrapped item, as judged
    /// by OutputTaskBC.HasWrappedItem, adds one more rule.
    /// </summary>
    private IList<BrokenRule> Validation()
    {
      IList<BrokenRule> brokenRules = new List<BrokenRule>();

      // validate entity
      brokenRules = Validate();

      // validate output task
      BrokenRule brokenRule = OutputTaskBC.HasWrappedItem(_outputTask);
      if (brokenRule != null)
      {
        brokenRules.Add(brokenRule);
      }

      return brokenRules;
    }


    #endregion

    #region Command event handlers

    /// <summary>
    /// Validation failures and save failures share one error message, and the dialog stays open in
    /// both cases; Close(true) runs only when both steps yield no broken rules.
    /// </summary>
    private void ProcessOk(Object parameter)
    {
      IList<BrokenRule> brokenRules = Validation();
      if (brokenRules == null || brokenRules.Count == 0)
      {
        var galleryManager = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC,ReportingOutputTaskGallery>();

        // A new task always goes straight into the selected gallery, because the original gallery
        // only matters when an existing task is moved.
        if (_isAddNew || ManagerBCHelper.HasSameIdentity(_originalGallery, _selectedGallery))
        {
          var gallery = _selectedGallery.Clone() as ReportingOutputTaskGallery;
          // AddOrReplaceTask works on the gallery clone and returns the task's position, which is
          // used to read back the instance stored in that clone as EditedTask.
          Int32 taskIndex = ReportingOutputTaskGalleryManagerBC.AddOrReplaceTask(gallery, _outputTask);
          _editedTask = gallery.Tasks.ElementAt(taskIndex);
          brokenRules = galleryManager.Update(gallery);
        }
        else
        {
          // Moving between galleries edits clones of both, diffs each against its cached original,
          // and saves both sets of changes in a single UpdateChanges call.
          var changes = new List<ChangedEntity>();
          var newOriginalGallery = _originalGallery.Clone() as ReportingOutputTaskGallery;
          var newSelectedGallery = _selectedGallery.Clone() as ReportingOutputTaskGallery;

          _editedTask = ReportingOutputTaskGalleryManagerBC.MoveTask(newOriginalGallery, newSelectedGallery, _outputTask);

          var galleryCache = EntityCacheFactory.Instance.GetCache<ReportingOutputTaskGallery>();
          changes.AddRange(ManagerBCHelper.GetChanges(_originalGallery, newOriginalGallery, galleryCache));
          changes.AddRange(ManagerBCHelper.GetChanges(_selectedGallery, newSelectedGallery, galleryCache));

          brokenRules = galleryManager.UpdateChanges(changes.ToArray(), null);
        }

        if (brokenRules == null || brokenRules.Count == 0)
        {
          Close(true);
        }
        else
        {
          // error saving data
          MessageBoxEx.ShowErrorMessages(Resource.System_Error_SavingData, brokenRules);
        }
      }
      else
      {
        // error saving data
        MessageBoxEx.ShowErrorMessages(Resource.System_Error_SavingData, brokenRules);
      }
    }

    private void SelectIcon(Object parameter)
    {
      // The task image changes only when the picker dialog returns true; cancelling keeps the
      // current image.
      var viewer = new SelectSharedImageWindow();
      var viewModel = new SharedImageViewModel();

      viewer.DataContext = viewModel;

      viewModel.SetInitialSelection(_outputTask.SharedImage);
      bool? isok = viewer.ShowDialog();

      if (isok.GetValueOrDefault(false))
      {
        _outputTask.SharedImage = viewModel.CurrentSharedImage;
      }
    }

    private void ManageGalleries(Object parameter)
    {
      ManageOutputTaskGalleryWindow manageDialog = new ManageOutputTaskGalleryWindow();
      manageDialog.ViewModel = new ManageOutputTaskGalleryViewModel();
      // The gallery list is refreshed when the manager dialog returns OK or reports changes, even
      // if it was cancelled afterwards.
      if (manageDialog.ShowDialog().GetValueOrDefault(false) || manageDialog.ViewModel.HasBeenModified)
      {
        OnPropertyChanged("AvailableGalleries");
      }
      var selectedGallery = manageDialog.ViewModel.SelectedGallery;
      if (selectedGallery != null)
      {
        // AvailableGalleries returns new instances on each read, so the manager's selection is
        // matched by Id to find the instance the list actually holds.
        foreach (ReportingOutputTaskGallery gallery in AvailableGalleries)
        {
          if (gallery.Id.Equals(selectedGallery.Id))
          {
            SelectedGallery = gallery;
            break;
          }
        }
      }
    }

    
    /// <summary>
    /// Cleanup on the selection view model runs before the close request for both OK and cancel
    /// paths.
    /// </summary>
    private void Close(bool isOk)
    {
      _reportingItemsSelectionViewModel.Cleanup();
      OnRequestClose(isOk);
    }

    private void DoClose(Object parameter)
    {
      Close(false);
    }


    #endregion

    /// <summary>
    /// Returns the id of the current selection, or Guid.Empty when nothing is selected.
    /// </summary>
    private Guid SelectedItemIdOrEmptyId()
    {
      if (_selectedReportingItem != null)
      {
        return _selectedReportingItem.Id;
      }
      return Guid.Empty;
    }
  }
}
