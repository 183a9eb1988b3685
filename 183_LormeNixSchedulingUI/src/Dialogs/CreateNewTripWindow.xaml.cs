/*
 * Code-behind for a WPF dialog whose view model arrives through a Unity-injected property that
 * stores it as the window's DataContext; after loading, keyboard focus goes to the trip reference
 * text box.
 */
using System.Windows;
using Unity;

namespace LormeNix.Scheduling.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for CreateNewTripWindow.xaml
    /// </summary>
    public partial class CreateNewTripWindow : Window
    {
        public CreateNewTripWindow()
        {
            InitializeComponent();

            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            _tripRefNumberTextBox.Focus();
            // Unsubscribing limits the focus step to the first Loaded event only.
            Loaded -= OnLoaded;
        }

        [Dependency]
        public CreateNewTripWindowViewModel ViewModel
        {
            get { return (CreateNewTripWindowViewModel) DataContext; }

            set
            {
                if (DataContext == value)
                    return;

                DataContext = value;
            }
        }
    }
}
