/*
 * View model for a confirmation dialog about removing a labor cost category, where OK closes with
 * a true result and Cancel closes without one; the IsRemovedFromLaborCostScheme option is exposed
 * for binding.
 */
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;

namespace LormeNix.Admin.UI.Dialogs.Costing
{

    public class RemoveLaborCostCategoryViewModel : EmptyViewModel
    {
        private DelegateCommand<object> _okCommand;
        private DelegateCommand<object> _cancelCommand;
        /// <summary>
        /// Defaults to true, so the option is on unless the user clears it.
        /// </summary>
        private bool _isRemovedFromLaborCostScheme = true;

        public bool IsRemovedFromLaborCostScheme
        {
            get { return _isRemovedFromLaborCostScheme; }
            set
            {
                if (_isRemovedFromLaborCostScheme != value)
                {
                    _isRemovedFromLaborCostScheme = value;
                    OnPropertyChanged(nameof(IsRemovedFromLaborCostScheme));
                }
            }
        }

        public DelegateCommand<object> OKCommand
        {
            get { return _okCommand; }
        }

        public DelegateCommand<object> CancelCommand
        {
            get { return _cancelCommand; }
        }

        public RemoveLaborCostCategoryViewModel()
        {
            // Setup commands
            _okCommand = new DelegateCommand<object>(OnOK);
            _cancelCommand = new DelegateCommand<object>(OnCancel);
        }

        private void OnOK(object parameter)
        {
            // Passing true distinguishes OK from Cancel, which closes through the parameterless
            // overload.
            OnRequestClose(true);
        }

        private void OnCancel(object parameter)
        {
            OnRequestClose();
        }
    }
}
