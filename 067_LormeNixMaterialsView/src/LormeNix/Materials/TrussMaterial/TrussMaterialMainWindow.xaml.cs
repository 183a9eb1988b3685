/*
 * Window whose DataContext is a TrussMaterialMainViewModel. The view model arrives either through
 * the constructor or through Unity property injection on ViewModel, whose setter replaces the
 * DataContext only when given a different instance.
 */
using System.Windows;

using LormeNix.Foundation.UI.ViewModel;
using Unity;

namespace LormeNix.Materials.TrussMaterial
{
    /// <summary>
    /// Interaction logic for TrussMaterialMainWindow.xaml
    /// </summary>
    public partial class TrussMaterialMainWindow : Window
    {        
        [Dependency]
        public TrussMaterialMainViewModel ViewModel
        {
            // The cast throws if the DataContext holds some other type, and the getter returns
            // null while it is unset.
            get { return (TrussMaterialMainViewModel)this.DataContext; }
            set 
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
        public TrussMaterialMainWindow()
        {
            this.InitializeComponent();
        }

        public TrussMaterialMainWindow(TrussMaterialMainViewModel viewModel)
        {
            this.InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
