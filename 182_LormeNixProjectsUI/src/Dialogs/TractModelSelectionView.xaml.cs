/*
 * Code-behind for a window whose view model Unity injects into ViewModel, where it is kept as the
 * DataContext for the XAML bindings.
 */
namespace LormeNix.Projects.UI.Dialogs
{
    using System.Windows;

    using LormeNix.Foundation.UI.Controls;

    /// <summary>
    /// Interaction logic for TractModelSelectionView.xaml
    /// </summary>
    public partial class TractModelSelectionView : Window
    {
        public TractModelSelectionView()
        {
            this.InitializeComponent();
        }

        [Unity.Dependency]
        public TractModelSelectionViewModel ViewModel
        {
            get
            {
                // Returns null when the DataContext is anything other than a
                // TractModelSelectionViewModel.
                return this.DataContext as TractModelSelectionViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
    }
}
