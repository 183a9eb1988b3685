/*
 * Ribbon group bound to a Unity-injected view model; opening the auto-group popup makes the view
 * model refresh its button list.
 */
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Unity;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
    /// <summary>
    /// Interaction logic for UpdateGroup.xaml
    /// </summary>
    public partial class UpdateGroup : Group
    {
        public UpdateGroup()
        {
            this.InitializeComponent();

            // Subscribed in the constructor, so Cleanup must run to release this handler.
            _autoGroupPopupButton.PopupOpened += OnIsOpened;
        }


        [Dependency]
        public UpdateGroupViewModel ViewModel
        {
            // The cast assumes DataContext is null or an UpdateGroupViewModel.
            get { return (UpdateGroupViewModel) this.DataContext; }
            set {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }

        public void Cleanup()
        {
            _autoGroupPopupButton.PopupOpened -= OnIsOpened;
        }


        private void OnIsOpened(object sender, RoutedEventArgs e)
        {
            // Relies on the view model having been injected; a null DataContext makes this call
            // throw.
            ViewModel.RefreshButtonList();
        }
    }
}
