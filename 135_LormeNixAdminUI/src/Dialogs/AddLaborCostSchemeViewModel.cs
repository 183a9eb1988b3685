/*
 * Lets the user pick labor cost schemes from AvailableLaborCostSchemes. When OK runs, it is passed
 * the view's selected items, copies them into SelectedLaborCostSchemes and closes with true only
 * if at least one item was copied. Cancel empties that list and closes with false. Callers read
 * SelectedLaborCostSchemes after the dialog closes.
 */
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.Admin.UI.Dialogs
{
    public class AddLaborCostSchemeViewModel : EmptyViewModel
    {
        #region Data Members

        /// <summary>
        /// Readonly and handed out as-is by SelectedLaborCostSchemes, so callers hold the same list
        /// instance that OnOk refills and OnCancel clears.
        /// </summary>
        private readonly List<LaborCostScheme> _selectedLaborCostSchemes = new List<LaborCostScheme>();
        private IEnumerable<LaborCostScheme> _availableLaborCostSchemes;

        #endregion

        #region Constructors

        public AddLaborCostSchemeViewModel()
        {
            _okCommand = new DelegateCommand<IList>(OnOk);
            _cancelCommand = new DelegateCommand(OnCancel);
        }

        #endregion

        #region Properties

        public System.Windows.Input.ICommand OkCommand
        {
            get { return _okCommand; }
        }

        public System.Windows.Input.ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        public List<LaborCostScheme> SelectedLaborCostSchemes
        {
            get { return _selectedLaborCostSchemes; }
        }

        public IEnumerable<LaborCostScheme> AvailableLaborCostSchemes
        {
            get { return _availableLaborCostSchemes; }
            set { Set(ref _availableLaborCostSchemes, value, "AvailableLaborCostSchemes"); }
        }

        #endregion

        #region Commands

        private readonly DelegateCommand<IList> _okCommand;
        private readonly DelegateCommand _cancelCommand;

        #endregion

        #region Methods

        private void OnOk(IList selectedItems)
        {
            var returnValue = false;

            // A null parameter leaves the previous selection untouched and closes with false. An
            // empty list clears the selection and still closes with false.
            if (null != selectedItems)
            {
                _selectedLaborCostSchemes.Clear();

                // Each item is cast to LaborCostScheme, so the list must hold only that type or
                // the cast throws InvalidCastException. Example: two selected schemes leave a list
                // of two and a true result.
                foreach (LaborCostScheme selectedItem in selectedItems)
                {
                    _selectedLaborCostSchemes.Add(selectedItem);
                    returnValue = true;
                }
            }

            OnRequestClose(returnValue);
        }

        private void OnCancel()
        {
            _selectedLaborCostSchemes.Clear();
            OnRequestClose(false);
        }

        #endregion
    }
}
