/*
 * Code-behind for a rounding dialog whose view model arrives by Unity property injection and lives
 * in the DataContext; the rounding amount box takes focus when it loads.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction Logic for CustomRoundContractPriceWindow.xaml
    /// </summary>
    public partial class CustomRoundContractPriceWindow : Window
    {
        public CustomRoundContractPriceWindow()
        {
            this.InitializeComponent();
        }

        [Dependency]
        public CustomRoundContractPriceViewModel ViewModel
        {
            get => (CustomRoundContractPriceViewModel)this.DataContext;
            set => this.DataContext = (object)value;
        }

        private void RoundingAmount_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBox textBox))
                return;
            // Selecting all the text lets the first keystroke replace the shown amount.
            textBox.Focus();
            textBox.SelectAll();
        }
    }
}
