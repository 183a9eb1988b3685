/*
 * Lets the user pick material cost schemes from AvailableMaterialCostSchemes. OK copies the view's
 * selected items into SelectedMaterialCostSchemes and closes with true only if at least one was
 * copied. Cancel empties that list and closes with false. The DisplayCostSchemeType flag is read
 * by AddMaterialCostSchemeWindow when it loads, to show or collapse its object type column.
 */
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Materials.ModelAccess;
using Prism.Commands;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.Admin.UI.Dialogs
{
    public class AddMaterialCostSchemeViewModel : EmptyViewModel
    {
        #region Data Members

        /// <summary>
        /// Readonly and exposed directly by SelectedMaterialCostSchemes, so the caller reads the
        /// same instance that OnOk refills.
        /// </summary>
        private readonly List<MaterialCostSchemeHandle> _selectedMaterialCostSchemes = new List<MaterialCostSchemeHandle>();
        private IEnumerable<MaterialCostSchemeHandle> _availableMaterialCostSchemes;
        /// <summary>
        /// AddMaterialCostSchemeWindow reads this flag only once, in its Loaded handler. It must
        /// therefore be set before the window loads, and later changes do not move the column.
        /// </summary>
        private bool _displayCostSchemeType;

        #endregion

        #region Constructors

        public AddMaterialCostSchemeViewModel()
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

        public List<MaterialCostSchemeHandle> SelectedMaterialCostSchemes
        {
            get { return _selectedMaterialCostSchemes; }
        }

        public IEnumerable<MaterialCostSchemeHandle> AvailableMaterialCostSchemes
        {
            get { return _availableMaterialCostSchemes; }
            set { Set(ref _availableMaterialCostSchemes, value, "AvailableMaterialCostSchemes"); }
        }

        public bool DisplayCostSchemeType
        {
            get { return _displayCostSchemeType; }
            set { Set(ref _displayCostSchemeType, value, "DisplayCostSchemeType"); }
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

            // With a null parameter the earlier selection is kept and the result is false. With an
            // empty list the selection is cleared and the result is also false.
            if (null != selectedItems)
            {
                _selectedMaterialCostSchemes.Clear();

                // Every item is cast to MaterialCostSchemeHandle, so any other type in the list
                // throws InvalidCastException. Example: three selected handles give a list of
                // three and a true result.
                foreach (MaterialCostSchemeHandle selectedItem in selectedItems)
                {
                    _selectedMaterialCostSchemes.Add(selectedItem);
                    returnValue = true;
                }
            }

            OnRequestClose(returnValue);
        }

        private void OnCancel()
        {
            _selectedMaterialCostSchemes.Clear();
            OnRequestClose(false);
        }

        #endregion
    }
}
