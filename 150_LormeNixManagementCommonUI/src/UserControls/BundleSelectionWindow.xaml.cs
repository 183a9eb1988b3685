/*
 * Code-behind for a WPF window that shows a bundle selection view model held in its DataContext.
 */
using System.Windows;

namespace LormeNix.Management.Common.UI.UserControls
{
    /// <summary>
    /// Interaction logic for BundleSelectionWindow.xaml
    /// </summary>
    public partial class BundleSelectionWindow : Window 
    {
        public BundleSelectionWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The creator assigns this, so it is the only link between the window and its view model;
        /// the getter's cast fails if DataContext is set to any other type.
        /// </summary>
        public BundleSelectionWindowViewModel ViewModel
        {
            get { return (BundleSelectionWindowViewModel)this.DataContext; }
            set { this.DataContext = value; }
        }
    }
}
