/*
 * Holds the offered database names and the current selection for the picker dialog. Add closes the
 * dialog with true and keeps the selection. Cancel first clears the selection and then closes with
 * false, so a caller reading SelectedDatabases after a cancel gets an empty sequence.
 */
using Prism.Commands;
using LormeNix.Foundation.UI.ViewModel;
using System.Collections.Generic;
using System.Windows.Input;

namespace LormeNix.DataManager
{
    public class DatabasePickerViewModel : EmptyViewModel
    {
        private readonly List<string> _databases;
        private readonly ICommand _addDatabaseCommand;
        private readonly ICommand _cancelCommand;
        private IEnumerable<string> _selectedDatabases = new string[0];

        public DatabasePickerViewModel(IEnumerable<string> databases)
        {
            // Copies the names once; later changes to the source are not seen, and a null source
            // throws from the List constructor.
            _databases = new List<string>(databases);
            _addDatabaseCommand = new DelegateCommand(OnAddDatabase);
            _cancelCommand = new DelegateCommand(OnCancel);
        }

        public IEnumerable<string> Databases => _databases;

        public IEnumerable<string> SelectedDatabases
        {
            get => _selectedDatabases;
            // Null is stored as an empty array, so readers never see null.
            set => SetObject(ref _selectedDatabases, value ?? new string[0], () => SelectedDatabases);
        }

        public ICommand AddDatabaseCommand => _addDatabaseCommand;
        public ICommand CancelCommand => _cancelCommand;

        private void OnAddDatabase()
        {
            base.OnRequestClose(true);
        }

        private void OnCancel()
        {
            // Cleared before closing so a cancelled dialog never reports a stale selection.
            SelectedDatabases = null;
            base.OnRequestClose(false);
        }
    }
}
