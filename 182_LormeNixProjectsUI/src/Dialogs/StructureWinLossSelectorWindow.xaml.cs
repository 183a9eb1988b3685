/*
 * Code-behind for a window whose view model Unity injects through ViewModel, which stores it as
 * the DataContext so the XAML bindings use it.
 */
namespace LormeNix.Projects.UI.Dialogs
{
    using System.Windows;

    using LormeNix.Foundation.UI.Controls;

    /// <summary>
    /// Interaction logic for StructureWinLossSelectorWindow.xaml
    /// </summary>
    public partial class StructureWinLossSelectorWindow : Window
    {
        public StructureWinLossSelectorWindow()
        {
            this.InitializeComponent( );
        }

        [Unity.Dependency]
        public StructureWinLossSelectorViewModel ViewModel
        {
            get
            {
                return (StructureWinLossSelectorViewModel)this.DataContext;
            }
            set
            {
                // Assigning the instance that is already set does not touch DataContext, so no
                // needless context change reaches the bindings.
                if ( value != this.DataContext )
                {
                    this.DataContext = value;
                }
            }
        }
    }
}
