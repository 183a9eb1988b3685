/*
 * A dialog view model for choosing which categories belong to a report definition or a report
 * block, and for adding, editing, deleting and reordering those categories. The constructor stores
 * the IDs of the assigned categories in a hash set. InitialiseCategories then loads every category
 * from the matching manager, wraps each one in a descriptor that carries a checked flag, orders
 * them by stored sequence and numbers them 0..n-1. The nested command classes act on the shared
 * AllCategories collection and the SelectedReportCategory property. OkCmd calls CommitChanges,
 * which saves the new order, rebuilds the ID set and, for block categories, raises a
 * blocks-changed event, before the caller reads ReportCategories or BlockCategories. The view mode
 * and alphabetical-sort choices are saved to ReportDesignerSettings under separate report and
 * block keys.
 */
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Viewer;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.ResourceManagement;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Reporting.ViewModel.Commands;
using System.Windows.Controls;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessLogic;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class ReportCategoriesViewModel : BaseViewModel
    {
        #region Member Data

        /// <summary>
        /// Each command field stays null until its property getter first runs; that instance is
        /// then reused for the life of the view model.
        /// </summary>
        private ICommand _okCommand;
        private ICommand _addReportCategoryCommand;
        private ICommand _editReportCategoryCommand;
        private ICommand _deleteReportCategoryCommand;
        private ICommand _categoryCheckedCommand;
        private ICommand _moveLeftCommand;
        private ICommand _moveRightCommand;

        private bool _isUserDefined;
        /// <summary>
        /// Set only by the constructors, so the dialog never switches kind. It chooses between the
        /// block and report-definition managers, descriptor types, settings keys and title for the
        /// whole dialog.
        /// </summary>
        private bool _isEditingReportBlockCategories;
        /// <summary>
        /// Its only effect is in OkCmd.CanExecute: in composed-report mode OK stays disabled until
        /// at least one category is checked.
        /// </summary>
        private bool _isEditingComposedReportCategories;
        private CategoryDescriptor _selectedReportCategory;
        /// <summary>
        /// Holds the assigned IDs given to a constructor, so the initial checked flags can be set.
        /// After that the descriptors' flags are authoritative, and this set is only rebuilt from
        /// them in CommitChanges; elsewhere it serves only as a list capacity hint.
        /// </summary>
        private HashSet<Guid> _reportCategories;
        /// <summary>
        /// The master list, in the user's custom order. The move commands change that order, and
        /// CommitChanges turns each position into the saved Sequence.
        /// </summary>
        private ObservableCollection<CategoryDescriptor> _allCategories;
        /// <summary>
        /// A Name-sorted view over the same descriptor instances as _allCategories. Inserts and
        /// removes in the collection show up here, but its order is independent of the custom
        /// order.
        /// </summary>
        private ListCollectionView _sortedCategories;
        /// <summary>
        /// Both display preferences start from ReportDesignerSettings and are written back whenever
        /// the user changes them.
        /// </summary>
        private CategoryListViewMode _selectedViewMode;
        private bool _sortCategoriesAlphabetically;

        #endregion // Member Data

        #region Constructors

        /// <summary>
        /// Overload for an ordinary report definition. It passes isComposedReport as false, so OK
        /// is allowed even when no category is checked.
        /// </summary>
        public ReportCategoriesViewModel(
            List<ReportDefinitionCategory> reportCategories,
            bool isUserDefined) :
            this(reportCategories, isUserDefined, false)
        {
        }

        /// <summary>
        /// Report-definition mode. The flags, the ID set and the sort preference must all be in
        /// place before InitialiseCategories runs, because it reads each of them.
        /// </summary>
        public ReportCategoriesViewModel(
            List<ReportDefinitionCategory> reportCategories,
            bool isUserDefined,
            bool isComposedReport)
        {
            _isUserDefined = isUserDefined;
            _isEditingReportBlockCategories = false;
            _isEditingComposedReportCategories = isComposedReport;
            // Duplicate IDs in the input collapse to one entry here, so a category listed twice is
            // simply checked.
            _reportCategories = new HashSet<Guid>();
            _selectedViewMode = ReportDesignerSettings.Instance.ReportCategoryListViewMode;
            _sortCategoriesAlphabetically = ReportDesignerSettings.Instance.SortReportCategoriesAlphabetically;

            foreach (ReportDefinitionCategory category in reportCategories)
            {
                _reportCategories.Add(category.Id);
            }

            // Must run after the ID set is filled, or no descriptor would start checked. The two
            // commands below are created eagerly, unlike the lazily created ones further down.
            InitialiseCategories();

            this.SelectViewModeCommand = new DelegateCommand(this.SelectViewMode);
            this.SetSortCategoriesAlphabeticallyCommand = new DelegateCommand(this.SetSortCategoriesAlphabetically);
        }

        /// <summary>
        /// Block-category mode. It mirrors the report constructor but reads the block-specific
        /// settings keys and has no composed-report variant.
        /// </summary>
        public ReportCategoriesViewModel(
            List<ReportBlockCategory> blockCategories,
            bool isUserDefined)
        {
            _isUserDefined = isUserDefined;
            _isEditingReportBlockCategories = true;
            _isEditingComposedReportCategories = false;
            _reportCategories = new HashSet<Guid>();
            _selectedViewMode = ReportDesignerSettings.Instance.BlockCategoryListViewMode;
            _sortCategoriesAlphabetically = ReportDesignerSettings.Instance.SortBlockCategoriesAlphabetically;

            foreach (ReportBlockCategory category in blockCategories)
            {
                _reportCategories.Add(category.Id);
            }

            InitialiseCategories();

            this.SelectViewModeCommand = new DelegateCommand(this.SelectViewMode);
            this.SetSortCategoriesAlphabeticallyCommand = new DelegateCommand(this.SetSortCategoriesAlphabetically);
        }

        #endregion // Constructors

        #region Public Properties

        public string Title
        {
            get 
            {
                // Picks the resource key by mode only; composed-report editing uses the same title
                // as ordinary report-definition editing.
                return ReportingResourceHelper.GetResourceString(_isEditingReportBlockCategories ? "ReportBlockCategories_EditSelected_Title" : "ReportDefinitionCategories_EditSelected_Title");
            }
        }

        public bool IsUserDefined
        {
            get { return _isUserDefined; }
        }

        public bool IsEditingBlockCategories
        {
            get { return _isEditingReportBlockCategories; } 
        }

        public bool IsEditingComposedReportCategories
        {
            get { return _isEditingComposedReportCategories; } 
        }

        /// <summary>
        /// Built fresh on every read. It walks _allCategories in custom order (not name order) and
        /// fetches each checked category from the manager again, so callers get the stored entity
        /// rather than the descriptor's copy. IDs the manager no longer returns are skipped. In
        /// block mode the result is always empty.
        /// </summary>
        public List<ReportDefinitionCategory> ReportCategories
        {
            get
            {
                List<ReportDefinitionCategory> categories = new List<ReportDefinitionCategory>(_reportCategories.Count);

                if (!_isEditingReportBlockCategories)
                {
                    // Each read costs one manager Get per checked category; OkCmd.CanExecute reads
                    // this property, so it runs whenever command state is re-queried.
                    ReportDefinitionCategoryManagerBC mgr = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();

                    foreach (CategoryDescriptor cd in _allCategories)
                    {
                        if (cd.IsCurrentReportCategory)
                        {
                            ReportDefinitionCategory category = mgr.Get(cd.Id);

                            if (category != null)
                            {
                                categories.Add(category);
                            }
                        }
                    }
                }

                return categories;
            }
        }

        /// <summary>
        /// Counterpart of ReportCategories for block mode. It returns an empty list when editing
        /// report-definition categories, and skips checked IDs the manager cannot find.
        /// </summary>
        public List<ReportBlockCategory> BlockCategories
        {
            get
            {
                List<ReportBlockCategory> categories = new List<ReportBlockCategory>(_reportCategories.Count);

                if (_isEditingReportBlockCategories)
                {
                    ReportBlockCategoryManagerBC mgr = ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>();

                    foreach (CategoryDescriptor cd in _allCategories)
                    {
                        if (cd.IsCurrentReportCategory)
                        {
                            ReportBlockCategory category = mgr.Get(cd.Id);

                            if (category != null)
                            {
                                categories.Add(category);
                            }
                        }
                    }
                }

                return categories;
            }
        }

        /// <summary>
        /// Typed as object so a list binding can push any item into it. Anything that is not a
        /// CategoryDescriptor, including null, is stored as null. Notification fires only when the
        /// reference actually changes, which is why CategoryCheckedCmd sets null first and then the
        /// item.
        /// </summary>
        public object SelectedReportCategory
        {
            get
            {
                return _selectedReportCategory;
            }

            set
            {
                CategoryDescriptor newValue = value as CategoryDescriptor;

                if (_selectedReportCategory != newValue)
                {
                    _selectedReportCategory = newValue;
                    OnPropertyChanged("SelectedReportCategory");
                }
            }
        }

        public ObservableCollection<CategoryDescriptor> AllCategories
        {
            get { return _allCategories; }
        }

        public ListCollectionView SortedCategories
        {
            get { return _sortedCategories; }
        }

        /// <summary>
        /// The setting is written only when UpdateNonEntityProperty reports a change, so assigning
        /// the current value does not touch ReportDesignerSettings.
        /// </summary>
        public CategoryListViewMode SelectedViewMode
        {
            get { return _selectedViewMode; }
            set
            {
                if (this.UpdateNonEntityProperty("SelectedViewMode", ref _selectedViewMode, value))
                {
                    // Save the setting so it becomes the default for future Report and Block Category edit dialogs.
                    if (_isEditingReportBlockCategories)
                    {
                        ReportDesignerSettings.Instance.BlockCategoryListViewMode = _selectedViewMode;
                    }
                    else
                    {
                        ReportDesignerSettings.Instance.ReportCategoryListViewMode = _selectedViewMode;
                    }
                }
            }
        }

        /// <summary>
        /// The move commands read this flag as well: while it is true, both MoveLeft and MoveRight
        /// report CanExecute false.
        /// </summary>
        public bool SortCategoriesAlphabetically
        {
            get { return _sortCategoriesAlphabetically; }
            set
            {
                if (this.UpdateNonEntityProperty("SortCategoriesAlphabetically", ref _sortCategoriesAlphabetically, value))
                {
                    // Save the setting so it becomes the default for future Report and Block Category edit dialogs.
                    if (_isEditingReportBlockCategories)
                    {
                        ReportDesignerSettings.Instance.SortBlockCategoriesAlphabetically = _sortCategoriesAlphabetically;
                    }
                    else
                    {
                        ReportDesignerSettings.Instance.SortReportCategoriesAlphabetically = _sortCategoriesAlphabetically;
                    }
                }
            }
        }

        #endregion // Public Properties

        #region Commands

        /// <summary>
        /// The OK command commits all edits and closes the dialog with a true result; see OkCmd for
        /// when it is enabled.
        /// </summary>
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

        /// <summary>
        /// Adds a new category after the current selection once its configuration dialog is
        /// confirmed.
        /// </summary>
        public ICommand AddReportCategoryCommand
        {
            get
            {
                if (_addReportCategoryCommand == null)
                {
                    _addReportCategoryCommand = new AddReportCategoryCmd(this);
                }

                return _addReportCategoryCommand;
            }
        }

        /// <summary>
        /// Enabled only when the security check in EditReportCategoryCmd.CanExecute allows the
        /// selected category to be edited.
        /// </summary>
        public ICommand EditReportCategoryCommand
        {
            get
            {
                if (_editReportCategoryCommand == null)
                {
                    _editReportCategoryCommand = new EditReportCategoryCmd(this);
                }

                return _editReportCategoryCommand;
            }
        }
		
        /// <summary>
        /// Deletion runs through the manager straight away, not at commit, so cancelling this
        /// dialog does not restore a deleted category.
        /// </summary>
        public ICommand DeleteReportCategoryCommand
        {
            get
            {
                if (_deleteReportCategoryCommand == null)
                {
                    _deleteReportCategoryCommand = new DeleteReportCategoryCmd(this);
                }

                return _deleteReportCategoryCommand;
            }
        }

        /// <summary>
        /// Bound to the checkbox of each list item; the item itself is passed as the parameter.
        /// </summary>
        public ICommand CategoryCheckedCommand
        {
            get
            {
                if (_categoryCheckedCommand == null)
                {
                    _categoryCheckedCommand = new CategoryCheckedCmd(this);
                }

                return _categoryCheckedCommand;
            }
        }

        /// <summary>
        /// The move commands expect the ListBox as their parameter and do nothing without it.
        /// </summary>
        public ICommand MoveLeftCommand
        {
            get
            {
                if (_moveLeftCommand == null)
                {
                    _moveLeftCommand = new MoveLeftCmd(this);
                }

                return _moveLeftCommand;
            }
        }

        public ICommand MoveRightCommand
        {
            get
            {
                if (_moveRightCommand == null)
                {
                    _moveRightCommand = new MoveRightCmd(this);
                }

                return _moveRightCommand;
            }
        }

        /// <summary>
        /// Takes a string parameter holding a CategoryListViewMode member name; see SelectViewMode.
        /// </summary>
        public ICommand SelectViewModeCommand { get; private set; }

        /// <summary>
        /// Takes the string "true" or "false"; see SetSortCategoriesAlphabetically.
        /// </summary>
        public ICommand SetSortCategoriesAlphabeticallyCommand { get; private set; }

        #endregion // Commands

        #region Private Methods

        /// <summary>
        /// Builds the descriptor list in stored-sequence order and numbers it 0..n-1, then picks
        /// the first selection. For example, stored sequences 3, 7 and 12 become 0, 1 and 2. Those
        /// three descriptors now differ from their entities, so the first OK saves all three.
        /// </summary>
        private void InitialiseCategories()
        {
            List<CategoryDescriptor> all = new List<CategoryDescriptor>();

            if (_isEditingReportBlockCategories)
            {
                ReportBlockCategoryManagerBC mgr = ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>();

                // Each ID is fetched and passed straight to the descriptor constructor, which
                // reads category.Sequence, so every Get here has to return an entity.
                foreach (Guid id in mgr.GetIdsByParent())
                {
                    bool isCurrentReportCategory = _reportCategories.Contains(id);
                    CategoryDescriptor categoryDescriptor = new BlockCategoryDescriptor(mgr.Get(id), isCurrentReportCategory);
                    all.Add(categoryDescriptor);
                }
            }
            else
            {
                ReportDefinitionCategoryManagerBC mgr = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();

                foreach (Guid id in mgr.GetIdsByParent())
                {
                    bool isCurrentReportCategory = _reportCategories.Contains(id);
                    CategoryDescriptor categoryDescriptor = new ReportCategoryDescriptor(mgr.Get(id), isCurrentReportCategory);
                    all.Add(categoryDescriptor);
                }
            }

            CategoryDescriptor firstCurrentCategory = null;

            // List.Sort is not stable, so categories with equal stored sequence values may end up
            // in either order before they are renumbered.
            all.Sort(CategoryDescriptor.CompareBySequence);

            // Renumbering makes the sequences contiguous and zero-based. While walking the list,
            // it also remembers the first checked category in custom order for the initial
            // selection.
            for (int seq = 0; seq < all.Count; seq++)
            {
                CategoryDescriptor category = all[seq];
                category.Sequence = seq;

                if ((firstCurrentCategory == null) && category.IsCurrentReportCategory)
                {
                    firstCurrentCategory = category;
                }
            }

            // The view wraps the observable collection itself, so later Insert, Remove and Move
            // calls on AllCategories are reflected in SortedCategories.
            _allCategories = new ObservableCollection<CategoryDescriptor>(all);
            _sortedCategories = new ListCollectionView(_allCategories);
            // Sorting uses each descriptor's Name property, which is the category's UiName.
            _sortedCategories.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

            // Selection goes to the first checked category in custom order. Otherwise it goes to
            // the first item in whichever order the user has chosen. With no categories it stays
            // null. The field is set directly because no view is bound yet.
            if (firstCurrentCategory != null)
            {
                _selectedReportCategory = firstCurrentCategory;
            }
            else if (_allCategories.Count > 0)
            {
                if (_sortCategoriesAlphabetically)
                {
                    _selectedReportCategory = _sortedCategories.GetItemAt(0) as CategoryDescriptor;
                }
                else
                {
                    _selectedReportCategory = _allCategories[0];
                }
            }
        }

        /// <summary>
        /// Saves the displayed order and the checked flags back into state. The order of steps
        /// matters: sequences are renumbered first so that SaveChanges compares the new position
        /// with the stored one. For example, if A, B, C (0, 1, 2) are reordered to C, A, B, they
        /// become C = 0, A = 1, B = 2, and all three are updated.
        /// </summary>
        private void CommitChanges()
        {
            List<Guid> changedCategories = null;

            // The ID set is rebuilt from scratch, so an unchecked category drops out and a newly
            // added checked one joins.
            _reportCategories.Clear();

            // update category sequence numbers based on new view order
            for (int seq = 0; seq < _allCategories.Count; ++seq)
            {
                _allCategories[seq].Sequence = seq;
            }

            foreach (CategoryDescriptor cd in _allCategories)
            {
                if (cd.IsCurrentReportCategory)
                {
                    _reportCategories.Add(cd.Id);
                }

                // SaveChanges sits on the left of the && so it runs for every descriptor in both
                // modes, checked or not. Only block categories are collected for the event. Only
                // sequence changes are saved here; checked flags leave through the
                // ReportCategories and BlockCategories properties.
                if (cd.SaveChanges() && _isEditingReportBlockCategories)
                {
                    if (changedCategories == null)
                    {
                        changedCategories = new List<Guid>();
                    }

                    changedCategories.Add(cd.Id);
                }
            }

            // The event is raised only when at least one block category's sequence was written.
            // Its second argument is null.
            if (changedCategories != null)
            {
                ReportBlocksChangedEventArgs evt = new ReportBlocksChangedEventArgs(changedCategories, null);
                ReportBlockCache.Instance.FireReportBlocksChanged(this, evt);
            }
        }

        /// <summary>
        /// Moving an item one place in an ObservableCollection amounts to swapping it with its
        /// neighbour. The bounds checks make this a no-op when nothing is selected (IndexOf gives
        /// -1) or at an edge. For example, with 4 items and index 3 selected, moving right gives
        /// swapIndex 4, which is past lastIndex 3, so nothing moves.
        /// </summary>
        private void SwapSelectedCategory(bool swapWithLeft)
        {
            int lastIndex = _allCategories.Count - 1;
            int selectedIndex = _allCategories.IndexOf(_selectedReportCategory);
            int swapIndex = swapWithLeft ? selectedIndex - 1 : selectedIndex + 1;

            if ((selectedIndex >= 0) && (selectedIndex <= lastIndex) &&
                (swapIndex >= 0) && (swapIndex <= lastIndex))
            {
                _allCategories.Move(selectedIndex, swapIndex);
            }
        }

        /// <summary>
        /// A non-string parameter, or a string that Enum.TryParse rejects (it compares names
        /// case-sensitively here), is ignored and leaves the mode unchanged.
        /// </summary>
        private void SelectViewMode(object parameter)
        {
            string strParam = parameter as string;
            if (strParam != null)
            {
                CategoryListViewMode selectedMode;
                if (Enum.TryParse(strParam, out selectedMode))
                {
                    this.SelectedViewMode = selectedMode;
                }
            }
        }


        /// <summary>
        /// bool.TryParse accepts "true" and "false" in any letter case, with surrounding
        /// whitespace; any other parameter is ignored.
        /// </summary>
        private void SetSortCategoriesAlphabetically(object parameter)
        {
            string strParam = parameter as string;
            if (strParam != null)
            {
                bool sortCategoriesAlphabetically;
                if (bool.TryParse(strParam, out sortCategoriesAlphabetically))
                {
                    this.SortCategoriesAlphabetically = sortCategoriesAlphabetically;
                }
            }
        }
       
        #endregion // Private Methods

        #region Embedded Classes

        /// <summary>
        /// Summary class to encapsulate a ReportDefinitionCategory or ReportBlockCategory.
        /// </summary>
        public abstract class CategoryDescriptor : INotifyPropertyChanged
        {
            #region Constructors

            /// <summary>
            /// The entity is held as BaseEntity so that Id works for both category kinds. Sequence
            /// and the checked flag are held separately, so reordering or checking never changes
            /// the entity until SaveChanges writes a clone.
            /// </summary>
            public CategoryDescriptor(
                BaseEntity category,
                int sequence,
                bool isCurrentReportCategory)
            {
                _entity = category;
                _sequence = sequence;
                _isCurrentReportCategory = isCurrentReportCategory;
            }

            #endregion // Constructors

            #region Member Data

            /// <summary>
            /// This is the instance given to the constructor. The subclasses' Refresh replaces only
            /// their own _category field, so Id keeps reading from this original entity.
            /// </summary>
            BaseEntity _entity;
            int _sequence;
            bool _isCurrentReportCategory;

            /// <summary>
            /// Used by InitialiseCategories to order descriptors by sequence before they are
            /// renumbered.
            /// </summary>
            public static readonly IComparer<CategoryDescriptor> CompareBySequence = new CategoryDescriptorComparer();

            #endregion // Member Data

            #region Sub-Classes

            private class CategoryDescriptorComparer : IComparer<CategoryDescriptor>
            {
                /// <summary>
                /// Null sorts before any descriptor; otherwise descriptors compare by ascending
                /// Sequence.
                /// </summary>
                public int Compare(CategoryDescriptor x, CategoryDescriptor y)
                {
                    if (x == null && y == null)
                        return 0;
                    else if (x != null && y == null)
                        return 1;
                    else if (x == null && y != null)
                        return -1;
                    else
                        return x.Sequence.CompareTo(y.Sequence);
                }
            }

            #endregion // Sub-Classes

            #region Public Properties

            public abstract string Name { get; }

            public abstract string Description { get; }

            public abstract SharedImage Image { get; }

            public abstract bool IsUserDefined { get; }

            public abstract bool IsActive { get; }

            /// <summary>
            /// Raises PropertyChanged only when the value actually changes; CommitChanges assigns
            /// it for every item, so only moved items notify.
            /// </summary>
            public int Sequence
            {
                get { return _sequence; }
                set
                {
                    if (_sequence != value)
                    {
                        _sequence = value;
                        OnPropertyChanged("Sequence");
                    }
                }
            }

            public Guid Id
            {
                get { return _entity.Id; }
            }

            /// <summary>
            /// The checked state bound to each list item. Changing it does not touch the view
            /// model's ID set until CommitChanges.
            /// </summary>
            public bool IsCurrentReportCategory
            {
                get { return _isCurrentReportCategory; }
                set
                {
                    if (_isCurrentReportCategory != value)
                    {
                        _isCurrentReportCategory = value;
                        OnPropertyChanged("IsCurrentReportCategory");
                    }
                }
            }

            #endregion // Public Properties

            #region Public Methods

            /// <summary>
            /// Refresh re-reads the entity by Id. SaveChanges returns true only when it wrote a
            /// changed sequence to the manager.
            /// </summary>
            public abstract void Refresh();
            public abstract bool SaveChanges();

            #endregion // Public Methods

            #region Private Methods

            /// <summary>
            /// Notifies listeners of this descriptor only, not of the owning view model.
            /// </summary>
            protected void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            #endregion // Private Methods

            #region INotifyPropertyChanged

            public event PropertyChangedEventHandler PropertyChanged;

            #endregion // INotifyPropertyChanged
        }

        /// <summary>
        /// Class to encapsulate a ReportDefinitionCategory.
        /// </summary>
        internal class ReportCategoryDescriptor : CategoryDescriptor
        {
            #region Constructors

            /// <summary>
            /// Starts the descriptor's sequence from the entity's stored value. For a new category,
            /// AddReportCategoryCmd has already set that value to the insert index.
            /// </summary>
            public ReportCategoryDescriptor(
                ReportDefinitionCategory category,
                bool isCurrentReportCategory) :
                base(category, category.Sequence, isCurrentReportCategory)
            {
                _category = category;
            }

            #endregion // Constructors

            #region Member Data

            ReportDefinitionCategory _category;

            #endregion // Member Data

            #region Public Properties

            public override string Name
            {
                get { return _category.UiName; }
            }

            public override string Description
            {
                get { return _category.UiDescription; }
            }

            public override SharedImage Image
            {
                get { return _category.SharedImage; }
            }

            public override bool IsUserDefined
            {
                get { return _category.IsUserDefined; }
            }

            public override bool IsActive
            {
                get { return _category.IsActive; }
            }

            public ReportDefinitionCategory Category
            {
                get { return _category; }
            }

            #endregion // Public Properties

            #region Public Methods

            /// <summary>
            /// When the manager returns nothing, the old entity is kept. Only Name and Image
            /// notifications are raised, so other bindings see the refreshed values only when they
            /// next read them.
            /// </summary>
            public override void Refresh()
            {
                ReportDefinitionCategory category = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>().
                    Get(this.Id);

                if (category != null)
                {
                    _category = category;
                    OnPropertyChanged("Name");
                    OnPropertyChanged("Image");
                }
            }

            /// <summary>
            /// Updates a clone with the descriptor's sequence, so the entity held here is not
            /// modified by the save.
            /// </summary>
            public override bool SaveChanges()
            {
                if (this.Sequence != _category.Sequence)
                {
                    ReportDefinitionCategory updated = _category.Clone() as ReportDefinitionCategory;
                    updated.Sequence = this.Sequence;
                    ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>().Update(updated);

                    return true;
                }

                return false;
            }

            #endregion // Public Methods
        }

        /// <summary>
        /// Class to encapsulate a ReportBlockCategory.
        /// </summary>
        internal class BlockCategoryDescriptor : CategoryDescriptor
        {
            #region Constructors

            /// <summary>
            /// Block counterpart of ReportCategoryDescriptor; the entity's stored Sequence becomes
            /// the starting position.
            /// </summary>
            public BlockCategoryDescriptor(
                ReportBlockCategory category,
                bool isCurrentReportCategory) :
                base(category, category.Sequence, isCurrentReportCategory)
            {
                _category = category;
            }

            #endregion // Constructors

            #region Member Data

            ReportBlockCategory _category;

            #endregion // Member Data

            #region Public Properties

            public override string Name
            {
                get { return _category.UiName; }
            }

            public override string Description
            {
                get { return _category.UiDescription; }
            }

            public override SharedImage Image
            {
                get { return _category.SharedImage; }
            }

            public override bool IsUserDefined
            {
                get { return _category.IsUserDefined; }
            }

            public override bool IsActive
            {
                get { return _category.IsActive; }
            }

            public ReportBlockCategory Category
            {
                get { return _category; }
            }

            #endregion // Public Properties

            #region Public Methods

            /// <summary>
            /// As in the report variant: a null from the manager keeps the old entity, and only
            /// Name and Image are re-notified.
            /// </summary>
            public override void Refresh()
            {
                ReportBlockCategory category = ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>().
                    Get(this.Id);

                if (category != null)
                {
                    _category = category;
                    OnPropertyChanged("Name");
                    OnPropertyChanged("Image");
                }
            }

            /// <summary>
            /// Writes the descriptor's sequence through a clone of the block category and reports
            /// whether an update was sent.
            /// </summary>
            public override bool SaveChanges()
            {
                if (this.Sequence != _category.Sequence)
                {
                    ReportBlockCategory updated = _category.Clone() as ReportBlockCategory;
                    updated.Sequence = this.Sequence;
                    ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>().Update(updated);

                    return true;
                }

                return false;
            }

            #endregion // Public Methods
        }

        /// <summary>
        /// Commits first so the ID set and sequences are saved before Close(true) ends the dialog.
        /// </summary>
        internal class OkCmd : BaseCommand<ReportCategoriesViewModel>
        {
            public OkCmd(ReportCategoriesViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                ViewModel.CommitChanges();
                ViewModel.Close(true);
            }

            /// <summary>
            /// Block mode and composed-report mode both require at least one checked category that
            /// the manager can still find. An ordinary report definition may be saved with none.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                if (ViewModel.IsEditingBlockCategories)
                {
                    return ViewModel.BlockCategories.Count > 0;
                }
                else if (ViewModel.IsEditingComposedReportCategories)
                {
                    return ViewModel.ReportCategories.Count > 0;
                }

                return true;
            }
        }//End: OkCmd

        /// <summary>
        /// Opens the matching configuration dialog for a brand-new entity. Only when that dialog
        /// returns true is the new category inserted, checked and selected.
        /// </summary>
        internal class AddReportCategoryCmd : BaseCommand<ReportCategoriesViewModel>
        {
            public AddReportCategoryCmd(ReportCategoriesViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                bool isAdded = false;

                CategoryDescriptor currentCategory = ViewModel.SelectedReportCategory as CategoryDescriptor;

                CategoryDescriptor newCate = null;
                // The new category goes right after the selection, or at the end when nothing is
                // selected. For example, with the selection at index 2 the new category takes
                // index 3; with 5 items and no selection it takes index 5.
                int newIndex = currentCategory == null ? ViewModel.AllCategories.Count : ViewModel.AllCategories.IndexOf(currentCategory) + 1;
                if (ViewModel.IsEditingBlockCategories)
                {
                    ReportBlockCategory newCategory = new ReportBlockCategory()
                    {
                        Sequence = newIndex
                    };

                    var reportBlockCategoryConfigurationWindow = new ReportBlockCategoryConfigurationWindow
                    {
                        DataContext = new ReportBlockCategoryConfigurationViewModel(newCategory, EditMode.AddNew)
                    };

                    isAdded = reportBlockCategoryConfigurationWindow.ShowDialog() == true;
                    // The descriptor is built before the dialog result is checked; it is simply
                    // discarded when the dialog is cancelled.
                    newCate = new BlockCategoryDescriptor(newCategory, true);
                }
                else
                {
                    ReportDefinitionCategory newCategory = new ReportDefinitionCategory();
                    newCategory.Sequence = newIndex;
                    ReportDefinitionCategoryConfigurationWindow reportDefinitionCategoryConfigurationWindow = new ReportDefinitionCategoryConfigurationWindow();
                    LormeNix.Reporting.ViewModel.Viewer.ReportDefinitionCategoryConfigurationViewModel viewModel = 
                        new Reporting.ViewModel.Viewer.ReportDefinitionCategoryConfigurationViewModel(newCategory, EditMode.AddNew);
                    reportDefinitionCategoryConfigurationWindow.DataContext = viewModel;
                    isAdded = reportDefinitionCategoryConfigurationWindow.ShowDialog() == true;
                    newCate = new ReportCategoryDescriptor(newCategory, true);
                }

                if (isAdded)
                {
                    // Re-reads the entity by its Id so the descriptor holds the stored version; if
                    // nothing is found, the local instance is kept.
                    newCate.Refresh();

                    // Inserting into AllCategories updates the sorted view too. The temporary
                    // sequence is replaced by the renumbering in CommitChanges.
                    ViewModel.AllCategories.Insert(newIndex, newCate);
                    ViewModel.SelectedReportCategory = newCate;
                }
            }
        }

        internal class EditReportCategoryCmd : BaseCommand<ReportCategoriesViewModel>
        {
            public EditReportCategoryCmd(ReportCategoriesViewModel viewModel)
                : base(viewModel)
            {
            }

            public override bool CanExecute(object parameter)
            {
                var category = ViewModel.SelectedReportCategory as CategoryDescriptor;

                if (category != null)
                {
                    // Built-in categories can be edited only when SecurityContext reports
                    // IsLormeNixUser; user-defined ones can always be edited.
                    if (category.IsUserDefined || SecurityContext.Instance.IsLormeNixUser)
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Edits a clone, so cancelling the dialog leaves the descriptor's entity untouched.
            /// The IndexOf check ignores a selection that is no longer in the list.
            /// </summary>
            public override void Execute(object parameter)
            {
                var category = ViewModel.SelectedReportCategory as CategoryDescriptor;

                if (ViewModel.AllCategories.IndexOf(category) > -1)
                {
                    ReportCategoryDescriptor reportCategory = category as ReportCategoryDescriptor;
                    BlockCategoryDescriptor blockCategory = category as BlockCategoryDescriptor;
                    if (reportCategory != null)
                    {
                        ReportDefinitionCategory clonedCategory = reportCategory.Category.Clone() as ReportDefinitionCategory;

                        ReportDefinitionCategoryConfigurationWindow reportDefinitionCategoryConfigurationWindow = new ReportDefinitionCategoryConfigurationWindow();
                        LormeNix.Reporting.ViewModel.Viewer.ReportDefinitionCategoryConfigurationViewModel viewModel = new LormeNix.Reporting.ViewModel.Viewer.ReportDefinitionCategoryConfigurationViewModel(clonedCategory, EditMode.Edit);
                        reportDefinitionCategoryConfigurationWindow.DataContext = viewModel;

                        if (reportDefinitionCategoryConfigurationWindow.ShowDialog() == true)
                        {
                            // Refresh the values shown in the dialog
                            reportCategory.Refresh();
                        }
                    }
                    else
                    if (blockCategory != null)
                    {
                        var reportBlockCategoryConfigurationWindow = new ReportBlockCategoryConfigurationWindow
                        {
                            DataContext = new ReportBlockCategoryConfigurationViewModel(blockCategory.Category.Clone() as ReportBlockCategory, EditMode.Edit)
                        };

                        if (reportBlockCategoryConfigurationWindow.ShowDialog() == true)
                        {
                            // Refresh the values shown in the dialog
                            blockCategory.Refresh();
                        }
                    }
                }
            }
        }

        internal class DeleteReportCategoryCmd : BaseCommand<ReportCategoriesViewModel>
        {
            public DeleteReportCategoryCmd(ReportCategoriesViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Deletion needs a selected category that passes the same rule as editing
            /// (user-defined, or the security context flag set). It must also not be checked for
            /// the current item and must have no relations (report categories) or blocks (block
            /// categories) attached. A null relation or block collection counts as empty.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                bool canExecute = false;

                CategoryDescriptor currentCategory = ViewModel.SelectedReportCategory as CategoryDescriptor;
                if (currentCategory != null)
                {
                    if (currentCategory.IsUserDefined || SecurityContext.Instance.IsLormeNixUser)
                    {
                        ReportCategoryDescriptor reportCategory = ViewModel.SelectedReportCategory as ReportCategoryDescriptor;
                        BlockCategoryDescriptor blockCategory = ViewModel.SelectedReportCategory as BlockCategoryDescriptor;

                        if (reportCategory != null && !reportCategory.IsCurrentReportCategory)
                        {
                            canExecute = (reportCategory.Category.ReportDefinitionCategoryRelations == null ||
                                reportCategory.Category.ReportDefinitionCategoryRelations.Count == 0);
                        }
                        else
                            if (blockCategory != null && !blockCategory.IsCurrentReportCategory)
                        {
                            canExecute = (blockCategory.Category.ReportBlocks == null ||
                                blockCategory.Category.ReportBlocks.Count == 0);
                        }
                    }
                }

                return canExecute;
            }

            /// <summary>
            /// Deletes through the manager straight away and then removes the descriptor from the
            /// collection. SelectedReportCategory still refers to the removed descriptor until the
            /// view changes the selection.
            /// </summary>
            public override void Execute(object parameter)
            {
                ReportCategoryDescriptor reportCategory = this.ViewModel.SelectedReportCategory as ReportCategoryDescriptor;
                BlockCategoryDescriptor blockCategory = this.ViewModel.SelectedReportCategory as BlockCategoryDescriptor;
                if (reportCategory != null)
                {
                    ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>().Delete(reportCategory.Category);
                    ViewModel.AllCategories.Remove(reportCategory);
                }
                else
                    if (blockCategory != null)
                {
                    ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>().Delete(blockCategory.Category);
                    ViewModel.AllCategories.Remove(blockCategory);
                }
            }
        }

        /// <summary>
        /// Setting null and then the item makes the setter fire two notifications, because it stays
        /// silent when the same reference is assigned again.
        /// </summary>
        internal class CategoryCheckedCmd : BaseCommand<ReportCategoriesViewModel>
        {
            public CategoryCheckedCmd(ReportCategoriesViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                CategoryDescriptor categoryDescriptor = parameter as CategoryDescriptor;
                if (categoryDescriptor != null)
                {
                    // These two statements force the checked property to refresh.
                    ViewModel.SelectedReportCategory = null;
                    ViewModel.SelectedReportCategory = categoryDescriptor;
                }
            }
        }

        internal class MoveLeftCmd : BaseCommand<ReportCategoriesViewModel>
        {
            public MoveLeftCmd(ReportCategoriesViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Disabled while alphabetical sort is on. Otherwise it needs a selected item that is
            /// not already first in custom order.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                if (!ViewModel.SortCategoriesAlphabetically)
                {
                    IList<CategoryDescriptor> allCategories = ViewModel.AllCategories;
                    CategoryDescriptor current = ViewModel.SelectedReportCategory as CategoryDescriptor;

                    if (current != null)
                    {
                        int currentIndex = allCategories.IndexOf(current);
                        return currentIndex > 0;
                    }
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                // Execute checks CanExecute again and also requires the ListBox as its parameter;
                // without a ListBox nothing moves.
                if (CanExecute(parameter))
                {
                    ListBox listBox = parameter as ListBox;
                    if (listBox != null)
                    {
                        ViewModel.SwapSelectedCategory(true);
                        // Scrolls the moved item into view, then signals SelectedReportCategory as
                        // changed so bindings re-sync after the Move.
                        listBox.ScrollIntoView(ViewModel.SelectedReportCategory);
                        ViewModel.OnNonEntityPropertyChanged("SelectedReportCategory");
                    }
                }
            }
        }

        internal class MoveRightCmd : BaseCommand<ReportCategoriesViewModel>
        {
            public MoveRightCmd(ReportCategoriesViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// The selection must exist and not be last. For example, with 5 items maxIndex is 4,
            /// so index 4 disables the command and index 3 enables it.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                if (!ViewModel.SortCategoriesAlphabetically)
                {
                    IList<CategoryDescriptor> allCategories = ViewModel.AllCategories;
                    int maxIndex = allCategories.Count - 1;
                    CategoryDescriptor current = ViewModel.SelectedReportCategory as CategoryDescriptor;

                    if (current != null)
                    {
                        int currentIndex = allCategories.IndexOf(current);
                        return (currentIndex >= 0) && (currentIndex < maxIndex);
                    }
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                // Mirror of MoveLeftCmd.Execute, swapping with the right-hand neighbour; it too
                // needs the ListBox parameter.
                if (CanExecute(parameter))
                {
                    ListBox listBox = parameter as ListBox;
                    if (listBox != null)
                    {
                        ViewModel.SwapSelectedCategory(false);
                        listBox.ScrollIntoView(ViewModel.SelectedReportCategory);
                        ViewModel.OnNonEntityPropertyChanged("SelectedReportCategory");
                    }
                }
            }
        }
        #endregion // Embedded Classes
    }
}
