/*
 * Supplies the composer's block toolbox: a sorted view of the active report block categories, and
 * a filtered view of the blocks to offer. The constructor subscribes to the shared
 * ReportBlockCache and loads the categories. Whenever that cache reports changed category ids,
 * UpdateCategories reloads them, keeps the previously selected category by identity, and signals
 * AvailableReportBlocks. Each read of AvailableReportBlocks builds a new view, either from the
 * selected category or, in show-all mode, from the union of every category's blocks, and then
 * applies the name search and the active-entity filter.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.View;
using LormeNix.Reporting.ViewModel.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Composer
{
    public class AvailableBlocksUCViewModel : BaseViewModel
    {
        /// <summary>
        /// Runs once per type, before the first instance is created or a static member is used, so
        /// the image check is not repeated for each toolbox.
        /// </summary>
        static AvailableBlocksUCViewModel()
        {
            //Ensure the cached image for generated blocks has been created
            ReportBlockManagerBC.EnsureImportedBlocksCategoryHasImage(ResourceKeys.ImportedBlocksCategoryImageKey);
        }

        /// <summary>
        /// The collection and its view must exist before the cache subscription and
        /// UpdateCategories, because both write into _categories and move _categoriesView.
        /// </summary>
        public AvailableBlocksUCViewModel(ComposerMainViewModel composerMainViewModel)
        {
            _composerMainViewModel = composerMainViewModel;
            _categories = new EntityCollection<ReportBlockCategory>();
            _categoriesView = new ListCollectionView(_categories);
            // Only the view is sorted, by the Sequence property named as a string; _categories
            // itself keeps the load order, so index order in the two can differ.
            _categoriesView.SortDescriptions.Add(new SortDescription("Sequence", ListSortDirection.Ascending));

            //Take a central cache of the available Report Blocks, each change will notify these blocks
            ReportBlockCache.Instance.ReportBlocksChanged += OnReportBlocksChanged;

            //init the category collection for the composer toolset
            UpdateCategories();
        }

        /// <summary>
        /// Source of EditBlockCommand; the toolbox forwards that command rather than owning one.
        /// </summary>
        ComposerMainViewModel _composerMainViewModel;
        ReportBlockCategory _selectedCategory;
        ReportBlock _selectedReportBlock;
        ICommand _insertReportBlockCommand;
        EntityCollection<ReportBlockCategory> _categories;
        ListCollectionView _categoriesView;
        /// <summary>
        /// When true, AvailableReportBlocks ignores the selected category and lists blocks from all
        /// categories.
        /// </summary>
        bool _showAllBlocks;
        string _searchString;

        /// <summary>
        /// Collection of categories.
        /// </summary>
        public ListCollectionView ReportBlockCategories
        {
            get
            {
                return _categoriesView;
            }
        }

        public ReportBlockCategory SelectedCategory
        {
            get
            {
                return _selectedCategory;
            }
            set
            {
                // Null and repeated assignments are ignored; a real change also signals
                // AvailableReportBlocks, so bindings re-read it and get a view built from the new
                // category.
                if (value != null && _selectedCategory != value)
                {
                    _selectedCategory = value;
                    OnPropertyChanged("SelectedCategory");
                    OnPropertyChanged("AvailableReportBlocks");
                }
            }
        }

        public ListCollectionView AvailableReportBlocks
        {
            get
            {
                // Stays null when show-all is off and no category is selected, so the getter then
                // returns null.
                ListCollectionView availableReportBlocks = null;

                if (_showAllBlocks)
                {
                    // Collect all unique report blocks from all categories
                    var allBlocks = new HashSet<ReportBlock>();

                    // The HashSet keeps one copy of any block that appears in several categories,
                    // as judged by its default equality for ReportBlock.
                    foreach (var category in _categories)
                    {
                        allBlocks.UnionWith(category.ReportBlocks);

                    }

                    // Convert the HashSet to a List and sort it
                    var sortedBlocks = new List<ReportBlock>(allBlocks);
                    // The merged list is ordered by ItemOrder. List.Sort is not stable, so blocks
                    // with equal ItemOrder may come out in any relative order.
                    sortedBlocks.Sort(CompareReportBlocks);

                    availableReportBlocks = new ListCollectionView(sortedBlocks);
                }
                else if (_selectedCategory != null)
                {
                    // In category mode the category's own block order is kept and no sort is
                    // applied.
                    availableReportBlocks = new ListCollectionView(_selectedCategory.ReportBlocks);
                }
              

                if (availableReportBlocks != null)
                {
                    // The filter is set before the current item is chosen, so Contains tests only
                    // the blocks still visible after the search.
                    availableReportBlocks.Filter = BlockFilter;

                    if (_selectedReportBlock != null && availableReportBlocks.Contains(_selectedReportBlock))
                    {
                        availableReportBlocks.MoveCurrentTo(_selectedReportBlock);
                    }
                    else
                    {
                        // If the stored block is filtered out or absent, the first visible block
                        // becomes current; _selectedReportBlock itself is left unchanged.
                        availableReportBlocks.MoveCurrentToFirst();
                    }
                }

                return availableReportBlocks;
            }
        }
        public ReportBlock SelectedReportBlock
        {
            get
            {
                return _selectedReportBlock;
            }
            set
            {
                //Maintain the selected block even if the user has clicked on the designer surface
                if (value != null && _selectedReportBlock != value)
                {
                    _selectedReportBlock = value;
                    OnPropertyChanged("SelectedReportBlock");
                }
            }
        }

        public bool ShowAllBlocks
        {
            get
            {
                return _showAllBlocks;
            }
            set
            {
                // Turning show-all on clears the category. Turning it off reselects the first
                // category in _categories that holds the selected block; if none does, or no block
                // is selected, the category keeps its current value.
                if (value != _showAllBlocks)
                {
                    _showAllBlocks = value;

                    if (value)
                    {
                        // Writes the field directly, because the SelectedCategory setter refuses
                        // null.
                        _selectedCategory = null;
                    }
                    else if (_selectedReportBlock != null)
                    {
                        foreach (var category in _categories)
                        {
                            if (category.ReportBlocks.Contains(_selectedReportBlock))
                            {
                                _selectedCategory = category;
                                break;
                            }
                        }
                    }

                    // All three are raised because one switch changes the mode, the block list and
                    // possibly the category.
                    OnPropertyChanged("ShowAllBlocks");
                    OnPropertyChanged("AvailableReportBlocks");
                    OnPropertyChanged("SelectedCategory");
                }
            }
        }

        public string SearchString
        {
            get
            {
                return _searchString;
            }
            set
            {
                // Each change makes bindings rebuild AvailableReportBlocks, whose BlockFilter then
                // reads the new text.
                if (value != _searchString)
                {
                    _searchString = value;
                    OnPropertyChanged("AvailableReportBlocks");
                }
            }
        }

        public ICommand InsertReportBlockCommand
        {
            get
            {
                // Created on first read; later reads return the same command instance.
                if (_insertReportBlockCommand == null)
                {
                    _insertReportBlockCommand = new InsertReportBlockCmd(this);
                }

                return _insertReportBlockCommand;
            }
        }

        public ICommand EditBlockCommand
        {
            get
            {
                // Read from the main view model on every access, so no copy of the command is held
                // here.
                return _composerMainViewModel.EditBlockCommand;
            }
        }

        private void UpdateCategories()
        {
            // Snapshot taken because the field is cleared before the loop and only restored when a
            // reloaded category matches it.
            var selectedCategory = _selectedCategory;

            // Categories are reloaded from the manager on each update, and only active ones are
            // added to the collection.
            var allCategories = ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>().GetAllItems();
            _categories.Clear();
            _selectedCategory = null;
            foreach (ReportBlockCategory category in allCategories)
            {
                if (category.IsActive)
                {
                    _categories.Add(category);

                    // The reloaded instance replaces the old one when their identities match, so
                    // the selection points at the fresh object rather than the stale one.
                    if (selectedCategory != null && ManagerBCHelper.HasSameIdentity(selectedCategory, category))
                    {
                        _selectedCategory = category;
                        OnNonEntityPropertyChanged("SelectedCategory");
                    }
                }
            }

            //If an category was not explicitly selected (because it was deleted etc), select the first one
            if (_selectedCategory == null && _categories.Count > 0)
            {
                // This moves the sorted view's current item to the lowest Sequence category;
                // _selectedCategory is not assigned here.
                _categoriesView.MoveCurrentToFirst();
            }

            // Raised on every reload so the block list is rebuilt from the reloaded categories.
            OnPropertyChanged("AvailableReportBlocks");
        }

        private void OnReportBlocksChanged(object sender, ReportBlocksChangedEventArgs e)
        {
            // Events whose ChangedCategoryIds list is empty do not trigger a reload.
            if (e.ChangedCategoryIds.Count > 0)
            {
                UpdateCategories();
            }
        }

        /// <summary>
        /// Comparison routine to sort Report Blocks by their ItemOrder.
        /// </summary>
        private static int CompareReportBlocks(ReportBlock firstBlock, ReportBlock secondBlock)
        {
            // For ItemOrder values 2 and 5 the result is negative, so the order-2 block sorts
            // first.
            return firstBlock.ItemOrder.CompareTo(secondBlock.ItemOrder);
        }

        /// <summary>
        /// Callback for filtering the results of AvailableReportBlocks based on SearchString
        /// </summary>
        private bool BlockFilter(object entity)
        {
            // Filter inactive items
            bool filteredBySearchString = true;

            // An item that is not a ReportBlock skips the name test but is still subject to the
            // active check.
            ReportBlock reportBlock = entity as ReportBlock;
            if (reportBlock != null && !string.IsNullOrEmpty(_searchString))
            {
                // Both sides are upper-cased, so the match ignores case: "tab" matches "Sales
                // Table".
                filteredBySearchString = reportBlock.Name.ToUpper().Contains(_searchString.ToUpper());
            }

            // A block is shown only when it is active and also passes the name test.
            return LormeNixOwnershipHelper.IsEntityActive(entity) && filteredBySearchString;
        }

        /// <summary>
        /// The command is built with this view model, which BaseCommand receives through its
        /// constructor.
        /// </summary>
        internal class InsertReportBlockCmd : BaseCommand<AvailableBlocksUCViewModel>
        {
            public InsertReportBlockCmd(AvailableBlocksUCViewModel viewModel) : base(viewModel) 
            {
            }

            public override void Execute(object parameter)
            {
            }
        }
    }
}
