/*
 * Lets the user pick a user-defined selection list category, see its items in display order, and
 * open the selection-list dialog to edit them. Categories is a filtered view that hides predefined
 * categories. Choosing a category goes through ChangeSelectedCategoryCommand, which rebuilds
 * SelectionListValuesView and preselects its first item. After the dialog closes, the category
 * view is rebuilt and the previous category is selected again if it still passes the filter.
 * Initialize must be called with the already chosen categories before IsDuplicateName is used,
 * because that check reads the list Initialize stores.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;

using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.UserControls.SelectionLists;
using LormeNix.Foundation.UI.ViewModel;
using static LormeNix.MaterialManagement.BusinessModel.CommonModelAccess;
using Prism.Commands;

namespace LormeNix.Materials.View.Composite
{
    public class CompositeConfigurationViewModel : ValidatableViewModel
    {
        readonly ICommonDialogService _commonDialogService;
        private ApplicationSelectionListCategory _selectedCategory;
        private ListCollectionView _categories;
        private ApplicationSelectionListItem _selectedListValue;
        private ObservableCollection<ApplicationSelectionListItem> _selectionListValuesView;
        /// <summary>
        /// Filled by Initialize and read by IsDuplicateName; it stays null until Initialize runs.
        /// </summary>
        private List<ApplicationSelectionListCategory> _selectedCategories;


        public ApplicationSelectionListCategory SelectedCategory
        {
            get { return _selectedCategory; }
            set
            {
                // Setting this only raises a change notification; the item list is refreshed
                // separately through ChangeSelectedCategoryCommand or ConfigureSelectionLists.
                if (value == _selectedCategory) return;
                _selectedCategory = value;
                OnPropertyChanged("SelectedCategory");
            }
        }

        public ListCollectionView Categories
        {
            get
            {
                return _categories;
            }
        }

        public ObservableCollection<ApplicationSelectionListItem> SelectionListValuesView
        {
            get
            {
                return _selectionListValuesView;
            }
            set
            {
                if (value == _selectionListValuesView) return;
                _selectionListValuesView = value;
                this.OnPropertyChanged("SelectionListValuesView");
            }
        }

        public ApplicationSelectionListItem SelectedListValue
        {
            get { return _selectedListValue; }
            set
            {
                if (value == _selectedListValue) return;
                _selectedListValue = value;
                this.OnPropertyChanged("SelectedListValue");
            }
        }

        /// <summary>
        /// Gets the change selected category command.
        /// </summary>
        public DelegateCommand<ApplicationSelectionListCategory> ChangeSelectedCategoryCommand { get; private set; }

        /// <summary>
        /// Gets the configure selection lists command.
        /// </summary>
        public DelegateCommand ConfigureSelectionListsCommand { get; private set; }

        public CompositeConfigurationViewModel(ICommonDialogService commonDialogService)
        {
            this._commonDialogService = commonDialogService;
            ChangeSelectedCategoryCommand = new DelegateCommand<ApplicationSelectionListCategory>(RefreshSelectionListValues);
            ConfigureSelectionListsCommand = new DelegateCommand(ConfigureSelectionLists);
            // The first view wraps the model's category collection, cast to IList, and gets the
            // filter at once so predefined categories never appear.
            this._categories = new ListCollectionView((System.Collections.IList)CommonModel.ApplicationSelectionListCategories);
            this._categories.Filter = UserFilter;
            
        }
        private void RefreshSelectionListValues(ApplicationSelectionListCategory selectedCategory)
        {
            if (selectedCategory != null)
            {
                List<ApplicationSelectionListItem> allItems = new List<ApplicationSelectionListItem>();
                // Items are ordered by ItemOrder, so orders 3, 1, 2 appear as 1, 2, 3, and the
                // item with order 1 becomes the selection.
                foreach (var applicationSelectionListItem in selectedCategory.ApplicationSelectionListItems.OrderBy(item => item.ItemOrder))
                {
                    allItems.Add(applicationSelectionListItem);
                }
                SelectionListValuesView = new ObservableCollection<ApplicationSelectionListItem>(allItems);
                // A category with no items gives an empty list and a null selection.
                SelectedListValue = SelectionListValuesView.FirstOrDefault();
            }
            else
            {
                // A null category clears both the list and the selection so no values from the
                // previous category remain.
                SelectionListValuesView = null;
                SelectedListValue = null;
            }

        }

        private void ConfigureSelectionLists()
        {
            ApplicationSelectionListCategory curCategory = SelectedCategory;
            _commonDialogService.ShowSelectionListsDialog(SelectionListDefinitionLevel.User, curCategory);
            // The collection is replaced after the dialog because categories may have changed, and
            // a change notification is raised for Categories.
            this._categories = ApplicationSelectionListCategoryManagerBC.GetSystemSelectionListCategories();
            // The filter belongs to the old view, so it has to be set again on the new one or
            // predefined categories would show.
            this._categories.Filter = UserFilter;
            this.OnPropertyChanged("Categories");

            // Contains checks the filtered view, so a category that is gone or is now predefined
            // is not selected again; then the old selection and item list stay as they were. A
            // null category passes and clears the item list.
            if (curCategory == null || Categories.Contains(curCategory))
            {
                SelectedCategory = curCategory;
                RefreshSelectionListValues(curCategory);
            }
        }

        public void Initialize(IEnumerable<ApplicationSelectionListCategory> selectedCategories)
        {
            this._selectedCategories = selectedCategories.ToList();
        }

        public bool IsDuplicateName(ApplicationSelectionListCategory category)
        {
            // The comparison ignores case under the invariant culture, so "Steel" and "STEEL"
            // count as duplicates.
            return this._selectedCategories.Any(c => c.CategoryName.Equals(category.CategoryName, System.StringComparison.InvariantCultureIgnoreCase));
        }

        private bool UserFilter(object obj)
        {
            // Objects that are not categories, and predefined categories, are filtered out.
            ApplicationSelectionListCategory category = obj as ApplicationSelectionListCategory;
            return category != null && (!category.IsPredefined);
        }

    }
}
