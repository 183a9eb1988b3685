/*
 * Code-behind for a WPF dialog window used for manual production tracking. Unity injects the view
 * model through a property that stores it as the DataContext. Key and focus handlers make Enter
 * advance focus and select existing text, and tab changes are forwarded to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;

namespace LormeNix.Projects.UI.Dialogs.ProductionManualTracking
{
    public partial class ProductionManualTrackingView : Window
    {
        public ProductionManualTrackingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets/Sets view model
        /// </summary>
        [Dependency]
        internal ProductionManualTrackingViewModel ViewModel
        {
            // Yields null when DataContext is unset or of another type, which is why callers use
            // ?. on it.
            get => DataContext as ProductionManualTrackingViewModel;
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        /// <summary>
        /// Pressing Enter will cause the focus to move to the next input control(s) 
        /// in the grid cell(s) of the active tab control.
        /// </summary>
        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (e.OriginalSource is UIElement scr)
                {
                    // Marking the key handled stops Enter from also reaching the focused control.
                    e.Handled = true;
                    scr.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
                }
            }
        }
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var textbox = sender as TextBox;
            if (textbox != null)
            {
                // Selecting all text lets typing replace the current value.
                textbox.SelectAll();
            }
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles, so selectors inside a tab can raise it too; the tab
            // control's own index is read each time.
            ViewModel?.TabControlSelectedIndexChanged(_productionManualTrackingTabControl.SelectedIndex);
        }
    }
}
