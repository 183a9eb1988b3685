/*
 * Shows the part code dialog bound to the given view model; Apply sets DialogResult to true before
 * closing, so the caller sees the dialog as accepted.
 */
using System.Windows;

namespace LormeNix.Materials.View.PartCode
{
    /// <summary>
    /// Interaction logic for ChangePartCodesWindow.xaml
    /// </summary>
    internal sealed partial class ChangePartCodesWindow : Window
    {
        public ChangePartCodesWindow(ChangePartCodesViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        void OnApplyClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
