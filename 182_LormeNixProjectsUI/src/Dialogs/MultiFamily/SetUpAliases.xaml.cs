/*
 * Hosts the alias setup window; Unity property injection supplies its view model, which is kept as
 * the window's DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.Dialogs.MultiFamily
{
    public partial class SetUpAliases : Window
    {

        public SetUpAliases()
        {
            InitializeComponent();
        }

        [Dependency]
        public SetUpAliasesViewModel ViewModel
        {
            // The cast throws if DataContext holds some other type.
            get => (SetUpAliasesViewModel)DataContext;
            set
            {
                if (value != DataContext)
                    DataContext = value;
            }
        }
    }
}
