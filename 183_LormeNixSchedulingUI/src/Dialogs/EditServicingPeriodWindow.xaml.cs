/*
 * Code-behind for the servicing-period dialog. Unity injects the view model, which is stored as
 * the DataContext, and assignment is skipped when the same instance is already set. Each Loaded
 * event moves keyboard focus to the name text box.
 */
using System.Windows;
using Unity;

namespace LormeNix.Scheduling.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for EditServicingPeriodWindow.xaml
    /// </summary>
    public partial class EditServicingPeriodWindow : Window
    {
        public EditServicingPeriodWindow()
        {
            InitializeComponent();
            Loaded += EditServicingPeriodWindow_Loaded;
        }
        
        [Dependency]
        public EditServicingPeriodViewModel ViewModel
        {
            get { return (EditServicingPeriodViewModel)DataContext; }

            set
            {
                if (DataContext == value)
                    return;

                DataContext = value;
            }
        }

        private void EditServicingPeriodWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _servicingPeriodNameTextBox.Focus();
        }
    }
}
