using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Win32;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessLogic.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Reporting.ViewModel.Viewer
{
  /// <summary>
  /// ViewModel for the Add or Replace Image components
  /// </summary>
  public class AddOrReplaceImageViewModel : BaseViewModel<SharedImage>
  {
    #region Fields

    private Boolean _dataChanged;
    private ICommand _saveImageCommand;
    private ICommand _selectFileCommand;
    private ICommand _cancelCommand;
    private DataLocation _dataLocation;
    private readonly String _originalPath;
    private ImageCategoryDescriptor _selectedCategoryDescriptor;
    private List<ImageCategoryDescriptor> _categoryDescriptors;

    #endregion

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="AddOrReplaceImageViewModel"/> class.
    /// </summary>
    /// <param name="imageToEdit">The image being edited in the viewmodel.</param>
    /// <param name="mode">The edit mode.</param>
    public AddOrReplaceImageViewModel(SharedImage imageToEdit, EditMode mode)
      : base(imageToEdit, mode)
    {
      _dataChanged = false;
      // This captures the path before the constructor's own ImagePath assignment, which can turn
      // null into an empty string. Validate compares against this value to decide whether the file
      // must be reloaded.
      _originalPath = imageToEdit.ImagePath; // Needed to revert on cancel.

      // Here we carefully handle the case that the image has no data location set. This could arise if the image
      // was in the database prior to DataLocation being added to the decsription, and then the database upgraded.
      if (Entity.DataLocation == DataLocation.Undefined)
      {
        // A location of Unspecified becomes Project here. As a result the viewmodel never holds
        // Unspecified after construction, even though Entity.DataLocation may still be
        // Unspecified.
        DataLocation = DataLocation.RelativePath;
      }
      else
      {
        DataLocation = Entity.DataLocation;
      }

      if (Entity.ImagePath == null)
      {
        // A null path becomes an empty string, and this is written straight through to the entity.
        // Bindings never see null.
        ImagePath = String.Empty;
      }
      else
      {
        ImagePath = Entity.ImagePath;
      }

      // Categories must be built after the entity fields are settled, because the selection is
      // matched on Entity.SharedImageCategoryId.
      this.InitializeCategories();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Provides information on whether data has changed in this viewmodel or not.
    /// </summary>
    public Boolean DataChanged
    {
      get
      {
        return _dataChanged;
      }
      set
      {
        if (_dataChanged != value)
        {
          _dataChanged = value;
        }
        // Change notification is raised even when the value is unchanged.
        OnPropertyChanged("DataChanged");
      }
    }

    /// <summary>
    /// The window title 
    /// </summary>
    public String WindowTitle
    {
      get
      {
        if (Mode == EditMode.AddNew)
        {
          return ReportingResourceHelper.GetResourceString("SharedImage_AddNew_Title");
        }
        else
        {
          return ReportingResourceHelper.GetResourceString("SharedImage_Edit_Title");
        }
      }
    }

    /// <summary>
    /// The data location, for binding
    /// </summary>
    public DataLocation DataLocation
    {
      get
      {
        return _dataLocation;
      }
      set
      {
        if (_dataLocation != value)
        {
          _dataLocation = value;
          OnPropertyChanged("DataLocation");
        }
      }
    }

    /// <summary>
    /// The image path, for binding
    /// </summary>
    public String ImagePath
    {
      get
      {
        return Entity.ImagePath;
      }
      set
      {
        if (Entity.ImagePath != value)
        {
          Entity.ImagePath = value;
          OnPropertyChanged("ImagePath");
        }
      }
    }

    /// <summary>
    /// Property to access the original path.
    /// </summary>
    /// <returns>The image path, as saved before the viewmodel opened.</returns>
    public String OriginalPath
    {
      get
      {
        return _originalPath;
      }
    }

    /// <summary>
    /// The selected image category descriptor, for binding.
    /// </summary>
    public ImageCategoryDescriptor SelectedCategoryDescriptor
    {
      get
      {
        return _selectedCategoryDescriptor;
      }
      set
      {
        if (_selectedCategoryDescriptor != value)
        {
          _selectedCategoryDescriptor = value;
          OnPropertyChanged("SelectedCategoryDescriptor");
        }
      }
    }

    /// <summary>
    /// List descriptors for image category, for binding
    /// </summary>
    public IList<ImageCategoryDescriptor> ImageCategoryDescriptors
    {
      get
      {
        return _categoryDescriptors;
      }
    }

    #region Commands

    /// <summary>
    /// Save Image Command, for binding.
    /// </summary>
    public ICommand SaveImageCommand
    {
      get
      {
        if (_saveImageCommand == null)
        {
          _saveImageCommand = new SaveImageCmd(this);
        }
        return _saveImageCommand;
      }
    }

    /// <summary>
    /// Select File Command, for binding.
    /// </summary>
    public ICommand SelectFileCommand
    {
      get
      {
        if (_selectFileCommand == null)
        {
          _selectFileCommand = new SelectFileCmd(this);
        }
        return _selectFileCommand;
      }
    }

    /// <summary>
    /// Cancel Command, for binding.
    /// </summary>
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

    #endregion

    #endregion

    #region Methods

    /// <summary>
    /// Creates an instance of a shared image and customises it with the help of an add/replace window.
    /// </summary>
    /// <param name="defaultImageCategory">The category to create the image in.</param>
    /// <param name="image">An out parameter for the new image, if the user makes a selection.</param>
    /// <returns>True if the user made a selection. False otherwise.</returns>
    public static Boolean CreateSharedImage(SharedImageCategory defaultImageCategory, out SharedImage image)
    {
      image = SharedImageManagerBC.CreateImageInCategory(defaultImageCategory);
      // The window opens only if a file was picked. Cancelling the file dialog returns false
      // without showing the editor, but the image created on the previous line is still passed
      // out.
      return SelectImagePath(image) && CustomizeSharedImage(image, EditMode.AddNew);
    }

    /// <summary>
    /// Allows the shared image to be edited with the aid of an add/replace window.
    /// </summary>
    /// <param name="image">The image to edit.</param>
    /// <returns>True if the user chose to save the data, false otherwise.</returns>
    public static Boolean EditSharedImage(SharedImage image)
    {
      return CustomizeSharedImage(image, EditMode.Edit);
    }

    #endregion

    #region Overrides

    /// <summary>
    /// This method determines whether the Window Close should occur at all.
    /// the client overrides this method to prevent the Window from closing
    /// </summary>
    /// <param name="closeResult">This argument indicates whether the dialog
    ///     which invoked this method will accept the result or cancel the changes</param>
    public override Boolean CanClose(Boolean closeResult)
    {
      return true;
    }

    /// <summary>
    /// This method is called when adding or updating the Entity prior to saving.
    /// Errors are added to the base Errors property.
    /// </summary>
    public override void Validate()
    {
      // Errors are cleared first so that repeated saves do not pile up broken rules from earlier
      // attempts.
      Errors.Clear();
      base.Validate();

      List<BrokenRule> additionalValidation = new List<BrokenRule>();
      // Validation only reloads the file when the location or path differs from what it was when
      // the dialog opened. The path comparison ignores case, so changing only the case of a path
      // does not trigger a reload. DataLocation is compared against Entity.DataLocation, which
      // this viewmodel never writes, so picking a different location counts as a change.
      if (DataLocation != Entity.DataLocation || String.Compare(OriginalPath, Entity.ImagePath, true, CultureInfo.InvariantCulture) != 0)
      {
        // A blank path, or an unspecified location, skips the load check completely. Any rule
        // about a missing path has to come from the business validation below.
        if ((!String.IsNullOrWhiteSpace(ImagePath)) && DataLocation != DataLocation.Undefined)
        {
          // Loading the file into the entity happens here, inside validation. A successful
          // Validate therefore already modifies the entity before anything is committed.
          Boolean validFile = SharedImageBC.InitialiseImageFromFile(Entity, ImagePath, DataLocation);
          if (!validFile)
          {
            additionalValidation.Add(new BrokenRule(Entity, "ImagePath", "SharedImage_File_CouldNotBeLoaded"));
          }
        }
      }

      // Database rules come from the business component registered under the type name
      // "SharedImage". An EditMode other than Edit or AddNew adds no database rules at all.
      SharedImageBC sharedImageBC = (SharedImageBC)BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(SharedImage).Name);
      switch (Mode)
      {
        case EditMode.Edit:
          additionalValidation.AddRange(sharedImageBC.ValidateForDatabaseUpdate(this.Entity));
          break;
        case EditMode.AddNew:
          additionalValidation.AddRange(sharedImageBC.ValidateForDatabaseInsert(this.Entity));
          break;
        default:
          break;
      }

      // The file-load error and the database rules are added after base.Validate, so HasErrors
      // reflects all three sources.
      Errors.AddRange(additionalValidation.ToArray());
    }

    /// <summary>
    /// Move changes to the entity.
    /// </summary>
    private void CommitChanges()
    {
      // If InitializeCategories found no matching descriptor and none was chosen, the entity
      // keeps its current category.
      if (_selectedCategoryDescriptor == null)
      {
        return;
      }
      SharedImageCategory category = _selectedCategoryDescriptor.Category;
      // The category is reassigned only when its id differs, so an unchanged category is not set
      // again.
      if (Entity.SharedImageCategoryId != category.Id)
      {
        Entity.SharedImageCategory = category;
      }
    }

    #endregion

    #region Category Helpers

    /// <summary>
    /// Initializes the categories.
    /// </summary>
    private void InitializeCategories()
    {
      _categoryDescriptors = new List<ImageCategoryDescriptor>();
      SharedImageCategory root = SharedImageCategoryManagerBC.GetRootCategory();
      // The root sits at level 0, and each nested level adds one. For example, a grandchild of the
      // root gets level 2.
      Int32 level = 0; // level of the root node.
      BuildCategoryDescriptors(root, level);

      // Hook up the selected category to one from the list.
      Guid categoryId = Entity.SharedImageCategoryId;
      foreach (ImageCategoryDescriptor details in _categoryDescriptors)
      {
        if (details.Category.Id == categoryId)
        {
          _selectedCategoryDescriptor = details;
          // The first descriptor with a matching id wins. If nothing matches, the selection stays
          // null.
          return;
        }
      }
    }

    /// <summary>
    /// Recursively builds up the category list.
    /// </summary>
    /// <param name="category">The category.</param>
    /// <param name="level">The category level.</param>
    private void BuildCategoryDescriptors(SharedImageCategory category, Int32 level)
    {
      // The list is built depth-first, with each parent directly before its children. This is the
      // order the combobox shows.
      _categoryDescriptors.Add(new ImageCategoryDescriptor(category, level));

      ListCollectionView colView = new ListCollectionView(category.GetChildren<SharedImageCategory>());
      // Inactive child categories, and everything beneath them, are left out of the list.
      colView.Filter = LormeNixOwnershipHelper.IsEntityActive;
      colView.MoveCurrentToFirst();
      Int32 childLevel = level + 1;
      while (colView.CurrentItem != null)
      {
        SharedImageCategory childCategory = colView.CurrentItem as SharedImageCategory;
        // Root categories found among the children are skipped so the walk does not start over at
        // a root.
        if (!SharedImageCategoryBC.IsRootCategory(childCategory))
        {
          BuildCategoryDescriptors(childCategory, childLevel);
        }
        colView.MoveCurrentToNext();
      }
    }

    /// <summary>
    /// Nested class that provides generic descriptors (including levels) for categories to
    /// bind to a combobox.
    /// </summary>
    public class ImageCategoryDescriptor
    {
      /// <summary>
      /// Level of the category.
      /// </summary>
      private Int32 _level;

      /// <summary>
      /// The represented category.
      /// </summary>
      private SharedImageCategory _category;

      /// <summary>
      /// Level of the category in the tree.
      /// </summary>
      public Int32 Level
      {
        get
        {
          return _level;
        }
      }

      /// <summary>
      /// The entity category.
      /// </summary>
      public SharedImageCategory Category
      {
        get
        {
          return _category;
        }
      }

      /// <summary>
      /// Creates an instance of the descriptor, specifying the category and level in the tree.
      /// </summary>
      /// <param name="category">The category being encapsulated.</param>
      /// <param name="level">The level of the category in the tree.</param>
      public ImageCategoryDescriptor(SharedImageCategory category, Int32 level)
      {
        _category = category;
        _level = level;
      }
    }

    #endregion

    #region Static Methods
    /// <summary>
    /// Customizes the shared image with the use of the add/replace window.
    /// </summary>
    /// <param name="image">The image to customize.</param>
    /// <param name="mode">The add new or edit mode.</param>
    private static Boolean CustomizeSharedImage(SharedImage image, EditMode mode)
    {
      AddOrReplaceImageViewModel addOrReplaceImageViewModel = new AddOrReplaceImageViewModel(image, mode);
      AddOrReplaceImageWindow addOrReplaceImageWindow = new AddOrReplaceImageWindow();
      addOrReplaceImageWindow.Owner = WindowHelper.GetActiveWindow();
      addOrReplaceImageWindow.DataContext = addOrReplaceImageViewModel;

      Boolean? dialogResult = addOrReplaceImageWindow.ShowDialog();
      // A null dialog result counts as not saved.
      return dialogResult.GetValueOrDefault(false);
    }

    /// <summary>
    /// Gets a valid image path from a user.
    /// </summary>
    /// <param name="image">The shared image to get a path for.</param>
    private static Boolean SelectImagePath(SharedImage image)
    {
      OpenFileDialog fileDialog = new OpenFileDialog();
      fileDialog.RestoreDirectory = true;

      if (!String.IsNullOrWhiteSpace(image.ImagePath))
      {
        // The initial directory resolves a path relative to the program folder. If that directory
        // cannot be used, the Pictures folder is used instead.
        fileDialog.FileName = Path.GetFileName(image.ImagePath);
        fileDialog.InitialDirectory = PathHelper.CheckInitialDirectory(Path.GetDirectoryName(PathHelper.ResolveProgramFolderRelativePath(image.ImagePath)), PathHelper.PicturesFolder);
      }
      else
      {
        // No path, so default path set as the file selection path or the pictures folder and no default file name.
        fileDialog.InitialDirectory = PathHelper.CheckInitialDirectory(ReportDesignerSettings.Instance.PreviousSharedImageSelectionPath, PathHelper.PicturesFolder);
      }

      fileDialog.Multiselect = false;
      fileDialog.Filter = ReportingResourceHelper.GetResourceString("SharedImage_CommonFilesFilter");

      Boolean? dialogResult = fileDialog.ShowDialog();
      if (dialogResult != null && dialogResult == true)
      {
        // Get the selected file name.
        String fileName = fileDialog.FileName;

        // Save the selection path and set the new shared image.
        ReportDesignerSettings.Instance.PreviousSharedImageSelectionPath = Path.GetDirectoryName(fileName);

        // The dialog wasn't cancelled, so check whether the image name is blank.
        if (String.IsNullOrEmpty(image.Name))
        {
          // The name defaults to the file name without its extension, but only when no name exists
          // yet. An existing name is kept.
          image.Name = Path.GetFileNameWithoutExtension(fileName);
        }

        // This writes the entity directly, which bypasses the ImagePath setter and its
        // notification. Callers must raise PropertyChanged themselves.
        image.ImagePath = fileName;
        return true;
      }
      return false;
    }

    #endregion

    #region Commands

    /// <summary>
    /// Command class that saves the image.
    /// </summary>
    internal class SaveImageCmd : BaseCommand<AddOrReplaceImageViewModel>
    {
      /// <summary>
      /// Create instance of command.
      /// </summary>
      /// <param name="viewModel">The viewmodel.</param>
      public SaveImageCmd(AddOrReplaceImageViewModel viewModel) : base(viewModel) { }

      /// <summary>
      /// Save the modfied "SharedImage"
      /// This actually defines a method to be called when the command is invoked.
      /// </summary>
      /// <param name="parameter">Parameters for the command, as defined in the Xaml.</param>
      public override void Execute(Object parameter)
      {
        ViewModel.Validate();

        if (!ViewModel.HasErrors)
        {
          // DataChanged is set and the changes are committed only after validation passes. When
          // there are errors, the dialog stays open and nothing is committed.
          ViewModel.DataChanged = true;
          ViewModel.CommitChanges();
          ViewModel.SaveAndCloseCommand.Execute(true);
        }
      }
    }

    /// <summary>
    /// Command class that allows the user to select a new file.
    /// </summary>
    internal class SelectFileCmd : BaseCommand<AddOrReplaceImageViewModel>
    {
      /// <summary>
      /// Create instance of command.
      /// </summary>
      /// <param name="viewModel">The viewmodel.</param>
      public SelectFileCmd(AddOrReplaceImageViewModel viewModel) : base(viewModel) { }

      /// <summary>
      /// Select the path.
      /// </summary>
      /// <param name="parameter">Parameters for the command, as defined in the Xaml.</param>
      public override void Execute(Object parameter)
      {
        Boolean imageChanged = SelectImagePath(ViewModel.Entity);
        if (imageChanged)
        {
          ViewModel.DataChanged = true;
          // SelectImagePath writes the entity directly, so the binding is refreshed here.
          ViewModel.OnPropertyChanged("ImagePath");
        }
      }
    }

    /// <summary>
    /// Command class that cancels editing (or addition) of a shared image, without saving any changes to it.
    /// </summary>
    internal class CancelCmd : BaseCommand<AddOrReplaceImageViewModel>
    {
      /// <summary>
      /// Create instance of command.
      /// </summary>
      /// <param name="viewModel">The viewmodel.</param>
      public CancelCmd(AddOrReplaceImageViewModel viewModel) : base(viewModel) { }

      /// <summary>
      /// Cancel command.
      /// </summary>
      /// <param name="parameter">Parameters for the command, as defined in the Xaml.</param>
      public override void Execute(Object parameter)
      {
        // The path captured when the dialog opened is written back to the entity.
        ViewModel.Entity.ImagePath = ViewModel.OriginalPath;
        ViewModel.DataChanged = false;
        ViewModel.Close();
      }
    }
    #endregion
  }
}
