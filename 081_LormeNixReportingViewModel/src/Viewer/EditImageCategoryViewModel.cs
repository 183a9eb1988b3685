/*
 * Backs the add/edit dialog for a shared image category: it builds a tree of TreeViewItem nodes
 * from the root category downwards so the user can pick a parent, then checks the entity with the
 * category business component before saving. The constructor sets the window title from the edit
 * mode and builds the tree by calling CreateItemAndChildren on the root, which recurses through
 * AddChildren. During that walk, the node matching the entity's current parent is selected and
 * kept in _currentParentItem. The entity's own node is disabled and gets no children. Afterwards
 * the selected node's ancestors are expanded, and the node is scrolled into view once it loads.
 * Save runs Validate and, only when it finds no errors, marks DataChanged and hands off to the
 * base SaveAndCloseCommand.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessLogic.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ViewModel.Commands;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class EditImageCategoryViewModel : BaseViewModel<SharedImageCategory>
    {
        /// <summary>
        /// Set to true by a successful save and to false by cancel, so the caller can read
        /// DataChanged to learn whether the category was stored.
        /// </summary>
        private bool _dataChanged;

        /// <summary>
        /// Tree node for the entity's current parent, assigned inside CreateItemAndChildren; it
        /// stays null when no node in the tree matched the parent.
        /// </summary>
        private TreeViewItem _currentParentItem;
        private ObservableCollection<TreeViewItem> _rootCategories;
        private string _windowTitle;

        private ICommand _saveCategoryCommand;
        private ICommand _selectParentCommand;
        private ICommand _cancelCommand;

        public EditImageCategoryViewModel(SharedImageCategory categoryToEdit, EditMode mode)
            : base(categoryToEdit, mode)
        {
            _dataChanged = false;

            // Modes other than AddNew and Edit set no title, so WindowTitle stays null.
            if (mode == EditMode.AddNew)
            {
                this.WindowTitle = ReportingResourceHelper.GetResourceString("SharedImageCategory_AddNew_Title");
            }
            else if (mode == EditMode.Edit)
            {
                this.WindowTitle = ReportingResourceHelper.GetResourceString("SharedImageCategory_Edit_Title");
            }

            var rootCategory = SharedImageCategoryManagerBC.GetRootCategory();

            this._rootCategories = new ObservableCollection<TreeViewItem>();

            // The whole tree is built here in one recursive pass, and _currentParentItem can only
            // be assigned during this call, so the check below must follow it.
            this._rootCategories.Add(this.CreateItemAndChildren(rootCategory));
            if (this._currentParentItem != null)
            {
                // Child nodes are added to their parent's Items, so Parent climbs node by node up
                // to the root. The root sits in an ObservableCollection rather than in a
                // TreeViewItem, so its Parent is not a TreeViewItem and the loop ends there.
                var ancestor = this._currentParentItem.Parent as TreeViewItem;
                while (ancestor != null)
                {
                    ancestor.IsExpanded = true;
                    ancestor = ancestor.Parent as TreeViewItem;
                }
                // Scrolling waits for Loaded because the item has no visual yet while the
                // constructor runs.
                this._currentParentItem.Loaded += (s, e) => ((TreeViewItem)s).BringIntoView();
            }
        }

        public bool DataChanged
        {
            get { return _dataChanged; }
            set
            {
                if (_dataChanged != value)
                {
                    _dataChanged = value;
                    this.OnPropertyChanged("DataChanged");
                }
            }
        }

        public ObservableCollection<TreeViewItem> RootCategories
        {
            get { return this._rootCategories; }
        }

        public string WindowTitle
        {
            get
            {
                return this._windowTitle;
            }
            set
            {
                if (this._windowTitle != value)
                {
                    this._windowTitle = value;
                    this.OnPropertyChanged("WindowTitle");
                }
            }
        }

        public ICommand SaveCategoryCommand
        {
            get
            {
                // Created on the first get and reused afterwards, as are the other two commands.
                if (this._saveCategoryCommand == null)
                {
                    this._saveCategoryCommand = new SaveCategoryCmd(this);
                }
                return this._saveCategoryCommand;
            }
        }

        public ICommand SelectParentCommand
        {
            get
            {
                if (this._selectParentCommand == null)
                {
                    this._selectParentCommand = new SelectParentCmd(this);
                }
                return this._selectParentCommand;
            }
        }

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

        #region Command Classes...

        internal class SaveCategoryCmd : BaseCommand<EditImageCategoryViewModel>
        {
            public SaveCategoryCmd(EditImageCategoryViewModel viewModel) : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                // Validate refills Errors from the business component, so HasErrors reflects the
                // entity as it is now.
                this.ViewModel.Validate();
                if (!this.ViewModel.HasErrors)
                {
                    // DataChanged is raised before SaveAndCloseCommand runs with true; a failed
                    // validation leaves both untouched and the dialog stays open.
                    this.ViewModel.DataChanged = true;
                    this.ViewModel.SaveAndCloseCommand.Execute(true);
                }
            }
        }

        internal class SelectParentCmd : BaseCommand<EditImageCategoryViewModel>
        {
            public SelectParentCmd(EditImageCategoryViewModel viewModel) : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                // Each node's Header is the SharedImageCategory set in CreateItemAndChildren, and
                // the choice is written straight onto the entity's ParentCategory.
                var selectedItem = (parameter as TreeViewItem).Header as SharedImageCategory;
                this.ViewModel.Entity.ParentCategory = selectedItem;
            }
        }

        internal class CancelCmd : BaseCommand<EditImageCategoryViewModel>
        {
            public CancelCmd(EditImageCategoryViewModel viewModel) : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                // The dialog is closed first; DataChanged is then reset to false, so a cancelled
                // dialog reports no change.
                this.ViewModel.Close();
                this.ViewModel.DataChanged = false;
            }
        }
        #endregion

        //This can fire on close from the OK, so it's an override of base that is overriden again in the views
        public override bool CanClose( bool closeResult )
        {
            // Closing is allowed whatever closeResult is.
            return true;
        }

        // This overrides the BaseViewModel.
        public override void Validate()
        {
            // Cleared first so broken rules from an earlier run do not pile up.
            this.Errors.Clear();

            List<BrokenRule> errorList = null;

            // The business component is looked up by the entity type's name in the default data
            // context and cast to SharedImageCategoryBC.
            var bc = (SharedImageCategoryBC)BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(SharedImageCategory).Name);

            // Edit uses the update rules and AddNew the insert rules; any other mode leaves
            // errorList null, and validation then ends with no errors.
            switch (this.Mode)
            {
                case EditMode.Edit:
                    errorList = bc.ValidateForDatabaseUpdate(this.Entity);
                    break;
                case EditMode.AddNew:
                    errorList = bc.ValidateForDatabaseInsert(this.Entity);
                    break;
            }
            
            if (errorList != null && errorList.Count > 0)
            {
                this.Errors.AddRange(errorList.ToArray());
            }
        }

        private TreeViewItem CreateItemAndChildren(SharedImageCategory category)
        {
            var item = new TreeViewItem();
            item.Header = category;

            // The node matching the entity's parent is selected and recorded; if several nodes
            // matched, the last one visited would win.
            if (ManagerBCHelper.HasSameIdentity(category, this.Entity.ParentCategory))
            {
                item.IsSelected = true;
                this._currentParentItem = item;
            }

            // The category being edited is shown but disabled, and its subtree is never built, so
            // neither it nor any of its descendants can be picked as its own parent.
            if (ManagerBCHelper.HasSameIdentity(category, this.Entity))
            {
                item.IsEnabled = false;
            }
            else
            {
                this.AddChildren(item, category);
            }

            return item;
        }

        private void AddChildren(TreeViewItem parentItem, SharedImageCategory parentCateogry)
        {
            var children = ManagerBCHelper.GetChildren<SharedImageCategory>(parentCateogry);

            // Children are walked through the view's current position: stepping past the last item
            // leaves CurrentItem null and ends the loop, and an empty list gives null at once.
            var lcv = new ListCollectionView(children);

            lcv.MoveCurrentToFirst();
            while (lcv.CurrentItem != null)
            {
                var child = lcv.CurrentItem as SharedImageCategory;
                // Children that IsRootCategory reports as a root are left out together with their
                // subtrees.
                if (!SharedImageCategoryBC.IsRootCategory(child))
                {
                    parentItem.Items.Add(this.CreateItemAndChildren(child));
                }

                lcv.MoveCurrentToNext();
            }
        }
    }
}
