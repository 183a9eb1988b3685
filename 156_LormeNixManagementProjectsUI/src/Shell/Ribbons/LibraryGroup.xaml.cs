/*
 * Ribbon library group view that registers its type with the view model's sync service while it is
 * visible and unregisters it when hidden. Unity injects the view model as the DataContext.
 */
using System.Windows;

namespace LormeNix.Management.Projects.UI.Shell.Ribbons
{
    public partial class LibraryGroup
    {
        public LibraryGroup()
        {
            InitializeComponent();
        }

        [Unity.Dependency]
        public LibraryGroupViewModel ViewModel
        {
            get => DataContext as LibraryGroupViewModel;
            set => DataContext = value;
        }

        private void LibraryGroup_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue holds the new IsVisible value, so each visibility flip sends exactly one
            // register or unregister for this view type.
            if ((bool)e.NewValue)
            {
                ViewModel.RegisterViewCommand.Execute(typeof(LibraryGroup));
            }
            else
            {
                ViewModel.UnregisterViewCommand.Execute(typeof(LibraryGroup));
            }
        }
    }
}
