/*
 * Dialog window that lets the user pick databases from a list. The ViewModel setter moves the
 * RequestClose subscription from the old view model to the new one. List selection changes are
 * pushed to the view model as a string array. A close request from the view model sets
 * DialogResult and closes the window.
 */
using LormeNix.Foundation.UI.Events;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.DataManager
{
    /// <summary>
    /// Interaction logic for DatabasePickerView.xaml
    /// </summary>
    public partial class DatabasePickerView
    {
        public DatabasePickerView()
        {
            InitializeComponent();
        }

        public DatabasePickerViewModel ViewModel
        {
            // The explicit cast throws if DataContext was set elsewhere to an object of another
            // type.
            get => (DatabasePickerViewModel) DataContext;
            set
            {
                if (DataContext != value)
                {
                    if (DataContext is DatabasePickerViewModel oldVM)
                    {
                        oldVM.RequestClose -= OnRequestClose;
                    }

                    var newVM = value;
                    if (newVM != null)
                    {
                        newVM.RequestClose += OnRequestClose;
                    }

                    DataContext = newVM;
                }
            }
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                // Every selected item must be a string, or Cast throws; the array gives the view
                // model a snapshot rather than a live view of the selection.
                ViewModel.SelectedDatabases = _listBox.SelectedItems.Cast<string>().ToArray();
            }
        }

        private void OnRequestClose(object sender, RequestCloseEventArgs args)
        {
            // Setting DialogResult throws unless the window was opened with ShowDialog.
            DialogResult = args.DialogResult;
            Close();
        }
    }
}
