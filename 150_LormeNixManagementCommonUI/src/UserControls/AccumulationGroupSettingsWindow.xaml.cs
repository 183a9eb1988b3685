/*
 * A WPF window whose typed ViewModel property reads and writes its DataContext, so the XAML
 * bindings see whichever view model is assigned.
 */
namespace LormeNix.Management.Common.UI.UserControls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for the AccumulationGroupSettingsWindow.
    /// </summary>
    public partial class AccumulationGroupSettingsWindow : Window
    {
        public AccumulationGroupSettingsWindow()
        {
            this.InitializeComponent();
        }

        public AccumulationGroupSettingsViewModel ViewModel
        {
            get
            {
                // The direct cast throws if DataContext holds another type, and returns null while
                // none is set.
                return (AccumulationGroupSettingsViewModel)this.DataContext;
            }

            set
            {
                this.DataContext = value;
            }
        }
    }
}
