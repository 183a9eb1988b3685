/*
 * Hosts a ribbon tab whose data context is its view model; Unity injects that view model through
 * the ViewModel property, and the setter replaces the data context only when the instance differs.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

using Unity;

namespace LormeNix.Admin.UI.Shell
{
    public partial class SystemAdministrationTab : Tab
    {
        public SystemAdministrationTab()
        {
            InitializeComponent();
        }

        [Dependency]
        public SystemAdministrationTabViewModel ViewModel
        {
            get { return (SystemAdministrationTabViewModel)DataContext; }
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
