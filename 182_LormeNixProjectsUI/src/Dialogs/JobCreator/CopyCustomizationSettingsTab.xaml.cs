/*
 * WPF tab whose view model Unity injects through a property backed by DataContext, so the markup's
 * bindings resolve against that view model.
 */
using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    public partial class CopyCustomizationSettingsTab : UserControl
    {
        public CopyCustomizationSettingsTab()
        {
            InitializeComponent();
        }

        [Dependency]
        public CopyCustomizationSettingsViewModel ViewModel
        {
            // Yields null when DataContext is unset or holds another type.
            get => (DataContext as CopyCustomizationSettingsViewModel);
            set => DataContext = value;
        }
    }
}
