/*
 * Backs a dialog where the user picks standard item lists of the current project's facility for a
 * quick add, and sets an auto-add-services flag. The constructor loads the lists sorted by name,
 * wraps each in a selectable model, and pre-selects those whose ids were saved in the user
 * settings. A select-all property reads and writes the selection across every model, and a toggle
 * action lets the view refresh it after one checkbox changes. On OK, the selected lists are
 * checked for active facility item lists and the user may be asked to confirm. Only a confirmed or
 * unasked OK saves the choices to the settings, inserts the selected lists and closes with true.
 */
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Settings;
using LormeNix.Projects.UI.Services;
using Prism.Commands;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Fusion.Resources;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Dialogs {
    public sealed class QuickAddMaterialsServicesViewModel : EmptyViewModel {

        #region Fields

        private readonly IActiveFacilityItemListService _activeFacilityItemListService;

        private readonly IMessageBoxService _messageBoxService;

        private readonly DelegateCommand _oKCommand;
        private readonly DelegateCommand _cancelCommand;

        /// <summary>
        /// Owns the models shown in the dialog; it is filled once in the constructor and never
        /// replaced, so the view built over it stays bound to the same items.
        /// </summary>
        private readonly ObservableCollection<StandardItemListModel> _stdItemListModels;
        private readonly ListCollectionView _stdItemListsView;
        private bool _isAutoAddServicesSelected;

        /// <summary>
        /// Shared settings object that supplies the initial selection and flag, and receives them
        /// back only when OK is confirmed.
        /// </summary>
        private readonly ManagementUserSettings _userSettings;

        #endregion

        #region Constructors

        public QuickAddMaterialsServicesViewModel (MaterialService materialService, IProjectsController controller, ManagementUserSettings userSettings, IActiveFacilityItemListService activeFacilityItemListService, IMessageBoxService messageBoxService) {
            _userSettings = userSettings;
            _oKCommand = new DelegateCommand(OKClicked);
            _cancelCommand = new DelegateCommand(CancelClicked);
            _activeFacilityItemListService = activeFacilityItemListService;
            _messageBoxService = messageBoxService;

            _stdItemListModels = new ObservableCollection<StandardItemListModel>();

            // The lists are sorted by name here, so the view needs no sort of its own. A list
            // whose Id was saved by an earlier confirmed OK starts selected: saved ids {3, 7}
            // pre-select just the lists with Id 3 and 7.
            foreach(FacilityItemList facilityItemList in materialService.GetStandardItemLists(controller.CachedCurrentProject.Facility).OrderBy(list => list.Name)) {
                StandardItemListModel model = new StandardItemListModel(facilityItemList);
                if(_userSettings.QuickAddSelectedStandardItemListIds.Contains(facilityItemList.Id)) {
                    model.IsSelected = true;
                }
                _stdItemListModels.Add(model);
            }

            // In WPF the default view of an ObservableCollection is a ListCollectionView, which is
            // what makes this cast hold.
            _stdItemListsView = (ListCollectionView)CollectionViewSource.GetDefaultView(_stdItemListModels);
            _isAutoAddServicesSelected = _userSettings.QuickAddAutoAddServicesSelected;
        }

        #endregion

        #region Properties

        public ICommand OKCommand {
            get {
                return _oKCommand;
            }
        }

        public ICommand CancelCommand {
            get {
                return _cancelCommand;
            }
        }

        /// <summary>
        /// Handed to the view as a callback; the parameter dictionary is ignored, and the call only
        /// re-raises AllItemsAreSelected so the select-all box follows single toggles.
        /// </summary>
        public System.Action<Dictionary<DependencyProperty, object>> ToggleSelectionAction {
            get {
                return OnToggleSelection;
            }
        }

        public ListCollectionView StdItemListsView {
            get {
                return _stdItemListsView;
            }
        }

        public bool IsAutoAddServicesSelected {
            get {
                return _isAutoAddServicesSelected;
            }
            set {
                Set(() => IsAutoAddServicesSelected, ref _isAutoAddServicesSelected, value);
            }
        }

        public ObservableCollection<StandardItemListModel> StdItemListModels {
            get {
                return _stdItemListModels;
            }
        }

        public bool AllItemsAreSelected {
            get {
                // Linq All returns true on an empty collection, so with no lists the select-all
                // box reads as checked.
                return _stdItemListModels.All(item => item.IsSelected);
            }
            set {
                foreach(StandardItemListModel item in _stdItemListModels) {
                    item.IsSelected = value;
                }
                // Setting each model does not by itself notify this property, so the change is
                // raised explicitly after the loop.
                OnPropertyChanged(() => AllItemsAreSelected);
            }
        }

        #endregion

        #region Internal Methods

        private void OKClicked () {
            MessageBoxEx.ResultValue resultValue = MessageBoxEx.ResultValue.Yes;
            // Active Facility Item List Items Warning.
            if(_activeFacilityItemListService.HasActiveFacilityItemList(_stdItemListModels.Where(x => x.IsSelected))) {
                resultValue = _messageBoxService.ShowQuestionMessage(Resource.ActiveFacilityItemList_AddQuestion);
            }

            // Perform QuickAdd if user confirms or no such warning message shows.
            if(resultValue == MessageBoxEx.ResultValue.Yes) {
                // The saved id list is rebuilt from scratch, so lists deselected in this dialog
                // drop out of it.
                _userSettings.QuickAddSelectedStandardItemListIds.Clear();
                foreach(StandardItemListModel model in _stdItemListModels) {
                    if(model.IsSelected) {
                        _userSettings.QuickAddSelectedStandardItemListIds.Add(model.StandardItemList.Id);
                    }
                }
                _userSettings.QuickAddAutoAddServicesSelected = _isAutoAddServicesSelected;

                _activeFacilityItemListService.InsertActiveFacilityItemList(_stdItemListModels.Where(x => x.IsSelected));
                // Closing with true happens after the settings are saved and the insert is done,
                // so the caller only sees a finished add.
                OnRequestClose(true);
            }
        }

        private void CancelClicked () {
            // Cancel closes with false without writing anything to the user settings.
            OnRequestClose(false);
        }

        private void OnToggleSelection (Dictionary<DependencyProperty, object> parameters) {
            OnPropertyChanged(() => AllItemsAreSelected);
        }

        #endregion
    }

}
