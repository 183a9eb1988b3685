/*
 * Ribbon update group view that registers its type with the view model's transaction service when
 * loaded and unregisters it when unloaded. Unity injects the view model as the DataContext.
 */
using System.Windows;
using LormeNix.Management.Projects.UI.Services;

namespace LormeNix.Management.Projects.UI.Shell.Ribbons
{
    public partial class UpdateGroup
    {
        public UpdateGroup()
        {
            // The handlers are attached before InitializeComponent, and they read ViewModel, which
            // property injection sets during resolution.
            Loaded += UpdateGroup_Loaded;
            Unloaded += UpdateGroup_Unloaded;
            InitializeComponent();
        }

        [Unity.Dependency]
        public UpdateGroupViewModel ViewModel
        {
            get => DataContext as UpdateGroupViewModel;
            set => DataContext = value;
        }

        private async void UpdateGroup_Loaded(object sender, RoutedEventArgs e)
        {
             // Because this handler is async void, an exception from the awaited registration is
             // raised on the dispatcher, not to a caller.
             await ViewModel.TransactionService.RegisterView(typeof(UpdateGroup));
        }

        private void UpdateGroup_Unloaded(object sender, RoutedEventArgs e)
        {
            ViewModel.TransactionService.UnregisterView(typeof(UpdateGroup));
        }
    }
}
