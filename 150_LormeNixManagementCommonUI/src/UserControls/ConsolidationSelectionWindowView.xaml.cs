/*
 * Code-behind for a WPF window that shows a consolidation selection view model held in its
 * DataContext.
 */
using System.Windows;

namespace LormeNix.Management.Common.UI.UserControls
{
    /// <summary>
    /// Interaction logic for ConsolidationSelectionWindowView.xaml
    /// </summary>
    public partial class ConsolidationSelectionWindowView : Window
    {
        public ConsolidationSelectionWindowView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The caller must assign this before the window is shown, because the bindings resolve
        /// against DataContext; the getter's cast fails for any other type.
        /// </summary>
        public ConsolidationSelectionWindowViewModel ViewModel
        {
            get { return (ConsolidationSelectionWindowViewModel)this.DataContext; }
            set { this.DataContext = value; }
        }
    }
}
