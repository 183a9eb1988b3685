/*
 * WPF window whose ViewModel property stores the view model as its DataContext, so bindings in the
 * window resolve against that view model.
 */
namespace LormeNix.Management.Common.UI.UserControls
{
    public partial class PackageTypeSelectionWindow : System.Windows.Window
    {
        public PackageTypeSelectionWindow()
        {
            this.InitializeComponent();
        }

        public PackageTypeSelectionWindowViewModel ViewModel
        {
            get
            {
                // Throws InvalidCastException if DataContext holds another type; returns null when
                // none is set.
                return (PackageTypeSelectionWindowViewModel)this.DataContext;
            }
            set
            {
                this.DataContext = value;
            }
        }
    }
}
