/*
 * Code-behind for a dialog that loads its XAML and keeps a Unity-injected view model as its
 * DataContext.
 */
using System.Windows;
using Unity;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for AssignTaxRateTypeToTaxRateGroupWindow.xaml
    /// </summary>
    public partial class AssignTaxRateTypeToTaxRateGroupWindow : Window
    {
        public AssignTaxRateTypeToTaxRateGroupWindow()
        {
            InitializeComponent();
        }

        [Dependency]
        public AssignTaxRateTypesToTaxRateGroupViewModel ViewModel
        {
            get
            {
                // The direct cast throws if DataContext is set to an object of another type.
                return (AssignTaxRateTypesToTaxRateGroupViewModel)DataContext;
            }

            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
