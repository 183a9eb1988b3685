using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using System.Linq;

using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;

using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.SecurityLogic;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;

using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.SelectionLists;

using LormeNix.Reporting.BusinessLogic.Output;

using LormeNix.Reporting.View.Viewer;

using LormeNix.Reporting.ViewModel.Commands;

namespace LormeNix.Reporting.ViewModel.Viewer
{
   /// <summary>
   ///  ViewModel for the OutputTaskConfigurationWindow, which handles the check-out, configuration, and check-in of OutputTask objects.
   /// </summary>
   public class OutputTaskConfigurationViewModel : BaseViewModel
   {

      #region Members

      private Boolean _isCreateNew = false;

      // The identity of the current user.
      private Guid _currentUserId;
      // Whether the current user is allowed to edit public task galleries.
      private Boolean _allowPublicEditing = false;

      // The task we are editing.
      private OutputTask _taskToEdit = null;

      // The task resulting from our edits.
      private OutputTask _editedTask = null;

      // The task gallery we started out with, which we'll eventually check back into the database.
      private ReportingOutputTaskGallery _clonedGallery = null;

      // The task gallery which is currently selected.
      private ReportingOutputTaskGallery _selectedGallery = null;
      
      // The selected item descriptor.
      private ReportingItemDescriptor _selectedItem = null;

      // The categories for scheme selection.
      private List<ReportingItemCategoryDescriptor> _schemeCategories = null;
      // The categories for report selection.
      private List<ReportingItemCategoryDescriptor> _reportCategories = null;
      // The list of ReportingOutputTaskGalleries which are OK for the user to put the new task into.
      private ListCollectionView _availableTaskGalleries = null;

      // The type of the wrapped item; cached for property change notification purposes.
      private WrappedItemType _wrappedItemType = WrappedItemType.Undefined;
      // A displayable string representing the type of output produced by the related task (report, scheme, etc.).
      private String _outputType;

      /// <summary>
      /// Command delegate members.
      /// </summary>
      private ICommand _changeImageCommand = null;
      private ICommand _cancelCommand = null;
      private ICommand _okCommand = null;

      /// <summary>
      /// The name of the wrapped item (Report or Scheme).
      /// </summary>
      private String _wrappedItemName;

      /// <summary>
      /// The image identity of the wrapped item (Report or Scheme).
      /// </summary>
      private Guid _wrappedItemImageId;

      /// <summary>
      /// The description of the wrapped item (Report or Scheme).
      /// </summary>
      private String _wrappedItemDescription;

      /// <summary>
      /// A UI container for reporting item selection.
      /// </summary>
      private ReportingItemSelectionUCViewModel _reportingItemsSelectionViewModel = null;

      // Owns the InitialItem 
      private Nullable<Boolean> _isInitialReportSelected = default(Nullable<Boolean>);
      private ReportingItemDescriptor _initialItem = null;
      private List<ReportingItemCategoryDescriptor> _initialItemCategories = null;

      #endregion Members

      #region Constructors

      /// <summary>
      /// Constructor for the OutputTaskConfigurationViewModel class. An instance of this class is assigned to the DataContext of a
      /// OutputTaskConfigurationWindow.
      /// </summary>
      /// <param name="parentGallery">ReportingOutputTaskGallery parent to the task provided.</param>
      /// <param name="taskToEdit">OutputTask to edit.</param>
      /// <param name="createNewTask">Boolean indicating whether we are planning on creating a new task or editing an existing one.</param>
      public OutputTaskConfigurationViewModel(ReportingOutputTaskGallery parentGallery, OutputTask taskToEdit, Boolean createNewTask)
      {
         _isCreateNew = createNewTask;

         _currentUserId = LoggedInUserHelper.UserId;
         _allowPublicEditing = ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.EditPublicTaskGalleries);

         // The original gallery is kept as the selection, while the clone holds the edits. Save
         // compares their identities to tell a same-gallery edit from a move.
         _selectedGallery = parentGallery;
         if (parentGallery != null)
         {
            // Clone the gallery to create an independent object.
            _clonedGallery = parentGallery.Clone() as ReportingOutputTaskGallery;
         }

         _schemeCategories = ReportingItemCategoryDescriptor.BuildSchemeCategoryList();
         _schemeCategories.Sort(ReportingItemCategoryDescriptor.CompareCategoryBySequence);

         _reportCategories = ReportingItemCategoryDescriptor.BuildReportCategoryList();
         _reportCategories.Sort(ReportingItemCategoryDescriptor.CompareCategoryBySequence);

         // Set up the Task we're going to be editing.
         if (_isCreateNew == true)
         {
            // Save off the task we're given because the Gallery will (eventually) create a clone of it for editing purposes.
            _taskToEdit = taskToEdit;
            // A new task is marked for creation, and there is no initial item for the selection
            // control to navigate to.
            _taskToEdit.Action = OutputTaskAction.SendToProcessingQueue;

            _initialItem = null;
            _isInitialReportSelected = null;
            _initialItemCategories = null;
         }
         else
         {
            // Find and detach the clone of the task we're editing from the ReportingOutputTaskGallery.
            Int32 taskIndex;
            // Edit mode works on the task's copy inside _clonedGallery rather than on the caller's
            // instance, so a cancelled dialog leaves the caller's gallery and task untouched.
            if (ReportingOutputTaskGalleryManagerBC.TryFindIndexOfTask(_clonedGallery, taskToEdit, out taskIndex) == true)
            {
               _taskToEdit = _clonedGallery.Tasks.ElementAt(taskIndex);
            }

            ReportingItemCategoryDescriptor firstCategory = null;
            if (_taskToEdit.ReportDefinitionId.HasValue == true)
            {
               _isInitialReportSelected = true;

               // Only the first category holding the item is kept. That is enough for the
               // selection control to navigate to it.
               if (TryFindDescriptors((Guid)_taskToEdit.ReportDefinitionId, _reportCategories, out firstCategory, out _initialItem) == true)
               {
                  _initialItemCategories = new List<ReportingItemCategoryDescriptor>(1);
                  _initialItemCategories.Add(firstCategory);
               }
            }
            else
            {
               _isInitialReportSelected = false;

               // A task wraps either a report or an output scheme. When ReportDefinitionId is
               // absent, the scheme id is taken as the wrapped item.
               if (TryFindDescriptors((Guid)_taskToEdit.OutputSchemeId, _schemeCategories, out firstCategory, out _initialItem) == true)
               {
                  _initialItemCategories = new List<ReportingItemCategoryDescriptor>(1);
                  _initialItemCategories.Add(firstCategory);
               }
            }
         }

         // Configure the ContentSelection object with the lists of available report and scheme descriptors.
         _reportingItemsSelectionViewModel = new ReportingItemSelectionUCViewModel(ReportingItemType.Report, ReportingItemType.None, _reportCategories, _schemeCategories);
         // This subscription is released through Cleanup in Close.
         _reportingItemsSelectionViewModel.PropertyChanged += OnSelectedItemChanged;
         _reportingItemsSelectionViewModel.ShowCategoryImage = ReportDesignerSettings.Instance.ShowCategoryImageInSelections;
         _reportingItemsSelectionViewModel.FusionInjectionIdentity = "OutputTaskConfiguration";

         // The current selection should have been set already because of the configuration in ReportingItemSelectionUCViewModel,
         // if it could so assign it here.
         _selectedItem = _reportingItemsSelectionViewModel.SelectedReportingItem;

         // Set up the list of potential ReportingOutputTaskGalleries into which we could put our task.
         BuildAvailableGalleryList();

         // With no parent gallery given, the first gallery in the sorted view becomes the default.
         // This can be a public gallery when the user has public editing rights. It stays null if
         // the list is empty, and Validate then reports that no gallery was chosen.
         if (_selectedGallery == null)
         {
            foreach (ReportingOutputTaskGallery gallery in _availableTaskGalleries)
            {
               if (gallery != null)
               {
                  _selectedGallery = gallery;
                  break;
               }
            }
         }
      }

      #endregion Constructors


      #region Public Properties

      /// <summary>
      /// For a new output task navigation purpose, the initial item selected
      /// </summary>
      public ReportingItemDescriptor InitialItem
      {
         get { return _initialItem; }
      }

      /// <summary>
      /// For a new output task navigation purpose, the initial item categories that was selected
      /// </summary>
      public List<ReportingItemCategoryDescriptor> InitialItemCategories
      {
         get { return _initialItemCategories; }
      }

      /// <summary>
      /// For a new output task navigation purpose, which module the initial item was selected from
      /// </summary>
      public Nullable<Boolean> IsInitialReportSelected
      {
         get { return _isInitialReportSelected; }
      }

      public String WindowTitle
      {
         get
         {
            if (_isCreateNew == true)
            {
               return ReportingResourceHelper.GetResourceString("OutputTask_AddNew_Title");
            }
            else
            {
               return ReportingResourceHelper.GetResourceString("OutputTask_Edit_Title");
            }
         }
      }

      /// <summary>
      /// ViewModel for the ContentSelectionUC object used to select the Report or Scheme for the new BoundTask.
      /// </summary>
      public ReportingItemSelectionUCViewModel ReportingItemsSelectionViewModel
      {
         get { return _reportingItemsSelectionViewModel; }
      }

      public WrappedItemType WrappedItemType
      {
         get { return _wrappedItemType; }
      }

      public ListCollectionView AvailableTaskGalleries
      {
         get { return _availableTaskGalleries; }
      }

      public String SelectedGalleryType
      {
         get
         {
            // If someone screws up and doesn't specify a task gallery, the task will get created in the user gallery shown in the UI as being selected by default.
            if (this.SelectedGallery != null)
            {
               // A gallery owned by a user is shown as private. A null or empty owner means
               // public.
               if (this.SelectedGallery.UsersId != null && this.SelectedGallery.UsersId != Guid.Empty)
               {
                  return ReportingResourceHelper.GetResourceString("TaskCategory_TypeName_Private");
               }
               else
               {
                  return ReportingResourceHelper.GetResourceString("TaskCategory_TypeName_Public"); 
               }
            }
            else
            {
               return String.Empty;
            }

         }
      }

      public ReportingOutputTaskGallery SelectedGallery
      {
         get { return _selectedGallery; }

         set
         {
            if (_selectedGallery != value)
            {
               _selectedGallery = value;

               // SelectedGalleryType derives from the selection, so it is announced with it.
               OnPropertyChanged("SelectedGallery");
               OnPropertyChanged("SelectedGalleryType");
            }
         }
      }

      /// <summary>
      /// The name of the wrapped item (Report or Scheme).
      /// </summary>
      public String WrappedItemName
      {
         get { return _wrappedItemName; }
         set { _wrappedItemName = value; }
      }

      /// <summary>
      /// The image identity of the wrapped item (Report or Scheme).
      /// </summary>
      public Guid WrappedItemImageId
      {
         get { return _wrappedItemImageId; }
         set { _wrappedItemImageId = value; }
      }

      /// <summary>
      /// The description of the wrapped item (Report or Scheme).
      /// </summary>
      public String WrappedItemDescription
      {
         get { return _wrappedItemDescription; }
         set { _wrappedItemDescription = value; }
      }

      /// <summary>
      /// Accessor for the task to edit.
      /// </summary>
      public OutputTask TaskToEdit
      {
         get { return _taskToEdit; }
      }

      /// <summary>
      /// Accessor for the task resulting from our task edits.
      /// </summary>
      public OutputTask EditedTask
      {
         get { return _editedTask; }
      }
     
      // Data-bound Accessors to OutputTask members we would like to guide the user's editing of.

      /// <summary>
      /// A flag for indicating if we are allowed to do a rename of the OutputTask.
      /// </summary>
      public Boolean AllowAutomaticNameChange
      {
         get
         {
            if (String.IsNullOrEmpty(_taskToEdit.Name))
            {
               return true;
            }
            else
            {
               // Automatic renaming is allowed only while the name is empty or still equals the
               // wrapped item's name. Once the user types a different name, picking another item
               // keeps it.
               return _taskToEdit.Name == this.WrappedItemName;
            }
         }
      }

      /// <summary>
      /// A flag for indicating if we are allowed to do an image change of the OutputTask.
      /// </summary>
      public Boolean AllowAutomaticImageChange
      {
         get
         {
            // A null image id is treated as Guid.Empty, meaning no image. For example, with no
            // image set this returns true, and any later pick copies the item's image.
            Guid guidValue = _taskToEdit.SharedImageId == null ? Guid.Empty : (Guid)_taskToEdit.SharedImageId;
            if (guidValue == Guid.Empty)
            {
               return true;
            }
            else
            {
               return guidValue == this.WrappedItemImageId;
            }
         }
      }

      /// <summary>
      /// A flag for indicating if we are allowed to do a description change of the OutputTask.
      /// </summary>
      public Boolean AllowAutomaticDescriptionChange
      {
         get
         {
            if (String.IsNullOrEmpty(_taskToEdit.Description))
            {
               return true;
            }
            else
            {
               // WrappedItemDescription is filled from the item's Name, and UpdateTaskToEdit also
               // writes the Name into the description. So an untouched description still matches
               // here after a reselection.
               return _taskToEdit.Description == this.WrappedItemDescription;
            }
         }
      }

      /// <summary>
      /// The maximum allowable string length for a Task Name.
      /// </summary>
      public Int32 NameMaxLength
      {
         // This limit is used both by Validate and by the formatted error message.
         get { return 50; }
      }

      /// <summary>
      /// The maximum allowable string length for a Task Description.
      /// </summary>
      public Int32 DescriptionMaxLength
      {
         // This limit is used both by Validate and by the formatted error message.
         get { return 200; }
      }

      public Boolean IsCreateNew
      {
         get 
         { 
            return _isCreateNew; 
         }
      }

      public String OutputType
      {
         get { return _outputType; }
         set
         {
            if (_outputType != value)
            {
               _outputType = value;
               OnPropertyChanged("OutputType");
            }
         }
      }

      public Boolean AllowPublicEditing
      {
         get { return _allowPublicEditing; }
      }

      /// <summary>
      /// Gets the command for selecting image from library.
      /// </summary>
      public ICommand ChangeImageCommand
      {
         get
         {
            if (this._changeImageCommand == null)
            {
               this._changeImageCommand = new ChangeImageCmd(this);
            }
            return this._changeImageCommand;
         }
      }
      
      /// <summary>
      /// Get command for the cancel button.
      /// </summary>
      public ICommand CancelCommand
      {
         get
         {
            if (this._cancelCommand == null)
            {
               this._cancelCommand = new CancelCmd(this);
            }
            return this._cancelCommand;
         }
      }

      /// <summary>
      /// Get command for ok button.
      /// </summary>
      public ICommand OkCommand
      {
         get
         {
            if (this._okCommand == null)
            {
               this._okCommand = new OkCmd(this);
            }
            return this._okCommand;
         }
      }
      #endregion Public Properties

      #region Internal Methods

      internal void SetUserSelectedImage(SharedImage newSharedImage)
      {
         // The image dialog writes here directly, bypassing the automatic image rules.
         _taskToEdit.SharedImage = newSharedImage;
      }

      #endregion Internal Methods

      #region Public Methods

      /// <summary>
      /// Validates the required data and checks the edited OutputTask back into the database.
      /// </summary>
      /// <returns>A Boolean indicating whether the Task was valid and succesfully committed to the database.</returns>
      public Boolean CommitAndClose()
      {
         Boolean result = false;

         // Verify user-supplied data and check newly configured OutputTask into database.
         if (this.Validate() == true && this.Save() == true)
         {
            result = true;
            // The window closes only after both validation and the save succeed. Otherwise it
            // stays open for correction.
            Close(result);
         }

         return result;
      }

      public override void Close(Boolean closeResult)
      {
         // The selection control is cleaned up before the window closes. Both OK and Cancel end up
         // here.
         _reportingItemsSelectionViewModel.Cleanup();
         base.Close(closeResult);
      }

      #endregion Public Methods

      #region Private Methods

      private Boolean Save()
      {
         // Select the ReportingOutputTaskGalleryManagerBC for our local use.
         ReportingOutputTaskGalleryManagerBC galleryManager = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>();

         List<BrokenRule> saveIssues = null;
         ReportingOutputTaskGallery galleryToRemove = null;

         // We always want to know what we started out with when we're done doing what we're doing.
         ReportingOutputTaskGallery referenceGallery = _selectedGallery;


         if (_isCreateNew == true)
         {
            // Add the new OutputTask to its parent gallery and check the whole thing in. This will cause the task to also go as a child of its gallery.
            ReportingOutputTaskGallery galleryClone = _selectedGallery.Clone() as ReportingOutputTaskGallery;
            ReportingOutputTaskGalleryManagerBC.AddOrReplaceTask(galleryClone, _taskToEdit);

            saveIssues = galleryManager.Update(galleryClone);

            _editedTask = _taskToEdit;
         }
         else
         {
            // If we're not creating a new output task, we need to figure out whether we're sticking with the same gallery
            // or moving the task to another gallery.

            if (ManagerBCHelper.HasSameIdentity(_selectedGallery, _clonedGallery) == true)
            {
               // We're re-using the same gallery.
               galleryToRemove = _selectedGallery;

               _editedTask = _taskToEdit;

               // _clonedGallery already holds the edited task, so updating it persists the edits.
               saveIssues = galleryManager.Update(_clonedGallery);
            }
            else
            {
               // We're moving the task between galleries.

               // Get a clone of the unmodified original ReportingOutputTaskGallery; we'll need it for the EntityCache.
               ReportingOutputTaskGallery originalGalleryCopy = galleryManager.Get(_clonedGallery.Id, null, false);

               // We also need a clone of the newly modified ReportingOutputTaskGallery,
               // but that's handled by ReportingOutputTaskGalleryManagerBC.MoveTask below.
               ReportingOutputTaskGallery galleryCopy = _selectedGallery.Clone() as ReportingOutputTaskGallery;

               galleryToRemove = originalGalleryCopy;

               // MoveTask removes the task from _clonedGallery and adds it to galleryCopy. It
               // returns the task as it now sits in its new gallery.
               _editedTask = ReportingOutputTaskGalleryManagerBC.MoveTask(_clonedGallery, galleryCopy, _taskToEdit);

               // Need to tell the clone cache about the updates we're making so it can be updated at the end of the save process.
               // This moves a child task between two differnet parents.

               EntityCache<ReportingOutputTaskGallery> originalCache = EntityCacheFactory.Instance.GetCache<ReportingOutputTaskGallery>();

               List<ChangedEntity> changedEntities = new List<ChangedEntity>();
               // Both galleries' changes go in one change set, so the removal and the addition are
               // written in a single UpdateChanges call.
               changedEntities.AddRange(ManagerBCHelper.GetChanges(originalGalleryCopy, _clonedGallery, originalCache));
               changedEntities.AddRange(ManagerBCHelper.GetChanges(_selectedGallery, galleryCopy, originalCache));

               saveIssues = galleryManager.UpdateChanges(changedEntities.ToArray(), null);
            }
         }
         
         // The helper returns true when it had issues to show. In that case the dialog stays open
         // and nothing is announced.
         Boolean showErrorMessage = BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(saveIssues, "OutputTask_SaveError_Title");

         if (showErrorMessage == true)
         {
            return false;
         }

         if (_isCreateNew == true)
         {
            // The creation event carries the task. The gallery event lets gallery lists refresh
            // their children.
            ReportingUpdateManager.OnReportingEntityCreated(this, EditedTask);

            // Even if we actually chose to put the new task into a different gallery, it really was added to the _selectedGallery.
            ReportingUpdateManager.OnReportingEntityUpdated(this, referenceGallery);
         }
         else
         {
            ReportingUpdateManager.OnReportingEntityUpdated(this, EditedTask);

            // This only differs when the task moved. Then both the old gallery and the new gallery
            // are announced.
            if (referenceGallery != galleryToRemove)
            {
               if (galleryToRemove != null)
               {
                  ReportingUpdateManager.OnReportingEntityUpdated(this, galleryToRemove);
               }

               ReportingUpdateManager.OnReportingEntityUpdated(this, referenceGallery);
            }
         }

         return true;
      }

      private Boolean Validate()
      {
         List<BrokenRule> brokenRules = new List<BrokenRule>();
         
         // Rules are collected rather than returned early, so the user sees every problem in one
         // dialog.
         if (_selectedGallery == null)
         {
            brokenRules.Add(new BrokenRule(_taskToEdit, "OutputTask_NoTaskGallerySpecified"));
         }

         // HasWrappedItem returns a rule when the task has no report or scheme, and null
         // otherwise.
         BrokenRule galleryBrokenRule = OutputTaskBC.HasWrappedItem(_taskToEdit);
         if (galleryBrokenRule != null)
         {
            brokenRules.Add(galleryBrokenRule);
         }

         // A name made only of whitespace counts as missing. The uniqueness and length checks run
         // only on a real name.
         if (String.IsNullOrWhiteSpace(_taskToEdit.Name))
         {
            brokenRules.Add(new BrokenRule(_taskToEdit, "Name", "OutputTask_NameRequired"));
         }
         else
         {
            // Uniqueness is checked against the chosen gallery, so moving a task can make a
            // previously valid name a duplicate.
            if (_selectedGallery != null && ReportingOutputTaskGalleryManagerBC.IsTaskNameValid(_selectedGallery, _taskToEdit) == false)
            {
               brokenRules.Add(new BrokenRule(_taskToEdit, "Name", "OutputTask_NameMustBeUnique"));
            }

            // For example, a 51-character name fails, because NameMaxLength is 50.
            if (_taskToEdit.Name.Length > NameMaxLength)
            {
               String overMaxLengthMessage = String.Format(ReportingResourceHelper.GetResourceString("OutputTask_Name_OverMaxLength"), NameMaxLength);
               brokenRules.Add(new BrokenRule(_taskToEdit, "Name", overMaxLengthMessage));                 
            }
         }

         // A null or empty description is allowed. Only descriptions longer than 200 characters
         // are rejected.
         if (String.IsNullOrEmpty(_taskToEdit.Description) == false && _taskToEdit.Description.Length > DescriptionMaxLength)
         {
            String overMaxLengthMessage = String.Format(ReportingResourceHelper.GetResourceString("OutputTask_Description_OverMaxLength"), DescriptionMaxLength);
            brokenRules.Add(new BrokenRule(_taskToEdit, "Description", overMaxLengthMessage));
         }

         // An empty rule list shows nothing, and Validate returns true.
         Boolean showErrorMessage = BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, null);
         return !showErrorMessage;
      }

      private void BuildAvailableGalleryList()
      {
         List<ReportingOutputTaskGallery> galleryList = new List<ReportingOutputTaskGallery>();

         ReportingOutputTaskGalleryManagerBC galleryManager = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>();

         // Add public galleries (requires permission).
         if (this.AllowPublicEditing == true)
         {
            foreach (ReportingOutputTaskGallery galleryItem in galleryManager.GetByUser(null))
            {
               // Inactive galleries are skipped here and are also hidden by the view filter below.
               if (galleryItem.IsActive == true)
               {
                  galleryList.Add(galleryItem);
               }
            }
         }

         // Add user galleries.
         foreach (ReportingOutputTaskGallery galleryItem in galleryManager.GetByUser(_currentUserId))
         {
            if (galleryItem.IsActive == true)
            {
               galleryList.Add(galleryItem);
            }
         }

         // Reasonable (but ignorant) sort.
         galleryList.Sort(ReportingOutputTaskGalleryManagerBC.CompareByUserAndSequence);

         // Copy to the observable list the UI can actually consume.
         _availableTaskGalleries = new ListCollectionView(galleryList);

         // The filter re-checks activity when the view refreshes, so a gallery deactivated later
         // disappears from the list.
         _availableTaskGalleries.Filter = new Predicate<Object>(LormeNixOwnershipHelper.IsEntityActive);
      }

      /// <summary>
      /// Given a GUID, search through the list of categories in the supplied manager for the ReportingItemDescriptor matching that ID.
      /// </summary>
      /// <param name="reportingItemId">GUID of the report or scheme being referenced.</param>
      /// <param name="categories">List of ReportingItemCategoryDescriptors to search through for the reportingItemsId.</param>
      /// <param name="firstCategory">The first ReportingItemCategoryDescriptor in the categories list which references reportingItemsId.</param>
      /// <param name="reportingItem">The ReportingItemDescriptor we're interested in for configuring the ReportingItemsSelectionViewModel.</param>
      /// <returns>True if the id is found, false otherwise.</returns>
      private Boolean TryFindDescriptors(Guid reportingItemId, IList<ReportingItemCategoryDescriptor> categories, out ReportingItemCategoryDescriptor firstCategory, 
                                         out ReportingItemDescriptor reportingItem)
      {
         reportingItem = null;
         firstCategory = null;

         // An empty id never matches, and the out values stay null.
         if (reportingItemId != Guid.Empty)
         {
            foreach (ReportingItemCategoryDescriptor category in categories)
            {
               foreach (ReportingItemDescriptor descriptor in category.ItemsInCategory)
               {
                  if (descriptor.Id == reportingItemId)
                  {
                     reportingItem = descriptor;
                     firstCategory = category;
                     return true;
                  }
               }
            }
         }

         return false;
      }

      /// <summary>
      /// Watches when the selected item changes so we can observe the change and update our task in reaction.
      /// </summary>
      private void OnSelectedItemChanged(Object sender, PropertyChangedEventArgs e)
      {
         if (e.PropertyName == "SelectedReportingItem")
         {
            // OK got a new item, we do a few things.
            _selectedItem = _reportingItemsSelectionViewModel.SelectedReportingItem;
            // A cleared selection leaves the task and wrapped data as they were.
            if (_selectedItem != null)
            {
               // Update the output type.  This is a displayable string.
               UpdateTaskToEdit();

               // Update the wrapped item symetrically with what we updated on the task above
               UpdateWrappedItemData();
            }
         }
      }

      private void UpdateTaskToEdit()
      {
         if (_selectedItem.Report != null)
         {
            ReportDefinition bindingReportDefinition = _selectedItem.Report;

            if (this.AllowAutomaticNameChange == true)
            {
               _taskToEdit.Name = bindingReportDefinition.Name;
            }

            if (this.AllowAutomaticDescriptionChange == true)
            {
               _taskToEdit.Description = bindingReportDefinition.Name;
            }

            if (this.AllowAutomaticImageChange == true)
            {
               _taskToEdit.SharedImage = bindingReportDefinition.SharedImage;
            }

            OutputType = ReportingResourceHelper.GetResourceString("TaskOutputType_Report");
         }
         else if (_selectedItem.Scheme != null)
         {
            OutputScheme bindingScheme = _selectedItem.Scheme;

            if (this.AllowAutomaticNameChange == true)
            {
               _taskToEdit.Name = bindingScheme.Name;
            }

            if (this.AllowAutomaticDescriptionChange == true)
            {
               _taskToEdit.Description = bindingScheme.Name;
            }

            if (this.AllowAutomaticImageChange == true)
            {
               _taskToEdit.SharedImage = bindingScheme.SharedImage;
            }

            OutputType = ReportingResourceHelper.GetResourceString("TaskOutputType_Scheme");
         }
      }

      private void UpdateWrappedItemData()
      {
         if (_selectedItem.Report == null)
         {
            OutputScheme simpleScheme = _selectedItem.Scheme;

            WrappedItemName = simpleScheme.Name;
            WrappedItemImageId = simpleScheme.SharedImageId == null ? Guid.Empty : (Guid)simpleScheme.SharedImageId;
            WrappedItemDescription = simpleScheme.Name;

            // Only one of ReportDefinition and OutputScheme stays set, which keeps the task
            // wrapping a single item.
            _taskToEdit.ReportDefinition = null;
            _taskToEdit.OutputScheme = simpleScheme;
            _wrappedItemType = WrappedItemType.Scheme;
         }
         else
         {
            ReportDefinition report = _selectedItem.Report;

            WrappedItemName = report.Name;
            WrappedItemImageId = report.SharedImageId == null ? Guid.Empty : (Guid)report.SharedImageId;
            // The description mirrors the name so the comparison in
            // AllowAutomaticDescriptionChange matches what UpdateTaskToEdit writes.
            WrappedItemDescription = report.Name;

            _taskToEdit.ReportDefinition = report;
            _taskToEdit.OutputScheme = null;
            _wrappedItemType = WrappedItemType.Report;
         }

         // _wrappedItemType has no raising setter, so the change is announced here.
         OnPropertyChanged("WrappedItemType");
      }

      #endregion Private Methods

      #region Commands

      /// <summary>
      /// Change shared image command class
      /// </summary>
      internal class ChangeImageCmd : BaseCommand<OutputTaskConfigurationViewModel>
      {
         public ChangeImageCmd(OutputTaskConfigurationViewModel viewModel) : base(viewModel)
         {
         }
         /// <summary>
         /// Execute the Change Image command. 
         /// </summary>
         /// <param name="parameter">The command parameter.</param>
         public override void Execute(Object parameter)
         {
            // select image operation starts here
            SelectSharedImageWindow selectSharedImageWindow = new SelectSharedImageWindow();

            SharedImageViewModel viewModel = new SharedImageViewModel();
            selectSharedImageWindow.DataContext = viewModel;

            // The image dialog opens on the task's current image.
            viewModel.SetInitialSelection(ViewModel._taskToEdit.SharedImage);
            Nullable<Boolean> dialogResult = selectSharedImageWindow.ShowDialog();
            // ShowDialog returns a nullable value. Only an explicit true applies the chosen image.
            if ((dialogResult.HasValue == true) && ((Boolean)dialogResult == true))
            {
               ViewModel.SetUserSelectedImage(viewModel.CurrentSharedImage);
            }
         }
      }   // Private class ChangeImageCmd

      /// <summary>
      /// Cancel command class
      /// </summary>
      internal class CancelCmd : BaseCommand<OutputTaskConfigurationViewModel>
      {
         public CancelCmd(OutputTaskConfigurationViewModel viewModel) : base(viewModel)
         {
         }
         /// <summary>
         /// Execute the Cancel command. 
         /// </summary>
         /// <param name="parameter">The command parameter.</param>
         public override void Execute(Object parameter)
         {
            ViewModel.Close(false);
         }
      }   // Private class Cancel

      /// <summary>
      /// OK command class
      /// </summary>
      internal class OkCmd : BaseCommand<OutputTaskConfigurationViewModel>
      {
         public OkCmd(OutputTaskConfigurationViewModel viewModel) : base(viewModel)
         {
         }
         /// <summary>
         /// Execute the OK command. 
         /// </summary>
         /// <param name="parameter">The command parameter.</param>
         public override void Execute(Object parameter)
         {
            // Set wait cursor and commit everything to the database.
            WindowHelper.GetActiveWindow().Cursor = Cursors.Wait;

            // Failures are reported by dialogs inside CommitAndClose, so the result is not needed
            // here.
            ViewModel.CommitAndClose();

            // Revert the cursor
            WindowHelper.GetActiveWindow().Cursor = Cursors.Arrow;
         }
      }   // Private class OkCmd
      
      #endregion Commands
   }
}
