/*
 * Unity injects the view model through the ViewModel property, which keeps it as the DataContext
 * that the markup binds to. The radio button handler lets a checked button be cleared by clicking
 * it again.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Unity;

namespace LormeNix.Projects.UI.MultiQuote {
    /// <summary>
    /// Interaction logic for MultiQuoteOverview.xaml
    /// </summary>
    public partial class MultiQuoteOverview : UserControl {
        public MultiQuoteOverview() {
            InitializeComponent();
        }

        #region Injection

        /// <summary>
        /// Gets or sets the view model using dependency injection.
        /// </summary>
        [Dependency]
        public MultiQuoteOverviewViewModel ViewModel {
            // The cast returns null when no DataContext is set.
            get { return (MultiQuoteOverviewViewModel)DataContext; }
            set { DataContext = value; }
        }
        #endregion

        private void IsSelectedRadioButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            RadioButton btn = sender as RadioButton;
            if (btn.IsChecked.HasValue) {
                if (btn.IsChecked.Value) {
                    // Marking the event handled stops the button's own click handling from
                    // checking it again straight away.
                    btn.IsChecked = false;
                    e.Handled = true;
                } else {
                    // The event is left unhandled here, so the normal click still goes through.
                    btn.IsChecked = true;
                }
            } else {
                btn.IsChecked = true;
            }
        }
    }
}
