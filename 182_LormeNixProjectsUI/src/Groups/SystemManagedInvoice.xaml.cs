/*
 * Shows the system-managed invoice; Unity injects its view model, which becomes the DataContext.
 */
using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.Groups
{
    /// <summary>
    /// Interaction logic for SystemManagedInvoice.xaml
    /// </summary>
    public partial class SystemManagedInvoice : UserControl
    {
        public SystemManagedInvoice()
        {
            InitializeComponent();
        }

        [Dependency]
        public SystemManagedInvoiceViewModel ViewModel
        {
            // Returns null before injection, because it just casts DataContext.
            get { return (SystemManagedInvoiceViewModel)DataContext; }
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
