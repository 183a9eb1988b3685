/*
 * Drives a dialog for finding Active Directory groups. The search command looks up groups that
 * match the typed text and shows them through a collection view. The select and deselect commands
 * edit a selection list that the view passes in. OK copies that list into SelectedADGroups and
 * then asks for the dialog to close. Cancel closes without recording anything, so an empty
 * SelectedADGroups after closing means nothing was chosen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Administration.Resources;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.ActiveDirectory;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;

namespace LormeNix.Admin.UI.Dialogs.ADGroupSearch
{
    public class ADGroupSearchViewModel : EmptyViewModel
    {
        private readonly ICommand _okCommand;
        private readonly ICommand _cancelCommand;
        /// <summary>
        /// Only OK fills this list, and nothing clears it, so a second OK on the same instance
        /// appends to the first choice.
        /// </summary>
        private readonly List<ADEntry> _selectedADGroups = new List<ADEntry>();
        private ICollectionView _adgroupView;
        private readonly ICommand _selectAllCommand;
        private readonly ICommand _deselectAllCommand;
        private readonly ICommand _searchCommand;
        private string _searchText;

        public ADGroupSearchViewModel()
        {
            _selectAllCommand = new DelegateCommand<object>(SelectAll);
            _deselectAllCommand = new DelegateCommand<object>(DeselectAll);
            _searchCommand = new DelegateCommand(() => OnSearch());
           
            _okCommand = new DelegateCommand<object>(OnOkCommand);
            _cancelCommand = new DelegateCommand(OnCancelCommand);
        }

        public IEnumerable<ADEntry> SelectedADGroups
        {
            get { return _selectedADGroups; }
        }

        public ICommand OkCommand { get { return _okCommand; } }

        public ICommand CancelCommand { get { return _cancelCommand; } }

        public ICommand SearchCommand { get { return _searchCommand; } }

        public string SearchText
        {
            get { return _searchText; }
            set { Set(ref _searchText, value, "SearchText"); }
        }

        public ICollectionView ADGroupView
        {
            get { return _adgroupView; }
            set { SetObject(ref _adgroupView, value, "ADGroupView"); }
        }

        private void OnCancelCommand()
        {
            OnRequestClose();
        }

        private void OnOkCommand(object parameter)
        {
            // The parameter should be the view's selected items. A non-list records nothing, and
            // each item is cast to ADEntry, so a row of another type throws.
            var selection = parameter as IList;
            if (selection != null)
                foreach (ADEntry item in selection)
                    _selectedADGroups.Add(item);
            OnRequestClose();
        }

        private void OnSearch()
        {
            // Stays null when the lookup throws, so a failed search shows the error and keeps the
            // previous results on screen.
            IEnumerable<ADEntry> adGroups = null;
            try
            {
                adGroups = ActiveDirectoryHelper.GetADEntries(EObjectCategories.Group, _searchText);
            }
            catch (Exception)
            {
                MessageBoxEx.ShowErrorMessage(Resource.SecuritySettings_ActiveDirectoryFailedMsg);
            }

            if (adGroups != null)
            {
                ADGroupView = CollectionViewSource.GetDefaultView(adGroups);
                // Clears the current item so that no row starts out as current when new results
                // appear.
                ADGroupView.MoveCurrentTo(null);
            }
        }

        /// <summary>
        /// SelectAllCommand Command
        /// </summary>
        public ICommand SelectAllCommand { get { return _selectAllCommand; } }

        /// <summary>
        /// DeselectAllCommand Command
        /// </summary>
        public ICommand DeselectAllCommand { get { return _deselectAllCommand; } }

        /// <summary>
        /// Replaces the passed selection list with every row of the current results, and does
        /// nothing until a search has set the view.
        /// </summary>
        public void SelectAll(object parameter)
        {
            var selection = parameter as IList;
            if (selection == null || ADGroupView == null)
                return;
            selection.Clear();
            foreach (object item in ADGroupView)
            {
                selection.Add(item);
            }
        }

        public void DeselectAll(object parameter)
        {
            var selection = parameter as IList;
            // A null or non-list parameter is ignored, the same as in SelectAll.
            selection?.Clear();
        }
    }
}
