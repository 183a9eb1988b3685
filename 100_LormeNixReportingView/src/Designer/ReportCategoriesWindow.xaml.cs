using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Media;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for ReportCategoriesWindow.xaml
    /// </summary>
    public partial class ReportCategoriesWindow : BaseWindow
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportCategoriesWindow"/> class.
        /// </summary>
        public ReportCategoriesWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
            this.Loaded += new RoutedEventHandler(this.OnReportCategoriesWindowLoaded);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Tries to get the first descendant element of a specific type; if not, returns false.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="firstChild"></param>
        /// <returns>true, when T is found; otherwise false.</returns>
        private bool TryGetFirstDescendant<T>(DependencyObject source, out T firstChild) where T : DependencyObject
        {
            firstChild = VisualTreeHelperExtended.GetFirstDescendant(source, typeof(T)) as T;
            return firstChild != null;
        }

        /// <summary>
        /// Tries to get the current element or first ancestor element of a specific type; if not, returns false.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="currentOrAncestor"></param>
        /// <returns></returns>
        private bool TryGetCurrentOrAncestor<T>(DependencyObject source, out T currentOrAncestor) where T : DependencyObject
        {
            currentOrAncestor = VisualTreeHelperExtended.GetCurrentOrAncestor(source, typeof(T)) as T;
            return currentOrAncestor != null;
        }

        private void OnReportCategoriesWindowLoaded(object sender, RoutedEventArgs e)
        {
            object selectedItem = _reportCategoriesListBox.SelectedItem;
            if (selectedItem != null)
            {
                // The item is scrolled into view first so that its container is generated.
                // ContainerFromItem returns null for virtualized items that have no container.
                _reportCategoriesListBox.ScrollIntoView(selectedItem);

                // This is a bit of hack but basically we are making sure the listbox has the keyboard focus
                // and that the "active" selected item actually has the focus.
                var container = _reportCategoriesListBox.ItemContainerGenerator.ContainerFromItem(selectedItem) as ListBoxItem;
                if (container != null)
                {
                    // Focusing the container instead of the ListBox puts keyboard focus on the
                    // selected row. Arrow keys and Space then act on that row.
                    container.Focus();
                }
            }
        }

        /// <summary>
        /// Called when one of the category items have been clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        /// <remarks>This method will perform the following operation:
        /// <list type="bullet">
        /// <item> Checks if the item container was clicked on and the user didn't click directly on the check box.</item>
        /// <item> Toggles the check box check state.</item>
        /// </list> 
        /// </remarks>
        private void OnCategoryItemPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            OnCategoryItemSelectionChanged(sender, e);
        }

        /// <summary>
        /// Called when one of the category items have been navigated to via keyboard and the
        /// Space key is pressed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        /// <remarks>See <see cref="OnCategoryItemPreviewMouseDown" />.</remarks>
        private void OnCategoryItemPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Provide the ability to select check boxes by hitting the space bar key.
            if (e.Key == Key.Space)
            {
                // Only Space toggles. Other keys keep normal ListBox navigation.
                OnCategoryItemSelectionChanged(sender, e);
            }
        }

        /// <summary>
        /// Called when the selection of one of the category items has changed; typically due to a mouse click
        /// or if the Space key is pressed after navigating via keyboard.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.InputEventArgs" /> instance containing the event data.</param>
        /// <remarks>This method will perform the following operation:
        /// <list type="bullet">
        /// <item> Checks if the item container was clicked on and the user didn't click directly on the check box.</item>
        /// <item> Toggles the check box check state.</item>
        /// </list> 
        /// </remarks>
        private void OnCategoryItemSelectionChanged(object sender, InputEventArgs e)
        {
            var listBoxItem = sender as ListBoxItem;
            if (listBoxItem != null)
            {
                CheckBox checkBox;
                // A click that lands on the CheckBox itself is left to the CheckBox. Toggling here
                // as well would flip the state twice and cancel the click.
                if (!this.TryGetCurrentOrAncestor<CheckBox>(e.OriginalSource as DependencyObject, out checkBox))
                {
                    if (this.TryGetFirstDescendant<CheckBox>(listBoxItem, out checkBox))
                    {
                        // Null or true becomes false, and false becomes true. An indeterminate box
                        // is therefore unchecked.
                        checkBox.IsChecked = checkBox.IsChecked == false;
                    }
                }
            }
        }

        /// <summary>
        /// Called when the view options are clicked.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Parameter for event.</param>
        /// <remarks>
        /// Called when one of the view options are clicked in the view menu. Once the view change has been rendered,
        /// the selected item is re-selected and scrolled into view again.</remarks>
        private void OnViewOptionsMenuItemClick(object sender, RoutedEventArgs e)
        {
            object currentSelectedItem = _reportCategoriesListBox.SelectedItem;
            if (currentSelectedItem != null)
            {
                // Changing the layout rebuilds the item containers. The work is posted at Render
                // priority so that re-selecting and scrolling happen against the new layout.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new System.Action(() =>
                {
                    //re-select the current item and scroll it into view again.
                    _reportCategoriesListBox.SelectedIndex = _reportCategoriesListBox.Items.IndexOf(currentSelectedItem);
                    _reportCategoriesListBox.ScrollIntoView(currentSelectedItem);
                }));
            }
        }
        #endregion
    }
}
