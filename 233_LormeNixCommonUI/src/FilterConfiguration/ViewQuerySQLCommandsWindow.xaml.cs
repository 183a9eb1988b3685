/*
 * A window that shows query SQL. Unity injects its view model through the ViewModel property,
 * which is simply the window's DataContext.
 */
using System.Windows;
using Unity;

namespace LormeNix.Common.UI.FilterConfiguration
{
    /// <summary>
    /// Interaction logic for ViewQuerySQLCommandsWindow.xaml
    /// </summary>
    public partial class ViewQuerySQLCommandsWindow : Window
    {
        public ViewQuerySQLCommandsWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity sets this only when the window is resolved or built up through the container. The
        /// getter returns null if DataContext holds another type.
        /// </summary>
        [Dependency]
        public ViewQuerySQLCommandsViewModel ViewModel
        {
            get
            {
                return this.DataContext as ViewQuerySQLCommandsViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
    }
}
