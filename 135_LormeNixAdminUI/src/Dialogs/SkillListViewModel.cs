/*
 * Backs a dialog for picking skills from the application selection list items in the Skills
 * category. A ListCollectionView over those items is built at construction and rebuilt after the
 * selection-lists configuration dialog is shown. FilterSkills hides items that are already chosen,
 * matching them by id. The select command copies the chosen items into SelectedObjects and closes
 * the dialog.
 */
using System.Windows.Data;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Common.UI.Services;
using Prism.Commands;
using System.Collections.Generic;
using System.Linq;



namespace LormeNix.Admin.UI.Dialogs
{
    public sealed class SkillListViewModel : EmptyViewModel
    {
        private readonly DelegateCommand<object> _selectCommand;
        private ListCollectionView _skillsView;
        private List<ApplicationSelectionListItem> _selectedObjects;
        private readonly ICommonDialogService _commonDialogService;
        private readonly DelegateCommand _configureSelectionListsCommand;

        public SkillListViewModel(ICommonDialogService commonDialogService)
        {
            _commonDialogService = commonDialogService;
            _selectCommand = new DelegateCommand<object>(OnSelectCommand);
            _configureSelectionListsCommand = new DelegateCommand(ConfigureSelectionLists);
            _skillsView =
                new ListCollectionView(
                    ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(
                        ApplicationSelectionListCategoryType.Skills));
        }

        public ListCollectionView SkillsView
        {
            get { return _skillsView; }
            private set
            {
                _skillsView = value;
                // Raising the change lets bindings switch to the new view when
                // ConfigureSelectionLists replaces it.
                OnPropertyChanged("SkillsView");
            }
        }

        public List<ApplicationSelectionListItem> SelectedObjects
        {
            get { return _selectedObjects; }
            private set
            {
                _selectedObjects = value;
                OnPropertyChanged("SelectedObjects");
            }
        }

        public DelegateCommand<object> SelectCommand
        {
            get { return _selectCommand; }
        }

        public System.Windows.Input.ICommand ConfigureSelectionListsCommand
        {
            get { return _configureSelectionListsCommand; }
        }

        /// <summary>
        /// Filters the SkillsView so that items which are already selected
        /// are hidden and cannot be selected again
        /// </summary>
        /// <param name="selections">A list of currently selected items</param>
        public void FilterSkills(IEnumerable<ApplicationSelectionListItem> selections)
        {
            // If we have no selections clear the filter and return
            if (selections == null)
            {
                _skillsView.Filter = null;
                return;
            }

            // The ids are copied once, so later changes to selections do not affect the filter
            // until FilterSkills is called again. An empty but non-null sequence installs a filter
            // that hides nothing.
            HashSet<System.Guid> existingIds = new HashSet<System.Guid>(selections.Select(i => i.Id));
            _skillsView.Filter = obj =>
            {
                // The cast requires every item in the view to be an ApplicationSelectionListItem.
                return !existingIds.Contains(((ApplicationSelectionListItem)obj).Id);
            };
        }
        private void OnSelectCommand(object parameter)
        {
            // If the parameter is not an IList, SelectedObjects keeps its previous value, which is
            // null on first use, and the dialog still closes.
            var selectedItems = parameter as System.Collections.IList;
            if (selectedItems != null)
            {
                // The field is assigned directly, so no PropertyChanged is raised for
                // SelectedObjects here.
                _selectedObjects = new List<ApplicationSelectionListItem>();
                // The foreach casts each element, so every element must be an
                // ApplicationSelectionListItem.
                foreach (ApplicationSelectionListItem item in selectedItems)
                {
                    _selectedObjects.Add(item);
                }
            }

            OnRequestClose(true);
        }

        private void ConfigureSelectionLists()
        {
            _commonDialogService.ShowSelectionListsDialog(ApplicationSelectionListCategoryType.Skills, null);
            // The new view replaces the filtered one, so it shows all items until FilterSkills is
            // called again.
            SkillsView =
                new ListCollectionView(
                    ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(
                        ApplicationSelectionListCategoryType.Skills));
        }
    }
}
