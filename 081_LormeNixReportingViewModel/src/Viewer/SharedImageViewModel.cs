/*
 * Drives a WPF dialog for picking, and optionally managing, shared images arranged in a category
 * tree. Construction builds a TreeViewItem tree from the root category and selects it; that
 * cascades through the CurrentCategory setter, which loads a sorted, filtered view of the
 * category's images, and then through the CurrentSharedImage setter, which lazily loads image
 * bytes. The nested command classes hold a back-reference to the view model and run confirmation
 * or edit dialogs, then rebuild the tree or reload the image list so both reflect the stored data.
 * Any successful add, edit or delete sets DataChanged, and Close uses it to decide whether to
 * raise a shared-image change notification. Management mode is fixed by a constructor flag; only
 * then are the ids of referenced images loaded, and those ids decide whether an image may be
 * deleted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessLogic.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.ViewModel.Viewer;

namespace LormeNix.Reporting.ViewModel.Viewer {
    /// <summary>
    /// Holds a current category and current image pair; the tree items' Header objects are the
    /// category entities themselves, so tree selection and CurrentCategory are kept in step by
    /// hand.
    /// </summary>
    public class SharedImageViewModel : BaseListViewModel<SharedImage> {
        #region Private Fields
        /// <summary>
        /// Read once from the security context at construction; every permission check in the
        /// commands uses this copy.
        /// </summary>
        private bool _isLormeNixUser;
        /// <summary>
        /// Set only by the add, edit and delete commands and read in Close, so a dialog closed
        /// without edits raises no change notification.
        /// </summary>
        private bool _dataChanged;
        /// <summary>
        /// Fixed for the instance's life; ManageLibraryCmd opens a separate instance with this set
        /// to true.
        /// </summary>
        private bool _isManagingLibrary;
        private SharedImageCategory _rootCategory;
        private SharedImageCategory _currentCategory;
        private SharedImage _currentSharedImage;
        /// <summary>
        /// Stays null unless the instance was built in management mode, and is never reloaded after
        /// construction.
        /// </summary>
        private HashSet<Guid> _referencedImageIds;
        /// <summary>
        /// Holds UI TreeViewItem objects directly; each item's Header is the SharedImageCategory it
        /// shows.
        /// </summary>
        private ObservableCollection<TreeViewItem> _rootCategories;
        /// <summary>
        /// Replaced with a new view by GetImagesForCategory each time the category changes, not
        /// refreshed in place.
        /// </summary>
        private ListCollectionView _sharedImagesView;

        /// <summary>
        /// Each command field is created lazily by its property getter, so one command object
        /// exists per view model.
        /// </summary>
        private ICommand _selectImageCommand;
        private ICommand _selectCategoryCommand;
        private ICommand _manageLibraryCommand;
        private ICommand _addCategoryCommand;
        private ICommand _deleteCategoryCommand;
        private ICommand _editCategoryCommand;
        private ICommand _addImageCommand;
        private ICommand _replaceImageCommand;
        private ICommand _deleteImageCommand;
        private ICommand _cancelCommand;
        #endregion

        #region Constructors
        /// <summary>
        /// Picker mode: no referenced-image lookup is made, so image deletion stays disabled.
        /// </summary>
        public SharedImageViewModel() : this(false) {
        }

        /// <summary>
        /// The mode and user flags are set before BuildCategoryTree, because building the tree
        /// selects a category and loads its images.
        /// </summary>
        public SharedImageViewModel(bool isManagingLibrary) {
            _dataChanged = false;
            _isLormeNixUser = SecurityContext.Instance.IsLormeNixUser;
            _isManagingLibrary = isManagingLibrary;

            if (_isManagingLibrary) {
                // The wait cursor is restored when the using block disposes the override, even if
                // the lookup throws.
                using (new WindowHelper.OverrideCursor(Cursors.Wait)) {
                    _referencedImageIds = SharedImageManagerBC.FindReferencedImageIds();
                }
            }
            // After this call CurrentCategory is the root (when one exists) and SharedImagesView
            // and CurrentSharedImage are already populated.
            BuildCategoryTree();
        }

        #endregion

        #region Public Properties
        public bool IsLormeNixUser {
            get { return _isLormeNixUser; }
        }

        /// <summary>
        /// Has no change notification; the commands set it and only Close reads it.
        /// </summary>
        public bool DataChanged {
            get {
                return _dataChanged;
            }
            set {
                _dataChanged = value;
            }   
        }

        public bool IsManagingLibrary {
            get { return _isManagingLibrary; }
        }

        /// <summary>
        /// Compared by reference, so assigning a different instance of the same category still
        /// reloads the image list.
        /// </summary>
        public SharedImageCategory CurrentCategory {
            get {
                return _currentCategory;
            }
            set {
                if (!ReferenceEquals(value, _currentCategory)) {
                    _currentCategory = value;
                    // Images are loaded before the notification so bindings that react to it
                    // already see the new SharedImagesView.
                    GetImagesForCategory(_currentCategory);
                    OnPropertyChanged("CurrentCategory");
                }
            }
        }

        public SharedImageCategory RootCategory {
            get { return _rootCategory; }
        }

        /// <summary>
        /// Comparison is by reference; a new instance with the same Id counts as a change.
        /// </summary>
        public SharedImage CurrentSharedImage {
            get {
                return _currentSharedImage;
            }
            set {
                if (!ReferenceEquals(value, _currentSharedImage)) {
                    _currentSharedImage = value;

                    // Bytes are fetched on first selection only; an image whose bytes are already
                    // set is not reloaded.
                    if ((null != _currentSharedImage) && (null == _currentSharedImage.ImageBytes)) {
                        SharedImageManagerBC.LoadImageBytes(_currentSharedImage);
                    }

                    OnPropertyChanged("CurrentSharedImage");
                    // Forces WPF to re-query CanExecute, since the select, replace and delete
                    // commands depend on the current image.
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        /// <summary>
        /// BuildCategoryTree puts at most the root item here; AddCategoryCmd can add more top-level
        /// items when a new category's parent is not in the tree.
        /// </summary>
        public ObservableCollection<System.Windows.Controls.TreeViewItem> RootCategories {
            get {
                return _rootCategories;
            }
            set {
                if (!ReferenceEquals(value, _rootCategories)) {
                    _rootCategories = value;
                    OnPropertyChanged("RootCategories");
                }
            }
        }

        public ListCollectionView SharedImagesView {
            get {
                return _sharedImagesView;
            }
            set {
                if (!ReferenceEquals(_sharedImagesView, value)) {
                    _sharedImagesView = value;
                    OnPropertyChanged("SharedImagesView");
                }
            }
        }

        
        /// <summary>
        /// Null outside management mode; DeleteImageCmd treats null as "cannot delete".
        /// </summary>
        public HashSet<Guid> ReferencedImageIds {
            get {
                return _referencedImageIds;
            }
        }

        #endregion

        #region Commands
        public ICommand SelectImageCommand {
            get {
                if (_selectImageCommand == null) {
                    _selectImageCommand = new SelectImageCmd(this);
                }
                return _selectImageCommand;
            }
        }

        public ICommand SelectCategoryCommand {
            get {
                if (_selectCategoryCommand == null) {
                    _selectCategoryCommand = new SelectCategoryCmd(this);
                }
                return _selectCategoryCommand;
            }
        }

        public ICommand ManageLibraryCommand {
            get {
                if (_manageLibraryCommand == null) {
                    _manageLibraryCommand = new ManageLibraryCmd(this);
                }
                return _manageLibraryCommand;
            }
        }

        public ICommand CancelCommand {
            get {
                if (_cancelCommand == null) {
                    _cancelCommand = new CancelCmd(this);
                }
                return _cancelCommand;
            }
        }

        public ICommand AddCategoryCommand {
            get {
                if (_addCategoryCommand == null) {
                    _addCategoryCommand = new AddCategoryCmd(this);
                }
                return _addCategoryCommand;
            }
        }

        public ICommand DeleteCategoryCommand {
            get {
                if (_deleteCategoryCommand == null) {
                    _deleteCategoryCommand = new DeleteCategoryCmd(this);
                }
                return _deleteCategoryCommand;
            }
        }

        public ICommand EditCategoryCommand {
            get {
                if (_editCategoryCommand == null) {
                    _editCategoryCommand = new EditCategoryCmd(this);
                }
                return _editCategoryCommand;
            }
        }

        public ICommand AddImageCommand {
            get {
                if (_addImageCommand == null) {
                    _addImageCommand = new AddImageCmd(this);
                }
                return _addImageCommand;
            }
        }

        public ICommand ReplaceImageCommand {
            get {
                if (_replaceImageCommand == null) {
                    _replaceImageCommand = new ReplaceImageCmd(this);
                }
                return _replaceImageCommand;
            }
        }

        public ICommand DeleteImageCommand {
            get {
                if (_deleteImageCommand == null) {
                    _deleteImageCommand = new DeleteImageCmd(this);
                }
                return _deleteImageCommand;
            }
        }
        #endregion Commands

        #region BaseWindowViewModel Overrides
        /// <summary>
        /// Closing is never vetoed, whatever result is requested.
        /// </summary>
        public override bool CanClose(bool closeResult) {
            return true;
        }

        /// <summary>
        /// The notification is raised before the base close, and only when some command recorded a
        /// change.
        /// </summary>
        public override void Close(bool closeResult) {
            if (_dataChanged) {
                // perform a SharedImage data refresh
                SharedImageManagerBC.NotifySharedImagesChanged();
            }
            base.Close(closeResult);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Always replaces the whole collection, so RootCategories raises a change notification and
        /// all earlier TreeViewItems are dropped. If the root lookup returns null the tree stays
        /// empty and CurrentCategory keeps its previous value.
        /// </summary>
        private void BuildCategoryTree() {
            RootCategories = new System.Collections.ObjectModel.ObservableCollection<TreeViewItem>();
            _rootCategory = SharedImageCategoryManagerBC.GetRootCategory();
            if (null != _rootCategory) {
                RootCategories.Add(CreateItem(_rootCategory));
            }
            if (RootCategories.Count > 0) {
                // Selecting the first item highlights it in the tree, and assigning
                // CurrentCategory loads its images.
                RootCategories[0].IsSelected = true;
                CurrentCategory = RootCategories[0].Header as SharedImageCategory;
            }
        }

        /// <summary>
        /// The rebuilt tree has new TreeViewItems, so the given category is found again by
        /// identity; BuildCategoryTree first selects the root, and if no match is found the
        /// selection stays there.
        /// </summary>
        private void RebuildCategoryTree(SharedImageCategory category) {
            BuildCategoryTree();
            SelectInTreeCategoryByCategory(category);
        }

        /// <summary>
        /// CreateItem and AddChildren recurse into each other, so the item returned carries the
        /// category's whole active subtree.
        /// </summary>
        private TreeViewItem CreateItem(SharedImageCategory category) {
            TreeViewItem item = new TreeViewItem {
                Header = category
            };
            AddChildren(item, category);
            return item;
        }

        private void AddChildren(TreeViewItem parentItem, SharedImageCategory parentCategory) {
            // Only categories passing the active-entity filter become tree items; inactive
            // children and their descendants are left out.
            ListCollectionView childCategoryView = new ListCollectionView(ManagerBCHelper.GetChildren<SharedImageCategory>(parentCategory));
            childCategoryView.Filter = LormeNixOwnershipHelper.IsEntityActive;
            // With the filter applied, this moves to the first active child; if there is none,
            // CurrentItem is null and the loop body never runs.
            childCategoryView.MoveCurrentToFirst();

            // Iteration walks the view's currency; moving past the last item makes CurrentItem
            // null and ends the loop.
            while (childCategoryView.CurrentItem != null) {
                SharedImageCategory category = childCategoryView.CurrentItem as SharedImageCategory;
                // A child that is the root category is skipped, so the root appears only as the
                // top item.
                if (SharedImageCategoryBC.IsRootCategory(category)) {
                    childCategoryView.MoveCurrentToNext();
                    continue;
                }

                TreeViewItem childItem = CreateItem(category);
                parentItem.Items.Add(childItem);
                childCategoryView.MoveCurrentToNext();
            }
        }

        /// <summary>
        /// A null category returns at once, leaving the previous view and current image in place.
        /// </summary>
        private void GetImagesForCategory(SharedImageCategory category) {
            if (null != category) {
                SharedImagesView = new ListCollectionView(ManagerBCHelper.GetChildren<SharedImage>(category));
                SharedImagesView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
                // The view sorts by Name ascending and hides inactive images, so the list shows
                // only active images in name order.
                SharedImagesView.Filter = LormeNixOwnershipHelper.IsEntityActive;
                // The current image becomes whatever the view reports as current after sorting and
                // filtering, or null when the category has no active images.
                CurrentSharedImage = SharedImagesView.CurrentItem as SharedImage;
            }
        }

        private void RefreshImagesForCurrentCategory() {
            GetImagesForCategory(this.CurrentCategory);
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first item whose category has the same
        /// identity as the argument; a null category never matches, so the result is then null.
        /// </summary>
        private TreeViewItem SearchChildItems(ItemCollection items, SharedImageCategory category) {
            foreach (Object item in items) {
                TreeViewItem treeItem = item as TreeViewItem;
                if (null != treeItem) {
                    SharedImageCategory childCategory = treeItem.Header as SharedImageCategory;
                    if (null != category && ManagerBCHelper.HasSameIdentity(childCategory, category)) {
                        return treeItem;
                    }

                    // The loop variable is reused for the subtree result; a null result lets the
                    // search go on with the next sibling.
                    treeItem = SearchChildItems(treeItem.Items, category);
                    if (treeItem != null)
                        return treeItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes only the tree item; the caller deletes the stored category first.
        /// </summary>
        private void DeleteCurrentCategory() {
            if (CurrentCategory != null) {
                TreeViewItem currentItem = FindTreeItemByCategory(CurrentCategory);
                if (currentItem != null) {
                    // A top-level item's Parent is not a TreeViewItem, so such items are removed
                    // from RootCategories instead.
                    TreeViewItem parentItem = currentItem.Parent as TreeViewItem;

                    if (parentItem == null) {
                        RootCategories.Remove(currentItem);
                    } else {
                        parentItem.Items.Remove(currentItem);
                    }
                }
            }
        }

        /// <summary>
        /// Nothing changes when the category has no tree item; otherwise the item is selected,
        /// scrolled into view and made current.
        /// </summary>
        private void SelectInTreeCategoryByCategory(SharedImageCategory category) {
            TreeViewItem foundItem = FindTreeItemByCategory(category);
            if (null != foundItem) {
                foundItem.IsSelected = true;
                foundItem.BringIntoView();
                CurrentCategory = foundItem.Header as SharedImageCategory;
            }
        }

        /// <summary>
        /// The passed image may be a clone or a newly created object, so after reloading it is
        /// matched by Id against the reloaded collection. Switching category reloads images through
        /// the CurrentCategory setter; staying in the same category needs the explicit refresh to
        /// pick up the added or changed image.
        /// </summary>
        private void UpdateCurrentSelections(SharedImage sharedImage) {
            if (null != sharedImage) {
                if (sharedImage.SharedImageCategoryId != CurrentCategory.Id) {
                    UpdateCurrentCategory(sharedImage.SharedImageCategory);
                } else {
                    this.RefreshImagesForCurrentCategory();
                }
            }

            // lastly update the current image
            SharedImage foundImage = null;
            // SourceCollection holds every loaded image, including ones hidden by the active
            // filter.
            foreach (SharedImage image in _sharedImagesView.SourceCollection) {
                if (image.Id == sharedImage.Id) {
                    foundImage = image;
                    break;
                }
            }
            if (null != foundImage) {
                // The view's currency is moved first so it agrees with CurrentSharedImage.
                _sharedImagesView.MoveCurrentTo(foundImage);
                CurrentSharedImage = foundImage;
            }
        }

        /// <summary>
        /// Expects the category to be in the tree; the found item is used without a null check.
        /// </summary>
        private void UpdateCurrentCategory(SharedImageCategory category) {
            TreeViewItem foundItem = FindTreeItemByCategory(category);
            foundItem.IsSelected = true;
            foundItem.BringIntoView();
            CurrentCategory = category;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Sets the initial selections in the view
        /// </summary>
        /// <param name="initialImage"><see cref="SharedImage"/>Specifies the initial image</param>
        public void SetInitialSelection(SharedImage initialImage) {
            // With a null image, the root selection made during construction stays.
            if (null != initialImage) {
                TreeViewItem foundItem = FindTreeItemByCategory(initialImage.SharedImageCategory);
                if (null != foundItem) {
                    foundItem.BringIntoView();
                    foundItem.IsSelected = true;

                    // The category is set first because its setter replaces the image list and
                    // resets the current image; the image is then set to the passed instance
                    // itself.
                    this.CurrentCategory = initialImage.SharedImageCategory;
                    this.CurrentSharedImage = initialImage;
                }
            }
        }

        /// <summary>
        /// Searches the tree view for a matching chileItem treeViewItem by SharedImageCategory
        /// </summary>
        /// <param name="category"><see cref="SharedImageCategory"/>Specifies the category to search for</param>
        /// <returns>A <see cref="TreeViewItem"/>The found matching treeViewItem</returns>
        public TreeViewItem FindTreeItemByCategory(SharedImageCategory category) {
            // Each top-level item is checked, then its descendants; matching is by identity rather
            // than reference, so categories loaded separately from the tree still match.
            foreach (TreeViewItem item in RootCategories) {
                SharedImageCategory itemCategory = item.Header as SharedImageCategory;
                if ((null != itemCategory) && ManagerBCHelper.HasSameIdentity(itemCategory, category)) {
                    return item;
                }

                TreeViewItem childItem = SearchChildItems(item.Items, category);
                if (null != childItem) {
                    return childItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first search that returns the Header of the first selected item, or null if
        /// nothing in the collection or below it is selected.
        /// </summary>
        public SharedImageCategory GetSelectedSharedImageCategory(ItemCollection items) {
            SharedImageCategory selectedCategory = null;
            foreach (TreeViewItem childItem in items) {
                if (childItem.IsSelected) {
                    selectedCategory = childItem.Header as SharedImageCategory;
                } else {
                    selectedCategory = GetSelectedSharedImageCategory(childItem.Items);
                }

                if (null != selectedCategory) {
                    break;
                }
            }
            return selectedCategory;
        }

        /// <summary>
        /// Builds the new item with its active subtree and appends it under the given parent.
        /// </summary>
        public void AddChild(TreeViewItem parentItem, SharedImageCategory childCategory) {
            parentItem.Items.Add(CreateItem(childCategory));
        }

        #endregion

        #region Private Classes
        /// <summary>
        /// Enabled only while an image is current; executing closes the dialog with a true result
        /// so the caller can read CurrentSharedImage.
        /// </summary>
        internal class SelectImageCmd : BaseCommand<SharedImageViewModel> {
            public SelectImageCmd(SharedImageViewModel viewModel)
                : base(viewModel) {
            }

            public override bool CanExecute(object parameter) {
                return (null != ViewModel.CurrentSharedImage);
            }

            public override void Execute(object parameter) {
                // HasChanges is cleared before closing so the close runs with no pending changes
                // flagged.
                ViewModel.HasChanges = false;
                ViewModel.Close(true);
            }
        }

        /// <summary>
        /// Finds the selected tree item by scanning the tree. If nothing is selected,
        /// CurrentCategory becomes null and, because GetImagesForCategory ignores null, the
        /// previous image list stays shown.
        /// </summary>
        internal class SelectCategoryCmd : BaseCommand<SharedImageViewModel> {
            public SelectCategoryCmd(SharedImageViewModel viewModel)
                : base(viewModel) {
            }

            public override void Execute(object parameter) {
                SharedImageCategory selectedCategory = null;
                foreach (TreeViewItem rootItem in ViewModel.RootCategories) {
                    if (rootItem.IsSelected) {
                        selectedCategory = rootItem.Header as SharedImageCategory;
                    } else {
                        selectedCategory = ViewModel.GetSelectedSharedImageCategory(rootItem.Items);
                    }
                    if (null != selectedCategory) {
                        break;
                    }
                }
                ViewModel.CurrentCategory = selectedCategory;
            }
        }

        /// <summary>
        /// Opens a second, management-mode instance of this view model in a modal window,
        /// preselected on this instance's current image. When it closes, this tree is rebuilt
        /// because categories may have been added or removed, and the image last current in the
        /// dialog becomes current here.
        /// </summary>
        internal class ManageLibraryCmd : BaseCommand<SharedImageViewModel> {
            public ManageLibraryCmd(SharedImageViewModel viewModel)
                : base(viewModel) {
            }

            public override void Execute(object parameter) {
                SharedImageViewModel imagesViewModel = new SharedImageViewModel(true);
                ManageImageLibraryWindow dlg = new ManageImageLibraryWindow();
                dlg.DataContext = imagesViewModel;
                dlg.Owner = WindowHelper.GetActiveWindow();

                // Set before ShowDialog, which blocks until the window closes.
                imagesViewModel.SetInitialSelection(this.ViewModel.CurrentSharedImage);
                dlg.ShowDialog();

                // update the category view & initial selections
                this.ViewModel.BuildCategoryTree(); // to add (create category) and remove (delete category)
                this.ViewModel.SetInitialSelection(imagesViewModel.CurrentSharedImage);
            }
        }

        internal class CancelCmd : BaseCommand<SharedImageViewModel> {
            public CancelCmd(SharedImageViewModel viewModel)
                : base(viewModel) {
            }

            public override void Execute(object parameter) {
                // Uses the base class's parameterless Close.
                ViewModel.Close();
            }
        }

        /// <summary>
        /// The manager creates a default category under the current one and the dialog edits it in
        /// AddNew mode. On OK the new item is appended under its parent's tree item, or at the top
        /// level if the parent is not found in the tree.
        /// </summary>
        internal class AddCategoryCmd : BaseCommand<SharedImageViewModel> {
            public AddCategoryCmd(SharedImageViewModel viewModel)
                : base(viewModel) {
            }

            public override bool CanExecute(object parameter) {
                return (null != ViewModel.CurrentCategory);
            }

            public override void Execute(object parameter) {
                SharedImageCategoryBC sharedCategoryBC = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(SharedImageCategory).Name) as SharedImageCategoryBC;
                var defaultCategory = SharedImageCategoryManagerBC.CreateCategory(ViewModel.CurrentCategory);
                EditImageCategoryViewModel viewModel = new EditImageCategoryViewModel(defaultCategory, EditMode.AddNew);

                EditImageCategoryWindow dlg = new EditImageCategoryWindow();
                dlg.Owner = WindowHelper.GetActiveWindow();
                dlg.DataContext = viewModel;

                // A null dialog result is treated as cancel.
                bool result = dlg.ShowDialog() ?? false;
                if (result) {
                    ViewModel.DataChanged = true;
                    TreeViewItem parentTreeItem = ViewModel.FindTreeItemByCategory(defaultCategory.ParentCategory);
                    if (null == parentTreeItem) {
                        ViewModel.RootCategories.Add(ViewModel.CreateItem(defaultCategory));
                    } else {
                        ViewModel.AddChild(parentTreeItem, defaultCategory);
                    }
                }
            }
        }

        internal class EditCategoryCmd : BaseCommand<SharedImageViewModel> {
            public EditCategoryCmd(SharedImageViewModel viewModel)
                : base(viewModel) {
            }

            /// <summary>
            /// The root category can never be edited. Non-user-defined categories can be edited
            /// only by a LormeNix user.
            /// </summary>
            public override bool CanExecute(object parameter) {
                // For example, with the root current this is false; with a non-user-defined
                // category and a non-LormeNix user it is also false.
                return !(null == ViewModel.CurrentCategory
                        || ViewModel.RootCategory.Id == ViewModel.CurrentCategory.Id
                        || (!ViewModel.CurrentCategory.IsUserDefined && !ViewModel.IsLormeNixUser));
            }

            public override void Execute(object parameter) {
                // A clone is edited, so cancelling the dialog leaves the current category
                // untouched.
                EditImageCategoryViewModel viewModel = new EditImageCategoryViewModel(ViewModel.CurrentCategory.Clone() as SharedImageCategory, EditMode.Edit);

                EditImageCategoryWindow dlg = new EditImageCategoryWindow();
                dlg.Owner = WindowHelper.GetActiveWindow();
                dlg.DataContext = viewModel;

                bool result = dlg.ShowDialog() ?? false;
                if (result) {
                    ViewModel.DataChanged = true;
                    // The whole tree is rebuilt rather than patched, and the edited category is
                    // then reselected by identity.
                    ViewModel.RebuildCategoryTree(ViewModel.CurrentCategory);
                }
            }
        }

        internal class DeleteCategoryCmd : BaseCommand<SharedImageViewModel> {
            public DeleteCategoryCmd(SharedImageViewModel viewModel)
                : base(viewModel) {
            }

            /// <summary>
            /// Deletion needs the manager's CanDelete check, plus either a user-defined category or
            /// a LormeNix user.
            /// </summary>
            public override bool CanExecute(object parameter) {
                return (null != ViewModel.CurrentCategory
                        && SharedImageCategoryManagerBC.CanDelete(ViewModel.CurrentCategory)
                        && (ViewModel.CurrentCategory.IsUserDefined || ViewModel.IsLormeNixUser));
            }

            public override void Execute(object parameter) {
                string caption = ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title");

                // The category name is placed into the localized confirmation text; the box
                // defaults to No.
                string message = String.Format(ReportingResourceHelper.GetResourceString("SharedImageCategory_Delete_Confirm"), ViewModel.CurrentCategory.Name);
                MessageBoxResult result = System.Windows.MessageBox.Show(message, caption,
                                            MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No);
                if (result == MessageBoxResult.Yes) {
                    ViewModel.DataChanged = true;

                    SharedImageCategoryManagerBC bc = ManagerBCMapper.Instance.GetManagerBC<SharedImageCategoryManagerBC, SharedImageCategory>();
                    // The stored category is deleted first, then its tree item is removed.
                    bc.Delete(ViewModel.CurrentCategory);
                    ViewModel.DeleteCurrentCategory();
                }

            }
        }

        /// <summary>
        /// Creation, including its dialog, is done by a static helper that returns the new image
        /// through an out parameter; on success the list is reloaded and the new image selected.
        /// </summary>
        internal class AddImageCmd : BaseCommand<SharedImageViewModel> {
            public AddImageCmd(SharedImageViewModel viewModel)
                : base(viewModel) {
            }

            public override bool CanExecute(object parameter) {
                return (null != ViewModel.CurrentCategory);
            }

            public override void Execute(object parameter) {
                SharedImage newSharedImage;
                bool result = AddOrReplaceImageViewModel.CreateSharedImage(ViewModel.CurrentCategory, out newSharedImage);
                if (result) {
                    ViewModel.DataChanged = true;
                    ViewModel.UpdateCurrentSelections(newSharedImage);
                }
            }
        }

        internal class ReplaceImageCmd : BaseCommand<SharedImageViewModel> {
            public ReplaceImageCmd(SharedImageViewModel viewModel)
                : base(viewModel) {
            }

            public override bool CanExecute(object parameter) {
                // Non-user-defined pictures can be replaced only by a LormeNix user.
                return (null != ViewModel.CurrentSharedImage) && (ViewModel.CurrentSharedImage.IsUserDefined || ViewModel.IsLormeNixUser);
            }

            public override void Execute(object parameter) {
                // A clone is passed to the editor, so the listed object is not changed directly;
                // on success UpdateCurrentSelections reloads and reselects the image by Id.
                SharedImage imageToReplace = ViewModel.CurrentSharedImage.Clone() as SharedImage;
                bool result = AddOrReplaceImageViewModel.EditSharedImage(imageToReplace);
                if (result) {
                    ViewModel.DataChanged = true;
                    ViewModel.UpdateCurrentSelections(imageToReplace);
                }
            }
        }

        internal class DeleteImageCmd : BaseCommand<SharedImageViewModel> {
            public DeleteImageCmd(SharedImageViewModel viewModel)
                : base(viewModel) {
            }

            /// <summary>
            /// Deleting needs management mode and a picture not in the referenced ids loaded when
            /// the screen opened. Non-user-defined pictures also need a LormeNix user.
            /// </summary>
            public override bool CanExecute(object parameter) {
                // Outside management mode ReferencedImageIds is null, and that test comes before
                // the Contains call.
                return (ViewModel.IsManagingLibrary && 
                        (null != ViewModel.CurrentSharedImage) && 
                        (null != ViewModel.ReferencedImageIds) &&
                        (!ViewModel.ReferencedImageIds.Contains(ViewModel.CurrentSharedImage.EntityId)) &&
                        (ViewModel.CurrentSharedImage.IsUserDefined || ViewModel.IsLormeNixUser));
            }

            public override void Execute(object parameter) {
                // The prompt defaults to No, so the image is only deleted on an explicit Yes.
                string message = String.Format(ReportingResourceHelper.GetResourceString("SharedImage_Delete_Confirm"), ViewModel.CurrentSharedImage.Name);
                MessageBoxResult result = System.Windows.MessageBox.Show(message, "Delete Confirmation",
                                            MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No);
                if (result == MessageBoxResult.Yes) {
                    SharedImageManagerBC rbc = ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>();
                    List<LormeNix.Foundation.Validation.BrokenRule> brokenRules = rbc.Delete(ViewModel.CurrentSharedImage);

                    // A null or empty rule list means the delete succeeded and the list is
                    // reloaded; otherwise the rules are shown and the list is left as it was.
                    if (null == brokenRules || brokenRules.Count == 0) {
                        ViewModel.DataChanged = true;
                        ViewModel.RefreshImagesForCurrentCategory();
                    } else {
                        BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "SharedImage_Delete_Errors");
                    }
                }
            }
        }
        #endregion
    }
}
