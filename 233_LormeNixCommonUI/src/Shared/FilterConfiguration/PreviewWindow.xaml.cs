/*
 * Code-behind for the preview window, where Unity injects the view model through ViewModel, which
 * is stored in and read from DataContext so that bindings can see it.
 */
using System.Windows;
using Unity;

namespace LormeNix.Common.UI.Shared.FilterConfiguration
{
    /// <summary>
    /// Interaction logic for PreviewWindow.xaml
    /// </summary>
    public partial class PreviewWindow : Window
    {
        public PreviewWindow()
        {
            InitializeComponent();
        }

        [Dependency]
        public PreviewWindowViewModel ViewModel
        {
            get { return this.DataContext as PreviewWindowViewModel; }
            set { this.DataContext = value; }
        }
    }
}
